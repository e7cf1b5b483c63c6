/*
 * Keeps rolling chat histories for the world channel (category 0) and the alliance channel (any
 * other category) and syncs them with the chat server. ChatModel owns one ChatDetail per channel
 * as static state. UpdateChats parses the "svr_chat" table into them and then broadcasts
 * "action_chat_update". SendMessage appends an own message at once, and Parse later drops the
 * server's echo of it by matching m_time. RequestGetMessage sends the newest tick times seen.
 * Initialize must run before any parse or send, because a ChatDetail's lists stay null until
 * clear_all_msg calls Clear on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Counters for new and unread chat; Init zeroes them and sets m_unread_msg_flag to true.
/// </summary>
public class ChatStatus
{
	public int m_new_msg_top_index;
	public int m_unread_top_index;
	public int m_new_msg_num;
	public int m_unread_msg_num;
	public bool m_unread_msg_flag;
			
	// Constructor
	public ChatStatus()
	{
	}
		
	public void Init()
	{
		m_new_msg_top_index = 0;
		m_unread_top_index = 0;
		m_new_msg_num = 0;
		m_unread_msg_num = 0;
		m_unread_msg_flag = true;
	}
}

/// <summary>
/// One chat line. Being a struct, it is copied on assignment, which is why CheckSystemChatBrocast
/// takes it by ref.
/// </summary>
public struct Chat
{
	/// <summary>
	/// Ordering key: GetChatList filters on it and Parse keeps the largest as m_sync_time; m_time
	/// is separate and is what echo matching compares.
	/// </summary>
	public long m_tick_time;
	public int m_type;
	public long m_time;
    public bool m_is_self;
    public int m_user_id;
    public string m_user_name;
	public int m_user_al_id;
	public string m_alliance_name;
    public string m_content;
	public bool m_is_wispher;
	public string m_wispher_name;
	public int m_player_icon_id;
    public int m_vip_level;
    public bool m_is_vip_active;
	public bool m_is_share_report;
	public long m_report_id;
	public int m_share_assistance_type;	
	public string m_al_nick_name;
	public string m_tatget_nick_name;
	public string m_title_string;
	public int m_newhand_alliance_status;

    public bool m_is_broadcast;
    public string m_click_action_name;
    public Hashtable m_click_action_params;
	public string m_translate_content;
	public int m_raw_language;
	public bool m_default_show;
	public string m_param;
	public int m_kid;
		
	/// <summary>
	/// Leaves m_translate_content, m_raw_language, m_default_show and m_param untouched.
	/// </summary>
	public void Init()
	{
		m_tick_time = 0;
		m_type = 0;
		m_time = 0;
        m_is_self = false;
        m_user_id = 0;
        m_user_name = String.Empty;
		m_user_al_id = 0;
		m_alliance_name = String.Empty;
        m_content = String.Empty;
		m_is_wispher = false;
		m_wispher_name = String.Empty;
		m_player_icon_id = 0;
        m_vip_level = 0;
        m_is_vip_active = false;
		m_is_share_report = false;
		m_report_id = 0;
		m_share_assistance_type = 0;
		m_al_nick_name = String.Empty;
		m_tatget_nick_name = String.Empty;
		m_title_string = String.Empty;
		m_newhand_alliance_status = 0;
        m_is_broadcast = false;
        m_click_action_name = null;
        m_click_action_params = null;
		m_kid = 0;
	}
}


/// <summary>
/// A struct, so new ChatDetail() leaves both lists null; Clear must run before SendSelf, Parse or
/// AddBroadcastChats.
/// </summary>
public struct ChatDetail
{
	public List<Chat> m_chat_list;
	public List<long> m_self_time_list;
	public long m_sync_time;
		
	public void Clear()
	{
		m_chat_list = new List<Chat> ();
		m_self_time_list = new List<long> ();
		m_sync_time = 0;
    }
	
	/// <summary>
	/// Records the send time so Parse can skip the server's copy of this message once.
	/// </summary>
	public void SendSelf(Chat chat)
	{
		m_chat_list.Add (chat);
		m_self_time_list.Add (chat.m_time);
	}
	
	/*
	 * 获取最近的至多两条聊天记录
	 */
	public List<Chat> GetPeekChatList()
	{
		List<Chat> chat_list = new List<Chat>();
		
		// Walks from newest to oldest and inserts at the front, so a list of 5 yields items 3 and
		// 4 in their original order; fewer than 2 returns all.
		for(int i = m_chat_list.Count - 1; i >= 0; --i)
		{
			Chat chat = m_chat_list[i];
			
			chat_list.Insert(0, chat);
			
			if(chat_list.Count == 2)
				break;
		}
		return chat_list;	
	}
	
	/*
	 * 获取某个时刻之后的聊天记录
	 */
	public List<Chat> GetChatList(long last_time)
	{
		List<Chat> chat_list = new List<Chat>();
		
		// Strictly later than last_time, in stored order; passing 0 returns every entry with a
		// positive tick time.
		for(int i = 0, max = m_chat_list.Count; i < max; ++i)
		{
			Chat chat = m_chat_list[i];
			
			if(chat.m_tick_time > last_time)
				chat_list.Add(chat);
		}
		
		return chat_list;
	}
	
