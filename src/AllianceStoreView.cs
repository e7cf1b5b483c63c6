/*
 * Drives the alliance store window, which has three top tabs (store, catalog, history), each with
 * sub-tabs, and switches between them through broadcasts to AllianceStore whose maps carry the
 * item lists and a re_pos flag. view_init wires the button groups, tab groups and scroll lists
 * once, and view_open then defaults to the basic store. Store rows are written directly into the
 * transforms that GopInstantiate returns. Catalog and history lists instead register fill
 * callbacks through SetDynamic and only set a row count, so each backing list must be assigned
 * before its SetLayerMaxIdx call. m_selected_shop_type gates the once-a-second countdown for timed
 * store items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AllianceStoreView : WindowBaseView {
	private UIPlayTween m_play_tween;
	//商店
	private ButtonGroup m_alliance_store_type_btn_group = new ButtonGroup();	//主界面切换button：商店，目录，历史记录
	private ButtonGroup m_shop_type_btn_group = new ButtonGroup();				//商店的子界面切换button：基础商店，联盟商店独有
	private ButtonGroup m_catalog_type_btn_group = new ButtonGroup();			//资源目录切换button：战斗，资源，疾行，杂项

	//历史记录
	private ButtonGroup m_History_type_btn_group = new ButtonGroup();		 	//包括购买历史和获取资金历史，按钮
	
	//前台
	private TabGroup m_alliance_store_head_tab = new TabGroup();				//前台抬头加载
	private TabGroup m_alliance_store_content_tab = new TabGroup();				//前台内容加载
	//历史记录
	private TabGroup m_alliance_buy_history_tab = new TabGroup();				//历史记录tab
	//目录
	private TabGroup m_alliance_catalog_tab = new TabGroup();					//目录切换
	private TabGroup m_alliance_roots_catalog_tab = new TabGroup();				//目录根据状态不同切换

	private GameObject m_shop_item;
	private InstantianObjList m_shop_obj_list = new InstantianObjList();
	/// <summary>
	/// Items for the current store sub-tab; index i matches m_shop_tran_list[i], and the countdown
	/// relies on that pairing.
	/// </summary>
	private List<AllianceStoreItem> m_shop_item_list = new List<AllianceStoreItem>();
	private List<Transform> m_shop_tran_list = new List<Transform>();

	//目录
	private List<AllianceStoreItem> m_catalog_item_list = new List<AllianceStoreItem>();
	private GameObject m_member_catalog_item;
	private InstantianObjList m_member_catalog_obj_list = new InstantianObjList();
	private List<Transform> m_member_catalog_tran_list = new List<Transform>();

	private GameObject m_chancellorr_catalog_item;
	private InstantianObjList m_chancellor_catalog_obj_list = new InstantianObjList();
	private List<Transform> m_chancellor_catalog_tran_list = new List<Transform>();

	//历史记录
	private List<AllianceShopPurchaseHistory> m_historyitem_list = new List<AllianceShopPurchaseHistory>();
	private GameObject m_history_item;
	private InstantianObjList m_history_obj_list = new InstantianObjList();
	private List<Transform> m_history_tran_list = new List<Transform>();
	
	/// <summary>
	/// Backs the funds history rows; each PlayerBrief supplies the total loyalty and the
	/// total-minus-current figure.
	/// </summary>
	private List<PlayerBrief> m_history_loyalty_item_list = new List<PlayerBrief>();
	private GameObject m_history_funds_item;
	private InstantianObjList m_history_funds_obj_list = new InstantianObjList();
	private List<Transform> m_history_funds_tran_list = new List<Transform>();

	/// <summary>
	/// 2 while the basic store sub-tab shows, 4 for alliance items, and -1 once catalog or history
	/// is chosen. UpdateBasicItemTime cancels itself whenever this is not 2.
	/// </summary>
	private int m_selected_shop_type = -1;
	/// <summary>
	/// Catalog category code: 2 combat, 3 resource, 1 speed, 0 misc, and -1 after switching to
	/// history.
	/// </summary>
	private int m_selected_catalog_type = -1;
	public override void view_init (Hashtable map){
		base.view_init(map);
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		// Each group gets InitGroup before its buttons are added. Later ClickOnObject calls select
		// by transform, so every key used here must exist in m_ui_container.
		m_alliance_store_type_btn_group.InitGroup ();
		m_alliance_store_type_btn_group.AddButtonInGroup (m_ui_container["store_tab_btn"].transform);
		m_alliance_store_type_btn_group.AddButtonInGroup (m_ui_container["catalog_tab_btn"].transform);
		m_alliance_store_type_btn_group.AddButtonInGroup (m_ui_container["history_tab_btn"].transform);
		
		m_shop_type_btn_group.InitGroup ();
		m_shop_type_btn_group.AddButtonInGroup (m_ui_container["basic_tab_btn"].transform);
		m_shop_type_btn_group.AddButtonInGroup (m_ui_container["alliance_items_tab_btn"].transform);
		
		m_catalog_type_btn_group.InitGroup();
		m_catalog_type_btn_group.AddButtonInGroup(m_ui_container["combat_tab_btn"].transform);
		m_catalog_type_btn_group.AddButtonInGroup(m_ui_container["resource_tab_btn"].transform);
		m_catalog_type_btn_group.AddButtonInGroup(m_ui_container["speed_tab_btn"].transform);
		m_catalog_type_btn_group.AddButtonInGroup(m_ui_container["misc_tab_btn"].transform);

		//历史记录
		m_History_type_btn_group.InitGroup();
		m_History_type_btn_group.AddButtonInGroup (m_ui_container ["purchase_tab_btn"].transform);		//购买记录
		m_History_type_btn_group.AddButtonInGroup (m_ui_container ["funds_tab_btn"].transform);			//资金记录

		//前台商店
		m_alliance_store_head_tab.AddTab (m_ui_container ["history_header_tab"].transform);
		m_alliance_store_head_tab.AddTab (m_ui_container ["catalog_header_tab"].transform);
		m_alliance_store_head_tab.AddTab (m_ui_container ["store_header_tab"].transform);
		
		m_alliance_store_content_tab.AddTab (m_ui_container ["history_tab"].transform);
		m_alliance_store_content_tab.AddTab (m_ui_container ["catalog_tab"].transform);
		m_alliance_store_content_tab.AddTab (m_ui_container ["store_tab"].transform);


		m_alliance_buy_history_tab.AddTab (m_ui_container ["purchase_list_status"].transform);//购买记录
		m_alliance_buy_history_tab.AddTab (m_ui_container ["funds_loyalty_status"].transform);//获得资金记录



		//基础商店页面InstanceObjList初始
		m_shop_obj_list.Init(m_ui_container["shop_list_panel"].transform, m_ui_container["shop_list_root"].transform, m_shop_item,
		                165f, 0, 1, InstantianObjList.ScrollDirection.Vertical,false);

		//目录切换
		m_alliance_roots_catalog_tab.AddTab (m_ui_container ["chancellor_calalog_status"].transform);
		m_alliance_roots_catalog_tab.AddTab (m_ui_container ["member_calalog_status"].transform);


		//成员
		m_member_catalog_obj_list.Init(m_ui_container["catalog_list_panel"].transform, m_ui_container["catalog_list_root"].transform, m_member_catalog_item,
		                               165f, 0, 1, InstantianObjList.ScrollDirection.Vertical,false);
		m_member_catalog_obj_list.SetDynamic (SetMemberAllianceCatalogItemValue);
		//相国、司空
		m_chancellor_catalog_obj_list.Init(m_ui_container["chancellor_catalog_list_panel"].transform, m_ui_container["chancellor_catalog_list_root"].transform, m_chancellorr_catalog_item,
		                                   165f, 0, 1, InstantianObjList.ScrollDirection.Vertical,false);
		m_chancellor_catalog_obj_list.SetDynamic (SetChancellorAllianceCatalogItemValue);




		//历史购买记录初始
		m_history_obj_list.Init(m_ui_container ["purchase_list_panel"].transform, m_ui_container ["purchase_list_root"].transform, m_history_item,
		                               65f, 0, 1, InstantianObjList.ScrollDirection.Vertical,false);
		m_history_obj_list.SetDynamic (SetAllianceHistoryItemValue);
		

		//获取资金记录初始
		m_history_funds_obj_list.Init (m_ui_container ["funds_loyalty_list_panel"].transform, m_ui_container ["funds_loyalty_list_root"].transform, m_history_funds_item,
		                               65f, 0, 1, InstantianObjList.ScrollDirection.Vertical,false);
		m_history_funds_obj_list.SetDynamic (SetAllianceHistoryLoyaltyValue);
	
	}
	public override IEnumerator view_open (Hashtable map)
	{
		Util.SetActive (m_trans, true);
		m_play_tween.Play (true);
		//先默认打开基础商店页面
		m_selected_shop_type = 2;
		// Opens on the store tab and requests the basic sub-tab with re_pos true.
		// view_basic_tab_btn casts basic_item_list and re_pos from its map unchecked, so whatever
		// answers must supply both.
		m_alliance_store_type_btn_group.ClickOnObject (m_ui_container ["store_tab_btn"].transform);
		m_alliance_store_head_tab.SetTab (m_ui_container ["store_header_tab"].transform);
		m_selected_shop_type = 2;
		Hashtable hash_table = new Hashtable();
		hash_table.Add("re_pos", true);
		MsgManager.Broadcast (MsgHelper.Action ("AllianceStore", "action_basic_tab_btn"),hash_table);

		yield break;
	}
	public override IEnumerator view_close (Hashtable map)
	{
		m_play_tween.Play (false);
		yield break;
	}

	//资源商店
	private void view_store_tab_btn(Hashtable map){
		m_selected_shop_type = 2;
		m_alliance_store_type_btn_group.ClickOnObject (m_ui_container ["store_tab_btn"].transform);
		m_alliance_store_head_tab.SetTab (m_ui_container ["store_header_tab"].transform);
		// loyalty_num shows the player's own loyalty, unlike funds_num in the catalog, which shows
		// the alliance's.
		PlayerDetail player = PlayerModel.GetSelfPlayerDetail ();
		m_ui_container["loyalty_num"].text = Util.LongValueToCommaString(player.m_cur_loyalty);
		//再切换至基础商店页面
		m_selected_shop_type = 2;
		Hashtable hash_table = new Hashtable();
		hash_table.Add("re_pos", true);
		MsgManager.Broadcast (MsgHelper.Action ("AllianceStore", "action_basic_tab_btn"),hash_table);
	}
	//历史记录
	private void view_history_tab_btn(Hashtable map){
		// Setting both selections to -1 makes a running UpdateBasicItemTime cancel itself on its
		// next tick. History opens on the funds sub-tab.
		m_selected_shop_type = -1;
		m_selected_catalog_type = -1;
		m_alliance_store_type_btn_group.ClickOnObject (m_ui_container ["history_tab_btn"].transform);
		Hashtable hash_table = new Hashtable();
		hash_table.Add("re_pos", true);
		MsgManager.Broadcast (MsgHelper.Action ("AllianceStore", "action_funds_tab_btn"),hash_table);
	}
	//基础商店页面
	private void view_basic_tab_btn(Hashtable map)
	{
		m_alliance_store_content_tab.SetTab (m_ui_container ["store_tab"].transform);
		m_shop_type_btn_group.ClickOnObject (m_ui_container ["basic_tab_btn"].transform);
		m_selected_shop_type = 2;

		// Unchecked reads: if either key is missing, the bool unbox or the Count below throws.
		m_shop_item_list = (List<AllianceStoreItem>)map  ["basic_item_list"];
		bool re_pos      = (bool)map                  ["re_pos"];
		PlayerDetail player = PlayerModel.GetSelfPlayerDetail ();
		m_ui_container["loyalty_num"].text = Util.LongValueToCommaString(player.m_cur_loyalty);
		if(m_shop_item_list.Count > 0)
		{
			m_ui_container ["store_tab"] ["shop_calalog_status"].SetTab ();
			// Rows are reused. Each row shows either the can-buy button or the no-buy button and
			// hides the other one.
			m_shop_obj_list.GopInstantiate(m_shop_item_list.Count,ref m_shop_tran_list,re_pos,false);
			//设置具体购买信息
			
			for(int i = 0;i < m_shop_item_list.Count;i++)
			{
				Transform tran = m_shop_tran_list[i];
				AllianceStoreItem allianceStroe = m_shop_item_list[i];
				// The row name combines the item id and row index with a fixed suffix, so reused
				// rows are renamed on every fill.
				tran.name = Util.AddParam(allianceStroe.m_id) + Util.AddParam(i) + "alliance_shop_item";
				m_ui_container[tran]["basic_item_icon"].icon = allianceStroe.m_icon_name;
				m_ui_container[tran]["name_desc"].text = allianceStroe.m_name;
				m_ui_container[tran]["info_desc"].text = allianceStroe.m_desc;

				// An m_end_time of 0 marks an untimed item, which gets no timer and label 28071.
				// Otherwise remaining seconds are m_end_time minus GameTime; for example, end 5000
				// and now 4940 give SecToHMS(60), and label 28070 shows m_total_supply.
				if(allianceStroe.m_end_time != 0)
				{
					m_ui_container[tran]["time_info"].active = true;
					m_ui_container[tran]["refresh_time"].text = Util.SecToHMS((int)(allianceStroe.m_end_time - TimerManager.GameTime()));
					m_ui_container[tran]["item_num"].text = DocmData.GetEscLabel(28070, allianceStroe.m_total_supply.ToString());
				}
				else
				{
					m_ui_container[tran]["time_info"].active = false;
					m_ui_container[tran]["item_num"].text = DocmData.GetLabel(28071);
				}


				// The test is strict less-than, so loyalty equal to the price (500 against 500)
				// still picks the can-buy button.
				if(PlayerModel.GetSelfPlayerDetail().m_cur_loyalty < allianceStroe.m_price)
				{
					m_ui_container[tran]["can_buy_tab_btn"].active = false;
					m_ui_container[tran]["no_buy_tab_btn"].active = true;
					m_ui_container[tran]["no_buy_item_price"].text = Util.LongValueToCommaString(allianceStroe.m_price);
				}
				else
				{
					m_ui_container[tran]["no_buy_tab_btn"].active = false;
					m_ui_container[tran]["can_buy_tab_btn"].active = true;
					m_ui_container[tran]["can_buy_item_price"].text = Util.LongValueToCommaString(allianceStroe.m_price);
				}
			}
			// Ticks every second after a one-second delay. Each non-empty fill schedules another
			// repeat, and CancelInvoke by name stops all of them at once.
			InvokeRepeating ("UpdateBasicItemTime", 1.0f, 1.0f);
		}
		else
		{
			// An empty list switches to the no-items state, and the message label depends on
			// whether the player can manage the alliance.
			m_ui_container ["store_tab"] ["no_calalog_status"].SetTab ();
			m_ui_container ["store_tab"] ["no_item_desc"].text = AllianceModel.CanManageAlliance() ? DocmData.GetLabel(28290) : DocmData.GetLabel(28199);
		}
	}
	
	//基础商店Item时间跳动
	private void UpdateBasicItemTime()
	{
		// Leaving the basic sub-tab stops the countdown only here, on its next tick, not at the
		// moment the tab changes.
		if(m_selected_shop_type != 2)
		{
			CancelInvoke ("UpdateBasicItemTime");
			return;
		}
		bool is_end_timer = false;
		for(int i = 0,count = m_shop_item_list.Count;i < count;i++)
		{
			// Untimed items are skipped and do not keep the timer alive; if none is timed, the
			// timer cancels after this pass.
			if(m_shop_item_list[i].m_end_time == 0)
				continue;
			is_end_timer = true;
			long end_time = m_shop_item_list[i].m_end_time - TimerManager.GameTime();
			m_ui_container[m_shop_tran_list[i]]["refresh_time"].text = Util.SecToHMS((int)end_time); 
			// At zero or below, the timer stops and the basic sub-tab is requested again with
			// re_pos false instead of the true used on tab switches. The loop keeps going, so each
			// item at or below zero in the same tick sends its own request.
			if(end_time <= 0)
			{
				CancelInvoke ("UpdateBasicItemTime");
				Hashtable hash_table = new Hashtable();
				hash_table.Add("re_pos", false);
				MsgManager.Broadcast (MsgHelper.Action ("AllianceStore", "action_basic_tab_btn"),hash_table);
			}
		}
		if (!is_end_timer) {
			CancelInvoke ("UpdateBasicItemTime");
		}
	}

	//联盟商品页面
	private void view_alliance_items_tab_btn(Hashtable map)
	{

		m_alliance_store_content_tab.SetTab (m_ui_container ["store_tab"].transform);
		m_shop_type_btn_group.ClickOnObject (m_ui_container ["alliance_items_tab_btn"].transform);
		// The value 4 makes UpdateBasicItemTime stop, and it is the value UpdateAllianceItemTime
		// checks for.
		m_selected_shop_type = 4;
		PlayerDetail player = PlayerModel.GetSelfPlayerDetail ();
		m_ui_container["loyalty_num"].text = Util.LongValueToCommaString(player.m_cur_loyalty);
		m_shop_item_list = (List<AllianceStoreItem>)map  ["alliance_item_list"];
		bool re_pos      = (bool)map                  ["re_pos"];
		if(m_shop_item_list.Count > 0)
		{
			m_ui_container ["store_tab"] ["shop_calalog_status"].SetTab ();
			m_shop_obj_list.GopInstantiate(m_shop_item_list.Count,ref m_shop_tran_list,re_pos,false);
			//设置具体购买信息
			for(int i = 0;i < m_shop_item_list.Count;i++)
			{
				Transform tran = m_shop_tran_list[i];
				AllianceStoreItem allianceStroe = m_shop_item_list[i];
				tran.name = Util.AddParam(allianceStroe.m_id) + Util.AddParam(i) + "alliance_shop_item";
				m_ui_container[tran]["basic_item_icon"].icon = allianceStroe.m_icon_name;
				m_ui_container[tran]["name_desc"].text = allianceStroe.m_name;
				m_ui_container[tran]["info_desc"].text = allianceStroe.m_desc;
				// Alliance items never show a timer here, and item_num always shows label 28070
				// with m_total_supply.
				m_ui_container[tran]["refresh_time"].active = false;
				m_ui_container[tran]["time_info"].active = false;
				m_ui_container[tran]["item_num"].text = DocmData.GetEscLabel(28070, allianceStroe.m_total_supply.ToString());

				// Uses the same strict less-than test as the basic store; each branch hides the
				// other branch's button and sets its own price label.
				if(PlayerModel.GetSelfPlayerDetail().m_cur_loyalty < allianceStroe.m_price)
				{
					m_ui_container[tran]["can_buy_tab_btn"].active = false;
					m_ui_container[tran]["no_buy_item_price"].text = Util.LongValueToCommaString(allianceStroe.m_price);
				}
				else
				{
					m_ui_container[tran]["no_buy_tab_btn"].active = false;
					m_ui_container[tran]["can_buy_item_price"].text = Util.LongValueToCommaString(allianceStroe.m_price);
				}
			}
		}
		else
		{
			m_ui_container ["store_tab"] ["no_calalog_status"].SetTab ();
			m_ui_container ["store_tab"] ["no_item_desc"].text = AllianceModel.CanManageAlliance() ? DocmData.GetLabel(28290) : DocmData.GetLabel(28199);
		}
	}
	
	//联盟商品Item时间跳动
	private void UpdateAllianceItemTime()
	{
		// Mirrors UpdateBasicItemTime for type 4 but has no untimed skip. Every row's refresh_time
		// is rewritten, and a row at or below zero stops the timer and requests the alliance items
		// sub-tab again with re_pos false.
		if(m_selected_shop_type != 4)
		{
			CancelInvoke ("UpdateAllianceItemTime");
			return;
		}
		for(int i = 0,count = m_shop_item_list.Count;i < count;i++)
		{
			long end_time = m_shop_item_list[i].m_end_time - TimerManager.GameTime();
			m_ui_container[m_shop_tran_list[i]]["refresh_time"].text = Util.SecToHMS((int)end_time); 
			if(end_time <= 0)
			{
				CancelInvoke ("UpdateAllianceItemTime");
				Hashtable hash_table = new Hashtable();
				hash_table.Add("re_pos", false);
				MsgManager.Broadcast (MsgHelper.Action ("AllianceStore", "action_alliance_items_tab_btn"),hash_table);
			}
		}
		
	}


	//目录
	private void view_catalog_tab_btn(Hashtable map){
		// Clearing the shop selection stops the basic countdown on its next tick, and the catalog
		// opens on combat with re_pos true.
		m_selected_shop_type = -1;
		m_alliance_store_type_btn_group.ClickOnObject (m_ui_container ["catalog_tab_btn"].transform);
		m_alliance_store_head_tab.SetTab (m_ui_container ["catalog_header_tab"].transform);
		m_selected_catalog_type = 2;
		Hashtable hash_table = new Hashtable();
		hash_table.Add("re_pos", true);
		MsgManager.Broadcast (MsgHelper.Action ("AllianceStore", "action_combat_tab_btn"),hash_table);
	}

	//目录（战斗）页面
	private void view_combat_tab_btn (Hashtable map)
	{
		m_alliance_store_content_tab.SetTab (m_ui_container ["catalog_tab"].transform);
		m_catalog_type_btn_group.ClickOnObject (m_ui_container ["combat_tab_btn"].transform);
		m_selected_catalog_type = 2;
		// funds_num shows the alliance's m_cur_loyalty, the same figure the chancellor rows
		// compare prices against.
		AllianceDetail alliance = AllianceModel.GetSelfAlliance ();
		m_ui_container["funds_num"].text = Util.LongValueToCommaString(alliance.m_cur_loyalty);
		m_catalog_item_list = (List<AllianceStoreItem>)map  ["combat_item_list"];
		bool re_pos      = (bool)map                  ["re_pos"];

		// Managers get the chancellor list with buy and clear buttons, and others get the member
		// list with star tabs; only the visible list gets a row count. Combat toggles the two
		// roots' active flags directly, while the other categories go through
		// m_alliance_roots_catalog_tab.
		if (AllianceModel.CanManageAlliance ()) {
			m_ui_container ["chancellor_calalog_status"].active = true;
			m_ui_container ["member_calalog_status"].active = false;
				m_chancellor_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		} else {
			m_ui_container ["chancellor_calalog_status"].active = false;
			m_ui_container ["member_calalog_status"].active = true;
				m_member_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		}
	}
	//资源
	private void view_resource_tab_btn(Hashtable map){
		m_alliance_store_content_tab.SetTab (m_ui_container ["catalog_tab"].transform);
		m_catalog_type_btn_group.ClickOnObject (m_ui_container ["resource_tab_btn"].transform);
		m_selected_catalog_type = 3;
		AllianceDetail alliance = AllianceModel.GetSelfAlliance ();
		m_ui_container["funds_num"].text = Util.LongValueToCommaString(alliance.m_cur_loyalty);
		m_catalog_item_list = (List<AllianceStoreItem>)map  ["resource_item_list"];
		bool re_pos      = (bool)map                  ["re_pos"];
		if (AllianceModel.CanManageAlliance ()) {
			m_alliance_roots_catalog_tab.SetTab (m_ui_container ["chancellor_calalog_status"].transform);
			m_chancellor_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		} else {
			m_alliance_roots_catalog_tab.SetTab (m_ui_container ["member_calalog_status"].transform);
			m_member_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		}
	}
	//疾行
	private void view_speed_tab_btn(Hashtable map){
		m_alliance_store_content_tab.SetTab (m_ui_container ["catalog_tab"].transform);
		m_catalog_type_btn_group.ClickOnObject (m_ui_container ["speed_tab_btn"].transform);
		m_selected_catalog_type = 1;
		AllianceDetail alliance = AllianceModel.GetSelfAlliance ();
		m_ui_container["funds_num"].text = Util.LongValueToCommaString(alliance.m_cur_loyalty);
		m_catalog_item_list = (List<AllianceStoreItem>)map  ["speed_item_list"];
		bool re_pos      = (bool)map                  ["re_pos"];
		if (AllianceModel.CanManageAlliance ()) {
			m_alliance_roots_catalog_tab.SetTab (m_ui_container ["chancellor_calalog_status"].transform);
			m_chancellor_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		} else {
			m_alliance_roots_catalog_tab.SetTab (m_ui_container ["member_calalog_status"].transform);
			m_member_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		}
	}
	//杂项
	private void view_misc_tab_btn(Hashtable map){
		m_alliance_store_content_tab.SetTab (m_ui_container ["catalog_tab"].transform);
		m_catalog_type_btn_group.ClickOnObject (m_ui_container ["misc_tab_btn"].transform);
		m_selected_catalog_type = 0;
		AllianceDetail alliance = AllianceModel.GetSelfAlliance ();
		m_ui_container["funds_num"].text = Util.LongValueToCommaString(alliance.m_cur_loyalty);
		m_catalog_item_list = (List<AllianceStoreItem>)map  ["misc_item_list"];
		bool re_pos      = (bool)map                  ["re_pos"];
		if (AllianceModel.CanManageAlliance ()) {
			m_alliance_roots_catalog_tab.SetTab (m_ui_container ["chancellor_calalog_status"].transform);
			m_chancellor_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		} else {
			m_alliance_roots_catalog_tab.SetTab (m_ui_container["member_calalog_status"].transform);
			m_member_catalog_obj_list.SetLayerMaxIdx(m_catalog_item_list.Count,re_pos,false);
		}
	}
	//成员
	private void SetMemberAllianceCatalogItemValue(Transform tran,int idx){
		// Fill callback for member rows. idx indexes m_catalog_item_list, so that list must
		// already hold the chosen category when SetLayerMaxIdx runs.
		AllianceStoreItem catalog_item = m_catalog_item_list [idx];
		m_ui_container [tran].transform.name = Util.AddParam(catalog_item.m_id) + Util.AddParam(idx) + "member_catalog_list_item";
		m_ui_container [tran] ["name_desc"].text = catalog_item.m_name;
		m_ui_container [tran] ["info_desc"].text = catalog_item.m_desc;
		m_ui_container [tran] ["catalog_item_icon"].icon = catalog_item.m_icon_name;
		// If m_self_star is false, the star tab shows. If it is true with m_star_num 0, the star
		// tab also shows; if true with m_star_num above 0, the unstar tab shows. When m_self_star
		// is true, the price goes into the unstar tab's funds_desc in both cases.
		if (catalog_item.m_self_star) {
			if(catalog_item.m_star_num == 0){
				m_ui_container [tran] ["member_unstar_tab"].active = false;
				m_ui_container [tran] ["member_star_tab"].active = true;
			}else{
				m_ui_container [tran] ["member_star_tab"].active = false;
				m_ui_container [tran] ["member_unstar_tab"].active = true;
			}
			m_ui_container [tran] ["member_unstar_tab"] ["funds_desc"].text = Util.LongValueToCommaString (catalog_item.m_price);
		} else {
			m_ui_container [tran] ["member_unstar_tab"].active = false;
			m_ui_container [tran] ["member_star_tab"].active = true;
			m_ui_container [tran] ["member_star_tab"] ["funds_desc"].text = Util.LongValueToCommaString (catalog_item.m_price);
		}
		m_ui_container [tran] ["item_catalog_num"].text = catalog_item.m_star_num.ToString ();
	}

	//相国、司空
	private void SetChancellorAllianceCatalogItemValue(Transform tran,int idx){
		AllianceStoreItem catalog_item = m_catalog_item_list [idx];
		m_ui_container [tran].transform.name = Util.AddParam(catalog_item.m_id) + Util.AddParam(idx) + "Chancellor_catalog_list_item";
		m_ui_container [tran] ["name_desc"].text = catalog_item.m_name;
		m_ui_container [tran] ["info_desc"].text = catalog_item.m_desc;
		m_ui_container [tran] ["catalog_item_icon"].icon = catalog_item.m_icon_name;
		AllianceDetail alliance = AllianceModel.GetSelfAlliance ();
		// The test is strict greater-than against alliance funds: price 300 with funds 300 shows
		// can-buy, while 301 shows no-buy.
		if (catalog_item.m_price > alliance.m_cur_loyalty) {
			m_ui_container [tran] ["can_buy_tab_btn"].active = false;
			m_ui_container [tran] ["no_buy_tab_btn"].active = true;
			m_ui_container [tran] ["no_buy_tab_btn"] ["funds_desc"].text = Util.LongValueToCommaString (catalog_item.m_price);
		} else {
			m_ui_container [tran] ["no_buy_tab_btn"].active = false;
			m_ui_container [tran] ["can_buy_tab_btn"].active = true;
			m_ui_container [tran] ["can_buy_tab_btn"] ["funds_desc"].text = Util.LongValueToCommaString (catalog_item.m_price);
		}
		m_ui_container [tran] ["item_catalog_num"].text = catalog_item.m_star_num.ToString ();
		// A positive m_star_num enables clear_btn; at 0, can_not_clear_btn shows instead.
		if (catalog_item.m_star_num > 0) {
			m_ui_container [tran] ["clear_btn"].active = true;
			m_ui_container [tran] ["can_not_clear_btn"].active = false;
		} else {
			m_ui_container [tran] ["clear_btn"].active = false;
			m_ui_container [tran] ["can_not_clear_btn"].active = true;
		}
	}

	//获得资金记录
	private void preview_funds_tab_btn(Hashtable map){
		// Sets the history header and content and selects the funds sub-tab, but hides
		// funds_loyalty_list_panel. Only view_funds_tab_btn shows it again, and only when its map
		// carries member_list.
		m_alliance_store_head_tab.SetTab (m_ui_container ["history_header_tab"].transform);
		m_alliance_store_content_tab.SetTab (m_ui_container["history_tab"].transform);
		m_History_type_btn_group.ClickOnObject (m_ui_container ["funds_tab_btn"].transform);
		m_alliance_buy_history_tab.SetTab (m_ui_container ["funds_loyalty_status"].transform);

		m_ui_container ["purchase_title_info"].active = false;
		m_ui_container ["funds_title_info"].active    = true;
		m_ui_container ["funds_loyalty_list_panel"].active = false;
	
	}
	private void view_funds_tab_btn(Hashtable map){
		// re_pos defaults to true when absent. Without member_list nothing changes, and the
		// previous list and row count stay.
		bool re_pos = true;
		if(map.ContainsKey("re_pos")){
			re_pos = (bool)map["re_pos"];
		}
		if (map.ContainsKey ("member_list")) {
			m_ui_container["funds_loyalty_list_panel"].active = true;
			m_history_loyalty_item_list = (List<PlayerBrief>)map["member_list"];		//获资历史列表初始
			m_history_funds_obj_list.SetLayerMaxIdx(m_history_loyalty_item_list.Count,re_pos,false);
		}
	}
	//购买记录
	private void view_purchase_tab_btn(Hashtable map){
		m_alliance_store_head_tab.SetTab (m_ui_container ["history_header_tab"].transform);
		m_alliance_store_content_tab.SetTab (m_ui_container["history_tab"].transform);
		m_History_type_btn_group.ClickOnObject (m_ui_container ["purchase_tab_btn"].transform);
		m_alliance_buy_history_tab.SetTab (m_ui_container ["purchase_list_status"].transform);
		m_ui_container ["funds_title_info"].active = false;
		m_ui_container ["purchase_title_info"].active = true;
		// Same defaults as the funds tab: re_pos is true if missing, and without
		// purchase_history_list the old m_historyitem_list and row count stay.
		bool re_pos = true;
		if(map.ContainsKey("re_pos")){
			re_pos = (bool)map["re_pos"];
		}
		if (map.ContainsKey ("purchase_history_list")) {   		//购买历史记录，初始
			m_historyitem_list = (List<AllianceShopPurchaseHistory>)map  ["purchase_history_list"];
			m_history_obj_list.SetLayerMaxIdx(m_historyitem_list.Count,re_pos,false);
		}
	}
	//购买记录
	private void SetAllianceHistoryItemValue(Transform tran,int idx){
		AllianceShopPurchaseHistory purchase_history = m_historyitem_list [idx];
		// The row name uses only the item name, so rows for the same item share a name.
		m_ui_container [tran].transform.name = Util.AddParam (purchase_history.m_item_name) + "history_purchase_list_item";
		m_ui_container [tran] ["name_desc"].text = purchase_history.m_user_name;
		m_ui_container [tran] ["item_desc"].text = purchase_history.m_item_name;
		m_ui_container [tran] ["time_desc"].text = Util.SecToYMDHMS (purchase_history.m_time);
	}

	//获取资金记录
	private void SetAllianceHistoryLoyaltyValue(Transform tran, int idx){
		PlayerBrief player_brief = m_history_loyalty_item_list [idx];
		m_ui_container [tran].transform.name = Util.AddParam (player_brief.m_user_name) + "history_loyalty_list_item";
		m_ui_container [tran] ["name_desc"].text = player_brief.m_user_name;
		m_ui_container [tran] ["funds_desc"].text = Util.LongValueToCommaString (player_brief.m_total_loyalty);
		// lotalty_desc shows total minus current loyalty; for example, a total of 1200 and a
		// current of 200 give 1000. funds_desc shows the total alone.
		m_ui_container [tran] ["lotalty_desc"].text = Util.LongValueToCommaString (player_brief.m_total_loyalty - player_brief.m_cur_loyalty);
	}
}
