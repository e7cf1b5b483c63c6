//邮件简略信息

public class MailBrief
{
    public long          m_id;
    public string        m_mail_title;
    public string        m_mail_content;
    public long          m_time;
    public int           m_unread_num;
    public int           m_total_num;
    public string        m_icon_name;
    public string        m_reward_icon_name;
    public bool          m_has_reward;
    public bool          m_has_read;
    public int           m_send_type;
    public bool          m_star;
    /// <summary>
    /// Compared through PlayerId's ==, which treats swapped sender and receiver ids as equal, so
    /// one conversation matches in either direction.
    /// </summary>
    public PlayerId      m_player_id;
    public int           m_display_type;
    public string        m_translate_content;
    public string        m_translate_title;
    public int           m_raw_language;
}
