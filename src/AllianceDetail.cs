/*
 * Plain data record of one alliance: its profile texts, member counts, throne and hive placement,
 * flag icons and gift level progress, read by the alliance windows.
 */
using UnityEngine;

/// <summary>
/// 联盟详细信息: the player's own alliance as svr_alliance gives it.
/// </summary>
public struct AllianceDetail
{
    public int m_id;
    public string m_name;
    public string m_nick_name;
    public int m_owner_id;
    public string m_owner_name;
    public string m_desc;
    /// <summary>
    /// The notice board window shows this text and also pre-fills its edit box with it.
    /// </summary>
    public string m_notice;
    public int m_member_num;
    public int m_member_limit;
    public long m_force;
    public bool m_need_verify;
    public int m_language_id;
    public int m_apply_num;
    public int m_can_help_num;
    public int m_msg_wall_num;
    public int m_assistance_num;
    public int m_throne_pos;
    public int m_throne_status;
    public int m_hive_pos;
    public int m_hive_svr;
    public bool m_can_set_hive;
    public int m_al_star;
    /// <summary>
    /// The store buy window shows this as the amount owned on the leaders' purchase page.
    /// </summary>
    public long m_cur_loyalty;
    public bool m_for_newhand;
    public int m_flag_id;
    public string m_flag_small_icon_name;
    public string m_flag_big_icon_name;
    public int m_gift_level;
    public long m_gift_cur_level_point;
    public long m_gift_level_up_point;
    public bool m_is_top_gift_level;
    public int m_gift_num;
}
