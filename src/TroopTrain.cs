using UnityEngine;

/// <summary>
/// 当前部队训练详情
/// </summary>
public struct TroopTrain
{
    public int m_id;                //兵种ID编号
    public string m_name;           //兵种名
    public int m_num;                //兵种数量
    public long m_action_id;            // 当前加速的action id
    public string m_icon_name;          // 兵种资源
    /// <summary>
    /// Named without the m_ prefix, unlike the other fields here.
    /// </summary>
    public int action_btn_type;         // 显示按钮类型
}
