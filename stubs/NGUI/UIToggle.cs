// Stand-in for NGUI: UIToggle, a checkbox / radio button (group) flipped by OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool m_is_active = false;
    bool m_started = false;

    public bool value
    {
        get { return m_started ? m_is_active : startsActive; }
        set
        {
            if (!m_started)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    public bool isChecked
    {
        get { return value; }
        set { this.value = value; }
    }

    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.size; ++i)
        {
            UIToggle t = list.buffer[i];
            if (t != null && t.group == group && t.m_is_active)
            {
                return t;
            }
        }
        return null;
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        if (!m_started)
        {
            m_started = true;
            m_is_active = !startsActive;
            Set(startsActive);
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    void Set(bool state)
    {
        if (!m_started)
        {
            m_started = true;
            m_is_active = !state;
        }
        if (m_is_active == state)
        {
            return;
        }
        // switching one on switches the others of its group off
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t != this && t != null && t.group == group)
                {
                    t.Set(false);
                }
            }
        }
        m_is_active = state;
        if (activeSprite != null)
        {
            // The mark switches at once in this stub, whereas NGUI fades it with a short alpha
            // tween unless instantTween is set.
            activeSprite.alpha = state ? 1f : 0f;
        }
        UIToggle old = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = old;
        }
    }
}