/*	
	svr_chat: [[时间，用户ID，用户名，消息文本，联盟名，预留，用户所在联盟ID，是否私聊，私聊用户名，vip等级，头像]]
*/
	public void Parse(JSONObject world_json, int category)
	{
        // An invalid array leaves the history unchanged; otherwise each entry is decoded by
        // position and appended.
        if (JSONObject.IsValid(world_json))
        {
        	int user_id = UserData.GetUserId();
			
            for (int i = 0, max = world_json.list.Count; i < max; ++i)
            {
                Chat chat = new Chat();
                 
                JSONObject chat_json = world_json[i];
                
                if(JSONObject.IsValid(chat_json))
                {
                    chat.m_type = category;
                    chat.m_tick_time = chat_json[0].l;
                    chat.m_user_id = (int)chat_json[1].l;
                    chat.m_is_self = (chat.m_user_id == user_id);
                    chat.m_user_name = chat_json[2].str;
                    chat.m_content = chat_json[3].str;
                    chat.m_alliance_name = chat_json[4].str;
					chat.m_user_al_id = (int)(chat_json[6].l);
                    chat.m_is_wispher = (chat_json[7].l == 1);
                    chat.m_wispher_name = chat_json[8].str;
                    chat.m_vip_level = (int)chat_json[9].l;
                    chat.m_player_icon_id = (int)chat_json[10].l;
                    chat.m_is_vip_active = (chat_json[11].l == 1);
					chat.m_is_share_report = (chat_json[12].l == 1);
					chat.m_report_id = chat_json[13].l;
					chat.m_share_assistance_type = (int)chat_json[14].l;
					chat.m_al_nick_name = chat_json[15].str;
					chat.m_tatget_nick_name = chat_json[16].str;
					chat.m_time = chat_json[17].l;
					chat.m_title_string = String.Empty;
					// Fields from index 18 on are optional and read only when the array is long
					// enough.
					if(chat_json.list.Count > 18)
						chat.m_title_string = chat_json[18].str;
					chat.m_newhand_alliance_status = 0;
					if(chat_json.list.Count > 19)
						chat.m_newhand_alliance_status = chat_json[19].n1;
					chat.m_translate_content = String.Empty;
					// Language, default-show and translation need all of indices 20 to 23; index
					// 21 is not read.
					if(chat_json.list.Count > 23)
					{
						chat.m_raw_language = (int)chat_json[20].l;
						chat.m_default_show = (int)chat_json[22].l == 1;
						chat.m_translate_content = chat_json[23].str;
					}
					if(chat_json.list.Count > 24)
					{
						chat.m_param = chat_json[24].str;
					}
					if(chat_json.list.Count > 25)
					{
						chat.m_kid = chat_json[25].n1;
					}
					else
					{
						// Entries without index 25 take the player's own kingdom id.
						chat.m_kid = UserData.KindomId;
					}
                    // Runs after m_param is set, since the broadcast rewrite depends on it.
                    CheckSystemChatBrocast(ref chat);
                }
                
				// 聊天消息的刷新时间
				if(m_sync_time < chat.m_tick_time)
					m_sync_time = chat.m_tick_time;
				
				// An own message whose m_time was recorded by SendSelf is already in the list, so
				// only its recorded time is consumed, once per match.
				if (chat.m_is_self && m_self_time_list.Contains (chat.m_time)) {
					int index = m_self_time_list.IndexOf (chat.m_time);
					m_self_time_list.RemoveAt (index);
				} else {
					if (!BlackListModel.IsInBlackList (chat.m_user_id)) {
						m_chat_list.Add (chat);
					}
					// Checked after every non-echo entry, even a blacklisted one, and removes the
					// oldest; since entries arrive one at a time the list stays at CHAT_NUM_MAX.
					if (m_chat_list.Count > Const.CHAT_NUM_MAX) {
						m_chat_list.RemoveAt (0);
					}
				}								
			}	
        } 
	}
    
    /// <summary>
    /// Only system messages (user id 0) with a param are rewritten into a templated broadcast.
    /// </summary>
    private void CheckSystemChatBrocast(ref Chat chat)
    {
        if (chat.m_user_id == 0 && chat.m_param != null)
        {
            // A param "5#1200#Name" gives chat id 5, player id 1200 and name "Name"; a part that
            // is not a number parses as 0.
            string[] list = chat.m_param.Split('#');
            if (list.Length >= 3)
            {
                int m_chat_id;
                int.TryParse(list[0], out m_chat_id);
                int player_id;
                int.TryParse(list[1], out player_id);
                string player_name = list[2];
                JSONObject json = DocmData.GetChatBrocastJson(m_chat_id);
                if (JSONObject.IsValid(json))
                {
                    chat.m_content = DocmData.GetEscLabel(json["content"].str, player_name);
                    // The icon id is parsed from the template's "character" string and becomes 0
                    // if it is not a number.
                    int.TryParse(json["character"].str, out chat.m_player_icon_id);
                    chat.m_user_name = DocmData.GetLabel(112);
                    chat.m_is_broadcast = true;
                    // Clicking the broadcast opens player info for the parsed player id.
                    chat.m_click_action_name = MsgHelper.Action("PlayerInfo", "action_open");
                    Hashtable param = new Hashtable();
                    param.Add("player_id", player_id);
                    chat.m_click_action_params = param;
                }                
            }
        }
    }

    public void AddBroadcastChats(int category)
    {
        List<BroadcastBrief> brief_list = BroadcastModel.GetJuniorBroadcastList();
        int user_id = UserData.GetUserId();

        for (int i = 0, max = brief_list.Count; i < max; i++)
        {
            BroadcastBrief brief = brief_list[i];
            Chat chat = new Chat();
            chat.Init();
            chat.m_type = category;
            // Gives each broadcast a tick time one past the current last entry (1 for an empty
            // list), so GetChatList callers see it as newer.
            chat.m_tick_time = m_chat_list.Count <= 0 ? 1 : m_chat_list[m_chat_list.Count - 1].m_tick_time + 1;
            chat.m_user_id = 0;

            chat.m_is_self = (chat.m_user_id == user_id);
            chat.m_user_name = DocmData.GetLabel(112);
            chat.m_content = DocmData.GetBroadcastLabel(brief.m_type, brief.m_label_params);
            chat.m_player_icon_id = 0;

            chat.m_time = TimerManager.GameTime();
            chat.m_is_broadcast = true;
            chat.m_click_action_name = brief.m_action;
            chat.m_click_action_params = brief.m_action_params;

            // 添加聊天
            m_chat_list.Add(chat);
            if (m_chat_list.Count > Const.CHAT_NUM_MAX)
                m_chat_list.RemoveAt(0);
        }

        // 清除界面广播
        BroadcastModel.ClearJuniorBroadcastList();
    }
}

