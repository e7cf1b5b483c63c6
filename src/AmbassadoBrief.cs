using UnityEngine;

/// <summary>
/// One trade visit (ambassador) of the market place.
/// </summary>
public struct AmbassadoBrief
{
    public int m_idx;
    public string m_title;
    public string m_icon_name;
    public int m_target_uid;
    public int m_spent_time;
    public int m_trade_begin_time;
    public int m_trade_end_time;
    public int m_reward_crystal_num;
    public int m_ambassado_status;
}
