/*
 * Builds research (tech tree) data for the UI and the upgrade request by joining three sources:
 * GameData config keyed by research id, DocmData text, and UserData levels kept as a list indexed
 * by id. GetResearchBrief fills a static cache of per-research briefs. Later calls reuse the
 * cached name, order and category, and recompute level, unlock and in-progress state each time.
 * GetResearchDetail adds upgrade time, gem cost, status and buff deltas on top of a brief.
 * RequestResearchUpgrade turns a detail into server parameters. Only the first running research
 * action is ever checked for progress.
 */
using System.Collections.Generic;

public class ResearchModel
{
	#region 静态变量
	// 科技简要信息表（排序用）
	private static Dictionary<int, ResearchBrief> m_tech_brief_dic = new Dictionary<int, ResearchBrief>();
	#endregion
	
	#region 接口
	// 初始化
	public static void Init ()
	{
		// Replaces the cache rather than clearing it, so the next GetResearchBrief for each id
		// rebuilds every field from config.
		m_tech_brief_dic = new Dictionary<int, ResearchBrief>();
	}
	
	// 取得科技等级
	public static int GetLevel (int id)
	{
		JSONObject json = UserData.GetResearchListJson();
		// The user's levels are a plain array where position equals research id, so any id at or
		// past its length reads as level 0.
		if (JSONObject.IsValid(json) && json.list.Count > id)
		{
			return (int)json[id].l;
		}
		return 0;
	}
	
	// 取得科技等级列表
	public static List<int> GetLevelList ()
	{
		JSONObject json = UserData.GetResearchListJson();
		List<int> research_level_list = new List<int>();
		if (JSONObject.IsValid(json))
		{
			for (int i = 0, count = json.list.Count; i < count; ++i)
			{
				research_level_list.Add((int)json[i].l);
			}
		}
		return research_level_list;
	}
	
	// 取得科技id对应的科技分类
	public static int GetResearchCategory (int id)
	{
		JSONObject research_list_json = GameData.GetResearchList();
		if (!JSONObject.IsValid(research_list_json))
		{
			return 0;
		}
		// Reads the category from field a2 of the config entry. Config is keyed by the id as a
		// string, not by position.
		return (int)research_list_json[id.ToString()]["a"]["a2"].l;
	}
	
	#region 科技分类相关
	// 取得科技分类简要列表
	public static List<ResearchCategoryBrief> GetResearchCategoryBriefList ()
	{
		JSONObject json = GameData.GetResearchTree();
		List<ResearchCategoryBrief> research_category_list = new List<ResearchCategoryBrief>();
		
		// The research tree is an ordered list of category numbers, and position i is the
		// category's default display slot.
		for (int i = 0; i < json.list.Count; ++i)
		{
			int category = (int)json[i].l;
			ResearchCategoryBrief brief = new ResearchCategoryBrief();
			brief.m_category = category;
			// CanResearchCategory returns true for every category, so each brief takes its tree
			// index as its order and the sort below keeps tree order. The int.MaxValue branch
			// would move a blocked category to the end.
			brief.m_can_research = CanResearchCategory(category);
			if (brief.m_can_research)
			{
				brief.m_display_order = i;
			}
			else
			{
				brief.m_display_order = int.MaxValue;
			}
			brief.m_desc = DocmData.GetGetResearchTreeName(brief.m_category);
			brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESEARCH_CATEGORY, brief.m_category);
			brief.m_not_meet_desc = string.Empty;
			research_category_list.Add(brief);
		}
		
		// 根据自定义的排序优先级，以及是否可以激活 进行排序
		research_category_list.Sort(
			delegate (ResearchCategoryBrief x, ResearchCategoryBrief y) {
				return x.m_display_order.CompareTo(y.m_display_order);
			}
		);
			
