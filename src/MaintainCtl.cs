/*
 * Keeps a maintenance notice window in step with the status that MaintainModel holds. Init resets
 * both show-once flags and subscribes OpMaintainUpdate to the data update action. That handler,
 * like action_op_maintain_update, broadcasts an open or close of the Maintain window depending on
 * the status and on whether login has finished. action_open marks statuses 4 and 1 as shown, so
 * neither is reopened until Init runs again. For status 2 it starts a poll that re-requests the
 * maintenance data until the status changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaintainCtl : WindowBaseCtl
{
	private static PlayerDetail detail;

	private static bool m_show_advice_update = true;

	private static bool m_show_to_maintain = true;

	public static void Init()
	{
		PlayerDetail player_detail = new PlayerDetail();
		m_show_advice_update = true;
		m_show_to_maintain = true;
		MsgManager.AddListener(MsgHelper.Action("data", "action_op_maintain_update"), new Callback<Hashtable>(OpMaintainUpdate));
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		if (!hash_param.Contains("close_sound"))
		{
			// Defaults close_sound to true only when the caller did not set it, so an explicit
			// value wins.
			hash_param.Add("close_sound", true);
		}
		yield return base.StartCoroutine(base.action_open(hash_param));
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		// Cancels any poll from an earlier opening, so repeated opens never stack two timers.
		base.CancelInvoke("CheckMaintainOver");
		MaintainInfo maintain = MaintainModel.GetMaintain();
		if (maintain.m_status == 4)
		{
			m_show_advice_update = false;
		}
		if (maintain.m_status == 1)
		{
			m_show_to_maintain = false;
		}
		if (maintain.m_status == 2)
		{
			// The first check runs after 5 seconds, then every 10 seconds while the window stays
			// active.
			base.InvokeRepeating("CheckMaintainOver", 5f, 10f);
		}
		AddParam(hash_param, "maintain", maintain);
		RenderView(hash_param);
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	private static void OpMaintainUpdate(Hashtable hash_param)
	{
		Debuger.LogError("MaintainUpdate");
		MaintainInfo maintain = MaintainModel.GetMaintain();
		if (maintain.m_status == 0)
		{
			// Maintenance ended while its notice was up: login goes on, as the poll would do.
			bool was_open = WindowManager.GetAtive("Maintain");
			MsgManager.Broadcast(MsgHelper.Action("Maintain", "action_close"), new Hashtable());
			if (was_open)
			{
				MsgManager.Broadcast(MsgHelper.Action("system", "action_maintain_over"), new Hashtable());
			}
			return;
		}
		// Status 4 and status 1 notices are skipped before login finishes, or once action_open has
		// already shown them.
		if (maintain.m_status == 4 && (!DataManager.LoginOver || !m_show_advice_update))
		{
			return;
		}
		if (maintain.m_status == 1 && (!DataManager.LoginOver || !m_show_to_maintain))
		{
			return;
		}
		MsgManager.Broadcast(MsgHelper.Action("Maintain", "action_open"), new Hashtable());
	}

	public IEnumerator action_op_maintain_update(Hashtable map)
	{
		Debuger.LogWarning("action_op_maintain_update");
		MaintainInfo m_inof = MaintainModel.GetMaintain();
		if (m_inof.m_status != 0)
		{
			if (m_inof.m_status == 4 && (!DataManager.LoginOver || !m_show_advice_update))
			{
				yield break;
			}
			if (m_inof.m_status == 1 && (!DataManager.LoginOver || !m_show_to_maintain))
			{
				yield break;
			}
			MsgManager.Broadcast(MsgHelper.Action("Maintain", "action_open"), new Hashtable());
		}
		else
		{
			// Status 0 only hides this window's transform, whereas OpMaintainUpdate broadcasts a
			// close.
			Util.SetActive(base.transform, false);
		}
	}

	private IEnumerator action_ok_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	private IEnumerator action_cancel_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Runs on the timer set in action_open and stops itself once the window is hidden. When the
	/// status is no longer 2, it signals that maintenance is over, closes the window and requests
	/// an update if login is done. Otherwise it fetches the data again, and the next tick reads
	/// whatever MaintainModel then holds.
	/// </summary>
	private void CheckMaintainOver()
	{
		if (!m_trans.gameObject.activeSelf)
		{
			CancelInvoke("CheckMaintainOver");
			return;
		}
		MaintainInfo maintain = MaintainModel.GetMaintain();
		if (maintain.m_status != 2)
		{
			MsgManager.Broadcast(MsgHelper.Action("system", "action_maintain_over"), new Hashtable());
			MsgManager.Broadcast(MsgHelper.Action("Maintain", "action_close"), new Hashtable());
			if (DataManager.LoginOver)
			{
				MdUtil.RequestUpdate();
			}
		}
		else
		{
			RefreshUpdate();
		}
	}

	private static void RefreshUpdate()
	{
		// Asks the static server's getdata for the maintain key; the reply is not read here.
		MdNetParam mdNetParam = new MdNetParam(Const.s_static_url, "getdata", 16, false, false);
		mdNetParam.AddParam("key0", "maintain");
		NetProtocol.AsyncRequest(mdNetParam);
	}
}
