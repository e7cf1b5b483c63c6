using UnityEngine;

/// <summary>
/// 限时任务简要信息
/// </summary>
public struct TimeQuestBrief
{
    public int m_idx;                   // 索引
    public int m_cost;                  // 所需令牌
    public int m_status;                // 激活状态
    public int m_level;                 // 所属等级
    
    public string m_name;               // 任务名称
    public string m_icon_name;          // 图标名称
    public string m_short_desc;         // 短描述

    /// <summary>
    /// Counted in seconds; multiply by 1000 before comparing with a time in milliseconds.
    /// </summary>
    public long m_begin_time;           // 激活任务开始时间      单位：s
    public bool m_is_auto_finish;       // 是否自动完成
}
