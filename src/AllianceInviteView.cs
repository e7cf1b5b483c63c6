/*
 * Runs the alliance invite window. view_init registers the tabs for the page, for the invite area
 * (list, broadcast, cannot-invite) and for the footer, and view_open plays the open tween. The
 * open, refresh, invite-all and item-callback handlers all redraw through SetInvitePage.
 * SetInvitePage reads flags and data from hash_param and picks the visible tab in each group from
 * can_invite and the cached brief list. It also restarts a one-second repeating UpdateInvitePage
 * check. m_invite_brief_list lives across calls: it is replaced only on a refresh request, or
 * patched in place by view_item_invite_btn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllianceInviteView : WindowBaseView
{
    TabGroup m_alliance_invite_tab_group = new TabGroup();
    TabGroup m_invite_tab_group = new TabGroup();
    InstantianObjList m_invite_list_panel_inst = new InstantianObjList();
    TabGroup m_invite_footer_tab_group = new TabGroup();
    UIPlayTween m_play_tween;

    List<AllianceInviteBrief> m_invite_brief_list;
    /// <summary>
    /// Set from the required refresh_time entry; here it is only formatted into the auto-refresh
    /// label.
    /// </summary>
    long m_refresh_time;

    public AllianceInviteView()
    {

    }

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init, before any of the indexer
    /// lookups that follow it.
    /// </summary>
    static string[] needAddWidgetObj = { "invite_page", "invite_tab_group", "invite_footer_tab_group",
    "invite_list_tab_status", "broadcast_tab_status", "can_not_invite_tab_status", "have_invite_tab_status",
    "have_not_invite_tab_status"};

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // The tween targets the window root itself, so Play(true) and Play(false) animate the
        // whole window.
        m_play_tween.tweenTarget = m_trans.gameObject;

        //分页TabGroup初始化
        m_alliance_invite_tab_group.AddTab(m_ui_container["invite_page"].transform);

        //邀请TabGroup初始化
        m_invite_tab_group.AddTab(m_ui_container["invite_tab_group"]["invite_list_tab_status"].transform);
        m_invite_tab_group.AddTab(m_ui_container["invite_tab_group"]["broadcast_tab_status"].transform);
        m_invite_tab_group.AddTab(m_ui_container["invite_tab_group"]["can_not_invite_tab_status"].transform);

        //邀请列表初始化
        m_invite_list_panel_inst.Init(m_ui_container["invite_list_panel"].transform, m_ui_container["invite_list_root"].transform, null, 0, 0, 1);

        //刷新TabGroup初始化
        m_invite_footer_tab_group.AddTab(m_ui_container["invite_footer_tab_group"]["have_invite_tab_status"].transform);
        m_invite_footer_tab_group.AddTab(m_ui_container["invite_footer_tab_group"]["have_not_invite_tab_status"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // page_state is fixed at 0, so the switch always calls SetInvitePage.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
                SetInvitePage(hash_param);
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // The collider returned by SetClickable, when there is one, is enabled again right after
        // clicking is turned off.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null) max_box_collider.enabled = true;
        // Without a tween there is no close animation, so the root is hidden directly.
        if (m_play_tween != null)
            m_play_tween.Play(false);
        else
            m_ui_container[m_trans].active = false;

        // The no-argument CancelInvoke stops the repeating UpdateInvitePage along with any other
        // pending Invoke on this behaviour.
        CancelInvoke();
        yield break;
    }

    /// <summary>
    /// 设置邀请页签
    /// </summary>
    /// <param name="hash_param"></param>
    void SetInvitePage(Hashtable hash_param)
    {
        CancelInvoke("UpdateInvitePage");
        m_alliance_invite_tab_group.SetTab("invite_page");

        // hash_param must hold refresh_time as a boxed long, and can_invite as a bool, or the
        // casts throw.
        SetAllianceInviteInfoRoot(hash_param);
        bool can_invite = (bool)hash_param["can_invite"];
        if (can_invite)
        {
            bool is_refresh = true;
            // refresh_list defaults to true, so a caller that omits it takes the list it passes
            // in.
            if (hash_param.ContainsKey("refresh_list")) is_refresh = (bool)hash_param["refresh_list"];
            bool is_force_refresh = false;
            if (hash_param.ContainsKey("force_refresh")) is_force_refresh = (bool)hash_param["force_refresh"];
            // When both flags are false, the cached list is kept and the invite_brief_list entry
            // is ignored.
            if (is_force_refresh || is_refresh)
                m_invite_brief_list = (List<AllianceInviteBrief>)hash_param["invite_brief_list"];

            // Three layouts are possible: a non-empty list shows the list and the have-invite
            // footer; an empty list shows broadcast; no permission shows cannot-invite. The last
            // two both use the have-not-invite footer.
            if (m_invite_brief_list.Count > 0)
            {
                SetInviteListTabStatus(hash_param);
                SetHaveInviteTabStatus(hash_param);
            }
            else
            {
                SetBroadcastTabStatus(hash_param);
                SetHaveNotInviteTabStatus(hash_param);
            }
        }
        else
        {
            SetCanNotInviteTabStatus(hash_param);
            SetHaveNotInviteTabStatus(hash_param);
        }
        // First tick after one second, then every second, until the page goes inactive or the
        // window closes.
        InvokeRepeating("UpdateInvitePage", 1f, 1f);
    }

    void UpdateInvitePage()
    {
        // The tick does nothing while the page is active; it only stops itself once invite_page is
        // hidden.
        if (!m_ui_container["invite_page"].active)
        {
            CancelInvoke("UpdateInvitePage");
            return;
        }
    }

    public void view_execute_back_btn(Hashtable hash_param)
    {
    }

    void SetAllianceInviteInfoRoot(Hashtable hash_param)
    {
        m_refresh_time = (long)hash_param["refresh_time"];
        m_ui_container["auto_refresh_lb_root"]["desc"].text = DocmData.GetEscLabel(28232, Util.SecToYMDHMS(m_refresh_time));

        AllianceDetail ad = AllianceModel.GetSelfAlliance();
        // Runs after the refresh label is set, with a 5f spacing argument; the star display needs
        // the player's own alliance from GetSelfAlliance.
        UiUtil.SetWidgetLeftRight(m_ui_container["score_lb_root"].transform, m_ui_container["alliance_level_root"].transform, 5f);
        AllianceModel.SetAllianceStar(m_ui_container["alliance_level_root"].transform, ad.m_al_star);
    }

    public void view_help_btn(Hashtable hash_param)
    {
    }

    void SetInviteListTabStatus(Hashtable hash_param)
    {
        m_invite_tab_group.SetTab("invite_list_tab_status");
        //重置位置
        bool is_repos = true;
        // re_pos defaults to true and is passed through to GopInstantiate.
        if (hash_param.ContainsKey("re_pos")) is_repos = (bool)hash_param["re_pos"];

        List<Transform> new_list = new List<Transform>();
        // One item is requested per brief; new_list is filled by ref, and item i is bound to brief
        // i.
        m_invite_list_panel_inst.GopInstantiate(m_invite_brief_list.Count, ref new_list, is_repos, false);
        for (int i = 0; i < new_list.Count; i++)
        {
            SetInviteListItem(new_list[i], i);
        }
    }

    public void view_invite_list_item(Hashtable hash_param)
    {
    }

    void SetInviteListItem(Transform trans, int index)
    {
        // index must be within m_invite_brief_list, which holds because the caller iterates over
        // items created from its Count.
        AllianceInviteBrief aib = m_invite_brief_list[index];

        // The item's GameObject name starts with Util.AddParam of the player's uid, followed by
        // invite_list_item.
        trans.name = Util.AddParam(aib.m_uid) + "invite_list_item";
        m_ui_container[trans]["icon"].icon = aib.m_player_icon_name;
        m_ui_container[trans]["name_desc"].text = aib.m_player_name;
        m_ui_container[trans]["force_lb_root"]["desc"].text = Util.LongValueToCommaString(aib.m_force);
        m_ui_container[trans]["city_level_lb_root"]["desc"].text = DocmData.GetEscLabel(14, aib.m_city_level.ToString());
        m_ui_container[trans]["hero_level_lb_root"]["desc"].text = DocmData.GetEscLabel(14, aib.m_hero_level.ToString());
        m_ui_container[trans]["force_lb_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 67);
        m_ui_container[trans]["city_level_lb_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 14);
        m_ui_container[trans]["hero_level_lb_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 13);
        m_ui_container[trans]["force_lb_root"]["icon"].limit_tex_size = 35;
        m_ui_container[trans]["city_level_lb_root"]["icon"].limit_tex_size = 35;
        m_ui_container[trans]["hero_level_lb_root"]["icon"].limit_tex_size = 35;

        // Already-invited players show the invited state; everyone else shows the invite button.
        if (aib.m_invited)
        {
            m_ui_container[trans]["invited_tab_status"].SetTab();
        }
        else m_ui_container[trans]["invite_btn_tab_status"].SetTab();
    }

    public void view_broadcast_btn(Hashtable hash_param)
    {
    }

    public void view_invite_item_call_back(Hashtable hash_param)
    {
        SetInvitePage(hash_param);
    }

    public void view_item_invite_btn(Hashtable hash_param)
    {
        // hash_param must carry invite_brief_list. A shorter new list, or any uid not found in the
        // cache, adds force_refresh. Example: cached [A,B,C] and new [B'] is shorter, so it forces
        // a refresh.
        List<AllianceInviteBrief> new_invite_brief_list = (List<AllianceInviteBrief>)hash_param["invite_brief_list"];
        if (new_invite_brief_list.Count < m_invite_brief_list.Count || !UpdateInviteBriefList(new_invite_brief_list))
        {
            // hash_param must not already hold force_refresh, since Hashtable.Add throws on a
            // duplicate key.
            hash_param.Add("force_refresh", true);
        }
        SetInvitePage(hash_param);
    }

    /// <summary>
    /// Returns true only if every new entry's uid matches a cached one, and each match overwrites
    /// that cached slot. An empty input returns true. On false, earlier matches are already
    /// applied: cached [A,B] with new [B',X] leaves [A,B'] and returns false at X.
    /// </summary>
    bool UpdateInviteBriefList(List<AllianceInviteBrief> brief_list)
    {
        for (int i = 0; i < brief_list.Count; i++)
        {
            AllianceInviteBrief new_aib = brief_list[i];
            bool is_equal = false;
            for (int j = 0; j < m_invite_brief_list.Count; j++)
            {
                AllianceInviteBrief old_aib = m_invite_brief_list[j];
                if (new_aib.m_uid == old_aib.m_uid)
                {
                    // RemoveAt followed by Insert at the same j keeps each entry in its original
                    // position.
                    m_invite_brief_list.RemoveAt(j);
                    m_invite_brief_list.Insert(j, new_aib);
                    is_equal = true;
                    break;
                }
            }
            if (!is_equal) return false;
        }
        return true;
    }

    public void view_refresh_invite(Hashtable hash_param)
    {
        SetInvitePage(hash_param);
    }

    void SetBroadcastTabStatus(Hashtable hash_param)
    {
        m_invite_tab_group.SetTab("broadcast_tab_status");
    }

    void SetCanNotInviteTabStatus(Hashtable hash_param)
    {
        m_ui_container["cant_not_invite_tab_status"].SetTab();
        m_invite_tab_group.SetTab("can_not_invite_tab_status");
    }

    void SetHaveInviteTabStatus(Hashtable hash_param)
    {
        m_ui_container["auto_refresh_tab_status"].SetTab();
        m_invite_footer_tab_group.SetTab("have_invite_tab_status");

        // hash_param must hold can_invite_count as an int; a positive count selects the
        // invite-all-enabled state.
        int can_invite_count = (int)hash_param["can_invite_count"];
        if (can_invite_count > 0)
            m_ui_container["can_all_invite_tab_status"].SetTab();
        else
            m_ui_container["can_not_all_invite_tab_status"].SetTab();
    }

    public void view_invite_all_btn(Hashtable hash_param)
    {
        SetInvitePage(hash_param);
    }

    void SetHaveNotInviteTabStatus(Hashtable hash_param)
    {
        m_invite_footer_tab_group.SetTab("have_not_invite_tab_status");
    }
}
