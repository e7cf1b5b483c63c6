/*
 * Drives the forge building's panel through coroutine actions. On open and on the main-page
 * action, it looks up in-progress equipment-forge actions, keeps the first one as the current job,
 * and passes is_forging and forging_action in the parameter table to RenderView. The buttons
 * either broadcast open messages to other panels or send a network request about the current job.
 * After a successful request, they broadcast action_forge_main_page to this plugin so the state is
 * queried and rendered again. Cancel, speed-up, help and free speed-up all read m_forging_action,
 * so an open or main-page action must have stored it first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ForgeCtl : BuildingBaseCtl {
	private int m_equip_category = 0;    // 锻造装备生产页面分类
	private int m_select_series_id;   // 锻造装备选择结果
	private int m_equip_forge_type; // 锻造GAME TYPE
	private bool m_is_forging = false;    // 是否有装备在锻造中
	/// <summary>
	/// Set by action_open and action_forge_main_page. The button actions read the action id from it
	/// without querying again.
	/// </summary>
	private ActionDetail m_forging_action = default(ActionDetail);    // 制造动作详情

	public ForgeCtl()
	{

	}

	#region 渲染

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		// Callers may supply the position; otherwise it is looked up by the forge building type,
		// so the base open receives it either way.
		if (false == hash_param.ContainsKey("building_pos")) {
			int building_pos = BuildingModel.GetPosByType((int)BUILDING_CLASS.EQUIPMENT_FORGE);

            hash_param.Add("building_pos", building_pos);
		}

		yield return StartCoroutine(base.action_open(hash_param));

		// Only the first in-progress forge action is kept. With an empty list, is_forging is
		// false, forging_action is not added, and m_forging_action keeps whatever it last held.
		// The view reads forging_action only when is_forging is true.
		List<ActionDetail> m_forging_action_list = ActionModel.GetActionDetailList((int)ACTION_TYPE.EQUIPMENT_FORGE, 0);
		m_is_forging = (m_forging_action_list.Count > 0) ? true : false;
		AddParam(hash_param, "is_forging", m_is_forging);
		if (m_is_forging) {
			m_forging_action = m_forging_action_list[0];
			AddParam(hash_param, "forging_action", m_forging_action);
		}

		RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        
		RenderView(hash_param);
	}

	/// <summary>
	/// 锻造区主页显示逻辑
	/// </summary>
	public IEnumerator action_forge_main_page(Hashtable hash_param)
	{
		// This repeats the query from action_open, so the page reflects jobs that have finished,
		// been cancelled or been sped up since the last render.
		List<ActionDetail> m_forging_action_list = ActionModel.GetActionDetailList((int)ACTION_TYPE.EQUIPMENT_FORGE, 0);
		m_is_forging = (m_forging_action_list.Count > 0) ? true : false;
		AddParam(hash_param, "is_forging", m_is_forging);
		if (m_is_forging) {
			m_forging_action = m_forging_action_list[0];
			AddParam(hash_param, "forging_action", m_forging_action);
		}

		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_back_btn(Hashtable hash_param)
	{
		// Closes this plugin by broadcasting to its own action_close rather than calling it
		// directly.
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		yield break;
	}

	public IEnumerator action_soul_equip_info_root(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action("ForgeSoul", "action_open"), new Hashtable());
		yield break;
	}

	public IEnumerator action_common_equip_info_root(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action("ForgeNormal", "action_open"), new Hashtable());
		yield break;
	}

	public IEnumerator action_compose_matter_info_root(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action("ForgeCompose", "action_open"), new Hashtable());
		yield break;
	}

	public IEnumerator action_equip_package_info_root(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("status", 0);
		MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_open"), param);
		yield break;
	}

	public IEnumerator action_soul_parts_info_root(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("status", 0);
		MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_open"), param);
		yield break;
	}

	public IEnumerator action_crystal_material_info_root(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		// ForgeMatter serves two buttons: status 0 opens it for soul parts and status 1 for
		// crystal materials.
		param.Add("status", 1);
		MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_open"), param);
		yield break;
	}

	/// <summary>
	/// 取消装备锻造
	/// </summary>
	public IEnumerator action_forging_cancel_btn(Hashtable hash_param)
	{
		Hashtable err_param = new Hashtable();
        err_param.Add("status", 1);
        err_param.Add("content", DocmData.GetLabel(49147));
		// The dialog's confirm button routes back to action_ok_cancel, which turns cancelling into
		// a two-step confirmation.
		err_param.Add("confirm", MsgHelper.Action(m_cur_plugin, "action_ok_cancel"));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
		yield break;
	}

	/// <summary>
	/// 二次确认取消装备锻造
	/// </summary>
	public IEnumerator action_ok_cancel(Hashtable hash_param)
	{
		// 如果装备仍在制造中,则可以取消,否则返回
		ActionDetail ad = ActionModel.GetActionDetail(m_forging_action.m_action_id, (int)ACTION_STATUS.PROGRESSING);
		// The lookup is filtered by PROGRESSING status. Getting the invalid-id sentinel back means
		// the job is no longer in progress, so an error dialog is shown instead of sending a
		// cancel request.
		if (ad.m_action_id != ActionDetail.INVALID_ACTION_ID) {
			MdNetParam mdnp = ActionModel.RequestCancel(m_forging_action.m_action_id);
			yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
			int err_code = NetProtocol.GetErrCode(mdnp, true);
			// On a non-zero error code it logs and stops, which skips the refresh broadcasts and
			// the final RenderView.
			if (err_code != 0) {
				UnityEngine.Debug.LogError("the cancle equip forge failed, action_id=" + m_forging_action.m_action_id);
				yield break;
			}

			// 主界面,底部队列按钮
			MsgManager.Broadcast(MsgHelper.Action("Main", "action_refresh_progress_status"), new Hashtable());
			// Re-running the main page queries the forge actions again, so the forging panel
			// reflects that the job is gone.
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_main_page"), new Hashtable());
		}
		else {
			Hashtable err_param = new Hashtable();
            err_param.Add("status", 0);
            err_param.Add("content", DocmData.GetErrorDesc(10195));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
		}

		// Reached both after a successful cancel and after the error dialog.
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// 加速游戏币
	/// </summary>
	public IEnumerator action_forging_speed_up_btn(Hashtable hash_param)
	{
		Hashtable hash = new Hashtable();
		hash.Add("action_id", m_forging_action.m_action_id);
		// The SpeedUp panel receives this callback so it can return to a refreshed forge page.
		hash.Add("action_callback", MsgHelper.Action(m_cur_plugin, "action_forge_main_page"));
		MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), hash);
		yield break;
	}

	/// <summary>
	/// 建筑帮助面板
	/// </summary>
	private IEnumerator action_help_info_btn(Hashtable hash_param)
	{
		Hashtable hash_table = new Hashtable();
		// The help panel is keyed by building source type plus this building's id and level.
		hash_table.Add("src_type", (int)BLESSED_TYPE.BUILDING);
		hash_table.Add("id", (long)m_building_detail.m_id);
		hash_table.Add("lv", m_building_detail.m_level);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);

		yield break;
	}

	/// <summary>
	/// 装备锻造（加速）请求帮助
	/// </summary>
	public IEnumerator action_forge_help_btn(Hashtable hash_param)
	{
		// 请求帮助装备锻造（加速）
		MdNetParam param = AllianceModel.RequestHelpSelf(m_forging_action.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(param));
		int err_code = NetProtocol.GetErrCode(param, true);
		// A non-zero code ends the coroutine without refreshing the page.
		if (err_code != 0) {
			yield break;
		}

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_main_page"), new Hashtable());
		yield break;
	}

	/// <summary>
	/// 免费加速
	/// </summary>
	/// <returns></returns>
	public IEnumerator action_forge_free_btn(Hashtable hash_param)
	{
		// Free speed-up of the current job, following the same request, wait, check and refresh
		// pattern as the help button.
		MdNetParam mdnp = ActionModel.RequestFreeSpeedUp(m_forging_action.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int err_code = NetProtocol.GetErrCode(mdnp, true);
		if (err_code != 0) {
			yield break;
		}

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_main_page"), new Hashtable());
		yield break;
	}

	#endregion
}
