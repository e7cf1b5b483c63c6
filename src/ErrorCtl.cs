/*
 * Shows a modal error dialog that is driven entirely by message broadcasts. Static handlers
 * registered by Init turn network errors and disk-full events into an "Error:action_open"
 * broadcast that carries the error description. action_open then normalizes the parameters for the
 * view and stores the callback message names. Each button coroutine broadcasts
 * "Error:action_close" and then broadcasts its stored callback, so the fields link one open to the
 * button press that follows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ErrorCtl : WindowBaseCtl
{
	// 左右按钮回掉
    private string m_ok_callback;
    private string m_left_call_back;
    private string m_right_call_back;
    private string m_cancel_callback;
    private string m_mail_us_callback;
    private string m_retry_callback;
	/// <summary>
	/// Stays 0 when the last open had no err_code; the center button uses it to decide whether to
	/// close windows.
	/// </summary>
	private int m_err_code;
	/// <summary>
	/// Payload sent with the right callback; replaced with a new table on every open.
	/// </summary>
	private Hashtable m_right_callback_param = new Hashtable();

	

	/// <summary>
	/// The listeners exist only after this runs, so earlier error broadcasts are not handled here.
	/// </summary>
	public static void Init()
	{
		MsgManager.AddListener(MsgHelper.Action ("system", "action_sync_request_err"),action_handle_net_error);
		MsgManager.AddListener(MsgHelper.Action ("system", "action_disk_full"), action_handle_disk_full);
	}

	/** 错误窗口通用处理
	 */
	private static void action_handle_net_error(Hashtable map)
	{
		// Errors arriving before login finishes show no dialog.
		if (!DataManager.LoginOver) {
			return;
		}
		// The sender's table is cast as a boxed int and then cleared for reuse as the payload, so
		// any other keys it carried are dropped.
		int err_code = (int)map ["err_code"];
		map.Clear();
		switch (err_code)
		{
			case (int)NetErrorType.ERR_CDK_NEED_LOGIN:
				// This code opens the Iap window instead and returns before any error dialog is
				// shown.
				MsgManager.Broadcast(MsgHelper.Action("Iap", "action_open"), new Hashtable());
				return;
			case (int)NetErrorType.ERR_MAPMODEL_OUT_OF_DATE:
			case (int)NetErrorType.ERR_MAPMODEL_NULL:
			case (int)NetErrorType.ERR_MAPMODEL_MAX:
			case (int)NetErrorType.ERR_MAPMODEL_NOT_EXIST:

				// Map model errors drop the cached map and request a fresh one, then fall through
				// to show the dialog as well.
				MapModel.ClearCache();
				MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
			break;
		}
		string content = DocmData.GetErrorDesc(err_code);

		map.Add("content", content);
		map.Add("err_code", err_code);

		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
		CloseWindow(err_code);
	}

	private static void CloseWindow(int err_code)
	{		
		// The range is half-open: for example 30001 closes all windows, while 40000 does not.
		if(err_code >= 30000 && err_code < 40000)
		{
			MdUtil.CloseAllWindow(string.Empty);		
		}
	}

	private static void action_handle_disk_full(Hashtable map)
	{
		int err_code = (int)NetErrorType.ERR_DISK_FULL;
		string content = DocmData.GetErrorDesc(err_code);

		// The sender's ok callback is passed through so that pressing ok on the disk-full dialog
		// triggers it.
		string ok_callback = (string)map ["ok_callback"];

		Hashtable param = new Hashtable ();	
		param.Add ("content", content);
		param.Add ("ok_callback", ok_callback);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));
		ClearParam(hash_param);
		if(!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}
		m_err_code = 0;
		if (hash_param.ContainsKey ("err_code"))
		{
			m_err_code = (int)hash_param["err_code"];
		}

		int status = 0;
		if (!hash_param.ContainsKey("status"))
		{
			status = 0;
			AddParam(hash_param, "status", status);
		}
		else
		{
			status = (int)hash_param["status"];
			// Out-of-range values fall back to 0, for example status 5 becomes 0.
			if (status < 0 || status > 3)
			{
				status = 0;
			}
			AddParam(hash_param, "status", status);
		}

		// Only status 0 forwards button labels and a button count, which defaults to 1; missing
		// labels read as null from the Hashtable indexer.
		if (status == 0)
		{
			string left_lb = (string)hash_param["left_btn_lb"];
			string right_lb = (string)hash_param["right_btn_lb"];
			string center_lb = (string)hash_param["center_btn_lb"];

			AddParam(hash_param, "left_lb", left_lb);
			AddParam(hash_param, "right_lb", right_lb);
			AddParam(hash_param, "center_lb", center_lb);

			int button_num = 1;
			if (hash_param.Contains("button_num"))
			{
				button_num = (int)hash_param["button_num"];
			}
			AddParam(hash_param, "button_num", button_num);
		}

		// A missing content key shows an empty description rather than null.
		string content = hash_param.ContainsKey("content") ? (string)hash_param["content"] : string.Empty;
		AddParam(hash_param, "err_desc", content);

		/// 回掉
		m_ok_callback = (string)hash_param["ok_callback"];
		m_left_call_back = (string)hash_param["left_callback"];
		m_right_call_back = (string)hash_param["right_callback"];
		m_cancel_callback = (string)hash_param["cancel_callback"];
		m_mail_us_callback = (string)hash_param["mail_us_callback"];
		m_retry_callback = (string)hash_param["retry_callback"];
		// Reset on every open so a payload from an earlier dialog is not reused.
		m_right_callback_param = new Hashtable();
		if (hash_param.Contains("right_callback_param"))
		{
			m_right_callback_param = (Hashtable)hash_param["right_callback_param"];		
		}
		// The ok callback is looked up under "ok_callback", then "commit", then "confirm"; the
		// first non-null value wins.
		if (m_ok_callback == null)
		{
			m_ok_callback = (string)hash_param["commit"];
		}
		if (m_ok_callback == null)
		{
			m_ok_callback = (string)hash_param["confirm"];
		}
		if (m_cancel_callback == null)
		{
			m_cancel_callback = (string)hash_param["cancel"];
		}
		if (m_mail_us_callback == null)
		{
			m_mail_us_callback = (string)hash_param["mail"];
		}
		if (m_retry_callback == null)
		{
			m_retry_callback = (string)hash_param["retry"];
		}
		RenderView(hash_param);

        yield return null;
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		ClearParam(hash_param);
        RenderView(hash_param);
        yield return null;
    }


    IEnumerator action_ok_btn(Hashtable param)
	{
		ClearParam(param);
		// Every button closes the dialog first and only then broadcasts its callback.
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());

		if (m_ok_callback != null)
		{
			MsgManager.Broadcast(m_ok_callback, new Hashtable());
		}
        yield break;
	}

	IEnumerator action_center_btn(Hashtable param)
	{
		ClearParam(param);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());

		// With no ok callback, a nonzero stored error code falls back to the 30000–39999 rule that
		// closes all windows.
		if (m_ok_callback != null)
		{
			MsgManager.Broadcast(m_ok_callback, new Hashtable());
		}
		else if (m_err_code != 0)
		{
			CloseWindow(m_err_code);
		}
        yield break;
	}

	IEnumerator action_left_btn(Hashtable param)
	{
		ClearParam(param);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());

		if (m_left_call_back != null)
		{
			MsgManager.Broadcast(m_left_call_back, new Hashtable());
		}
        yield break;
	}

	IEnumerator action_right_btn(Hashtable param)
	{
		ClearParam(param);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());

		if (m_right_call_back != null)
		{
			// The right button is the only one that sends a caller-supplied payload; the others
			// send an empty table.
			MsgManager.Broadcast(m_right_call_back, m_right_callback_param);
		}
        yield break;
	}
	
	IEnumerator action_cancel_btn(Hashtable param)
	{
		ClearParam(param);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());

		if (m_cancel_callback != null)
		{
			MsgManager.Broadcast(m_cancel_callback, new Hashtable());
		}
        yield break;
	}

	IEnumerator action_mail_us_btn(Hashtable param)
	{
		ClearParam(param);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());

		if (m_mail_us_callback != null)
		{
			MsgManager.Broadcast(m_mail_us_callback, new Hashtable());
		}
		yield break;
	}

	IEnumerator action_retry_btn(Hashtable param)
	{
		ClearParam(param);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());

		if (m_retry_callback != null)
		{
			MsgManager.Broadcast(m_retry_callback, new Hashtable());
		}
		yield break;
	}
}
