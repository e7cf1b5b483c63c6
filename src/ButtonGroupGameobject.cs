/*
 * Selects one child button by recolouring labels, building its ButtonGroup on the first click from
 * the inspector colours.
 */
using UnityEngine;

/// <summary>
/// Component form of ButtonGroup over the children of its object.
/// </summary>
public class ButtonGroupGameobject : MonoBehaviour
{
    public Color m_select_color = UiUtil.StaticColor.White;
    public Color m_normal_color = UiUtil.StaticColor.Color_Grey;

    private ButtonGroup m_group = null;

    public void ClickOnObject(Transform button)
    {
        // Colours are read only here, so changing the fields after the first click has no effect.
        if (m_group == null)
        {
            m_group = new ButtonGroup();
            m_group.InitGroup(m_select_color, m_normal_color);
        }
        // Children are added on every click, so ones added later join; the group skips duplicates.
        for (int i = 0; i < transform.childCount; i++)
        {
            m_group.AddButtonInGroup(transform.GetChild(i));
        }
        m_group.AddButtonInGroup(button);
        m_group.ClickOnObject(button);
    }
}
