using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Buttons of which one is selected: the selected button's labels take the selected colour, the
/// others the normal colour. InitGroup() without colours leaves the labels as they are.
/// </summary>
public class ButtonGroup
{
    private List<Transform> m_button_list = new List<Transform>();
    private Transform m_last_click_obj = null;
    private bool m_use_color = false;
    private Color m_select_color = Color.white;
    private Color m_normal_color = Color.white;

    public void InitGroup()
    {
        m_button_list.Clear();
        m_last_click_obj = null;
        m_use_color = false;
    }

    public void InitGroup(Color select_color, Color normal_color)
    {
        InitGroup();
        m_use_color = true;
        m_select_color = select_color;
        m_normal_color = normal_color;
    }

    public void AddButtonInGroup(Transform button)
    {
        if (button != null && !m_button_list.Contains(button))
        {
            m_button_list.Add(button);
        }
    }

    public void ClickOnObject(Transform button)
    {
        m_last_click_obj = button;
        for (int i = 0; i < m_button_list.Count; i++)
        {
            SetState(m_button_list[i], m_button_list[i] == button);
        }
    }

    /// <summary>
    /// By the button's name; a name no button has selects none.
    /// </summary>
    public void ClickOnObject(string name)
    {
        Transform button = null;
        for (int i = 0; i < m_button_list.Count; i++)
        {
            if (m_button_list[i] != null && m_button_list[i].name == name)
            {
                button = m_button_list[i];
                break;
            }
        }
        ClickOnObject(button);
    }

    public Transform LastClickObj()
    {
        return m_last_click_obj;
    }

    public void ResetButton()
    {
        ClickOnObject((Transform)null);
    }

    private void SetState(Transform button, bool is_select)
    {
        if (button == null || !m_use_color)
        {
            return;
        }
        UILabel[] labels = button.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].color = is_select ? m_select_color : m_normal_color;
        }
    }
}
