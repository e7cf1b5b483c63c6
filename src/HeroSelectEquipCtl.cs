/*
 * Drives an equipment-picking window for one equipment slot of a hero plan. It gathers the
 * candidate items and buff comparisons from the models, puts them into the parameter table and
 * renders the view, and it handles row taps, detail pop-ups and wear or unload requests.
 * action_open must run first, because it sets the slot and plan that every later action reads. The
 * selected item lives in m_cur_select_equip, where an id of -1 means nothing is selected, and wear
 * and unload refuse to act on it. After a server change, actions broadcast either a page refresh
 * or action_close, and action_close fires the opener's optional callback message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class HeroSelectEquipCtl : WindowBaseCtl 
{

	/// <summary>
	/// Slot being picked for, set in action_open and again from the page action's "equip_pos"
	/// entry.
	/// </summary>
	private int m_equip_pos;
	/// <summary>
	/// Plan being edited. A value of 0 sends wear and unload through EquipmentModel, and any other
	/// value sends them through CombatModeModel.
	/// </summary>
	private int m_plan_id;
	/// <summary>
	/// Message name broadcast on close, then cleared so it fires at most once per open.
	/// </summary>
	private string m_callback;
	private List<SvrEquipment> m_svr_equip_list = new List<SvrEquipment>();
	private SvrEquipment m_cur_select_equip = new SvrEquipment();
	/// <summary>
	/// Buff comparisons keyed by an int status that the view maps to colour and label. The economy
	/// table comes from CompareEquipBuffChange with first argument 1, the military table from first
	/// argument 0.
	/// </summary>
	private Dictionary<int , List<EquipBuffBrief> > m_economy_compare_dic = new Dictionary<int, List<EquipBuffBrief>>();
	private Dictionary<int , List<EquipBuffBrief> > m_militaty_compare_dic = new Dictionary<int, List<EquipBuffBrief>>();
	#region ACTION
	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_init (hash_param));
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));
		// "pos" is required, since unboxing a missing entry throws. The plan defaults to the
		// player's current hero plan unless "plan_id" is passed.
		m_equip_pos = (int)(hash_param["pos"]);
		m_plan_id = PlayerModel.GetSelfPlayerDetail ().m_hero_plan_id;
		if(hash_param.ContainsKey("plan_id"))
		{
			m_plan_id = (int)(hash_param["plan_id"]);
		}
		m_callback = null;
		if(hash_param.ContainsKey("callback"))
		{
			m_callback = (string)hash_param["callback"];
		}
		// Stored under "equip_pos", the key that action_hero_select_equip_page reads.
		AddParam (hash_param , "equip_pos" , m_equip_pos);
		RenderView(hash_param);
	}

	
	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));
		// Fires the opener's callback with an empty table.
		if(!string.IsNullOrEmpty(m_callback))
		{
			MsgManager.Broadcast(m_callback , new Hashtable());
		}
		m_callback = null;
		RenderView(hash_param);
	}

	public IEnumerator action_hero_select_equip_page(Hashtable hash_param)
	{
		// The selection defaults to the first candidate, or to a sentinel with id -1 when the list
		// is empty. An explicit "cur_select_equip", as sent by the refresh action, overrides both.
		m_equip_pos = (int)hash_param["equip_pos"];
		m_svr_equip_list = EquipmentModel.GetPlanEquipPackageList (m_equip_pos, m_plan_id);
		if(m_svr_equip_list.Count > 0)
		{
			m_cur_select_equip = m_svr_equip_list[0];
		}else
		{
			m_cur_select_equip = new SvrEquipment();
			m_cur_select_equip.m_svr_equip_id = -1;
		}

		if( hash_param.ContainsKey("cur_select_equip") )
		{
			m_cur_select_equip = ( SvrEquipment ) hash_param["cur_select_equip"];
		}

		// Empty tables stay in place when nothing is selected, so the view always receives
		// non-null comparison dictionaries.
		m_economy_compare_dic = new Dictionary<int, List<EquipBuffBrief>> ();
		m_militaty_compare_dic = new Dictionary<int, List<EquipBuffBrief>> ();
		if(m_cur_select_equip.m_svr_equip_id != -1)
		{
			m_economy_compare_dic = EquipmentModel.CompareEquipBuffChange ( 1 , m_cur_select_equip , m_equip_pos , m_plan_id );
			m_militaty_compare_dic = EquipmentModel.CompareEquipBuffChange ( 0 , m_cur_select_equip , m_equip_pos , m_plan_id );
		}

		// These are the keys the view's SetHeroSelectEquipPage casts back out.
		AddParam (hash_param, "equip_pos", m_equip_pos);
		AddParam (hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam (hash_param, "cur_select_equip", m_cur_select_equip);
		AddParam (hash_param, "economy_compare_dic", m_economy_compare_dic);
		AddParam (hash_param, "militaty_compare_dic", m_militaty_compare_dic);
		RenderView (hash_param);
		yield break;
	}

	public IEnumerator action_refresh_hero_select_equip_page( Hashtable hash_param )
	{
		// Re-reads the selection by id after another window may have changed it. If the lookup
		// returns id -1, the key is left out, so the page falls back to its first candidate.
		m_cur_select_equip = EquipmentModel.GetSvrPlanEquipment ( m_cur_select_equip.m_svr_equip_id , m_plan_id );
		Hashtable param = new Hashtable ();
		param.Add ("equip_pos" , m_equip_pos);
		if(m_cur_select_equip.m_svr_equip_id != -1)
		{
			param.Add ("cur_select_equip" , m_cur_select_equip);
		}
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_hero_select_equip_page"), param);
		RenderView (hash_param);
		yield break;
	}

	public IEnumerator action_hero_select_equip_back_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"), new Hashtable ());
		RenderView (hash_param);
		yield break;
	}

	public IEnumerator action__d_equip_item( Hashtable hash_param )
	{


		// The row's name carries the equipment id as its first parameter, written there by the
		// view's SetEquipItem. A non-numeric name logs an error and leaves the page unchanged.
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList (tran.name);
		long equip_id = 0;
		if(!System.Int64.TryParse(param_list[0], out equip_id))
		{
			Debug.LogError("param error");
			yield break;
		}

		m_cur_select_equip = EquipmentModel.GetSvrPlanEquipment ( equip_id , m_plan_id );
		m_economy_compare_dic = EquipmentModel.CompareEquipBuffChange ( 1 , m_cur_select_equip , m_equip_pos , m_plan_id );
		m_militaty_compare_dic = EquipmentModel.CompareEquipBuffChange ( 0 , m_cur_select_equip , m_equip_pos , m_plan_id );

		AddParam (hash_param, "cur_select_equip", m_cur_select_equip);
		AddParam (hash_param, "economy_compare_dic", m_economy_compare_dic);
		AddParam (hash_param, "militaty_compare_dic", m_militaty_compare_dic);
		RenderView (hash_param);
		yield break;
	}

	public IEnumerator action_check_detail_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable ();
		param.Add ("status", 1);
		param.Add ("svr_equip" , m_cur_select_equip );
		// The detail window calls back into the refresh action, so changes made there show up
		// here.
		param.Add ("callback" , MsgHelper.Action (m_cur_plugin, "action_refresh_hero_select_equip_page") );
		MsgManager.Broadcast (MsgHelper.Action ("ForgePack" , "action_open"), param);
		RenderView (hash_param);
		yield break;
	}

	public IEnumerator action_set_detail_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable ();
		param.Add ("suit_id" , m_cur_select_equip.m_ge.m_suit_id );
		MsgManager.Broadcast (MsgHelper.Action ("SuitDetail", "action_open"), param);
		yield break;
	}

	public IEnumerator action_unload_btn( Hashtable hash_param )
	{
		// Unloading needs a real selection that is currently worn in the plan.
		if(m_cur_select_equip.m_svr_equip_id == -1 || m_cur_select_equip.m_is_plan_equip == false)
		{
			Debug.LogError("you must select one equipment or the equipment not wear" );
			yield break;
		}

		MdNetParam mdnp;
		// Plan 0 unloads by the item's own m_pos. Other plans use its m_plan_pos with last
		// argument 1, where wearing passes 0.
		if(m_plan_id == 0)
		{
			mdnp = EquipmentModel.RequestPutOffEquip ( m_cur_select_equip.m_svr_equip_id , m_cur_select_equip.m_pos );
		}else
		{
			mdnp = CombatModeModel.RequestSetHeroPlanEquip( m_plan_id , m_cur_select_equip.m_svr_equip_id , m_cur_select_equip.m_plan_pos , 1 );
		}

		yield return StartCoroutine ( NetProtocol.SyncRequest( mdnp ) );
		// A non-zero error stops here without a refresh. Otherwise the page is rebuilt to show the
		// new worn state.
		int err_code = NetProtocol.GetErrCode (mdnp, true);
		if (err_code != 0)
		{
			yield break;
		}

		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_refresh_hero_select_equip_page"), new Hashtable ());
	}

	public IEnumerator action_wear_btn( Hashtable hash_param )
	{
		// Wearing needs a real selection that is not already worn.
		if(m_cur_select_equip.m_svr_equip_id == -1 || m_cur_select_equip.m_is_plan_equip == true)
		{
			Debug.LogError("you must select one equipment or the equipment is already weared ");
			yield break;
		}




		// A soul item (category 1) with no positive end time, worn into the player's active hero
		// plan, first shows a two-button confirmation whose left button leads to action_ok_wear.
		// Every other case goes straight to action_ok_wear.
		if( m_cur_select_equip.m_ge.m_category == 1  
		   && m_cur_select_equip.m_end_time <= 0 ) {

			if( m_plan_id == PlayerModel.GetSelfPlayerDetail().m_hero_plan_id ) {
					
				Hashtable err_param = new Hashtable ();
				err_param.Add ("status" , 0 );
				// Inside this branch m_end_time is not positive, so the shown time comes from the
				// item's configured up_effect_time, with negatives clamped to 0.
				long up_effect_time = m_cur_select_equip.m_end_time > 0 ? m_cur_select_equip.m_end_time - TimerManager.GameTime () : ( (SoulEquip)m_cur_select_equip.m_ge.m_param ).m_up_effect_time;
				if(up_effect_time < 0 )
				{
					up_effect_time = 0;
				}
				err_param.Add ("content" , DocmData.GetEscLabel (47218 , Util.SecToString( up_effect_time)));
				err_param.Add ("button_num" , 2);
				err_param.Add ("left_btn_lb" , DocmData.GetLabel (47012));
				err_param.Add ("right_btn_lb" , DocmData.GetLabel (17 ));
				err_param.Add ("left_callback" , MsgHelper.Action (m_cur_plugin, "action_ok_wear" ));
				MsgManager.Broadcast (MsgHelper.Action ("Error", "action_open"), err_param );
				yield break;

			}

		}


		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_ok_wear" ), new Hashtable ());

	}

	public IEnumerator action_ok_wear( Hashtable hash_param )
	{
		MdNetParam mdnp;
		// Wears into the window's slot m_equip_pos, not a position stored on the item.
		if(m_plan_id == 0)
		{
			mdnp = EquipmentModel.RequestPutOnEquip( m_cur_select_equip.m_svr_equip_id , m_equip_pos );
		}else
		{
			mdnp = CombatModeModel.RequestSetHeroPlanEquip( m_plan_id , m_cur_select_equip.m_svr_equip_id , m_equip_pos , 0 );
		}

		yield return StartCoroutine ( NetProtocol.SyncRequest( mdnp ) );
		int err_code = NetProtocol.GetErrCode (mdnp, true);
		if (err_code != 0)
		{
			yield break;
		}

		// Success closes the window, which also fires the opener's callback.
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"), new Hashtable ());
	}

	public IEnumerator action_soul_help_info_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable ();
		param.Add ("src_type" , 14 );
		MsgManager.Broadcast (MsgHelper.Action ("HelpInfo", "action_open"), param );
		yield break;
	}
	#endregion
}
