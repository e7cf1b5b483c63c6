/*
 * Drives the window where the player picks a crystal to inlay into one slot of a server-side
 * equipment piece. Opening stores the equipment, the slot index and an optional callback message,
 * and the view then triggers action_select_crystal_page. That action loads the crystal list for
 * the slot type and passes it, with the current selection, to RenderView. A list click changes the
 * selection, and the get button opens the "Get" window with action_refresh as its callback, so the
 * page reloads and keeps the selection. The inlay button sends a network request and closes the
 * window on success, and closing fires the stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * 圣核镶嵌
 * 两种进入模式：
 *
 * 1->选择普通水晶
 * 2->选择特殊水晶
 * 
*/

public class ForgeHeroInlaySelectCrystalCtl : WindowBaseCtl
{
	/// <summary>
	/// Slot being filled; the code treats indexes 3 and above as special slots (slot_pos + 1 &gt;=
	/// 4).
	/// </summary>
	private int m_slot_pos = 0;
	private string m_callback = null;
	private SvrEquipment m_svr_equip = new SvrEquipment();
	private List<Matter> m_crystal_list = new List<Matter>();
	/// <summary>
	/// An m_id of -1 means nothing is selected; action_inlay_btn and the view both test for it.
	/// </summary>
	private Matter m_cur_select_crystal = new Matter();

	public ForgeHeroInlaySelectCrystalCtl()
	{
	
	}

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));

		m_svr_equip = (SvrEquipment)hash_param["svr_equip"];
        m_slot_pos = (int)hash_param["slot_pos"];

		// Cleared first so a callback from an earlier open cannot fire for this one.
		m_callback = null;
        if (hash_param.ContainsKey("callback"))
        {
			m_callback = (string)hash_param["callback"];
        }

		AddParam(hash_param, "svr_equip", m_svr_equip);

		RenderView(hash_param);
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));

        // Broadcast with an empty table and then cleared, so it fires at most once per open.
        if (!string.IsNullOrEmpty(m_callback))
		{
            MsgManager.Broadcast(m_callback, new Hashtable());
		}
		m_callback = null;

		RenderView(hash_param);
	}

	public IEnumerator action_select_crystal_page(Hashtable hash_param)
	{
		bool is_special_crystal = false;
        // Example: slot_pos 3 gives 4 >= 4, so the special list GetMatterList(4) is used; slot_pos
        // 2 gives 3, so the normal list GetMatterList(3) is used.
        if (m_slot_pos + 1 >= 4)
        {
			//特殊槽位
			is_special_crystal = true;
			m_crystal_list = MatterModel.GetMatterList(4);
        }
        else//普通槽位
        {
			m_crystal_list = MatterModel.GetMatterList(3);
        }

		// Starts at the -1 sentinel unless the caller passes cur_select_crystal, as action_refresh
		// does.
		m_cur_select_crystal = new Matter();
		m_cur_select_crystal.m_id = -1;
		if (hash_param.ContainsKey("cur_select_crystal"))
		{
			m_cur_select_crystal = (Matter)hash_param["cur_select_crystal"];
		}

		AddParam(hash_param, "is_special_crystal", is_special_crystal);
		AddParam(hash_param, "svr_equip", m_svr_equip);
		AddParam(hash_param, "crystal_list", m_crystal_list);
		AddParam(hash_param, "cur_select_crystal", m_cur_select_crystal);

		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_refresh(Hashtable hash_param)
	{
		// Re-runs the select page with the current selection, so the list reloads after crystals
		// are obtained without losing the pick.
		Hashtable param = new Hashtable();
		param.Add("cur_select_crystal", m_cur_select_crystal);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_select_crystal_page"), param);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_close_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action__d_crystal_list_item(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];

		// SetCrystalListItem builds the button name from Util.AddParam(matter.m_id), so the first
		// parameter is the crystal id; if parsing fails the selection is left unchanged.
		List<string> param_list = Util.GetParamList(tran.name);
		int crystal_id = 0;
		if (!int.TryParse(param_list[0], out crystal_id))
		{
			Debug.LogError("param error");
			yield break;
		}

        // Uses the same slot rule as action_select_crystal_page, so the id is looked up in the
        // category the list was built from.
        if (m_slot_pos + 1 >= 4)
        {
			m_cur_select_crystal = MatterModel.GetMatterById(4, crystal_id);
        }
        else
        {
			m_cur_select_crystal = MatterModel.GetMatterById(3, crystal_id);
        }

		AddParam(hash_param, "cur_select_crystal", m_cur_select_crystal);
		RenderView(hash_param);
	}

	public IEnumerator action_crystal_buff_list_item(Hashtable hash_param)
    {
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_get_crystal_btn(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("chest_type", 3);
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
        MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_cancel_btn(Hashtable hash_param)
	{
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_inlay_btn(Hashtable hash_param)
	{
		if (m_cur_select_crystal.m_id == -1)
		{
			Debug.LogError("must select one crystal");
			yield break;
		}

		// If the equipment id is no longer valid, the window closes instead of sending a request.
		if(!EquipmentModel.CheckSvrEquipValid(m_svr_equip.m_svr_equip_id))
		{
			Debug.LogError("the svr_equip id invalid, id = " + m_svr_equip.m_svr_equip_id.ToString());
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			yield break;
		}

        MdNetParam mdnp = EquipmentModel.RequestInsertCyrstal(m_svr_equip.m_svr_equip_id, m_cur_select_crystal.m_id, m_slot_pos);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		// A nonzero error code leaves the window open; only a zero code closes it.
		int err_code = NetProtocol.GetErrCode(mdnp, true);

        if (err_code != 0)
        {
			yield break;
        }
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
	}
}