/// <summary>
/// Static holder for both channels plus the sync and interval settings.
/// </summary>
public static class ChatModel
{
    public enum SHOW_CHAT_TYPE
    {
        SHOW_CHAT_MEG = 0,
    }

	public static void SetChatStatus(bool value)
	{
		m_chat_init_twice = value;
	}
	
	public static bool GetChatStatus()
	{
		return m_chat_init_twice;
	}
	
	public static long GetWorldTickTime()
	{
		return m_world_tick_time;
	}
	
	public static void SetWorldTickTime(long value)
	{
		m_world_tick_time = value;	
	}
	
	public static long GetAllianceTickTime()
	{
		return m_alliance_tick_time;
	}
	
	public static void SetAllianceTickTime(long value)
	{
		m_alliance_tick_time = value;	
	}
	
	public static int GetIntervalTime()
	{
		return m_interval_time;	
	}
	
	public static void SetMaxIntervalTime()
	{
		m_interval_time = Const.CHAT_MAX_INTERVAL;	
	}
	
	/// <summary>
	/// Unlike SetMaxIntervalTime, this also broadcasts "data:svr_chat_change" so listeners can
	/// react to the shorter interval.
	/// </summary>
	public static void SetMinIntervalTime()
	{
		m_interval_time = Const.CHAT_MIN_INTERVAL;
        Hashtable data = new Hashtable();
        MsgManager.Broadcast("data:svr_chat_change", data);	
	}
    // 初始化
    public static void Initialize()
    {
        // Clearing first allocates the ChatDetail lists before any listener or parse can use them.
        clear_all_msg();
        MsgManager.AddListener(MsgHelper.Action("system", "action_alliance_leave"), new Callback<Hashtable>(action_alliance_leave));
		MsgManager.AddListener(MsgHelper.Action("data", "city_moved"), new Callback(action_clear_all_msg));

    }
	
