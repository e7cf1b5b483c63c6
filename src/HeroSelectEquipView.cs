/*
 * Renders the equipment-picking window from tables built by the HeroSelectEquip controller. The
 * window has a scrolling list of candidate items, a details panel for the selected one with
 * economy and military buff comparisons, and a status area whose tab says whether the item can be
 * worn, can be taken off, or that nothing is selected. SetHeroSelectEquipPage rebuilds everything,
 * while view__d_equip_item only swaps the selection. SetEquipItem fills list rows and records rows
 * with a running soul-item countdown in m_weared_soul_equips. A one-second repeating timer updates
 * those countdowns and asks the controller to rebuild the page when one expires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSelectEquipView : WindowBaseView
{
	private UIPlayTween m_play_tween;
	/// <summary>
	/// Holds only the page itself, so setting its tab just shows the page.
	/// </summary>
	private TabGroup m_hero_select_equip_tab_group = new TabGroup ();
	
	/// <summary>
	/// Switches between the list layout and the empty-list layout.
	/// </summary>
	private TabGroup m_select_equip_tab_group = new TabGroup ();
	/// <summary>
	/// Switches between the plain and the suit status roots; the chosen root is kept in
	/// select_equip_status_tran.
	/// </summary>
	private TabGroup m_select_set_tab_group = new TabGroup();
	/// <summary>
	/// Status root for the current selection. The status-tab helpers index into it, so it must be
	/// set before they run.
	/// </summary>
	private Transform select_equip_status_tran;
	private InstantianObjList m_equip_list_panel_inst = new InstantianObjList ();
	
	private CameraView m_equip_buff_list_scroll_view = new CameraView();
	private ObjInstantian m_economy_buff_instant = new ObjInstantian();
	private ObjInstantian m_militaty_buff_instant = new ObjInstantian();

	private int m_equip_pos;
	private List<SvrEquipment> m_svr_equip_list= new List<SvrEquipment>();
	private SvrEquipment m_cur_select_equip = new SvrEquipment();
	/// <summary>
	/// Rows whose soul item has a running end time, keyed by row transform. Rebuilt on every page
	/// or selection render, and read by the countdown timer.
	/// </summary>
	private Dictionary< Transform , SvrEquipment > m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();
	private Dictionary<int , List<EquipBuffBrief> > m_economy_compare_dic = new Dictionary<int, List<EquipBuffBrief>>();
	private Dictionary<int , List<EquipBuffBrief> > m_militaty_compare_dic = new Dictionary<int, List<EquipBuffBrief>>();
	#region init
	/// <summary>
	/// Widget names prepared in view_init before they are looked up.
	/// </summary>
	static string[] needAddWidgetObj = {
		"hero_select_equip_page",
		"select_equip_tab_group",
		"have_equip_tab_status",
		"no_equip_tab_status"
	};
	public override void view_init(Hashtable hash_param)
	{
		base.view_init (hash_param);
		m_ui_container.Prepare (needAddWidgetObj);
		// The tween plays on the window root itself.
		m_play_tween = m_trans.GetComponent<UIPlayTween> ();
		m_play_tween.tweenTarget = m_trans.gameObject;
		m_hero_select_equip_tab_group.AddTab (m_ui_container ["hero_select_equip_page"].transform);
		m_select_equip_tab_group.AddTab (m_ui_container[ "select_equip_tab_group"]["have_equip_tab_status"].transform);
		m_select_equip_tab_group.AddTab (m_ui_container[ "select_equip_tab_group"]["no_equip_tab_status"].transform);
		m_select_set_tab_group.AddTab (m_ui_container[ "hero_select_equip_page"]["select_equip_status_root"].transform);
		m_select_set_tab_group.AddTab (m_ui_container[ "hero_select_equip_page"]["select_set_equip_status_root"].transform);
		m_equip_buff_list_scroll_view.Init( m_ui_container[ "equip_buff_list_scroll_view"].transform , CameraView.ScrollDirection.Vertical);
		// SetEquipItem is registered as the per-row callback, so each row is filled from
		// m_svr_equip_list by its index.
		m_equip_list_panel_inst.Init (m_ui_container ["equip_list_panel"].transform, m_ui_container ["equip_list_root"].transform, null , 0f, 150, 4, InstantianObjList.ScrollDirection.Vertical, false);
		m_equip_list_panel_inst.SetDynamic (new InstantianObjList.OnInitializeItem (SetEquipItem));
		// Economy and military buff rows get separate roots under the same scroll view.
		m_economy_buff_instant.Init(m_ui_container[ "equip_buff_list_scroll_view"][ "equip_buff_economy_root" ].transform, 40f , 0f , 1 );
		m_militaty_buff_instant.Init(m_ui_container[ "equip_buff_list_scroll_view"][ "equip_buff_militaty_root" ].transform, 40f , 0f , 1 );
	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		// Opening makes the window clickable, plays the tween forward, then asks the controller to
		// build the page with the same parameters.
		UiUtil.SetClickable (m_trans, true);
		m_ui_container [m_trans].active = true;
		m_play_tween.Play (true);
		int page_state = 0;
		switch(page_state)
		{
		case 0:
			MsgManager.Broadcast (MsgHelper.Action ("HeroSelectEquip", "action_hero_select_equip_page"), hash_param);
			break;
		default:
			break;
		}

		yield return null;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		// Turns clicking off for the window and turns the returned collider back on. Without a
		// tween, the root is hidden at once.
		BoxCollider max_box_collider = UiUtil.SetClickable (transform, false);
		if (max_box_collider != null) 
		{
			max_box_collider.enabled = true;
		}
		if (m_play_tween != null) 
		{
			m_play_tween.Play (false);
		} else 
		{
			m_ui_container[m_trans].active = false;
		}
		yield return null;
	}
	#endregion

	#region hero select equip page

	public void view_hero_select_equip_page( Hashtable hash_param )
	{
		SetHeroSelectEquipPage (hash_param);
	}

	
	private void SetHeroSelectEquipPage( Hashtable hash_param )
	{
		// Cancels any earlier countdown timer, so repeated renders never stack repeating invokes.
		CancelInvoke ("UpdateHeroSelectEquipPage");
		m_hero_select_equip_tab_group.SetTab ("hero_select_equip_page");
		m_equip_pos = (int)(hash_param["equip_pos"]);
		m_svr_equip_list = (List<SvrEquipment>)(hash_param["svr_equip_list"]);
		m_cur_select_equip = (SvrEquipment)(hash_param["cur_select_equip"]);
		m_economy_compare_dic = (Dictionary<int, List<EquipBuffBrief>>)(hash_param["economy_compare_dic"]);
		m_militaty_compare_dic = (Dictionary<int, List<EquipBuffBrief>>)(hash_param["militaty_compare_dic"]);
		m_weared_soul_equips = new Dictionary<Transform , SvrEquipment > ();
		// The title shows the slot's name.
		m_ui_container["window_top_root"]["title_desc"].text = DocmData.GetEquipPosName( m_equip_pos );

		// A suit id of 0 or more picks the suit status root, and a negative id picks the plain
		// one. This must happen before the tab helpers below, which index into the chosen root.
		if( m_cur_select_equip.m_ge.m_suit_id >= 0 )
		{
			select_equip_status_tran = m_ui_container[ "hero_select_equip_page" ][ "select_set_equip_status_root" ].transform;
			m_select_set_tab_group.SetTab ( select_equip_status_tran );
		}else
		{
			select_equip_status_tran = m_ui_container[ "hero_select_equip_page" ][ "select_equip_status_root" ].transform;
			m_select_set_tab_group.SetTab ( select_equip_status_tran );
		}


		// An empty candidate list shows the empty layout and hides the info panel.
		if(m_svr_equip_list.Count > 0)
		{
			SetHaveEquipTabStatus(hash_param);
		}else
		{
			SetNoEquipTabStatus(hash_param);
		}

		// Sets the countdown text at once, so rows don't wait a second for the first tick.
		foreach( Transform key_tran in m_weared_soul_equips.Keys )
		{
			SvrEquipment equip = m_weared_soul_equips[ key_tran ];
			long left_time = equip.m_end_time - TimerManager.GameTime();
			m_ui_container[ key_tran ][ "soul_status" ][ "time_left_desc" ].text = Util.SecToHMS( (int)left_time);
		}
		
		// Ticks every second, starting one second from now.
		InvokeRepeating ("UpdateHeroSelectEquipPage", 1 , 1 );
	}



	private void UpdateHeroSelectEquipPage()
	{
		// The timer stops itself once the page is hidden.
		if(m_ui_container["hero_select_equip_page"].active == false)
		{
			CancelInvoke ("UpdateHeroSelectEquipPage");
			return ;
		}

		foreach( Transform key_tran in m_weared_soul_equips.Keys )
		{
			SvrEquipment equip = m_weared_soul_equips[ key_tran ];
			long left_time = equip.m_end_time - TimerManager.GameTime();
			// An expired countdown requests a full rebuild with only "equip_pos", so the
			// controller reselects its default item. The loop then returns instead of enumerating
			// further.
			if(left_time <= 0)
			{
				CancelInvoke ("UpdateForgePackPage");
				Hashtable param = new Hashtable ();
				param.Add ("equip_pos" , m_equip_pos );
				MsgManager.Broadcast (MsgHelper.Action ("HeroSelectEquip" , "action_hero_select_equip_page"), param);
				return ;
			}
			m_ui_container[ key_tran ][ "soul_status" ][ "time_left_desc" ].text = Util.SecToHMS( (int)left_time);
		}
	}

	#region back_btn
	public void view_hero_select_equip_back_btn(Hashtable hash_param)
	{
	}
	#endregion
	#region select_equip_tab
	private void SetHaveEquipTabStatus(Hashtable hash_param)
	{
		m_select_equip_tab_group.SetTab ("have_equip_tab_status");
		m_weared_soul_equips = new Dictionary<Transform , SvrEquipment > ();
		m_equip_list_panel_inst.SetLayerMaxIdx (m_svr_equip_list.Count , true, true );
		// An id of -1 means no selection, so the info panel is hidden and the status root shows
		// the not-selected tab.
		if( m_cur_select_equip.m_svr_equip_id != -1 )
		{
			SetSelectEquipInfoRoot( hash_param );
			SetSelectEquipStatusRoot();
		}else
		{
			m_ui_container[ "select_equip_info_root"].active = false;
			m_ui_container[select_equip_status_tran][ "equip_not_select_tab_status" ].SetTab ();
		}
	}

	private void SetSelectEquipStatusRoot()
	{
		// Worn items offer take-off. An unworn item is wearable only when the hero's level meets
		// its required level: level 20 against 25 shows the not-wear tab with 25 in its text.
		if( m_cur_select_equip.m_is_plan_equip == true )
		{
			m_ui_container[select_equip_status_tran][ "equip_put_off_tab_status" ].SetTab ();
		}else
		{
			int cur_hero_level = PlayerModel.GetSelfPlayerDetail ().m_level;
			if(cur_hero_level >= m_cur_select_equip.m_ge.m_require_level)
			{
				m_ui_container[select_equip_status_tran][ "equip_can_wear_tab_status"].SetTab ();
			}else
			{
				m_ui_container[select_equip_status_tran][ "equip_not_wear_tab_status"].SetTab ();
				m_ui_container[select_equip_status_tran][ "equip_not_wear_tab_status"]["hero_need_level_desc"].text
				= DocmData.GetEscLabel ( 47013 , m_cur_select_equip.m_ge.m_require_level.ToString() );
			}
		}
	}

	public void view__d_equip_item( Hashtable hash_param )
	{
		// Handles a row tap. Only the selection and comparisons change, and the list contents are
		// reused.
		m_cur_select_equip = (SvrEquipment) hash_param ["cur_select_equip"];
		m_economy_compare_dic = (Dictionary<int, List<EquipBuffBrief>>)(hash_param["economy_compare_dic"]);
		m_militaty_compare_dic = (Dictionary<int, List<EquipBuffBrief>>)(hash_param["militaty_compare_dic"]);

		if( m_cur_select_equip.m_ge.m_suit_id >= 0 )
		{
			select_equip_status_tran = m_ui_container[ "hero_select_equip_page" ][ "select_set_equip_status_root" ].transform;
			m_select_set_tab_group.SetTab ( select_equip_status_tran );
		}else
		{
			select_equip_status_tran = m_ui_container[ "hero_select_equip_page" ][ "select_equip_status_root" ].transform;
			m_select_set_tab_group.SetTab ( select_equip_status_tran );
		}

		SetSelectEquipInfoRoot (hash_param);
		
		// Cleared before the rows are laid out again; SetEquipItem re-adds the countdown rows as
		// it fills them, and the highlight follows the new selection.
		m_weared_soul_equips = new Dictionary<Transform , SvrEquipment > ();
		m_equip_list_panel_inst.SetLayerMaxIdx (m_svr_equip_list.Count , false , true );
		SetSelectEquipStatusRoot();
	}

	private void SetEquipItem(Transform trans, int index)
	{	
		SvrEquipment cur_svr_equip = m_svr_equip_list [index];
		// Encodes the equipment id in the row name, and the controller's action__d_equip_item
		// parses it back when the row is tapped.
		m_ui_container [trans].transform.name = Util.AddParam( cur_svr_equip.m_svr_equip_id ) + "equip_item";
		m_ui_container [trans] ["icon"].icon = cur_svr_equip.m_baisc.m_icon_name;
		m_ui_container [trans] ["quality_icon"].icon = DataUtil.GetIconName( ICON_TYPE.EQUIPMENT_QUALITY , cur_svr_equip.m_ge.m_level);
		// At most four crystal slots are drawn. An entry with id -1 hides its slot, and slots past
		// the end of the crystal list keep whatever state they had.
		for(int ii = 0; ii < cur_svr_equip.m_crystal_list.Count && ii < 4 ; ++ii)
		{
			Matter matter = cur_svr_equip.m_crystal_list[ii];
			if(matter.m_id == -1)
			{
				m_ui_container[trans][ Util.AddParam( ii ) + "slot_crystal_info"].active = false;
			}else
			{
				m_ui_container[trans][ Util.AddParam( ii ) + "slot_crystal_info"].active = true;
				m_ui_container[trans][ Util.AddParam( ii ) + "slot_crystal_info"]["icon"].icon = matter.m_icon_name;//crystal icon
			}
		}

		// Selection is matched by id, so a selection re-read from the model still highlights its
		// row.
		bool is_select = ( cur_svr_equip.m_svr_equip_id == m_cur_select_equip.m_svr_equip_id ) ? true : false;
		m_ui_container [trans]["tab_selected_status"].active = is_select;
		m_ui_container [trans]["tab_unselect_status"].active = !is_select;
		bool is_limit_time_equip = ( cur_svr_equip.m_status == 2 ) ? true : false;
		bool is_soul_equip = ( cur_svr_equip.m_ge.m_category  == 1 ) ? true : false;
		m_ui_container [trans]["normal_status"].active = !is_soul_equip;
		m_ui_container [trans]["soul_status"].active = is_soul_equip;
		m_ui_container [trans]["wear_status"].active = cur_svr_equip.m_is_plan_equip;
		m_ui_container [trans]["unwear_status"].active = !cur_svr_equip.m_is_plan_equip;

		if(is_soul_equip == true)
		{
			// Limited-time items (status 2) or items with an end time count down to m_end_time;
			// otherwise the configured up_effect_time is shown. For example, end 5000 at game time
			// 4940 shows 60 seconds.
			long left_time = ( is_limit_time_equip == true || cur_svr_equip.m_end_time > 0 ) ? cur_svr_equip.m_end_time - TimerManager.GameTime () :((SoulEquip)cur_svr_equip.m_ge.m_param).m_up_effect_time;
			m_ui_container [trans]["soul_status"]["time_left_desc"].text = Util.SecToHMS ( (int)left_time );
		}

		// Only soul items with a running countdown are tracked for the timer. Removing first lets
		// a reused row be re-added without a duplicate-key exception.
		if( (is_limit_time_equip == true && is_soul_equip == true )
		   || (is_soul_equip == true && cur_svr_equip.m_end_time > 0) )
		{
			if(m_weared_soul_equips.ContainsKey( trans ) )
			{
				m_weared_soul_equips.Remove( trans );
			}
			
			m_weared_soul_equips.Add (trans , cur_svr_equip);
		}else
		{
			m_weared_soul_equips.Remove( trans );
		}

		// The lock background shows when EquipmentModel reports the item's slot as not unlocked.
		if( EquipmentModel.IsUnlockSpecialSlotByPos( cur_svr_equip.m_ge.m_pos )== true )
		{
			m_ui_container [trans]["lock_item_bg"].active = false;
			m_ui_container [trans]["unlock_item_bg"].active = true;
		}else
		{
			m_ui_container [trans]["lock_item_bg"].active = true;
			m_ui_container [trans]["unlock_item_bg"].active = false;
		}

		// The required level turns red when the hero's level is below it.
		int cur_hero_level = PlayerModel.GetSelfPlayerDetail ().m_level;
		m_ui_container[trans][ "require_level_desc" ].text = DocmData.GetEscLabel( 14 , cur_svr_equip.m_ge.m_require_level.ToString());
		if(cur_hero_level >= cur_svr_equip.m_ge.m_require_level)
		{
			m_ui_container[trans][ "require_level_desc" ].color = UiUtil.StaticColor.Color_GT_White1;
		}else
		{
			m_ui_container[trans][ "require_level_desc" ].color = UiUtil.StaticColor.Color_GT_Red1;
		}
		
	}

	private void SetNoEquipTabStatus(Hashtable hash_param)
	{
		m_select_equip_tab_group.SetTab ("no_equip_tab_status");
		m_ui_container ["select_equip_info_root"].active = false;
		m_ui_container[select_equip_status_tran][ "equip_not_select_tab_status" ].SetTab ();
	}
	#endregion

	#region select_equip_info_root
	private void SetSelectEquipInfoRoot( Hashtable hash_param )
	{
		m_ui_container [ "select_equip_info_root"]["equip_name_desc"].text = m_cur_select_equip.m_baisc.m_name;
		// Soul items (category 1) also show their base and upgraded effect durations.
		if( m_cur_select_equip.m_ge.m_category == 1 )
		{
			long base_effect_time = ( (SoulEquip) m_cur_select_equip.m_ge.m_param).m_effect_time;
			long up_effect_time = ( (SoulEquip) m_cur_select_equip.m_ge.m_param ).m_up_effect_time;
			m_ui_container [ "select_equip_info_root"][ "soul_status" ].active = true;
			m_ui_container [ "select_equip_info_root"][ "soul_status" ][ "base_effect_time_desc" ].text = Util.SecToHMS ( (int)base_effect_time );
			m_ui_container [ "select_equip_info_root"][ "soul_status" ][ "up_effect_time_desc" ].text = Util.SecToHMS ( (int)up_effect_time );
		}else
		{
			m_ui_container [ "select_equip_info_root"][ "soul_status" ].active = false;
		}

		// The scroll view is updated after both buff lists are rebuilt, so it works on the new
		// content.
		SetEquipBuffListScrollView (hash_param);
		m_equip_buff_list_scroll_view.UpdateView (true, true , true);
	}

	private void SetEquipBuffListScrollView( Hashtable hash_param )
	{
		List<Transform > trans_list = new List<Transform> ();
		// Counts entries across all status keys so exactly that many rows are created, then fills
		// them in dictionary order; the count guard stops early if fewer rows come back. For
		// example, {1: [a, b], 2: [c]} gives three rows, with a and b green and c red.
		int economy_cnt = 0;
		foreach( int key in m_economy_compare_dic.Keys )
		{
			economy_cnt += m_economy_compare_dic [ key ].Count;
		}
		m_economy_buff_instant.Instantiate(economy_cnt , ref trans_list , true);
		int trans_cnt = 0;
		foreach( int key in m_economy_compare_dic.Keys )
		{
			List<EquipBuffBrief> buff_list = m_economy_compare_dic [ key ];
			for(int ii = 0; ii < buff_list.Count; ++ ii )
			{
				if(trans_cnt < trans_list.Count)
				{
					SetBuffItem( trans_list [ trans_cnt ], key , buff_list [ ii ] );
					trans_cnt ++;
				}
			}
		}

		// The military list repeats the same steps in its own root.
		trans_list = new List<Transform> ();
		int militaty_cnt = 0;
		foreach( int key in m_militaty_compare_dic.Keys )
		{
			militaty_cnt += m_militaty_compare_dic [ key ].Count;
		}	
		m_militaty_buff_instant.Instantiate(militaty_cnt , ref trans_list , true);
		trans_cnt = 0;
		foreach( int key in m_militaty_compare_dic.Keys )
		{
			List<EquipBuffBrief> buff_list = m_militaty_compare_dic [ key ];
			for(int ii = 0; ii < buff_list.Count; ++ ii )
			{
				if(trans_cnt < trans_list.Count)
				{
					SetBuffItem( trans_list [ trans_cnt ], key , buff_list [ ii ] );
					trans_cnt ++;
				}
			}
		}
	}

	/// <summary>
	/// Status 0 draws black, 1 green and 2 red, each with its own label format. Any other status
	/// sets only the name.
	/// </summary>
	private void SetBuffItem( Transform trans , int buff_compare_status , EquipBuffBrief buff )
	{
		m_ui_container [ trans ][ "name_desc" ].text = buff.m_name;
		if (buff_compare_status == 0) 
		{
			m_ui_container [ trans ]["num_desc"].text = DocmData.GetEscLabel( 5 ,  DataUtil.GetBuffRewardRealVal( buff.m_type , buff.m_min_num ).ToString() );
			m_ui_container [ trans ]["name_desc"].color = Color.black;
			m_ui_container [ trans ]["num_desc"].color = Color.black;
		}else if(buff_compare_status == 1)
		{
			m_ui_container [ trans ]["num_desc"].text = DocmData.GetEscLabel( 2 , DataUtil.GetBuffRewardRealVal( buff.m_type , buff.m_min_num ).ToString() );
			m_ui_container [ trans ]["name_desc"].color = Color.green;
			m_ui_container [ trans ]["num_desc"].color = Color.green;
		}else if(buff_compare_status == 2)
		{
			m_ui_container [ trans ][ "num_desc" ].text = DocmData.GetEscLabel( 29  , DataUtil.GetBuffRewardRealVal( buff.m_type , buff.m_min_num ).ToString() );
			m_ui_container [ trans ][ "name_desc" ].color = Color.red;
			m_ui_container [ trans ][ "num_desc" ].color = Color.red;
		}
	}

	public void view_check_detail_btn( Hashtable hash_param )
	{
	}

	public void view_unload_btn( Hashtable hash_param )
	{
	}

	public void view_wear_btn(Hashtable hash_param)
	{
	}
	#endregion

	#endregion

}
