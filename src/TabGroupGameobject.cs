using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Component form of TabGroup. The tabs are m_tab_list as set on the prefab; a tab given to
/// SetTab joins the group.
/// </summary>
public class TabGroupGameobject : MonoBehaviour
{
    public List<Transform> m_tab_list = new List<Transform>();

    private TabGroup m_group = null;

    public void SetTab(Transform tab)
    {
        if (m_group == null)
        {
            m_group = new TabGroup();
            for (int i = 0; i < m_tab_list.Count; i++)
            {
                m_group.AddTab(m_tab_list[i]);
            }
        }
        m_group.AddTab(tab);
        m_group.SetTab(tab);
    }
}
