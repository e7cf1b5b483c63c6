/*
 * Coroutine controller for a buy dialog for one AllianceStoreItem. action_open stores the item in
 * m_asi. Each buy action parses an entered count, sends a buy or exchange request for m_asi.m_id,
 * then closes the dialog and asks AllianceStore to refresh.
 */
using UnityEngine;
using System.Collections;

public class AllianceStoreBuyCtl : WindowBaseCtl {
	private AllianceStoreItem m_asi;
	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_init (hash_param));
	}
	public override IEnumerator	action_open(Hashtable hash_param){
		yield return StartCoroutine (base.action_open (hash_param));
		// Both keys must be present, since unboxing a missing page_state throws. The m_asi set
		// here is what both buy actions read later.
		int page_state = (int)hash_param ["page_state"];
		m_asi = (AllianceStoreItem)hash_param ["asi"];
		AddParam (hash_param, "asi", m_asi);
		AddParam (hash_param, "page_state", page_state);
		RenderView (hash_param);
	}
	public override IEnumerator	action_close(Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_close (hash_param));
		RenderView (hash_param);
	}

	public IEnumerator action_close_btn(Hashtable hash_param){
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"));
		yield break;
	}
	
	//司空购买物品的数量
	public IEnumerator action_manage_buy_btn(Hashtable hash_param){
		string num_str = (string)hash_param ["manage_desc"];
		int num;
		// If manage_desc is not a valid integer, TryParse leaves num at 0 and 0 is sent. The close
		// and refresh below run whatever GetErrCode reports.
		int.TryParse (num_str, out num);
		MdNetParam mdnp = AllianceModel.RequestShopCatalogItemBuy(m_asi.m_id,num);
		
		yield return StartCoroutine (NetProtocol.SyncRequest (mdnp));
		
		NetProtocol.GetErrCode (mdnp, true);
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"));
		MsgManager.Broadcast (MsgHelper.Action( "AllianceStore" , "action_refresh_window") );
		yield break;
	}
	//成员购买物品的数量
	public IEnumerator action_member_buy_btn(Hashtable hash_param){
		string num_str = (string)hash_param ["member_desc"];
		int num;
		int.TryParse (num_str, out num);
		MdNetParam mdnp = AllianceModel.RequestShopCatalogItemExchange(m_asi.m_id,num);
		
		yield return StartCoroutine (NetProtocol.SyncRequest (mdnp));
		
		NetProtocol.GetErrCode (mdnp, true);
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"));
		MsgManager.Broadcast (MsgHelper.Action ("AllianceStore", "action_refresh_store_window"));
		yield break;
	}
}
