using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mutually exclusive pages: SetTab shows one registered tab and hides the others.
/// </summary>
public class TabGroup
{
    private List<Transform> m_tab_list = new List<Transform>();

    public void AddTab(Transform tab)
    {
        if (tab != null && !m_tab_list.Contains(tab))
        {
            m_tab_list.Add(tab);
        }
    }

    public void SetTab(Transform tab)
    {
        for (int i = 0; i < m_tab_list.Count; i++)
        {
            if (m_tab_list[i] != null && m_tab_list[i] != tab)
            {
                m_tab_list[i].gameObject.SetActive(false);
            }
        }
        if (tab != null)
        {
            tab.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// By the tab's name; a name no tab has (string.Empty) hides them all.
    /// </summary>
    public void SetTab(string name)
    {
        Transform tab = null;
        for (int i = 0; i < m_tab_list.Count; i++)
        {
            if (m_tab_list[i] != null && m_tab_list[i].name == name)
            {
                tab = m_tab_list[i];
                break;
            }
        }
        SetTab(tab);
    }
}
