/*
 * Renders the reward popup from the table built by BountyRewardCtl. view_init prepares the named
 * widget groups and registers goal_page and bounty_page as tabs. view_open plays the open tween
 * and fills one page chosen by page_state: 0 shows a single goal's stars and the first reward of
 * its finished stage, 1 shows bounty progress and the first round reward. The page setters keep
 * the brief they read in m_goal_brief or m_bounty_brief. view_close disables clicks, plays the
 * tween backward and cancels every pending Invoke.
 */
using System.Collections;
using UnityEngine;

public class BountyRewardView : WindowBaseView {
	private UIPlayTween m_play_tween;

	private TabGroup m_bounty_reward_tab_group = new TabGroup();
	ObjInstantian m_bounty_stage_instant = new ObjInstantian();

	GoalBrief m_goal_brief;
	BountyBrief m_bounty_brief;

	private static string[] needAddWidgetObj = {
		"goal_page",
		"bounty_page",
		"bounty_progress_bar"
	};

	public BountyRewardView() {

	}

	public override void view_init(Hashtable hash_param) {
		base.view_init(hash_param);

		m_ui_container.Prepare(needAddWidgetObj);
		
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

		// The tabs are later selected by name through SetTab("goal_page") and
		// SetTab("bounty_page").
		m_bounty_reward_tab_group.AddTab(m_ui_container["goal_page"].transform);
		m_bounty_reward_tab_group.AddTab(m_ui_container["bounty_page"].transform);
	}

	public override IEnumerator view_open(Hashtable hash_param) {
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);

		// Any value other than 0 or 1 opens the window with neither page filled.
		int page_state = (int)hash_param["page_state"];

