/*
 * Builds a player profile window with two tabbed pages. The info page is filled from the hashtable
 * passed to open or back. It picks a regular or king/governor header, adds optional title rows,
 * shows a button tab that depends on how the viewer relates to the player, and lists stats. The
 * boost button switches to the buff page, which is built from a dictionary of buff groups and
 * skips empty ones. Both pages stack their widgets with UiUtil.SetWidgetUpDown. view_init must run
 * first, since it prepares the container, tab group, list, camera and the default positions that
 * later layout offsets from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerInfoView : WindowBaseView
{
	/// <summary>
	/// Widget names handed to m_ui_container.Prepare in view_init before any of them are looked up.
	/// </summary>
	private static string[] needAddWidgetObj = {"buff_page", "setting_page", "playerinfo_page", "push_tab_group", "desc_input", "king_name_input", "city_name_input", "first_bg", "second_bg", "information_tab"};
	/// <summary>
	/// Played forward on open and backward on close; its target is this window's own GameObject.
	/// </summary>
	private UIPlayTween m_play_tween;
	
	/// <summary>
	/// Holds buff_page and playerinfo_page; SetTab switches between them by name.
	/// </summary>
	private TabGroup m_player_tab_group = new TabGroup();
	
	/// <summary>
	/// Captured once in view_init; regular players restore it, king/governor profiles offset it by
	/// m_king_title_height.
	/// </summary>
	private Vector3 m_data_list_panel_default_pos;
	/// <summary>
	/// Captured with the panel position and shifted the opposite way for the king header.
	/// </summary>
	private Vector3 m_data_list_bottom_right_default_pos;
	
	/** Buff */
	private InstantianObjList m_buff_list_panel_inst = new InstantianObjList();
	/// <summary>
	/// Scroll view over the stats list; UpdateView recomputes its range after the info page is laid
	/// out.
	/// </summary>
	private CameraView m_player_info_camera;
	/// <summary>
	/// Height taken by the king header. Example: a default panel y of -200 becomes -250, and the
	/// bottom_right anchor moves up by 50.
	/// </summary>
	private float m_king_title_height = 50;
	/// <summary>
	/// Replaced on every SetPlayerinfoPage call; read by the basic info, title, button, stats and
	/// name refresh code.
	/// </summary>
	private PlayerDetail m_player_detail = new PlayerDetail();
	/// <summary>
	/// Reset to false on each info page build unless hash_param has the key; only SetBtnStatus
	/// reads it.
	/// </summary>
	private bool m_from_invite_list;
	private bool m_invited; 
	
	/// <summary>
	/// Looked up by keys 0 to Count-1 in the loops below, so keys are expected to be contiguous
	/// from 0; the key also picks the section title.
	/// </summary>
	private Dictionary<int, List<BuffReward>> m_profile_buff = new Dictionary<int, List<BuffReward>>();
	
	public PlayerInfoView()
	{
	}
	
	/**
	 * 初始化視窗
	 */
	public override void view_init(Hashtable hash_param) 
	{
		// Base initialization runs first; everything after reads m_ui_container and m_trans.
		base.view_init(hash_param);

		// Must precede every m_ui_container lookup below.
		m_ui_container.Prepare(needAddWidgetObj);
		
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;
		
		m_player_tab_group.AddTab(m_ui_container["buff_page"].transform);
		m_player_tab_group.AddTab(m_ui_container["playerinfo_page"].transform);
		
		//設定Buff列表
		m_buff_list_panel_inst.Init(m_ui_container["buff_list_panel"].transform, m_ui_container["buff_list_root"].transform,
		                                null, 0, 0, 1,
		                                InstantianObjList.ScrollDirection.Vertical, false);	
		
		//數據攝影機
		m_player_info_camera = new CameraView();
		// Camera setup targets the same scroll view whose position is recorded next.
		m_player_info_camera.Init(m_ui_container["data_list_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

		// Stored so each info page build can reset the panel before applying the king offset,
		// instead of adding offsets on top of each other.
		m_data_list_panel_default_pos = m_ui_container["data_list_scroll_view"].transform.localPosition;
		
		m_data_list_bottom_right_default_pos = m_ui_container["data_list_scroll_view"]["bottom_right"].transform.localPosition;
	}
	
	
	/**
	 * 開啟視窗
	 */
	public override IEnumerator view_open(Hashtable hash_param) 
	{
		// Started as a separate coroutine and not awaited, so the steps below run in the same
		// frame.
		StartCoroutine(base.view_open(hash_param));
		
		//設定可點擊
		UiUtil.SetClickable(m_trans, true);
		
		//動畫
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);
		// The page is rebuilt on each open, so hash_param must carry "m_player_detail".
		SetPlayerinfoPage(hash_param);
		yield break;
	}
	
	
	/**
	 * 關閉視窗
	 */
	public override IEnumerator view_close(Hashtable hash_param) 
	{		
		//設定不可點擊
		BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
		// SetClickable(false) hands back one collider, which is switched back on while the window
		// closes.
		if (max_box_collider != null)
			max_box_collider.enabled = true;

		//動畫
		if (m_play_tween != null)
		{
			// Plays the open tween backward; without a tween the window is simply hidden.
			m_play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		
		yield break;
	}
	
	/**
	 * buff分頁
	 */
	private void SetBuffPage(Hashtable hash_param)
	{
		// Stops any earlier repeat before the new one starts below, so repeated boost clicks don't
		// stack invokes.
		CancelInvoke("UpdateBuffPage");
		m_player_tab_group.SetTab("buff_page");
		m_ui_container["buff_page"]["window_top_root"]["window_title_desc"].text = DocmData.GetLabel(47210);
		
		// The cast throws InvalidCastException if the value has another type; a missing key gives
		// null, and the Count read below then throws.
		m_profile_buff = (Dictionary<int, List<BuffReward>>)hash_param["m_profile_buff"];
		
		List<Transform> list = new List<Transform>();
		// count ends as the number of non-empty groups. Example: {0:[a,b], 1:[], 2:[c]} gives
		// Count 3 and count 2.
		int count = m_profile_buff.Count;
		for (int i = 0; i < m_profile_buff.Count; i++){
			List<BuffReward> infoss = new List<BuffReward>();
			infoss = m_profile_buff[i];
			if (infoss.Count <= 0){
				count -= 1;
			}
		}
		// Creates exactly one row per non-empty group.
		m_buff_list_panel_inst.GopInstantiate(count, ref list, true, false);
		
		// count_num is the row index and differs from the key i once a group is skipped. In the
		// example above, key 2 fills row 1, which is chained under row 0.
		int count_num = 0;
		for (int i = 0; i < m_profile_buff.Count; i++)
		{
			List<BuffReward> infos = new List<BuffReward>();
			infos = m_profile_buff[i];
			if (infos.Count > 0){
				SetBuffListItem(list[count_num], i);
				if (count_num > 0){
					Transform prev_tran = list[count_num-1];
					Transform next_tran = list[count_num];
					UiUtil.SetWidgetUpDown(prev_tran, next_tran, 0, true);
				}
				count_num += 1;
			}
		}
		// The last row anchors information_tab below it; skipped when every group is empty,
		// because list[-1] would not exist.
		if (count > 0){
			UiUtil.SetWidgetUpDown(list[count-1], m_ui_container["buff_page"]["information_tab"].transform, 0, true);
		}
		// First call after one second, then once per second.
		InvokeRepeating("UpdateBuffPage", 1f, 1f);	
	}	


	void UpdateBuffPage(){
		// The only work is to stop its own repeat once the buff page is hidden.
		if (!m_ui_container["buff_page"].active){
			this.CancelInvoke("UpdateBuffPage");
			return;
		}
		
	}
	
	/**
	 * 切回前一層
	 */
	public void view_back_btn(Hashtable hash_param)
	{
		// Rebuilds the info page, so the back button's hashtable also needs "m_player_detail".
		SetPlayerinfoPage(hash_param);
	}
	
	
	/**
	 * 設置Item
	 */
	void SetBuffListItem(Transform trans, int index)
	{
		// The section title comes from the dictionary key, not the row position.
		SetBuffTitleInfoRoot(trans, index);
		List<BuffReward> cur_buff_list = new List<BuffReward>();
		cur_buff_list = m_profile_buff[index];
		
		ObjInstantian obj = new ObjInstantian();
		List<Transform> list = new List<Transform>();
		// Row height passed to ObjInstantian for the buff entries.
		float prefab_object_height = 38;
		obj.Init(m_ui_container[trans]["info_root"].transform, prefab_object_height, 0, 1);
		obj.Instantiate(cur_buff_list.Count, ref list, true);
		
		for (int i = 0; i < cur_buff_list.Count; i++){
			Transform item = list[i];
			BuffReward data = cur_buff_list[i];
			
			m_ui_container[item]["name_desc"].text = data.m_name;
			// Type 0 shows the raw value. Other types divide by 100 and insert the result into
			// label 5, e.g. 1250 becomes "12.5".
			if (data.m_type == 0){
				m_ui_container[item]["value_desc"].text = data.m_val.ToString();
			}
			else{
				m_ui_container[item]["value_desc"].text = DocmData.GetEscLabel(5, (data.m_val/100f).ToString());
			}
			// Even rows use first_bg and odd rows second_bg, giving alternating stripes.
			if (i % 2 == 0){
				m_ui_container[item]["first_bg"].active = true;
				m_ui_container[item]["second_bg"].active = false;
			}
			else{
				m_ui_container[item]["first_bg"].active = false;
				m_ui_container[item]["second_bg"].active = true;
			}
		}
	}
	
	
	
	//透過Index判斷顯示屬於哪個區塊的內容
	void SetBuffTitleInfoRoot(Transform trans, int index){
		// Keys 0 to 6 each map to one label; any other key leaves title_desc untouched.
		switch (index){
		case 0:{
			m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(47211);
			break;
		}
		case 1:{
			m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(47212);
			break;
		}
		case 2:{
			m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(47213);
			break;
		}
		case 3:{
			m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(47214);
			break;
		}
		case 4:{
			m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(47215);
			break;
		}
		case 5:{
			m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(47216);
			break;
		}
		case 6:{
			m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(47217);
			break;
		}
		}
	}

	//透過Index判斷顯示屬於哪個區塊的內容
	void SetTitleInfoRoot(Transform trans, int index){
		// Stats sections 0 to 5 each map to one label; any other index leaves the title as it was.
		switch (index){
		case 0:{
			m_ui_container[trans]["title_info_root"]["title_desc"].text = DocmData.GetLabel(47122);
			break;
		}
		case 1:{
			m_ui_container[trans]["title_info_root"]["title_desc"].text = DocmData.GetLabel(47123);
			break;
		}
		case 2:{
			m_ui_container[trans]["title_info_root"]["title_desc"].text = DocmData.GetLabel(47124);
			break;
		}
		case 3:{
			m_ui_container[trans]["title_info_root"]["title_desc"].text = DocmData.GetLabel(47125);
			break;
		}
		case 4:{
			m_ui_container[trans]["title_info_root"]["title_desc"].text = DocmData.GetLabel(47126);
			break;
		}
		case 5:{
			m_ui_container[trans]["title_info_root"]["title_desc"].text = DocmData.GetLabel(47127);
			break;
		}
		}
	}


	/** playerinfo分頁 */
	void SetPlayerinfoPage(Hashtable hash_param)
	{
		// Same cancel-before-repeat pattern as the buff page.
		CancelInvoke("UpdatePlayerinfoPage");
		m_player_tab_group.SetTab("playerinfo_page");
		m_ui_container["playerinfo_page"]["window_top_root"]["window_title_desc"].text = DocmData.GetLabel(47111);
				
		// The cast throws if the value is not a PlayerDetail.
		m_player_detail = (PlayerDetail)hash_param["m_player_detail"];
		
		m_from_invite_list = false;
		if (hash_param.ContainsKey("from_invite_list"))
		{
			m_from_invite_list = (bool)hash_param["from_invite_list"];
		}
		m_invited = false;
		if (hash_param.ContainsKey("invited"))
		{
			m_invited = (bool)hash_param["invited"];
		}
		//玩家基本資料設定
		string rank_name = PlayerModel.IsKingOrGovernor(m_player_detail.m_title_list);
		// An empty rank name means no king or governor title, so the regular header is shown.
		if (rank_name.Equals(string.Empty)){
			m_ui_container["player_detail_tab"]["player_info"].active = true;
			m_ui_container["player_detail_tab"]["king_player_info"].active = false;
			SetPlayerBasicInfo("player_info");
			// Resets both positions to the recorded defaults so an earlier king offset does not
			// linger.
			m_ui_container["playerinfo_page"]["data_list_scroll_view"].transform.localPosition = m_data_list_panel_default_pos;
			m_ui_container["playerinfo_page"]["data_list_scroll_view"]["bottom_right"].transform.localPosition = m_data_list_bottom_right_default_pos;
		}
		else{
			m_ui_container["player_detail_tab"]["player_info"].active = false;
			m_ui_container["player_detail_tab"]["king_player_info"].active = true;
			SetPlayerBasicInfo("king_player_info");
			m_ui_container["player_detail_tab"]["king_player_info"]["title_desc"].text = rank_name;
			// Pushes the list down by the header height while the bottom_right anchor moves up by
			// the same amount.
			m_ui_container["playerinfo_page"]["data_list_scroll_view"].transform.localPosition = m_data_list_panel_default_pos + new Vector3 (0, -m_king_title_height, 0);
			m_ui_container["playerinfo_page"]["data_list_scroll_view"]["bottom_right"].transform.localPosition = m_data_list_bottom_right_default_pos + new Vector3 (0, m_king_title_height, 0);
		}
		
		//buff列表封裝
		if (m_player_detail.m_title_list.Count > 0){
			//Title列表設置
			SetPlayerTitleInfo();
			//buff列表終止位置
			UiUtil.SetWidgetUpDown(m_ui_container["playerinfo_page"]["top_center_pos"].transform, m_ui_container["playerinfo_page"]["buff_title_tab"].transform, 0, true);	
			
			SetBtnStatus();		
			//按鈕列表終止物件
			UiUtil.SetWidgetUpDown(m_ui_container["playerinfo_page"]["buff_title_tab"].transform, m_ui_container["playerinfo_page"]["player_tab"].transform, 0, true);
			
			//數值列表
			SetDataValue();
			//數值列表
			UiUtil.SetWidgetUpDown(m_ui_container["playerinfo_page"]["player_tab"].transform, m_ui_container["playerinfo_page"]["data_list_tab"].transform, 0, true);
		}
		else{
			// With no titles the title tab is hidden, and player_tab anchors directly under
			// top_center_pos.
			m_ui_container["playerinfo_page"]["buff_title_tab"].active = false;

			SetBtnStatus();		
			//按鈕列表終止物件
			UiUtil.SetWidgetUpDown(m_ui_container["playerinfo_page"]["top_center_pos"].transform, m_ui_container["playerinfo_page"]["player_tab"].transform, 0, true);
			
			//數值列表
			SetDataValue();
			//數值列表
			UiUtil.SetWidgetUpDown(m_ui_container["playerinfo_page"]["player_tab"].transform, m_ui_container["playerinfo_page"]["data_list_tab"].transform, 0, true);	
		}
			
		// Shared last link of the chain for both branches.
		UiUtil.SetWidgetUpDown(m_ui_container["playerinfo_page"]["data_list_tab"].transform, m_ui_container["playerinfo_page"]["information_tab"].transform, 0, true);	

		//設置滾動範圍
		m_player_info_camera.UpdateView(true, false, true);
		
		InvokeRepeating("UpdatePlayerinfoPage", 1f, 1f);	
	}
	
	void SetPlayerBasicInfo(string tab_name){
		// The description input is hidden; the text is shown through world_insert_desc instead.
		m_ui_container[tab_name]["desc_input"].active = false;
		
		m_ui_container[tab_name]["king_icon_btn"].icon = m_player_detail.m_player_icon_name;
		
		// The change-icon button appears only on the viewer's own profile.
		if (m_player_detail.m_user_id == UserData.GetUserId()){
			m_ui_container[tab_name]["king_change_icon_btn"].active = true;
		}
		else{
			m_ui_container[tab_name]["king_change_icon_btn"].active = false;
		}
		
		//有聯盟的話
		if (m_player_detail.m_alliance_id > 0 && m_player_detail.m_alliance_position_id > 0){
			// Non-release builds put the user id directly before the name text, with no separator.
			if(!Const.IS_RELEASE){
				m_ui_container[tab_name]["king_name_desc"].text = DocmData.GetEscLabel(76, m_player_detail.m_user_id + m_player_detail.m_alliance_nick_name + "&" + m_player_detail.m_user_name);
			}
			else{
				m_ui_container[tab_name]["king_name_desc"].text = DocmData.GetEscLabel(76, m_player_detail.m_alliance_nick_name + "&" + m_player_detail.m_user_name);			
			}
			m_ui_container[tab_name]["alliance_pos_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_POSITION, m_player_detail.m_alliance_position_id);
		}
		else{
			// Without alliance data the position icon is hidden and only the name is shown.
			m_ui_container[tab_name]["alliance_pos_icon"].active = false;
			if(!Const.IS_RELEASE){
				m_ui_container[tab_name]["king_name_desc"].text = m_player_detail.m_user_id + m_player_detail.m_user_name;
			}
			else{
				m_ui_container[tab_name]["king_name_desc"].text = m_player_detail.m_user_name;
			}
		}
		m_ui_container[tab_name]["force_count_info"]["king_force_desc"].text = Util.LongValueToCommaString(m_player_detail.m_force);
		m_ui_container[tab_name]["kills_count_info"]["king_kill_desc"].text = Util.LongValueToCommaString(m_player_detail.m_force_kill);
		m_ui_container[tab_name]["vip_count_info"]["vip_level_desc"].text = m_player_detail.m_vip_level.ToString();
		m_ui_container[tab_name]["loyalty_count_info"]["loyalty_count_desc"].text = Util.LongValueToCommaString(m_player_detail.m_cur_loyalty);
		//設置玩家簡介
		m_ui_container[tab_name]["desc_input"].inputCallBack = null;
		m_ui_container[tab_name]["Panel"]["world_insert_desc"].text = m_player_detail.m_player_desc;
		
		//修改名稱
		Vector3 btn_pos = m_ui_container[tab_name]["king_name_desc"].transform.localPosition;
		float name_width = m_ui_container[tab_name]["king_name_desc"].lb_size.x;
		if (m_player_detail.m_user_id == UserData.GetUserId()){
			m_ui_container[tab_name]["edit_name_btn"].selfActive = true;
			// The edit button sits 35 units past the label's end. Example: label x 10 and width
			// 120 give x 165.
			m_ui_container[tab_name]["edit_name_btn"].transform.localPosition = new Vector3 (btn_pos.x + name_width + 35, btn_pos.y, 0);
		}
		else{
			m_ui_container[tab_name]["edit_name_btn"].selfActive = false;
		}
		
		
	}
	
	/// <summary>
	/// Builds one 120-high row per title id under buff_title_tab and turns that tab back on after
	/// the empty-list branch hid it.
	/// </summary>
	void SetPlayerTitleInfo(){
		
		m_ui_container["playerinfo_page"]["buff_title_tab"].active = true;
		
		float prefab_object_height = 120;
		ObjInstantian obj = new ObjInstantian();
		List<Transform> list = new List<Transform>();
		obj.Init(m_ui_container["playerinfo_page"]["buff_title_tab"].transform, prefab_object_height, 0, 1);

		int count = m_player_detail.m_title_list.Count;
		obj.Instantiate(count, ref list, true);
		for (int i = 0, max = count; i < max; i++)
		{
			Transform cur_tran = list[i];
			
			// Looks up each title id in the player's list to get its icon, name and description.
			Title title = ManorModel.GetTitle(m_player_detail.m_title_list[i]);
			
			m_ui_container[cur_tran]["buff_icon"].icon = title.m_icon_name;
			
			m_ui_container[cur_tran]["title_name_desc"].text = title.m_name;
			
			m_ui_container[cur_tran]["buff_desc"].text = title.m_desc;			
			
		}
	}
	/**
	 * 監看頻率
	 */
	void UpdatePlayerinfoPage()
	{
		// Stops its own repeat once the info page is hidden.
		if (!m_ui_container["playerinfo_page"].active)
		{
			this.CancelInvoke("UpdatePlayerinfoPage");
			return;
		}
		
	}
	
	/**
	 * 按鈕狀態
	 */
	public void SetBtnStatus()
	{
		//自己
		if (m_player_detail.m_user_id == UserData.GetUserId()){
			m_ui_container["own_info_tab"].SetTab();
			m_ui_container["own_info_tab"]["alliance_btn_status"]["alliance_btn"].active = true;
			m_ui_container["own_info_tab"]["alliance_btn_status"]["no_allaince_btn"].active = false;
		}
		//同聯盟
		else if (m_player_detail.m_alliance_id == UserData.GetAllianceId() && m_player_detail.m_alliance_id != 0){
			m_ui_container["ally_info_tab"].SetTab();
			// Manage is enabled when the viewer's position is 6, or when it is 5 and the target's
			// is below 5. Example: viewer 5 and target 4 can manage; viewer 5 and target 5 cannot.
			if (UserData.GetAlliancePos() == 6 || (m_player_detail.m_alliance_position_id < 5 && UserData.GetAlliancePos() == 5)){
				m_ui_container["ally_info_tab"]["manage_btn_status"]["manage_btn"].active = true;
				m_ui_container["ally_info_tab"]["manage_btn_status"]["can_not_manage_btn"].active = false;
			}
			else{
				m_ui_container["ally_info_tab"]["manage_btn_status"]["manage_btn"].active = false;
				m_ui_container["ally_info_tab"]["manage_btn_status"]["can_not_manage_btn"].active = true;
			}
			// Both block buttons are hidden here and in the other-player case.
			m_ui_container["ally_info_tab"]["block_btn_status"]["block_btn"].active = false;
			m_ui_container["ally_info_tab"]["block_btn_status"]["unblock_btn"].active = false;
		}
		//其他玩家
		else{
			// Invite is possible only if not already invited, and either the player allows it or
			// the window came from the invite list.
			bool can_invite = false;
			if (!m_invited){
				if (m_player_detail.m_can_invite || m_from_invite_list){
					can_invite = true;
				}
			}
			m_ui_container["other_info_tab"].SetTab();
			// A player in an alliance gets the alliance button. Otherwise the invite button needs
			// manage rights plus can_invite, and everyone else gets no_allaince_btn.
			if (m_player_detail.m_alliance_id > 0){
				m_ui_container["other_info_tab"]["alliance_btn_status"]["alliance_btn"].active = true;
				m_ui_container["other_info_tab"]["alliance_btn_status"]["no_allaince_btn"].active = false;
				m_ui_container["other_info_tab"]["alliance_btn_status"]["invite_btn"].active = false;
			}
			else if (AllianceModel.CanManageAlliance() && can_invite){
				m_ui_container["other_info_tab"]["alliance_btn_status"]["alliance_btn"].active = false;
				m_ui_container["other_info_tab"]["alliance_btn_status"]["no_allaince_btn"].active = false;
				m_ui_container["other_info_tab"]["alliance_btn_status"]["invite_btn"].active = true;
			}
			else{
				m_ui_container["other_info_tab"]["alliance_btn_status"]["alliance_btn"].active = false;
				m_ui_container["other_info_tab"]["alliance_btn_status"]["no_allaince_btn"].active = true;
				m_ui_container["other_info_tab"]["alliance_btn_status"]["invite_btn"].active = false;
			}
			m_ui_container["other_info_tab"]["block_btn_status"]["block_btn"].active = false;
			m_ui_container["other_info_tab"]["block_btn_status"]["unblock_btn"].active = false;
		}
	}
	
	/**
	 * 設置詳細玩家資料
	 */
	public void SetDataValue(){
		ObjInstantian obj = new ObjInstantian();
		List<Transform> list = new List<Transform>();
		// A height of 0 is passed; rows are placed by the SetWidgetUpDown chain below instead.
		obj.Init(m_ui_container["playerinfo_page"]["data_list_tab"].transform,0, 0, 1);
		int count = m_player_detail.m_stat_data.Count;
		obj.Instantiate(count, ref list, true);
 		for (int i = 0, max = count; i < max; i++)
 		{
			Transform cur_tran = list[i];
			// Rows are renamed by index, e.g. data_list_item2.
			cur_tran.name = "data_list_item" + i;
			SetDataListItem(cur_tran, i);
			// Each row after the first is anchored under the one before it.
			if (i > 0){
				Transform prev_tran = list[i-1].transform;
				Transform next_tran = list[i].transform;
				UiUtil.SetWidgetUpDown(prev_tran, next_tran, 0, true);
			}
		}
	}
	
	public void view_king_change_icon_btn(Hashtable hash_param)
	{
		
	}
	
	public void view_king_icon_btn(Hashtable hash_param)
	{
		
	}
	
	public void view_alliance_btn(Hashtable hash_param)
	{
		
	}
	
	public void view_hero_btn(Hashtable hash_param)
	{
		
	}
	
	
	public void view_altar_btn(Hashtable hash_param)
	{
		
	}
    
    public void view_boost_btn(Hashtable hash_param)
	{
        // Opens the buff page; the button's hashtable must carry "m_profile_buff".
        SetBuffPage(hash_param);
	}
    
    public void view_manage_btn(Hashtable hash_param)
	{
		
	}
    
    public void view_mail_btn(Hashtable hash_param)
	{
		
	}
    
    public void view_block_btn(Hashtable hash_param)
	{
		
	}
    
    public void view_unblock_btn(Hashtable hash_param)
	{
		
	}
	
	public void view_refresh_player_name(Hashtable hash_param){
		// Same header test as SetPlayerinfoPage, used to find which tab holds the name label.
		string rank_name = PlayerModel.IsKingOrGovernor(m_player_detail.m_title_list);
		string tab_name = string.Empty;
		if (rank_name.Equals(string.Empty)){
			tab_name = "player_info";
		}
		else{
			tab_name = "king_player_info";
		}
		// Text changes only when "player_name" is present; the button is repositioned either way.
		if (hash_param.Contains("player_name")){
			if (m_player_detail.m_alliance_id > 0 && m_player_detail.m_alliance_position_id > 0){
				if(!Const.IS_RELEASE){
					m_ui_container[tab_name]["king_name_desc"].text = DocmData.GetEscLabel(76, m_player_detail.m_user_id + m_player_detail.m_alliance_nick_name + "&" + (string)hash_param["player_name"]);
				}
				else{
					m_ui_container[tab_name]["king_name_desc"].text = DocmData.GetEscLabel(76, m_player_detail.m_alliance_nick_name + "&" + (string)hash_param["player_name"]);			
				}
			}
			else{
				if(!Const.IS_RELEASE){
					m_ui_container[tab_name]["king_name_desc"].text = m_player_detail.m_user_id + (string)hash_param["player_name"];
				}
				else{
					m_ui_container[tab_name]["king_name_desc"].text = (string)hash_param["player_name"];
				}
			}			
		}
		
		Vector3 btn_pos = m_ui_container[tab_name]["king_name_desc"].transform.localPosition;
		float name_width = m_ui_container[tab_name]["king_name_desc"].lb_size.x;
		// On the own profile only the position moves; visibility stays as SetPlayerBasicInfo left
		// it.
		if (m_player_detail.m_user_id == UserData.GetUserId()){
			m_ui_container[tab_name]["edit_name_btn"].transform.localPosition = new Vector3 (btn_pos.x + name_width + 35, btn_pos.y, 0);
		}
		else{
			m_ui_container[tab_name]["edit_name_btn"].selfActive = false;
		}
	}
	
	/// <summary>
	/// Stat labels are keyed "section-row", e.g. "2-3" for section 2, row 3.
	/// </summary>
	void SetDataListItem(Transform cur_tran, int index){
		
		SetTitleInfoRoot(cur_tran, index);
		List<long> cur_data_list = new List<long>();
		cur_data_list = m_player_detail.m_stat_data[index];
		
		float prefab_object_height = 38;
		ObjInstantian obj = new ObjInstantian();
		List<Transform> list = new List<Transform>();
		obj.Init(m_ui_container[cur_tran]["buff_item_list"].transform, prefab_object_height, 0, 1);
		
		
		// Section 4 shows Count-1 rows and skips element 1. Row 0 shows element 0, and row i≥1
		// shows element i+1 with label "4-(i+1)". Example: 5 values give 4 rows showing elements
		// 0, 2, 3 and 4.
		if (index == 4){
			obj.Instantiate(cur_data_list.Count-1, ref list, true);
			for (int i = 0, max = cur_data_list.Count - 1; i < max; i++){
				Transform item = list[i];
			
				if (i == 0){
					m_ui_container[item]["name_desc"].text = DocmData.GetPlayerInfoLabel(index + "-" + i);
					m_ui_container[item]["data_desc"].text = Util.LongValueToCommaString(cur_data_list[i]);
				}
				else{
					m_ui_container[item]["name_desc"].text = DocmData.GetPlayerInfoLabel(index + "-" + (i+1));
					m_ui_container[item]["data_desc"].text = Util.LongValueToCommaString(cur_data_list[i+1]);
				}
				if (i % 2 == 0){
					m_ui_container[item]["first_bg"].active = true;
					m_ui_container[item]["second_bg"].active = false;
				}
				else{
					m_ui_container[item]["first_bg"].active = false;
					m_ui_container[item]["second_bg"].active = true;
				}
			}			
		}
		else{
			obj.Instantiate(cur_data_list.Count, ref list, true);
			for (int i = 0; i < cur_data_list.Count; i++){
				Transform item = list[i];
				m_ui_container[item]["name_desc"].text = DocmData.GetPlayerInfoLabel(index + "-" + i);
				// In section 0, elements 6 and 12 are divided by 100 and put into label 5, e.g.
				// 345 becomes "3.45". Every other value is comma-formatted.
				if (index == 0){
					if (i == 6 || i == 12){
						float data = cur_data_list[i]/100f;
						m_ui_container[item]["data_desc"].text = DocmData.GetEscLabel(5, data.ToString());
					}
					else{
						m_ui_container[item]["data_desc"].text = Util.LongValueToCommaString(cur_data_list[i]);
					}					
				}
				else{
					m_ui_container[item]["data_desc"].text = Util.LongValueToCommaString(cur_data_list[i]);
				}
				if (i % 2 == 0){
					m_ui_container[item]["first_bg"].active = true;
					m_ui_container[item]["second_bg"].active = false;
				}
				else{
					m_ui_container[item]["first_bg"].active = false;
					m_ui_container[item]["second_bg"].active = true;
				}
			}
		}
	}
}