	private static void action_alliance_leave(Hashtable map)
	{
		// Leaving an alliance empties only the alliance channel; world chat is kept.
		m_alliance_chat.Clear ();
        MsgManager.Broadcast(MsgHelper.Action("data", "action_alliance_leave_update"), new Hashtable());
	}
	
	/// <summary>
	/// After a city move the chat window is closed and both channels are reset.
	/// </summary>
	private static void action_clear_all_msg()
	{
        WindowManager.RemoveWindow("Chat_uiwindow");
		clear_all_msg ();
	}
	
	public static void clear_all_msg()
	{
		SetWorldTickTime(0); 
		SetAllianceTickTime(0);
		// Game time is multiplied by 1,000,000 before storing; UpdateChats compares raw push
		// timestamps against it, and RequestGetMessage sends it as ttime.
		m_tip_sync_time = TimerManager.GameTime () * 1000 * 1000;
		m_interval_time = Const.CHAT_MAX_INTERVAL;
		m_world_chat.Clear ();
		m_alliance_chat.Clear ();
		// Resets the flag returned by GetChatStatus.
		m_chat_init_twice = false;
	}
	
	/*
	 * 获取最近的至多两条聊天记录
	 */
	public static List<Chat> GetPeekChatList(int category)
	{
		// Category 0 selects world chat; any other value selects alliance chat.
		return (category == 0) ? m_world_chat.GetPeekChatList() : m_alliance_chat.GetPeekChatList();
	}
	
	/*
	 * 获取某个时刻之后的聊天记录
	 */
	public static List<Chat> GetChatList(int category, long last_time)
	{
		return (category == 0) ? m_world_chat.GetChatList(last_time) : m_alliance_chat.GetChatList(last_time);
	}
	
