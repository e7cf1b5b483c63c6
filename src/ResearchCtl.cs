/*
 * Runs the research building's screens: the category list with any research already under way, the
 * tech tree of one category, and the detail page of one tech with buttons to start, buy, finish
 * instantly, cancel, speed up or ask for help. Each action_ coroutine gets a Hashtable, adds the
 * values its page needs with AddParam and calls RenderView, or hands off to another action by
 * broadcasting a MsgHelper.Action name through MsgManager. The actions share state held in fields.
 * m_cur_research_action is set by action_research_list_page and used by the queue buttons.
 * m_research_detail is set by action_open_research_detail and used by every detail button, so that
 * action must run first. m_last_click_type picks the tree to show, and m_last_oprate_tech_dic
 * remembers the last tech started in each category.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResearchCtl : BuildingBaseCtl 
{
	/// <summary>
	/// The page the controller last switched to, kept as an int in m_status.
	/// </summary>
	public enum Status
	{
		STATUS_TECH_LIST = 0,
		STATUS_RESEARCH_LIST,
		STATUS_DETAIL,
	}

	/// <summary>
	/// Holds a Status value cast to int, written whenever the list, tree or detail page is
	/// rendered.
	/// </summary>
	int m_status;

	/// <summary>
	/// Category briefs loaded by the list page; the tree actions reload them if they are still
	/// null, so opening a tree straight away still finds its type_brief.
	/// </summary>
	List<ResearchCategoryBrief> m_tech_type_list;
	
	/// <summary>
	/// Briefs of the category tree last rendered; action__d_tech_item indexes into it by position,
	/// so it must match the tree the player is looking at.
	/// </summary>
	List<ResearchBrief> m_tech_list;

	string m_callback;

	/// <summary>
	/// Either PAGE_STATUS_BASE or PAGE_STATUS_UPGRADE, fixed in action_open; action_detail_back_btn
	/// uses it to choose between closing the plugin and going back to the tree.
	/// </summary>
	int m_page_status;

	// 记录此时此刻，某个建筑是否处于“正在研究”的状态
	bool m_is_researching;

	/// <summary>
	/// Detail of the tech whose page was opened last; the start, buy, instant, cancel, speed-up and
	/// help buttons all read its m_id, m_category, m_level or m_action_id.
	/// </summary>
	ResearchDetail m_research_detail;

	// 最近一次进入的技术科
	int m_last_click_type;

	/// <summary>
	/// Starts as an empty ActionDetail so the queue buttons read a non-null object before the list
	/// page has run; the list page resets it to empty when nothing is being researched.
	/// </summary>
	ActionDetail m_cur_research_action = new ActionDetail();

	/// <summary>
	/// Maps a category id to the tech id last started in it; it is passed to the tree view and read
	/// by action_last_operate_research_status.
	/// </summary>
	Dictionary<int, int> m_last_oprate_tech_dic = new Dictionary<int, int>();

	/// <summary>
	/// Stays -1 until a detail page is opened; action_resource_callback uses it to reopen that same
	/// detail.
	/// </summary>
	int m_cur_tech_id = -1;

    public override IEnumerator action_init(Hashtable hash_param)
    {
		yield return StartCoroutine(base.action_init(hash_param));
	}
	
    public override IEnumerator action_open(Hashtable hash_param)
    {
		// Callers may omit building_pos; the position is then looked up from the research
		// building's function type before the base open runs.
		if(!hash_param.ContainsKey("building_pos"))
		{
			int building_pos = BuildingModel.GetPosByType((int)E_CITY_FUNC.CF_RESEARCH);
			hash_param.Add("building_pos", building_pos);
		}

		yield return StartCoroutine(base.action_open(hash_param));

		// 为了实现技术科
		// 2个不同的入口（升级过程、完成升级），进入相同的页面（浏览技术详细信息的页面）
		// 在这个页面中，取消按钮需要返回到不同的页面
		// 升级过程返回到技术树浏览界面
		// 完成升级返回到技术科的基础界面（仅在升级过程中，可以看到技术科是可以有等级的）
		m_page_status = (int)PageStatus.PAGE_STATUS_BASE;
		if (hash_param.ContainsKey ("page_status"))
		{
			m_page_status = (int)hash_param ["page_status"];
		}

		// An upgrade entry must carry tech_id: unboxing a missing key's null to int throws, so a
		// caller sending PAGE_STATUS_UPGRADE without tech_id fails here.
		if(m_page_status == (int)PageStatus.PAGE_STATUS_UPGRADE)
		{
			int tech_id = (int)hash_param ["tech_id"];
			// 通过技术id，获取技术分类id
			m_last_click_type = ResearchModel.GetResearchCategory(tech_id);
			AddParam(hash_param, "tech_id", tech_id);
		}
		else if(m_page_status == (int)PageStatus.PAGE_STATUS_BASE)
		{
			// 之前存入的Hashtable参数是作为升级过程的人口参数存入的，需要清掉
			ClearParam(hash_param);
		}

		// Added after the ClearParam above, so page_status reaches the view on both entry paths.
		AddParam(hash_param, "page_status", m_page_status);

		// 在跳转到此界面时，会带回来一个信息，就是从调转到此界面的父级界面类名
		// 取这个信息，用来在此界面关闭时，回传给父级界面
		m_callback = null;
		if (hash_param.ContainsKey ("callback"))
		{
			m_callback = (string)hash_param["callback"];
		}

		RenderView(hash_param);
	}

    /// <summary>
    /// Closes through the base, clears the view parameters, and then notifies the parent page that
    /// opened this one, if any. m_callback is reset so a second close does not notify the parent
    /// again.
    /// </summary>
    public override IEnumerator action_close(Hashtable hash_param)
    {
		yield return StartCoroutine(base.action_close(hash_param));
		
		ClearParam(hash_param);

		if (!string.IsNullOrEmpty(m_callback))
		{
			MsgManager.Broadcast(m_callback, new Hashtable());
		}
		m_callback = null;

		RenderView(hash_param);
		yield return false;
    }

	/// <summary>
	/// Builds the category list page: gem count, category briefs and the research action currently
	/// running for this player, if any.
	/// </summary>
	IEnumerator action_research_list_page(Hashtable hash_param)
	{
		m_status = (int)Status.STATUS_RESEARCH_LIST;
		
		int gems = UserData.GetGems();
		AddParam(hash_param, "gems", gems);

		m_tech_type_list = ResearchModel.GetResearchCategoryBriefList();

		AddParam(hash_param, "tech_type_list", m_tech_type_list);

		// 找到此时此刻此建筑当前正在进行的行为
		m_is_researching = false;
		m_cur_research_action = new ActionDetail();
		// Only the first research action returned is treated as the current one; if the list is
		// empty, the empty ActionDetail from the line above stays in place.
		List<ActionDetail> ad_list = ActionModel.GetActionDetailList((int)ActionType.AT_RESEARCH, (int)ActionFilter.AF_SELF);
		if (ad_list.Count > 0)
		{
			m_is_researching = true;
			m_cur_research_action = ad_list[0];

			//更新上次操作tech
			int tech_id = ((ActionParamResearch)m_cur_research_action.m_param).m_id;
			ResearchBrief rb = ResearchModel.GetResearchBrief(tech_id);
			// The entry is only added when the category has none, so a tech recorded by a start
			// made earlier in this session is not overwritten by the running action.
			if(!m_last_oprate_tech_dic.ContainsKey(rb.m_category))
			{
				m_last_oprate_tech_dic.Add(rb.m_category, tech_id);
			}
		}
		AddParam(hash_param, "is_researching", m_is_researching);
		AddParam(hash_param, "cur_research_action", m_cur_research_action);
		
		RenderView(hash_param);

		yield break;
	}


	// 研究队列中，取消按钮被点击
	// 弹出一个提示框，而不是直接取消掉
	public IEnumerator action_researching_cancel_btn(Hashtable hash_param)
	{
		// Shows a confirmation dialog; only its confirm button triggers action_ok_cancel, which
		// performs the actual cancel.
		Hashtable err_param = new Hashtable();
		err_param.Add("status", 1);
		err_param.Add("content", DocmData.GetErrorDesc((int)AllianceErrorType.RESEARCH_CANCEL));
		err_param.Add("confirm", MsgHelper.Action(m_cur_plugin, "action_ok_cancel"));
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);

		yield break;
	}

	/// <summary>
	/// Cancels the action stored by the last list page. The error code is not checked, so the main
	/// progress bar and the list page are refreshed whether or not the cancel succeeded.
	/// </summary>
	public IEnumerator action_ok_cancel(Hashtable hash_param)
	{
		// 取消升级当前正在研究的技术
		MdNetParam mdnp = ActionModel.RequestCancel(m_cur_research_action.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

		// 通知主界面更新主界面研究进度条
		MsgManager.Broadcast(MsgHelper.Action("Main", "action_refresh_progress_status"), new Hashtable());
		// 刷新研究队列界面
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_research_list_page"), new Hashtable());

		RenderView(hash_param);

		yield break;
	}

	// 研究队列中，加速按钮被点击
	public IEnumerator action_researching_speed_up_btn(Hashtable hash_param)
	{
		// 打开加速界面，并传入正在研究的行为的action_id
		Hashtable hash = new Hashtable();
		hash.Add("action_id", m_cur_research_action.m_action_id);
		// Lets the speed-up page send the player back to a refreshed research list when it
		// finishes.
		hash.Add("action_callback", MsgHelper.Action(m_cur_plugin, "action_research_list_page"));
		MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), hash);

		yield break;
	}

	// 研究队列中，协助按钮被点击
	public IEnumerator action_researching_help_btn(Hashtable hash_param)
	{
		// 请求协助
		MdNetParam param = AllianceModel.RequestHelpSelf(m_cur_research_action.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(param));

		int err_code = NetProtocol.GetErrCode (param, true);
		if(err_code != 0)
		{
			// 失败不跳回主界面
			yield break;
		}

		// Reached only when the help request returned error code 0.
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_research_list_page"), new Hashtable());

		yield break;
	}

	// 研究队列中，免费加速按钮被点击
	public IEnumerator action_researching_free_btn(Hashtable hash_param)
	{
		// 免费加速
		MdNetParam mdnp = ActionModel.RequestFreeSpeedUp(m_cur_research_action.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

		int err_code = NetProtocol.GetErrCode (mdnp, true);
		if(err_code != 0)
		{
			// 失败不跳回主界面
			yield break;
		}

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_research_list_page"), new Hashtable());

		yield break;
	}

	/// <summary>
	/// Needs tech_id in map. re_pos keeps the caller's value when one is given and otherwise
	/// defaults to true; the help button passes false so the page refreshes without resetting its
	/// position.
	/// </summary>
	IEnumerator action_open_research_detail(Hashtable map)
	{
		m_status = (int)Status.STATUS_DETAIL;

		int id = (int)map["tech_id"];

		m_cur_tech_id = id;
		
		m_research_detail = ResearchModel.GetResearchDetail(id);

		AddParam(map, "tech_detail", m_research_detail);

		if (map.ContainsKey ("re_pos"))
		{
			AddParam(map, "re_pos", map["re_pos"]);
		}
		else
		{
			AddParam(map, "re_pos", true);
		}

		RenderView(map);

		yield break;
	}

	/// <summary>
	/// Closes the whole Research plugin, which also runs the parent callback in action_close.
	/// </summary>
	IEnumerator action_back_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action("Research", "action_close"), new Hashtable());

		yield return false;
	}

	/// <summary>
	/// Re-renders with whatever parameters came in, without changing any stored state.
	/// </summary>
	IEnumerator action_tree_back_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield return false;
	}

	/// <summary>
	/// In the upgrade entry, back closes the plugin. Otherwise action_refresh_tree_page rebuilds
	/// the tree for m_last_click_type.
	/// </summary>
	IEnumerator action_detail_back_btn(Hashtable hash_param)
	{
		// 此时if仅用于判断是否进行“一键升级”，如果是，那么详细界面的返回按钮直接回到基础界面（技术科的功能界面）
		if(m_page_status == (int)PageStatus.PAGE_STATUS_UPGRADE)
		{
			MsgManager.Broadcast(MsgHelper.Action("Research", "action_close"), new Hashtable());
		}
		else
		{
			MsgManager.Broadcast(MsgHelper.Action("Research", "action_refresh_tree_page"), new Hashtable());
		}
		
		yield return false;
	}

	// 研究详细界面，点击“取消研究”
	public IEnumerator action_research_cancel_btn(Hashtable map)
	{
		Hashtable err_param = new Hashtable();
		err_param.Add("status", 1);
		err_param.Add("content", DocmData.GetErrorDesc((int)AllianceErrorType.RESEARCH_CANCEL));
		// Unlike the queue's cancel, confirming here cancels the action of the tech shown on the
		// detail page, m_research_detail.m_action_id.
		err_param.Add("confirm", MsgHelper.Action(m_cur_plugin, "action_research_confirm_cancel"));
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);

		yield break;
	}

	public IEnumerator action_research_confirm_cancel(Hashtable map)
	{
		// 取消升级当前正在研究的技术
		MdNetParam mdnp = ActionModel.RequestCancel(m_research_detail.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

		// 回退到研究科的基础界面
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_detail_back_btn"), new Hashtable()); // 带进去的参数无任何意义，主要是用来跳回
	
		yield break;
	}

	// 研究详细界面，点击“加速”
	public IEnumerator action_research_speed_up_btn(Hashtable map)
	{
		// 在进入研究科的时候做过判断，如果研究科有正在进行的行为（一定是正在研究新的技术），那么研究详细界面的加速按钮是不可用状态
		Hashtable hash_table = new Hashtable();
		hash_table.Add("action_id", m_research_detail.m_action_id);
		MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), hash_table);
	
		yield break;
	}

	// 研究列表界面，点击“协助升级”
	public IEnumerator action_research_help_upgrade_btn(Hashtable map)
	{
		// 在进入技术科的时候做过判断，如果研究科有正在进行的行为（一定是正在研究新的技术），那么研究详细界面的协助按钮是不可用状态
		// 协助升级指定技术
		MdNetParam mdnp = AllianceModel.RequestHelpSelf(m_research_detail.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		// 获取错误码
		int err_code = NetProtocol.GetErrCode(mdnp, true);

		// On success the same detail is reopened with re_pos false, so the page redraws its help
		// button state without resetting its position.
		if(err_code == 0)
		{
			// “协助升级”按钮置灰
			Hashtable param = new Hashtable ();
			param.Add("re_pos", false);
			param.Add("tech_id", m_research_detail.m_id);
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_research_detail"), param);
		}

		yield break;
	}

	// 研究列表界面，点击“免费加速按钮”
	public IEnumerator action_research_free_btn(Hashtable map)
	{
		// 免费加速指定技术
		MdNetParam mdnp = ActionModel.RequestFreeSpeedUp(m_research_detail.m_action_id);

		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

		// 跳回研究科基础界面
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_detail_back_btn"), new Hashtable());
		yield break;
	}

	// 科技树里，某个科技被点击（以此为入口，到达详细界面）
	IEnumerator action__d_tech_item(Hashtable param)
	{
		Transform itemTans = (Transform) param["button"];
		
		int index = int.Parse (Util.GetParamList(itemTans.name)[0]);
		
		ResearchBrief rb = m_tech_list [index];
		
		Hashtable map = new Hashtable();
		map.Add("tech_id", rb.m_id);
		
		MsgManager.Broadcast(MsgHelper.Action("Research", "action_open_research_detail"), map);

		yield break;
	}

	//在研究界面，点击立即完成
	IEnumerator action_buy_btn(Hashtable hash_param)
	{
		// 检验消耗
		ClearParam(hash_param);
		// The buy request is only built here, not sent. Its key3 value is compared with the
		// consume-remind threshold to decide whether to ask the player first.
		MdNetParam param = ResearchModel.RequestResearchUpgrade(m_research_detail.m_id, (int)UpgradeType.RESEARCH_UPGRADE_BUY);
		
		// Below the threshold the request goes straight to the callback; otherwise
		// MdUtil.ConsumeRemind shows label 16026 and forwards the same request in call_back_param.
		if((int)param.m_params["key3"] < GameData.GetConsumeRemind())
		{
			Hashtable map = new Hashtable();
			map.Add("param", param);
			MsgManager.Broadcast(MsgHelper.Action("Research", "action_buy_btn_callback"), map);
			yield break;
		}
		string call_back = MsgHelper.Action("Research", "action_buy_btn_callback");
		string content = DocmData.GetLabel(16026);
		
		Hashtable call_back_param = new Hashtable();
		call_back_param.Add("param",param);
		
		MdUtil.ConsumeRemind 
			(
			 call_back,
			 content,
			 call_back_param	 
			 );
		yield break;
	}

	/// <summary>
	/// Sends the request prepared by action_buy_btn. On error it stops; on success it records the
	/// tech for its category, plays the research sound and closes the plugin.
	/// </summary>
	IEnumerator action_buy_btn_callback(Hashtable hash_param)
	{
		MdNetParam param = (MdNetParam)hash_param["param"];
		yield return StartCoroutine(NetProtocol.SyncRequest(param));
		int err_code = NetProtocol.GetErrCode (param, true);
		if(err_code != 0)
		{
			yield break;
		}

		// Remove-then-Add replaces the entry; a plain Add would throw if the category were already
		// present.
		if(m_last_oprate_tech_dic.ContainsKey(m_research_detail.m_category))
		{
			m_last_oprate_tech_dic.Remove(m_research_detail.m_category);
		}
		m_last_oprate_tech_dic.Add(m_research_detail.m_category, m_research_detail.m_id);

		//添加研究舞台声音的播放和结束
		MusicManager.Play(Enum_Music.kaisyanjiu.ToString(), true);

		MsgManager.Broadcast(MsgHelper.Action("Research", "action_close"), null);

		yield return false;

	}

	/// <summary>
	/// A normal start is sent at once with no consume prompt. A failed request stops here, before
	/// any state or sound changes.
	/// </summary>
	IEnumerator action_research_btn(Hashtable hash_param)
	{
		// 检验消耗
		ClearParam(hash_param);
		MdNetParam param = ResearchModel.RequestResearchUpgrade(m_research_detail.m_id, (int)UpgradeType.RESEARCH_UPGRADE_NORMAL);
		
		yield return StartCoroutine(NetProtocol.SyncRequest(param));
		int err_code = NetProtocol.GetErrCode (param, true);
		if(err_code != 0)
		{
			yield break;
		}
		else
		{
			//添加研究舞台声音的播放和结束
			MusicManager.Play(Enum_Music.kaisyanjiu.ToString(), true);
		}

		if(m_last_oprate_tech_dic.ContainsKey(m_research_detail.m_category))
		{
			m_last_oprate_tech_dic.Remove(m_research_detail.m_category);
		}
		m_last_oprate_tech_dic.Add(m_research_detail.m_category, m_research_detail.m_id);
		
		// While the guide is at stage index 2 the player stays on the research list instead of
		// leaving the building.
		if(GuideModel.IsGuideing() && GuideModel.GetCurStageIndex() == 2)
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_research_list_page"));
		}
		else
		{
			MsgManager.Broadcast(MsgHelper.Action("Research", "action_close"));
		}

		// Runs after either branch above, so the building's progress display is refreshed after
		// every successful start.
		MsgManager.Broadcast(MsgHelper.Action("system", "action_refresh_build_progress"), new Hashtable());

		yield return false;
	}

	/// <summary>
	/// Instant finish. A tech whose status is RESEARCH_MAX_LV is sent to the buy path instead, and
	/// nothing below runs.
	/// </summary>
	IEnumerator action_research_instant_btn(Hashtable hash_param)
	{
		// 检验消耗
		ClearParam(hash_param);

		if(m_research_detail.m_research_status == (int)ResearchStatus.RESEARCH_MAX_LV)
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_buy_btn"), null);
			yield break;
		}

		// This request is built only to read key3 for the threshold check; the callback builds and
		// sends its own request, which is why the callback is given an empty Hashtable.
		MdNetParam param = ResearchModel.RequestResearchUpgrade(m_research_detail.m_id, (int)UpgradeType.RESEARCH_UPGRADE_INSTANT);

		if((int)param.m_params["key3"] < GameData.GetConsumeRemind())
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_research_instant_btn_callback"), new Hashtable());
			yield break;
		}
		string call_back = MsgHelper.Action(m_cur_plugin, "action_research_instant_btn_callback");
		string content = DocmData.GetLabel(16026); 

		Hashtable call_back_param = new Hashtable();

		MdUtil.ConsumeRemind 
		(
			call_back,
			content,
			call_back_param	 	
		);
	}

	/// <summary>
	/// Rebuilds the instant request from m_research_detail, so it must still hold the tech the
	/// prompt was shown for. On success it records the tech, plays the sound, goes back and plays
	/// the completion effect.
	/// </summary>
	IEnumerator action_research_instant_btn_callback(Hashtable hash_param)
	{
		MdNetParam param = ResearchModel.RequestResearchUpgrade(m_research_detail.m_id, (int)UpgradeType.RESEARCH_UPGRADE_INSTANT);
		
		yield return StartCoroutine(NetProtocol.SyncRequest(param));
		int err_code = NetProtocol.GetErrCode (param, true);
		if(err_code != 0)
		{
			yield break;
		}

		if (m_last_oprate_tech_dic.ContainsKey(m_research_detail.m_category))
		{
			m_last_oprate_tech_dic.Remove(m_research_detail.m_category);
		}
		m_last_oprate_tech_dic.Add(m_research_detail.m_category, m_research_detail.m_id);

		//添加研究舞台声音的播放和结束
		MusicManager.Play(Enum_Music.kaisyanjiu.ToString(), true);

		// 跳回研究科基础界面
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_detail_back_btn"), new Hashtable());

		// The effect is anchored at the research building, found by function type as in the
		// building_pos fallback of action_open.
		int place_id = BuildingModel.GetPosByType((int)E_CITY_FUNC.CF_RESEARCH);
		BuildingDetail building_detail = BuildingModel.GetBuildingDetailByPos(place_id);

		// 播放完成研究时的特效
		PlayCollectEffect(building_detail, m_research_detail);
		
		yield break;

	}

	/// <summary>
	/// Builds effect parameters from the building's position and the tech's id and level, and
	/// broadcasts them to the Effect plugin.
	/// </summary>
	void PlayCollectEffect(BuildingDetail building_detail, ResearchDetail research_detail)
	{
		// 播放特效
		CollectEffectParam cep = EffectModel.GetResearchCollectParam(
			building_detail.m_pos_id,
			research_detail.m_id,
			research_detail.m_level
		);
		Hashtable temp = new Hashtable ();
		temp.Add ("collect_effect_parma", cep);
		
		MsgManager.Broadcast (MsgHelper.Action("Effect","action_collect_effect"), temp);
	}


	/// <summary>
	/// Rebuilds the tree for the category entered last. re_pos is false here, so going back from a
	/// detail does not reset the tree's position.
	/// </summary>
	IEnumerator action_refresh_tree_page(Hashtable hash_param)
	{
		m_tech_list = ResearchModel.GetResearchBriefList(m_last_click_type);
		AddParam(hash_param, "tech_list", m_tech_list);
		
		if(m_tech_type_list == null)
		{
			m_tech_type_list = ResearchModel.GetResearchCategoryBriefList();
		}
		
		// Linear search for the matching category brief; if none matches, type_brief is not added.
		for(int i = 0;i < m_tech_type_list.Count;i++)
		{
			if(m_last_click_type == m_tech_type_list[i].m_category)
			{
				AddParam(hash_param, "type_brief", m_tech_type_list[i]);
				break;
			}
		}
		
		
		m_status = (int)ResearchCtl.Status.STATUS_TECH_LIST;
		AddParam(hash_param, "re_pos", false);
		AddParam(hash_param, "last_oprate_tech_dic", m_last_oprate_tech_dic);
		
		RenderView(hash_param);
		
		yield break;
	}
	
	/// <summary>
	/// Handles a click on a category in the list page. A locked category only logs a message and
	/// renders nothing, so the list page stays on screen.
	/// </summary>
	IEnumerator action__d_research_list_item(Hashtable hash_param)
	{
		ClearParam(hash_param);

		Transform trans = (Transform)hash_param ["button"];
		List<string> param = Util.GetParamList (trans.name);
		
		int category =  int.Parse (param[0]);
		
		//判断是否解锁
		if(!ResearchModel.CanResearchCategory(category))
		{
			Debug.Log("the research is lock, category=" + category);
			yield break;
		}
		
		// 点击某个分类，进入此分类的科技树
		m_last_click_type = category;
		
		// 得到指定分类的科技树的简略信息
		m_tech_list = ResearchModel.GetResearchBriefList(m_last_click_type);
		AddParam(hash_param, "tech_list", m_tech_list);
		
		if(m_tech_type_list == null)
		{
			m_tech_type_list = ResearchModel.GetResearchCategoryBriefList();
		}
		
		for(int i = 0;i < m_tech_type_list.Count;i++)
		{
			if(m_last_click_type == m_tech_type_list[i].m_category)
			{
				AddParam(hash_param, "type_brief", m_tech_type_list[i]);
				break;
			}
		}
		
		m_status = (int)ResearchCtl.Status.STATUS_TECH_LIST;//技术树
		//判断是否重置技术树的位置
		AddParam(hash_param, "re_pos", true);

		// 初始化技术树中最近操作的科技的id
		AddParam(hash_param, "last_oprate_tech_dic", m_last_oprate_tech_dic);

		RenderView(hash_param);

		yield return false;
	}

	/// <summary>
	/// Opens help for the displayed tech, passing its id as long and its level, with the research
	/// source type.
	/// </summary>
	public IEnumerator action_research_help_btn(Hashtable map)
	{
		Hashtable hash_table = new Hashtable();
		hash_table.Add("src_type", (int)ReqHelpSrcEnum.HP_SRV_RESEARCH);
		hash_table.Add("id", (long)m_research_detail.m_id);
		hash_table.Add("lv", (int)m_research_detail.m_level);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
		yield break;
	}
	
	public IEnumerator action_research_guide_btn(Hashtable map)
	{
		//兼容所有当前界面开启引导界面，需要把传来的数据转换为引导界面可识别的数据类型
		Transform tran = (Transform)map["button"];
		// Reads type, id and level from the name of the button's fourth ancestor, so this needs
		// exactly that nesting depth in the view.
		List<string> param = Util.GetParamList(tran.parent.parent.parent.parent.name);
		
		//这边的type和下面的不一样。具体区别在TEXT，名字1中
		int type = int.Parse(param[0]);
		// Resource entries need only type and id; the Resource page is given a callback that
		// reopens the current tech detail.
		if(type == (int)ResType.RT_RESOURCE)
		{
			// 打开资源界面
			int resource_id = int.Parse(param[1]);
			Hashtable hash_param = new Hashtable();
            hash_param.Add("status", resource_id);
			hash_param.Add("resource_callback", MsgHelper.Action(m_cur_plugin, "action_resource_callback"));
		    MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), hash_param);
			yield break;

		}
		// Level is read only for non-resource types, so those names must carry a third value.
		int level = int.Parse(param[2]);
		// Maps the resource type to a guide type. Buildings and research both map level 0 to
		// NO_BUILD and any other level to UPGRADE, walls map to CITY_WALL, and any other type
		// becomes -1.
		switch(int.Parse(param[0]))
		{
		case (int)ResType.RT_WALL:
			type = (int)QuestGuideType.QGT_CITY_WALL;
			break;
		case (int)ResType.RT_BUILDING:
			if(level == 0)
			{
				type = (int)QuestGuideType.QGT_BUILDING_NO_BUILD;
			}
			else
			{
				type = (int)QuestGuideType.QGT_BUILDING_UPGRADE;
			}
			break;
		case (int)ResType.RT_RESEARCH:
			if(level == 0)
			{
				type = (int)QuestGuideType.QGT_BUILDING_NO_BUILD;
			}
			else
			{
				type = (int)QuestGuideType.QGT_BUILDING_UPGRADE;
			}
			break;
		default:
			type = -1;
			break;
		}
		
		int id = int.Parse(param[1]);
		// For building guide types, id arrives as a function type and is replaced by the building
		// type id from its attributes.
		if(type == (int)QuestGuideType.QGT_BUILDING_NO_BUILD || 
		   type == (int)QuestGuideType.QGT_BUILDING_UPGRADE)
		{
			//请求的是功能ID，要转换为建筑类型id
			BuildingAttribute ba = BuildingModel.GetBuildingAttrByType(id);
			id = ba.m_id;
		}
        
		// A building that is not built yet but is already being upgraded gets the UPGRADING guide
		// instead. For example, level 0 with an upgrading position other than TAG_NON gives
		// QGT_BUILDING_UPGRADING.
		if(type == (int)QuestGuideType.QGT_BUILDING_NO_BUILD)
		{
			int build_tag = BuildingModel.GetUpgradingBuildingPos( id );
			if(build_tag != (int)BuildingTagId.TAG_NON)
			{
				type = (int)QuestGuideType.QGT_BUILDING_UPGRADING;
			} 
		}
		
		Hashtable hash_table = new Hashtable();
		hash_table.Add("quest_guide_type", type);
		hash_table.Add("id", id); 
		
		MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_open"), hash_table);
		
		//到达之后关闭该界面。这边的逻辑要参考START界面。如果资源不足的情况下执行到该步骤也关闭该界面
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		
		yield break;
		
	}
	
	/// <summary>
	/// Called when the resource page returns; reopens the detail of the tech stored in
	/// m_cur_tech_id.
	/// </summary>
	IEnumerator action_resource_callback(Hashtable map)
	{
		Hashtable args = new Hashtable ();
		args.Add("tech_id", m_cur_tech_id);
		MsgManager.Broadcast(MsgHelper.Action("Research", "action_open_research_detail"), args);
		yield break;
	}

	public IEnumerator action_last_operate_research_status(Hashtable hash_param)
	{
		// The indexer throws KeyNotFoundException when no tech has been recorded yet for the
		// current category.
		int tech_id = m_last_oprate_tech_dic [m_last_click_type];
		
		Hashtable param = new Hashtable();
		param.Add("quest_guide_type", (int)(QuestGuideType.QGT_RESEARCH));
		param.Add("id", (int)tech_id);
        MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_open"), param);
		yield break;
	}

    //建筑帮助信息
	IEnumerator action_help_info_btn(Hashtable hash_param)
	{
		Hashtable hash_table = new Hashtable();
		hash_table.Add("src_type", (int)ReqHelpSrcEnum.HP_SRV_BUILDING);
		hash_table.Add("id", (long)m_building_detail.m_id);
		hash_table.Add("lv", (int)m_building_detail.m_level);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
		yield break;
	}

}
