/// <summary>
/// Plain records for a chat message, a mail operation request and maintenance info, with no methods
/// and no checks.
/// </summary>
public struct MailChat
{
    public long m_id;
    public string m_from;
    public string m_from_icon;
    public string m_content;
    public string m_translate_content;
    public int m_raw_language;
    public long m_time;
    public bool m_sendself;
}

public struct MailParam
{
    public int m_op_type;
    public long m_mail_id;
}

public struct MaintainInfo
{
    public int m_status;
    public long m_begin_time;
    public long m_end_time;
    public string m_app_url;
    public string m_maintain_info;
}