	/**
	 * 发送聊天消息
	 */
	public static int SendMessage(Chat chat)
    {
        // Outside release builds, content such as "[config]=name=123" splits into exactly three
        // parts and edits a config field, returning 0 without sending anything.
        if (!Const.IS_RELEASE && chat.m_content.Contains("[config]"))
        {
            string[] temp = chat.m_content.Split('=');
            if (temp.Length == 3)
            {
                string sub_name = temp[1];
                JSONObject value = new JSONObject(temp[2]);
                ConfigUtil.ModifyField(sub_name, value);
                return 0;
            }
        }
		// Appended locally before the request, so the sender sees the line at once; Parse later
		// skips the server echo.
		if(chat.m_type == 0)
			m_world_chat.SendSelf(chat);
		else
			m_alliance_chat.SendSelf(chat);
        
		Hashtable data = new Hashtable();
		data.Add("is_self", true);
        MsgManager.Broadcast(MsgHelper.Action("data", "action_chat_update"), data);
				
		MdNetParam param = RequestSendMessage(chat);
		// Returns whatever NetProtocol.AsyncRequest returns for the queued request.
		return NetProtocol.AsyncRequest(param);
	}
		
	public static JSONObject GetPushListJson()
	{
		JSONObject result_json = null;
		
		DataTable data_table = DataManager.GetTable("svr_chat");
        if (data_table != null) 
        {
            JSONObject data_json = data_table.m_data;
            // Null when the "svr_chat" table is not loaded.
            result_json = data_json ["push_list"];
        }
		return result_json;
	}
	
	public static void UpdateChats()
	{
        DataTable data_table = DataManager.GetTable("svr_chat");
		if(data_table == null)
			return;
		
		JSONObject data_json = data_table.m_data;
		
		// 服务器发来的聊天消息
		JSONObject world_json = data_json ["global_list"];
		JSONObject alliance_json = data_json ["group_list"];
		
		// Pending broadcasts are added to world chat only, right after its server messages, so
		// their tick times follow the newest world entry.
		m_world_chat.Parse(world_json, 0);
		m_world_chat.AddBroadcastChats(0);
		m_alliance_chat.Parse(alliance_json, 1);
		
		// 服务器发来的推送消息
		JSONObject push_list_json = data_json ["push_list"];
		if(JSONObject.IsValid(push_list_json))
		{
			// Only the largest push timestamp is kept; the push entries themselves are not stored.
			for(int i = 0, max = push_list_json.list.Count; i < max; ++i)
			{
				JSONObject push_json = push_list_json[i];
				long push_time = push_json[0].l;
				if(push_time > m_tip_sync_time)
					m_tip_sync_time = push_time;
			}
		}
		
		// Listeners are notified even when both lists were invalid and nothing changed.
		Hashtable data = new Hashtable();
		MsgManager.Broadcast(MsgHelper.Action("data", "action_chat_update"), data); 	
	}
	
/*	
	Request: { "cmd":2}
*/
    public static MdNetParam RequestGetMessage(bool can_abondon = true)
    {
		MdNetParam param = new MdNetParam(Const.s_chat_url, "chat",
			8, can_abondon, false);

        param.AddParam("cmd", 2);
        // Sends the newest world, alliance and push timestamps seen so far.
        param.AddParam("gtime", m_world_chat.m_sync_time);
        param.AddParam("atime", m_alliance_chat.m_sync_time);
        param.AddParam("ttime", m_tip_sync_time);
		PlayerDetail player_detail = PlayerModel.GetSelfPlayerDetail ();
		param.AddParam("uin", player_detail.m_user_name);
		param.AddParam("op_en_flag", Const.WITH_ENCRYPT ? 1 : 0); // 需要加密
        return param;
    }
	
/*	
	Request: { "cmd":1, "type": type, "txt": text, "wishper": is_wispher, "wishper_name": wishper_name }
*/
	private static MdNetParam RequestSendMessage(Chat chat)
    {
		// Send requests are built with can_abondon false, unlike the get request's default of
		// true.
		MdNetParam param = new MdNetParam(Const.s_chat_url, "chat",
			9, false, false);
		
		param.AddParam("cmd", 1);
		param.AddParam("type", chat.m_type);
		param.AddParam("txt", chat.m_content);
		param.AddParam("wishper", chat.m_is_wispher ? 1 : 0);
		param.AddParam("wishper_name", chat.m_wispher_name);
		param.AddParam("op_en_flag", Const.WITH_ENCRYPT ? 1 : 0); // 需要加密
		param.AddParam("uin", chat.m_user_name);
		param.AddParam("aln", chat.m_alliance_name);
		param.AddParam("icon", chat.m_player_icon_id);
		param.AddParam("cvip", chat.m_vip_level);
		param.AddParam("cavip", chat.m_is_vip_active ? 1 : 0);
		
		param.AddParam("share_report", chat.m_is_share_report ? 1 : 0);
		param.AddParam("report_id", chat.m_report_id);
		param.AddParam("share_req", chat.m_share_assistance_type);
		param.AddParam("alnick", chat.m_al_nick_name);
		param.AddParam("t_nick", chat.m_tatget_nick_name);
		
		param.AddParam("ctime", chat.m_time);
		param.AddParam("title_id", chat.m_title_string);
		param.AddParam("new_al_status", chat.m_newhand_alliance_status);
		
		return param;
	}
	
