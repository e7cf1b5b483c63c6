/*
 * Drives a window through coroutine actions that each take a parameter Hashtable. Open and close
 * first wait for the base class step to finish, then redraw the view. The group, refresh, filter
 * and type-item buttons only redraw. The close and command buttons broadcast action messages
 * through MsgManager instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LogCtl : WindowBaseCtl
{
    public static void Init()
    {
    }

	/// <summary>
	/// Only waits for the base class initialisation and does nothing more.
	/// </summary>
	System.Collections.IEnumerator action_init (System.Collections.Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
	}

	public override System.Collections.IEnumerator action_open (System.Collections.Hashtable hash_param)
	{
		// Waiting on the base coroutine first means RenderView runs only after the base open step
		// has completed.
		yield return StartCoroutine(base.action_open(hash_param));
        RenderView(hash_param);
	}
	
	public override System.Collections.IEnumerator action_close (System.Collections.Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
	}
	
	public System.Collections.IEnumerator action_basic_info_group_btn (System.Collections.Hashtable hash_param)
	{
        RenderView(hash_param);
		yield break;
	}
	
	public System.Collections.IEnumerator action_log_group_btn (System.Collections.Hashtable hash_param)
	{
        RenderView(hash_param);
        yield break;
	}

    public System.Collections.IEnumerator action_refresh(System.Collections.Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }
	
	public System.Collections.IEnumerator action_close_btn (System.Collections.Hashtable hash_param)
	{
		// Closing goes through a broadcast "Log" close message rather than a direct call to
		// action_close.
		MsgManager.Broadcast (MsgHelper.Action ("Log", "action_close"), null);
        yield break;
	}

    public System.Collections.IEnumerator action__d_type_item(System.Collections.Hashtable hash_param)
    {
        // The cast throws if the "button" entry holds something other than a Transform.
        AddParam(hash_param, "button", (Transform)hash_param["button"]);
        RenderView(hash_param);
        yield break;
    }

    public System.Collections.IEnumerator action_filter_btn(System.Collections.Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public System.Collections.IEnumerator action_cmd_btn(System.Collections.Hashtable hash_param)
    {
        // Nothing here closes this window when the "CMD" window is opened.
        MsgManager.Broadcast(MsgHelper.Action("CMD", "action_open"), null);
        yield break;
    }

}
