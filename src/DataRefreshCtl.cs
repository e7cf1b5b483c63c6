/*
 * Schedules the client's periodic server polls and reacts to server data updates. Init registers
 * message handlers and maps timer types to refresh methods. Each handler works out when its data
 * next changes and calls SetNearestTimer, which keeps one timer per type and only ever moves it
 * earlier. When a timer fires, its Refresh method sends an asynchronous request, and the reply
 * comes back through a handler, closing the loop. Failed requests reach action_request_err and are
 * retried sooner, while StartCheckTimer re-arms any refresh type that has no pending timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DataRefreshCtl
{
	/// <summary>
	/// Largest round-trip time, in the same units as NetParam.m_time_cost, for which a response
	/// timestamp is trusted to correct the game clock.
	/// </summary>
	private static float s_sync_time = 1.5f;
	/// <summary>
	/// Age seen at the previous login update; -1 means none yet, so the first update plays no age
	/// effect.
	/// </summary>
	private static int m_last_age = -1;
	/// <summary>
	/// Last force value sent to Game Center, so the same score is not reported twice.
	/// </summary>
	private static long s_score;
	/// <summary>
	/// Maps a timer type to the refresh method it runs; StartCheckTimer walks it to re-arm any type
	/// whose timer is missing.
	/// </summary>
	private static Dictionary<int, Callback<Hashtable>> m_check_time_table;
	/// <summary>
	/// Alliance id from the previous alliance update; -1 means not read yet.
	/// </summary>
	public static int m_cache_aid = -1;
	/// <summary>
	/// Last total of buff 158, compared on each buff update to decide whether the equipment cache
	/// is stale.
	/// </summary>
	private static int last_quipment_cost;
	/// <summary>
	/// Delay, in game-time units, before a failed request is retried.
	/// </summary>
	public static int m_err_interval = 4;
	/// <summary>
	/// True while an age change is in progress, so the age warning opens once per change rather
	/// than on every login update.
	/// </summary>
	private static bool m_is_changing;
	/// <summary>
	/// KVK event state after the previous refresh; starts false, so the first refresh that finds an
	/// event broadcasts.
	/// </summary>
	private static bool m_last_kvk_status;
	/// <summary>
	/// Failed asynchronous type-16 requests waiting to be resent by RetryRequestGetData.
	/// </summary>
	private static List<NetParam> m_retry_list = new List<NetParam>();

	public static void Init()
	{
		MsgManager.AddListener("system:action_res_header_update", new Callback<Hashtable> (action_res_header_update));
		MsgManager.AddListener("data:action_svr_login_update", new Callback<Hashtable> (action_svr_login_update));
		MsgManager.AddListener("data:action_svr_action_list_update", new Callback<Hashtable> (action_svr_action_list_update));
		MsgManager.AddListener("data:action_svr_map_update", new Callback<Hashtable> (action_svr_map_update));
		MsgManager.AddListener("data:action_svr_list_update", new Callback<Hashtable> (action_svr_list_update));
		MsgManager.AddListener(MsgHelper.Action("system", "action_request_err"), new Callback<Hashtable> (action_request_err));
		MsgManager.AddListener("data:action_op_iap_promote_update", new Callback<Hashtable> (action_iap_promote_update));
		MsgManager.AddListener("data:action_svr_chat_update", new Callback<Hashtable>(action_chat_update));
		MsgManager.AddListener("data:action_svr_event_list_update", new Callback<Hashtable> (action_event_update));
		MsgManager.AddListener("data:action_svr_kvk_event_list_update", new Callback<Hashtable> (action_event_update));
		MsgManager.AddListener("data:svr_chat_change", new Callback<Hashtable> (action_chat_change_update));
		MsgManager.AddListener("data:action_svr_reward_window_update",new Callback<Hashtable>(action_svr_reward_window_update));
		MsgManager.AddListener(MsgHelper.Action("AssetUpdateManager", "action_send_net_log"),new Callback<Hashtable>(action_send_net_log));
		MsgManager.AddListener(MsgHelper.Action("data", "action_op_md5_update"),new Callback<Hashtable>(action_op_md5_update));
		MsgManager.AddListener(MsgHelper.Action("data", "action_svr_player_update"),new Callback<Hashtable>(action_svr_player_update));
		MsgManager.AddListener("data:action_svr_broadcast_update", new Callback<Hashtable>(action_svr_broadcast_update));
		MsgManager.AddListener("data:action_svr_alliance_update", new Callback<Hashtable>(action_mail_update));
		MsgManager.AddListener("data:action_doc_language_update", new Callback<Hashtable>(action_language_update));
        MsgManager.AddListener("data:action_svr_buff_update", new Callback<Hashtable>(action_clear_equipmentModel));
		MsgManager.AddListener ("data:action_svr_kvk_event_list_update", new Callback<Hashtable> (action_kvk_event_refresh));
		{//动态活动
			MsgManager.AddListener(MsgHelper.Action("data", "action_event_update"), new Callback(action_refresh_event));
		}
		// Clears session state so a later login starts fresh; m_last_kvk_status and
		// last_quipment_cost are not reset here.
		m_last_age = -1;
		s_score = 0;
		m_is_changing = false;
		m_cache_aid = -1;
		m_retry_list.Clear();
		// Keys 0, 6, 7, 8 and 10 match the request types handled in action_request_err, so each
		// refresh type has both a regular timer and a retry path.
		m_check_time_table = new Dictionary<int, Callback<Hashtable>>();
		m_check_time_table.Add(7, RefreshIapPromote);
		m_check_time_table.Add(6, RefreshUpdate);
		m_check_time_table.Add(0, RefreshBase);
		m_check_time_table.Add(8, RefreshChat);
		m_check_time_table.Add(10, RefreshEvent);
	}
    private static void action_clear_equipmentModel(Hashtable param)
    {
        // The equipment cache is cleared only when this buff total changes; because the field
        // starts at 0, the first non-zero total also clears it.
        int cost = BuffModel.GetTotalBuff(158);
        if (last_quipment_cost != cost)
        {
            last_quipment_cost = cost;
            EquipmentModel.ClearEquipDic();
        }
    }
	/// <summary>
	/// A watchdog for the refresh loop: any refresh type with no timer is started 33 units from
	/// now, and the watchdog then schedules itself again 10 units later under timer type 1000.
	/// </summary>
	private static void StartCheckTimer(Hashtable param)
	{
		foreach (KeyValuePair<int, Callback<Hashtable>> pair in m_check_time_table) {
			TimerInfo timer = TimerManager.GetTimer (pair.Key);
			if (timer == null) {
				SetNearestTimer (pair.Key, TimerManager.GameTime() + 33, pair.Value, null);
			}
		}
		SetNearestTimer (1000, TimerManager.GameTime() + 10, StartCheckTimer, null);
	}

	/// <summary>
	/// Retries a failed request after m_err_interval seconds under the same timer type, so the
	/// retry can only pull an existing timer earlier. Type 16 retries only asynchronous requests
	/// and keeps each failed NetParam in m_retry_list, so every one of them is resent.
	/// </summary>
	private static void action_request_err(Hashtable map)
	{
		NetParam net_param = (NetParam)map["net_param"];
		if (net_param == null) {
			return;
		}

		switch (net_param.m_request_type)
		{
		case 0:
			SetNearestTimer (0, TimerManager.GameTime() + m_err_interval, RefreshBase, null);
			break;
		case 6:
			SetNearestTimer (6, TimerManager.GameTime() + m_err_interval, RefreshUpdate, null);
			break;
		case 7:
			SetNearestTimer (7, TimerManager.GameTime() + m_err_interval, RefreshIapPromote, null);
			break;
		case 8:
			SetNearestTimer (8, TimerManager.GameTime() + m_err_interval, RefreshChat, null);
			break;
		case 10:
			SetNearestTimer (10, TimerManager.GameTime() + m_err_interval, RefreshEvent, null);
			break;
		case 16:
			if (!net_param.m_sync) {
				if (!m_retry_list.Contains(net_param)) {
					m_retry_list.Add(net_param);
				}
				SetNearestTimer(16, TimerManager.GameTime() + m_err_interval, new Callback<Hashtable>(RetryRequestGetData), map);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// For a successful base request (type 0), runs the login and action-list handlers on the same
	/// map, so that timers are rebuilt from the new data.
	/// </summary>
	private static void action_request_suc(Hashtable map)
	{
		NetParam net_param = (NetParam)map ["net_param"];
		if (net_param == null) {
			return;
		}

		switch (net_param.m_request_type) {
		case 0:
			action_svr_login_update (map);
			action_svr_action_list_update (map);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sends the login_get request as request type 0, the same number under which RefreshBase is
	/// keyed in the timer table and in action_request_err.
	/// </summary>
	private static void RefreshBase(Hashtable type)
	{
		MdNetParam base_info = new MdNetParam (Const.s_server_url, "login_get", 0, true, false);
		NetProtocol.AsyncRequest (base_info);
	}

	private static void RefreshUpdate(Hashtable type)
	{
		MdNetParam update_info = new MdNetParam (Const.s_static_url, "update", 6, true, false);
		NetProtocol.AsyncRequest (update_info);
	}

	private static void RefreshIapPromote(Hashtable type)
	{
		MdNetParam hatch_info = IapPromoteModel.RequestIapPromote ();

		NetProtocol.AsyncRequest (hatch_info);
	}

	private static void RefreshChat(Hashtable type)
	{
		MdNetParam chat_info = ChatModel.RequestGetMessage (true);
		NetProtocol.AsyncRequest (chat_info);
	}

	private static void RefreshEvent(Hashtable type)
	{
        MdNetParam event_info = EventModel.RequestAllEventInfo();
        NetProtocol.AsyncRequest(event_info);
	}

	/// <summary>
	/// Requests the "meta" data with type 15, the same timer type that action_meta_update uses to
	/// schedule this method.
	/// </summary>
	private static void RefreshMeta(Hashtable type)
	{
		MdNetParam hatch_info = new MdNetParam (Const.s_static_url, "getdata", 15, false, false);
		hatch_info.AddParam ("key0", "meta");
		NetProtocol.AsyncRequest (hatch_info);
	}

	private static void RefreshMd5(Hashtable type)
	{
		MdNetParam param = new MdNetParam (Const.s_static_url, "update", 6, false, false);
		NetProtocol.AsyncRequest (param);
	}

	/// <summary>
	/// Keeps the game clock in line with the server timestamp in the response header.
	/// </summary>
	public static void action_res_header_update(Hashtable map)
	{
		DataTable tmp_table = DataManager.GetTable ("res_header");
		if (tmp_table != null)
		{
			NetParam net_param = (NetParam)map["net_param"];

			// A game time of 0 means the clock was never set, so the first header is accepted
			// whatever the round-trip time.
			if (TimerManager.GameTime () == 0) {
				TimerManager.SetGameTime (tmp_table.m_timestamp);
			}
			else if (net_param.m_time_cost < s_sync_time)
			{
				TimerManager.SetGameTime(tmp_table.m_timestamp);
				if(Mathf.Abs((float)(tmp_table.m_timestamp - TimerManager.GameTime())) > 1)
				{
					LogManager.CBLog("DataRefreshCtl Time Sync Error! : game - svr = " + (TimerManager.GameTime () -tmp_table.m_timestamp)
						+ ", request type = " + net_param.m_request_type + ", seq_num = " + net_param.m_seq_num);
					Debug.LogError("DataRefreshCtl Time Sync Error! : game - svr = " + (TimerManager.GameTime () -tmp_table.m_timestamp)
						+ ", request type = " + net_param.m_request_type + ", seq_num = " + net_param.m_seq_num);
				}
			}
		} else {
			Debuger.LogError("[action_res_header_update]: error. header not exist.");
		}

		// After login, each response pulls the watchdog to no later than one base interval from
		// now.
		if (DataManager.LoginOver) {
			SetNearestTimer (1000, TimerManager.GameTime() + Const.REQUEST_BASE_INTERVAL, StartCheckTimer, null);
		}
    }

	/// <summary>
	/// Merges every known base-data deadline into the single type-0 timer, so RefreshBase runs at
	/// the earliest one. For example, with now = 1000, a base interval of 60 and a weekly quest
	/// ending at 1030, the timer lands at 1030.
	/// </summary>
	public static void action_svr_login_update(Hashtable map)
	{
        UserData.SwitchServer(PlayerModel.GetSelfPlayerDetail().m_svr_id);
		UserData.KindomId = PlayerModel.GetSelfPlayerDetail().m_kid;

		long game_time = TimerManager.GameTime ();
		long nearest = game_time + Const.REQUEST_BASE_INTERVAL;
		//base info
		SetNearestTimer(0, nearest, RefreshBase, null);

		//detention
		long cell_block_end_time = JailModel.GetNearestEndTime ();
		SetNearestTimer (0, cell_block_end_time, RefreshBase, null);

		//equip
		nearest = EquipmentModel.GetNearestUpdateTime ();
		SetNearestTimer (0, nearest, RefreshBase, null);

		//bounty increase
		nearest = BountyModel.GetNextRefreshTime ();
		SetNearestTimer (0, nearest, RefreshBase, null);

		// Quest, task and marketplace times are used only when they are set (not -1) and still in
		// the future.
		nearest = QuestModel.GetTimeQuestRunningEndTime ((int)DailyQuestCategory.TimesADay);
		if (nearest != -1 && nearest > game_time)
		{
			SetNearestTimer (0, nearest, RefreshBase, null);
		}

		nearest = QuestModel.GetTimeQuestRunningEndTime ((int)DailyQuestCategory.TimesAWeek);
		if (nearest != -1 && nearest > game_time)
		{
			SetNearestTimer (0, nearest, RefreshBase, null);
		}

		nearest = QuestModel.GetTimeQuestRunningEndTime ((int)DailyQuestCategory.TimesAMonth);
		if (nearest != -1 && nearest > game_time)
		{
			SetNearestTimer (0, nearest, RefreshBase, null);
		}

		nearest = TaskModel.GetTaskRefreshTime();
		if (nearest != -1 && nearest > game_time)
		{
			SetNearestTimer (0, nearest, RefreshBase, null);
		}

		nearest = MarketplaceModel.GetAmbassadoRefreshTime();
		if (nearest != -1 && nearest > game_time)
		{
			SetNearestTimer (0, nearest, RefreshBase, null);
		}

		// The warning opens on the first update that reports an age change; the flag blocks
		// repeats until an update reports no change.
		if (CityModel.IsAgeChanging ()) {
			if (!m_is_changing) {
				m_is_changing = true;
				Hashtable param = new Hashtable ();
				int age = PlayerModel.Age ();
				string text = DocmData.GetErrorDesc (10136, DocmData.AgeName (age) + "&" + DocmData.AgeName (age + 1));
				param.Add ("layer", true);
				param.Add ("text", text);
				param.Add("call_back",MsgHelper.Action("FreeMap", "action_age_change"));
				MsgManager.Broadcast (MsgHelper.Action("GuideWarning", "action_open"), param);
			}
		} else {
			m_is_changing = false;
		}

		// The age effect plays only when a known earlier age differs from the current one, so it
		// does not play on the first login.
		if (m_last_age != -1 && m_last_age != PlayerModel.Age()){
			MsgManager.Broadcast(MsgHelper.Action("Effect", "action_age_effect"), new Hashtable());
		}
		m_last_age = PlayerModel.Age ();
		if (Const.WITH_GAME_CENTER)
		{
			long force = PlayerModel.GetSelfPlayerDetail().m_force;
			if (force != s_score)
			{
				s_score = force;
				CGameCenter.ReportScore(force);
			}
		}

		ResourceModel.s_last_resource_refresh_time = TimerManager.GameTime();
	}

	/// <summary>
	/// Tells map and warning listeners about the new action list, then schedules RefreshBase for
	/// the earliest action end time.
	/// </summary>
	public static void action_svr_action_list_update(Hashtable map)
	{
		List<ActionDetail> detail_list = ActionModel.GetAllActionDetail ();
		MsgManager.Broadcast ("data:action_svr_map_action_update", new Hashtable ());
		Hashtable param = new Hashtable();
		// cur_scene is added only in the main scene, so listeners can tell the two cases apart by
		// whether the key exists.
		if(SceneManager.GetCurScene() == Const.MAIN_SCENE_PLUGIN_NAME)
			param.Add("cur_scene", 0);
		MsgManager.Broadcast("system:action_attack_warning_update", param);
		
		ActionModel.CheckActionChanged (detail_list);

		// The empty-list return means Int64.MaxValue is never passed as a deadline.
		if (detail_list.Count == 0) {
			return;
		}

		// Picks the earliest end time: for actions ending at 500, 320 and 900, the type-0 timer is
		// set to 320.
		long nearest = Int64.MaxValue;

		for (int index = 0; index < detail_list.Count; index++) {
			if (detail_list [index].m_time_end < nearest) {
				nearest = detail_list [index].m_time_end;
			}
		}

		SetNearestTimer (0, nearest, RefreshBase, null);
	}

	/// <summary>
	/// Keeps at most one timer per type and only moves it earlier. A missing timer starts from
	/// Int64.MaxValue so any time is accepted. A later sync_time is ignored, so a timer at 300
	/// stays at 300 when asked for 400 but moves to 250 when asked for 250.
	/// </summary>
	private static void SetNearestTimer(int type, long sync_time, Callback<Hashtable> callback, Hashtable param = null)
	{
		TimerInfo timer = TimerManager.GetTimer (type);
		if (timer == null)
		{
			timer = new TimerInfo (Int64.MaxValue, null, -1);
		}

		if (sync_time > timer.m_run_time) {
			return;
		}

		timer.m_run_time = sync_time;
		timer.m_type = type;
		timer.m_call_back = callback;
		// A null param keeps the param already stored on an existing timer.
		if (param != null) {
			timer.m_param = param;
		}
		TimerManager.AddTimer (timer);
	}

    /// <summary>
    /// Saves the map data only when both the svr_map table and the "svr_map" entry exist; listeners
    /// then get the tip, action and load-done messages in that order.
    /// </summary>
    private static void action_svr_map_update(Hashtable map) {
		DataTable tmp_table = DataManager.GetTable("svr_map");
		if (tmp_table != null)
		{
			if (map.ContainsKey("svr_map"))
			{
				NetParam net_param = (NetParam)map["svr_map"];
				MapModel.Save(net_param, tmp_table.m_data);
				MsgManager.Broadcast("data:action_svr_map_tip_update", new Hashtable());
				MsgManager.Broadcast("data:action_svr_map_action_update", new Hashtable());
				MsgManager.Broadcast("data:action_svr_map_load_done", new Hashtable());
			}
			else
			{
				Debug.LogError("the svr_map hashtable is null");
			}
		}
		else
		{
			Debug.LogError("the svr_map table is null");
		}
	}

	private static void action_svr_list_update(Hashtable map)
	{
		ServerModel.Save ();

		MsgManager.Broadcast ("data:action_svr_list_load_done", new Hashtable());
	}

	/// <summary>
	/// Schedules the next update poll one interval out, pulled in to the next maintenance start or
	/// end that comes sooner. For example, with now = 100, an interval of 300, a start of 250 and
	/// an end of 600, the poll lands at 250.
	/// </summary>
	private static void action_op_maintain_update(Hashtable map)
	{
		long nearest = TimerManager.GameTime () + Const.REQUEST_UPDATE_INTERVAL;
		MaintainInfo m_info = MaintainModel.GetMaintain ();
		if (TimerManager.GameTime () < m_info.m_begin_time && nearest > m_info.m_begin_time) {
			nearest = m_info.m_begin_time;
		}

		if (TimerManager.GameTime () < m_info.m_end_time && nearest > m_info.m_end_time) {
			nearest = m_info.m_end_time;
		}

		SetNearestTimer(6, nearest, RefreshUpdate, null);
	}

    /// <summary>
    /// Schedules the next promotion refresh at the earliest end time among available promotions,
    /// capped at one base interval from now.
    /// </summary>
    private static void action_iap_promote_update(Hashtable map) {
		long nearest = TimerManager.GameTime () + Const.REQUEST_BASE_INTERVAL;
		if (IapPromoteModel.HasIapPromote ()) {
			Dictionary<int, IapPromoteDetail> tmp_dic = IapPromoteModel.GetAllIapPromoteDetail ();
			foreach (KeyValuePair<int, IapPromoteDetail> tmp_deatil_pair in tmp_dic) {
				if (tmp_deatil_pair.Value.m_is_available
					&& tmp_deatil_pair.Value.m_end_time < nearest) {
					nearest = tmp_deatil_pair.Value.m_end_time;
				}
			}
		}
		SetNearestTimer(7, nearest, RefreshIapPromote, null);
	}
    
	/// <summary>
	/// Applies new chats, schedules the next poll after the model's interval and notifies the chat
	/// UI.
	/// </summary>
	private static void action_chat_update(Hashtable map)
	{
		ChatModel.UpdateChats ();

		long next_time = TimerManager.GameTime () + ChatModel.GetIntervalTime ();
		SetNearestTimer (8, next_time, RefreshChat, null);
		MsgManager.Broadcast ("data:action_chat_main_update", new Hashtable ());

		// When the chat status is false, it is set to true and one extra request with the false
		// flag is sent; later updates skip this while the status stays true.
		if (ChatModel.GetChatStatus () == false) {
			ChatModel.SetChatStatus (true);
			MdNetParam net_param = ChatModel.RequestGetMessage (false);
			NetProtocol.AsyncRequest (net_param);
		}
	}

	private static void action_chat_change_update(Hashtable map)
	{
		RefreshChat (null);
	}

    /// <summary>
    /// Finds the next event boundary over valid events: an event that has not opened counts by its
    /// begin time, any other by its end time. The result is capped at now plus the event interval.
    /// </summary>
    private static void action_event_update(Hashtable map)
    {
        List<EventBrief> m_list = EventModel.GetEventBriefList();
        long nearest = TimerManager.GameTime() + EventModel.GetIntervalTime();
        for (int i = 0; i < m_list.Count; i++)
        {
            if (m_list[i].m_id != EventBrief.INVALID_ID)
            {
                if (m_list[i].m_event_status == (int)TIME_EVENT_STATUS.TIME_EVENT_STATUS_NOT_OPEN)
                {
                    if (nearest > m_list[i].m_begin_time)
                    {
                        nearest = m_list[i].m_begin_time;
                    }
                }
                else
                {
                    if (nearest > m_list[i].m_end_time)
                    {
                        nearest = m_list[i].m_end_time;
                    }
                }
            }
        }
        Debuger.Log("event refresh");
        SetNearestTimer(10, nearest, RefreshEvent, null);
        MsgManager.Broadcast("data:action_event_main_update", new Hashtable());
    }

	/// <summary>
	/// Opens the reward window only when the table exists and its reward list has at least one
	/// entry.
	/// </summary>
	private static void action_svr_reward_window_update(Hashtable map){
		DataTable data_table= DataManager.GetTable("svr_reward_window");
		if(data_table != null && data_table.m_data["reward"].list.Count > 0)
			MsgManager.Broadcast(MsgHelper.Action("RewardShow", "action_open"),new Hashtable());
	}

	/// <summary>
	/// Schedules RefreshMeta under timer type 15, one asset interval from now.
	/// </summary>
	private static void action_meta_update(Hashtable map)
	{
		long next_time = TimerManager.GameTime () + Const.REQUEST_ASSET_INTERVAL;
		SetNearestTimer (15, next_time, RefreshMeta, null);
	}

    private static void action_send_net_log(Hashtable map)
    {
        string log = (string)map["log_content"];
        LogUtil.OperateLog(log);
    }

    /// <summary>
    /// The first call only builds the module MD5 list. Later calls compare MD5s and then either
    /// trigger a full reload or request each changed module.
    /// </summary>
    private static void action_op_md5_update(Hashtable map)
	{
		if (Md5Model.IsInitModuleMd5() == false) {
			Md5Model.InitModuleMd5List();
		} else {
			List<string> module_list = new List<string> ();
			bool is_pass = false;
			Md5Model.CheckAndUpdateMd5 (ref is_pass, ref module_list);

			// A reload returns before the next update poll is scheduled, so no type-6 timer is set
			// on this path.
			if (is_pass) {
				MsgManager.Broadcast (MsgHelper.Action("system", "reload"), null);
				return;
			}

			for (int i = 0; i < module_list.Count; ++i) {
				SendGetDataRequest (module_list [i]);
			}
		}
		// Same maintenance-aware scheduling as action_op_maintain_update.
		long next_time = TimerManager.GameTime () + Const.REQUEST_UPDATE_INTERVAL;
		MaintainInfo m_info = MaintainModel.GetMaintain ();
		if (TimerManager.GameTime () < m_info.m_begin_time && next_time > m_info.m_begin_time) {
			next_time = m_info.m_begin_time;
		}
		
		if (TimerManager.GameTime () < m_info.m_end_time && next_time > m_info.m_end_time) {
			next_time = m_info.m_end_time;
		}

		SetNearestTimer (6, next_time, RefreshUpdate, null);
		
		return;
	}

	private static void SendGetDataRequest(string module_name)
	{
		// Null or empty module names are skipped, so no request is sent for them.
		if (string.IsNullOrEmpty (module_name)) {
			return;
		}

		MdNetParam net_param = Md5Model.RequestGetData (module_name, string.Empty);
		NetProtocol.AsyncRequest (net_param);
	}

	private static void RetryRequestGetData(Hashtable hash_param)
	{
		// The list is copied and cleared before resending, so a failure reported during the resend
		// adds to the cleared list rather than the one being looped over.
		List<NetParam> retry_list = new List<NetParam> (m_retry_list);
		m_retry_list.Clear ();
		for (int i = 0; i < retry_list.Count; ++i) {
			NetProtocol.AsyncRequest (retry_list [i]);
		}
	}

    private static void action_svr_player_update(Hashtable map) {
        long herostatus_time = PlayerModel.GetHeroStatusUpdateTime();
        // -1 means there is no pending hero status change.
        if (herostatus_time != -1)
        {
            SetNearestTimer(0, herostatus_time, RefreshBase, null);
        }
    }

    public static void action_svr_broadcast_update(Hashtable map)
    {
        BroadcastModel.UpdateBroadcast();
        MsgManager.Broadcast("data:action_broadcast_update", new Hashtable());
    }

	/// <summary>
	/// Tracks the alliance id and refreshes invite mail when the player joins an alliance or moves
	/// to a different one.
	/// </summary>
	private static void action_mail_update(Hashtable hash_param)
	{
		JSONObject jsonObj = UserData.GetAllianceJson ();
		if (JSONObject.IsValid(jsonObj))
		{
			int aid = (int)jsonObj["base"][0].l;
			if (aid != m_cache_aid)
			{
				// The first reading (cache -1) is only stored. The update runs when the new id is
				// positive: 0 to 12 and 12 to 15 update, while 12 to 0 does not.
				if(m_cache_aid != -1){
					if(m_cache_aid == 0 && aid > 0 || m_cache_aid > 0 && aid > 0)
						MailModel.UpdateInviteMail(9);
				}

				m_cache_aid = aid;
			}
		}
	}

    /// <summary>
    /// Requests all event info at once, with no timer involved.
    /// </summary>
    private static void action_refresh_event()
    {
        MdNetParam event_info = EventModel.RequestAllEventInfo();
        NetProtocol.AsyncRequest(event_info);
    }

    /// <summary>
    /// When the language item looked up for the stored id has a different id, the stored setting is
    /// replaced with that item's id.
    /// </summary>
    private static void action_language_update(Hashtable param)
    {
    	int id = ConfigUtil.GetIntField(ConfigType.LANGUAGE);
        PlayerLanguageItem tmp_item = SettingModel.GetPlayerLanguageById(id);
        if (tmp_item.m_id != id)
        {
            ConfigUtil.ModifyField(ConfigType.LANGUAGE,new JSONObject(tmp_item.m_id));
        }
    }

    /// <summary>
    /// Broadcasts kvk_event_update only when the presence of a KVK event changes between refreshes.
    /// </summary>
    private static void action_kvk_event_refresh(Hashtable param)
    {
    	ThemeEventModel.SetKvkStatus(param);
    	ThemeEventModel.SetKvkKindomIdList();

    	if (m_last_kvk_status != ThemeEventModel.HasKvkEvent()) {
    		MsgManager.Broadcast("data:kvk_event_update", new Hashtable());
    	}
    	m_last_kvk_status = ThemeEventModel.HasKvkEvent();
    }
}
