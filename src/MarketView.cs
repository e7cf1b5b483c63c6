/*
 * Runs a market window with two tabs: a trade tab listing ambassador entries and a visit tab
 * listing visits. view_init wires the tab groups and both list panels. view_open and
 * view_refresh_window set the count badges and broadcast a tab action picked from "status".
 * view_trade_tab_btn and view_visit_tab_btn receive the data in hash_param, store it in
 * m_ambass_event_brief or m_visit_brief_list, fill the lists and start once-per-second countdowns.
 * A countdown that passes zero broadcasts action_refresh_window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarketView : BuildingBaseView
{
	/// <summary>
	/// Optional tween on the root; when it is missing, view_close hides the root directly instead
	/// of playing backwards.
	/// </summary>
	private UIPlayTween play_tween;
	/// <summary>
	/// Marks which of the two top buttons, trade or visit, is selected.
	/// </summary>
	private ButtonGroup m_trade_btn_group = new ButtonGroup();
	private TabGroup m_trade_foot_tab_group = new TabGroup();
	private TabGroup m_have_trade_tab_group = new TabGroup();
	private TabGroup m_have_visit_tab_group = new TabGroup();
	private TabGroup m_trade_content_tab_group = new TabGroup();
	private TabGroup m_have_ambassado_tab_group = new TabGroup();
	private TabGroup m_ambassado_going_tab_group = new TabGroup();
	private TabGroup m_have_visitor_tab_group = new TabGroup();
	/// <summary>
	/// Builds one transform per ambassador entry into m_ambass_brief_list_panel_trans_list, so list
	/// index i matches m_ambassado_list index i.
	/// </summary>
	private InstantianObjList m_ambass_brief_list_panel_inst = new InstantianObjList();
	private List<Transform> m_ambass_brief_list_panel_trans_list = new List<Transform>();
	/// <summary>
	/// Last brief received by the trade tab; SetAmbassListItem and both ambassador tickers read it,
	/// so they must not run before view_trade_tab_btn sets it.
	/// </summary>
	private AmbassadoEventBrief m_ambass_event_brief;
	/// <summary>
	/// Dynamic scroll list: only rows that currently exist have transforms, and each is filled
	/// through the SetVisitListItem callback by data index.
	/// </summary>
	private DynamicScrollObjList m_visit_brief_list_panel_inst = new DynamicScrollObjList();
	private List<Transform> m_visit_brief_list_panel_trans_list = new List<Transform>();
	private List<VisitBrief> m_visit_brief_list = new List<VisitBrief>();

	public override void view_init(Hashtable map)
	{
		base.view_init(map);
		m_ui_container.Prepare("trade_btn_group", "have_trade_tab_group", "have_visit_tab_group", "have_ambassado_tab_group", "have_ambassado_tab_status", "have_not_ambassado_tab_status", "ambassado_going_tab_status", "ambassado_start_tab_status");
		play_tween = m_trans.GetComponent<UIPlayTween>();
		m_trade_btn_group.AddButtonInGroup(m_ui_container["trade_tab_btn"].transform);
		m_trade_btn_group.AddButtonInGroup(m_ui_container["visit_tab_btn"].transform);
		m_have_trade_tab_group.AddTab(m_ui_container["have_trade_status"].transform);
		m_have_trade_tab_group.AddTab(m_ui_container["not_have_trade_status"].transform);
		m_have_visit_tab_group.AddTab(m_ui_container["have_visit_status"].transform);
		m_have_visit_tab_group.AddTab(m_ui_container["not_have_visit_status"].transform);
		m_trade_content_tab_group.AddTab(m_ui_container["ambassado_tab_status"].transform);
		m_trade_content_tab_group.AddTab(m_ui_container["visit_tab_status"].transform);
		m_have_ambassado_tab_group.AddTab(m_ui_container["have_ambassado_tab_status"].transform);
		m_have_ambassado_tab_group.AddTab(m_ui_container["have_not_ambassado_tab_status"].transform);
		m_ambassado_going_tab_group.AddTab(m_ui_container["ambassado_going_tab_status"].transform);
		m_ambassado_going_tab_group.AddTab(m_ui_container["ambassado_start_tab_status"].transform);
		m_have_visitor_tab_group.AddTab(m_ui_container["have_visitor_tab_status"].transform);
		m_have_visitor_tab_group.AddTab(m_ui_container["have_not_visitor_tab_status"].transform);
		// Three footers: ambassador, visit, and the closed footer used when the ambassador feature
		// is unavailable or on another kingdom's server.
		m_trade_foot_tab_group.AddTab(m_ui_container["ambassado_foot_status"].transform);
		m_trade_foot_tab_group.AddTab(m_ui_container["visit_foot_status"].transform);
		m_trade_foot_tab_group.AddTab(m_ui_container["ambassado_close_foot_status"].transform);
		// No prefab or callback is given here; view_trade_tab_btn instantiates the rows and fills
		// them itself with SetAmbassListItem.
		m_ambass_brief_list_panel_inst.Init(m_ui_container["ambassado_list_panel"].transform, m_ui_container["ambassado_list_root"].transform, (GameObject)null, 0f, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
		// SetVisitListItem is the fill callback, called for each row the panel creates.
		m_visit_brief_list_panel_inst.Init(m_ui_container["visit_list_panel"].transform, m_ui_container["visit_list_root"].transform, SetVisitListItem, DynamicScrollObjList.ScrollDirection.Vertical, null, null, null, 0, 50);
	}

	public override IEnumerator view_open(Hashtable map)
	{
		UiUtil.SetClickable(base.transform);
		Util.SetActive(m_trans, true);
		if (play_tween != null)
		{
			play_tween.Play(forward: true);
		}
		// Requests the building info before the tab state is chosen.
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), new Hashtable());
		// The map must hold boxed ints under "status", "trade_num" and "visit_num"; a missing key
		// unboxes null and throws.
		int iStatus = (int)map["status"];
		int num = (int)map["trade_num"];
		int num2 = (int)map["visit_num"];
		// A positive count shows the number, e.g. trade_num 3 shows "3"; zero or less shows the
		// empty state.
		if (num > 0)
		{
			m_have_trade_tab_group.SetTab(m_ui_container["have_trade_status"].transform);
			m_ui_container["have_trade_status"]["have_trade_num_label"].text = num.ToString();
		}
		else
		{
			m_have_trade_tab_group.SetTab(m_ui_container["not_have_trade_status"].transform);
		}
		if (num2 > 0)
		{
			m_have_visit_tab_group.SetTab(m_ui_container["have_visit_status"].transform);
			m_ui_container["have_visit_status"]["have_visit_num_label"].text = num2.ToString();
		}
		else
		{
			m_have_visit_tab_group.SetTab(m_ui_container["not_have_visit_status"].transform);
		}
		// Status 0 and 1 both open the trade tab, and 2 opens the visit tab; any other value
		// leaves the tab as it is.
		switch (iStatus)
		{
		case 0:
		case 1:
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_trade_tab_btn"), new Hashtable());
			break;
		case 2:
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_visit_tab_btn"), new Hashtable());
			break;
		}
		yield return false;
	}

	/// <summary>
	/// Same badge and tab logic as view_open, without the tween, plus a forwarded "re_pos" flag.
	/// </summary>
	private void view_refresh_window(Hashtable map)
	{
		int num = (int)map["status"];
		int num2 = (int)map["trade_num"];
		int num3 = (int)map["visit_num"];
		if (num2 > 0)
		{
			m_have_trade_tab_group.SetTab(m_ui_container["have_trade_status"].transform);
			m_ui_container["have_trade_status"]["have_trade_num_label"].text = num2.ToString();
		}
		else
		{
			m_have_trade_tab_group.SetTab(m_ui_container["not_have_trade_status"].transform);
		}
		if (num3 > 0)
		{
			m_have_visit_tab_group.SetTab(m_ui_container["have_visit_status"].transform);
			m_ui_container["have_visit_status"]["have_visit_num_label"].text = num3.ToString();
		}
		else
		{
			m_have_visit_tab_group.SetTab(m_ui_container["not_have_visit_status"].transform);
		}
		// Defaults to true when the caller omits "re_pos"; view_data_refresh_window passes false
		// so the list keeps its scroll position.
		bool flag = true;
		if (map.Contains("re_pos"))
		{
			flag = (bool)map["re_pos"];
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add("re_pos", flag);
		switch (num)
		{
		case 0:
		case 1:
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_trade_tab_btn"), hashtable);
			break;
		case 2:
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_visit_tab_btn"), hashtable);
			break;
		}
	}

	public override IEnumerator view_close(Hashtable map)
	{
		BoxCollider boxCollider = UiUtil.SetClickable(base.transform, bClickable: false);
		if (boxCollider != null)
		{
			boxCollider.enabled = true;
		}
		if (play_tween != null)
		{
			play_tween.Play(forward: false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		yield return false;
	}

	private void view_trade_tab_btn(Hashtable hash_param)
	{
		// InvokeRepeating stacks another schedule on each call, so the old ticker is cancelled
		// before this handler can start a new one.
		CancelInvoke("UpdateAmbassBriefListPage");
		// hash_param must hold "re_pos" and "ambass_event_brief".
		bool flag = (bool)hash_param["re_pos"];
		m_ambass_event_brief = (AmbassadoEventBrief)hash_param["ambass_event_brief"];
		List<AmbassadoBrief> ambassado_list = m_ambass_event_brief.m_ambassado_list;
		m_trade_btn_group.ClickOnObject(m_ui_container["trade_tab_btn"].transform);
		m_trade_content_tab_group.SetTab(m_ui_container["ambassado_tab_status"].transform);
		m_ui_container["help_info_content_root"].active = true;
		m_ui_container["help_info_content_root"].text = UiUtil.InsertColorForString(0, DocmData.GetEscLabel(25021, m_ambass_event_brief.m_can_start_num.ToString()));
		// When KindomId differs from GetServerId, the list is hidden and label 64005 is shown,
		// even if entries exist.
		if (UserData.KindomId != UserData.GetServerId())
		{
			m_have_ambassado_tab_group.SetTab(m_ui_container["have_not_ambassado_tab_status"].transform);
			m_ui_container["have_not_ambassado_tab_status"].text = DocmData.GetLabel(64005);
		}
		else if (ambassado_list != null && ambassado_list.Count > 0)
		{
			m_have_ambassado_tab_group.SetTab(m_ui_container["have_ambassado_tab_status"].transform);
			// Creates as many rows as there are entries into the shared transform list, passing
			// the re_pos flag on; each row is then filled by index.
			m_ambass_brief_list_panel_inst.GopInstantiate(ambassado_list.Count, ref m_ambass_brief_list_panel_trans_list, flag, false);
			for (int i = 0; i < ambassado_list.Count; i++)
			{
				SetAmbassListItem(m_ambass_brief_list_panel_trans_list[i], i);
			}
			// The ticker only runs when rows exist, and its first tick comes one second later.
			InvokeRepeating("UpdateAmbassBriefListPage", 1f, 1f);
		}
		else
		{
			m_have_ambassado_tab_group.SetTab(m_ui_container["have_not_ambassado_tab_status"].transform);
			m_ui_container["have_not_ambassado_tab_status"].text = DocmData.GetLabel(25012);
		}
		// Cancelled first so that only the open-footer branch below restarts it.
		CancelInvoke("UpdateAmbassRefreshTime");
		PlayerDetail selfPlayerDetail = PlayerModel.GetSelfPlayerDetail();
		// The closed footer is used when the simultaneous maximum is 0 or requirement 0 is not
		// met; the label then depends on whether function 0 is open at all.
		if (MarketplaceModel.GetMaxAmbassadoNumMeanwhile() == 0 || !FuncOpenModel.IsRequireMeeted(0))
		{
			m_ui_container["help_info_content_root"].active = false;
			if (!FuncOpenModel.HasFuncOpen(0))
			{
				m_ui_container["have_not_ambassado_tab_status"].text = DocmData.GetLabel(25025);
			}
			else
			{
				m_ui_container["have_not_ambassado_tab_status"].text = DocmData.GetLabel(25028);
			}
			m_trade_foot_tab_group.SetTab(m_ui_container["ambassado_close_foot_status"].transform);
		}
		else if (UserData.KindomId != UserData.GetServerId())
		{
			// On another kingdom's server this also forces the trade badge to its empty state,
			// overriding what view_open or view_refresh_window set.
			m_have_trade_tab_group.SetTab(m_ui_container["not_have_trade_status"].transform);
			m_ui_container["help_info_content_root"].active = false;
			m_ui_container["have_not_ambassado_tab_status"].text = DocmData.GetLabel(64005);
			m_trade_foot_tab_group.SetTab(m_ui_container["ambassado_close_foot_status"].transform);
		}
		else
		{
			m_trade_foot_tab_group.SetTab(m_ui_container["ambassado_foot_status"].transform);
			InvokeRepeating("UpdateAmbassRefreshTime", 1f, 1f);
		}
		// Set right away so the label is filled during the first second, before
		// UpdateAmbassRefreshTime ticks.
		m_ui_container["auto_refresh_lb"].text = Util.SecToHMS((int)(m_ambass_event_brief.m_trade_refresh_time - TimerManager.GameTime()));
	}

	/// <summary>
	/// Entries with m_ambassado_status &gt; 0 show the in-progress panel, driven by the trade
	/// action detail; other entries show the start panel.
	/// </summary>
	private void SetAmbassListItem(Transform trans, int index)
	{
		List<AmbassadoBrief> ambassado_list = m_ambass_event_brief.m_ambassado_list;
		AmbassadoBrief ambassadoBrief = ambassado_list[index];
		m_ui_container[trans]["icon"].icon = ambassadoBrief.m_icon_name;
		m_ui_container[trans]["trade_title_name_desc"].text = DocmData.GetEscLabel(25027, ambassadoBrief.m_title);
		if (ambassadoBrief.m_ambassado_status > 0)
		{
			m_ui_container[trans]["ambassado_start_tab_status"].active = false;
			m_ui_container[trans]["ambassado_going_tab_status"]["reward_num_desc"].text = ambassadoBrief.m_reward_crystal_num.ToString();
			ActionDetail tradeActionDetail = ActionModel.GetTradeActionDetail(ambassadoBrief.m_idx, 0);
			m_ui_container[trans]["ambassado_going_tab_status"]["target_position_lb"].text = DocmData.GetEscLabel(86, string.Concat(tradeActionDetail.m_svr_id, "&", tradeActionDetail.m_target_crood.m_x, "&", tradeActionDetail.m_target_crood.m_y));
			// Remaining seconds are the action's end time minus the current game time.
			int num = (int)(tradeActionDetail.m_time_end - TimerManager.GameTime());
			switch (tradeActionDetail.m_action_status)
			{
			case 0:
				m_ui_container[trans]["ambassado_going_tab_status"]["ambassado_left_time"].text = DocmData.GetEscLabel(25024, Util.SecToHMS(num));
				break;
			case 12:
				m_ui_container[trans]["ambassado_going_tab_status"]["ambassado_left_time"].text = DocmData.GetEscLabel(25023, Util.SecToHMS(num));
				break;
			case 2:
				m_ui_container[trans]["ambassado_going_tab_status"]["ambassado_left_time"].text = DocmData.GetEscLabel(25022, Util.SecToHMS(num));
				break;
			}
			// Progress is 1 minus remaining over total, e.g. m_time_cost 600 and 150 s left gives
			// 0.75.
			m_ui_container[trans]["ambassado_going_tab_status"]["ambassado_left_time"].sliderValue = 1f - (float)num / (float)tradeActionDetail.m_time_cost;
		}
		else
		{
			m_ui_container[trans]["ambassado_going_tab_status"].active = false;
			m_ui_container[trans]["ambassado_start_tab_status"]["reward_num_desc"].text = ambassadoBrief.m_reward_crystal_num.ToString();
			m_ui_container[trans]["ambassado_start_tab_status"]["total_time_desc"].text = Util.SecToHMS((int)ambassadoBrief.m_spent_time);
			// With no starts left, the disabled button replaces the start button.
			if (m_ambass_event_brief.m_can_start_num <= 0)
			{
				m_ui_container[trans]["ambassado_start_tab_status"]["start_ambassado_btn"].active = false;
				m_ui_container[trans]["ambassado_start_tab_status"]["un_start_ambassado_btn"].active = true;
			}
			else
			{
				m_ui_container[trans]["ambassado_start_tab_status"]["start_ambassado_btn"].active = true;
				m_ui_container[trans]["ambassado_start_tab_status"]["un_start_ambassado_btn"].active = false;
			}
		}
		// Writes the entry's m_idx into the transform name through Util.AddParam.
		trans.name = Util.AddParam(ambassadoBrief.m_idx) + trans.name;
	}

	private void UpdateAmbassBriefListPage()
	{
		// Stops itself once the ambassador tab or the trade tab group is hidden.
		if (!m_ui_container["ambassado_tab_status"].active || !m_ui_container["trade_tab_group"].active)
		{
			CancelInvoke("UpdateAmbassBriefListPage");
			return;
		}
		List<AmbassadoBrief> list = new List<AmbassadoBrief>();
		list = m_ambass_event_brief.m_ambassado_list;
		for (int i = 0; i < list.Count; i++)
		{
			AmbassadoBrief ambassadoBrief = list[i];
			// Relies on row i in the transform list matching entry i, as built in
			// view_trade_tab_btn.
			UITransform uITransform = m_ui_container[m_ambass_brief_list_panel_trans_list[i]];
			if (ambassadoBrief.m_ambassado_status > 0)
			{
				ActionDetail tradeActionDetail = ActionModel.GetTradeActionDetail(ambassadoBrief.m_idx, 0);
				int num = (int)(tradeActionDetail.m_time_end - TimerManager.GameTime());
				if (num >= 0)
				{
					// Plain time is written first; action statuses 0, 12 and 2 then overwrite it
					// with their labels, and any other status keeps the plain time.
					uITransform["ambassado_going_tab_status"]["ambassado_left_time"].text = Util.SecToHMS(num);
					switch (tradeActionDetail.m_action_status)
					{
					case 0:
						uITransform["ambassado_going_tab_status"]["ambassado_left_time"].text = DocmData.GetEscLabel(25024, Util.SecToHMS(num));
						break;
					case 12:
						uITransform["ambassado_going_tab_status"]["ambassado_left_time"].text = DocmData.GetEscLabel(25023, Util.SecToHMS(num));
						break;
					case 2:
						uITransform["ambassado_going_tab_status"]["ambassado_left_time"].text = DocmData.GetEscLabel(25022, Util.SecToHMS(num));
						break;
					}
					uITransform["ambassado_going_tab_status"]["ambassado_left_time"].sliderValue = 1f - (float)num / (float)tradeActionDetail.m_time_cost;
					continue;
				}
				// Once any in-progress entry's time runs out, the ticker stops and a refresh with
				// status 0 (the trade tab value) is requested, ending this pass.
				CancelInvoke("UpdateAmbassBriefListPage");
				Hashtable hashtable = new Hashtable();
				hashtable.Add("status", 0);
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), hashtable);
				return;
			}
		}
	}

	private void UpdateAmbassRefreshTime()
	{
		if (!m_ui_container["ambassado_tab_status"].active || !m_ui_container["trade_tab_group"].active)
		{
			CancelInvoke("UpdateAmbassBriefListPage");
			return;
		}
		long num = 0L;
		// Seconds until the automatic refresh, e.g. refresh at 1000 and game time 940 gives 60.
		num = m_ambass_event_brief.m_trade_refresh_time - TimerManager.GameTime();
		if (num >= 0)
		{
			m_ui_container["auto_refresh_lb"].text = Util.SecToHMS((int)(m_ambass_event_brief.m_trade_refresh_time - TimerManager.GameTime()));
			return;
		}
		// When the time has passed, the ticker stops and asks for a trade-tab refresh.
		CancelInvoke("UpdateAmbassRefreshTime");
		Hashtable hashtable = new Hashtable();
		hashtable.Add("status", 0);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), hashtable);
	}

	private void view_visit_tab_btn(Hashtable hash_param)
	{
		CancelInvoke("UpdateVisitBriefListPage");
		// hash_param must hold "re_pos" and a non-null "visit_brief_list".
		bool bResetLayerPosition = (bool)hash_param["re_pos"];
		m_visit_brief_list = (List<VisitBrief>)hash_param["visit_brief_list"];
		m_trade_btn_group.ClickOnObject(m_ui_container["visit_tab_btn"].transform);
		m_trade_content_tab_group.SetTab(m_ui_container["visit_tab_status"].transform);
		m_ui_container["help_info_content_root"].active = true;
		m_ui_container["help_info_content_root"].text = UiUtil.InsertColorForString(0, DocmData.GetLabel(25015));
		if (m_visit_brief_list.Count > 0)
		{
			m_have_visitor_tab_group.SetTab(m_ui_container["have_visitor_tab_status"].transform);
			// Sets the row count only; the panel builds rows through SetVisitListItem.
			m_visit_brief_list_panel_inst.SetLayerMaxIdx(m_visit_brief_list.Count, bResetLayerPosition, false, null);
			InvokeRepeating("UpdateVisitBriefListPage", 1f, 1f);
		}
		else
		{
			m_have_visitor_tab_group.SetTab(m_ui_container["have_not_visitor_tab_status"].transform);
		}
		// The visit footer is shown whether or not any visits exist.
		m_trade_foot_tab_group.SetTab(m_ui_container["visit_foot_status"].transform);
	}

	private void SetVisitListItem(Transform trans, int index)
	{
		VisitBrief visitBrief = m_visit_brief_list[index];
		m_ui_container[trans]["icon"].icon = visitBrief.m_icon_name;
		// Distance is rounded up before comma formatting, e.g. 1234.2 becomes 1235.
		m_ui_container[trans]["visit_title_name_desc"].text = DocmData.GetEscLabel(25026, visitBrief.m_title + "&" + Util.LongValueToCommaString(Mathf.CeilToInt(visitBrief.m_distance)));
		m_ui_container[trans]["reward_root"]["reward_num_desc"].text = visitBrief.m_reward_crystal_num.ToString();
		int num = (int)(visitBrief.m_end_time - TimerManager.GameTime());
		m_ui_container[trans]["visit_left_time"].text = Util.SecToHMS(num);
		m_ui_container[trans]["visit_left_time"].sliderValue = 1f - (float)num / (float)visitBrief.m_total_time;
		// Index is written as the second name parameter; UpdateVisitBriefListPage reads
		// paramList[1] to find the row's data entry.
		trans.name = Util.AddParam(visitBrief.m_action_id) + Util.AddParam(index) + trans.name;
	}

	private void UpdateVisitBriefListPage()
	{
		if (!m_ui_container["visit_tab_status"].active || !m_ui_container["trade_tab_group"].active)
		{
			CancelInvoke("UpdateVisitBriefListPage");
			return;
		}
		// Re-read on each tick because the dynamic panel creates and reuses rows as it scrolls.
		m_visit_brief_list_panel_trans_list = m_visit_brief_list_panel_inst.GetTransfromList();
		for (int i = 0; i < m_visit_brief_list_panel_trans_list.Count; i++)
		{
			UITransform uITransform = m_ui_container[m_visit_brief_list_panel_trans_list[i]];
			List<string> paramList = Util.GetParamList(uITransform.transform.name);
			int result = -1;
			// Gets the data index from the row name written by SetVisitListItem.
			int.TryParse(paramList[1], out result);
			if (result != -1)
			{
				VisitBrief visitBrief = m_visit_brief_list[result];
				long num = 0L;
				int num2 = (int)(visitBrief.m_end_time - TimerManager.GameTime());
				if (num2 >= 0)
				{
					uITransform["visit_left_time"].text = Util.SecToHMS(num2);
					uITransform["visit_left_time"].sliderValue = 1f - (float)num2 / (float)visitBrief.m_total_time;
				}
				else
				{
					// An expired visit stops the ticker and requests a refresh with status 2, the
					// visit tab value.
					CancelInvoke("UpdateVisitBriefListPage");
					Hashtable hashtable = new Hashtable();
					hashtable.Add("status", 2);
					MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), hashtable);
				}
			}
		}
	}

	/// <summary>
	/// Reloads whichever tab is showing with re_pos false so the scroll position is kept; nothing
	/// happens while the trade tab group is hidden.
	/// </summary>
	private void view_data_refresh_window()
	{
		if (m_ui_container["trade_tab_group"].active)
		{
			if (m_ui_container["visit_tab_status"].active)
			{
				Hashtable hashtable = new Hashtable();
				hashtable.Add("status", 2);
				hashtable.Add("re_pos", false);
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), hashtable);
			}
			else if (m_ui_container["ambassado_tab_status"].active)
			{
				Hashtable hashtable2 = new Hashtable();
				hashtable2.Add("status", 0);
				hashtable2.Add("re_pos", false);
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), hashtable2);
			}
		}
	}
}
