/*
 * Runs a beginner-guide warning window. action_open keeps an optional callback message name and
 * passes the text and layer flag on to the view. When a callback is set and the player is outside
 * the main scene, action_continue_btn switches scene and waits until action_changed_scene_end
 * clears m_change_scene. It then broadcasts the callback and closes the window.
 */
using UnityEngine;
using System.Collections;

public class GuideWarningCtl : WindowBaseCtl
{
	private bool m_change_scene = false;
	/// <summary>
	/// Message name broadcast on continue, where empty means no callback; an open replaces it only
	/// when it passes call_back, so otherwise the earlier value stays.
	/// </summary>
	private string m_call_back = string.Empty;
	
	public	GuideWarningCtl()
	{
	}

	static public void Init()
	{
		// Ties the Cloud window's close action to action_changed_scene_end, which is the only code
		// here that clears m_change_scene, so without this listener action_continue_btn keeps
		// waiting.
		MsgManager.AddListener(MsgHelper.Action("Cloud", "action_close"), MsgHelper.Action("GuideWarning", "action_changed_scene_end"));
	}

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
	}
	
	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));

		//新手回调
		if (hash_param.Contains("call_back"))
			m_call_back = (string)hash_param["call_back"];

		//文字
		string desc = string.Empty;
		if (hash_param.Contains("text"))
			desc = (string)hash_param["text"];

		//是否要盖关节点之前的ui
		if (hash_param.Contains("layer"))
			AddParam(hash_param, "layer", true);

		// Text always reaches the view, as an empty string when the caller gave none, because the
		// view casts hash_param["text"] to a string directly.
		AddParam(hash_param, "text", desc);

		RenderView(hash_param); // 与view通讯
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));

		RenderView(hash_param); // 与view通讯
	}

	public IEnumerator action_continue_btn(Hashtable hash_param)
    {
        //设置了新手回调时跳转Main场景
		if (m_call_back != string.Empty && SceneManager.GetCurScene() != Const.MAIN_SCENE_PLUGIN_NAME)
		{
			m_change_scene = true;
			MdUtil.SwitchToMainScene();
		}

		//等待切换
		while (m_change_scene == true)
		{
			// Polls every 0.1 s; when no scene switch was started the flag is already false and
			// the loop is skipped.
			yield return new WaitForSeconds(0.1f);
		}

		//触发新手回调
		MsgManager.Broadcast(m_call_back, new Hashtable());

		// The callback has already fired at this point, and the window closes through its own
		// plugin's close action.
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        RenderView(hash_param); // 与view通讯
    }
	
	public IEnumerator action_changed_scene_end(Hashtable param)
    {
		m_change_scene = false;
		yield break;
	}
}
