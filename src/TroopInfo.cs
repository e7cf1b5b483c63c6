/*
 * A troop group owned by one player: the owner's details, an action id, the total count, a
 * TroopBrief list for each kind, and the entry time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 部队信息
/// </summary>
public struct TroopInfo
{
    public int m_owner_uid;
    public string m_owner_name;
    public string m_owner_alnick;
    public long m_action_id;
    public bool m_is_self;
    public long m_troop_total_num;
    public List<TroopBrief> m_troop_list;
    public long m_troop_enter_time;
}
