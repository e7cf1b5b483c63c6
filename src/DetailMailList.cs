/*
 * Holds the state of one detailed mail list: the mail entries, its title, counts, current page and
 * update time, which Clear resets.
 */
using System.Collections.Generic;

public struct DetailMailList
{
    //初始化数据
    public void Init()
    {
        m_mail_detail_list = new List<MailDetail>();
        m_title_name = string.Empty;
        m_update_time = 0L;
    }
    //清除所有数据
    public void Clear()
    {
        // Init must run first, because a default struct has a null list and this call would throw.
        m_mail_detail_list.Clear();
        m_mail_sum = 0;
        m_cur_page = 0;
        m_unread_num = 0;

        m_title_name = string.Empty;
        m_update_time = 0L; 
    }
    //成员变量
    public List<MailDetail> m_mail_detail_list;

    public string m_title_name;
    public int m_mail_sum;
    public int m_cur_page;
    public int m_unread_num;
    public long m_update_time;
}
