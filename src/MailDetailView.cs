/*
 * The view draws one of two tabbed pages from data sent in the map. view_mail_detail_page stores
 * one MailDetail, and SetMailState redraws its star and reward controls. view_player_mail_page and
 * view_add_more_mail_item store a DetailMailList, which SetPlayerMail turns into rows through
 * MailModel.ParsePlayerMail. These two stored fields are the shared state: the mark, collect,
 * block and translate handlers redraw from them without new data, so the matching page handler
 * must run first. view_open only picks the tab and broadcasts the action for that page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View of the mail detail window. Types 0 and 10 show a conversation (player_mail_page), every
/// other type one mail (mail_detail_page). Conversation rows are named "[index][mail id][self]"
/// + "mail_list_item", so the row buttons can find their mail.
/// </summary>
public class MailDetailView : WindowBaseView
{
    private TabGroup m_page_tab_group = new TabGroup();
    /// <summary>
    /// Pool of conversation rows under mail_list_root; SetPlayerMail asks it for one row per chat
    /// and renames each row.
    /// </summary>
    private ObjInstantian m_row_list = new ObjInstantian();
    /// <summary>
    /// Pool of reward cells under reward_list_root of the detail page; view_mail_detail_page sizes
    /// it to the mail's reward count, or zero when the mail has no reward.
    /// </summary>
    private ObjInstantian m_reward_list = new ObjInstantian();
    /// <summary>
    /// Mail shown on the detail page, set by view_mail_detail_page; SetMailState and
    /// view_translate_btn read it, so that call must come first.
    /// </summary>
    private MailDetail m_mail_detail;
    /// <summary>
    /// Conversation last sent in a map; SetPlayerMail and view_item_translate_btn read it.
    /// </summary>
    private DetailMailList m_detail_mail_list;

    public override void view_init(Hashtable map)
    {
        m_ui_container.Prepare(new string[] { "mail_detail_page", "player_mail_page", "mail_list_root", "reward_list_root" });
        m_page_tab_group.AddTab(m_ui_container["mail_detail_page"].transform);
        m_page_tab_group.AddTab(m_ui_container["player_mail_page"].transform);
        m_row_list.Init(m_ui_container["player_mail_page"]["mail_list_root"].transform, 120f);
        m_reward_list.Init(m_ui_container["mail_detail_page"]["reward_list_root"].transform, 0f, 100f, 5);
    }

    /// <summary>
    /// Opens on the page of the type; the page of a given mail is drawn by the action it asks for,
    /// which marks the mail read.
    /// </summary>
    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        // mail_type picks the page: 0 or 10 gives the conversation page, and any other value, such
        // as 9, gives the single mail page.
        int display_type = (int)map["mail_type"];
        Hashtable param = new Hashtable();
        if (display_type == 0 || display_type == 10)
        {
            m_page_tab_group.SetTab(m_ui_container["player_mail_page"].transform);
            // For these types delete_refresh must be in the map, because unboxing a missing entry
            // to bool throws.
            param.Add("delete_refresh", (bool)map["delete_refresh"]);
            MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_player_mail_page"), param);
        }
        else
        {
            m_page_tab_group.SetTab(m_ui_container["mail_detail_page"].transform);
            // Without a mail_detail entry only the tab switches, and the page keeps whatever was
            // drawn last.
            if (map.ContainsKey("mail_detail"))
            {
                // The broadcast carries an empty table, not the map's mail_detail.
                MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_mail_detail_page"), param);
            }
        }
        yield break;
    }

    public void view_mail_detail_page(Hashtable map)
    {
        m_mail_detail = (MailDetail)map["mail_detail"];
        // idx_in_list is the mail's place in the list passed as cache_detail_mail; a null list in
        // that cache counts as zero mails.
        int idx = (int)map["idx_in_list"];
        DetailMailList cache = (DetailMailList)map["cache_detail_mail"];
        int count = cache.m_mail_detail_list == null ? 0 : cache.m_mail_detail_list.Count;

        UITransform page = m_ui_container["mail_detail_page"];
        page["title_lb"].text = m_mail_detail.m_title;
        page["from_lb"].text = m_mail_detail.m_from;
        // Shows the mail's age as game time minus the mail's time: a game time of 5000 and a mail
        // time of 3200 pass 1800 to TimeToFormat.
        page["time_lb"].text = Util.TimeToFormat((int)(TimerManager.GameTime() - m_mail_detail.m_time));
        page["content_lb"].text = m_mail_detail.m_content;
        page["mail_icon"].icon = m_mail_detail.m_icon_name;
        // Paging buttons only inside the cached list, so the Ctl never steps past its ends.
        page["last_page_btn"].active = idx > 0 && idx < count;
        // With count 3, index 0 shows only next, index 1 shows both and index 2 shows only last;
        // with count 0 neither button shows.
        page["next_page_btn"].active = idx >= 0 && idx < count - 1;
        page["jump_btn"].active = m_mail_detail.m_can_jump;
        page["alliance_root"].active = m_mail_detail.m_has_al_info;
        // Accept shows only for display type 9 mails that carry alliance info and are still
        // available.
        page["accept_btn"].active = m_mail_detail.m_has_al_info && m_mail_detail.m_display_type == 9 && m_mail_detail.m_is_available;
        if (m_mail_detail.m_has_al_info)
        {
            page["alliance_root"]["alliance_name_lb"].text = m_mail_detail.m_alliance_info.m_name;
            page["alliance_root"]["alliance_bg"].icon = m_mail_detail.m_alliance_info.m_icon_name;
        }
        List<Transform> rewards = null;
        // A mail without reward asks the pool for zero cells, so the loop below is skipped.
        int reward_num = m_mail_detail.m_has_reward ? m_mail_detail.m_reward_list.Count : 0;
        m_reward_list.Instantiate(reward_num, ref rewards, true);
        for (int i = 0; i < reward_num; i++)
        {
            // Instantiate fills rewards through ref; cell i shows reward i and its count.
            m_ui_container[rewards[i]].reward = m_mail_detail.m_reward_list[i];
            m_ui_container[rewards[i]]["num_lb"].text = m_mail_detail.m_reward_list[i].m_num.ToString();
        }
        // Star and reward state are drawn last, through the same method that the mark and collect
        // handlers reuse.
        SetMailState();
    }

    /// <summary>
    /// No new data arrives here; the star and reward widgets are redrawn from the stored
    /// m_mail_detail.
    /// </summary>
    public void view_mark_btn(Hashtable map)
    {
        SetMailState();
    }

    /// <summary>
    /// This is the same redraw; once m_has_collect_reward is set, the collect button gives way to
    /// collected_lb.
    /// </summary>
    public void view_collect_btn(Hashtable map)
    {
        SetMailState();
    }

    public void view_translate_btn(Hashtable map)
    {
        // Without a translation the label keeps the original content.
        if (!string.IsNullOrEmpty(m_mail_detail.m_translate_content))
        {
            m_ui_container["mail_detail_page"]["content_lb"].text = m_mail_detail.m_translate_content;
        }
    }

    public void view_player_mail_page(Hashtable map)
    {
        m_detail_mail_list = (DetailMailList)map["detail_mail_list"];
        SetPlayerMail();
    }

    public void view_add_more_mail_item(Hashtable map)
    {
        // When refresh_flag is false no new list is stored, and the rows stay as drawn.
        if ((bool)map["refresh_flag"])
        {
            m_detail_mail_list = (DetailMailList)map["detail_mail_list"];
            SetPlayerMail();
        }
    }

    /// <summary>
    /// These handlers redraw from the stored list; the star and block flags come from
    /// ParsePlayerMail of that list.
    /// </summary>
    public void view_mail_mark_btn(Hashtable map)
    {
        SetPlayerMail();
    }

    public void view_block_btn(Hashtable map)
    {
        SetPlayerMail();
    }

    public void view_block_btn_callback(Hashtable map)
    {
        SetPlayerMail();
    }

    /// <summary>
    /// A tapped row shows its buttons and the one tapped before hides them.
    /// </summary>
    public void view__d__d__d_mail_list_item(Hashtable map)
    {
        Transform last = (Transform)map["last_click_transform"];
        Transform cur = (Transform)map["item_click_transform"];
        // last_click_transform may be null on the first tap; a second tap on the same row skips
        // this step and the toggle below hides its buttons.
        if (last != null && last != cur)
        {
            m_ui_container[last]["item_btn_root"].active = false;
        }
        m_ui_container[cur]["item_btn_root"].active = !m_ui_container[cur]["item_btn_root"].active;
    }

    public void view_item_translate_btn(Hashtable map)
    {
        long mail_id = (long)map["mail_id"];
        foreach (Transform row in m_ui_container["player_mail_page"]["mail_list_root"].transform)
        {
            List<string> param = Util.GetParamList(row.name);
            // param[1] is the mail id that SetPlayerMail wrote into the row name; rows with fewer
            // fields are skipped.
            if (param.Count < 2 || param[1] != mail_id.ToString())
            {
                continue;
            }
            foreach (MailDetail md in m_detail_mail_list.m_mail_detail_list)
            {
                // The text comes from the stored list, so a matching mail without a translation
                // leaves the row unchanged.
                if (md.m_id == mail_id && !string.IsNullOrEmpty(md.m_translate_content))
                {
                    m_ui_container[row]["content_lb"].text = md.m_translate_content;
                }
            }
        }
    }

    private void SetMailState()
    {
        UITransform page = m_ui_container["mail_detail_page"];
        page["mark_btn"]["star_icon"].active = m_mail_detail.m_star;
        // With a reward, exactly one of the collect button and collected_lb shows; without a
        // reward, neither shows.
        bool uncollected = m_mail_detail.m_has_reward && !m_mail_detail.m_has_collect_reward;
        page["reward_root"].active = m_mail_detail.m_has_reward;
        page["collect_btn"].active = uncollected;
        page["collected_lb"].active = m_mail_detail.m_has_reward && m_mail_detail.m_has_collect_reward;
    }

    private void SetPlayerMail()
    {
        // ParsePlayerMail turns the stored list into the name, the star and block flags and the
        // chats drawn here.
        PlayerMail player_mail = MailModel.ParsePlayerMail(m_detail_mail_list);
        UITransform page = m_ui_container["player_mail_page"];
        page["player_name_lb"].text = player_mail.m_playname;
        page["mail_mark_btn"]["star_icon"].active = player_mail.m_star;
        page["block_btn"]["block_icon"].active = player_mail.m_block;
        page["block_btn"]["unblock_icon"].active = !player_mail.m_block;
        // The more button shows while fewer chats are loaded than m_total_num, for example 20 of
        // 45.
        page["add_more_mail_item"].active = player_mail.m_mail_detail_list.Count < player_mail.m_total_num;

        List<Transform> rows = null;
        m_row_list.Instantiate(player_mail.m_mail_detail_list.Count, ref rows, true);
        for (int i = 0; i < rows.Count; i++)
        {
            MailChat chat = player_mail.m_mail_detail_list[i];
            // The name encodes the index, the mail id and 1 when the mail was sent by self;
            // view_item_translate_btn parses it back.
            rows[i].name = Util.AddParam(i) + Util.AddParam(chat.m_id) + Util.AddParam(chat.m_sendself ? 1 : 0) + "mail_list_item";
            m_ui_container[rows[i]]["name_lb"].text = chat.m_from;
            m_ui_container[rows[i]]["content_lb"].text = chat.m_content;
            m_ui_container[rows[i]]["time_lb"].text = Util.TimeToFormat((int)(TimerManager.GameTime() - chat.m_time));
            m_ui_container[rows[i]]["head_root"]["player_icon"].icon = chat.m_from_icon;
            // Row buttons start hidden; view__d__d__d_mail_list_item shows them on a tap.
            m_ui_container[rows[i]]["item_btn_root"].active = false;
        }
    }
}
