/*
 * Runs the bounty window, which has a main page (state 0) and a detail page (state 1). Static Init
 * subscribes to server bounty updates; while the Bounty window is active, each update is forwarded
 * as action_refresh. action_refresh re-broadcasts the current page's action with re_pos false.
 * Opening the window and entering either page close it instead when BountyModel reports no bounty.
 * Buttons navigate by broadcasting page actions to m_cur_plugin rather than calling methods
 * directly.
 */
using System.Collections;
using System.Collections.Generic;

/**
* @命令管理器
*/
public class BountyCtl : WindowBaseCtl
{
	/// <summary>
	/// The page last entered (0 main, 1 detail); action_refresh uses it to redraw the same page.
	/// </summary>
	private int m_page_state = 0;
	/**
     * @静态初始化
     **/
	public static void Init()
	{
		// Init must run for server updates to reach the window; the handler is static and checks
		// that the window is active before forwarding.
		MsgManager.AddListener(MsgHelper.Action("data", "action_svr_bounty_update"), action_svr_bounty_update);
	}

	/**
	* @控制逻辑:窗口初始化
	*/
	private IEnumerator action_init (Hashtable hash_param) {
		yield return StartCoroutine (base.action_init(hash_param));
	}

	/**
     * @描述: 打开窗口
     **/
	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));

		// With no bounty the window closes itself at once rather than rendering an empty page.
		if (!BountyModel.HasBounty())
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			yield break;
		}

		RenderView(hash_param);
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));

		RenderView(hash_param);
	}

	/**
	 * 控制逻辑:访问主页面
	 * @method 
	 **/
	public IEnumerator action_main_bounty_page(Hashtable hash_param)
	{
		if (!BountyModel.HasBounty())
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			yield break;
		}
		// Set before rendering, so a server update redraws the main page.
		m_page_state = 0;
		BountyDetail bounty_detail = BountyModel.GetBountyDetail();
		// Defaults to true when the caller gives no "re_pos"; action_refresh passes false.
		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;

		AddParam(hash_param, "bounty_detail", bounty_detail);
		AddParam(hash_param, "re_pos", re_pos);
		RenderView(hash_param);
	}

	/**
	 * 控制逻辑:访问主页面 返回按钮
	 * @method 
	 **/
	public IEnumerator action_main_bounty_page_back_btn(Hashtable hash_param)
	{
		// 广播发送消息
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
		yield break;
	}

	/**
	 * 控制逻辑:访问 帮助界面
	 * @method 
	 **/
	public IEnumerator action_help_info_btn(Hashtable hash_param)
	{
		// 广播发送消息
		Hashtable param = new Hashtable();
		// The help window is told its source is the bounty help type.
		param.Add("src_type", (int)HELP_INFO_TYPE.BOUNTY);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), param);
		RenderView(hash_param);
		yield break;
	}

	/**
	 * 控制逻辑:访问 赏金详细页面
	 * @method 
	 **/
	public IEnumerator action_bounty_info_root(Hashtable hash_param)
	{
		// 广播发送消息
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_bounty_detail_page"), new Hashtable());
		RenderView(hash_param);
		yield break;
	}

	/**
	 * 控制逻辑:访问 赏金详细页面
	 * @method 
	 **/
	public IEnumerator action_check_bounty_detail_btn(Hashtable hash_param)
	{
		// 广播发送消息
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_bounty_detail_page"), new Hashtable());
		RenderView(hash_param);
		yield break;
	}

	/**
	 * 控制逻辑:访问 赏金详细页面
	 * @method 
	 **/
	public IEnumerator action_bounty_detail_page(Hashtable hash_param)
	{
		if (!BountyModel.HasBounty())
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			yield break;
		}

		// Set before rendering, so later refreshes return to the detail page rather than the main
		// one.
		m_page_state = 1;
		BountyDetail bounty_detail = BountyModel.GetBountyDetail();
		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;

		AddParam(hash_param, "bounty_detail", bounty_detail);
		AddParam(hash_param, "re_pos", re_pos);
		RenderView(hash_param);
	}

	/**
	 * 控制逻辑:访问 赏金详细页面 返回按钮
	 * @method 
	 **/
	public IEnumerator action_bounty_detail_page_back_btn(Hashtable hash_param)
	{
		// 广播发送消息
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_main_bounty_page"), new Hashtable());
		// Back from the detail page goes to the main page, not to closing the window.
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_refresh(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("re_pos", false);
		// Any state other than 0 is treated as the detail page.
		if (this.m_page_state == 0)
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_main_bounty_page"), param);
		}
		else
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_bounty_detail_page"), param);
		}
		RenderView(hash_param);
		yield break;
	}

	private static void action_svr_bounty_update (Hashtable hash_param) {
		// Updates are dropped while the Bounty window is not active, so a closed window is not
		// redrawn.
		if (WindowManager.GetAtive ("Bounty")) {
			MsgManager.Broadcast (MsgHelper.Action ("Bounty", "action_refresh"), hash_param);
		}
	}
}