		switch(page_state) {
		case 0: {
			SetGoalPage(hash_param);
			break;
		}
		case 1: {
			SetBountyPage(hash_param);
			break;
		}
		default:
			
			break;
		}

		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param) {
		BoxCollider max_box_collider = UiUtil.SetClickable(this.transform, false);
		if (max_box_collider != null) {
			max_box_collider.enabled = true;
		}
		
		if(m_play_tween != null) {
			m_play_tween.Play(false);
		} else {
			m_ui_container[m_trans].active = false;
		}
		
		// With no name, CancelInvoke stops every Invoke scheduled on this view.
		this.CancelInvoke();
		
		yield break;
	}

	#region goal page
	void SetGoalPage(Hashtable hash_param) {
		this.CancelInvoke("UpdateGoalPage");

		m_bounty_reward_tab_group.SetTab("goal_page");

		//globe effect anim
		m_goal_brief = (GoalBrief)hash_param["goal_brief"];
		ResourceManager.LoadAnimation(m_ui_container["goal_page"]["anim_root"].transform, "animation/eventrewardtip_effect01");

		m_ui_container["goal_page"]["window_title_desc"].text = DocmData.GetLabel(56009);
		m_ui_container["goal_info_root"]["name_desc"].text = m_goal_brief.m_name;
		m_ui_container["goal_info_root"]["info_desc"].text = m_goal_brief.m_finish_stage_desc;

		m_ui_container["goal_page"]["star_info_root"]["star_bg_icon"].icon = DataUtil.GetIconName(1001, 8);
		int total_stage_num = m_goal_brief.m_stage_num_list.Count;
		int total_star_num = 0; 
		if(m_goal_brief.m_star_list.Count > 0) {
			// The last entry of m_star_list is taken as the total star count; for a list [1, 3, 5]
			// the total is 5, and an empty list gives 0, which hides the star row.
			total_star_num = m_goal_brief.m_star_list[m_goal_brief.m_star_list.Count - 1];
		}
		if(total_star_num >= 1) {
			Transform star_info_root = m_ui_container["goal_page"]["star_info_root"].transform;
			m_ui_container["goal_page"]["star_info_root"].active = true;
			//hide all stage star root
			int show_star_num = total_star_num;
			// Caps the stars shown at GOAL_MAX_STAR_NUM; with a cap of 5, a total of 7 shows 5.
			if(show_star_num >= BountyModel.GOAL_MAX_STAR_NUM) {
				show_star_num = BountyModel.GOAL_MAX_STAR_NUM;
			}
			// One stage_root exists per possible star count; only the one whose number equals
			// show_star_num stays active, so a goal with 3 stars uses the layout holding exactly 3
			// star items.
			for(int i = 1; i <= BountyModel.GOAL_MAX_STAR_NUM; ++i) {
				m_ui_container[star_info_root][Util.AddParam(i) + "stage_root"].active = (i == show_star_num);
			}
			
			Transform stage_star_num_root = m_ui_container[star_info_root][Util.AddParam(show_star_num) + "stage_root"].transform;
			for(int i = 0; i < show_star_num; ++i) {
				Transform item_root = m_ui_container[stage_star_num_root][Util.AddParam(i) + "star_level_item"].transform;
				// Stars below m_finish_stage_star are lit; with 3 shown and 2 finished, items 0
				// and 1 show finish_sp and item 2 shows unfinish_sp.
				bool is_finish = (i < m_goal_brief.m_finish_stage_star) ? true : false;
				m_ui_container[item_root]["finish_sp"].active = is_finish;
				m_ui_container[item_root]["unfinish_sp"].active = !is_finish;
			}
		}
		else {
			m_ui_container["goal_page"]["star_info_root"].active = false;
		}

		// Guards both the outer index and an empty inner list before taking the first reward;
		// otherwise the whole reward block is hidden.
		if(m_goal_brief.m_reward_list.Count > m_goal_brief.m_finish_stage_idx && m_goal_brief.m_reward_list[m_goal_brief.m_finish_stage_idx].Count > 0) {
			Reward reward = m_goal_brief.m_reward_list[m_goal_brief.m_finish_stage_idx][0];
			m_ui_container["goal_page"]["reward_info_root"].active = true;
			// The reward name and its formatted count are passed to label 110 as one argument
			// string joined by "&".
			m_ui_container["goal_page"]["reward_info_root"]["name_desc"].text = DocmData.GetEscLabel(110, reward.m_name + "&" + Util.LongValueToCommaString(reward.m_num));
			RewardUtil.SetReward(m_ui_container["goal_page"]["reward_info_root"]["icon"].transform, reward, false, true);
		}
		else {
			m_ui_container["goal_page"]["reward_info_root"].active = false;
		}

		//set bounty frame
		bool is_last = (bool)hash_param["is_last"];
		// is_last is cast from the table, so it must be present as a bool; exactly one of
		// last_status and unlast_status is shown.
		m_ui_container["goal_page"]["base_info_root"]["last_status"].active = is_last;
		m_ui_container["goal_page"]["base_info_root"]["unlast_status"].active = !is_last;
	}

	void UpdateGoalPage() {
		// Only stops its own repeated Invoke once goal_page is hidden; it updates nothing.
		if(m_ui_container["goal_page"].active == false) {
			this.CancelInvoke("UpdateGoalPage");
			return;
		}
	}

	//button_name
	public void view_close_btn(Hashtable hash_param) {

	}
	//button_name
	public void view_check_bounty_btn(Hashtable hash_param) {

	}
	//button_name
	public void view_next_bounty_btn(Hashtable hash_param) {

	}
	#endregion

	#region bounty page
	void SetBountyPage(Hashtable hash_param) {
		this.CancelInvoke("UpdateBountyPage");

		m_bounty_reward_tab_group.SetTab("bounty_page");

		//globe effect anim
		m_bounty_brief = (BountyBrief)hash_param["bounty_brief"];
		ResourceManager.LoadAnimation(m_ui_container["bounty_page"]["anim_root"].transform,  "animation/eventrewardtip_effect01");
		m_ui_container["bounty_page"]["window_title_desc"].text = DocmData.GetLabel(56009);

		m_ui_container["bounty_info_root"]["goal_name_desc"].text = DocmData.GetEscLabel(56010, m_bounty_brief.m_cur_stage.ToString());
		// Float division, so 3 of 10 stars gives 0.3; a zero m_total_star gives infinity or NaN
		// instead of an exception.
		m_ui_container["bounty_info_root"]["bounty_progress_bar"].sliderValue = (float)m_bounty_brief.m_cur_star / m_bounty_brief.m_total_star;
		if(m_bounty_brief.m_reward_list.Count > 0) {
			//提升完一轮之后的奖励
			Reward reward = m_bounty_brief.m_reward_list[0];
			m_ui_container["bounty_page"]["reward_info_root"].active = true;
			m_ui_container["bounty_page"]["reward_info_root"]["name_desc"].text = DocmData.GetEscLabel(110, reward.m_name + "&" + Util.LongValueToCommaString(reward.m_num));
			//make reward icon invisible
			m_ui_container["bounty_page"]["reward_info_root"]["reward_bg_icon"].icon = DataUtil.GetIconName(1001, 8);
			m_ui_container["bounty_page"]["reward_info_root"]["icon"].active = false;
		}
		else {//no reward
			m_ui_container["bounty_page"]["reward_info_root"].active = false;
		}

		//set progress info
		m_ui_container["bounty_page"]["bounty_info_root"]["star_bg_icon"].icon = DataUtil.GetIconName(1001, 8);

		// bounty_progress_bar must carry a MyOffsetProgress; it receives the stage thresholds and
		// the current star count.
		MyOffsetProgress progress_bar = m_ui_container["bounty_progress_bar"].transform.GetComponent<MyOffsetProgress>();
		progress_bar.InitProgress(m_bounty_brief.m_star_list, m_bounty_brief.m_cur_star);
	}

	void UpdateBountyPage() {
		if(m_ui_container["bounty_page"].active == false) {
			this.CancelInvoke("UpdateBountyPage");
			return;
		}
	}

	//button_name
	public void view_ok_bounty_btn(Hashtable hash_param) {

	}
	
	#endregion
}
