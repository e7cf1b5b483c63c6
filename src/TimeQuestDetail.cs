using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 限时任务详细信息
/// </summary>
public struct TimeQuestDetail
{
    /// <summary>
    /// Repeats every TimeQuestBrief field and adds m_desc and m_reward_list. Keep the shared fields
    /// in step between the two structs.
    /// </summary>
    public int m_idx;                   // 索引
    public int m_cost;                  // 所需令牌
    public int m_status;                // 激活状态
    public int m_level;                 // 所属等级

    public string m_name;               // 任务名称
    public string m_icon_name;          // 图标名称
    public string m_short_desc;         // 短描述

    public string m_desc;               // 任务描述

    public long m_begin_time;           // 激活任务开始时间      单位：s
    public bool m_is_auto_finish;       // 是否自动完成

    public List<Reward> m_reward_list; // 奖励列表
}
