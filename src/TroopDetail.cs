/*
 * Full troop record: the owned count, training time and its caps, a requirement list with its
 * status, a nested TroopAttribute, the icon and a resource reduction buff. The requirement list is
 * null until it is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 兵种详细信息
/// </summary>
public struct TroopDetail
{
    public int m_id;
    public string m_name;
    public string m_desc;
    public int m_own;
    public int m_time_cost;
    public int m_max_train_num;
    public int m_max_population_num;
    public int m_max_train_time;
    public List<Requirement> m_requirement;
    public TroopAttribute m_attribute;
    public int m_requirement_status;
    public string m_icon_name;
    public int m_resouce_reduction_buff;
}
