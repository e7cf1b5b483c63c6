/*
 * Drives a research building's screen, which has three pages: a list of research categories, a
 * tech tree for one category, and a detail page for one tech. m_page_tabs switches between these
 * pages. view_init wires the widgets and tab groups once. After that, each view_ method takes a
 * Hashtable of model data, fills one page from it, and broadcasts actions to "Research" or
 * m_cur_plugin when it needs a page reloaded. Four one-second InvokeRepeating timers redraw
 * countdowns or watch end times. Each timer cancels itself when its widget is hidden or its time
 * runs out. Fields shared between the page fillers and the timers hold the current research
 * action, the shown tech list, and the last operated tech for each category.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResearchView : BuildingBaseView
{
    
    /// <summary>
    /// Tween on the view root, possibly null. It plays forward in view_open and in reverse in
    /// view_close.
    /// </summary>
    private UIPlayTween m_play_tween;
    

    /// <summary>
    /// Folder prefix for tech tree prefabs. LoadTechTreeRoot appends the category param and
    /// "tech_tree_root" to it.
    /// </summary>
    private string m_tech_prefab_path = "prefab/ui/ui_research_tree/";
    /// <summary>
    /// Category rows for the list page. SetTechTypeItem reads it by row index, so it must be
    /// assigned before the list is told its row count.
    /// </summary>
    private List<ResearchCategoryBrief> m_tech_type_list;

	/// <summary>
	/// List of category rows that scrolls vertically. Each row's content is written by
	/// SetTechTypeItem on demand.
	/// </summary>
	public InstantianObjList m_tect_type_ui_list = new InstantianObjList();
    /// <summary>
    /// Resting positions of the list panel and its bottom_right child, captured in view_init. The
    /// researching banner offset is always applied to these saved values, so repeated opens never
    /// accumulate a shift.
    /// </summary>
    private Vector3 m_tect_type_ui_list_def_pos = new Vector3();
    private Vector3 m_tect_type_ui_list_def_bottom_pos = new Vector3();

    private ObjInstantian m_require_list;
    private ObjInstantian m_reward_list;
    /// <summary>
    /// Page tabs hold the list, tree and detail pages. SetTab is always called with one of the
    /// transforms added to it in view_init.
    /// </summary>
    private TabGroup m_page_tabs = new TabGroup();
    private TabGroup m_tech_tree_tab = new TabGroup();
    private TabGroup m_detail_page_status_tabs = new TabGroup();
    /// <summary>
    /// Techs of the category shown on the tree page. Position i in this list matches the
    /// "tech_item" widget built with Util.AddParam(i).
    /// </summary>
    private List<ResearchBrief> m_tech_list;

    private CameraView m_economics_camera_view;
    private CameraView m_wall_camera_view;
    private CameraView m_troop_camera_view;
    private CameraView m_concent_camera_view;
    private CameraView m_tech_tree_camera_view;
    /// <summary>
    /// Copied from the list page map. When it is false, UpdateResearchListPage skips its refresh.
    /// </summary>
    private bool m_is_researching = false;
    /// <summary>
    /// Running research action shown in the list page banner. Its end time, total cost and help
    /// fields drive SetResearchingProgressBar.
    /// </summary>
    private ActionDetail m_cur_research_action = new ActionDetail();
    /// <summary>
    /// Action shown in the upgrading status of the detail page. SetConstructionTime re-fetches it
    /// by its own id on every tick.
    /// </summary>
    private ActionDetail m_action_detail;
    /// <summary>
    /// Tree item currently marked as researching, together with its end time.
    /// UpdateResearchingTechStatus polls both.
    /// </summary>
    private Transform m_researching_tech;
    private long m_researching_tech_end_time;
    private int m_researching_id;
    /// <summary>
    /// End time of the research shown in researching_other_status. RefreshDetailTimeLeft counts
    /// down to it and sets it to 0 when done.
    /// </summary>
    private long m_detail_end_time;
    /// <summary>
    /// Maps a category to a tech id. FillTechTree shows that tech's name as the last operated
    /// research when the category is present.
    /// </summary>
    private Dictionary<int, int> m_last_oprate_tech_dic = new Dictionary<int, int>();

    //界面初始化
    public override void view_init(Hashtable map)
    {
        // Base setup runs before any widget lookup below.
        base.view_init(map);
        m_ui_container.Prepare("gem_num_desc", 
            "research_list_page", "research_tree_page", 
            "research_detail_page", "construction_icon",
            "tree_page_title_desc", 
            "research_list_panel",
            "research_list_root",
            "economics_tech_tree_scroll_view", "wall_tech_tree_scroll_view", "troop_tech_tree_scroll_view",
            "detail_page_title_desc", "detail_tech_icon", "detail_cur_level_desc", "detail_tech_info_desc",
            "require_list_root", "reward_list_root",
            "top_info", "require_info_root", "reward_info_root", 
            "requirements_met_status", "researching_other_status", "lack_resources_status",
            "lack_rely_status", "concent_scroll_view", "selected_frame", "research_level_progress_bar");
        // Rows are created under research_list_root and scroll vertically inside
        // research_list_panel.
        m_tect_type_ui_list.Init(m_ui_container["research_list_panel"].transform, m_ui_container["research_list_root"].transform
                                 , null, 150, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        // Registers SetTechTypeItem as the callback that fills a row transform for a given index.
        m_tect_type_ui_list.SetDynamic(this.SetTechTypeItem);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();

        // Read before any shift is applied, so these are the layout defaults used when no research
        // is running.
        m_tect_type_ui_list_def_pos = m_ui_container["research_list_panel"].transform.localPosition;
        m_tect_type_ui_list_def_bottom_pos = m_ui_container["research_list_panel"]["bottom_right"].transform.localPosition;

        m_page_tabs.AddTab(m_ui_container["research_list_page"].transform);
        m_page_tabs.AddTab(m_ui_container["research_tree_page"].transform);
        m_page_tabs.AddTab(m_ui_container["research_detail_page"].transform);

        // The three scroll views become tabs of their own group.
        m_tech_tree_tab.AddTab(m_ui_container["economics_tech_tree_scroll_view"].transform);
        m_tech_tree_tab.AddTab(m_ui_container["wall_tech_tree_scroll_view"].transform);
        m_tech_tree_tab.AddTab(m_ui_container["troop_tech_tree_scroll_view"].transform);

        // The six detail status roots are registered here. The switch in view_open_research_detail
        // selects one of them for each research status.
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["requirements_met_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["researching_other_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["lack_resources_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["lack_rely_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["research_upgrading_status_root"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["max_level_status_root"].transform);

        m_require_list = new ObjInstantian();

		m_require_list.Init(m_ui_container["require_list_root"].transform, 60, 0, 1);
		m_reward_list = new ObjInstantian();
		m_reward_list.Init(m_ui_container["reward_list_root"].transform, 50, 0, 1);

        m_concent_camera_view = new CameraView();
        // Scroll view of the detail page. UpdateView is called on it at the end of
        // view_open_research_detail.
        m_concent_camera_view.Init(m_ui_container["concent_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        m_tech_tree_camera_view = new CameraView();
        // Scroll view of the tree page. SetResearchTreeDetail refreshes it, and
        // PreviewResearchItem scrolls it.
        m_tech_tree_camera_view.Init(m_ui_container["research_tree_page"]["tech_tree_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
    }

    //界面打开动画
    public override IEnumerator view_open(Hashtable map)
    {
        // Makes the view clickable and shows its root before choosing the first page.
        UiUtil.SetClickable(transform, true);
        m_ui_container[m_trans].active = true;
        if (m_play_tween != null)
        {
            m_play_tween.Play(true);
        }

        // The map must hold "page_status" as a boxed int, or the unboxing cast throws. A value of
        // 2 requests the detail page and 0 requests the list page, each with the same map
        // forwarded. Any other value only shows the view.
        int page_status = (int)map["page_status"];
        if (page_status == 2)
        {
            MsgManager.Broadcast(MsgHelper.Action("Research", "action_open_research_detail"), map);
        }
        else if (page_status == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("Research", "action_research_list_page"), map);
        }
        // Nothing is awaited, so the coroutine ends on its first step.
        yield break;
    }

    /// <summary>
    /// Fills the list page. The map must hold "gems", "is_researching" and "tech_type_list", plus
    /// "cur_research_action" when research is running. Building info is requested for this page
    /// through m_cur_plugin.
    /// </summary>
    private void view_research_list_page(Hashtable map)
    {
        m_page_tabs.SetTab(m_ui_container["research_list_page"].transform);
        Hashtable p = new Hashtable();
        p.Add("page_trans", m_ui_container["research_list_page"].transform);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), p);
        m_ui_container["gem_num_desc"].text = "" + (int)map["gems"];
        m_is_researching = (bool)map["is_researching"];

        // Highlight frame that is reparented onto the row of the category being researched.
        Transform selected_frame = m_ui_container["selected_frame"].transform;
        
        if (m_is_researching)
        {
            m_ui_container["research_list_page"]["researching_info_root"].active = true;
            // Height of the banner bounds, truncated to an int. For example, a bounds height of
            // 80.6 gives an offset of 80.
            int interval = (int)NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["research_list_page"]["researching_info_root"].transform).size.y; 
            // The panel moves down by the offset while its bottom_right child moves up by the same
            // amount in local space. For an offset of 80, bottom_right sits at default + 80 inside
            // a panel at default − 80, so its parent-space position is unchanged. Only the top
            // edge drops below the banner.
            m_ui_container["research_list_panel"].transform.localPosition = m_tect_type_ui_list_def_pos + new Vector3(0, -interval, 0);
            m_ui_container["research_list_panel"]["bottom_right"].transform.localPosition = m_tect_type_ui_list_def_bottom_pos + new Vector3(0, interval, 0);
        }
        else
        {
            // No banner is shown, so both positions return to the values saved in view_init.
            m_ui_container["research_list_panel"].transform.localPosition = m_tect_type_ui_list_def_pos;
            m_ui_container["research_list_panel"]["bottom_right"].transform.localPosition = m_tect_type_ui_list_def_bottom_pos;

            m_ui_container["research_list_page"]["researching_info_root"].active = false;
        }

        m_tech_type_list = (List<ResearchCategoryBrief>)map["tech_type_list"];
		// Gives the list its row count. Rows are then filled through SetTechTypeItem, which needs
		// m_tech_type_list already assigned.
		m_tect_type_ui_list.SetLayerMaxIdx(m_tech_type_list.Count, true, false);

        if (m_is_researching)
        {
            m_cur_research_action = (ActionDetail)map["cur_research_action"];
            // The action's param must be an ActionParamResearch. Its m_id selects the brief whose
            // icon the banner shows.
            ActionParamResearch param = (ActionParamResearch)m_cur_research_action.m_param;
            ResearchBrief brief = ResearchModel.GetResearchBrief(param.m_id);
            m_ui_container["research_list_page"]["researching_info_root"]["icon"].icon = brief.m_icon_name;

            // Rebuilds the name that SetTechTypeItem gives the row for this category, so the
            // selected frame can be parented under that row.
            string path = Util.AddParam(brief.m_category) + "research_list_item";
            m_ui_container[selected_frame].active = true;
            m_ui_container[selected_frame].parent = m_ui_container[path].transform;
            SetResearchingProgressBar();
            // Cancelling first keeps reopening the page from stacking a second one-second timer.
            CancelInvoke("UpdateResearchListPage");
            InvokeRepeating("UpdateResearchListPage", 1, 1);
        }
        else
        {
            m_ui_container[selected_frame].active = false;
        }
    }

    /// <summary>
    /// Redraws the banner from m_cur_research_action. A free status is shown when the remaining
    /// time is within GameData.GetFreeInstantTime(). A help status is shown when the player is in
    /// an alliance and the action has neither m_total_can_help nor m_source_alliance_id set.
    /// Otherwise a speed-up status is shown.
    /// </summary>
    private void SetResearchingProgressBar()
    {
        long left_time = m_cur_research_action.m_time_end - TimerManager.GameTime();
        // Clamps the remaining time at zero, so an expired action shows a zero countdown and a
        // full bar.
        if(left_time < 0)
        {
            left_time = 0;
        }

        int free_time = GameData.GetFreeInstantTime();
        if (free_time >= left_time)
        {
            m_ui_container["researching_info_root"]["speed_up_status"].active = false;
            m_ui_container["researching_info_root"]["free_status"].active = true;
            m_ui_container["researching_info_root"]["help_status"].active = false;

            // The free case also swaps the bar's foreground sprite. The else branch restores the
            // normal sprite.
            m_ui_container["researching_info_root"]["researching_progress_bar"]["fg_sp"].sprite = "frame_progress_free";
        }
        else
        {
            m_ui_container["researching_info_root"]["researching_progress_bar"]["fg_sp"].sprite = "frame_progress_7";
            if (AllianceModel.HasJoin() && m_cur_research_action.m_total_can_help == 0 && m_cur_research_action.m_source_alliance_id == 0)
            {
                m_ui_container["researching_info_root"]["speed_up_status"].active = false;
                m_ui_container["researching_info_root"]["free_status"].active = false;
                m_ui_container["researching_info_root"]["help_status"].active = true;
            }
            else
            {
                m_ui_container["researching_info_root"]["speed_up_status"].active = true;
                m_ui_container["researching_info_root"]["free_status"].active = false;
                m_ui_container["researching_info_root"]["help_status"].active = false;
            }
        }

        // Fraction of the total time already spent. For example, with m_time_cost 600 and 150
        // seconds left, (600 − 150) / 600 = 0.75.
        m_ui_container["researching_info_root"]["researching_progress_bar"].sliderValue = (float)(m_cur_research_action.m_time_cost - left_time) / m_cur_research_action.m_time_cost;
        m_ui_container["researching_info_root"]["researching_progress_bar"].text = Util.SecToDHMS(left_time);
    }

    /// <summary>
    /// One-second tick of the list banner. It stops when the list page or the banner is hidden.
    /// </summary>
    private void UpdateResearchListPage()
    {
        if (!m_ui_container["research_list_page"].active || !m_ui_container["researching_info_root"].active)
        {
            CancelInvoke("UpdateResearchListPage");
            return;
        }
        if (m_is_researching)
        {
            long time_diff = m_cur_research_action.m_time_end - TimerManager.GameTime();
            // At or past the end time, the timer stops and asks "Research" to rebuild the list
            // page with an empty map.
            if (time_diff <= 0)
            {
                CancelInvoke("UpdateResearchListPage");
                MsgManager.Broadcast(MsgHelper.Action("Research", "action_research_list_page"), new Hashtable());
                return;
            }
            SetResearchingProgressBar();
        }
    }

    /// <summary>
    /// Switches on the researching status of item "[1]tech_item" in tree root "[1]tech_tree_root",
    /// whatever map is passed.
    /// </summary>
    private void view_fake_btn(Hashtable map)
    {
        m_ui_container["[1]tech_tree_root"]["[1]tech_item"]["researching_status"].active = true;
    }

    /// <summary>
    /// Fills the detail page. The map must hold "tech_detail" (a ResearchDetail) and "re_pos" (a
    /// bool). Widgets keep their state between opens, so each branch sets visibility explicitly.
    /// </summary>
    private void view_open_research_detail(Hashtable map)
    {
        m_ui_container[m_trans].active = true;
        m_page_tabs.SetTab(m_ui_container["research_detail_page"].transform);
        ResearchDetail brief = (ResearchDetail)map["tech_detail"];

        m_ui_container["research_level_progress_bar"]["desc"].text = DocmData.GetEscLabel(8, brief.m_level + "&" + brief.m_top_level);
        // Level progress, computed in double before the float cast. For example, level 3 of 10
        // gives 0.3.
        m_ui_container["research_level_progress_bar"].sliderValue = (float)(brief.m_level * 1.0 / brief.m_top_level);

        // Status 7 greys the icon. The same status selects lack_rely_status in the switch below.
        if (brief.m_research_status == 7)
        {
            m_ui_container["basic_info_root"]["top_info"]["detail_tech_icon"].color = Color.gray;
        }
        else
        {
            m_ui_container["basic_info_root"]["top_info"]["detail_tech_icon"].color = Color.white;
        }

        if (brief.m_need_show_level_buff)
        {
            // A bonus type of 0 shows the raw number. Any other type wraps the value in label 5
            // first.
            string cur_level_value = (brief.m_cur_level_bonus_type == 0 ? brief.m_cur_level_buff_value.ToString() : DocmData.GetEscLabel(5, brief.m_cur_level_buff_value.ToString()));
            string next_level_value = (brief.m_next_level_bonus_type == 0 ? brief.m_next_level_buff_value.ToString() : DocmData.GetEscLabel(5, brief.m_next_level_buff_value.ToString()));
            
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"].active = true;
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"]["cur_desc"].text = DocmData.GetEscLabel(18041, cur_level_value);
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"]["next_desc"].text = DocmData.GetEscLabel(18042, next_level_value);
        }
        else
        {
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"].active = false;
        }

        UITransform container = m_ui_container["research_detail_page"];
        container["detail_page_title_desc"].text = brief.m_name;
        container["detail_tech_icon"].icon = brief.m_icon_name;
        container["detail_cur_level_desc"].text = brief.m_short_desc;
        container["detail_tech_info_desc"].text = brief.m_desc;

        List<Transform> require_trans_list = new List<Transform>();
        // Instantiates exactly one row per requirement, then DataUtil fills the rows in the same
        // order.
        m_require_list.Instantiate(brief.m_requirement.Count, ref require_trans_list, true);
        DataUtil.SetRequireListValues(require_trans_list, brief.m_requirement, true);

        // Buffs and rewards share a single list, so the row count is their sum. For example, 2
        // buffs and 1 reward give 3 rows.
        int reward_instantian_count = brief.m_buff_list.Count + brief.m_reward_list.Count;
        List<Transform> reward_trans_list = new List<Transform>();
		m_reward_list.Instantiate(reward_instantian_count, ref reward_trans_list, true);
        DataUtil.SetUpgradeRewardsListValues(reward_trans_list, brief.m_buff_list, brief.m_reward_list);
        
        // Shown by default here. Statuses 0, 3 and 4 hide it again below.
        m_ui_container["top_info"]["detail_cur_level_desc"].active = true;

        //研究到最大等级
        if (brief.m_level == brief.m_top_level)
        {
            // At top level, the requirement, reward and info sections are hidden. The buff text
            // moves from the top block into the mastered status.
            m_detail_page_status_tabs.SetTab(container["max_level_status_root"].transform);
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"].active = false;

            container["detail_tech_info_root"].active = false;
            container["require_info_root"].active = false;
            container["reward_info_root"].active = false;

            container["max_level_status_root"]["mastered_desc_root"].active = true;

            if (brief.m_need_show_level_buff)
            {
                string cur_level_value = (brief.m_cur_level_bonus_type == 0 ? brief.m_cur_level_buff_value.ToString() : DocmData.GetEscLabel(5, brief.m_cur_level_buff_value.ToString()));
                container["max_level_status_root"]["mastered_plus_desc"].text = DocmData.GetEscLabel(18041, cur_level_value);
            }
            else
            {
                // With no buff to show, a fixed label is used instead.
                container["max_level_status_root"]["mastered_plus_desc"].text = DocmData.GetLabel(38000);
            }
            // Only top_info and help_info_root are laid out, because the sections between them are
            // hidden in this branch.
            UiUtil.SetWidgetUpDown(container["top_info"].transform, container["help_info_root"].transform, 10, true);
        }
        else
        {
            container["detail_tech_info_root"].active = true;
            container["require_info_root"].active = true;
            container["reward_info_root"].active = true;
            // The switch has no default case. A status outside 0, 1, 3, 4, 5 and 7 keeps whichever
            // status tab was selected before.
            switch (brief.m_research_status)
            {
                case 0:
                {
                    // The requirements-met status shows the gem cost with comma grouping, plus the
                    // base and actual upgrade times.
                    m_detail_page_status_tabs.SetTab(container["requirements_met_status"].transform);
                    container["requirements_met_status"]["req_gem_desc"].text = Util.LongValueToCommaString(brief.m_gem_cost);
                    m_ui_container["top_info"]["detail_cur_level_desc"].active = false;
                    container["requirements_met_status"]["bound_time_info_root"]["basic_time_root"]["time_desc"].text = Util.SecToDHMS(brief.m_basic_upgrade_time);
                    container["requirements_met_status"]["bound_time_info_root"]["real_time_root"]["time_desc"].text = Util.SecToDHMS(brief.m_upgrade_time);
                    break;
                }
                case 3:
                case 4:
                {
                    // Statuses 3 and 4 share one tab. Status 4 shows lack_res_status, and status 3
                    // shows normal_status with the gem cost.
                    m_detail_page_status_tabs.SetTab(container["researching_other_status"].transform);
                    if (brief.m_research_status == 4)
                    {
                        container["researching_other_status"]["normal_status"].active = false;
                        container["researching_other_status"]["lack_res_status"].active = true;
                    }
                    else
                    {
                        container["researching_other_status"]["lack_res_status"].active = false;
                        container["researching_other_status"]["normal_status"].active = true;
                        container["researching_other_status"]["normal_status"]["researching_gem_desc"].text = Util.LongValueToCommaString(brief.m_gem_cost);
                    }
                    container["researching_other_status"]["researching_time_desc"].text = DocmData.GetLabel(15011) + Util.SecToDHMS(brief.m_end_time - TimerManager.GameTime());
                    // Stored so that RefreshDetailTimeLeft can keep counting down after this call
                    // returns.
                    m_detail_end_time = brief.m_end_time;
                    m_ui_container["top_info"]["detail_cur_level_desc"].active = false;
                    container["researching_other_status"]["bound_time_info_root"]["basic_time_root"]["time_desc"].text = Util.SecToDHMS(brief.m_basic_upgrade_time);
                    container["researching_other_status"]["bound_time_info_root"]["real_time_root"]["time_desc"].text = Util.SecToDHMS(brief.m_upgrade_time);

                    // Refreshes the remaining time every second. RefreshDetailTimeLeft stops
                    // itself when this tab is hidden or the time is up.
                    InvokeRepeating("RefreshDetailTimeLeft", 1, 1);
                    break;
                }
                case 5:
                {
                    m_detail_page_status_tabs.SetTab(container["lack_resources_status"].transform);
                    break;
                }
                case 7:
                {
                    m_detail_page_status_tabs.SetTab(container["lack_rely_status"].transform);
                    break;
                }
                case 1:
                {
                    // The upgrading status loads its action and starts its own timer through
                    // SetUpgradingValue.
                    m_detail_page_status_tabs.SetTab(container["research_upgrading_status_root"].transform);
                    SetUpgradingValue(brief);
                    m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"].active = false;
                    break;
                }
            }
            // Lays out the sections top to bottom with gaps of 10, 10, 0 and 10. This runs after
            // the row counts above have been set.
            UiUtil.SetWidgetUpDown(container["top_info"].transform, container["detail_tech_info_root"].transform, 10, true);
            UiUtil.SetWidgetUpDown(container["detail_tech_info_root"].transform, container["require_info_root"].transform, 10, true);
            UiUtil.SetWidgetUpDown(container["require_info_root"].transform, container["reward_info_root"].transform, 0, true);
            UiUtil.SetWidgetUpDown(container["reward_info_root"].transform, container["help_info_root"].transform, 10, true);
        }

        bool re_pos = (bool)map["re_pos"];
        // re_pos is passed through as the first argument of UpdateView on the detail scroll view.
        m_concent_camera_view.UpdateView(re_pos, false, true);
    }

    private void SetUpgradingValue(ResearchDetail detail)
    {
        // First fetch uses the detail's action id with argument 4. SetConstructionTime then
        // re-fetches the action by that id with argument 0.
        m_action_detail = ActionModel.GetActionDetail(detail.m_action_id, 4);
        SetConstructionTime(m_ui_container["research_detail_page"]["research_upgrading_status_root"].transform);

        // Cancelling before InvokeRepeating leaves at most one upgrading timer running.
        CancelInvoke("UpdateResearchUpgradingTime");
        InvokeRepeating("UpdateResearchUpgradingTime", 1, 1);
    }

    //返回剩余时间是否已关 建筑升级完成
    private bool SetConstructionTime(Transform root)
    {
        // An action id of −1 from the lookup counts as finished, and the widgets are not touched.
        // In all other cases the widgets are updated, and the return value is true once the
        // remaining time is ≤ 0.
        m_action_detail = ActionModel.GetActionDetail(m_action_detail.m_action_id, 0);
        if (m_action_detail.m_action_id == -1)
        {
            return true;
        }

        bool task_done = false;        
        long total_left_time = m_action_detail.m_time_end - TimerManager.GameTime();
        if (total_left_time <= 0)
        {
            task_done = true;
        }

        // Uses the same free, help and speed-up rule as SetResearchingProgressBar, applied to the
        // "_root" widgets under root.
        int free_time = GameData.GetFreeInstantTime();
        if (free_time >= total_left_time)
        {
            m_ui_container[root]["speed_up_status_root"].active = false;
            m_ui_container[root]["free_status_root"].active = true;
            m_ui_container[root]["help_status_root"].active = false;
        }
        else
        {
            if (AllianceModel.HasJoin() && m_action_detail.m_total_can_help == 0 && m_action_detail.m_source_alliance_id == 0)
            {
                m_ui_container[root]["speed_up_status_root"].active = false;
                m_ui_container[root]["free_status_root"].active = false;
                m_ui_container[root]["help_status_root"].active = true;
            }
            else
            {
                m_ui_container[root]["speed_up_status_root"].active = true;
                m_ui_container[root]["free_status_root"].active = false;
                m_ui_container[root]["help_status_root"].active = false;
            }
        }

        m_ui_container[root]["span_time"]["time_desc"].text = Util.SecToDHMS(total_left_time);
        // For example, with m_time_cost 600 and 150 seconds left, 1 − 150 / 600 = 0.75.
        m_ui_container[root]["span_time"]["progress_bar"].sliderValue = 1 - 1.0f * total_left_time / m_action_detail.m_time_cost;
        return task_done;
    }

    /// <summary>
    /// Cancelling on a hidden tab does not return, so this tick still refreshes the widgets. When
    /// SetConstructionTime reports done, the timer stops and action_detail_back_btn is broadcast
    /// through m_cur_plugin with a null map.
    /// </summary>
    private void UpdateResearchUpgradingTime()
    {
        if (!m_ui_container["research_detail_page"]["research_upgrading_status_root"].active)
        {
            CancelInvoke("UpdateResearchUpgradingTime");
        }

        if (SetConstructionTime(m_ui_container["research_detail_page"]["research_upgrading_status_root"].transform))
        {
            CancelInvoke("UpdateResearchUpgradingTime");
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_detail_back_btn"), null);
        }
        
    }

    public override IEnumerator view_close(Hashtable map)
    {
        // Turns clicks off. The BoxCollider returned by SetClickable, when present, is enabled
        // again.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        // Runs after the reverse tween has been started.
        ClearParam();
        yield break;
    }

    private void view_back_btn(Hashtable map)
    {
    }

    /// <summary>
    /// Returns to the list page by asking "Research" for it with an empty map.
    /// </summary>
    private void view_tree_back_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("Research", "action_research_list_page"), new Hashtable());
    }

    /// <summary>
    /// Both this handler and view_refresh_tree_page fill the tree page the same way.
    /// </summary>
    private void view__d_research_list_item(Hashtable hash_param)
    {
        SetResearchTreeDetail(hash_param);
    }

    private void view_refresh_tree_page(Hashtable hash_param)
    {
        SetResearchTreeDetail(hash_param);
    }

    /// <summary>
    /// The map must hold "type_brief", "re_pos", "tech_list" and "last_oprate_tech_dic". Each child
    /// of the tree scroll view whose name carries params is read as a category tree: the matching
    /// one is shown and filled, and every other one is hidden. Children with no params are left
    /// untouched.
    /// </summary>
    private void SetResearchTreeDetail(Hashtable hash_param)
    {
        m_page_tabs.SetTab(m_ui_container["research_tree_page"].transform);
        ResearchCategoryBrief brief = (ResearchCategoryBrief)hash_param["type_brief"];
        bool re_pos = (bool)hash_param["re_pos"];
        m_ui_container["tree_page_title_desc"].text = brief.m_desc;
        m_tech_list = (List<ResearchBrief>)hash_param["tech_list"];
        m_last_oprate_tech_dic = (Dictionary<int, int>)hash_param["last_oprate_tech_dic"];

        bool found_tech_tree = false;
        Transform tech_tree_camera_view_root = m_ui_container["research_tree_page"]["tree_tab_root"]["tech_tree_scroll_view"].transform;
        for (int i = 0; i < tech_tree_camera_view_root.childCount; i++)
        {
            Transform tech_tree_root_item = tech_tree_camera_view_root.GetChild(i);

            List<string> param_list = Util.GetParamList(tech_tree_root_item.name);
            if (param_list.Count > 0)
            {
                // int.Parse throws if the first name param is not numeric.
                int category = int.Parse(param_list[0]);
                if (category == brief.m_category)
                {
                    m_ui_container[tech_tree_root_item].selfActive = true;
                    FillTechTree(m_ui_container[tech_tree_root_item].transform, m_tech_list, category);
                    found_tech_tree = true;
                }
                else
                {
                    m_ui_container[tech_tree_root_item].selfActive = false;
                }
            }
        }

        // With no matching child, the tree prefab is loaded and added under the same scroll view
        // this loop scans.
        if (!found_tech_tree)
        {
            Transform clone_instance = LoadTechTreeRoot(brief.m_category);
            // If the load fails, no tree is filled, but the scroll view is still updated below.
            if (clone_instance != null)
            {
                FillTechTree(m_ui_container[clone_instance].transform, m_tech_list, brief.m_category);
            }
        }

        m_tech_tree_camera_view.UpdateView(re_pos, false, true);
    }

    //加载科技树
    private Transform LoadTechTreeRoot(int category)
    {
        // Builds the path as m_tech_prefab_path followed by Util.AddParam(category) and
        // "tech_tree_root". Returns null when the instance cannot be created.
        Transform tech_tree_camera_view_root = m_ui_container["research_tree_page"]["tree_tab_root"]["tech_tree_scroll_view"].transform;
        string prefab_name = Util.AddParam(category) + "tech_tree_root";
        string path = m_tech_prefab_path + prefab_name;
        GameObject clone_instance = ResourceManager.LoadInstantiate(path, "");
        if (clone_instance == null)
        {
            return null;
        }
        // Gives the clone the scroll view's layer, then resets its scale and local position after
        // parenting.
        Util.SetLayer(clone_instance, tech_tree_camera_view_root.gameObject.layer);
        m_ui_container[clone_instance].parent = tech_tree_camera_view_root;
        m_ui_container[clone_instance].transform.localScale = Vector3.one;
        m_ui_container[clone_instance].transform.localPosition = Vector3.zero;
        return clone_instance.transform;
    }

    /// <summary>
    /// Fills one tree root from list, where tech index i maps to the widget Util.AddParam(i) +
    /// "tech_item". Connector lines under tech_tree_line_root are first filtered by the tech
    /// indices in their name params. Each item then gets exactly one status, in the order full
    /// level, locked, researching, can upgrade. Lines follow the unlock state of the items they
    /// name.
    /// </summary>
    private void FillTechTree(Transform item_root, List<ResearchBrief> list, int research_category)
    {
        Dictionary<string, Transform> odd_line_dic = new Dictionary<string, Transform>();
        //单线图 连接两个item item_name包括1,3,5
        Dictionary<string, Transform> even_line_dic = new Dictionary<string, Transform>();
        //单线图 连接两个item item_name包括2,4,6

        Transform tech_tree_line_root = m_ui_container[item_root]["tech_tree_line_root"].transform;
        for (int i = 0; i < tech_tree_line_root.childCount; i++)
        {
            Transform line = tech_tree_line_root.GetChild(i);

            List<string> param_list = Util.GetParamList(line.name);
            bool waiting_remove = false;
            foreach(string param in param_list)
            {
                // A line that names any index at or past list.Count is hidden and skipped. For
                // example, with 5 techs, a line with params 3 and 5 is hidden because 5 ≥ 5.
                if (int.Parse(param) >= list.Count)
                {
                    m_ui_container[line].active = false;
                    waiting_remove = true;
                    break;
                }
            }
            if (waiting_remove)
            {
                continue;
            }

            if (line.name.EndsWith("line_item"))
            {
                // Dictionary.Add throws if two kept lines share a name.
                odd_line_dic.Add(line.name, line);
            }
            else if (line.name.EndsWith("line_item_common"))
            {
                // Common lines start locked. The item loop below can only switch them to unlocked.
                m_ui_container[line]["unlock_status"].active = false;
                even_line_dic.Add(line.name, line);
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            string item_name = Util.AddParam(i) + "tech_item";

            ResearchBrief brief = list[i];
            m_ui_container[item_root][item_name]["tech_name_desc"].text = brief.m_name;
            m_ui_container[item_root][item_name]["tech_icon"].icon = brief.m_icon_name;
            m_ui_container[item_root][item_name]["tech_level_desc"].text = "" + brief.m_level + "/" + brief.m_top_level;
            // The float cast happens before the division. For example, level 4 of 8 gives 0.5.
            m_ui_container[item_root][item_name]["progress_bar"].sliderValue = (float)brief.m_level / brief.m_top_level;
            m_ui_container[item_root][item_name]["full_level_status"].active = false;
            m_ui_container[item_root][item_name]["can_upgrade_status"].active = false;
            m_ui_container[item_root][item_name]["lock_status"].active = false;
            m_ui_container[item_root][item_name]["researching_status"].active = false;

            // Only the locked case clears is_unlock. Full-level and researching items count as
            // unlocked for the connector lines.
            bool is_unlock = true;
            if (brief.m_level == brief.m_top_level)
            {
                m_ui_container[item_root][item_name]["full_level_status"].active = true;
            }
            else if (!brief.m_is_unlock)
            {
                m_ui_container[item_root][item_name]["lock_status"].active = true;
                is_unlock = false;
            }
            else if (brief.m_is_researching)
            {
                m_ui_container[item_root][item_name]["researching_status"].active = true;
                // If several items are researching, the last one in list order is the one the
                // timer watches. The timer is restarted for each such item.
                m_researching_tech = m_ui_container[item_root][item_name].transform;
                m_researching_tech_end_time = brief.m_end_time;
                m_researching_id = brief.m_id;
                CancelInvoke("UpdateResearchingTechStatus");
                InvokeRepeating("UpdateResearchingTechStatus", 1, 1);
            }
            else
            {
                m_ui_container[item_root][item_name]["can_upgrade_status"].active = true;
            }

            //连线相关
            string odd_line_name = Util.AddParam(i) + "line_item";
            if (odd_line_dic.ContainsKey(odd_line_name))//奇数连线
            {
                // The one-to-one line named for index i takes this item's unlock state directly.
                m_ui_container[item_root]["tech_tree_line_root"][odd_line_name]["unlock_status"].active = is_unlock;
                m_ui_container[item_root]["tech_tree_line_root"][odd_line_name]["lock_status"].active = !is_unlock;
            }

            string event_line_query = Util.AddParam(i);
            foreach (string key in even_line_dic.Keys)
            {
                if (key.Contains(event_line_query))//偶数连线
                {
                    // ORs the item's state into the first common line whose name contains index
                    // i's param. A line shared by a locked item and an unlocked item therefore
                    // ends up unlocked.
                    m_ui_container[even_line_dic[key]]["unlock_status"].active = (m_ui_container[even_line_dic[key]]["unlock_status"].active || is_unlock);
                    m_ui_container[even_line_dic[key]]["lock_status"].active = !m_ui_container[even_line_dic[key]]["unlock_status"].active;
                    break;
                }
            }
        }

        // Hides leftover item widgets past the list, up to index 99. It stops at the first index
        // with no widget.
        for (int i = list.Count; i < 100; i++)
        {
            string item_name = Util.AddParam(i) + "tech_item";
            if (m_ui_container[item_root][item_name] != null)
            {
                m_ui_container[item_root][item_name].active = false;
            }
            else
            {
                break;
            }
        }

        // Shows the name of the last operated tech when its category has an entry, using label
        // 18043.
        if (m_last_oprate_tech_dic.ContainsKey(research_category))
        {
            ResearchBrief last_tech_brief = ResearchModel.GetResearchBrief(m_last_oprate_tech_dic[research_category]);
            m_ui_container[item_root]["last_operate_research_status"].active = true;
            m_ui_container[item_root]["last_operate_research_status"]["last_operate_research_desc"].text = DocmData.GetEscLabel(18043, last_tech_brief.m_name);
        }
        else
        {
            m_ui_container[item_root]["last_operate_research_status"].active = false;
        }
    }

    /// <summary>
    /// Fills a list row for index idx. Indexes at or past the list count leave the row as it was.
    /// </summary>
    private void SetTechTypeItem(Transform cur_trans, int idx)
    {
        if (idx < m_tech_type_list.Count)
        {
            ResearchCategoryBrief brief = m_tech_type_list[idx];
            // The category param is prefixed to the row name. view_research_list_page finds the
            // row by it. Reusing a row replaces its prefix.
            cur_trans.name = Util.AddParam(brief.m_category) + "research_list_item";
            m_ui_container[cur_trans]["tech_type_icon"].icon = brief.m_icon_name;
            m_ui_container[cur_trans].active = true;
            // A category that can be researched shows the requirements-met tab and the arrow.
            // Otherwise the not-met tab shows both descriptions and the arrow is hidden.
            if(brief.m_can_research)
            {
                m_ui_container[cur_trans]["requirements_not_meet_tab"].active = false;
                m_ui_container[cur_trans]["requirements_meet_tab"].active = true;
                m_ui_container[cur_trans]["arrow_sp"].active = true;
                m_ui_container[cur_trans]["requirements_meet_tab"]["tech_type_meet_name_desc"].text = brief.m_desc;
            }
            else
            {
                m_ui_container[cur_trans]["requirements_meet_tab"].active = false;
                m_ui_container[cur_trans]["requirements_not_meet_tab"].active = true;
                m_ui_container[cur_trans]["requirements_not_meet_tab"]["tech_type_meet_name_desc"].text = brief.m_desc;
                m_ui_container[cur_trans]["requirements_not_meet_tab"]["tech_type_not_meet_name_desc"].text = brief.m_not_meet_desc;
                m_ui_container[cur_trans]["arrow_sp"].active = false;
            }
        }
    }

    //研究中科技状态
    private void UpdateResearchingTechStatus()
    {
        // Stops polling once the researching tree item is hidden.
        if (!m_ui_container[m_researching_tech].active)
        {
            CancelInvoke("UpdateResearchingTechStatus");
            return;
        }


        // When game time reaches the stored end time, the timer stops and a tree page refresh is
        // broadcast through m_cur_plugin. Before that, each tick changes nothing.
        if (TimerManager.GameTime() >= m_researching_tech_end_time)
        {
            CancelInvoke("UpdateResearchingTechStatus");
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_tree_page"), new Hashtable());
            return;
        }
    }

    private void RefreshDetailTimeLeft()
    {
        // Stops once researching_other_status is hidden.
        if (!m_ui_container["researching_other_status"].active)
        {
            CancelInvoke("RefreshDetailTimeLeft");
            return;
        }

        long time_left = m_detail_end_time - TimerManager.GameTime();
        // On expiry, the stored end time is cleared and "Research" is asked to go back from the
        // detail page.
        if (time_left <= 0)
        {
            m_detail_end_time = 0;
            CancelInvoke("RefreshDetailTimeLeft");
            MsgManager.Broadcast(MsgHelper.Action("Research", "action_detail_back_btn"), new Hashtable());
            return;
        }

        // Prefixes label 15011 to the remaining time, formatted by Util.SecToDHMS.
        string text = DocmData.GetLabel(15011) + Util.SecToDHMS(m_detail_end_time - TimerManager.GameTime());
        m_ui_container["researching_other_status"]["researching_time_desc"].text = text;
    }

    /// <summary>
    /// Scrolls the tree view vertically to the item widget for item_id. The index from
    /// ResearchModel must match the Util.AddParam index that FillTechTree used for the shown list.
    /// </summary>
    public void PreviewResearchItem(int item_id)
    {
        int category = ResearchModel.GetResearchCategory(item_id);
        CameraView abstract_camera_view;
        Transform tech_tree_camera_view_root = m_ui_container["tech_tree_scroll_view"].transform;
        abstract_camera_view = m_tech_tree_camera_view;

        int index_id = ResearchModel.GetIndexInResearchBriefListByID(item_id);
        Transform item_trans = m_ui_container[tech_tree_camera_view_root][Util.AddParam(index_id) + "tech_item"].transform;
        abstract_camera_view.LookAtVertical(item_trans);
    }
}
