/*
 * Plain data holder for one mail's full content. It carries sender and receiver names, avatars and
 * alliance nicknames, rewards with their collected flag, optional alliance info and a jump target,
 * translation fields, and read and star flags.
 */
using System.Collections.Generic;
//邮件详细信息

public class MailDetail
{
    /// <summary>
    /// The -1 sentinel is also used by PlayerId.Init. It is static but not readonly, so any
    /// assignment changes it everywhere.
    /// </summary>
    public static long    INVALID_MAIL_ID = -1;

    public long           m_id;
    public long           m_time;
    public int            m_display_type;
    public int            m_doc_id;
    public string         m_icon_name;
    public string         m_title;
    public string         m_from;
    public long           m_receiver_aid;
    public string         m_content;
    public bool           m_star;
    public bool           m_has_reward;
    public int            m_send_type;
    /// <summary>
    /// A reference field, so it stays null until something assigns it.
    /// </summary>
    public List<Reward>  m_reward_list;
    public bool           m_has_collect_reward;
    public bool           m_has_al_info;
    public AllianceInfo  m_alliance_info;
    public bool           m_can_jump;
    public string         m_jump_result;
    public PlayerId      m_player_id;
    public bool			  m_has_read;
    public int            m_sender_avatar;
    public int            m_receiver_avatar;
    public string         m_sender_al_nickname;
    public string		  m_to;
    public string 		  m_receiver_al_nickname;
    public string         m_translate_content;
    public string         m_translate_title;
    public int 			  m_raw_language;
    public bool			  m_is_available;
};
