/*
 * Controls the delayed-purchase notice window. On open it passes any "gem" count on with AddParam
 * and renders the view. The OK button broadcasts this plugin's own action_close, which renders the
 * view again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IapDelayPurchaseCtl : WindowBaseCtl 
{
	/// <summary>
	/// Init msg. 初始化消息插件
	/// </summary>
	public static void Init()
	{
	}

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param)); // init
		yield break;
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{   
		LogManager.DebugLog("IapDelayPurchase action_open");

		
		if (hash_param.ContainsKey("gem"))
		{
		    // The cast only works if the stored value is a boxed int; any other type throws
		    // InvalidCastException.
		    AddParam(hash_param, "gem", (int)hash_param["gem"]);
		}
	
		RenderView(hash_param);
		
		yield break;
	}
	
	public override IEnumerator action_close(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

   public IEnumerator action_ok_btn(Hashtable hash_param)
   {
       MsgManager.Broadcast(MsgHelper.Action("IapDelayPurchase", "action_close"), null);
       yield break;
   }
}
