/*
 * Renders the forge main page: a vertical scroll view of six category entries and, while a job
 * runs, a forging panel with an icon, a countdown, a progress bar and one of three status buttons.
 * Opening the view and view_forge_main_page both go through SetForgeMainPage, which reads
 * is_forging and forging_action from the table the controller fills. While forging, a one-second
 * repeating timer refreshes the progress bar. The timer stops itself when the page is hidden or
 * the countdown reaches zero; at zero it also broadcasts the Forge controller's
 * action_forge_main_page so the state is reloaded and drawn again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ForgeView : BuildingBaseView {
	/// <summary>
	/// These widget names are handed to Prepare in view_init before any lookup by name.
	/// </summary>
	private static readonly string[] needAddWidgetObj = { "forge_main_page",
														  "progress_bar",
														  "forging_equip_info_root"};

	private TabGroup m_forge_tab_group = new TabGroup();
	private CameraView m_forge_base_info_scroll_view = new CameraView();

	/// <summary>
	/// Layout positions captured in view_init. The forging-panel offsets are applied relative to
	/// these stored values, so repeated renders do not pile up shifts.
	/// </summary>
	private Vector3 m_forge_base_info_def_pos = new Vector3(0, 0, 0);
	private Vector3 m_forge_base_info_right_def_pos = new Vector3(0, 0, 0);

	private UIPlayTween m_play_tween;

	private bool m_is_forging = false;
	/// <summary>
	/// The job passed in by the controller. The timer reads its end time every second.
	/// </summary>
	private ActionDetail m_forging_action = default(ActionDetail);    // 制造动作详情

	public ForgeView()
	{
	}

	#region 渲染

	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);

		// Must run before the indexer lookups below, since they depend on the prepared widgets.
		m_ui_container.Prepare(needAddWidgetObj);
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

		m_forge_tab_group.AddTab(m_ui_container["forge_main_page"].transform);
		m_forge_base_info_scroll_view.Init(m_ui_container["forge_base_info_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_forge_base_info_def_pos = m_ui_container["forge_base_info_scroll_view"].transform.localPosition;
		// Stored after setup so SetForgeBaseInfoScrollView can restore both positions when nothing
		// is forging.
		m_forge_base_info_right_def_pos = m_ui_container["forge_base_info_scroll_view"]["bottom_right"].transform.localPosition;
	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);

		// page_state is fixed at 0, so opening always shows the main page.
		int page_state = 0;
		switch (page_state) {
		case 0:	//MAIN STATE
			SetForgeMainPage(hash_param);
			break;
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		// Clicks are turned off for the panel while it closes, but the returned box collider is
		// re-enabled. Without a tween, the panel is hidden at once.
		BoxCollider max_box_collider = UiUtil.SetClickable(base.transform, false);
		if (null != max_box_collider) max_box_collider.enabled = true;
		if (null != m_play_tween)	m_play_tween.Play(false);
		else	m_ui_container[m_trans].active = false;
		yield break;
	}

	// 锻造区主页显示逻辑
	public void view_forge_main_page(Hashtable hash_param)
	{
		SetForgeMainPage(hash_param);
	}

	void SetForgeMainPage(Hashtable hash_param)
	{
		// Stops any running timer first. SetForgeBaseInfoScrollView restarts it only while a job
		// is forging, so timers never stack across renders.
		CancelInvoke("UpdateForgeMainPage");
		m_forge_tab_group.SetTab("forge_main_page");
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), new Hashtable());
		SetForgeBaseInfoScrollView(hash_param);
		// Resets the scroll position after the content has been filled in.
		m_forge_base_info_scroll_view.UpdateView(true, false, true);	// reset
		m_ui_container["footer"]["main_page_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, 7);
	}

	void UpdateForgeMainPage()
	{
		// 如果不在当前页面或者信息页面，则返回
		if (false == m_ui_container["forge_main_page"].active || 
		    false == m_ui_container["forging_equip_info_root"].active) {
			// The timer ends itself when either the page or the forging panel is hidden.
			CancelInvoke("UpdateForgeMainPage");
			return;
		}

        if (m_is_forging) {
			long cost = m_forging_action.m_time_end - TimerManager.GameTime();
			// With no seconds remaining, the job is treated as finished: the timer stops and the
			// controller re-queries actions, so the page is rebuilt from current data.
			if (cost <= 0) {
				CancelInvoke("UpdateForgeMainPage");
				MsgManager.Broadcast(MsgHelper.Action("Forge", "action_forge_main_page"), new Hashtable());
				return;
			}

            SetForgingProgressBar();
        }
	}

	public void view_back_btn(Hashtable hash_param)
	{
	}

	private void SetForgeBaseInfoScrollView(Hashtable hash_param)
	{
		// soul eqiup
		m_ui_container["forge_main_page"]["soul_equip_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 82);
		// common eqiup
		m_ui_container["forge_main_page"]["common_equip_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 83);
		// mix materials
		m_ui_container["forge_main_page"]["compose_matter_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 84);
		// eqiup package
		m_ui_container["forge_main_page"]["equip_package_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 85);
		// soul matirials
		m_ui_container["forge_main_page"]["soul_parts_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 86);
		// crystal material
		m_ui_container["forge_main_page"]["crystal_material_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 87);

		// The cast needs the key to be present; both controller paths add it before rendering.
		m_is_forging = (bool)hash_param["is_forging"];
		if (m_is_forging) {
			m_ui_container["forge_main_page"]["forging_equip_info_root"].active = true;
			// The panel's height, for example 120, moves the scroll view down by 120 from its
			// default and its bottom_right child up by 120. The list then starts below the panel
			// while the child's net position stays where it was.
			int forging_info_root_height = (int)NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["forge_main_page"]["forging_equip_info_root"].transform).size.y;
			m_ui_container["forge_base_info_scroll_view"].transform.localPosition = m_forge_base_info_def_pos + new Vector3(0, -forging_info_root_height, 0);
			m_ui_container["forge_base_info_scroll_view"]["bottom_right"].transform.localPosition = m_forge_base_info_right_def_pos + new Vector3(0, forging_info_root_height, 0);
			m_forging_action = (ActionDetail)hash_param["forging_action"];
			SetForgingInfoRoot();
			CancelInvoke("UpdateForgeMainPage");
			// The first tick comes after one second, then one every second.
			InvokeRepeating("UpdateForgeMainPage", 1f, 1f);
		}
		else {
			m_ui_container["forge_base_info_scroll_view"].transform.localPosition = m_forge_base_info_def_pos;
			m_ui_container["forge_base_info_scroll_view"]["bottom_right"].transform.localPosition = m_forge_base_info_right_def_pos;
			m_ui_container["forge_main_page"]["forging_equip_info_root"].active = false;
		}
	}

	private void SetForgingInfoRoot()
	{
		// m_param must hold an ActionParamEquip; the icon comes from the equipment looked up by
		// its game id.
		ActionParamEquip ape = (ActionParamEquip)m_forging_action.m_param;
		GameEquipment ge = EquipmentModel.GetGameEquipment(ape.m_game_id);
		m_ui_container["forge_main_page"]["forging_equip_info_root"]["icon"].icon = ge.m_baisc.m_icon_name;
		SetForgingProgressBar();
	}

	private void SetForgingProgressBar()
	{
		// 倒计时
		long forging_cost = m_forging_action.m_time_end - TimerManager.GameTime();
		// Clamped at zero so that an overdue job shows a full bar and a zero countdown.
		if (forging_cost < 0) {
			forging_cost = 0;
		}

		// 倒计时状态
		int free_speed_up = GameData.GetFreeInstantTime();
		// If the remaining time fits within the free instant time, only the free button shows; for
		// example, 300 free seconds against 200 remaining selects free. Otherwise the help button
		// shows when the player has joined an alliance and the job has zero help count and no
		// source alliance. In every other case the speed-up button shows.
		if (free_speed_up >= forging_cost) {
			m_ui_container["forging_equip_info_root"]["speed_up_status"].active = false;
			m_ui_container["forging_equip_info_root"]["free_status"].active = true;
			m_ui_container["forging_equip_info_root"]["help_status"].active = false;

			m_ui_container["forging_equip_info_root"]["forging_progress_bar"]["fg_sp"].sprite = "frame_progress_free";
		}
		else {
			m_ui_container["forging_equip_info_root"]["forging_progress_bar"]["fg_sp"].sprite = "frame_progress_7";
			if (AllianceModel.HasJoin() && m_forging_action.m_total_can_help == 0 && m_forging_action.m_source_alliance_id == 0) {
				m_ui_container["forging_equip_info_root"]["speed_up_status"].active = false;
				m_ui_container["forging_equip_info_root"]["free_status"].active = false;
				m_ui_container["forging_equip_info_root"]["help_status"].active = true;
			}
			else {
				m_ui_container["forging_equip_info_root"]["speed_up_status"].active = true;
				m_ui_container["forging_equip_info_root"]["free_status"].active = false;
				m_ui_container["forging_equip_info_root"]["help_status"].active = false;
			}
		}

		// 	进度条
		m_ui_container["forging_equip_info_root"]["forging_progress_bar"].sliderValue = (float)(m_forging_action.m_time_cost - forging_cost) / (float)(m_forging_action.m_time_cost);
		m_ui_container["forging_equip_info_root"]["forging_progress_bar"].text = Util.SecToDHMS(forging_cost);
	}

	#endregion
}
