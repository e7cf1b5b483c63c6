using UnityEngine;

// 加速基础
public struct SpeedUpBase
{
    public long m_action_id;            // 加速动作id
    public int m_own_gem;               // 拥有的礼券数值
    public long m_begin_time;           // 动作开始时间
    public long m_end_time;             // 动作结束时间
    /// <summary>
    /// m_cost_time is long but m_free_time is int; widen the int before comparing or subtracting
    /// the two.
    /// </summary>
    public long m_cost_time;            // 加速时间
    public int m_cost_gem;              // 加速时间数值
    public int m_action_type;           // 加速动作类型
    public int m_action_status;         // 加速动作状态
    public int m_free_time;             // 免费时间
    public int m_speedup_type;          // 加速类型
    public long m_raw_left_time;        // 原始倒计时（客户端监视是否增加减少） 
}
