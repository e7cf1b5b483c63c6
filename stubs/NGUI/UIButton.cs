// Stand-in for NGUI: UIButton, runs its onClick list when the object receives OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject tweenTarget;
    public string normalSprite;
    public string disabledSprite;
    public Color defaultColor = Color.white;
    public Color disabledColor = Color.grey;

    bool m_enabled_state = true;

    // a button is enabled when its collider (if it has one) is enabled
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = NGUITools.FindComponent<Collider>(gameObject);
            // With no collider this stub reports the stored flag, whereas NGUI reports a button
            // without an enabled collider as disabled.
            return col != null ? col.enabled : m_enabled_state;
        }
        set
        {
            Collider col = NGUITools.FindComponent<Collider>(gameObject);
            if (col != null)
            {
                col.enabled = value;
            }
            m_enabled_state = value;
            UpdateLook(value);
        }
    }

    void UpdateLook(bool state)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UISprite sp = NGUITools.FindComponent<UISprite>(go);
        if (sp != null)
        {
            if (string.IsNullOrEmpty(normalSprite))
            {
                normalSprite = sp.spriteName;
            }
            if (!string.IsNullOrEmpty(disabledSprite))
            {
                sp.spriteName = state ? normalSprite : disabledSprite;
            }
        }
        UIWidget w = NGUITools.FindComponent<UIWidget>(go);
        if (w != null)
        {
            w.color = state ? defaultColor : disabledColor;
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
