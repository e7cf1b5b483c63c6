/*
 * State of the summary mail list: brief entries plus title, counts, page and update time. Init
 * creates the list and must run before Clear.
 */
using System.Collections.Generic;

public struct MainMailList
{
    //初始化数据
    public void Init()
    {
        m_mail_brief_list = new List<MailBrief>();
        m_title_name = string.Empty; 
        m_update_time = 0L;
    }
    //清除数据
    public void Clear()
    {
        // Unlike Init, Clear leaves m_title_name as it is.
        m_mail_brief_list.Clear();
        m_mail_sum = 0;
        m_cur_page = 0;
        m_unread_num = 0; 
        m_update_time = 0L; 
    }
    //成员变量
    public List<MailBrief> m_mail_brief_list;

    public string m_title_name;
    public int m_mail_sum;
    public int m_cur_page;
    public int m_unread_num; //总的未读数目
    public long m_update_time;
}
