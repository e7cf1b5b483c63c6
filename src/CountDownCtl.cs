/*
 * Controller coroutines for the countdown window. Open and close run the base step first and then
 * render the view. The center button asks for the current plugin's window to close by broadcasting
 * a message.
 */
using System.Collections;
using System.Collections.Generic;

/** 倒计时相关操作 **/
public class CountDownCtl : WindowBaseCtl
{
	public CountDownCtl()
	{
	}

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));
		RenderView(hash_param);
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));
		RenderView(hash_param);
	}

	public IEnumerator action_center_btn(Hashtable hash_param)
	{
		// Sends an empty parameter table, addressed by the current plugin name and the close
		// action name.
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		yield break;
	}
}
