/*
 * Controller for the troop detail window. action_open looks up the brief, detail and total buff
 * for the given troop_id, adds them and a display_dismiss_status flag to the parameters, then
 * renders the view. The troop id and an optional callback message are kept in fields, so the
 * dismiss button can send a dismiss request for that troop and, on success, broadcast the callback
 * and close the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TroopDetailCtl : WindowBaseCtl
{
	/// <summary>
	/// 构造函数
	/// </summary>
	public TroopDetailCtl() {}


	/// <summary>
	/// 记录当前军队号
	/// </summary>
	int m_last_troop_id;

	/// <summary>
	/// 存储回调字段
	/// </summary>
	string m_dismiss_callback = string.Empty;

	/// <summary>
	/// action-打开界面
	/// </summary>
	/// <param name="hash_param">窗口参数</param>
	/// <returns>（无）</returns>
	public override IEnumerator action_open(Hashtable hash_param)
	{
		// The base open runs to completion before anything here.
		yield return StartCoroutine(base.action_open(hash_param));

		if(!gameObject.activeSelf)
			gameObject.SetActive(true);

		// 是否显示解散按钮  true 显示
		bool display_dismiss_status;
		// A missing flag defaults to true, which shows the dismiss button.
		if(!hash_param.ContainsKey("display_dismiss_status"))
		{
			display_dismiss_status = true;
		}
		else
		{
			display_dismiss_status = (bool)hash_param["display_dismiss_status"];
		}
		AddParam(hash_param, "display_dismiss_status", display_dismiss_status);

		// Without troop_id, the earlier troop id and callback stay, and the view renders without
		// brief, detail or buff.
		if(hash_param.ContainsKey("troop_id"))
		{
			m_last_troop_id = (int)hash_param["troop_id"];

			TroopBrief brief = TrainModel.GetTroopBrief(m_last_troop_id);
			AddParam(hash_param,"brief",brief);

			TroopDetail detail = TrainModel.GetTroopDetail(m_last_troop_id);
			AddParam(hash_param,"detail",detail);
				
			TroopBuff buff = BuffModel.GetTotalTroopBuffById(m_last_troop_id);
			AddParam(hash_param,"buff",buff);

			// The callback is replaced only when supplied, so an earlier one carries over until
			// action_close clears it.
			if(hash_param.ContainsKey("dismiss_callback"))
			{
				m_dismiss_callback = (string)hash_param["dismiss_callback"];
			}
		}

		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// action-关闭窗口
	/// </summary>
	/// <param name="hash_param">窗口控制位</param>
	/// <returns>（无）</returns>
	public override IEnumerator action_close(Hashtable hash_param)
	{
		// Cleared so a later open without a callback doesn't reuse this one.
		m_dismiss_callback = string.Empty;
		RenderView(hash_param);

		yield break;
	}

	/// <summary>
	/// 作用：关闭按钮
	/// </summary>
	/// <returns>The close button.</returns>
	/// <param name="map">Map.</param>
	private IEnumerator action_close_btn(Hashtable map)
	{
		RenderView(map);
		yield break;
	}

	/// <summary>
	/// 作用：解散按钮
	/// </summary>
	/// <returns>The dismiss button.</returns>
	/// <param name="map">Map.</param>
	private IEnumerator action_dismiss_btn(Hashtable map)
	{
		// num_lb must be a string; commas are stripped, so "1,500" becomes 1500.
		int num = int.Parse(Util.CommaStringToLongValue((string)map["num_lb"]).ToString());

		MdNetParam mdnp = TrainModel.RequestDismissTroop(m_last_troop_id, num);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

		// A non-zero error code stops here: no callback is sent and the window stays open.
		if (NetProtocol.GetErrCode(mdnp,true) != 0) yield break;

		if(!string.IsNullOrEmpty(m_dismiss_callback))
		{
			MsgManager.Broadcast(m_dismiss_callback, new Hashtable());
		}

		MsgManager.Broadcast(MsgHelper.Action("TroopDetail","action_close"),new Hashtable());

		yield break;
	}
}
