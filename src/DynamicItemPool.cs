using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Idle list items by template name (the name without parameter tokens). An item given back with
/// hide_now false stays visible and is not handed out again before SetActive(), so the items a
/// pass lays out keep their places. An item handed out again carries the template name, so the
/// list fills it afresh. The first item seen under a name is its template for new copies.
/// </summary>
public class DynamicItemPool
{
    private Transform m_root;
    private Dictionary<string, List<Transform>> m_idle_dict = new Dictionary<string, List<Transform>>();
    private Dictionary<string, Transform> m_template_dict = new Dictionary<string, Transform>();
    private List<Transform> m_hide_list = new List<Transform>();

    public void Init(Transform root)
    {
        m_root = root;
    }

    public void AddItem(Transform item, bool hide_now)
    {
        if (item == null)
        {
            return;
        }
        string key = Util.RemoveParam(item.name);
        if (!m_template_dict.ContainsKey(key) || m_template_dict[key] == null)
        {
            m_template_dict[key] = item;
        }
        if (hide_now)
        {
            item.gameObject.SetActive(false);
            m_hide_list.Remove(item);
            AddIdle(key, item);
        }
        else if (!m_hide_list.Contains(item))
        {
            m_hide_list.Add(item);
        }
    }

    private void AddIdle(string key, Transform item)
    {
        List<Transform> idle_list;
        if (!m_idle_dict.TryGetValue(key, out idle_list))
        {
            idle_list = new List<Transform>();
            m_idle_dict.Add(key, idle_list);
        }
        if (!idle_list.Contains(item))
        {
            idle_list.Add(item);
        }
    }

    /// <summary>
    /// An idle item of that template, or a new copy under the root; it comes back active.
    /// </summary>
    public Transform GetItem(string name)
    {
        string key = Util.RemoveParam(name);
        Transform item = null;
        List<Transform> idle_list;
        if (m_idle_dict.TryGetValue(key, out idle_list))
        {
            idle_list.RemoveAll(idle => idle == null);
            if (idle_list.Count > 0)
            {
                item = idle_list[idle_list.Count - 1];
                idle_list.RemoveAt(idle_list.Count - 1);
                item.name = key;
            }
        }
        if (item == null)
        {
            Transform template;
            if (!m_template_dict.TryGetValue(key, out template) || template == null)
            {
                // A template not met at init is looked up under the root by name (blank in placeholder art).
                template = m_root.Find(key);
                if (template == null)
                {
                    Debug.LogError("[DynamicItemPool] no template: " + name);
                    return null;
                }
                template.gameObject.SetActive(false);
                m_template_dict[key] = template;
            }
            item = ((GameObject)GameObject.Instantiate(template.gameObject)).transform;
            item.parent = m_root;
            item.localPosition = template.localPosition;
            item.localScale = Vector3.one;
            item.name = key;
        }
        m_hide_list.Remove(item);
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// Forgets the idle items; the templates are kept.
    /// </summary>
    public void Clear()
    {
        m_idle_dict.Clear();
        m_hide_list.Clear();
    }

    /// <summary>
    /// The items given back since the last call become idle; they stay where they are.
    /// </summary>
    public void SetActive()
    {
        for (int i = 0; i < m_hide_list.Count; i++)
        {
            if (m_hide_list[i] != null)
            {
                AddIdle(Util.RemoveParam(m_hide_list[i].name), m_hide_list[i]);
            }
        }
        m_hide_list.Clear();
    }
}