	public static Chat GetDefaultChat(int cateory)
    {
		Chat chat = new Chat();
		chat.Init();
		chat.m_type = cateory;
		PlayerDetail player_detail = PlayerModel.GetSelfPlayerDetail ();
		chat.m_user_name = player_detail.m_user_name;
		chat.m_user_id = player_detail.m_user_id;
		chat.m_user_al_id = player_detail.m_alliance_id;
		chat.m_alliance_name = player_detail.m_alliance_name;
		chat.m_player_icon_id = player_detail.m_player_icon_id;
		chat.m_vip_level = player_detail.m_vip_level;
		chat.m_is_vip_active = VipModel.IsVipActive(player_detail);
		chat.m_is_self = true;
		chat.m_is_wispher = false;
		chat.m_wispher_name = String.Empty;
		chat.m_content = String.Empty;
		chat.m_time = TimerManager.GameTime();
		// The tick time is one past the stored tick time for the chosen channel; category 0 uses
		// the world value, anything else the alliance value.
		chat.m_tick_time = (cateory == 0 ? GetWorldTickTime() : GetAllianceTickTime()) + 1;
		
		chat.m_is_share_report = false;
		chat.m_report_id = 0;
		chat.m_share_assistance_type = 0;
		chat.m_al_nick_name = player_detail.m_alliance_nick_name;
		chat.m_tatget_nick_name = String.Empty;
		chat.m_title_string = IdListToString(player_detail.m_title_list);
		chat.m_newhand_alliance_status = player_detail.m_newhand_alliance_status;
		chat.m_kid = player_detail.m_kid;

		return chat;
	}
	
	private static string IdListToString(List<int> id_list)
	{
		string result = String.Empty;
		for(int i = 0; i < id_list.Count; ++i)
		{
			// Joins ids with ':' and no trailing separator: [3, 7, 9] gives "3:7:9", an empty list
			// gives an empty string.
			string tail = (i == id_list.Count - 1) ? id_list[i].ToString() : id_list[i] + ":";
			result += tail;
		}
		return result;
	}
	
	private static long m_tip_sync_time;
	/// <summary>
	/// Holds either CHAT_MAX_INTERVAL or CHAT_MIN_INTERVAL and is reset to the maximum by
	/// clear_all_msg.
	/// </summary>
	private static int m_interval_time;
	
	/// <summary>
	/// Static struct fields, so method calls on them change the stored value in place.
	/// </summary>
	private static ChatDetail m_world_chat = new ChatDetail();
	private static ChatDetail m_alliance_chat = new ChatDetail();
	
	private static long m_world_tick_time = 0;
	private static long m_alliance_tick_time = 0;
	private static bool m_chat_init_twice = false;
}
