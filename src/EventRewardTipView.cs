/*
 * Fills the event reward popup from the EventRewardTipDetail under "tip_detail". On open, the
 * popup plays its tween and lays out the reward page. The event type picks one of three panels: a
 * personal reward list, a single alliance reward, or a default panel. The reward type picks one of
 * three more: goal progress, a rank, or a default panel. For goal rewards, a coroutine animates
 * the progress bar up to the value it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRewardTipView : WindowBaseView
{
    /// <summary>
    /// These are the widget names registered with m_ui_container in view_init, and the lookups
    /// below rely on that registration.
    /// </summary>
    private static string[] needAddWidgetObj = { "event_reward_page",
                                                   "pop_window_frame",
                                                   "event_reward_list_panel",
                                                   "event_reward_list_root",
                                                   "reward_type_root",
                                                   "reward_tip_root",
                                                   "progress_bar_root",
                                                   "event_type_root"                                                                                                       
    };

    private UIPlayTween m_play_tween;
    private TabGroup m_event_reward_tip_tab_group = new TabGroup();
    private InstantianObjList m_event_reward_list_panel_inst = new InstantianObjList();

    public EventRewardTipView() { }

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);

        // The tween plays forward on open and backward on close; view_close hides the root instead
        // when no tween is found.
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        // This page is the group's single tab, so SetTab("event_reward_page") later just shows it.
        m_event_reward_tip_tab_group.AddTab(m_ui_container["event_reward_page"].transform);
        m_event_reward_list_panel_inst.Init(m_ui_container["event_reward_list_panel"].transform, m_ui_container["event_reward_list_root"].transform,
                                                         null, 0, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
    }


    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        
        int page_state = 0;

        switch (page_state)
        {
            case 0:
            default:
                SetEventRewardPage(hash_param);
                break;
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // SetClickable returns a box collider, which is switched back on after the rest of the
        // window is made unclickable.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
            max_box_collider.enabled = true;

        if (m_play_tween != null)
            m_play_tween.Play(false);
        else
            m_ui_container[m_trans].active = false;

        // Cancels pending Invoke calls on this component so none fire after the window has closed.
        CancelInvoke();

        yield break;
    }

    private void SetEventRewardPage(Hashtable hash_param)
    {
        m_event_reward_tip_tab_group.SetTab("event_reward_page");

        ResourceManager.LoadAnimation(m_ui_container["event_reward_page"]["anim_root"].transform, "animation/eventrewardtip_effect01");

        EventRewardTipDetail tip_detail = (EventRewardTipDetail)hash_param["tip_detail"];
        string tip_desc = string.Empty;

        // Types 1 and 2 list every reward in rows. Type 0 shows at most the first reward in the
        // alliance panel. Any other type shows the default panel and leaves the tip text empty.
        switch (tip_detail.m_event_type)
        {
            case 1:
            case 2:
                tip_desc = DocmData.GetLabel(14155);
                m_ui_container["event_type_root"]["personal_status"].SetTab();

                List<Transform> reward_list_trans_list = new List<Transform>();
                // Creates one row per reward and fills reward_list_trans_list with them, so index
                // i lines up in both lists.
                m_event_reward_list_panel_inst.GopInstantiate(tip_detail.m_reward_list.Count, ref reward_list_trans_list);

                for (int i = 0; i < tip_detail.m_reward_list.Count; i++)
                {
                    SetEventRewardItem(reward_list_trans_list[i], tip_detail.m_reward_list[i]);
                }
                break;

            case 0:
                tip_desc = DocmData.GetLabel(14156);
                m_ui_container["event_type_root"]["alliance_status"].SetTab();
                m_ui_container["event_type_root"]["alliance_status"]["light_icon"].icon = DataUtil.GetIconName(1001, 8);
                m_ui_container["event_type_root"]["alliance_status"]["light_icon"].MakePixelPerfect();
                // An empty reward list hides the icon and description instead of reading element
                // 0.
                if (tip_detail.m_reward_list.Count > 0)
                {
                    m_ui_container["event_type_root"]["alliance_status"]["reward_icon"].reward = tip_detail.m_reward_list[0];
                    m_ui_container["event_type_root"]["alliance_status"]["reward_desc"].text = tip_detail.m_reward_list[0].m_name;
                }
                else
                {
                    m_ui_container["event_type_root"]["alliance_status"]["reward_icon"].active = false;
                    m_ui_container["event_type_root"]["alliance_status"]["reward_desc"].active = false;
                }
                break;

            default:
                m_ui_container["event_type_root"]["default_status"].SetTab();
                break;

        }

        m_ui_container["pop_window_frame"]["window_title_desc"].text = EventModel.GetEventTypeTitle(tip_detail.m_event_type);
        m_ui_container["reward_tip_root"]["tip_desc"].text = tip_desc;


        // Reward type 0 shows goal progress, type 1 shows a rank, and any other value shows the
        // default panel.
        if (tip_detail.m_reward_type == 0)
        {
            m_ui_container["reward_type_root"]["goal_status"].SetTab();
            m_ui_container["reward_type_root"]["goal_status"]["completed_desc"].text = DocmData.GetEscLabel(14153, tip_detail.m_reached_goal.ToString());
            m_ui_container["reward_type_root"]["goal_status"]["reward_desc"].text = DocmData.GetEscLabel(14154, tip_detail.m_reached_goal.ToString());
            m_ui_container["reward_type_root"]["goal_status"]["score_desc"].text = Util.LongValueToCommaString(tip_detail.m_score);
            m_ui_container["reward_type_root"]["goal_status"]["view_detail_btn"].active = false;

            MyOffsetProgress progress_bar = m_ui_container["reward_type_root"]["point_progress_bar"].transform.GetComponent<MyOffsetProgress>();
            // InitProgress sets the slider from the goal list and score. That value is read back
            // as the end point, and the bar is replayed from 0.001 up to it.
            progress_bar.InitProgress(tip_detail.m_goal_list, tip_detail.m_score);

            float from_value = m_ui_container["reward_type_root"]["point_progress_bar"].sliderValue;
            float to_value = 0.001f;
            StartCoroutine(SetGoalProgressBarAnim(to_value, from_value));
        }
        else if (tip_detail.m_reward_type == 1)
        {
            m_ui_container["reward_type_root"]["rank_status"].SetTab();
            m_ui_container["reward_type_root"]["rank_status"]["rank_no_desc"].text = (tip_detail.m_rank).ToString();
            m_ui_container["reward_type_root"]["rank_status"]["reward_desc"].text = DocmData.GetEscLabel(14159, (tip_detail.m_rank).ToString());
            // Event type 0 takes label 14162 for the rank text; every other type takes 14158.
            string rank_desc = DocmData.GetLabel(tip_detail.m_event_type == 0 ? 14162 : 14158);
            m_ui_container["reward_type_root"]["rank_status"]["rank_desc"].text = rank_desc;
            m_ui_container["reward_type_root"]["rank_status"]["view_history_btn"].active = false;
        }
        else
        {
            m_ui_container["reward_type_root"]["default_status"].SetTab();
        }
    }

    private void SetEventRewardItem(Transform trans, Reward reward)
    {
        m_ui_container[trans]["reward_name_desc"].text = reward.m_name;
        m_ui_container[trans]["reward_icon"].reward = reward;
        // The "n0" format adds group separators and no decimals, so 12000 shows as "x12,000" in a
        // culture that groups with commas.
        m_ui_container[trans]["reward_num_desc"].text = "x" + reward.m_num.ToString("n0");
    }

    /// <summary>
    /// Eases the slider from begin to end over about one second, following a sine curve. It uses
    /// realtimeSinceStartup, so Time.timeScale does not affect it. With begin 0.001 and end 0.6,
    /// total is 0.599. After 0.5 s, val is sin(π/4) ≈ 0.707, so the slider shows about 0.425.
    /// </summary>
    private IEnumerator SetGoalProgressBarAnim(float begin, float end)
    {
        float val = 0;
        float total_lalue = end - begin;

        // The first frame therefore starts 1% of the way along, not exactly at begin.
        val = Mathf.Max(0.01f, val);
        float begin_time = Time.realtimeSinceStartup;
        while (val < 1.0f)
        {
            m_ui_container["reward_type_root"]["point_progress_bar"].sliderValue = begin +  val * total_lalue;

            // Elapsed seconds are capped at 1, which brings val to 1 and ends the loop after about
            // a second.
            float temp = Mathf.Min(1, (Time.realtimeSinceStartup - begin_time));
            val = Mathf.Sin(Mathf.PI / 2 * temp);
            yield return new WaitForEndOfFrame();
        }
    }


}
