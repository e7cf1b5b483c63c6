/*
 * Drives one window with three pages: a list of rally wars on the attack or defense side, a detail
 * page for one rally with its assist slots, and a rally history list. view_open reads "page_state"
 * from the Hashtable and picks the page. Each page setter caches the data it was given in fields,
 * fills widgets through m_ui_container, and starts a one-second InvokeRepeating tick. The tick
 * redraws countdowns and, once a timer runs out, broadcasts a RallyWar message so the page is
 * opened again with fresh data. m_status (0 attack, 1 defense) is shared by the list and detail
 * pages and picks which side's numbers are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class RallyWarView : WindowBaseView
{
    /// <summary>
    /// Switches between the three top-level pages. view_init adds them in the order war_page,
    /// war_detail_page, war_history_page, and later SetTab calls select them by name.
    /// </summary>
    private TabGroup m_rally_war_tab_group = new TabGroup();
    /// <summary>
    /// Holds the attack and defense tab buttons so that clicking one by name through ClickOnObject
    /// marks it as the selected button.
    /// </summary>
    private ButtonGroup m_war_btn_group = new ButtonGroup();
    private TabGroup m_war_tab_group = new TabGroup();
    private TabGroup m_countdown_status_tab_group = new TabGroup();
    /// <summary>
    /// Inside the attack tab, switches between the "have war" and "no war" panels. The defense
    /// group below does the same for the defense tab.
    /// </summary>
    private TabGroup m_attack_war_tab_group = new TabGroup();
    private TabGroup m_defense_war_tab_group = new TabGroup();
    /// <summary>
    /// Scrolling list of attack rallies, filled row by row by SetAttackListItem.
    /// m_defense_dyn_list_panel_inst is the defense version, filled by SetDefenseListItem.
    /// </summary>
    private InstantianObjList m_attack_dyn_list_panel_inst = new InstantianObjList();
    private InstantianObjList m_defense_dyn_list_panel_inst = new InstantianObjList();
    private CameraView m_war_detail_scroll_view = new CameraView();
    /// <summary>
    /// Creates the assist slot rows on the detail page. Rows are instantiated into
    /// m_assist_slot_tran_list, where row 0 is the rally's main action and row i is
    /// m_rally_slot_list[i - 1].
    /// </summary>
    private ObjInstantian m_assist_slot_item = new ObjInstantian();
    private List<UnityEngine.Transform> m_assist_slot_tran_list = new List<UnityEngine.Transform>();
    private InstantianObjList m_history_list_panel_inst = new InstantianObjList();
    private UIPlayTween m_play_tween;
    /// <summary>
    /// Side being shown: 0 for attack, 1 for defense. It picks which list UpdateWarPage ticks,
    /// which force formula is used, and whose names fill the slot rows.
    /// </summary>
    private int m_status;
    /// <summary>
    /// Rally actions for the side currently shown. Row names carry an index into this list, and
    /// UpdateWarPage reads that index back.
    /// </summary>
    private List<ActionDetail> m_rally_war_list = new List<ActionDetail>();
    private RallyWarDetail m_rally_war = new RallyWarDetail();
    private List<RallyHistory> m_rally_history_list = new List<RallyHistory>();
    /// <summary>
    /// Slots of the rally on the detail page, sorted by m_display_order in SetWarDetailScrollView.
    /// It is one entry shorter than m_assist_slot_tran_list, because row 0 is the main action.
    /// </summary>
    private List<RallyWarSlot> m_rally_slot_list = new List<RallyWarSlot>();
    private List<bool> m_slot_status = new List<bool>();
    /// <summary>
    /// Runs once to bind widgets. It calls the base init first so that m_ui_container and m_trans
    /// exist, and Prepare must run before any named lookup. After that, each tab group, button
    /// group and list is linked to its prefab child.
    /// </summary>
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);
        this.m_play_tween = this.m_trans.GetComponent<UIPlayTween>();
        // The open and close tweens animate the window's own GameObject, so view_open and
        // view_close only need to play them forward or back.
        this.m_play_tween.tweenTarget = this.m_trans.gameObject;
        this.m_rally_war_tab_group.AddTab(this.m_ui_container["war_page"].transform);
        this.m_rally_war_tab_group.AddTab(this.m_ui_container["war_detail_page"].transform);
        this.m_rally_war_tab_group.AddTab(this.m_ui_container["war_history_page"].transform);
        this.m_war_btn_group.AddButtonInGroup(m_ui_container["war_btn_group"]["attack_tab_btn"].transform);
        this.m_war_btn_group.AddButtonInGroup(m_ui_container["war_btn_group"]["defense_tab_btn"].transform);
        this.m_war_tab_group.AddTab(m_ui_container["war_tab_group"]["attack_tab_status"].transform);
        this.m_war_tab_group.AddTab(m_ui_container["war_tab_group"]["defense_tab_status"].transform);
        this.m_attack_war_tab_group.AddTab(m_ui_container["war_page"]["attack_tab_status"]["have_war_status"].transform);
        this.m_attack_war_tab_group.AddTab(m_ui_container["war_page"]["attack_tab_status"]["no_war_status"].transform);
        this.m_defense_war_tab_group.AddTab(m_ui_container["war_page"]["defense_tab_status"]["have_war_status"].transform);
        this.m_defense_war_tab_group.AddTab(m_ui_container["war_page"]["defense_tab_status"]["no_war_status"].transform);
        this.m_countdown_status_tab_group.AddTab(m_ui_container["war_detail_page"]["time_progress_bar"]["time_status"].transform);
        this.m_countdown_status_tab_group.AddTab(m_ui_container["war_detail_page"]["time_progress_bar"]["normal_status"].transform);
        // The attack and defense lists share the same settings: vertical, one column, no extra
        // spacing, with the container's root transform for rows.
        this.m_attack_dyn_list_panel_inst.Init(
            this.m_ui_container["attack_dyn_list_panel"].transform,
            this.m_ui_container["attack_list_root"].transform,
            null, 0.0f, 0.0f, 1, InstantianObjList.ScrollDirection.Vertical, false);

        this.m_defense_dyn_list_panel_inst.Init(
            this.m_ui_container["defense_dyn_list_panel"].transform,
            this.m_ui_container["defense_list_root"].transform,
            null, 0.0f, 0.0f, 1, InstantianObjList.ScrollDirection.Vertical, false);

        this.m_war_detail_scroll_view.Init(
            this.m_ui_container["war_detail_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
        // The assist slot rows are laid out 100 units apart in one column under assist_list_root.
        this.m_assist_slot_item.Init(
            m_ui_container["assist_list_panel"]["assist_list_root"].transform, 100.0f, 0.0f, 1);

        m_history_list_panel_inst.Init(
                m_ui_container["history_list_panel"].transform,
                m_ui_container["history_list_root"].transform,
                null, 0.0f, 0.0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
    }
    /// <summary>
    /// Names handed to m_ui_container.Prepare in view_init. Being static, the array is built before
    /// any instance calls view_init.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]{
        "war_page", "war_detail_page", "war_history_page",
        "war_tab_group", "war_btn_group", "attack_tab_status", "defense_tab_status",
        "force_progress_bar", "time_progress_bar", "progress_bar"};

    /// <summary>
    /// Makes the window clickable and visible, plays the opening tween, then sends control to one
    /// page setter. The caller must put an int "page_state" in hash_param; a value matching none of
    /// the three cases leaves the pages as they were.
    /// </summary>
    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(this.m_trans, true);
        m_ui_container[this.m_trans].active = true;
        m_play_tween.Play(true);
        int page_state = (int)hash_param["page_state"];
        switch (page_state)
        {
            case RallyWarModel.WAR_PAGE:
                SetWarPage(hash_param);
                break;
            case RallyWarModel.WAR_DETAIL_PAGE:
                SetWarDetailPage(hash_param);
                break;
            case RallyWarModel.WAR_HISTORY_PAGE:
                SetWarHistoryPage(hash_param);
                break;
        }
        yield break;
    }
    /// <summary>
    /// Turns off clickability and keeps the BoxCollider returned by SetClickable enabled. It then
    /// plays the tween backwards, or hides the window at once when no tween component was found.
    /// </summary>
    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(this.transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[this.m_trans].active = false;
        }
        yield break;
    }
    //========================rally war page begin================
    void SetWarPage(Hashtable hash_param)
    {
        this.m_status = (int)hash_param["status"];
        this.CancelInvoke("UpdateWarPage");
        this.m_rally_war_tab_group.SetTab("war_page");
        this.m_ui_container["war_page"]["window_top_root"]["window_title_desc"].text = DocmData.GetLabel(43031);
        SetWarBtnGroup(hash_param);
        InvokeRepeating("UpdateWarPage", 1.0f, 1.0f);
    }
    /// <summary>
    /// One-second tick for the visible war list. It stops itself once the page is hidden. Only
    /// active rows are redrawn; pooled inactive rows are skipped. The first row whose action end
    /// time has passed cancels the tick and broadcasts a RallyWar open with re_pos false, so the
    /// page reloads and keeps its scroll position.
    /// </summary>
    void UpdateWarPage()
    {
        if (!m_ui_container["war_page"].active)
        {
            this.CancelInvoke("UpdateWarPage");
            return;
        }
        List<UnityEngine.Transform> dyn_list = new List<UnityEngine.Transform>();
        if (this.m_status == 0)
        {
            dyn_list = this.m_attack_dyn_list_panel_inst.GetTransfromList();
        }
        else
        {
            dyn_list = this.m_defense_dyn_list_panel_inst.GetTransfromList();
        }
        for (int i = 0; i < dyn_list.Count; i++)
        {
            UnityEngine.Transform rally_war_trans = dyn_list[i];
            if (!m_ui_container[rally_war_trans].active)
            {
                continue;
            }
            // Row names were prefixed with the row index by SetAttackListItem or
            // SetDefenseListItem. The first parameter is parsed back to find the matching
            // ActionDetail. If parsing fails, list_index stays 0.
            List<string> param_list = Util.GetParamList(rally_war_trans.name);
            int list_index = 0;
            int.TryParse(param_list[0], out list_index);
            ActionDetail action = this.m_rally_war_list[list_index];
            long time_left = action.m_time_end - TimerManager.GameTime();
            // A time_left of exactly 0 still counts as running, so a row is redrawn one last time
            // at 0 before the next tick triggers the reload.
            if (time_left >= 0)
            {
                switch (action.m_action_status)
                {
                    case ActionDetail.ACTION_PREPARING:
                        {
                            // The bar fills as time passes. For example, with m_time_cost 600 and
                            // time_left 150, the value is 1 - 150/600 = 0.75.
                            m_ui_container[rally_war_trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                            m_ui_container[rally_war_trans]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                            break;
                        }
                    case ActionDetail.ACTION_WAITING:
                        {
                            // A waiting rally has no countdown, so the bar is shown full and the
                            // time text is hidden.
                            m_ui_container[rally_war_trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f;
                            m_ui_container[rally_war_trans]["time_progress_bar"]["time_desc"].active = false;
                            break;
                        }
                    case ActionDetail.ACTION_MARCH:
                        {
                            m_ui_container[rally_war_trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                            m_ui_container[rally_war_trans]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                            break;
                        }
                    case ActionDetail.ACTION_FIGHTING:
                        {
                            m_ui_container[rally_war_trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                            m_ui_container[rally_war_trans]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                            break;
                        }
                    default:
                        break;
                }
            }
            else
            {
                this.CancelInvoke("UpdateWarPage");
                Hashtable ht = new Hashtable();
                ht.Add("page_state", (int)RallyWarModel.WAR_PAGE);
                ht.Add("status", this.m_status);
                ht.Add("re_pos", false);
                MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, MsgHelper.action_open), ht);
            }
        }
    }
    /// <summary>
    /// Returns to the war list. hash_param needs the same keys as view_open for the war page:
    /// status, the unread counts, m_rally_war_list and re_pos.
    /// </summary>
    public void view_back_btn(Hashtable hash_param)
    {
        SetWarPage(hash_param);
    }
    //===skip about war_btn=== begin
    void SetWarBtnGroup(Hashtable hash_param)
    {
        int btn_index = this.m_status;
        int attack_war_num = (int)hash_param["attack_war_num"];
        if (attack_war_num > 0)
        {
            m_ui_container["war_page"]["attack_war_num"]["unread_num_lb"].text = attack_war_num.ToString();
        }
        else
        {
            m_ui_container["war_page"]["attack_war_num"].active = false;
        }
        int defend_war_num = (int)hash_param["defend_war_num"];
        if (defend_war_num > 0)
        {
            m_ui_container["war_page"]["defend_war_num"]["unread_num_lb"].text = defend_war_num.ToString();
        }
        else
        {
            m_ui_container["war_page"]["defend_war_num"].active = false;
        }
        // Only 0 and 1 are handled; any other m_status leaves both tabs untouched.
        switch (btn_index)
        {
            case 0:
                this.SetAttackTabBtn(hash_param);
                break;
            case 1:
                this.SetDefenseTabBtn(hash_param);
                break;
        }
    }
    /// <summary>
    /// Switches the list to the attack side. m_status is updated after the tab is filled, which is
    /// the value UpdateWarPage later uses to pick the attack list.
    /// </summary>
    public void view_attack_tab_btn(Hashtable hash_param)
    {
        this.SetAttackTabBtn(hash_param);
        this.m_status = 0;
    }
    /// <summary>
    /// Marks the attack button as selected, then fills the attack tab. This is shared by the button
    /// handler and by SetWarBtnGroup, and only the handler changes m_status.
    /// </summary>
    void SetAttackTabBtn(Hashtable hash_param)
    {
        this.m_war_btn_group.ClickOnObject("attack_tab_btn");
        this.SetAttackTabStatus(hash_param);
    }
    public void view_defense_tab_btn(Hashtable hash_param)
    {
        this.SetDefenseTabBtn(hash_param);
        this.m_status = 1;
    }
    void SetDefenseTabBtn(Hashtable hash_param)
    {
        this.m_war_btn_group.ClickOnObject("defense_tab_btn");
        this.SetDefenseTabStatus(hash_param);
    }
    //===skip about war_btn=== end

    void SetAttackTabStatus(Hashtable hash_param)
    {
        this.m_war_tab_group.SetTab("attack_tab_status");
        this.m_attack_dyn_list_panel_inst.SetDynamic(SetAttackListItem);
        this.m_rally_war_list = (List<ActionDetail>)hash_param["m_rally_war_list"];
        if (m_rally_war_list.Count > 0)
        {
            m_ui_container["war_page"]["attack_tab_status"]["have_war_status"].SetTab();
            bool re_pos = (bool)hash_param["re_pos"];
            this.m_attack_dyn_list_panel_inst.SetLayerMaxIdx(m_rally_war_list.Count, re_pos);
        }
        else
        {
            m_ui_container["war_page"]["attack_tab_status"]["no_war_status"].SetTab();
        }
    }
    public void view_attack_list_item(Hashtable hash_param)
    {
    }
    /// <summary>
    /// Fills one attack row from m_rally_war_list[index]; m_param must be an ActionParamMarch. The
    /// index and action id are prepended to the row name so that UpdateWarPage can find the action
    /// again.
    /// </summary>
    void SetAttackListItem(UnityEngine.Transform trans, int index)
    {
        ActionDetail action = this.m_rally_war_list[index];
        ActionParamMarch action_param = (ActionParamMarch)action.m_param;
        trans.name = Util.AddParam(index) + Util.AddParam(action.m_action_id) + trans.name;
        m_ui_container[trans]["source_root"]["source_desc"].text =
            DocmData.GetEscLabel(43008, action.m_source_alliance_nickname + "&" + action.m_source_user_name);
        // For a target of either NPC city wild type with no owning user (target user id 0 or
        // less), a fixed label is shown instead of alliance and player name.
        if (action_param.m_target_wild_type == DocmData.END_NPC_CITY || action_param.m_target_wild_type == DocmData.MINOR_NPC_CITY)
        {
            if (action.m_target_user_id <= 0)
            {
                m_ui_container[trans]["target_root"]["target_desc"].text = DocmData.GetEscLabel(43074, DocmData.GetLabel(33015));
            }
            else
            {
                m_ui_container[trans]["target_root"]["target_desc"].text = DocmData.GetEscLabel(
                    43042, action.m_target_alliance_nickname + "&" + action.m_target_user_name);
            }
        }
        else
        {
            m_ui_container[trans]["target_root"]["target_desc"].text = DocmData.GetEscLabel(
                43042, action.m_target_alliance_nickname + "&" + action.m_target_user_name);
        }
        // On the attack side, the marching troops (m_total_num) are added to both the current and
        // the maximum. For example, 5000 marching, 2000 reinforcing and a reinforcement limit of
        // 8000 give 7000 out of 13000, a bar at about 0.54.
        int cur_force = action_param.m_attacker.m_reinforce_troop_num + action_param.m_total_num;
        int max_force = action_param.m_attacker.m_reinforce_troop_limit + action_param.m_total_num;
        // GetEscLabel receives its two values packed into one string joined by "&", the same way
        // the name labels above are built.
        m_ui_container[trans]["force_progress_bar"]["desc"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(cur_force) + "&" + Util.LongValueToCommaString(max_force));
        m_ui_container[trans]["force_progress_bar"].sliderValue = cur_force * 1.0f / max_force;
        long time_left = action.m_time_end - TimerManager.GameTime();
        // Each status sets the bar, the countdown and its own caption. Waiting shows a full bar
        // with the countdown hidden, matching what UpdateWarPage does on later ticks.
        switch (action.m_action_status)
        {
            case ActionDetail.ACTION_PREPARING:
                {
                    m_ui_container[trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                    m_ui_container[trans]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43012);
                    break;
                }
            case ActionDetail.ACTION_WAITING:
                {
                    m_ui_container[trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f;
                    m_ui_container[trans]["time_progress_bar"]["time_desc"].active = false;
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43064);
                    break;
                }
            case ActionDetail.ACTION_MARCH:
                {
                    m_ui_container[trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                    m_ui_container[trans]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43044);
                    break;
                }
            case ActionDetail.ACTION_FIGHTING:
                {
                    m_ui_container[trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                    m_ui_container[trans]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43026);
                    break;
                }
            default:
                break;
        }
        m_ui_container[trans]["troops_root"]["mass_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 93);
        m_ui_container[trans]["troops_root"]["time_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 98);
        // frame_bg is turned on only for rows whose target is one of the two NPC city wild types,
        // and turned off otherwise, because pooled rows may have been used for another rally.
        if (action_param.m_target_wild_type == DocmData.END_NPC_CITY || action_param.m_target_wild_type == DocmData.MINOR_NPC_CITY)
        {
            m_ui_container[trans]["frame_bg"].active = true;
        }
        else
        {
            m_ui_container[trans]["frame_bg"].active = false;
        }
    }
    public void view_target_desc_btn(Hashtable hash_param)
    {
    }
    /// <summary>
    /// Defense version of SetAttackTabStatus. It overwrites the same m_rally_war_list, so only one
    /// side's rallies are held at a time.
    /// </summary>
    void SetDefenseTabStatus(Hashtable hash_param)
    {
        this.m_war_tab_group.SetTab("defense_tab_status");
        this.m_defense_dyn_list_panel_inst.SetDynamic(SetDefenseListItem);
        this.m_rally_war_list = (List<ActionDetail>)hash_param["m_rally_war_list"];
        if (m_rally_war_list.Count > 0)
        {
            m_ui_container["war_page"]["defense_tab_status"]["have_war_status"].SetTab();
            bool re_pos = (bool)hash_param["re_pos"];
            this.m_defense_dyn_list_panel_inst.SetLayerMaxIdx(m_rally_war_list.Count, re_pos);
        }
        else
        {
            m_ui_container["war_page"]["defense_tab_status"]["no_war_status"].SetTab();
        }
    }
    public void view_defense_list_item(Hashtable hash_param)
    {
    }
    /// <summary>
    /// Fills one defense row. Unlike the attack row, the countdown bar and text are set before the
    /// status switch for every status, and the switch only sets the caption, except for waiting,
    /// which overrides both.
    /// </summary>
    void SetDefenseListItem(UnityEngine.Transform trans, int index)
    {
        ActionDetail action = this.m_rally_war_list[index];
        trans.name = Util.AddParam(index) + Util.AddParam(action.m_action_id) + trans.name;
        m_ui_container[trans]["source_root"]["source_desc"].text = DocmData.GetEscLabel(43008, action.m_source_alliance_nickname + "&" + action.m_source_user_name);
        m_ui_container[trans]["target_root"]["target_desc"].text = DocmData.GetEscLabel(43042, action.m_target_alliance_nickname + "&" + action.m_target_user_name);
        ActionParamMarch action_param = (ActionParamMarch)action.m_param;
        // On the defense side, the maximum swaps the reinforcements already present for the
        // reinforcement limit. For example, 10000 troops, of which 3000 are reinforcements, with a
        // limit of 5000, give 10000 out of 12000.
        int cur_force = action_param.m_defender.m_total_troop_num;
        int max_force = action_param.m_defender.m_total_troop_num - action_param.m_defender.m_reinforce_troop_num + action_param.m_defender.m_reinforce_troop_limit;
        m_ui_container[trans]["force_progress_bar"]["desc"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(cur_force) + "&" + Util.LongValueToCommaString(max_force));
        m_ui_container[trans]["force_progress_bar"].sliderValue = cur_force * 1.0f / max_force;
        long time_left = action.m_time_end - TimerManager.GameTime();
        m_ui_container[trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
        m_ui_container[trans]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
        switch (action.m_action_status)
        {
            case ActionDetail.ACTION_PREPARING:
                {
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43065);
                    break;
                }
            case ActionDetail.ACTION_WAITING:
                {
                    m_ui_container[trans]["troops_root"]["time_progress_bar"].sliderValue = 1.0f;
                    m_ui_container[trans]["time_progress_bar"]["time_desc"].active = false;
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43072);
                    break;
                }
            case ActionDetail.ACTION_MARCH:
                {
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43073);
                    break;
                }
            case ActionDetail.ACTION_FIGHTING:
                {
                    m_ui_container[trans]["time_progress_bar"]["name_desc"].text = DocmData.GetLabel(43026);
                    break;
                }
            default:
                break;
        }
        m_ui_container[trans]["troops_root"]["mass_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 93);
        m_ui_container[trans]["troops_root"]["time_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 98);
        if (action_param.m_target_wild_type == DocmData.END_NPC_CITY || action_param.m_target_wild_type == DocmData.MINOR_NPC_CITY)
        {
            m_ui_container[trans]["frame_bg"].active = true;
        }
        else
        {
            m_ui_container[trans]["frame_bg"].active = false;
        }
    }
    public void view_explain_btn(Hashtable hash_param)
    {

    }

    /// <summary>
    /// Opens the history page. hash_param must carry m_rally_history_list.
    /// </summary>
    public void view_history_btn(Hashtable hash_param)
    {
        SetWarHistoryPage(hash_param);
    }

    //==========================rally war page end================================
    //==========================rally war detail page begin==================
    void SetWarDetailPage(Hashtable hash_param)
    {
        this.CancelInvoke("UpdateWarDetailPage");
        this.m_rally_war_tab_group.SetTab("war_detail_page");
        this.m_ui_container["war_detail_page"]["window_top_root"]["window_title_desc"].text = DocmData.GetLabel(43031);
        if (hash_param.ContainsKey("status"))
        {
            this.m_status = (int)hash_param["status"];
        }
        this.m_rally_war = (RallyWarDetail)hash_param["m_rally_war"];
        SetWarDetailScrollView(hash_param);
        this.m_war_detail_scroll_view.UpdateView();
        InvokeRepeating("UpdateWarDetailPage", 1.0f, 1.0f);
    }

    /// <summary>
    /// One-second tick for the detail page. It stops itself when the page is hidden and otherwise
    /// hands off by the main action's status. Any status outside the four known ones goes back to
    /// the list through UpdateDefaultStatus.
    /// </summary>
    void UpdateWarDetailPage()
    {
        if (!m_ui_container["war_detail_page"].active)
        {
            this.CancelInvoke("UpdateWarDetailPage");
            return;
        }
        switch (this.m_rally_war.m_main_action.m_action_status)
        {
            case ActionDetail.ACTION_PREPARING:
                UpdatePreparingStatus(this.m_rally_war);
                break;
            case ActionDetail.ACTION_WAITING:
                UpdateWaittingStatus(this.m_rally_war);
                break;
            case ActionDetail.ACTION_MARCH:
                UpdateMarchingStatus(this.m_rally_war);
                break;
            case ActionDetail.ACTION_FIGHTING:
                UpdateFightingStatus();
                break;
            default:
                UpdateDefaultStatus();
                break;
        }
    }
    /// <summary>
    /// Redraws the main countdown while preparing. It may show the attack-now button, and it asks
    /// for a refresh of the detail page, which stops this tick, when the main timer has run out or
    /// a marching assist slot has arrived.
    /// </summary>
    void UpdatePreparingStatus(RallyWarDetail m_rally_war)
    {
        ActionDetail main_action = m_rally_war.m_main_action;
        long time_left = main_action.m_time_end - TimerManager.GameTime();
        if (time_left >= 0)
        {
            m_ui_container["war_detail_page"]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (main_action.m_time_cost);
            m_ui_container["war_detail_page"]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
            // The reinforcement time buff is compared as a fraction of 10000. For example,
            // m_time_cost 3600 and a buff of 2500 give 3600 * 2500 / 10000 = 900, so the button
            // appears once 900 seconds or fewer remain.
            int time_acc_factor = BuffModel.GetTotalBuff(DocmData.TPID_REINFORCE_TIME_REDUCE, true);
            if ((main_action.m_time_cost * time_acc_factor / (10000) >= time_left) &&
                main_action.m_source_user_id == UserData.GetUserId())
            {
                m_ui_container["attack_now_btn"].SetTab();
            }
            if (this.UpdatePreparingSlot())
            {
                this.CancelInvoke("UpdateWarDetailPage");
                Hashtable ht = new Hashtable();
                ht.Add("main_action_id", main_action.m_action_id);
                // The refresh carries only the main action id, and whatever handles
                // "action_refresh_war_detail" must answer with a full hash_param for
                // view_refresh_war_detail.
                MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_refresh_war_detail"), ht);
            }
        }
        else
        {
            this.CancelInvoke("UpdateWarDetailPage");
            Hashtable ht = new Hashtable();
            ht.Add("main_action_id", main_action.m_action_id);
            MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_refresh_war_detail"), ht);
        }
    }
    /// <summary>
    /// While waiting there is no main countdown, so only the marching assist slots are ticked, and
    /// a refresh is requested as soon as one of them arrives.
    /// </summary>
    void UpdateWaittingStatus(RallyWarDetail m_rally_war)
    {
        ActionDetail main_action = m_rally_war.m_main_action;
        if (this.UpdatePreparingSlot())
        {
            this.CancelInvoke("UpdateWarDetailPage");
            Hashtable ht = new Hashtable();
            ht.Add("main_action_id", main_action.m_action_id);
            MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_refresh_war_detail"), ht);
        }
    }
    /// <summary>
    /// Redraws the march progress of occupied assist slots and returns true when one of them has
    /// run out of time. Slot i draws into row i + 1, because row 0 holds the main action. The first
    /// expired slot returns at once, so later slots are not redrawn on that tick.
    /// </summary>
    bool UpdatePreparingSlot()
    {
        for (int i = 0; i < m_rally_slot_list.Count; i++)
        {
            UnityEngine.Transform trans = this.m_assist_slot_tran_list[i + 1];
            if (m_rally_slot_list[i].m_status == RallyWarSlot.SLOT_STATUS_OCCUPY)
            {
                // The indexer is used here, not ContainsKey as in SetAssistListItem, so every
                // occupied slot is expected to have its action in m_slot_action_hash.
                ActionDetail action = m_rally_war.m_slot_action_hash[m_rally_slot_list[i].m_action_id];
                if (action.m_action_status == ActionDetail.ACTION_MARCH)
                { 
                    long time_left = action.m_time_end - TimerManager.GameTime();
                    if (time_left >= 0)
                    {
                        m_ui_container[trans]["occupy_status"]["march_status"]["progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                        m_ui_container[trans]["progress_bar"]["num_desc"].text = DocmData.GetEscLabel(43061, Util.LongValueToCommaString(((ActionParamMarch)action.m_param).m_total_num));
                        m_ui_container[trans]["progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Same flow as UpdatePreparingStatus without the attack-now check. Both the main march timer
    /// and the assist slot timers can trigger the refresh.
    /// </summary>
    void UpdateMarchingStatus(RallyWarDetail m_rally_war)
    {
        ActionDetail main_action = m_rally_war.m_main_action;
        long time_left = main_action.m_time_end - TimerManager.GameTime();
        if (time_left >= 0)
        {
            m_ui_container["war_detail_page"]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (main_action.m_time_cost);
            m_ui_container["war_detail_page"]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
            if (this.UpdatePreparingSlot())
            {
                this.CancelInvoke("UpdateWarDetailPage");
                Hashtable ht = new Hashtable();
                ht.Add("main_action_id", main_action.m_action_id);
                MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_refresh_war_detail"), ht);
            }
        }
        else
        {
            this.CancelInvoke("UpdateWarDetailPage");
            Hashtable ht = new Hashtable();
            ht.Add("main_action_id", main_action.m_action_id);
            MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_refresh_war_detail"), ht);
        }
    }
    /// <summary>
    /// Reloads the rally from RallyWarModel on every tick, so m_rally_war follows the model while
    /// fighting. When the main action's end time has passed, the tick stops and a back message
    /// returns to the list.
    /// </summary>
    void UpdateFightingStatus()
    {
        this.m_rally_war = RallyWarModel.GetRallyWarDetail(m_rally_war.m_main_action.m_action_id);
        ActionDetail main_action = m_rally_war.m_main_action;
        long time_left = main_action.m_time_end - TimerManager.GameTime();
        if (time_left < 0)
        {
            this.CancelInvoke("UpdateWarDetailPage");
            MsgManager.Broadcast(
                MsgHelper.Action(MsgHelper.RallyWar, "action_back_btn"), new Hashtable());
            return;
        }
    }
    /// <summary>
    /// Used both by the tick and by SetAttackerInfoRoot when the main action is in a status this
    /// page does not draw. It stops the tick and broadcasts "action_back_btn" with an empty
    /// Hashtable.
    /// </summary>
    void UpdateDefaultStatus()
    {
        CancelInvoke("UpdateWarDetailPage");
        MsgManager.Broadcast(
            MsgHelper.Action(MsgHelper.RallyWar, "action_back_btn"), new Hashtable());
    }
    /// <summary>
    /// Builds the detail scroll content from top to bottom: the attacker title, the attacker info
    /// block, then one row for the main action plus one per slot of the side in m_status. The sort
    /// changes the slot list held inside the action's m_param. The UITable is flagged to
    /// reposition, and SetWidgetUpDown stacks the info block, the assist title and the assist list.
    /// </summary>
    void SetWarDetailScrollView(Hashtable hash_param)
    {
        m_ui_container["attacker_title_root"]["title_desc"].text = DocmData.GetEscLabel(43008,
            this.m_rally_war.m_main_action.m_source_alliance_nickname + "&" + this.m_rally_war.m_main_action.m_source_user_name);
        SetAttackerInfoRoot(hash_param);
        //===set Assist info list item=== begin
        if (this.m_status == 0)
        {
            ActionParamMarch action_param = (ActionParamMarch)this.m_rally_war.m_main_action.m_param;
            this.m_rally_slot_list = action_param.m_attacker.m_slot_list;
        }
        else
        {
            ActionParamMarch action_param = (ActionParamMarch)this.m_rally_war.m_main_action.m_param;
            this.m_rally_slot_list = action_param.m_defender.m_slot_list;
        }
        this.m_rally_slot_list.Sort(delegate (RallyWarSlot x, RallyWarSlot y)
        {
            return x.m_display_order.CompareTo(y.m_display_order);
        });
        // Asks for one more row than there are slots, because row 0 shows the rally's main action.
        this.m_assist_slot_item.Instantiate(m_rally_slot_list.Count + 1, ref m_assist_slot_tran_list);
        for (int index = 0; index < m_rally_slot_list.Count + 1; index++)
        {
            SetAssistListItem(this.m_assist_slot_tran_list[index], index);
        }
        UITable assist_list_content = m_ui_container["war_detail_page"]["assist_list_panel"]["assist_list_root"].transform.GetComponent<UITable>();
        assist_list_content.repositionNow = true;
        UiUtil.SetWidgetUpDown(m_ui_container["attacker_info_root"].transform, m_ui_container["assist_title_root"].transform);
        UiUtil.SetWidgetUpDown(m_ui_container["assist_title_root"].transform, m_ui_container["assist_list_panel"].transform);
        //===set Assist info list item=== end
    }

    /// <summary>
    /// Fills the main block of the detail page: city and target, attack-now state, main countdown,
    /// force bar and icons. When the source user has any reinforcement time buff, the speedup
    /// marker shows and the button starts on its disabled tab. The preparing case below may then
    /// switch it to attack-now.
    /// </summary>
    void SetAttackerInfoRoot(Hashtable hash_param)
    {
        SetAttackerTroopInfoRoot(hash_param);
        ActionDetail main_action = this.m_rally_war.m_main_action;
        ActionParamMarch action_param = (ActionParamMarch)main_action.m_param;
        int time_acc_factor = BuffModel.GetTotalBuff(DocmData.TPID_REINFORCE_TIME_REDUCE, true);
        if (time_acc_factor > 0 && main_action.m_source_user_id == UserData.GetUserId())
        {
            m_ui_container["attack_speedup_status"].active = true;
            m_ui_container["cannot_attack_now_btn"].SetTab();
        }
        else
        {
            m_ui_container["attack_speedup_status"].active = false;
        }
        int cur_force = 0;
        int max_force = 0;

        if (this.m_status == 0)
        {
            cur_force = action_param.m_attacker.m_reinforce_troop_num + action_param.m_total_num;
            max_force = action_param.m_attacker.m_reinforce_troop_limit + action_param.m_total_num;
        }
        else
        {
            cur_force = action_param.m_defender.m_total_troop_num;
            max_force = action_param.m_defender.m_total_troop_num - action_param.m_defender.m_reinforce_troop_num + action_param.m_defender.m_reinforce_troop_limit;
        }
        long time_left = main_action.m_time_end - TimerManager.GameTime();
        // Preparing and marching show a live countdown through time_status. Waiting and fighting
        // switch to normal_status with a full bar and a fixed caption. frame_sp is turned on only
        // for marching and fighting.
        switch (main_action.m_action_status)
        {
            case ActionDetail.ACTION_PREPARING:
                {
                    m_countdown_status_tab_group.SetTab(m_ui_container["war_detail_page"]["time_progress_bar"]["time_status"].transform);
                    m_ui_container["war_detail_page"]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (main_action.m_time_cost);
                    if (this.m_status == 0)
                    {
                        m_ui_container["war_detail_page"]["time_progress_bar"]["status_desc"].text = DocmData.GetLabel(43012);
                    }
                    else
                    {
                        m_ui_container["war_detail_page"]["time_progress_bar"]["status_desc"].text = DocmData.GetLabel(43065);
                    }
                    m_ui_container["war_detail_page"]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                    m_ui_container["war_detail_page"]["time_root"]["frame_sp"].active = false;
                    // This uses the same threshold as UpdatePreparingStatus: cost * factor / 10000
                    // seconds. As there, only the rally's source user gets this button.
                    if ((main_action.m_time_cost * time_acc_factor / (10000) >= time_left) &&
                        main_action.m_source_user_id == UserData.GetUserId())
                    {
                        m_ui_container["attack_now_btn"].SetTab();
                    }
                    break;
                }
            case ActionDetail.ACTION_WAITING:
                {
                    // In the waiting state the attack-now tab is selected no matter who is
                    // looking, unlike the preparing case, which checks the buff and the user.
                    m_ui_container["attack_now_btn"].SetTab();
                    m_countdown_status_tab_group.SetTab(m_ui_container["war_detail_page"]["time_progress_bar"]["normal_status"].transform);
                    m_ui_container["war_detail_page"]["troops_root"]["time_progress_bar"].sliderValue = 1.0f;
                    if (this.m_status == 0)
                    {
                        m_ui_container["war_detail_page"]["time_progress_bar"]["desc"].text = DocmData.GetLabel(43064);
                    }
                    else
                    {
                        m_ui_container["war_detail_page"]["time_progress_bar"]["desc"].text = DocmData.GetLabel(43072);
                    }
                    m_ui_container["war_detail_page"]["time_root"]["frame_sp"].active = false;
                    break;
                }
            case ActionDetail.ACTION_MARCH:
                {
                    m_countdown_status_tab_group.SetTab(m_ui_container["war_detail_page"]["time_progress_bar"]["time_status"].transform);
                    m_ui_container["war_detail_page"]["troops_root"]["time_progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (main_action.m_time_cost);
                    if (this.m_status == 0)
                    {
                        m_ui_container["war_detail_page"]["time_progress_bar"]["status_desc"].text = DocmData.GetLabel(43028);
                    }
                    else
                    {
                        m_ui_container["war_detail_page"]["time_progress_bar"]["status_desc"].text = DocmData.GetLabel(43073);
                    }
                    m_ui_container["war_detail_page"]["time_progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                    m_ui_container["war_detail_page"]["time_root"]["frame_sp"].active = true;
                    break;
                }
            case ActionDetail.ACTION_FIGHTING:
                {
                    m_countdown_status_tab_group.SetTab(m_ui_container["war_detail_page"]["time_progress_bar"]["normal_status"].transform);
                    m_ui_container["war_detail_page"]["troops_root"]["time_progress_bar"].sliderValue = 1.0f;
                    m_ui_container["war_detail_page"]["time_progress_bar"]["desc"].text = DocmData.GetLabel(43026);
                    m_ui_container["war_detail_page"]["time_root"]["frame_sp"].active = true;
                    break;
                }
            default:
                UpdateDefaultStatus();
                break;
        }
        // The force bar uses the side-specific cur_force and max_force worked out above. The text
        // turns red once the current force reaches or passes the maximum, and stays white below
        // it.
        m_ui_container["war_detail_page"]["attacker_info_root"]["force_progress_bar"].sliderValue = cur_force * 1.0f / max_force;
        m_ui_container["war_detail_page"]["attacker_info_root"]["force_progress_bar"]["desc"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(cur_force) + "&" + Util.LongValueToCommaString(max_force));
        if (cur_force < max_force)
        {
            m_ui_container["war_detail_page"]["attacker_info_root"]["force_progress_bar"]["desc"].color = Color.white;
        }
        else
        {
            m_ui_container["war_detail_page"]["attacker_info_root"]["force_progress_bar"]["desc"].color = Color.red;
        }
        m_ui_container["war_detail_page"]["troops_root"]["mass_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 93);
        m_ui_container["war_detail_page"]["troops_root"]["time_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 98);
        // The title background is resized to fit info_root, so the height follows however many
        // lines were filled above.
        UiUtil.SetBackgroundHeight(m_ui_container["war_detail_page"]["attacker_info_root"]["info_root"].transform,
                                   m_ui_container["war_detail_page"]["attacker_info_root"]["title_bg"].transform, 30, 0.0f);
    }
    public void view_speedup_btn(Hashtable hash_param)
    {
    }
    void SetAttackerTroopInfoRoot(Hashtable hash_param)
    {
        SetCityInfoRoot(hash_param);
        SetTargetInfoRoot(hash_param);
    }
    /// <summary>
    /// Names the target city. The two NPC city wild types show a tile name looked up from the type,
    /// and any other target shows the target base name. The coordinate line packs server id, x and
    /// y into one "&amp;"-joined argument.
    /// </summary>
    void SetCityInfoRoot(Hashtable hash_param)
    {
        ActionParamMarch action_param = (ActionParamMarch)this.m_rally_war.m_main_action.m_param;
        if (action_param.m_target_wild_type == DocmData.END_NPC_CITY
            || action_param.m_target_wild_type == DocmData.MINOR_NPC_CITY)
        {
            m_ui_container["city_info_root"]["city_name_desc"].text =
                DocmData.GetEscLabel(43010, DocmData.TileName(action_param.m_target_wild_type));
        }
        else
        {
            m_ui_container["city_info_root"]["city_name_desc"].text = DocmData.GetEscLabel(43010,
                this.m_rally_war.m_main_action.m_target_base_name);
        }

        m_ui_container["city_info_root"]["city_crood_desc"].text = DocmData.GetEscLabel(86,
            this.m_rally_war.m_main_action.m_svr_id + "&" + this.m_rally_war.m_main_action.m_target_crood.m_x + "&" +
            this.m_rally_war.m_main_action.m_target_crood.m_y);
    }
    /// <summary>
    /// Shows the defending alliance and player when the target has an owner. Without an owner, only
    /// the NPC city types get a fixed label, and other ownerless targets keep the text the widget
    /// already had.
    /// </summary>
    void SetTargetInfoRoot(Hashtable hash_param)
    {
        if (this.m_rally_war.m_main_action.m_target_user_id <= 0)
        {
            ActionParamMarch action_param = (ActionParamMarch)this.m_rally_war.m_main_action.m_param;
            if (action_param.m_target_wild_type == DocmData.END_NPC_CITY || action_param.m_target_wild_type == DocmData.MINOR_NPC_CITY)
            {
                m_ui_container["target_info_root"]["target_desc"].text = DocmData.GetEscLabel(43074, DocmData.GetLabel(33015));
            }
        }
        else
        {
            m_ui_container["target_info_root"]["target_desc"].text = DocmData.GetEscLabel(43009,
            this.m_rally_war.m_main_action.m_target_alliance_nickname + "&" + this.m_rally_war.m_main_action.m_target_user_name);
        }
    }

    /// <summary>
    /// Fills one assist row. Row 0 stands for the main action and always counts as occupied. Other
    /// rows take slot index - 1 and its action from m_slot_action_hash, or a placeholder with
    /// INVALID_ACTION_ID when the slot has no action id or the hash lacks it. The detail block
    /// starts collapsed at zero height. The defense side's first row shows the defending city's own
    /// garrison instead of an action.
    /// </summary>
    void SetAssistListItem(UnityEngine.Transform trans, int index)
    {
        ActionDetail first_action = this.m_rally_war.m_main_action;
        RallyWarSlot rally_war_slot = new RallyWarSlot();
        ActionDetail action = new ActionDetail();
        action.m_action_id = ActionDetail.INVALID_ACTION_ID;
        if (index == 0)
        {
            action = first_action;
            rally_war_slot.m_status = RallyWarSlot.SLOT_STATUS_OCCUPY;
        }
        else
        {
            rally_war_slot = this.m_rally_slot_list[index - 1];
            if (rally_war_slot.m_action_id != 0 && this.m_rally_war.m_slot_action_hash.ContainsKey(rally_war_slot.m_action_id))
            {
                action = this.m_rally_war.m_slot_action_hash[rally_war_slot.m_action_id];
            }
        }
        trans.name = Util.AddParam(action.m_action_id) + trans.name;
        m_ui_container[trans]["index_desc"].text = (index + 1).ToString();
        if (rally_war_slot.m_status == RallyWarSlot.SLOT_STATUS_OCCUPY)
        {
            m_ui_container[trans]["show_status_root"]["hide_btn"].SetTab();
        }
        else
        {
            m_ui_container[trans]["show_status_root"].active = false;
        }
        m_ui_container[trans]["troop_detail_info_root"].gameObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        if (this.m_status == 1 && index == 0)
        {
            ParamRallyCityInfo rally_city = this.m_rally_war.m_defender_city;
            SetDefendFirstSlot(trans, index, rally_city, rally_war_slot);
            return;
        }
        // The layout depends on the main action's status and the side. Attackers see joinable
        // slots while preparing, closed slots while waiting, and fixed troop lists while marching
        // or fighting. Defenders keep the preparing layout while waiting and, except for row 0,
        // while marching. Any other status leaves the row's status panels unset.
        switch (first_action.m_action_status)
        {
            case ActionDetail.ACTION_PREPARING:
                this.SetPreparingSlot(trans, index, action, rally_war_slot);
                break;
            case ActionDetail.ACTION_WAITING:
                if (this.m_status == 0)
                {
                    this.SetWaitingSlot(trans, index, action, rally_war_slot);
                }
                else
                {
                    this.SetPreparingSlot(trans, index, action, rally_war_slot);
                }
                break;
            case ActionDetail.ACTION_MARCH:
                if (this.m_status == 0 || index == 0)
                {
                    this.SetOtherSlot(trans, index, action, rally_war_slot);
                }
                else
                {
                    this.SetPreparingSlot(trans, index, action, rally_war_slot);
                }
                break;
            case ActionDetail.ACTION_FIGHTING:
                this.SetOtherSlot(trans, index, action, rally_war_slot);
                break;
        }
    }
    /// <summary>
    /// Slot layout used while the rally is still open. Occupied slots show the member and either
    /// troops gathered or march progress; public, private, locked and limited slots each get their
    /// own panel. An occupied slot whose action has no m_param broadcasts a close of the whole
    /// window instead of drawing it.
    /// </summary>
    void SetPreparingSlot(UnityEngine.Transform trans, int index, ActionDetail action, RallyWarSlot rally_war_slot)
    {
        switch (rally_war_slot.m_status)
        {
            case RallyWarSlot.SLOT_STATUS_OCCUPY:
                m_ui_container[trans]["occupy_status"].SetTab();
                // Row 0 shows the action's own user. Other rows show the slot's m_uname after the
                // alliance nickname of the side being viewed: source alliance for attack, target
                // alliance for defense.
                if (this.m_status == 0)
                {
                    if (index == 0)
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_source_alliance_nickname + "&" + action.m_source_user_name);
                    }
                    else
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_source_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                }
                else
                {
                    if (index == 0)
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_target_alliance_nickname + "&" + action.m_target_user_name);
                    }
                    else
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_target_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                }
                if (action.m_param == null)
                {
                    MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_close"), new Hashtable());
                }
                else
                {
                    ActionParamMarch action_param = (ActionParamMarch)action.m_param;
                    switch (action.m_action_status)
                    {
                        case ActionDetail.ACTION_FIGHTING:
                        case ActionDetail.ACTION_RETURNING:
                        case ActionDetail.ACTION_PREPARING:
                        case ActionDetail.ACTION_WAITING:
                            m_ui_container[trans]["occupy_status"]["rallied_status"].SetTab();
                            if (this.m_status == 0)
                            {
                                m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
                                    DocmData.GetEscLabel(43017, Util.LongValueToCommaString(action_param.m_total_num));
                            }
                            else
                            {
                                m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
                                    DocmData.GetEscLabel(43017, Util.LongValueToCommaString(action_param.m_total_num));
                            }
                            break;
                        // A member still on the way shows a march bar worked out like the main
                        // one, plus troop count and countdown. UpdatePreparingSlot keeps the bar
                        // moving on later ticks.
                        case ActionDetail.ACTION_MARCH:
                            m_ui_container[trans]["occupy_status"]["march_status"].SetTab();
                            long time_left = action.m_time_end - TimerManager.GameTime();
                            m_ui_container[trans]["occupy_status"]["march_status"]["progress_bar"].sliderValue =
                                1.0f - 1.0f * time_left / (action.m_time_cost);
                            m_ui_container[trans]["progress_bar"]["num_desc"].text = DocmData.GetEscLabel(
                                43061, Util.LongValueToCommaString(action_param.m_total_num));
                            m_ui_container[trans]["progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                            break;
                        default:
                            // Statuses not listed are logged and then drawn like a rallied slot,
                            // so the row still shows a troop count.
                            Debug.Log("invalid action status:" + action.m_action_status);
                            m_ui_container[trans]["occupy_status"]["rallied_status"].SetTab();
                            if (this.m_status == 0)
                            {
                                m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
                                    DocmData.GetEscLabel(43017, Util.LongValueToCommaString(action_param.m_total_num));
                            }
                            else
                            {
                                m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
                                    DocmData.GetEscLabel(43017, Util.LongValueToCommaString(action_param.m_total_num));
                            }
                            break;
                    }
                    //===set troop info=== begin
                    SetTroopDetailInfoRoot(trans, index, action);
                    // The background is sized to the troop detail content with
                    // SetBackgroundHeight, then pinned to y 0 so it grows from the row's top edge.
                    UnityEngine.Transform trans_bg = m_ui_container[trans]["occupy_status"]["troop_detail_info_root"]["bg"].transform;
                    UnityEngine.Transform trans_content = m_ui_container[trans]["occupy_status"]["troop_detail_info_root"]["content_info_root"].transform;
                    UiUtil.SetBackgroundHeight(trans_content, trans_bg, 10, 5.0f);
                    trans_bg.localPosition = new Vector3(trans_bg.localPosition.x, 0.0f, trans_bg.localPosition.z);
                    //===set troop info=== end
                    break;
                }
                break;
            case RallyWarSlot.SLOT_STATUS_PUBLIC:
                m_ui_container[trans]["public_status"].SetTab();
                break;
            case RallyWarSlot.SLOT_STATUS_PRIVATE:
                m_ui_container[trans]["private_status"].SetTab();
                // A private slot reserved for the current user shows the join button. For anyone
                // else it shows the plain private button. Both carry the slot owner's name after
                // the viewed side's alliance nickname.
                if (rally_war_slot.m_uid == UserData.GetUserId())
                {
                    m_ui_container[trans]["private_status"]["private_btn"].active = false;
                    m_ui_container[trans]["private_status"]["private_join_btn"].active = true;
                    if (this.m_status == 0)
                    {
                        m_ui_container[trans]["private_join_btn"]["private_join_btn"]["btn_desc"].text = DocmData.GetEscLabel(43062,
                            this.m_rally_war.m_main_action.m_source_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                    else
                    {
                        m_ui_container[trans]["private_join_btn"]["private_join_btn"]["btn_desc"].text = DocmData.GetEscLabel(43062,
                            this.m_rally_war.m_main_action.m_target_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                }
                else
                {
                    m_ui_container[trans]["private_status"]["private_btn"].active = true;
                    m_ui_container[trans]["private_status"]["private_join_btn"].active = false;
                    if (this.m_status == 0)
                    {
                        m_ui_container[trans]["private_status"]["private_btn"]["btn_desc"].text = DocmData.GetEscLabel(43062,
                            this.m_rally_war.m_main_action.m_source_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                    else
                    {
                        m_ui_container[trans]["private_status"]["private_btn"]["btn_desc"].text = DocmData.GetEscLabel(43062,
                            this.m_rally_war.m_main_action.m_target_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                }
                break;
            case RallyWarSlot.SLOT_STATUS_LOCKED:
                m_ui_container[trans]["lock_status"].SetTab();
                break;
            case RallyWarSlot.SLOT_STATUS_LIMITED:
                m_ui_container[trans]["limit_status"].SetTab();
                break;
        }
        // The highlight frame is always turned off at the end, whatever the slot status.
        m_ui_container[trans]["item_frame_sp"].active = false;
    }
    /// <summary>
    /// Slot layout for an attacking rally that is waiting. Occupied slots show the member, the
    /// troop count and troop details, and only a member still marching gets the highlight frame and
    /// a countdown. All unoccupied slot kinds show the closed panel, since nobody can join at this
    /// point.
    /// </summary>
    void SetWaitingSlot(UnityEngine.Transform trans, int index, ActionDetail action, RallyWarSlot rally_war_slot)
    {
        switch (rally_war_slot.m_status)
        {
            case RallyWarSlot.SLOT_STATUS_OCCUPY:
                if (action.m_param == null)
                {
                    MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_close"), new Hashtable());
                }
                else
                {
                    ActionParamMarch action_param = (ActionParamMarch)action.m_param;
                    m_ui_container[trans]["occupy_status"].SetTab();
                    if (this.m_status == 0)
                    {
                        if (index == 0)
                        {
                            m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                                action.m_source_alliance_nickname + "&" + action.m_source_user_name);
                        }
                        else
                        {
                            m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                                action.m_source_alliance_nickname + "&" + rally_war_slot.m_uname);
                        }
                    }
                    else
                    {
                        if (index == 0)
                        {
                            m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                                action.m_target_alliance_nickname + "&" + action.m_target_user_name);
                        }
                        else
                        {
                            m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                                action.m_target_alliance_nickname + "&" + rally_war_slot.m_uname);
                        }
                    }
                    // The rallied panel and count are set before the status switch, so a status
                    // falling to the default branch still shows the troop count.
                    m_ui_container[trans]["occupy_status"]["rallied_status"].SetTab();
                    m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text = DocmData.GetEscLabel(
                                43017, Util.LongValueToCommaString(action_param.m_total_num));
                    switch (action.m_action_status)
                    {
                        case ActionDetail.ACTION_FIGHTING:
                        case ActionDetail.ACTION_PREPARING:
                        case ActionDetail.ACTION_WAITING:
                            m_ui_container[trans]["occupy_status"]["rallied_status"].SetTab();
                            if (this.m_status == 0)
                            {
                                m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
                                    DocmData.GetEscLabel(43017, Util.LongValueToCommaString(action_param.m_total_num));
                            }
                            else
                            {
                                m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
                                    DocmData.GetEscLabel(43017, Util.LongValueToCommaString(action_param.m_total_num));
                            }
                            m_ui_container[trans]["item_frame_sp"].active = false;
                            break;
                        case ActionDetail.ACTION_MARCH:
                            m_ui_container[trans]["occupy_status"]["march_status"].SetTab();
                            m_ui_container[trans]["item_frame_sp"].active = true;
                            long time_left = action.m_time_end - TimerManager.GameTime();
                            m_ui_container[trans]["occupy_status"]["march_status"]["progress_bar"].sliderValue = 1.0f - 1.0f * time_left / (action.m_time_cost);
                            m_ui_container[trans]["progress_bar"]["num_desc"].text = DocmData.GetEscLabel(43061, Util.LongValueToCommaString(action_param.m_total_num));
                            m_ui_container[trans]["progress_bar"]["time_desc"].text = Util.SecToDHMS((int)time_left);
                            break;
                        default:
                            m_ui_container[trans]["item_frame_sp"].active = false;
                            break;
                    }
                    //===set troop info=== begin
                    SetTroopDetailInfoRoot(trans, index, action);
                    UnityEngine.Transform trans_bg = m_ui_container[trans]["occupy_status"]["bg"].transform;
                    UnityEngine.Transform trans_content = m_ui_container[trans]["occupy_status"]["content_info_root"].transform;
                    UiUtil.SetBackgroundHeight(trans_content, trans_bg, 10, 5.0f);
                    trans_bg.localPosition = new Vector3(trans_bg.localPosition.x, 0.0f, trans_bg.localPosition.z);
                    //===set troop info=== end
                    break;
                }
                break;
            case RallyWarSlot.SLOT_STATUS_PUBLIC:
            case RallyWarSlot.SLOT_STATUS_PRIVATE:
            case RallyWarSlot.SLOT_STATUS_LOCKED:
            case RallyWarSlot.SLOT_STATUS_LIMITED:
                m_ui_container[trans]["close_status"].SetTab();
                m_ui_container[trans]["item_frame_sp"].active = false;
                break;
        }
    }
    /// <summary>
    /// First row on the defense side: the defending city's alliance, name, troop count and troops,
    /// taken from m_defender_city rather than from an action. With a hero, the troop list is moved
    /// to y -116 below the hero block; without one, it moves to where the flag widget sits.
    /// </summary>
    void SetDefendFirstSlot(UnityEngine.Transform trans, int index, ParamRallyCityInfo rally_city, RallyWarSlot rally_war_slot)
    {
        m_ui_container[trans]["occupy_status"].SetTab();
        m_ui_container[trans]["occupy_status"]["rallied_status"].SetTab();
        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
            rally_city.m_alnick + "&" + rally_city.m_name);
        m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
            DocmData.GetEscLabel(43017, Util.LongValueToCommaString(rally_city.m_troop_num));
        m_ui_container[trans]["item_frame_sp"].active = false;
        SetTroopInfoRoot(trans, index, rally_city.m_troop_list);
        if (rally_city.m_has_hero)
        {
            SetHeroInfoRoot(trans, index, rally_city.m_hero);
            m_ui_container[trans]["troop_info_root"].transform.localPosition = new Vector3(0.0f, -116.0f, 0.0f);
        }
        else
        {
            m_ui_container[trans]["hero_info_root"].active = false;
            m_ui_container[trans]["troop_info_root"].transform.localPosition = m_ui_container[trans]["flag_widget"].transform.localPosition;
        }
        UnityEngine.Transform trans_bg = m_ui_container[trans]["occupy_status"]["bg"].transform;
        UnityEngine.Transform trans_content = m_ui_container[trans]["occupy_status"]["content_info_root"].transform;
        UiUtil.SetBackgroundHeight(trans_content, trans_bg, 10, 5.0f);
        trans_bg.localPosition = new Vector3(trans_bg.localPosition.x, 0.0f, trans_bg.localPosition.z);
        //===set troop info=== end
    }
    /// <summary>
    /// Slot layout once the rally is marching or fighting. Occupied slots show name, troop count
    /// and troop details without any countdown, and every other slot kind shows the closed panel.
    /// The highlight frame is cleared first, before the switch.
    /// </summary>
    void SetOtherSlot(UnityEngine.Transform trans, int index, ActionDetail action, RallyWarSlot rally_war_slot)
    {
        m_ui_container[trans]["item_frame_sp"].active = false;
        switch (rally_war_slot.m_status)
        {
            case RallyWarSlot.SLOT_STATUS_OCCUPY:
                if (action.m_param == null)
                {
                    MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, "action_close"), new Hashtable());
                    break;
                }
                ActionParamMarch action_param = (ActionParamMarch)action.m_param;
                m_ui_container[trans]["occupy_status"].SetTab();
                if (this.m_status == 0)
                {
                    if (index == 0)
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_source_alliance_nickname + "&" + action.m_source_user_name);
                    }
                    else
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_source_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                }
                else
                {
                    if (index == 0)
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_target_alliance_nickname + "&" + action.m_target_user_name);
                    }
                    else
                    {
                        m_ui_container[trans]["occupy_status"]["info_root"]["name_desc"].text = DocmData.GetEscLabel(76,
                            action.m_target_alliance_nickname + "&" + rally_war_slot.m_uname);
                    }
                }
                m_ui_container[trans]["occupy_status"]["rallied_status"].SetTab();
                m_ui_container[trans]["occupy_status"]["rallied_status"]["num_desc"].text =
                    DocmData.GetEscLabel(43017, Util.LongValueToCommaString(action_param.m_total_num));
                SetTroopDetailInfoRoot(trans, index, action);
                UnityEngine.Transform trans_bg = m_ui_container[trans]["occupy_status"]["bg"].transform;
                UnityEngine.Transform trans_content = m_ui_container[trans]["occupy_status"]["content_info_root"].transform;
                UiUtil.SetBackgroundHeight(trans_content, trans_bg, 10, 5.0f);
                trans_bg.localPosition = new Vector3(trans_bg.localPosition.x, 0.0f, trans_bg.localPosition.z);
                break;
            case RallyWarSlot.SLOT_STATUS_PUBLIC:
            case RallyWarSlot.SLOT_STATUS_PRIVATE:
            case RallyWarSlot.SLOT_STATUS_LOCKED:
            case RallyWarSlot.SLOT_STATUS_LIMITED:
                m_ui_container[trans]["close_status"].SetTab();
                break;
        }
    }
    /// <summary>
    /// Draws the action's troop list, then the hero when it has one. Without a hero, the hero block
    /// is hidden and the troop list moves up to the flag widget position, so no empty gap is left.
    /// </summary>
    void SetTroopDetailInfoRoot(UnityEngine.Transform trans, int index, ActionDetail action)
    {
        ActionParamMarch action_param = (ActionParamMarch)action.m_param;
        SetTroopInfoRoot(trans, index, action_param.m_troop_list);

        if (action_param.m_has_hero)
        {
            SetHeroInfoRoot(trans, index, action_param.m_hero);
        }
        else
        {
            m_ui_container[trans]["hero_info_root"].active = false;
            m_ui_container[trans]["troop_info_root"].transform.localPosition = m_ui_container[trans]["flag_widget"].transform.localPosition;
        }
    }
    /// <summary>
    /// Sets the background sprite's height to the content height plus 15. For example, content
    /// bounds 180.4 high give (int)180.4 + 15 = 195.
    /// </summary>
    void ResizeTroopDetailBg(UnityEngine.Transform detail_root)
    {
        TransContainer bottom_root = new TransContainer(detail_root);
        UnityEngine.Transform bg_trans = bottom_root["bg"].transform;
        UnityEngine.Transform content_trans = bottom_root["content_info_root"].transform;
        Bounds bgBounds = NGUIMath.CalculateRelativeWidgetBounds(content_trans);
        UISprite bg_widget = bg_trans.gameObject.GetComponent<UISprite>();
        bg_widget.height = (int)bgBounds.size.y + 15;
    }
    void SetHeroInfoRoot(UnityEngine.Transform trans, int index, HeroBrief m_hero)
    {
        m_ui_container[trans]["hero_info_root"]["hero_icon"].icon = m_hero.m_icon_name;
        m_ui_container[trans]["hero_info_root"]["hero_desc"].text =
            DocmData.GetEscLabel(43029, m_hero.m_level + "&" + m_hero.m_name);
    }
    /// <summary>
    /// Builds a fresh row under troop_item_list for each troop entry, 66 units apart in one column.
    /// Each row gets a fixed name with its index, unit scale, name, count, and an icon looked up by
    /// troop id and capped at 66.
    /// </summary>
    void SetTroopInfoRoot(UnityEngine.Transform trans, int index, List<TroopSize> m_troop_list)
    {
        float troop_item_height = 66.0f;
        ObjInstantian troop_item = new ObjInstantian();
        List<UnityEngine.Transform> troop_item_tran_list = new List<UnityEngine.Transform>();
        UnityEngine.Transform content_root = m_ui_container[trans]["troop_item_list"].transform;
        troop_item.Init(content_root, troop_item_height, 1.0f, 1);
        troop_item.Instantiate(m_troop_list.Count, ref troop_item_tran_list);
        for (int i = 0; i < m_troop_list.Count; i++)
        {
            troop_item_tran_list[i].name = "troop_item" + i;
            troop_item_tran_list[i].localScale = Vector3.one;
            UnityEngine.Transform item_trans = troop_item_tran_list[i];
            m_ui_container[item_trans]["troop_name_desc"].text = m_troop_list[i].m_name.ToString();
            m_ui_container[item_trans]["troop_num_desc"].text = DocmData.GetEscLabel(61, Util.LongValueToCommaString(m_troop_list[i].m_num));
            m_ui_container[item_trans]["troop_icon"].icon = DataUtil.GetIconName(ICON_TYPE.TROOP, m_troop_list[i].m_id);
            m_ui_container[item_trans]["troop_icon"].limit_tex_size = 66.0f;
        }
    }
    void SetTroopItem(UnityEngine.Transform trans, int index)
    {
        m_ui_container[trans]["troop_name_desc"].text = "troop_name_desc";
        m_ui_container[trans]["troop_num_desc"].text = "troop_num_desc";
    }
    public void view_lock_btn(Hashtable hash_param)
    {
    }
    public void view_join_btn(Hashtable hash_param)
    {
    }
    /// <summary>
    /// The show and hide handlers swap the button tab and play the row's TweenScale in opposite
    /// directions. The hide handler also resizes the detail background to its content. hash_param
    /// must carry the row as "item_trans".
    /// </summary>
    public void view_show_btn(Hashtable hash_param)
    {
        UnityEngine.Transform item_trans = (UnityEngine.Transform)hash_param["item_trans"];
        UnityEngine.Transform trans = m_ui_container[item_trans]["slot_status_root"]["occupy_status"]["troop_detail_info_root"].transform;
        m_ui_container[item_trans]["show_status_root"]["hide_btn"].SetTab();
        TweenScale scale = trans.GetComponent<TweenScale>();
        scale.Play(false);
    }
    public void view_hide_btn(Hashtable hash_param)
    {
        UnityEngine.Transform item_trans = (UnityEngine.Transform)hash_param["item_trans"];
        UnityEngine.Transform trans = m_ui_container[item_trans]["slot_status_root"]["occupy_status"]["troop_detail_info_root"].transform;
        m_ui_container[item_trans]["show_status_root"]["show_btn"].SetTab();
        TweenScale scale = trans.GetComponent<TweenScale>();
        scale.Play(true);
        ResizeTroopDetailBg(trans);
    }

    /// <summary>
    /// Rebuilds the detail page from a new hash_param, which must include m_rally_war. This is the
    /// reply path for the "action_refresh_war_detail" broadcasts sent by the tick.
    /// </summary>
    public void view_refresh_war_detail(Hashtable hash_param)
    {
        SetWarDetailPage(hash_param);
    }
    public void view__d__d_attack_list_item(Hashtable hash_param)
    {
        SetWarDetailPage(hash_param);
    }
    //==========================rally war detail info page end==================
    //==========================war history page begin==================
    void SetWarHistoryPage(Hashtable hash_param)
    {
        this.CancelInvoke("UpdateWarHistoryPage");
        this.m_rally_war_tab_group.SetTab("war_history_page");
        this.m_ui_container["war_history_page"]["window_top_root"]["window_title_desc"].text = DocmData.GetLabel(43075);
        this.m_rally_history_list = (List<RallyHistory>)hash_param["m_rally_history_list"];
        if (this.m_rally_history_list.Count <= 0)
        {
            m_ui_container["war_history_page"]["have_history_status"].active = false;
            m_ui_container["war_history_page"]["have_no_history_status"].active = true;
        }
        else
        {
            m_ui_container["war_history_page"]["have_history_status"].active = true;
            m_ui_container["war_history_page"]["have_no_history_status"].active = false;
            this.m_history_list_panel_inst.SetDynamic(
                SetHistoryListItem);
            bool re_pos = true;
            if (hash_param.ContainsKey("re_pos"))
            {
                re_pos = (bool)hash_param["re_pos"];
            }
            this.m_history_list_panel_inst.SetLayerMaxIdx(m_rally_history_list.Count, re_pos);
        }
        InvokeRepeating("UpdateWarHistoryPage", 1.0f, 1.0f);
    }
    /// <summary>
    /// Keeps a one-second tick while the history page is visible and stops it once the page is
    /// hidden; it redraws nothing.
    /// </summary>
    void UpdateWarHistoryPage()
    {
        if (!m_ui_container["war_history_page"].active)
        {
            this.CancelInvoke("UpdateWarHistoryPage");
            return;
        }
    }

    /// <summary>
    /// Fills one history row. The result icon uses variant 0 when m_result is 0 and variant 1 for
    /// any other value. When the rally's source alliance is the player's own, the attacker side
    /// uses the "own" style; otherwise the defender side does.
    /// </summary>
    void SetHistoryListItem(UnityEngine.Transform trans, int index)
    {
        RallyHistory rally_history = this.m_rally_history_list[index];
        trans.name = Util.AddParam(index) + trans.name;
        if (rally_history.m_result == 0)
        {
            m_ui_container[trans]["result_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ATTACK_REPORT_RESULT, 0);
        }
        else
        {
            m_ui_container[trans]["result_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ATTACK_REPORT_RESULT, 1);
        }
        m_ui_container[trans]["result_icon"].limit_tex_size = 63.0f;
        if (rally_history.m_source_aid == UserData.GetAllianceId())
        {
            m_ui_container[trans]["attacker_root"]["own_status"].SetTab();
            m_ui_container[trans]["attacker_root"]["own_status"]["al_nick_name_desc"].text = DocmData.GetEscLabel(92, rally_history.m_source_al_nick_name);
            m_ui_container[trans]["attacker_root"]["own_status"]["name_desc"].text = rally_history.m_source_user_name;

            m_ui_container[trans]["defend_root"]["other_status"].SetTab();
            // A defender without an alliance hides the nickname. Its name falls back to the tile
            // name of the wild type when the user name is empty and the type is not -1.
            if (rally_history.m_target_al_nick_name.Equals(string.Empty))
            {
                m_ui_container[trans]["defend_root"]["other_status"]["al_nick_name_desc"].text = DocmData.GetEscLabel(92, DocmData.GetLabel(25));
                m_ui_container[trans]["defend_root"]["other_status"]["al_nick_name_desc"].active = false;
                if (rally_history.m_target_user_name.Equals(string.Empty) && rally_history.m_target_wild_type != -1)
                {
                    m_ui_container[trans]["defend_root"]["other_status"]["name_desc"].text = DocmData.TileName(rally_history.m_target_wild_type);
                }
                else
                {
                    m_ui_container[trans]["defend_root"]["other_status"]["name_desc"].text = rally_history.m_target_user_name;
                }
            }
            else
            {
                m_ui_container[trans]["defend_root"]["other_status"]["al_nick_name_desc"].text = DocmData.GetEscLabel(92, rally_history.m_target_al_nick_name);
                m_ui_container[trans]["defend_root"]["other_status"]["name_desc"].text = rally_history.m_target_user_name;
            }
        }
        else
        {
            m_ui_container[trans]["attacker_root"]["other_status"].SetTab();
            m_ui_container[trans]["attacker_root"]["other_status"]["al_nick_name_desc"].text = DocmData.GetEscLabel(92, rally_history.m_source_al_nick_name);
            m_ui_container[trans]["attacker_root"]["other_status"]["name_desc"].text = rally_history.m_source_user_name;

            m_ui_container[trans]["defend_root"]["own_status"].SetTab();
            if (rally_history.m_target_al_nick_name.Equals(string.Empty))
            {
                m_ui_container[trans]["defend_root"]["own_status"]["al_nick_name_desc"].active = false;
            }
            else
            {
                m_ui_container[trans]["defend_root"]["own_status"]["al_nick_name_desc"].text = DocmData.GetEscLabel(92, rally_history.m_target_al_nick_name);
            }
            m_ui_container[trans]["defend_root"]["own_status"]["name_desc"].text = rally_history.m_target_user_name;
        }
        // Shows elapsed time since the record, not an absolute time. For example, a record whose
        // m_time is 3700 seconds before the current game time is formatted from 3700.
        m_ui_container[trans]["time_desc"].text = Util.TimeToFormatString((int)(TimerManager.GameTime() - rally_history.m_time));
    }
}
