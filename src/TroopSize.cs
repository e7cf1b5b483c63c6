using UnityEngine;

/// <summary>
/// 当前部队详情
/// </summary>
public struct TroopSize
{
    public int m_id;                //兵种ID编号
    public string m_name;           //兵种名
    public int m_num;               //兵种数量
    /// <summary>
    /// An int, so one entry's force is capped at int range, about 2.1 billion.
    /// </summary>
    public int m_force;             //对应战力
    public string m_icon_name;      //兵种资源
    public int m_display_order;     //配置序列号
    public int m_troop_type;        //兵种类型
}
