using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills a fixed (not scrolled) list from a template. The template is the root's first child and
/// is also the first item; items are laid out from its position, line_num to a row, rows
/// item_height apart and columns item_width apart (no layout when both are 0). Items already under
/// the root with the template's name are reused, so a new list on the same root does not pile up
/// copies. Init(root, prefab) makes it a plain pool of prefab copies (AddItem / ReturnItem).
/// </summary>
public class ObjInstantian
{
    public enum RowCol
    {
        ROW,    // 一行一个
        COL,    // 一列一个
    }

    private Transform m_root;
    private GameObject m_template;
    private string m_item_name;
    private Vector3 m_start_pos;
    private float m_item_height;
    private float m_item_width;
    private int m_line_num = 1;
    private List<Transform> m_item_list = new List<Transform>();
    private List<Transform> m_free_list = new List<Transform>();

    public void Init(Transform root, float item_height = 0f, float item_width = 0f, int line_num = 1)
    {
        m_root = root;
        m_item_height = item_height;
        m_item_width = item_width;
        m_line_num = Mathf.Max(line_num, 1);
        m_template = root.GetChild(0).gameObject;
        m_item_name = Util.RemoveParam(m_template.name);
        m_start_pos = m_template.transform.localPosition;
        m_item_list.Clear();
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (Util.RemoveParam(child.name) == m_item_name)
            {
                m_item_list.Add(child);
            }
        }
    }

    public void Init(Transform root, float item_height, float item_width, RowCol row_col)
    {
        Init(root, item_height, item_width, row_col == RowCol.ROW ? 1 : int.MaxValue);
    }

    public void Init(Transform root, GameObject prefab)
    {
        m_root = root;
        m_template = prefab;
        m_item_name = prefab == null ? string.Empty : prefab.name;
        m_item_list.Clear();
        m_free_list.Clear();
    }

    /// <summary>
    /// need_list gets exactly need_num active items in order (a negative count gives none); the
    /// rest are hidden. New items are always laid out, reused ones only with re_position. Names of
    /// reused items are kept.
    /// </summary>
    public void Instantiate(int need_num, ref List<Transform> need_list, bool re_position = false)
    {
        if (need_list == null)
        {
            need_list = new List<Transform>();
        }
        need_list.Clear();
        m_item_list.RemoveAll(item => item == null);
        for (int i = 0; i < need_num; i++)
        {
            bool is_new = i >= m_item_list.Count;
            Transform item = is_new ? CreateItem() : m_item_list[i];
            if (is_new)
            {
                m_item_list.Add(item);
            }
            if ((is_new || re_position) && (m_item_height != 0f || m_item_width != 0f))
            {
                item.localPosition = m_start_pos + new Vector3(i % m_line_num * m_item_width, -(i / m_line_num) * m_item_height, 0f);
            }
            item.gameObject.SetActive(true);
            need_list.Add(item);
        }
        for (int i = Mathf.Max(need_num, 0); i < m_item_list.Count; i++)
        {
            m_item_list[i].gameObject.SetActive(false);
        }
    }

    public Transform AddItem()
    {
        Transform item = null;
        while (item == null && m_free_list.Count > 0)
        {
            item = m_free_list[m_free_list.Count - 1];
            m_free_list.RemoveAt(m_free_list.Count - 1);
        }
        if (item == null)
        {
            item = CreateItem();
        }
        item.gameObject.SetActive(true);
        return item;
    }

    public void ReturnItem(Transform item, bool deactivate)
    {
        if (item == null)
        {
            return;
        }
        if (deactivate)
        {
            item.gameObject.SetActive(false);
        }
        if (!m_free_list.Contains(item))
        {
            m_free_list.Add(item);
        }
    }

    private Transform CreateItem()
    {
        Transform template = m_template.transform;
        Transform item = ((GameObject)GameObject.Instantiate(m_template)).transform;
        item.parent = m_root;
        item.localPosition = template.localPosition;
        item.localRotation = template.localRotation;
        item.localScale = template.localScale;
        item.name = m_item_name;
        Util.SetLayer(item.gameObject, m_root.gameObject.layer);
        return item;
    }
}
