/*
 * Renders the main Bounty window with two tabs. Opening always broadcasts action_main_bounty_page
 * to the Bounty plugin. The main page shows time left, stage progress and a goals list whose rows
 * are filled through SetGoalsListItem. The detail page lays out one row per star threshold, with
 * its rewards, inside a scroll view. Both page setters store the passed BountyDetail in
 * m_bounty_detail, which the list callback and the once-a-second timers read later. Each timer
 * cancels itself when its page is hidden, and when the end time passes it asks the Bounty plugin
 * to rebuild that page.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BountyView : WindowBaseView {

	private UIPlayTween m_play_tween;
	private TabGroup m_bounty_tab_group = new TabGroup();

	private InstantianObjList m_goals_list_panel_inst = new InstantianObjList();
	private DynamicScrollObjList m_rewards_list_panel_inst = new DynamicScrollObjList();

	ObjInstantian m_bounty_goal_rewards_instant = new ObjInstantian();
	private CameraView m_bounty_detail_scroll_view = new CameraView();

	/// <summary>
	/// Data of the page last set; replaced by each page setter and read by SetGoalsListItem and
	/// both timers.
	/// </summary>
	BountyDetail m_bounty_detail;
	/// <summary>
	/// Mixed list of GoalStarBrief and BountyReward entries, read by index in SetRewardsListItem.
	/// </summary>
	List<object> m_bounty_goal_data = new List<object>();


	private static string[] needAddWidgetObj = {
		"main_bounty_page",
		"bounty_detail_page",
		"bounty_progress_bar",
		"bounty_detail_progress_bar"
	};

	public BountyView() {

	}

	public override void view_init(Hashtable hash_param) {
		base.view_init(hash_param);

		m_ui_container.Prepare(needAddWidgetObj);
		
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

		m_bounty_tab_group.AddTab(m_ui_container["main_bounty_page"].transform);
		m_bounty_tab_group.AddTab(m_ui_container["bounty_detail_page"].transform);

		m_goals_list_panel_inst.Init(m_ui_container["goals_list_panel"].transform, m_ui_container["goals_list_root"].transform, null, 0f, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
		// The list calls SetGoalsListItem with a row and a goal index; its row count is set later
		// by SetLayerMaxIdx in SetMainBountyPage.
		m_goals_list_panel_inst.SetDynamic(SetGoalsListItem);

		m_bounty_goal_rewards_instant.Init(m_ui_container["bounty_detail_page"]["goal_rewards_list_root"].transform, 168f, 0f, 1);

		m_bounty_detail_scroll_view.Init(m_ui_container["bounty_detail_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
	}

	public override IEnumerator view_open(Hashtable hash_param) {
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);

		// page_state is fixed at 0, so opening always goes through action_main_bounty_page with
		// the caller's table.
		int page_state = 0;
		switch(page_state) {
		case 0:
			MsgManager.Broadcast(MsgHelper.Action("Bounty", "action_main_bounty_page"), hash_param);
			break;
		case 1:
			MsgManager.Broadcast(MsgHelper.Action("Bounty", "action_bounty_detail_page"), hash_param);
			break;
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

		// Also stops both page timers, since no method name is given.
		this.CancelInvoke();

		yield break;
	}

	public void view_main_bounty_page(Hashtable hash_param) {
		SetMainBountyPage(hash_param);
	}

	void SetMainBountyPage(Hashtable hash_param) {
		// Cancels any earlier repeat first; InvokeRepeating adds a new schedule on every call, so
		// repeated opens would otherwise stack timers.
		this.CancelInvoke("UpdateMainBountyPage");

		m_bounty_tab_group.SetTab("main_bounty_page");
		m_ui_container["main_bounty_page"]["window_top_root"]["title_desc"].text = DocmData.GetLabel(56000);
		m_ui_container["main_bounty_page"]["bounty_main_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG,13);

		m_ui_container["main_bounty_page"]["bounty_info_root"]["star_bg_icon"].icon = DataUtil.GetIconName(1001,8);
		m_ui_container["main_bounty_page"]["bounty_info_root"]["star_bg_icon"].active = false;
		
		// hash_param must hold a BountyDetail under bounty_detail and a bool under re_pos; a
		// missing re_pos throws on the cast below.
		m_bounty_detail = (BountyDetail)hash_param["bounty_detail"];
		SetBountyInfoRoot(hash_param);
		bool re_pos = (bool)hash_param["re_pos"];
		// The row count equals the goal count, so each index handed to SetGoalsListItem is valid
		// for m_goals_list.
		m_goals_list_panel_inst.SetLayerMaxIdx(m_bounty_detail.m_goals_list.Count, re_pos, false);

		// First tick after one second, then once per second until cancelled.
		InvokeRepeating("UpdateMainBountyPage", 1.0f, 1.0f);
	}

	void UpdateMainBountyPage() {
		if (m_ui_container["main_bounty_page"].active == false) {
			this.CancelInvoke("UpdateMainBountyPage");
			return;
		}

		// A non-positive end time is logged as an error and stops ticking without touching the
		// text.
		if (m_bounty_detail.m_end_time <= 0) {
			Debug.LogError("the bounty end time <= 0");
			this.CancelInvoke("UpdateMainBountyPage");
			return;
		}
		// With an end time of 1000 and game time 940, this is 60, which SecToDHMS formats for the
		// label.
		long remain_time = m_bounty_detail.m_end_time - TimerManager.GameTime();
		if (remain_time <= 0) {
			this.CancelInvoke("UpdateMainBountyPage");
			// At expiry the timer stops first, then asks the Bounty plugin, with an empty table,
			// to rebuild the main page.
			MsgManager.Broadcast(MsgHelper.Action("Bounty", "action_main_bounty_page"), new Hashtable());
			return;
		}

		m_ui_container["bounty_info_root"]["bounty_end_time_desc"].text = DocmData.GetEscLabel(56002, Util.SecToDHMS(remain_time));
	}

	public void view_main_bounty_page_back_btn(Hashtable hash_param) {
	}

	void SetBountyInfoRoot(Hashtable hash_param) 	{
		// Clamped so an ended bounty shows zero time instead of a negative count.
		long remain_time = m_bounty_detail.m_end_time - TimerManager.GameTime();
		if (remain_time < 0) {
			remain_time = 0;
		}
		m_ui_container["bounty_info_root"]["bounty_end_time_desc"].text = DocmData.GetEscLabel(56002, Util.SecToDHMS(remain_time));
		// Gem text is set only when the bounty is unfinished and the current stage has at least
		// one reward; only the first reward's count is used.
		if (m_bounty_detail.m_finish == false && 
		    m_bounty_detail.m_reward_list.Count > m_bounty_detail.m_cur_stage && 
		    m_bounty_detail.m_reward_list[m_bounty_detail.m_cur_stage].Count > 0) {
			Reward reward = m_bounty_detail.m_reward_list[m_bounty_detail.m_cur_stage][0];
			m_ui_container["bounty_info_root"]["gem_num_desc"].text = DocmData.GetEscLabel(107, Util.LongValueToCommaString(reward.m_num));
		} else {
			m_ui_container["bounty_info_root"]["gem_num_desc"].active = false;
		}
        
		if (m_bounty_detail.m_star_list.Count > m_bounty_detail.m_cur_stage) {
			// Current stars over the current stage threshold; 4 stars against a threshold of 10
			// gives 0.4 and the text argument "4&10".
			m_ui_container["bounty_info_root"]["bounty_progress_bar"].sliderValue = (float)m_bounty_detail.m_cur_star / (float)m_bounty_detail.m_star_list[m_bounty_detail.m_cur_stage];
			m_ui_container["bounty_progress_bar"]["desc"].text = DocmData.GetEscLabel(8, m_bounty_detail.m_cur_star.ToString() + "&" + m_bounty_detail.m_star_list[m_bounty_detail.m_cur_stage].ToString());
		} else {
			m_ui_container["bounty_info_root"]["bounty_progress_bar"].active = false;
		}

		// Whichever branch ran above, gem_num_desc and gem_sp end up hidden.
		m_ui_container["bounty_info_root"]["gem_num_desc"].active = false;
		m_ui_container["bounty_info_root"]["gem_sp"].active = false;
	}

	//button_name
	public void view_help_info_btn(Hashtable hash_param) {

	}

	/// <summary>
	/// Fills one goal row from m_goals_list[index]. The row is reused by the list, so hidden
	/// widgets are shown again here when needed.
	/// </summary>
	void SetGoalsListItem(Transform trans, int index) {
		GoalBrief goal_brief = m_bounty_detail.m_goals_list[index];

		m_ui_container[trans]["name_desc"].text = goal_brief.m_name;
		m_ui_container[trans]["info_desc"].text = goal_brief.m_desc;

		// A row shows unfinish_status only if the goal is open and its current stage has a reward;
		// a finished goal, or one without rewards for that stage, shows finish_status.
		if(goal_brief.m_finish == false && 
		   goal_brief.m_reward_list.Count > goal_brief.m_cur_stage_idx && 
		   goal_brief.m_reward_list[goal_brief.m_cur_stage_idx].Count > 0) {

			m_ui_container[trans]["finish_status"].active = false;
			m_ui_container[trans]["unfinish_status"].active = true;

			Reward reward = goal_brief.m_reward_list[goal_brief.m_cur_stage_idx][0];
			m_ui_container[trans]["unfinish_status"]["reward_info"]["desc"].text = DocmData.GetEscLabel(107, Util.LongValueToCommaString(reward.m_num));
			//reward icon
			if(reward.m_type == 1) {
				// Type 1 rewards are drawn by RewardUtil.SetReward; the else branch just sets the
				// icon name stored on the reward.
				RewardUtil.SetReward(m_ui_container[trans]["unfinish_status"]["reward_info"]["icon"].transform, reward, true, true);
			}
			else {
				m_ui_container[trans]["unfinish_status"]["reward_info"]["icon"].icon = reward.m_icon_name;
			}
			
			// For example, 250 of 1000 gives 0.25; a zero m_cur_total_progress gives infinity or
			// NaN.
			m_ui_container[trans]["unfinish_status"]["progress_bar"].sliderValue = (float)goal_brief.m_cur_progress / goal_brief.m_cur_total_progress;
			m_ui_container[trans]["unfinish_status"]["progress_bar"]["desc"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(goal_brief.m_cur_progress) + "&" + Util.LongValueToCommaString(goal_brief.m_cur_total_progress));
		} else {
			m_ui_container[trans]["unfinish_status"].active = false;
			m_ui_container[trans]["finish_status"].active = true;
		}

		int total_stage_num = goal_brief.m_stage_num_list.Count;
		int total_star_num = 0; 
		if(goal_brief.m_star_list.Count > 0) {
			total_star_num = goal_brief.m_star_list[goal_brief.m_star_list.Count - 1];
		}
		// Same star layout as the reward popup, but lit stars come from m_cur_star: a 5-star goal
		// with m_cur_star 2 activates the 5-star stage_root with items 0 and 1 lit.
		if(total_star_num >= 1) {
			m_ui_container[trans]["star_info_root"].active = true;
			Transform star_info_root = m_ui_container[trans]["star_info_root"].transform;
			//hide all stage star root
			int show_star_num = total_star_num;
			if(show_star_num >= BountyModel.GOAL_MAX_STAR_NUM) {
				show_star_num = BountyModel.GOAL_MAX_STAR_NUM;
			}
			for(int i = 1; i <= BountyModel.GOAL_MAX_STAR_NUM; ++i) {
				// Every stage_root is toggled on each fill, so a layout left active by the
				// previous goal in this row is switched off.
				m_ui_container[star_info_root][Util.AddParam(i) + "stage_root"].active = (i == show_star_num);
			}

			Transform stage_star_num_root = m_ui_container[star_info_root][Util.AddParam(show_star_num) + "stage_root"].transform;
			for(int i = 0; i < show_star_num; ++i) {
				Transform item_root = m_ui_container[stage_star_num_root][Util.AddParam(i) + "star_level_item"].transform;
				bool is_finish = (i < goal_brief.m_cur_star) ? true : false;
				m_ui_container[item_root]["finish_sp"].active = is_finish;
				m_ui_container[item_root]["unfinish_sp"].active = !is_finish;
			}
		}
		else {
			m_ui_container[trans]["star_info_root"].active = false;
		}

	}

	public void view_bounty_detail_page(Hashtable hash_param) {
		SetBountyDetailPage(hash_param);
	}

	void SetBountyDetailPage(Hashtable hash_param) {
		this.CancelInvoke("UpdateBountyDetailPage");

		m_bounty_tab_group.SetTab("bounty_detail_page");
		m_ui_container["bounty_detail_page"]["window_top_root"]["title_desc"].text = DocmData.GetLabel(56005);

		m_bounty_detail = (BountyDetail)hash_param["bounty_detail"];
		m_ui_container["bounty_detail_info_root"]["bounty_star_num_desc"].text = m_bounty_detail.m_cur_star.ToString();
		// The overall fill uses m_total_star, while the main page divides by the current stage
		// threshold.
		m_ui_container["bounty_detail_info_root"]["bounty_detail_progress_bar"].sliderValue = (float)m_bounty_detail.m_cur_star / m_bounty_detail.m_total_star;
		// Threshold markers need at least one entry; otherwise the whole progress block is hidden.
		if(m_bounty_detail.m_star_list.Count > 0) {//max progress
			m_ui_container["bounty_detail_progress_root"].active = true;
			MyOffsetProgress progress_bar = m_ui_container["bounty_detail_progress_bar"].transform.GetComponent<MyOffsetProgress>();
			progress_bar.InitProgress(m_bounty_detail.m_star_list, m_bounty_detail.m_cur_star);
		}
		else {
			m_ui_container["bounty_detail_progress_root"].active = false;
		}

		//goal rewards list
		List<Transform> tran_list = new List<Transform>();
		// One row per star threshold; m_status_list and m_reward_list are read with the same
		// index, so they must be at least as long as m_star_list.
		m_bounty_goal_rewards_instant.Instantiate(m_bounty_detail.m_star_list.Count, ref tran_list, true); 
		for (int i = 0; i < tran_list.Count; ++i) {
			Transform item_trans = tran_list[i];
			// Rows are numbered from 1, so the first row's label argument is "1".
			m_ui_container[item_trans]["goal_name_desc"].text = DocmData.GetEscLabel(56007, (i+1).ToString());
			m_ui_container[item_trans]["goal_num_desc"].text = m_bounty_detail.m_star_list[i].ToString();

			bool is_finish = (m_bounty_detail.m_status_list[i] == 1) ? true : false;
			SetBountyDetailRewardList(m_ui_container[item_trans]["reward_info_root"].transform, m_bounty_detail.m_reward_list[i], is_finish);
			// Shrinking item_bg before measuring keeps its old height out of the bounds, so the
			// final background height follows the row's other content.
			m_ui_container[item_trans]["item_bg"].tex_size = new Vector2(640f, 10f);
			//圖片調整
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(item_trans);
			m_ui_container[item_trans]["item_bg"].tex_size = new Vector2(640f, bounds.size.y);

			// Each later row is placed 10 units below the one before; the first row's local y
			// becomes minus half its measured height, so a row 200 high goes to y -100.
			if(i>0) {
				UiUtil.SetWidgetUpDown(tran_list[i-1], tran_list[i], 10f, true);	
			}
			else {
				Vector3 lp = m_ui_container[item_trans].transform.localPosition;
				m_ui_container[item_trans].transform.localPosition = new Vector3(lp.x, -bounds.size.y / 2, lp.z);
			}
		}

		// Each call places the lower widget relative to the already placed upper one, so this
		// chain runs top to bottom before the rewards list is put under the finished info root.
		UiUtil.SetWidgetUpDown(m_ui_container["bounty_detail_info_root"]["bounty_title_info_root"].transform, m_ui_container["bounty_detail_info_root"]["bounty_detail_progress_root"].transform, 10f, true);
		UiUtil.SetWidgetUpDown(m_ui_container["bounty_detail_info_root"]["bounty_detail_progress_root"].transform, m_ui_container["bounty_detail_info_root"]["goals_info_root"].transform, 10f, true);
		UiUtil.SetWidgetUpDown(m_ui_container["bounty_detail_info_root"].transform, m_ui_container["goal_rewards_list_root"].transform, 10f, true);

		// Defaults to true when the table has no re_pos entry.
		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
		m_bounty_detail_scroll_view.UpdateView(re_pos, false, true);

		InvokeRepeating("UpdateBountyDetailPage", 1.0f, 1.0f);
	}

	void SetBountyDetailRewardList(Transform reward_root, List<Reward> reward_list, bool is_finish) {
		// A new ObjInstantian is made for every row on every fill, rooted at that row's
		// reward_info_root.
		ObjInstantian reward_instant = new ObjInstantian();
		reward_instant.Init(reward_root, 102f, 0f, 1);

		List<Transform> tran_list = new List<Transform>();
		reward_instant.Instantiate(reward_list.Count, ref tran_list, true); 
		// Loops over reward_list.Count and indexes tran_list, relying on Instantiate having
		// produced that many transforms.
		for (int i = 0; i < reward_list.Count; ++i) {
			Transform item_trans = tran_list[i];
			Reward reward = reward_list[i];

			// Type 1 takes a REWARD_BIG table icon keyed by the type; other types use the reward's
			// own big icon name.
			if(reward.m_type == 1) {
				m_ui_container[item_trans]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.REWARD_BIG,reward.m_type);
			}
			else {
				m_ui_container[item_trans]["icon"].icon = reward.m_big_icon_name;
			}
			m_ui_container[item_trans]["name_desc"].text = DocmData.GetEscLabel(107, Util.LongValueToCommaString(reward.m_num));
			// Every reward in a row shares that row's finish state, which is true only when
			// m_status_list holds 1.
			m_ui_container[item_trans]["finish_status"].active = is_finish;
			m_ui_container[item_trans]["unfinish_status"].active = !is_finish;
		} 
	}

	/// <summary>
	/// Unlike the main page timer, it updates no text; it only watches for hiding, a bad end time
	/// and expiry.
	/// </summary>
	void UpdateBountyDetailPage() {
		if(m_ui_container["bounty_detail_page"].active == false) {
			this.CancelInvoke("UpdateBountyDetailPage");
			return;
		}

		if(m_bounty_detail.m_end_time <= 0) {
			this.CancelInvoke("UpdateBountyDetailPage");
			Debug.LogError("the bounty end time <= 0");
			return;
		}
		long remain_time = m_bounty_detail.m_end_time - TimerManager.GameTime();
		if(remain_time <= 0) {
			this.CancelInvoke("UpdateBountyDetailPage");
			// After stopping, asks the Bounty plugin, with an empty table, to rebuild the detail
			// page.
			MsgManager.Broadcast(MsgHelper.Action("Bounty", "action_bounty_detail_page"), new Hashtable());
			return;
		}
	}

	public void view_bounty_detail_page_back_btn(Hashtable hash_param) {

	}

	void SetRewardsTitleItem(Transform trans, int index) {
		m_ui_container[trans]["name_desc"].text = "name_desc";	
	}

	/// <summary>
	/// Chooses the data type by row name: rewards_title_item rows read a GoalStarBrief and
	/// rewards_list_item rows a BountyReward at the same index of m_bounty_goal_data; rows with
	/// other names are left untouched.
	/// </summary>
	void SetRewardsListItem(Transform trans, int index) {
		if(trans.name == "rewards_title_item") {
			GoalStarBrief param = (GoalStarBrief)m_bounty_goal_data[index];
			m_ui_container[trans]["name_desc"].text = DocmData.GetEscLabel(56007, param.m_id.ToString() + "&" + Util.LongValueToCommaString(param.m_num) );
			// Runs after the name text is set, so the star sprite is placed 10 units to the right
			// of the new text.
			UiUtil.SetWidgetLeftRight(m_ui_container[trans]["name_desc"].transform, m_ui_container[trans]["star_sp"].transform, 10f, true);
		}
		else if(trans.name == "rewards_list_item") {
			BountyReward param = (BountyReward)m_bounty_goal_data[index];	
			m_ui_container[trans]["icon"].icon = param.m_reward.m_big_icon_name;
			m_ui_container[trans]["name_desc"].text = DocmData.GetEscLabel(110, param.m_reward.m_name + "&" + Util.LongValueToCommaString(param.m_reward.m_num));
			// Status 1 means finished; any other value shows the unfinished state.
			bool is_finish_status = (param.m_status == 1) ? true : false;
			m_ui_container[trans]["finish_status"].active = is_finish_status;
			m_ui_container[trans]["unfinish_status"].active = !is_finish_status;
		}
	}
}
