/*
 * A plain value type of one alliance's list-row fields; being a struct, each copy changes apart
 * from the others.
 */
using UnityEngine;

/// <summary>
/// 联盟简要信息: a row of the alliance list.
/// </summary>
public struct AllianceBrief
{
    public int m_id;
    public int m_sid;
    public string m_name;
    public string m_nick_name;
    public int m_owner_id;
    public string m_owner_name;
    public string m_desc;
    public int m_member_num;
    public int m_member_limit;
    public long m_force;
    public long m_force_kill;
    /// <summary>
    /// AllianceCtl sends the opposite of this value to switch between approving each join request
    /// and letting everyone join.
    /// </summary>
    public bool m_need_verify;
    public int m_language_id;
    public int m_al_star;
    public bool m_for_newhand;
    public int m_flag_id;
    public string m_flag_small_icon_name;
    public string m_flag_big_icon_name;
    public int m_gift_level;
    public int m_rank;
    public int m_relation;
}
