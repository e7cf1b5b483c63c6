using UnityEngine;

public struct TroopWoundedBrief
{
    /// <summary>
    /// TroopHealBrief below is a separate struct in this file, with its own count and action id.
    /// </summary>
    public int m_id;                // id
    public string m_name;           // 名字
    public string m_desc;           // 描述
    public int m_own;               // 拥有
    public bool m_can_heal;         // 可以治疗标志
    public int m_category;          // 兵种种类
    public string m_icon_name;      // 兵种图标
    public string m_category_icon_name;     // 类型图标
    public int m_tier;              // 阶位
}

/// <summary>
/// 治疗槽详细信息
/// </summary>
public struct TroopHealBrief
{
    public int m_id;                // id
    public string m_name;           // 名字
    public int m_num;               // 数量
    public long m_action_id;            // 动作id
    public string m_icon_name;      // 图标
    public int m_category;          // 种类
    /// <summary>
    /// No m_ prefix, matching the field of the same name in TroopTrain.
    /// </summary>
    public int action_btn_type;         // 显示按钮类型

}