		return research_category_list;
	}
	
	// 检测是否能打开该科技分类
	public static bool CanResearchCategory (int category)
	{
		return true;
	}
	#endregion
	
	#region 单个科技信息相关
	// 取得科技简要信息（排序用）
	public static ResearchBrief GetResearchBrief (int id)
	{
		// An m_id of -1 is what callers get back when either config table is invalid.
		ResearchBrief brief = new ResearchBrief();
		brief.m_id = -1;
		JSONObject research_list_json = GameData.GetResearchList();
		JSONObject research_list_docm = DocmData.GetResearchList();
		if (!JSONObject.IsValid(research_list_json) || !JSONObject.IsValid(research_list_docm))
		{
			return brief;
		}

		JSONObject research_json = research_list_json[id.ToString()];
		JSONObject research_docm = research_list_docm[id];

		// Cached path: static fields come from the first build, and only level, unlock and
		// research state are refreshed below.
		if (m_tech_brief_dic.ContainsKey(id))
		{
			brief = m_tech_brief_dic[id];
			brief.m_level = GetLevel(id);
			if (brief.m_level > 0)
			{
				brief.m_is_unlock = true;
			}
			else
			{
				CheckRequirement requirement = DataUtil.ParseRequireList(research_json["r"], brief.m_level);
				// A research counts as unlocked once it has any level; at level 0 it is unlocked
				// unless its requirements parse to LOCK.
				brief.m_is_unlock = (requirement.m_check_result != (int)CHECK_REQUIRE_RESULT.LOCK);
			}
			brief.m_is_researching = false;
			List<ActionDetail> research_action_list = ActionModel.GetActionDetailList((int)ACTION_TYPE.RESEARCH);
			// Only the first research action is inspected. Its end time is copied even when it
			// belongs to another research, and m_is_researching is set only on an id match.
			if (research_action_list.Count > 0)
			{
				ActionDetail action = research_action_list[0];
				brief.m_end_time = action.m_time_end;
				if (((ActionParamResearch)action.m_param).m_id == brief.m_id)
				{
					brief.m_is_researching = true;
					brief.m_action_id = action.m_action_id;
				}
			}
			return brief;
		}
		
		brief.m_id = id;
		
		if (JSONObject.IsValid(research_docm))
		{
			brief.m_name = research_docm["name"].str;
			brief.m_short_desc = research_docm["short_desc"].str;
		}
		else
		{
			brief.m_name = string.Empty;
			brief.m_short_desc = string.Empty;
		}
		
		// In non-release builds the name gets the id as a prefix, e.g. id 12 with name "Name"
		// becomes "12-Name". The brief is cached, so the prefix is added once.
		if(!Const.IS_RELEASE)
		{
			brief.m_name = brief.m_id + "-" + brief.m_name;
		}
		
		brief.m_level = GetLevel(id);
		// The number of entries in r0 is the maximum level, with one entry per level.
		brief.m_top_level = research_json["r"]["r0"].list.Count;
		// Field a1 is the sort key that GetResearchBriefList uses.
		brief.m_display_order = (int)research_json["a"]["a1"].l;
		brief.m_category = (int)research_json["a"]["a2"].l;
		brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESEARCH, id);
		if (brief.m_level > 0)
		{
			brief.m_is_unlock = true;
		}
		else
		{
			CheckRequirement requirement = DataUtil.ParseRequireList(research_json["r"], brief.m_level);
			brief.m_is_unlock = (requirement.m_check_result != (int)CHECK_REQUIRE_RESULT.LOCK);
		}
		
		brief.m_is_researching = false;
		List<ActionDetail> action_list = ActionModel.GetActionDetailList((int)ACTION_TYPE.RESEARCH);
		if (action_list.Count > 0)
		{
			ActionDetail action = action_list[0];
			brief.m_end_time = action.m_time_end;
			if (((ActionParamResearch)action.m_param).m_id == brief.m_id)
			{
				brief.m_is_researching = true;
				brief.m_action_id = action.m_action_id;
			}
		}
		
		// Replaces any existing entry so the dictionary holds exactly one brief per id.
		if (m_tech_brief_dic.ContainsKey(brief.m_id))
		{
			m_tech_brief_dic.Remove(brief.m_id);
		}
		m_tech_brief_dic.Add(brief.m_id, brief);
		
		return brief;
	}
	
	// 取得某个分类下的科技简报 根据自定义的排序优先级排序（科技树中）
	public static List<ResearchBrief> GetResearchBriefList (int category)
	{
		List<ResearchBrief> research_brief_list = new List<ResearchBrief>();
		JSONObject research_list_json = GameData.GetResearchList();
		if (!JSONObject.IsValid(research_list_json))
		{
			return research_brief_list;
		}
		// Scans every config entry and keeps those whose a2 equals the category and whose a3 is 1;
		// the research id itself comes from a0.
		for (int i = 0, count = research_list_json.keys.Count; i < count; ++i)
		{
			JSONObject research_json = research_list_json[research_list_json.keys[i]];
			if ( category == research_json["a"]["a2"].l && research_json["a"]["a3"].l == 1)
			{
				// Each call also fills or refreshes the cache entry for that id.
				research_brief_list.Add(GetResearchBrief((int)research_json["a"]["a0"].l));
			}
		}
		research_brief_list.Sort(
			delegate (ResearchBrief x, ResearchBrief y) {
				return x.m_display_order.CompareTo(y.m_display_order);
			}
		);
		
		return research_brief_list;
	}
	
	// 红点检测
	public static bool HasCanResearch ()
	{
		List<int> research_level_list = GetLevelList();
		JSONObject research_list_json = GameData.GetResearchList();
		if (!JSONObject.IsValid(research_list_json))
		{
			return false;
		}
		
		// Stops at the shorter of the user level list and the config list. Position i is paired
		// with the config entry whose key is the string of i.
		for (int i = 0, count = research_level_list.Count; i < count && i < research_list_json.list.Count; ++i)
		{
			JSONObject research_json = research_list_json[i.ToString()];
			// Entries with a3 of 0 are also the ones GetResearchBriefList leaves out, so they
			// never light the red dot.
			if (research_json["a"]["a3"].l == 0)
			{
				continue;
			}
			CheckRequirement requirement = DataUtil.ParseRequireList(research_json["r"], research_level_list[i]);
			
			int requirement_state = requirement.m_check_result;
			if (requirement_state != (int)CHECK_REQUIRE_RESULT.LOCK)
			{
				// Returns on the first research whose requirements at its current level are not
				// LOCK.
				return true;
			}
		}
		return false;
	}
	
	// 获取目标科技在分类对应的科技列表中的位置
	public static int GetIndexInResearchBriefListByID(int research_id)
	{
		// Rebuilds the full sorted list for the research's category, so the index matches what the
		// tree shows. An id missing from that list gives -1.
		List<ResearchBrief> research_brief_list = GetResearchBriefList(GetResearchCategory(research_id));
		
		for (int i = 0; i < research_brief_list.Count; ++i)
		{
			if (research_brief_list[i].m_id == research_id)
			{
				return i;
			}
		}
		
		return -1;
	}
	#endregion
	
	#region 科技详细信息相关
	public static ResearchDetail GetResearchDetail (int id)
	{
		ResearchDetail res_detail = new ResearchDetail();
		
		JSONObject research_list_json = GameData.GetResearchList();
		JSONObject research_list_docm = DocmData.GetResearchList();
		if (!JSONObject.IsValid(research_list_json) || !JSONObject.IsValid(research_list_docm))
		{
			return res_detail;
		}


		JSONObject research_json = research_list_json[id.ToString()];
		JSONObject research_docm = research_list_docm[id];
		
		// Refreshes the cached brief; name, level, icon and unlock state are taken from it.
		ResearchBrief brief = GetResearchBrief(id);
		
		res_detail.m_id = brief.m_id;
		res_detail.m_category = brief.m_category;
		res_detail.m_name = brief.m_name;
		res_detail.m_short_desc = research_docm["short_desc"].str;
		res_detail.m_desc = research_docm["desc"].str;
		res_detail.m_level = brief.m_level;
		res_detail.m_top_level = research_json["r"]["r0"].list.Count;
		// The next level is clamped at the top. For example, level 2 of 5 gives next 3 and reads
		// r0 entry 2; level 5 of 5 stays at 5 and reads entry 4.
		res_detail.m_next_level = (res_detail.m_level == res_detail.m_top_level) ? res_detail.m_top_level : res_detail.m_level + 1;
		res_detail.m_basic_upgrade_time = (int)research_json["r"]["r0"][res_detail.m_next_level - 1]["a0"].l;
		// The basic time is kept as configured. The displayed time is shortened by the speed buff
		// in CalcBounsedTime.
		res_detail.m_upgrade_time = CalcBounsedTime((int)research_json["r"]["r0"][res_detail.m_next_level - 1]["a0"].l);

		res_detail.m_icon_name = brief.m_icon_name;
		
		res_detail.m_action_id = ActionDetail.INVALID_ACTION_ID;
		// Requirements are parsed at the current level; their check result picks the status below
		// when nothing is in progress.
		CheckRequirement check_requirement = DataUtil.ParseRequireList(research_json["r"], res_detail.m_level);
		res_detail.m_requirement = check_requirement.m_require_list;
		res_detail.m_is_unlock = brief.m_is_unlock;
		
		List<ActionDetail> action_list = ActionModel.GetActionDetailList((int)ACTION_TYPE.RESEARCH);
		bool in_progress = false;
		if (action_list.Count > 0)
		{
			ActionDetail action = action_list[0];
			res_detail.m_end_time = action.m_time_end;
			// Only a running action for this same id marks it in progress; a different running
			// research leads to a BUSY status below.
			if (((ActionParamResearch)action.m_param).m_id == res_detail.m_id)
			{
				res_detail.m_research_status = (int)ResearchStatus.IN_BONUS_TIME;
				res_detail.m_action_id = action.m_action_id;
				in_progress = true;
			}
		}
		if (!in_progress)
		{
			switch (check_requirement.m_check_result)
			{
			case (int)CHECK_REQUIRE_RESULT.LOCK:
				res_detail.m_research_status = (int)ResearchStatus.REQUIRE_NOT_UNLOCK;
				break;
			case (int)CHECK_REQUIRE_RESULT.NOT_ENOUGH:
				res_detail.m_research_status = (int)ResearchStatus.REQUIRE_NOT_ENOUGH;
				break;
			case (int)CHECK_REQUIRE_RESULT.GEM:
			{
				// Free instant time is subtracted before converting to gems, with a floor of 1
				// second. For example, 300 s upgrade with 300 s free gives 1, not 0.
				int gem_time = res_detail.m_upgrade_time - GameData.GetFreeInstantTime();
				if (gem_time <= 0)
				{
					gem_time = 1;
				}
				// In the GEM case, the cost of missing resources is added to the time cost.
				res_detail.m_gem_cost = DataUtil.TimeToGem(gem_time) + DataUtil.ResourceToGem(res_detail.m_requirement);
				if (action_list.Count > 0)
				{
					ActionDetail action = action_list[0];
					res_detail.m_end_time = action.m_time_end;
					res_detail.m_research_status = (int)ResearchStatus.REQUIRE_ENOUGH_BONUS_TIME_BUSY;
				}
				else
				{
					res_detail.m_research_status = (int)ResearchStatus.REQUIRE_ENOUGH_BONUS_TIME_FREE;
				}
				break;
			}
			case (int)CHECK_REQUIRE_RESULT.PASS:
			{
				int gem_time = res_detail.m_upgrade_time - GameData.GetFreeInstantTime();
				if (gem_time <= 0)
				{
					gem_time = 1;
				}
				res_detail.m_gem_cost = DataUtil.TimeToGem(gem_time);
				if (action_list.Count > 0)
				{
					ActionDetail action = action_list[0];
					res_detail.m_end_time = action.m_time_end;
					res_detail.m_research_status = (int)ResearchStatus.REQUIRE_ENOUGH_BONUS_MET_BUSY;
				}
				else
				{
					res_detail.m_research_status = (int)ResearchStatus.REQUIRE_ENOUGH_BONUS_MET_FREE;
				}
				break;
			}
			}
		}
		
		int type = 0;
		string key = string.Empty;
		JSONObject research_bonus_list_json = research_json["b"]["b0"];
		JSONObject last_bonus_json = null;
		
		res_detail.m_cur_level_buff_value = 0.0f;
		res_detail.m_next_level_buff_value = 0.0f;
		
		// When a4 is 1, the single buff key in a5 is shown as current and next values.
		res_detail.m_need_show_level_buff = (research_json["a"]["a4"].l == 1);
		
		if (res_detail.m_need_show_level_buff)
		{
			key = research_json["a"]["a5"].l.ToString();
			if (res_detail.m_level > 0)
			{
				last_bonus_json = research_bonus_list_json[res_detail.m_level - 1];
				// Each bonus entry is an array: [1] is the value and [3] the type. Type 0 is used
				// as is; any other type is divided by 100, so 250 becomes 2.5.
				type = (int)last_bonus_json[key][3].l;
				if (type == 0)
				{
					res_detail.m_cur_level_buff_value = last_bonus_json[key][1].l;
				}
				else
				{
					res_detail.m_cur_level_buff_value = last_bonus_json[key][1].l / 100f;
				}
				res_detail.m_cur_level_bonus_type = type;
			}
			if (res_detail.m_top_level != res_detail.m_level)
			{
				// The bonus list is indexed by level minus one, so index m_level is the next
				// level's bonus.
				JSONObject cur_bonus_json = research_bonus_list_json[res_detail.m_level];
				type = (int)cur_bonus_json[key][3].l;
				if (type == 0)
				{
					res_detail.m_next_level_buff_value = cur_bonus_json[key][1].l;
				}
				else
				{
					res_detail.m_next_level_buff_value = cur_bonus_json[key][1].l / 100f;
				}
				res_detail.m_next_level_bonus_type = type;
			}
		}
		else
		{
			// The previous level's bonus is still needed when a4 is off, so the buff list below
			// shows gains and not totals.
			if (res_detail.m_level > 0)
			{
				last_bonus_json = research_bonus_list_json[res_detail.m_level - 1];
			}
		}
		
		res_detail.m_buff_list = new List<BuffReward>();
		// At the top level there is no next level, so the buff list stays empty.
		if (res_detail.m_top_level != res_detail.m_level)
		{
			JSONObject cur_bonus_json = research_bonus_list_json[res_detail.m_level];
			for (int i = 0, count = cur_bonus_json.keys.Count; i < count; ++i)
			{
				key = cur_bonus_json.keys[i];
				JSONObject json = cur_bonus_json[key];
				BuffReward reward = new BuffReward();
				reward.m_id = (int)json[0].l;
				reward.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, reward.m_id);
				reward.m_type = (int)json[3].l;
				// The shown value is next minus previous, e.g. 800 after 500 shows 300. A key
				// absent from the previous level shows in full, and results that truncate to 0 or
				// less are dropped.
				float val = (float)json[1].n;
				if (JSONObject.IsValid(last_bonus_json))
				{
					JSONObject last_json = last_bonus_json[key];
					if (JSONObject.IsValid(last_json))
					{
						val -= (float)last_json[1].n;
					}
				}
				reward.m_val = (int)val;
				if (reward.m_val > 0)
				{
					res_detail.m_buff_list.Add(reward);
				}
			}
		}
		// Rewards are looked up by the current level, which is the same entry as the next level's
		// bonus.
		res_detail.m_reward_list = DataUtil.ParseRewardList(research_json["b"]["b1"][res_detail.m_level]);
		
		return res_detail;
	}
	
	// 取得科技不同等级对应的奖励，用于进度条不同等级对应的奖励表示
	public static List<Reward> GetResearchReward (int id, int level)
	{
		// Unlike GetResearchDetail, no validity checks are made here before indexing into config.
		JSONObject research_list_json = GameData.GetResearchList();
		JSONObject research_json = research_list_json[id.ToString()];
		List<Reward> reward_list = DataUtil.ParseRewardList(research_json["b"]["b1"][level]);
		
		return reward_list;
	}
	
	// 取得buff信息
	public static List<BuffReward> GetResearchBuffReward (int id, int level)
	{
		List<BuffReward> buff_reward_list = new List<BuffReward>();
		
		JSONObject research_list_json = GameData.GetResearchList();
		JSONObject research_json = research_list_json[id.ToString()];
		JSONObject research_bonus_list_json = research_json["b"]["b0"];
		JSONObject last_bonus_json = null;
		
		string key = string.Empty;
		
		int top_level = research_json["r"]["r0"].list.Count;
		bool need_show_level_buff = (research_json["a"]["a4"].l == 1);
		if (need_show_level_buff)
		{
			key = research_json["a"]["a5"].l.ToString();
			if (level > 0)
			{
				// The previous level's bonus is used so only the gain is shown, as in
				// GetResearchDetail.
				last_bonus_json = research_bonus_list_json[level - 1];
			}
		}
		else
		{
			if (level > 0)
			{
				last_bonus_json = research_bonus_list_json[level - 1];
			}
		}
		
		// At the top level, or when the level passed matches it, nothing is returned.
		if (top_level != level)
		{
			JSONObject cur_bonus_json = research_bonus_list_json[level];
			for (int i = 0, count = cur_bonus_json.keys.Count; i < count; ++i)
			{
				key = cur_bonus_json.keys[i];
				JSONObject json = cur_bonus_json[key];
				BuffReward reward = new BuffReward();
				reward.m_id = (int)json[0].l;
				reward.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, reward.m_id);
				reward.m_type = (int)json[3].l;
				float val = (float)json[1].n;
				if (JSONObject.IsValid(last_bonus_json))
				{
					JSONObject last_json = last_bonus_json[key];
					if (JSONObject.IsValid(last_json))
					{
						val -= (float)last_json[1].n;
					}
				}
				reward.m_val = (int)val;
				if (reward.m_val > 0)
				{
					buff_reward_list.Add(reward);
				}
			}
		}
		
		return buff_reward_list;
	}
	
	// 是否有任务
	public static bool HasResearching ()
	{
		// 尝试取得升级任务
		List<ActionDetail> action_list = ActionModel.GetActionDetailList((int)ACTION_TYPE.RESEARCH);
		
		// True when any research action exists, whichever research it belongs to.
		return (action_list.Count > 0);
	}
	#endregion
	
	#region 科技上报参数
	// 科技升级请求
	public static MdNetParam RequestResearchUpgrade (int id, int upgrade_type)
	{
		// Supplies the next level, bonused time and gem cost that go into the request.
		ResearchDetail research_detail = GetResearchDetail(id);
		JSONObject research_list_json = GameData.GetResearchList();
		JSONObject research_json = research_list_json[id.ToString()];
		int basic_upgrade_time = 0;
		if (JSONObject.IsValid(research_json))
		{
			basic_upgrade_time = (int)research_json["r"]["r0"][research_detail.m_next_level - 1]["a0"].l;
		}
		// Experience comes from the unbonused config time, not the buffed upgrade time.
		int upgrade_time_exp = DataUtil.BuildingTimeToExp(basic_upgrade_time);
		
		MdNetParam md_param = new MdNetParam(Const.s_server_url, "research_upgrade", 0, false, false);
		md_param.AddParam("key0", upgrade_type);
		md_param.AddParam("key1", id);
		md_param.AddParam("key2", research_detail.m_next_level);
		// An upgrade_type of 0 sends the upgrade time; any other value sends the gem cost.
		md_param.AddParam("key3", (upgrade_type == 0) ? research_detail.m_upgrade_time : research_detail.m_gem_cost);
		md_param.AddParam("key4", upgrade_time_exp);
		md_param.AddParam("key5", 0);
		return md_param;
	}
	#endregion
	
	private static int CalcBounsedTime (int time)
	{
		int bonus = BuffModel.GetTotalBuff(9, true);
		// Buff 9 is in units of 1/10000, and the result is rounded up. For example, 3600 s with a
		// bonus of 5000 gives 3600 / 1.5 = 2400 s.
		return (int)UnityEngine.Mathf.CeilToInt(time / (1 + bonus / 10000.0f));
	}
	#endregion
	
	public static int GetIndexByResearchCategory(int category)
	{
		JSONObject json = GameData.GetResearchTree();
		
		for (int i = 0; i < json.list.Count; ++i)
		{
			// An unknown category returns 0, which is the same as the first category's index.
			if (category == (int)json[i].l)
			{
				return i;
			}
		}
		
		return 0;
	}
}
