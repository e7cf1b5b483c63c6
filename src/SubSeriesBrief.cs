/*
 * Summary record for a sub-series, linked to its parent through m_series_id and given a display
 * position by m_display_order; its type list is null until it is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

// 子系列概要
public struct SubSeriesBrief
{
    public int m_id;                        // 子系列id
    public int m_series_id;                 // 父系列id
    public string m_name;                   // 子系列名
    public string m_icon_name;              // 图标
    public List<int> m_free_type_list;      // 能免费学习的类型列表
    public int m_display_order;             // 显示顺序
}
