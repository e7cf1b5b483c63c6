/*
 * Brief task record: its identity and reward icon, its status and step flag, chain progress held
 * as current and total counts, a recommendation order, the last update time and a validity flag.
 */
using UnityEngine;

/// <summary>
/// 简要数据结构
/// </summary>
public struct Task 
{
    public int m_id;                        
    public string m_name;
    public string m_reward_icon;
    public int m_status;
    public bool m_has_step_finish;
    public int m_pre_character_id;
    public bool m_is_limit;
    public bool m_has_chain;
    public int m_cur_chain;
    public int m_total_chain;
    public int m_recommend_order;

    public long m_update_time;
    public bool m_vaild;
    
}
