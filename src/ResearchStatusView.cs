/*
 * Draws the research status window from the "tech_detail" entry its controller passes in, and
 * keeps the remaining time current. SetResearchDetail shows exactly one of four tabs (locked,
 * mastered, researching or waiting) and fills that tab's texts. Only the researching tab starts a
 * once-a-second repeating refresh. Each tick recomputes time left and progress through
 * SetResearchingTime and switches the button group between free, help and speed-up roots. It
 * broadcasts a close of ResearchStatus once the time has run out. view_init must run first,
 * because it prepares the named UI nodes and builds both tab groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResearchStatusView : WindowBaseView
{
    /// <summary>
    /// May be null. view_close plays it backward only when the window has one.
    /// </summary>
    UIPlayTween m_play_tween;
    /// <summary>
    /// Holds the four state tabs. SetResearchDetail calls SetTab with the one to show.
    /// </summary>
    TabGroup m_status_tabs = new TabGroup();
    TabGroupGameobject m_btn_status_group;
    ResearchDetail m_rdetail;
    /// <summary>
    /// Replaced on every SetResearchDetail by the research-source action for the detail's action
    /// id. SetResearchingTime reads its alliance help fields.
    /// </summary>
    ActionDetail m_raction = new ActionDetail();

    public override void view_init(Hashtable map)
    {
        base.view_init(map);

        m_ui_container.Prepare(new string[] {"tech_icon", "tech_name_desc","level_desc", "waiting_tab", "mastered_tab", "locked_tab", 
            "researching_tab", "btn_status_group", "speed_up_status_root", "free_status_root", "help_status_root"});

        m_status_tabs.AddTab(m_ui_container["waiting_tab"].transform);
        m_status_tabs.AddTab(m_ui_container["mastered_tab"].transform);
        m_status_tabs.AddTab(m_ui_container["locked_tab"].transform);
        m_status_tabs.AddTab(m_ui_container["researching_tab"].transform);
        // A component found on the btn_status_group node. SetResearchingTime switches it between
        // the free, help and speed-up roots.
        m_btn_status_group = m_ui_container["btn_status_group"].transform.GetComponent<TabGroupGameobject>();
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open(Hashtable map)
    {
        m_ui_container[m_trans].active = true;

        SetResearchDetail(map);
        yield break;
    }

    /// <summary>
    /// Redraws exactly as opening does, so a caller passing a fresh "tech_detail" after a speed-up
    /// updates the tab and timer.
    /// </summary>
    public void view_speed_up_succeed(Hashtable map)
    {
        SetResearchDetail(map);
    }

    private void SetResearchDetail(Hashtable map)
    {
        // A missing key gives null here, and the following m_rdetail.m_action_id access then
        // throws.
        ResearchDetail rdetail = (ResearchDetail)map["tech_detail"];
        m_rdetail = rdetail;
        m_raction = ActionModel.GetActionDetail(m_rdetail.m_action_id, (int)eActionSrcInfoType.eAct_Src_Research);

        m_ui_container["tech_icon"].icon = rdetail.m_icon_name;
        m_ui_container["tech_name_desc"].text = rdetail.m_name;
        // Shows the level as current over top, for example level 3 of 10 gives "3/10".
        m_ui_container["level_desc"].text = rdetail.m_level + "/" + rdetail.m_top_level;
        // Order of the checks decides the tab. Status 7 wins first, so it shows the locked tab
        // even at top level. Otherwise top level wins next, so a top-level item shows mastered
        // even with status 1. Any status other than 7 or 1 below top level falls to waiting.
        if (rdetail.m_research_status == 7)
        {
            m_status_tabs.SetTab(m_ui_container["locked_tab"].transform);
            m_ui_container["locked_tab"]["func_desc"].text = rdetail.m_name;
            m_ui_container["locked_tab"]["tech_info_desc"].text = rdetail.m_short_desc;
            if (rdetail.m_need_show_level_buff)
            {
                m_ui_container["locked_tab"]["locked_plus_desc"].text = DocmData.GetEscLabel(18027, rdetail.m_cur_level_buff_value.ToString());
                m_ui_container["locked_tab"]["locked_next_plus_desc"].text = DocmData.GetEscLabel(18028, rdetail.m_next_level_buff_value.ToString());
            }
            else
            {
                // Without a buff to show, the whole buff block is hidden rather than left with the
                // previous texts.
                m_ui_container["locked_tab"]["buff_desc_root"].active = false;
            }
            if (rdetail.m_is_unlock)
            {
                // lock_root is visible exactly when m_is_unlock is false.
                m_ui_container["locked_tab"]["lock_root"].active = false;
            }
            else
            {
                m_ui_container["locked_tab"]["lock_root"].active = true;
            }
        }
        else if (rdetail.m_level == rdetail.m_top_level)
        {
            m_status_tabs.SetTab(m_ui_container["mastered_tab"].transform);
            m_ui_container["mastered_tab"]["func_desc"].text = rdetail.m_name;
            m_ui_container["mastered_tab"]["tech_info_desc"].text = rdetail.m_short_desc;

            if (rdetail.m_need_show_level_buff)
            {
                m_ui_container["mastered_tab"]["mastered_plus_desc"].text = DocmData.GetEscLabel(18027, rdetail.m_cur_level_buff_value.ToString());
            }
            else
            {
                m_ui_container["mastered_tab"]["mastered_desc_root"].active = false;
            }
        }
        else if (rdetail.m_research_status == 1)
        {
            m_status_tabs.SetTab(m_ui_container["researching_tab"].transform);
            m_ui_container["researching_tab"]["func_desc"].text = rdetail.m_name;
            m_ui_container["researching_tab"]["tech_info_desc"].text = rdetail.m_short_desc;

            // Draws the time once right away, because InvokeRepeating's first call comes only
            // after one second.
            SetResearchingTime(m_ui_container["researching_tab"].transform);
            // Cancelling first keeps a second SetResearchDetail call, such as
            // view_speed_up_succeed, from stacking another repeating refresh.
            CancelInvoke("FreshResearchingTime");
            InvokeRepeating("FreshResearchingTime", 1.0f, 1.0f);
        }
        else
        {
            m_status_tabs.SetTab(m_ui_container["waiting_tab"].transform);
            m_ui_container["waiting_tab"]["func_desc"].text = rdetail.m_name;
            m_ui_container["waiting_tab"]["tech_info_desc"].text = rdetail.m_short_desc;
            if (rdetail.m_need_show_level_buff)
            {
                m_ui_container["waiting_tab"]["waiting_plus_desc"].text = DocmData.GetEscLabel(18027,  rdetail.m_cur_level_buff_value.ToString());
                m_ui_container["waiting_tab"]["waiting_next_plus_info_desc"].text = DocmData.GetEscLabel(18028, rdetail.m_next_level_buff_value.ToString());
            }
            else
            {
                m_ui_container["waiting_tab"]["waiting_desc_root"].active = false;
            }
        }
    }

    /// <summary>
    /// Seconds left are end time minus game time, and the method returns true when that is zero or
    /// less. While time remains it picks the button root. Free wins when the free instant time
    /// covers the rest, for example 300 free seconds against 250 left. Help applies when the player
    /// is in an alliance and the action has m_total_can_help 0 and m_source_alliance_id 0.
    /// Otherwise it shows speed-up. The text and bar are written in every case.
    /// </summary>
    private bool SetResearchingTime(Transform root)
    {
        bool research_finish = false;
        long srcEndTime = m_rdetail.m_end_time;
        long time_total_left = srcEndTime - TimerManager.GameTime();
        if (time_total_left <= 0)
        {
            research_finish = true;
        }
        else
        {
            int free_speed_up_time = GameData.GetFreeInstantTime();
            if (free_speed_up_time >= time_total_left)
            {
                this.m_btn_status_group.SetTab(this.m_ui_container[root]["free_status_root"].transform);
            }
            else if (AllianceModel.HasJoin() && m_raction.m_total_can_help == 0 && m_raction.m_source_alliance_id == 0)
            {
                this.m_btn_status_group.SetTab(this.m_ui_container[root]["help_status_root"].transform);
            }
            else
            {
                this.m_btn_status_group.SetTab(this.m_ui_container[root]["speed_up_status_root"].transform);
            }
        }

        // The bar shows the elapsed share of the upgrade time. For example, 600 seconds total with
        // 150 left gives 1 - 150/600 = 0.75.
        long up_cost_time = m_rdetail.m_upgrade_time;
        string leftTime = Util.SecToString(time_total_left);
        m_ui_container[root]["progress_desc"].text = leftTime;
        m_ui_container[root]["long_progress_bar"].sliderValue = 1f - time_total_left * 1f / up_cost_time;
        return research_finish;
    }

    /// <summary>
    /// InvokeRepeating and CancelInvoke call this by its string name, so renaming the method stops
    /// the refresh without a compile error.
    /// </summary>
    private void FreshResearchingTime()
    {
        // Stops further repeats once the researching tab is inactive. The update below still runs
        // for this tick.
        if (!m_ui_container["researching_tab"].active)
        {
            CancelInvoke("FreshResearchingTime");
        }
        if (SetResearchingTime(m_ui_container["researching_tab"].transform))
        {
            CancelInvoke("FreshResearchingTime");
            MsgManager.Broadcast(MsgHelper.Action("ResearchStatus", "action_close"), new Hashtable());
        }
    }

    public override IEnumerator view_close(Hashtable map)
    {
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        ClearParam();
        yield break;
    }
}
