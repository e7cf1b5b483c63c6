/*
 * Answers game commands locally by editing the svr_ data tables held in DataManager and setting
 * each request's error code itself, and it also works out and prepares the current forced-guide
 * stage. HandleRequest routes a command to a handler. Most handlers either queue a single action
 * record in svr_action_list or change resources, buildings, tasks, items or player fields, then
 * call UpdateTable on what they touched. HandleLoginGet later advances that one queued action by
 * comparing its end time with TimerManager.GameTime(), and the speed-up and item handlers can
 * finish it early. GetCurStageIndex picks the stage from the trigger config and caches the result
 * against the svr_login sequence number, and PrepareGuid seeds the tables for that stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static, so all state is shared: three static fields that Init resets, plus the
/// DataManager tables. Nearly every handler works on city index 0 of svr_city_list.
/// </summary>
public class GuideModel : MonoBehaviour
{
    /// <summary>
    /// Setting m_svr_seq_num to -1 makes the next GetCurStageIndex call recompute the stage
    /// whenever svr_login has a sequence number of 0 or more, so no cached value from an earlier
    /// run survives.
    /// </summary>
    public static void Init()
    {
		m_is_not_force_guiding = false;
		m_svr_seq_num = -1;
		m_last_stage_index = 0;
    }

	//非强制引导的都由这个变量控制
	private static bool m_is_not_force_guiding = false;

    public static void PrepareGuid()
    {
        // The stage id is used as a string key into the requirement config. A result of 0, meaning
        // no stage, is only seeded if the config has a "0" entry.
        int stage_id = GetCurStageIndex();
        JSONObject require_data = OpData.GetGuidRequirement();
        // Seeding, clearing the action lists and refreshing only happen when the config has an
        // entry for this stage. Otherwise the method only sends the task-status broadcast at the
        // end.
        if (JSONObject.IsValid(require_data) && require_data.HasField(stage_id.ToString()))
        {
            PrepareGuidData(require_data[stage_id.ToString()], stage_id);
            // The four action-list tables are replaced with empty arrays after the stage data is
            // applied, so no queued action carries over into the new stage.
            DataManager.SetTable("svr_action_list", new JSONObject(JSONObject.Type.ARRAY));
            DataManager.SetTable("svr_al_action_list", new JSONObject(JSONObject.Type.ARRAY));
            DataManager.SetTable("svr_al_p_action_list", new JSONObject(JSONObject.Type.ARRAY));
            DataManager.SetTable("svr_p_action_list", new JSONObject(JSONObject.Type.ARRAY));
            // This table is only passed with the progress-refresh broadcast below, carrying close
            // = true.
            Hashtable data = new Hashtable();
            data.Add("close", true);
            DataManager.UpdateTable("svr_action_list");
            DataManager.UpdateTable("svr_city_list");
            DataManager.UpdateTable("svr_login");
            MsgManager.Broadcast(MsgHelper.Action("Main", "action_refresh_progress_status"), data);
        }
        // This broadcast is sent whether or not a stage entry was found.
        MsgManager.Broadcast(MsgHelper.Action("Main", "action_update_task_status"), null);
    }
    /// <summary>
    /// Returns true only for a command listed in the switch. The error code for the request's
    /// sequence number is set to 0 for a known command and to -1 for an unknown one, before any
    /// callback runs.
    /// </summary>
    public static bool HandleRequest(NetParam param){
        bool ret = true;
        // The cast assumes every request passed here is an MdNetParam. Any other NetParam subtype
        // throws InvalidCastException.
        MdNetParam param_local = (MdNetParam)param;
        // item_buy_and_use and item_use take the same path, so a purchase is handled here exactly
        // like using an item already in the bag.
        switch (param_local.m_command)
        {
            case "item_buy_and_use":
			case "item_use":
                HandleUseItem(param_local);
                break;
			case "free_speed_up":
				HandFreeSpeedUp(param_local);
				break;
            case "gem_speed_up":
                HandleSpeedUp(param_local);
                break;
            case "building_upgrade":
                HandleBuild(param_local);
                break;
            case "troop_train":
                HandleTrain(param_local);
                break;
            case "research_upgrade":
                HandleResearch(param_local);
                break;
            case "hero_assign":
                HandleAssignKnight(param_local);
                break;
            case "login_get":
                HandleLoginGet();
                break;
            case "task_clear_flag":
                HandleTaskClearFlag(param_local);
                break;
            case "player_level_up":
                HandlePlayerLevelUp(param_local);
                break;
            case "skill_upgrade":
                HandleSkillUpgrade(param_local);
                break;
            case "map_get":
                HandleMapGet(param_local);
                break;
			case "march_occupy":
				HandleMarchOccupy(param_local);
				break;
            case "remove_obstacle":
                HandleRemoveObstacle(param_local);
                break;
            case "age_upgrade":
                HandleAgeUpgrade(param_local);
                break;
            case "quest_claim":
                HandleQuestClaim(param_local);
                break;
            case "open_task_window":
                HandleClearTaskNotiFlag(param_local);
                break;
            default:
                ret = false;
                break;
        }

        if (ret)
        {
            NetProtoBase.SetErrCode(param_local.m_seq_num, 0);
        }
        else
        {
            NetProtoBase.SetErrCode(param_local.m_seq_num, -1);
        }
        
        // Only open_task_window runs the request's callbacks from here. For the other commands
        // this method only sets the error code.
        if (param_local.m_command == "open_task_window")
        {
            NetOverCallBack(param);
        }
        return ret;
    }
    //网络请求结束后执行回调
    private static void NetOverCallBack(NetParam param)
    {
        // Chooses the success or failure callback from param.m_err_code, which HandleRequest does
        // not assign directly. A null callback is skipped.
        if (param.m_err_code == 0)
        {
            Hashtable data = new Hashtable();
            data.Add("net_param", param);
            if (param.m_suc_callback != null)
            {
                param.m_suc_callback(param);
            }
        }
        else
        {
            Hashtable data = new Hashtable();
            data.Add("net_param", param);
            if (param.m_fail_callback != null)
            {
                param.m_fail_callback(param);
            }
        }
    }
    /// <summary>
    /// Rebuilds top_quest_list_to_claim without the claimed id, key0. Every copy of the id is
    /// dropped, for example [5, 7, 5] with 5 claimed becomes [7]. If the list is missing or
    /// invalid, the field is written as an empty array.
    /// </summary>
    public static void HandleQuestClaim(MdNetParam param)
    {
        // Unboxing with (int) needs key0 to hold a boxed int. A boxed long or any other type
        // throws InvalidCastException.
        int quest_id = (int)param.m_params["key0"];

        JSONObject quest_json = DataManager.GetTable("svr_quest").m_data;
        JSONObject list_json = quest_json["top_quest_list_to_claim"];
        JSONObject new_list_json = new JSONObject(JSONObject.Type.ARRAY);
        if (JSONObject.IsValid(list_json))
        {
            for (int i = 0; i < list_json.list.Count; i++)
            {
                if (quest_id != (int)list_json[i].l)
                {
                    new_list_json.Add(new JSONObject((int)list_json[i].l));
                }
            }
        }
        // The rebuilt list replaces the field and the whole quest table is set and pushed again.
        quest_json.SetField("top_quest_list_to_claim", new_list_json);
        DataManager.SetTable("svr_quest", quest_json);
        DataManager.UpdateTable("svr_quest");
    }
    //剔除任务界面的红点显示
    public static void HandleClearTaskNotiFlag(MdNetParam param)
    {
        // Sets overall_status to 0 in the task table's data object. The table then pushed is
        // svr_quest.
        Debug.Log("HandleClearTaskNotiFlag");
        JSONObject task_json = DataManager.GetTable("svr_task").m_data;
        task_json.SetField("overall_status", new JSONObject(0));
        DataManager.SetTable("svr_task", task_json);
        DataManager.UpdateTable("svr_quest");

    }
    /// <summary>
    /// Appends the id without checking for duplicates. top_quest_list_to_claim must already exist
    /// in svr_quest, because it is not created here.
    /// </summary>
    public static void FinishQuestId(int quest_id)
    {

        JSONObject quest_json = DataManager.GetTable("svr_quest").m_data;
        JSONObject list_json = quest_json["top_quest_list_to_claim"];
        list_json.Add(new JSONObject(quest_id));
        quest_json.SetField("top_quest_list_to_claim", list_json);
        DataManager.SetTable("svr_quest", quest_json);
        DataManager.UpdateTable("svr_quest");
    }
    /// <summary>
    /// Raises the player's age by one and stamps utime. It then replaces every building whose
    /// attribute type is 0 with the building of the same function type for the new age, at level 1.
    /// For example, at age 2 a type-0 building at position "5" becomes the age-3 id for its
    /// function, at level 1.
    /// </summary>
    public static void HandleAgeUpgrade(MdNetParam param)
    {
        DataTable player_data_table = DataManager.GetTable("svr_player");
        player_data_table.m_seq_num++;
        JSONObject player_json = player_data_table.m_data;
        // The new age is computed as a long from the stored value and is then cast to int for the
        // age lookup further down.
        long age = player_json["age"].l + 1;
        player_json.SetField("age", new JSONObject(age));
        player_json.SetField("utime", new JSONObject(TimerManager.GameTime()));

        DataManager.SetTable("svr_player", player_json);

        //更新建筑
        int city_index = 0;

        JSONObject city_json_list = DataManager.GetTable("svr_city_list").m_data;
        JSONObject city_json = city_json_list[city_index];
        JSONObject build_json_list = city_json_list[city_index]["building"];

        // Building keys are position ids stored as strings. Each entry is an array whose slot 0 is
        // the building id.
        for (int i = 0; i < build_json_list.keys.Count; i++)
        {
            string pos_id_str = build_json_list.keys[i];
            int build_id = (int)build_json_list[pos_id_str][0].l;
            BuildingAttribute build_attr = BuildingModel.GetBuildingAttribute(build_id);
            // Only attribute type 0 is swapped. Buildings of any other type keep their id and
            // level.
            if (build_attr.m_type == 0)
            {
                build_attr = BuildingModel.GetBuildingAttributeByAge(build_attr.m_function_type, (int)age);
                //这里就不区分有没有这个建筑了。认为build_json_list中存在着所有建筑
                SetBuildLevel(int.Parse(pos_id_str), build_attr.m_id, 1);
            }
        }

        DataManager.UpdateTable("svr_city_list");
        DataManager.UpdateTable("svr_player");
        DataManager.UpdateTable("svr_login");
        DataManager.UpdateTable("svr_city_list");
    }
    /// <summary>
    /// Reads five integer parameters, key0 to key4, and queues one action whose slot 10 holds 20.
    /// HandleLoginGet, HandleSpeedUp and HandFreeSpeedUp treat that action as an obstacle removal
    /// at key1. The obstacle's requirements are deducted right away.
    /// </summary>
    public static void HandleRemoveObstacle(MdNetParam param)
    {
        int ination_instant = (int)param.m_params["key0"];
        int pos_id = (int)param.m_params["key1"];
        int item_id = (int)param.m_params["key2"];
        int addition_time = (int)param.m_params["key3"];
        int addition_res = (int)param.m_params["key4"];

        if (ination_instant == 0)
        {
            if (addition_time > GameData.GetFreeInstantTime() && GetCurStageIndex() == 1)
            {
                addition_time = GameData.GetFreeInstantTime() - 1;
            }
            if (addition_time <= 0)
            {
                addition_time = 1;
            }
            addition_time = 4;
        }

        // Caps the duration at 3 with no lower bound. For example, key0 = 1 and key3 = 2 gives 2,
        // and key3 = 100 gives 3.
        if (addition_time > 3)
        {
            addition_time = 3; 
        }
        //部队列表
        JSONObject action = new JSONObject(JSONObject.Type.OBJECT);
        //部队基本信息
        JSONObject basic = new JSONObject(JSONObject.Type.ARRAY);
        // The action's basic array has 22 slots. HandleLoginGet reads slot 7 as start time, slot 8
        // as duration, slot 9 as end time, slot 10 as action type and slot 11 as status. Here slot
        // 10 is 20 and slot 11 is 0.
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(UserData.GetUserId()));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(CityModel.GetCurrId()));
        basic.Add(new JSONObject(10L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(10L));
        
        // The end time is the start plus the clamped duration. For example, a start of 1000 and a
        // duration of 3 give an end of 1003.
        long stime = TimerManager.GameTime();
        basic.Add(new JSONObject(stime));
        basic.Add(new JSONObject((long)addition_time));
        basic.Add(new JSONObject(stime + addition_time));
        basic.Add(new JSONObject(20L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(1L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject((long)UserData.GetServerId()));
        //name_info数据
        JSONObject name_info = new JSONObject(JSONObject.Type.ARRAY);
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject("cname"));
        name_info.Add(new JSONObject("anme"));
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));


        //param数据格式joson array
        JSONObject param_info = new JSONObject(JSONObject.Type.ARRAY);
        // The param array [pos, item, 0] is parsed back into an ActionParamBuild when the action
        // completes, and its place id selects the obstacle to remove.
        param_info.Add(new JSONObject((long)pos_id));
        param_info.Add(new JSONObject((long)item_id));
        param_info.Add(new JSONObject(0L));

        action.AddField("basic", basic);
        action.AddField("name_info", name_info);
        action.AddField("param", param_info);

        // The whole action list is replaced with this single entry, so any earlier queued action
        // is dropped. Each handler assumes at most one action at a time.
        JSONObject action_list = new JSONObject(JSONObject.Type.ARRAY);
        action_list.Add(action);
        DataManager.SetTable("svr_action_list", action_list);
        // Costs come from the detail found by position, and HandleDesRequirResource subtracts them
        // with no check that the player can afford them.
        BuildingDetail detail = BuildingModel.GetBuildingDetailByPos(pos_id);
        List<Requirement> requirlist = new List<Requirement>();
        requirlist = detail.m_requirement;
        HandleDesRequirResource(requirlist);
        DataManager.UpdateTable("svr_action_list");
        DataManager.UpdateTable("svr_login");
        DataManager.UpdateTable("svr_city_list");
    }
    //从城市建筑列表中移除障碍，并添加移除成功的tips
    private static void RemoveObstacleInCityList(int pos_id)
    {
        // The removed building's id is read before the entry is deleted, because the tip needs it.
        // The position key must exist, or the [0] lookup fails.
        int city_index = 0;
        JSONObject city_json_list = DataManager.GetTable("svr_city_list").m_data;
        JSONObject city_json = city_json_list[city_index];
        JSONObject build_json_list = city_json_list[city_index]["building"];
        int build_id = (int)build_json_list[pos_id.ToString()][0].l;


        // svr_tips is overwritten with this single entry of [time, code, params string]. Earlier
        // tips in the table are not kept.
        JSONObject tips_json_list = new JSONObject(JSONObject.Type.ARRAY);
        JSONObject tips_json = new JSONObject(JSONObject.Type.ARRAY);
        tips_json.Add(new JSONObject(TimerManager.GameTime()));
        tips_json.Add(new JSONObject(38));
        string param_str = build_id.ToString() + "&";
        tips_json.Add(new JSONObject(param_str));

        tips_json_list.Add(tips_json);

        DataManager.SetTable("svr_tips", tips_json_list);
        DataManager.UpdateTable("svr_tips");

        //刷新到建筑列表
        JSONObject new_building_list = new JSONObject(JSONObject.Type.OBJECT);

        // Copies every building entry except the removed position into a new object, which then
        // replaces "building". Only SetTable runs here, so the caller must push svr_city_list
        // itself.
        for (int i = 0, count = build_json_list.keys.Count; i < count; i++)
        {
            if (pos_id.ToString() != build_json_list.keys[i])
            {
                new_building_list.AddField(build_json_list.keys[i], build_json_list[build_json_list.keys[i]]);
            }
        }
        build_json_list = new_building_list;
        city_json.SetField("building", build_json_list);
        city_json_list.SetField(city_index, city_json);
        DataManager.SetTable("svr_city_list", city_json_list);
    }
	/// <summary>
	/// Queues a single action with slot 10 set to 13, which HandleLoginGet advances through its
	/// status phases. Slot 6 holds the target position from key1. key3 is a colon-separated list of
	/// integers that becomes the troop array.
	/// </summary>
	public static void HandleMarchOccupy(MdNetParam param)
	{
		int stime = (int)param.m_params["key0"];
		int poss_id = (int)param.m_params["key1"];
		int knight_id = (int)param.m_params["key2"];
		string tradeInfo = (string)param.m_params["key3"];
		// The march time is capped at 4, with no lower bound, so a value of 0 or less makes the
		// end time no later than the start.
		if(stime > 4)
		{
			stime = 4;
		}
		//部队列表
		JSONObject action = new JSONObject(JSONObject.Type.OBJECT);
		//部队基本信息
		JSONObject basic = new JSONObject(JSONObject.Type.ARRAY);
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(UserData.GetUserId()));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(CityModel.GetCurrId()));
		basic.Add(new JSONObject(10L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject((long)poss_id));
		long stime_abs = TimerManager.GameTime();
		basic.Add(new JSONObject(stime_abs));
		basic.Add(new JSONObject((long)stime));
		basic.Add(new JSONObject(stime_abs + stime));
		basic.Add(new JSONObject(13L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(3L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject((long)UserData.GetServerId()));

		//name_info数据
		JSONObject name_info = new JSONObject(JSONObject.Type.ARRAY);
		name_info.Add(new JSONObject("uname"));
		name_info.Add(new JSONObject("cname"));
		name_info.Add(new JSONObject("anme"));
		name_info.Add(new JSONObject("uname"));
		name_info.Add(new JSONObject(string.Empty));
		name_info.Add(new JSONObject(string.Empty));
		name_info.Add(new JSONObject(string.Empty));
		name_info.Add(new JSONObject(string.Empty));

		//param数据格式joson object
		JSONObject param_info = new JSONObject(JSONObject.Type.OBJECT);
		//troop数据
		JSONObject troop = new JSONObject(JSONObject.Type.ARRAY);
		// Pieces that do not parse as an integer are skipped, for example "10:abc:5" gives [10,
		// 5]. An empty string gives no troops.
		string[] troopItems = tradeInfo.Split(':');
		for(int j=0, jCount=troopItems.Length; j<jCount; j++)
		{
			int temp;
			if(int.TryParse(troopItems[j], out temp))
				troop.Add(new JSONObject(temp));
		}

		param_info.AddField("troop", troop);
		//research数据
		JSONObject research = new JSONObject(JSONObject.Type.ARRAY);
		param_info.AddField("research", research);
		//resource数据
		JSONObject resource = new JSONObject(JSONObject.Type.ARRAY);
		param_info.AddField("resource", resource);
		//scout_level数据
		param_info.AddField("scout_level", new JSONObject(1));
		//knight数据
		JSONObject knight = new JSONObject(JSONObject.Type.ARRAY);
		// The knight array holds the id, the knight's current level from KnightModel and a fixed
		// third value. GetKnightDetail must return a detail for key2.
		knight.Add(new JSONObject(knight_id));
		knight.Add(new JSONObject(KnightModel.GetKnightDetail(knight_id).m_level));
		knight.Add(new JSONObject(10));
		param_info.AddField("knight",knight);
		//target_wild_type数据
		param_info.AddField("target_wild_type", new JSONObject(102));
		//load_time数据
		param_info.AddField("load_time",new JSONObject(5));
		//load_rate数据
		param_info.AddField("load_rate", new JSONObject(7200000));
		//hero数据
		JSONObject hero = new JSONObject(JSONObject.Type.ARRAY);
		hero.Add(new JSONObject(string.Empty));
		hero.Add(new JSONObject(0));
		hero.Add(new JSONObject(0));
		param_info.AddField("hero", hero);
		//battle_buff数据
		param_info.AddField("battle_buff", new JSONObject());

		JSONObject map_info = new JSONObject(JSONObject.Type.ARRAY);
		map_info.Add(new JSONObject(2));
		map_info.Add(new JSONObject(1));

		action.AddField("basic", basic);
		action.AddField("name_info", name_info);
		action.AddField("param", param_info);
		action.AddField("map",map_info);

		JSONObject action_list = new JSONObject(JSONObject.Type.ARRAY);
		action_list.Add(action);
		DataManager.SetTable("svr_action_list", action_list);
		DataManager.UpdateTable("svr_action_list");
		DataManager.UpdateTable("svr_login");
		// Adds a tip through TipModel, unlike the other handlers, which write svr_tips directly.
		TipModel.AddTips(DocmData.GetTipsContentLabel(16), 57);
	}
    /// <summary>
    /// Builds svr_map from the init_data of the stage "5" requirement entry. Entry 0 gets the
    /// position from GetPosID. Entries 1 to 4 get surrounding coordinates and the player's own
    /// details, and every entry visited gets the server id.
    /// </summary>
    public static void HandleMapGet(MdNetParam param)
    {
        JSONObject require_data = OpData.GetGuidRequirement();
        // The requirement config must contain a "5" entry. If it is absent, the init_data lookup
        // on the next line has nothing to read.
        JSONObject data = require_data[5.ToString()];

        JSONObject init_data = data["init_data"];
        if (JSONObject.IsValid(init_data) && init_data.HasField("svr_map"))
        {
            JSONObject svr_map = init_data["svr_map"];
            JSONObject list = svr_map["list"];

            JSONObject city = list[0];
            JSONObject city_basic = city["basic"];

            // Slot 0 of an entry's basic array holds its map id. For entry 0 this is the offset
            // position computed by GetPosID.
            city_basic.SetField(0, new JSONObject(GetPosID()));
            city.SetField("basic", city_basic);
            list.SetField(0, city);

            List<int> az_id_list = GetCurCityAllCoord();
            //玩家信息
            PlayerDetail player = PlayerModel.GetSelfPlayerDetail();
            BaseBasic city_detail = UserData.GetBaseBasic();
            //可供交易的市场的最大等级
            int max_market_lv = BuildingModel.GetMaxLevelByFunction(0);
            //当前服务器编号
            int svr_id = UserData.GetServerId();
			MapModel.SetMapSvrId(svr_id);

            // The loop stops at the first of: the end of the list, five entries, or running out of
            // surrounding ids (entry i uses az_id_list[i - 1]). For example, 8 entries and 24 ids
            // visit entries 0 to 4 and leave 5 to 7 unchanged.
            for (int i = 0, count = list.list.Count; i < count && i < 5 && i - 1 < az_id_list.Count; i++)
            {
                city = list[i];
                city_basic = city["basic"];

                // Entry 0 only receives the server id at slot 27. The player fields are written on
                // entries 1 and later.
                if (i > 0)
                {
                    //地图的ID
                    city_basic.SetField(0, new JSONObject(az_id_list[i - 1]));
                    //最高级的市场等级
                    city_basic.SetField(3, new JSONObject(max_market_lv));
                    if (UserData.IsNewHandProtecting())
                    {
                        city_basic.SetField(4, new JSONObject(4));
                    }
                    else
                    {
                        city_basic.SetField(4, new JSONObject(0));
                    }
                    //玩家ID
                    city_basic.SetField(6, new JSONObject(player.m_user_id));
                    //玩家等级
                    city_basic.SetField(7, new JSONObject(player.m_level));
                    //玩家姓名
                    city_basic.SetField(8, JSONObject.StringJson(player.m_user_name));
                    //所属城市
                    city_basic.SetField(13, JSONObject.StringJson(city_detail.m_name));
                    //VIP
                    city_basic.SetField(35, new JSONObject(player.m_vip_level));
                    //VIP结束时间
                    city_basic.SetField(36, new JSONObject(player.m_vip_end_time));
                    //Alliance职位
                    city_basic.SetField(37, new JSONObject(player.m_alliance_position_id));
                }

                //服务器编号
                city_basic.SetField(27, new JSONObject(svr_id));

                city.SetField("basic", city_basic);
                list.SetField(i, city);
            }

            svr_map.SetField("list", list);
            svr_map.SetField("svr_id", new JSONObject(player.m_svr_id));
            //没有竞价
            svr_map.SetField("bid_list", new JSONObject());
            svr_map.SetField("map_action_list", new JSONObject());
            svr_map.SetField("num", new JSONObject(list.list.Count));

            DataManager.SetTable("svr_map", svr_map, param);
            DataManager.UpdateTable("svr_map");

        }
    }
    //获取当前城市周围的所有ID
    private static  List<int> GetCurCityAllCoord()
    {
        // Converts the current city coordinate to a FreeMapCreate id and asks for the coordinates
        // around it with radius argument 2. Each one is then converted back to a Coord and into a
        // CityModel id, in place and in the order GetAllCoords returned them.
        int c = FreeMapCreate.CoordToId(CityModel.GetCurrCoord().m_x, CityModel.GetCurrCoord().m_y);
        List<int> all_plance_list = FreeMapCreate.GetAllCoords(c, 2);
        //转换为内置ID
        for (int i = 0, count = all_plance_list.Count; i < count; i++)
        {
            Coord cd = FreeMapCreate.IdToCoord(all_plance_list[i]);
            all_plance_list[i] = CityModel.CoordToId(cd);
        }

        return all_plance_list;
    }
	/// <summary>
	/// Offsets the current city coordinate by +2 on x and +4 on y. On an axis where the sum would
	/// reach 800, it subtracts instead. For example, (798, 100) gives (796, 104) and (10, 797)
	/// gives (12, 793).
	/// </summary>
	private static int GetPosID()
	{
		int posID = 0;
		int sx = CityModel.GetCurrCoord().m_x;
		int sy = CityModel.GetCurrCoord().m_y;
		
		if (sx + 2 >= 800)
		{
			sx = sx - 2;
		}
		else
		{
			sx = sx + 2;
		}
		
		if (sy + 4 >= 800)
		{
			sy = sy - 4;
		}
		else
		{
			sy = sy + 4;
		}
		
		posID = CityModel.CoordToId(sx, sy);
		return posID; 
	}
    /// <summary>
    /// Sets the skill's entry to 1 whatever it held before, so repeated calls leave it at 1. The
    /// svr_player sequence number is bumped, but that table is not set or pushed here.
    /// </summary>
    public static void HandleSkillUpgrade(MdNetParam param)
    {
        int skill_id = (int)param.m_params["key0"];
        //只更新一次即可
        JSONObject skill_table = DataManager.GetTable("svr_skill").m_data;
		// The skill id is used as a string key. A key that is not yet present is added.
		skill_table.SetField(skill_id.ToString(),new JSONObject(1));
        DataManager.SetTable("svr_skill", skill_table);
        DataManager.UpdateTable("svr_skill");
        

        DataTable player_data_table = DataManager.GetTable("svr_player");
        player_data_table.m_seq_num++;

        TipModel.AddTips(null);
    }
    /// <summary>
    /// Raises the level by exactly one and stamps utime, with no experience check. For example,
    /// level 7 becomes 8 whatever the exp is.
    /// </summary>
    public static void HandlePlayerLevelUp(MdNetParam param)
    {
        DataTable player_data_table = DataManager.GetTable("svr_player");
        player_data_table.m_seq_num++;
        JSONObject player_json = player_data_table.m_data;
        long level = player_json["level"].l + 1;
        player_json.SetField("level", new JSONObject(level));
        player_json.SetField("utime", new JSONObject(TimerManager.GameTime()));
        DataManager.SetTable("svr_player", player_json);
        DataManager.UpdateTable("svr_player");
        DataManager.UpdateTable("svr_login");
    }
    /// <summary>
    /// Clears slots 1 and 2 of the basic array of the doing task whose key equals key0, stopping at
    /// the first match. If nothing matches, the task data is set back unchanged. The table is set
    /// but UpdateTable is not called.
    /// </summary>
    public static void HandleTaskClearFlag(MdNetParam param)
    {
        Debug.Log("HandleTaskClearFlag");
        int task_id = (int)param.m_params["key0"];
        JSONObject task_json = DataManager.GetTable("svr_task").m_data;
        JSONObject doing_task = task_json["doing_task"];
        for (int i = 0, count = doing_task.keys.Count; i < count; i++)
        {
            if (doing_task.keys[i] == task_id.ToString())
            {
                JSONObject doing_basic = doing_task[doing_task.keys[i]];
                JSONObject doing_basic_data = doing_basic["basic"];
                doing_basic_data.SetField(1, new JSONObject(0));
                doing_basic_data.SetField(2, new JSONObject(0));
                doing_basic.SetField("basic", doing_basic_data);
                doing_task.SetField(doing_task.keys[i], doing_basic);
                break;
            }
        }
        task_json.SetField("doing_task", doing_task);
        DataManager.SetTable("svr_task", task_json);
    }
    /// <summary>
    /// Advances the single queued action, using only entry 0 of svr_action_list. When slot 9, the
    /// end time read into remain_time, is at or before GameTime, the action type in slot 10 decides
    /// the outcome: it completes, moves to its next phase or restarts its timer. An empty or
    /// invalid list only pushes the two tables.
    /// </summary>
    public static void HandleLoginGet()
    {
        JSONObject action_list = DataManager.GetTable("svr_action_list").m_data;
        if (JSONObject.IsValid(action_list) && action_list.list.Count > 0) 
        {
            JSONObject action = action_list[0];
            JSONObject action_basic = action["basic"];
            // The time fields are longs and type and status are narrowed to int. The variable
            // remain_time actually holds the absolute end time from slot 9.
            int action_type = (int)action_basic[10].l;
            int action_status = (int)action_basic[11].l;
            long remain_time = action_basic[9].l;
            long fix_stime = action_basic[7].l;
            long fix_arrive_time = action_basic[8].l;

            // Type 1 is the value HandleBuild writes. Before the end time, only the finished-task
            // list is cleared and the tables are pushed.
            if (action_type == 1)
            {
                if (remain_time <= TimerManager.GameTime())
                {
                    ActionParamBuild build_param = new ActionParamBuild();
					ActionDetail detail = ActionModel.ParseActionDetail(action);
                    build_param = (ActionParamBuild)detail.m_param;
					// && binds tighter than ||, so this reads (id == 0 and level 1) or (id == 0
					// and level 2). Such an upgrade never finishes here: its timer restarts with
					// start = now and end = now + slot 8. For example, now = 1000 and duration 3
					// give an end of 1003.
					if(build_param.m_id == 0 && build_param.m_target_level == 1 || build_param.m_id == 0 && build_param.m_target_level == 2)
					{
						fix_stime = TimerManager.GameTime();
						remain_time  = fix_stime + fix_arrive_time;
						
						action_basic.SetField(7,new JSONObject(fix_stime));
						action_basic.SetField(9,new JSONObject(remain_time));

						action.SetField("basic",action_basic);
						action_list.Clear();
						action_list.Add(action);
					}
					else
					{
						SetBuildLevel(build_param.m_place_id, build_param.m_id, build_param.m_target_level);
						//刷新tips
						SetBuildLevelTip(build_param.m_id, build_param.m_target_level);
						DataManager.UpdateTable("svr_city_list");
						
						// The reward comes from the building detail one level below the target,
						// the same level whose requirements HandleBuild deducted. After that the
						// list is emptied.
						BuildingDetail detail1 = BuildingModel.GetBuildingDetail(build_param.m_id, build_param.m_target_level-1, build_param.m_place_id);
						AddReward(detail1.m_reward_list);
						AddBuffReward(detail1.m_buff_list);
						action_list.Clear();
					}
                    DataManager.SetTable("svr_action_list", action_list);
                    DataManager.UpdateTable("svr_action_list");
                    DataManager.UpdateTable("svr_login");
                    DataManager.UpdateTable("svr_city_list");
                    MsgManager.Broadcast(MsgHelper.Action("OnClick", "action_waiting_task_over"), new Hashtable());
                }
                else
                {
                    ClearFinishTask();
                    DataManager.UpdateTable("svr_action_list");
                    DataManager.UpdateTable("svr_login");
                }
            }
            else if (action_type == 13)
            {
                // Type 13, written by HandleMarchOccupy, moves through statuses 0, 4 and 2. At
                // each end time it writes a tip and starts a 3-second and then a 4-second phase.
                // When status 2 ends, the list is cleared and the march-over broadcast is sent.
                bool need_close = false;
                // For example, if status 0 is checked at 1001 with an end time of 1000, the start
                // becomes 1001, the duration 3, the end 1004 and the status 4. Statuses other than
                // 0, 4 and 2 change nothing, but the list is still set and pushed.
                if (action_status == 0)
                {
                    if (remain_time <= TimerManager.GameTime())
                    {
                        //行军结束
                        ActionDetail detail = ActionModel.ParseActionDetail(action);
                        JSONObject tips_json_list = new JSONObject(JSONObject.Type.ARRAY);
                        JSONObject tips_json = new JSONObject(JSONObject.Type.ARRAY);
                        tips_json.Add(new JSONObject(TimerManager.GameTime()));
                        tips_json.Add(new JSONObject(12));
                        string param_str = detail.m_target_city_id + "&" + 102 + "&" + 1 + "&&&";
                        tips_json.Add(new JSONObject(param_str));
                        tips_json_list.Add(tips_json);
                        DataManager.SetTable("svr_tips", tips_json_list);
                        DataManager.UpdateTable("svr_tips");

                        // The new phase times overwrite slots 7 to 9 in place. Slot 11 receives
                        // the new status, so the next call takes the matching branch.
                        fix_stime = TimerManager.GameTime();
                        fix_arrive_time = 3L;
                        remain_time = fix_stime + fix_arrive_time;
                        action_basic.SetField(7, new JSONObject(fix_stime));
                        action_basic.SetField(8, new JSONObject(fix_arrive_time));
                        action_basic.SetField(9, new JSONObject(remain_time));
                        action_status = 4;
                        action_basic.SetField(11, new JSONObject(action_status));
                    }
                    action.SetField("basic", action_basic);
                    action_list.SetField(0, action);
                }
                else if (action_status == 4)
                {
                    if (remain_time <= TimerManager.GameTime())
                    {
                        ActionDetail detail = ActionModel.ParseActionDetail(action);
                        JSONObject tips_json_list = new JSONObject(JSONObject.Type.ARRAY);
                        JSONObject tips_json = new JSONObject(JSONObject.Type.ARRAY);
                        tips_json.Add(new JSONObject(TimerManager.GameTime()));
                        tips_json.Add(new JSONObject(74));
                        string param_str = 102 + "&" + 0 + "&" + 0 + "&" + 0 + "&" + "&" + "&";
                        tips_json.Add(new JSONObject(param_str));
                        tips_json_list.Add(tips_json);
                        DataManager.SetTable("svr_tips", tips_json_list);
                        DataManager.UpdateTable("svr_tips");
                        fix_stime = TimerManager.GameTime();
                        fix_arrive_time = 4L;
                        remain_time = fix_stime + fix_arrive_time;
                        action_basic.SetField(7, new JSONObject(fix_stime));
                        action_basic.SetField(8, new JSONObject(fix_arrive_time));
                        action_basic.SetField(9, new JSONObject(remain_time));
                        action_status = 2;
                        action_basic.SetField(11, new JSONObject(action_status));
                    }
                    action.SetField("basic", action_basic);
                    action_list.SetField(0, action);
                }
                else if (action_status == 2)
                {
                    // Only the end of the status 2 phase removes the action and sets need_close,
                    // which sends the march-over broadcast after the tables are pushed.
                    if (remain_time <= TimerManager.GameTime())
                    {
                        need_close = true;
                        action_list.Clear();
                    }
                }

                DataManager.SetTable("svr_action_list", action_list);
                DataManager.UpdateTable("svr_action_list");
                DataManager.UpdateTable("svr_login");
                if (need_close)
                {
                    MsgManager.Broadcast(MsgHelper.Action("OnClick", "action_waiting_march_over"), new Hashtable());
                }
            }
            else if (action_type == 20)
            {
                // Type 20 is the obstacle action from HandleRemoveObstacle. Rewards come from the
                // detail at the obstacle's position. They are granted before
                // RemoveObstacleInCityList deletes that position, and then the list is cleared.
                if (remain_time <= TimerManager.GameTime())
                {
                    ActionParamBuild build_param = new ActionParamBuild();
                    ActionDetail detail = ActionModel.ParseActionDetail(action);
                    build_param = (ActionParamBuild)detail.m_param;

                    BuildingDetail detail1 = BuildingModel.GetBuildingDetailByPos(build_param.m_place_id);
                    AddReward(detail1.m_reward_list);
                    AddBuffReward(detail1.m_buff_list);

                    RemoveObstacleInCityList(build_param.m_place_id);

                    action_list.Clear();
                    DataManager.SetTable("svr_action_list", action_list);
                    DataManager.UpdateTable("svr_action_list");
                    DataManager.UpdateTable("svr_login");
                    DataManager.UpdateTable("svr_city_list");
                    MsgManager.Broadcast(MsgHelper.Action("OnClick", "action_waiting_task_over"), new Hashtable());

                }
                else
                {
                    ClearFinishTask();
                    DataManager.UpdateTable("svr_action_list");
                    DataManager.UpdateTable("svr_login");
                }
            }
            else if (action_type == 3)
            {
                // Type 3 is the value HandleResearch writes. On completion the research entry for
                // the id is set to the target level, a tip with code 4 and params "id&level&0" is
                // written, and the list is cleared. Before the end time only the two tables are
                // pushed.
                if (remain_time <= TimerManager.GameTime())
                {
                    ActionParamResearch research_param = new ActionParamResearch();
                    ActionDetail detail = ActionModel.ParseActionDetail(action);
                    research_param = (ActionParamResearch)detail.m_param;

                    ResearchDetail detail1 = ResearchModel.GetResearchDetail(research_param.m_id);
                    AddReward(detail1.m_reward_list);
                    AddBuffReward(detail1.m_buff_list);

                    JSONObject cur_research_json = UserData.GetResearchListJson();
                    cur_research_json.SetField(research_param.m_id, new JSONObject(research_param.m_target_level));
                    DataManager.SetTable("svr_research", cur_research_json);
                    DataManager.UpdateTable("svr_research");

                    //添加研究成功的tips
                    JSONObject tips_json_list = new JSONObject(JSONObject.Type.ARRAY);
                    JSONObject tips_json = new JSONObject(JSONObject.Type.ARRAY);
                    tips_json.Add(new JSONObject(TimerManager.GameTime()));
                    tips_json.Add(new JSONObject(4));
                    string param_str = research_param.m_id.ToString() + "&" + research_param.m_target_level + "&" + 0;
                    tips_json.Add(new JSONObject(param_str));
                    tips_json_list.Add(tips_json);
                    DataManager.SetTable("svr_tips", tips_json_list);
                    DataManager.UpdateTable("svr_tips");

                    action_list.Clear();
                    DataManager.SetTable("svr_action_list", action_list);
                    DataManager.UpdateTable("svr_action_list");
                    DataManager.UpdateTable("svr_login");
                    MsgManager.Broadcast(MsgHelper.Action("OnClick", "action_waiting_task_over"), new Hashtable());
                }
                else
                {
                    DataManager.UpdateTable("svr_action_list");
                    DataManager.UpdateTable("svr_login");
                }
            }
            else
            {
                // Any other type, including 4 from HandleTrain, never completes here. Once the end
                // time has passed, slot 7 becomes now and slot 9 becomes now plus slot 8, and the
                // action is put back as the only entry.
                if (remain_time <= TimerManager.GameTime())
                {
                    fix_stime = TimerManager.GameTime();
                    remain_time = fix_stime + fix_arrive_time;

                    action_basic.SetField(7, new JSONObject(fix_stime));
                    action_basic.SetField(9, new JSONObject(remain_time));

                }
                action.SetField("basic", action_basic);
                action_list.Clear();
                action_list.Add(action);

                DataManager.SetTable("svr_action_list", action_list);
                DataManager.UpdateTable("svr_action_list");
                DataManager.UpdateTable("svr_login");
            }
        }
        else
        {
            DataManager.UpdateTable("svr_action_list");
            DataManager.UpdateTable("svr_login");
        }
        Debug.Log("svr_action_list:" + ((DataTable)DataManager.GetTable("svr_action_list")).m_data.ToString());

    }

    //清空已完成的任务列表
    public static void ClearFinishTask()
    {
        // Empties finished_task in place. doing_task is written back unchanged, and both fields
        // must exist in svr_task.
        JSONObject task_json = DataManager.GetTable("svr_task").m_data;
        JSONObject finished_task = task_json["finished_task"];
        JSONObject doing_task = task_json["doing_task"];
        finished_task.Clear();

        task_json.SetField("doing_task", doing_task);
        task_json.SetField("finished_task", finished_task);
        DataManager.SetTable("svr_task", task_json);
        DataManager.UpdateTable("svr_task");
    }
    //新增一个完成的任务
    public static void FinishTask(int task_id, int show_task_reward, int recent_update_task = 0)
    {
        // A task_id of -1 skips removal and rewards, so only recent_update (when nonzero) and the
        // rewrite happen. Otherwise finished_task ends up holding at most this one id, and the
        // task is dropped from doing_task and display_order. For example, order [3, 7, 9] with 7
        // finished and show_task_reward 1 gives finished [7] and order [3, 9].
        JSONObject task_json = DataManager.GetTable("svr_task").m_data;
        JSONObject finished_task = task_json["finished_task"];
        JSONObject doing_task = task_json["doing_task"];
        JSONObject display_order = task_json["display_order"];
        if (task_id != -1)
        {
            // Earlier finished ids are cleared even when show_task_reward is not 1, which leaves
            // the list empty.
            finished_task.Clear();
            if (show_task_reward == 1)
            {
                finished_task.Add(new JSONObject(task_id));
            }

            JSONObject new_doing_task = new JSONObject(JSONObject.Type.OBJECT);
            for (int i = 0, count = doing_task.keys.Count; i < count; i++)
            {
                if (doing_task.keys[i] != task_id.ToString())
                {
                    new_doing_task.AddField(doing_task.keys[i], doing_task[doing_task.keys[i]]);
                }
            }
            doing_task = new_doing_task;

            JSONObject new_order_json = new JSONObject(JSONObject.Type.ARRAY);

            // Every occurrence of the id is removed from the order. The other ids are copied in
            // their original order.
            for (int i = 0, count = display_order.list.Count; i < count; i++)
            {
                if ((int)display_order[i].l != task_id)
                {
                    new_order_json.Add(new JSONObject(display_order[i].l));
                }
            }
            display_order = new_order_json;

            List<Reward> reward_list = TaskModel.GetTaskDetail(task_id).m_reward_list;
            AddReward(reward_list);
        }

        // recent_update is only written for a nonzero argument, so the default of 0 leaves the
        // stored value untouched.
        if (recent_update_task != 0)
        {
            task_json.SetField("recent_update", new JSONObject(recent_update_task));
        }

        task_json.SetField("doing_task", doing_task);
        task_json.SetField("finished_task", finished_task);
        task_json.SetField("display_order", display_order);
        DataManager.SetTable("svr_task", task_json);
        DataManager.UpdateTable("svr_task");
        DataManager.UpdateTable("svr_login");
    }
    /// <summary>
    /// Applies the rewards in list order. The loop reads reward_list.Count, so the list must not be
    /// null.
    /// </summary>
    private static void AddReward(List<Reward> reward_list)
    {
        for (int i = 0; i < reward_list.Count; i++)
        {
            Reward reward = reward_list[i];
            RealAddReward(reward);
        }
    }
    /// <summary>
    /// Type 1 adds to gem in svr_login, starting from 0 if the field is missing. Type 3 adds to the
    /// resource slot m_id of city 0. Type 5 adds experience. Any other type is ignored, and only
    /// SetTable is called.
    /// </summary>
    private static void RealAddReward(Reward reward)
    {
        switch (reward.m_type)
        {
            case 1:

                JSONObject login_data = DataManager.GetTable("svr_login").m_data;
                int num = 0;
                if (login_data.HasField("gem"))
                {
                    num = (int)login_data["gem"].l;
                }

                // The stored gem count passes through an int, so a value beyond the int range is
                // truncated before the reward is added.
                login_data.SetField("gem", new JSONObject((long)(num + reward.m_num)));
                DataManager.SetTable("svr_login", login_data);
                break;
            case 3:

                JSONObject city_json_list = DataManager.GetTable("svr_city_list").m_data;
                int city_index = 0;
                JSONObject resource_json = city_json_list[city_index]["resource"];
                // The resource array is indexed by the reward id, so m_id must be a valid slot.
                // For example, slot 2 holding 500 with a reward of 80 becomes 580.
                int resource_num = (int)resource_json[(int)reward.m_id].l;

                resource_json.SetField((int)reward.m_id, new JSONObject((long)(resource_num + reward.m_num)));

                JSONObject city_json = city_json_list[city_index];
                city_json.SetField("resource", resource_json);
                city_json_list.SetField(city_index, city_json);
                DataManager.SetTable("svr_city_list", city_json_list);
                break;
            case 5:

                DataTable player_data2_table = DataManager.GetTable("svr_player");
                player_data2_table.m_seq_num++;
                JSONObject player_json = player_data2_table.m_data;
                long exp = reward.m_num;
                exp += player_json["exp"].l;
                player_json.SetField("exp", new JSONObject(exp));
                int level = (int)player_json["level"].l;
                // The level rises by at most one per reward, even if the new exp covers several
                // thresholds. For example, level 4 with 900 exp, where GetLevelExp(5) is 300, ends
                // at level 5.
                if (GameData.GetLevelExp(level + 1) <= exp)
                {
                    level++;
                }

                player_json.SetField("level", new JSONObject(level));
                DataManager.SetTable("svr_player", player_json);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Applies each buff reward in order through RealAddBuffReward.
    /// </summary>
    private static void AddBuffReward(List<BuffReward> reward_list)
    {
        for (int i = 0; i < reward_list.Count; i++)
        {
            BuffReward reward = reward_list[i];
            RealAddBuffReward(reward);
        }
    }
    /// <summary>
    /// Buff id 84 adds m_val to force in svr_player, and id 8 adds m_val to slot 8 of the
    /// buff-effect array, which is then set as svr_buff. Any other id is ignored, and neither table
    /// is pushed here.
    /// </summary>
    private static void RealAddBuffReward(BuffReward reward)
    {
        switch (reward.m_id)
        {
            case 84://刷新玩家战力值
                DataTable player_data_table = DataManager.GetTable("svr_player");
                player_data_table.m_seq_num++;
                JSONObject player_json = player_data_table.m_data;
                int force = reward.m_val;
                force += (int)player_json["force"].l;
                player_json.SetField("force", new JSONObject(force));
                DataManager.SetTable("svr_player", player_json);
                break;
            case 8:
                JSONObject buff_json = UserData.GetBuffEffectNumJson();
                // The effect array is indexed by the buff id, so slot 8 must already exist.
                long apart = buff_json[reward.m_id].l;
                buff_json.SetField(reward.m_id, new JSONObject(apart + reward.m_val));
                DataManager.SetTable("svr_buff", buff_json);
                break;
        }
    }
    /// <summary>
    /// Reads key1 to key4 (key0 is not read), queues an action whose slot 10 holds 1, deducts the
    /// cost of the building detail at target_level - 1 and clears the finished-task list.
    /// HandleLoginGet, HandleSpeedUp, HandFreeSpeedUp or stage seeding later apply the level.
    /// </summary>
    public static void HandleBuild(MdNetParam param)
    {
        int pos_id = (int)param.m_params["key1"];
        int build_id = (int)param.m_params["key2"];
        int target_level = (int)param.m_params["key3"];
        int addition_time = (int)param.m_params["key4"];

        // In stage 1, a duration longer than the free instant time becomes one second below it.
        // For example, 500 with a free time of 300 becomes 299.
        if (addition_time > GameData.GetFreeInstantTime() && GetCurStageIndex() == 1)
        {
            addition_time = GameData.GetFreeInstantTime() - 1;
        }
        // Zero or negative durations become 1, so the end time is always after the start.
        if (addition_time <= 0)
        {
            addition_time = 1;
        }

        // Durations from 4 to 9 become 3, while 10 and above keep their value. For example, 5
        // becomes 3, 12 stays 12 and 299 stays 299.
        if (addition_time > 3 && addition_time < 10)
        {
            addition_time = 3;
        }

        //部队列表
        JSONObject action = new JSONObject(JSONObject.Type.OBJECT);



        //部队基本信息
        JSONObject basic = new JSONObject(JSONObject.Type.ARRAY);
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(UserData.GetUserId()));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(CityModel.GetCurrId()));
        //目标类型
        basic.Add(new JSONObject(10L));


        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(10L));
        long stime = TimerManager.GameTime();
        basic.Add(new JSONObject(stime));
        basic.Add(new JSONObject((long)addition_time));
        basic.Add(new JSONObject(stime + addition_time));
        // Slot 10 set to 1 is the type that HandleLoginGet and both speed-up handlers treat as a
        // building upgrade.
        basic.Add(new JSONObject(1L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(1L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject((long)UserData.GetServerId()));
        //name_info数据
        JSONObject name_info = new JSONObject(JSONObject.Type.ARRAY);
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject("cname"));
        name_info.Add(new JSONObject("anme"));
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));


        //param数据格式joson array
        JSONObject param_info = new JSONObject(JSONObject.Type.ARRAY);
        // [pos, build id, target level] is parsed back into the ActionParamBuild whose place id,
        // id and target level the completion code uses.
        param_info.Add(new JSONObject((long)pos_id));
        param_info.Add(new JSONObject((long)build_id));
        param_info.Add(new JSONObject((long)target_level));

        action.AddField("basic", basic);
        action.AddField("name_info", name_info);
        action.AddField("param", param_info);


        JSONObject action_list = new JSONObject(JSONObject.Type.ARRAY);
        action_list.Add(action);
        DataManager.SetTable("svr_action_list", action_list);

        // Costs come from the detail one level below the target, the same level HandleLoginGet
        // later reads rewards from.
        BuildingDetail detail = BuildingModel.GetBuildingDetail(build_id, target_level - 1, pos_id);
        List<Requirement> requirlist = new List<Requirement>();
        requirlist = detail.m_requirement;
       

        HandleDesRequirResource(requirlist);
        // The finished-task list is emptied when a build starts, but svr_task is not pushed here.
        ClearTaskFinishTabel();
        DataManager.UpdateTable("svr_login");
        DataManager.UpdateTable("svr_action_list");
        DataManager.UpdateTable("svr_city_list");
        Debug.Log("svr_action_list:" + ((DataTable)DataManager.GetTable("svr_action_list")).m_data.ToString());
    }

    /// <summary>
    /// Empties finished_task and sets svr_task without calling UpdateTable, so a caller must push
    /// it if needed.
    /// </summary>
    public static void ClearTaskFinishTabel()
    {
        JSONObject task_json = DataManager.GetTable("svr_task").m_data;
        JSONObject finished_task = task_json["finished_task"];
        finished_task.Clear();
        task_json.SetField("finished_task", finished_task);
        DataManager.SetTable("svr_task", task_json);
    }

    /// <summary>
    /// Reads troop id, count and duration (key0 to key2) with no clamping, and queues an action
    /// whose slot 10 holds 4. HandleLoginGet only restarts that action's timer. The troops are
    /// added when a type 10001 item finishes it in HandleUseItem.
    /// </summary>
    public static void HandleTrain(MdNetParam param)
    {
        int troop_id = (int)param.m_params["key0"];
        int train_num = (int)param.m_params["key1"];
        int time = (int)param.m_params["key2"];

        //部队列表
        JSONObject action = new JSONObject(JSONObject.Type.OBJECT);



        //部队基本信息
        JSONObject basic = new JSONObject(JSONObject.Type.ARRAY);
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(UserData.GetUserId()));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(CityModel.GetCurrId()));
        //目标类型
        basic.Add(new JSONObject(10L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(10L));
        long stime = TimerManager.GameTime();
        basic.Add(new JSONObject(stime));
        basic.Add(new JSONObject((long)time));
        basic.Add(new JSONObject(stime + time));
        // Slot 10 set to 4 is the value that HandleUseItem checks before adding troops. Slot 14 is
        // 1 and slot 16 is 2, unlike the other queued actions.
        basic.Add(new JSONObject(4L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(1L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(2L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject((long)UserData.GetServerId()));

        //name_info数据
        JSONObject name_info = new JSONObject(JSONObject.Type.ARRAY);
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject("cname"));
        name_info.Add(new JSONObject("anme"));
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));

        //param数据格式joson array
        JSONObject param_info = new JSONObject(JSONObject.Type.ARRAY);
        // HandleUseItem reads param slot 0 as the soldier id and slot 1 as the count to add.
        param_info.Add(new JSONObject((long)troop_id));
        param_info.Add(new JSONObject((long)train_num));


        action.AddField("basic", basic);
        action.AddField("name_info", name_info);
        action.AddField("param", param_info);


        JSONObject action_list = new JSONObject(JSONObject.Type.ARRAY);
        action_list.Add(action);
        DataManager.SetTable("svr_action_list", action_list);

        //训练需要的资源
        List<Requirement> requirlist = new List<Requirement>();
        // The requirement list comes from the troop detail and is deducted once, with the count
        // not applied to it.
        requirlist = TrainModel.GetTroopDetail(troop_id).m_requirement;
        
        HandleDesRequirResource(requirlist);
        TipModel.AddTips(TipModel.ParseTroopTip(1001,troop_id)); 


        DataManager.UpdateTable("svr_city_list");
        DataManager.UpdateTable("svr_login");
        DataManager.UpdateTable("svr_action_list");
        Debug.Log("svr_action_list:" + ((DataTable)DataManager.GetTable("svr_action_list")).m_data.ToString());
    }

    /// <summary>
    /// Reads id, target level and duration from key1 to key3 (key0 is not read) and queues an
    /// action whose slot 10 is 3. That action is completed by HandleLoginGet once its end time
    /// passes. Research costs are deducted immediately.
    /// </summary>
    public static void HandleResearch(MdNetParam param)
    {
        int id = (int)param.m_params["key1"];
        int target_level = (int)param.m_params["key2"];
        int time = (int)param.m_params["key3"];

        //部队列表
        JSONObject action = new JSONObject(JSONObject.Type.OBJECT);

        //部队基本信息
        JSONObject basic = new JSONObject(JSONObject.Type.ARRAY);
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(UserData.GetUserId()));//玩家Id
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(CityModel.GetCurrId()));//城市Id
        basic.Add(new JSONObject(10L));
		basic.Add(new JSONObject(10L));
		basic.Add(new JSONObject(10L));
        long stime = TimerManager.GameTime();
        basic.Add(new JSONObject(stime));//开始时间
        basic.Add(new JSONObject((long)time));//持续时间
        basic.Add(new JSONObject(stime + time));//结束时间
        // Slot 10 holds 3, the value HandleLoginGet treats as research.
        basic.Add(new JSONObject(3L));//部队类型
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(1L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
        basic.Add(new JSONObject(0L));
		basic.Add(new JSONObject((long)UserData.GetServerId()));

        //name_info数据
        JSONObject name_info = new JSONObject(JSONObject.Type.ARRAY);
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject("cname"));
        name_info.Add(new JSONObject("anme"));
        name_info.Add(new JSONObject("uname"));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));
        name_info.Add(new JSONObject(string.Empty));

        //param数据格式joson array :研究Id，研究等级
        JSONObject param_info = new JSONObject(JSONObject.Type.ARRAY);
        param_info.Add(new JSONObject((long)id));
        param_info.Add(new JSONObject((long)target_level));

        //把basic，name_info，param数据添加到action中去
        action.AddField("basic", basic);
        action.AddField("name_info", name_info);
        action.AddField("param", param_info);

        JSONObject action_list = new JSONObject(JSONObject.Type.ARRAY);
        action_list.Add(action);
        DataManager.SetTable("svr_action_list", action_list);

		//扣除研究所需的资源
        List<Requirement> requirlist = new List<Requirement>();
        requirlist = ResearchModel.GetResearchDetail(id).m_requirement;
		
        HandleDesRequirResource(requirlist);
        DataManager.UpdateTable("svr_action_list");
        DataManager.UpdateTable("svr_login");
    }

    /// <summary>
    /// Finishes the queued action at once. The table is first replaced with an empty list, then
    /// entry 0, still held from the old list, is parsed. Types 1 and 20 grant their results. Types
    /// 3 and 4, and any other type, are removed with nothing granted. An empty list does nothing,
    /// not even UpdateTable.
    /// </summary>
    private static void HandleSpeedUp(MdNetParam param)
    {
        JSONObject action_list = DataManager.GetTable("svr_action_list").m_data;
        if (action_list.list.Count > 0)
        {
            JSONObject new_action_list = new JSONObject(JSONObject.Type.ARRAY);
            JSONObject action = action_list[0];
            new_action_list.Clear(); 
            // Replacing the table before parsing is harmless because the action object was already
            // taken from the old list.
            DataManager.SetTable("svr_action_list", new_action_list);

            ActionDetail detail = ActionModel.ParseActionDetail(action);
            // Type 1 grants rewards from the detail one level below the target, then sets the
            // level and the tip. Type 20 grants the obstacle's rewards before removing its
            // building entry.
            switch (detail.m_action_type)
            {
                case 1:
                    ActionParamBuild build_param = (ActionParamBuild)detail.m_param;
                    BuildingDetail detail1 = BuildingModel.GetBuildingDetail(build_param.m_id, build_param.m_target_level - 1, build_param.m_place_id);
                    AddReward(detail1.m_reward_list);
                    AddBuffReward(detail1.m_buff_list);
                    SetBuildLevel(build_param.m_place_id, build_param.m_id, build_param.m_target_level);
                    SetBuildLevelTip(build_param.m_id, build_param.m_target_level);
                    DataManager.UpdateTable("svr_city_list");
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 20:
                    ActionParamBuild build_param1 = (ActionParamBuild)detail.m_param;
                    BuildingDetail detail2 = BuildingModel.GetBuildingDetailByPos(build_param1.m_place_id);
                    AddReward(detail2.m_reward_list);
                    AddBuffReward(detail2.m_buff_list);
                    RemoveObstacleInCityList(build_param1.m_place_id);
                    DataManager.UpdateTable("svr_city_list");
                    break;
            }
			DataManager.UpdateTable("svr_login");
            DataManager.UpdateTable("svr_action_list");
            DataManager.UpdateTable("svr_display_action");
            Debug.LogError("svr_action_list:" + ((DataTable)DataManager.GetTable("svr_action_list")).m_data.ToString());
        }
    }
	/// <summary>
	/// Same as HandleSpeedUp, but it also clears the finished-task list and sends the task-over
	/// broadcast. Types other than 1 and 20 are simply removed.
	/// </summary>
	private static void HandFreeSpeedUp(MdNetParam param)
	{
		JSONObject action_list = DataManager.GetTable("svr_action_list").m_data;
		if (action_list.list.Count > 0)
		{
			JSONObject new_action_list = new JSONObject(JSONObject.Type.ARRAY);
			JSONObject action = action_list[0];
			new_action_list.Clear();
			DataManager.SetTable("svr_action_list", new_action_list);
			
			ActionParamBuild build_param = new ActionParamBuild();
			ActionDetail detail = ActionModel.ParseActionDetail(action);
			// The finished-task list is cleared whatever the action type, before the type is
			// checked.
			ClearTaskFinishTabel();
			if(detail.m_action_type == 1)
			{
				build_param = (ActionParamBuild)detail.m_param;
				BuildingDetail detail1 = BuildingModel.GetBuildingDetail(build_param.m_id, build_param.m_target_level - 1, build_param.m_place_id);
				AddReward(detail1.m_reward_list);
				AddBuffReward(detail1.m_buff_list);
				SetBuildLevel(build_param.m_place_id, build_param.m_id, build_param.m_target_level);
				SetBuildLevelTip(build_param.m_id, build_param.m_target_level);
				DataManager.UpdateTable("svr_city_list");
			}
			else if(detail.m_action_type == 20)
			{
				build_param = (ActionParamBuild)detail.m_param;
				BuildingDetail detail1 = BuildingModel.GetBuildingDetailByPos(build_param.m_place_id);
				AddReward(detail1.m_reward_list);
				AddBuffReward(detail1.m_buff_list);
				RemoveObstacleInCityList(build_param.m_place_id);
				DataManager.UpdateTable("svr_city_list");
			}

			Debug.Log("svr_action_list:" + ((DataTable)DataManager.GetTable("svr_action_list")).m_data.ToString());
			DataManager.UpdateTable("svr_login");
			DataManager.UpdateTable("svr_action_list");
			DataManager.UpdateTable("svr_display_action");
			MsgManager.Broadcast(MsgHelper.Action("OnClick", "action_waiting_task_over"), new Hashtable());
		}
	}
    /// <summary>
    /// Decrements the item's bag count by one for every item, then acts only on function types
    /// 10001, 10014 and 10028. Any other function type just loses the item.
    /// </summary>
    private static void HandleUseItem(MdNetParam param)
    {
        int city_index = 0;
        int item_id = (int)param.m_params["key0"];
        long action_id = (long)param.m_params["key1"];
        // The bag is only set here, not pushed. Only the branches below push tables.
        DescItem(item_id);//减少物品数量
        Item item = ItemModel.GetItemById(item_id);

        // A 10001 item cuts its fixed time from the queued action's end time. If nothing is
        // queued, the item is still used up and no table is pushed.
        if (item.m_function_type == 10001)
        {
            JSONObject action_list = DataManager.GetTable("svr_action_list").m_data;
            if (action_list.list.Count > 0)
            {
                JSONObject new_action_list = new JSONObject(JSONObject.Type.ARRAY);
                JSONObject action = action_list[0];
                JSONObject basic = action["basic"];
                // For example, an end of 1100 with a fixed time of 60 at now = 1000 gives 1040 and
                // the action stays. A fixed time of 200 gives 900, which is not after now, so the
                // action finishes.
                long ftime = basic[9].l;
                JSONObject item_list = GameData.GetItemList();
                long fix_time = item_list[item.m_id]["a14"][0][2].l; //  Special[0][2] 固定时间
                ftime -= fix_time;
                JSONObject action_basic = action["basic"];
                if (ftime > TimerManager.GameTime())
                {
                    action_basic.SetField(9, new JSONObject(ftime));
                    action.SetField("basic", action_basic);
                    new_action_list.Clear();
                    new_action_list.Add(action);
                }
                else
                {
                    // Only a training action (slot 10 equal to 4) grants troops when it finishes
                    // through an item. Any other type is simply dropped from the list.
                    if (action_basic[10].l == 4L)
                    {
                        JSONObject param_json = action["param"];
                        int soldierId = (int)param_json[0].l;
                        int num = (int)param_json[1].l;

                        // 增加本体部队到生产完成部队中
                        JSONObject city_json_list = DataManager.GetTable("svr_city_list").m_data;
                        JSONObject city_json = city_json_list[city_index];
                        JSONObject troop_list = city_json["troop"];
                        int value = num + (int)troop_list[soldierId].l;
                        troop_list.SetField(soldierId, new JSONObject(value));
                        city_json.SetField("troop", troop_list);
                        // The soldier's troop slot is raised by the trained count. For example, 20
                        // with 5 trained gives 25. total_troop is set to that same slot's new
                        // value.
                        city_json.SetField("total_troop", new JSONObject((long)value));
                        city_json_list.SetField(city_index, city_json);
                        DataManager.SetTable("svr_city_list", city_json_list);

                        JSONObject tips_json_list = new JSONObject(JSONObject.Type.ARRAY);
                        JSONObject tips_json = new JSONObject(JSONObject.Type.ARRAY);
                        tips_json.Add(new JSONObject(TimerManager.GameTime()));
                        tips_json.Add(new JSONObject(5));
                        string param_str = soldierId.ToString() + "&" + num;
                        tips_json.Add(new JSONObject(param_str));
                        tips_json_list.Add(tips_json);
                        DataManager.SetTable("svr_tips", tips_json_list);
                        DataManager.UpdateTable("svr_tips");

                    }
                    new_action_list.Clear();

                }
                DataManager.SetTable("svr_action_list", new_action_list);
                DataManager.UpdateTable("svr_action_list");
                DataManager.UpdateTable("svr_display_action");
                DataManager.UpdateTable("svr_city_list");
                DataManager.UpdateTable("svr_login");
            
            }
            
        }
        else if (item.m_function_type == 10014) 
        {
            // A 10014 item writes its fixed value into slot 2 of the knight-list entry at index
            // key1. That index is a position in the list, not a knight id.
            JSONObject knight_list_json = DataManager.GetTable("svr_knight_list").m_data;
            JSONObject item_list = GameData.GetItemList();
            long fix_time = item_list[item.m_id]["a14"][0][2].l; //  GameData里的itemlist的param[0][2] 固定时间
            knight_list_json[(int)action_id].SetField(2, new JSONObject(fix_time));
            DataManager.SetTable("svr_knight_list", knight_list_json);
            DataManager.UpdateTable("svr_knight_list");
            DataManager.UpdateTable("svr_login");
        }
        else if (item.m_function_type == 10028)
        {
			// A 10028 item adds its fixed value to exp. Unlike reward type 5, the level is not
			// checked.
			DataTable player_data2_table = DataManager.GetTable("svr_player");
			player_data2_table.m_seq_num++;
			JSONObject player_json = player_data2_table.m_data;


			JSONObject item_list = GameData.GetItemList();
			//目前没有考虑packnum不为1的情况
			long fix_time = item_list[item.m_id]["a14"][0][2].l; //  GameData里的itemlist的param[0][2] 固定时间
			fix_time += player_json["exp"].l;
			player_json.SetField("exp", new JSONObject(fix_time));
			DataManager.SetTable("svr_player", player_json);
			DataManager.UpdateTable("svr_player");
			DataManager.UpdateTable("svr_login");
        }
    }

    /// <summary>
    /// Sets slot 1 of the first knight-list entry whose slot 0 equals key0 to key1, editing the
    /// table's data in place. If nothing matches, no table is pushed.
    /// </summary>
    private static void HandleAssignKnight(MdNetParam param)
    {
        int gen_id = (int)param.m_params["key0"];
        int knight_id = (int)param.m_params["key1"];

        JSONObject gen_list_json = DataManager.GetTable("svr_knight_list").m_data;
        for (int index = 0; index < gen_list_json.list.Count; index++)
        {
            if ((int)gen_list_json[index][0].l == gen_id)
            {
                JSONObject knight_id_json = new JSONObject((long)knight_id);
                gen_list_json[index].SetField(1, knight_id_json);
                DataManager.UpdateTable("svr_login");
                DataManager.UpdateTable("svr_knight_list");
                break;
            }
        }
    }

    /// <summary>
    /// Subtracts from the gem count with no floor, so the result can go negative. The count passes
    /// through an int.
    /// </summary>
    private static void DescGem(int num)
    {
        JSONObject login_data = DataManager.GetTable("svr_login").m_data;
        num = (int)login_data["gem"].l - num;
        login_data.SetField("gem", new JSONObject((long)num));
        DataManager.SetTable("svr_login", login_data);
    }

    /// <summary>
    /// The item id must already be a key in item_list, or the count cannot be read. The new count
    /// is not floored, so using more than is held gives a negative number.
    /// </summary>
    private static void DescItem(int item_id, int num = 1)
    {
        JSONObject bag_data = DataManager.GetTable("svr_bag").m_data;
        num = (int)bag_data["item_list"][item_id.ToString()].l - num;

        JSONObject bag_item_list = bag_data["item_list"];
        bag_item_list.SetField(item_id.ToString(), new JSONObject((long)num));
        bag_data.SetField("item_list", bag_item_list);
        DataManager.SetTable("svr_bag", bag_data);
    }

    //扣除需求中的资源和物品
    private static void HandleDesRequirResource(List< Requirement> requir_list)
    {
        // Type 3 requirements subtract from the matching resource slot of city 0, and type 0
        // requirements go through DescItem. Other types are ignored. For example, slot 2 holding
        // 500 with a requirement of 120 leaves 380. Nothing is checked or floored, and
        // svr_city_list is only set.
        int city_index = 0;
        JSONObject city_json_list = DataManager.GetTable("svr_city_list").m_data;
        JSONObject resource_json = city_json_list[city_index]["resource"];
		
        for (int i = 0; i < requir_list.Count; i++)
        {
            //type为3的是资源
            if (requir_list[i].m_type == 3)
            {
                int id = requir_list[i].m_id;
                int num = (int)resource_json[id].l - requir_list[i].m_require;
                resource_json.SetField(id, new JSONObject((long)num));
            }
            else if(requir_list[i].m_type == 0)
            {
                DescItem(requir_list[i].m_id, requir_list[i].m_require);
            }
        }

        JSONObject city_json = city_json_list[city_index];
        city_json.SetField("resource", resource_json);
        city_json_list.SetField(city_index, city_json);
        DataManager.SetTable("svr_city_list", city_json_list);
    }

	/// <summary>
	/// Writes [build id, level] at the position key in city 0. This adds the position or replaces
	/// what was there. The table is set but not pushed, so callers call UpdateTable afterwards.
	/// </summary>
	public static void SetBuildLevel(int pos, int build_id, int level)
	{
	    int index = 0;
	    JSONObject city_json_list = DataManager.GetTable("svr_city_list").m_data;
	    JSONObject city_json = city_json_list[index];
	    JSONObject building_json = city_json_list[index]["building"];
	    JSONObject build_info_json = new JSONObject(JSONObject.Type.ARRAY);
	    build_info_json.Add(new JSONObject((long)build_id));
	    build_info_json.Add(new JSONObject((long)level));
	    building_json.SetField(pos.ToString(), build_info_json);
	    
        city_json.SetField("building", building_json);
	    city_json_list.SetField(index, city_json);
	    DataManager.SetTable("svr_city_list", city_json_list);
	    Debug.Log("svr_city_list: " + ((DataTable)DataManager.GetTable("svr_city_list")).m_data.ToString());
	}
	
	/// <summary>
	/// Replaces svr_tips with one entry of [now, 3, "id&amp;level"] and pushes it. For example,
	/// building 12 reaching level 3 gives "12&amp;3".
	/// </summary>
	public static void SetBuildLevelTip(int build_id, int level)
	{
	    JSONObject tips_json_list = new JSONObject(JSONObject.Type.ARRAY);
	    JSONObject tips_json = new JSONObject(JSONObject.Type.ARRAY);
	    tips_json.Add(new JSONObject(TimerManager.GameTime()));
	    tips_json.Add(new JSONObject(3));
	    string param_str = build_id.ToString() + "&" + level;
	    tips_json.Add(new JSONObject(param_str));
	    tips_json_list.Add(tips_json);
	    DataManager.SetTable("svr_tips", tips_json_list);
	    DataManager.UpdateTable("svr_tips");
	}

    

    //下面是新引导的数据初始化
    public static void PrepareGuidData(JSONObject Require_data, int guid_id)
    {
        // Reads six tables, applies each section of the stage config that is present, runs the
        // stage-specific steps and writes five tables back at the end. svr_buff is edited in place
        // and is not set again. Stage 1 sets svr_task and stage 5 pushes svr_map.
        JSONObject login_data = DataManager.GetTable("svr_login").m_data;
        JSONObject bag_data = DataManager.GetTable("svr_bag").m_data;
        JSONObject city_json_list = DataManager.GetTable("svr_city_list").m_data;
        JSONObject cur_research_json = DataManager.GetTable("svr_research").m_data;
        JSONObject player_json = DataManager.GetTable("svr_player").m_data;

        JSONObject buff_list = DataManager.GetTable("svr_buff").m_data;
	
        // Each config section is optional and checked with IsValid on its own. A missing
        // Require_data skips straight to the stage-specific steps.
        if (JSONObject.IsValid(Require_data))
        {
            string str;
            int city_index = 0;
            int int_value = 0;

            //资源
            JSONObject resource_json = Require_data["resource"];
            if (JSONObject.IsValid(resource_json))
            {
                JSONObject resource1_json = city_json_list[city_index]["resource"];
                JSONObject city_json = city_json_list[city_index];

                // Resources are added slot by slot to city 0. The config array must not be longer
                // than the city's resource array.
                for (int i = 0; i < resource_json.list.Count; ++i)
                {
                    int_value = (int)resource_json[i].l;
                    int num = (int)resource1_json[i].l;
                    resource1_json.SetField(i, new JSONObject((long)(num + int_value)));
                }
                city_json.SetField("resource", resource1_json);

                city_json_list.SetField(city_index, city_json);
            }
            //物品
            resource_json = Require_data["item_list"];
            if (JSONObject.IsValid(resource_json))
            {
                // Items are added by key. A missing bag entry starts from 0, so for example a
                // config of 3 with none held gives 3.
                for (int i = 0; i < resource_json.keys.Count; i++)
                {
                    str = resource_json.keys[i];
                    int_value = (int)resource_json[str].l;
                    JSONObject item_list = bag_data["item_list"];
                    int count = 0;
                    if (item_list.HasField(str))
                    {
                        count = (int)item_list[str].l;
                    }
					//添加道具到背包
                    item_list.SetField(str, new JSONObject((long)(count + int_value)));

                    bag_data.SetField("item_list", item_list);
                }
            }
            //钻石
            resource_json = Require_data["gem"];
            if (JSONObject.IsValid(resource_json))
            {
                int_value = (int)resource_json.l;

                int gem = 0;
                if (login_data.HasField("gem"))
                {
                    gem = (int)login_data["gem"].l;
                }
                login_data.SetField("gem", new JSONObject((long)(gem + int_value)));
            }
            //人口
            resource_json = Require_data["population"];
            if (JSONObject.IsValid(resource_json))
            {
                int_value = (int)resource_json.l;

                // Basic slot 5 receives twice the population and slot 7 the population itself. For
                // example, 50 gives 100 and 50.
                city_json_list[city_index]["basic"].list[5] = new JSONObject((long)(int_value * 2));
                city_json_list[city_index]["basic"].list[7] = new JSONObject((long)int_value);
            }
            //建筑
            resource_json = Require_data["building"];
            if (JSONObject.IsValid(resource_json))
            {
                // Building entries are position keys. Each entry's [id, level] overwrites the
                // city's entry at that position, and the loop count comes from the list while the
                // names come from keys.
                for (int i = 0; i < resource_json.list.Count; i++)
                {
                    JSONObject building_json = city_json_list[city_index]["building"];
                    JSONObject city_json = city_json_list[city_index];
                    str = resource_json.keys[i];
                    int build_id = (int)resource_json[str][0].l;
                    int_value = (int)resource_json[str][1].l;

                    JSONObject build_info_json = new JSONObject(JSONObject.Type.ARRAY);
                    build_info_json.Add(new JSONObject((long)build_id));
                    build_info_json.Add(new JSONObject((long)int_value));

                    building_json.SetField(str, build_info_json);

                    city_json.SetField("building", building_json);

                    city_json_list.SetField(city_index, city_json);
                }
            }
            //研究
            resource_json = Require_data["research"];
            if (JSONObject.IsValid(resource_json))
            {
                // Research levels are overwritten by index, not added.
                for (int i = 0; i < resource_json.list.Count; i++)
                {
                    int_value = (int)resource_json[i].l;

                    cur_research_json.SetField(i, new JSONObject((long)int_value));

                }
            }
            //军队
            JSONObject troop_json = Require_data["troop"];
            if (JSONObject.IsValid(troop_json))
            {
                JSONObject city_troop_json = city_json_list[city_index]["troop"];
                JSONObject city_json = city_json_list[city_index];
                for (int i = 0; i < troop_json.list.Count; i++)
                {
                    // A troop slot is only replaced when it exists in the city, is 0 or less and
                    // is lower than the config value. For example, city [0, 30, -1] with config
                    // [10, 20, 5] gives [10, 30, 5].
                    if (i < city_troop_json.list.Count && city_troop_json[i].l < troop_json[i].l &&
                        (city_troop_json[i].l <=0 ))
                    {
                        city_troop_json.SetField(i, new JSONObject(troop_json[i].l));
                    }
                }

                city_json.SetField("troop", city_troop_json);

                city_json_list.SetField(city_index, city_json);
            }
			//特权时间
            JSONObject vip_time_json = Require_data["vip_time"];
            if (JSONObject.IsValid(vip_time_json))
            {
                // The privilege end time is the current game time plus the configured duration.
                long value = vip_time_json.l + TimerManager.GameTime();
                player_json.SetField("vip_etime", new JSONObject(value));
            }
            //buff
            JSONObject buff_json = Require_data["svr_buff"];
            if (JSONObject.IsValid(buff_json))
            {
                // Buff keys are parsed as int indexes, which throws for a non-numeric key. Only
                // indexes below the existing array length are overwritten, and others are ignored.
                int local_length = buff_list.list.Count;
                for (int i = 0; i < buff_json.keys.Count; i++)
                {
                    string key = buff_json.keys[i];
                    int index = int.Parse(key);
                    if (local_length > index)
                    {
                        buff_list.SetField(index, buff_json[key]);
                    }

                }
            }

        }

        //根据阶段来进行一些不适合放在配置数据中的操作
        if (guid_id == 3)
        {
            // Stages 2, 3, 4 and 5 each complete the first pending type-1 build action whose id
            // matches the building of one attribute type. The level is written and the tip sent.
            // If there is no such action, nothing happens.
            int blid = BuildingModel.GetBuildingAttrByType(19).m_id;
            List<ActionDetail> build_list = ActionModel.GetActionDetailList(1, 0);
            for (int i = 0; i < build_list.Count; i++)
            {
                ActionParamBuild p = (ActionParamBuild)build_list[i].m_param;
                if (p.m_id == blid)
                {
                    SetBuildLevel(p.m_place_id, p.m_id, p.m_target_level);
                    SetBuildLevelTip(p.m_id, p.m_target_level);
                    break;
                }

            }
        }
        else if (guid_id == 2)
        {
            int blid = BuildingModel.GetBuildingAttrByType(2).m_id;
            List<ActionDetail> build_list = ActionModel.GetActionDetailList(1, 0);
            for (int i = 0; i < build_list.Count; i++)
            {
                ActionParamBuild p = (ActionParamBuild)build_list[i].m_param;
                if (p.m_id == blid)
                {
                    SetBuildLevel(p.m_place_id, p.m_id, p.m_target_level);
                    SetBuildLevelTip(p.m_id, p.m_target_level);
                    break;
                }

            }
        }
        else if (guid_id == 4)
        {
            int blid = BuildingModel.GetBuildingAttrByType(3).m_id;
            List<ActionDetail> build_list = ActionModel.GetActionDetailList(1, 0);
            for (int i = 0; i < build_list.Count; i++)
            {
                ActionParamBuild p = (ActionParamBuild)build_list[i].m_param;
                if (p.m_id == blid)
                {
                    SetBuildLevel(p.m_place_id, p.m_id, p.m_target_level);
                    SetBuildLevelTip(p.m_id, p.m_target_level);
                    break;
                }

            }
        }
        else if (guid_id == 1)
        {
            // Stage 1 copies doing_task, recent_update and display_order from init_data.svr_task
            // into the local task table. It then sets next_refresh_time to the current game time
            // plus 86400.
            JSONObject init_data = Require_data["init_data"];
            if (JSONObject.IsValid(init_data) && init_data.HasField("svr_task"))
            {
                JSONObject task_json = init_data["svr_task"];
                JSONObject doing_task = task_json["doing_task"];

                JSONObject recent_update = task_json["recent_update"];
                JSONObject display_order = task_json["display_order"];

                JSONObject local_task = DataManager.GetTable("svr_task").m_data;
                local_task.SetField("doing_task", doing_task);
                local_task.SetField("recent_update", recent_update);
                local_task.SetField("display_order", display_order);

                long ntime = TimerManager.GameTime() + 86400L;
                local_task.SetField("next_refresh_time", new JSONObject(ntime));
                DataManager.SetTable("svr_task", local_task);
            }

			// Runs for stage 1 even when init_data has no task data.
			ConfigUtil.ModifyDefaultField();
        }
        else if (guid_id == 5)
        {
            // Stage 5 clears the map cache before building svr_map. The loop below fills entries
            // the same way HandleMapGet does, but without the bid, action-list and count fields.
            MapModel.ClearCache();
            int blid = BuildingModel.GetBuildingAttrByType(6).m_id;
            List<ActionDetail> build_list = ActionModel.GetActionDetailList(1, 0);
            for (int i = 0; i < build_list.Count; i++)
            {
                ActionParamBuild p = (ActionParamBuild)build_list[i].m_param;
                if (p.m_id == blid)
                {
                    SetBuildLevel(p.m_place_id, p.m_id, p.m_target_level);
                    SetBuildLevelTip(p.m_id, p.m_target_level);
                    break;
                }

            }
            JSONObject init_data = Require_data["init_data"];
            if (JSONObject.IsValid(init_data) && init_data.HasField("svr_map"))
            {
                JSONObject svr_map = init_data["svr_map"];
                JSONObject list = svr_map["list"];

                JSONObject city = list[0];
                JSONObject city_basic = city["basic"];

                city_basic.SetField(0, new JSONObject(GetPosID()));
                city.SetField("basic", city_basic);
                list.SetField(0, city);

                List<int> az_id_list = GetCurCityAllCoord();
                //玩家信息
                PlayerDetail player = PlayerModel.GetSelfPlayerDetail();
                BaseBasic city_detail = UserData.GetBaseBasic();
                //可供交易的市场的最大等级
                int max_market_lv = BuildingModel.GetMaxLevelByFunction(0);
                //当前服务器编号
                int svr_id = UserData.GetServerId();
                MapModel.SetMapSvrId(svr_id);

                // At most five entries are visited, and entry i takes surrounding id i - 1.
                for (int i = 0, count = list.list.Count; i < count && i < 5 && i - 1 < az_id_list.Count; i++)
                {
                    city = list[i];
                    city_basic = city["basic"];

                    if (i > 0)
                    {
                        //地图的ID
                        city_basic.SetField(0, new JSONObject(az_id_list[i - 1]));
                        //最高级的市场等级
                        city_basic.SetField(3, new JSONObject(max_market_lv));
                        if (UserData.IsNewHandProtecting())
                        {
                            city_basic.SetField(4, new JSONObject(4));
                        }
                        else
                        {
                            city_basic.SetField(4, new JSONObject(0));
                        }
                        //玩家ID
                        city_basic.SetField(6, new JSONObject(player.m_user_id));
                        //玩家等级
                        city_basic.SetField(7, new JSONObject(player.m_level));
                        //玩家姓名
                        city_basic.SetField(8, JSONObject.StringJson(player.m_user_name));
                        //所属城市
                        city_basic.SetField(13, JSONObject.StringJson(city_detail.m_name));
                        //VIP
                        city_basic.SetField(35, new JSONObject(player.m_vip_level));
                        //VIP结束时间
                        city_basic.SetField(36, new JSONObject(player.m_vip_end_time));
                        //Alliance职位
                        city_basic.SetField(37, new JSONObject(player.m_alliance_position_id));
                    }

                    //服务器编号
                    city_basic.SetField(27, new JSONObject(svr_id));
                    
                    city.SetField("basic", city_basic);
                    list.SetField(i, city);
                }

                svr_map.SetField("list", list);

                DataManager.SetTable("svr_map", svr_map);
                DataManager.UpdateTable("svr_map");
            }
        }

        // Writes back the tables read at the start, so the config sections above take effect.
        // svr_city_list is set last, after any SetBuildLevel calls in the stage steps.
        DataManager.SetTable("svr_player", player_json);
        DataManager.SetTable("svr_login", login_data);
        DataManager.SetTable("svr_bag", bag_data);
        DataManager.SetTable("svr_city_list", city_json_list);
        DataManager.SetTable("svr_research", cur_research_json);
    }

    /// <summary>
    /// Only builds the request and does not send it. Stage 1 uses guide_finish marked as a login
    /// request, and any other stage uses guide_finish_stage with key0 set to the stage.
    /// </summary>
    public static MdNetParam Finish(int stage)
    {
        MdNetParam param;

        if (stage == 1)
        {
            param = new MdNetParam(Const.s_server_url, "guide_finish", 0, false, false);
            param.SetIsLogin();
        }
        else
        {
            param = new MdNetParam(Const.s_server_url, "guide_finish_stage", 0, false, false);
            param.AddParam("key0", stage);
        }
        return param;
    }

    /// <summary>
    /// True whenever GetCurStageIndex finds a stage other than 0, so this call can trigger a
    /// recompute.
    /// </summary>
    public static bool IsGuideing()
    {
        return (GetCurStageIndex() != 0) ? true : false;
    }

    /// <summary>
    /// The flag is only changed here and reset by Init.
    /// </summary>
    public static void SetNotForceGuideing(bool guiding)
    {
        m_is_not_force_guiding = guiding;
    }

    public static bool IsNotForceGuideing()
    {
        return m_is_not_force_guiding;
    }

	/// <summary>
	/// The svr_login sequence number that the cached stage was computed from. -1 forces the first
	/// computation.
	/// </summary>
	private static long m_svr_seq_num = -1;

    /// <summary>
    /// Matching is by substring, so any command containing guide_finish counts, guide_finish_stage
    /// included. A null or empty command returns false.
    /// </summary>
    public static bool IsFinishRequest(NetParam param)
    {
        if (string.IsNullOrEmpty(param.m_command) == false)
        {
            return param.m_command.Contains("guide_finish") || param.m_command.Contains("guide_finish_stage");
        }
        return false;
    }
	
	/// <summary>
	/// The stage last returned by GetCurStageIndex, reused while the svr_login sequence number has
	/// not grown.
	/// </summary>
	private static int m_last_stage_index = 0;

    /// <summary>
    /// 获取当前需要强制引导阶段
    /// </summary>
    public static int GetCurStageIndex()
    {
        //svr_login的seq未变化时，直接使用缓存的阶段数值
		DataTable login_data = DataManager.GetTable("svr_login");
		// The stage is only recomputed when svr_login exists and its sequence number is higher
		// than the one last seen. Otherwise the cached stage is returned. Changes that do not
		// raise that number are not seen until it does.
		if (login_data != null && m_svr_seq_num < login_data.m_seq_num)
		{
			m_svr_seq_num = login_data.m_seq_num;
		}
		else
		{
			return m_last_stage_index;
		}

        // priority starts at -1, so a trigger needs a priority of 0 or more to be chosen. If none
        // qualifies, the stage is 0.
        int guide_stage = 0;
        int priority = -1;

        JSONObject guide_data = OpData.GetGuideTrigger();
        if (JSONObject.IsValid(guide_data))
        {
            for (int i = 0; i < guide_data.keys.Count; i++)
            {
                int id = (int)guide_data[guide_data.keys[i]]["id"].l;
                int pri = (int)guide_data[guide_data.keys[i]]["priority"].l;
                // A trigger qualifies when it is not yet claimed and its condition holds. The
                // strict > keeps the first key on equal priorities. For example, eligible triggers
                // with priorities 5 and 8 give the one with 8.
                if (IsClaim(id) == false && IsFinishWithPlayerData(id) && pri > priority)
                {
                    guide_stage = id;
                    priority = pri;
                }
            }
        }

		m_last_stage_index = guide_stage;

        return guide_stage;
    }

    /// <summary>
    /// 查询引导完成的标记
    /// </summary>
    public static bool IsClaim(int guid_id)
    {       
        // A linear scan of the guide-flag array. An invalid list counts as not claimed.
        JSONObject guide_json_list = UserData.GetGuideFlagJson();
        if (JSONObject.IsValid(guide_json_list))
        {
            for (int i = 0; i < guide_json_list.list.Count; i++)
            {
                if (guid_id == (int)guide_json_list[i].l)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //无网状态的判断条件
    public static bool IsFinishWithPlayerData(int id)
    {
        // Returns true when the trigger's condition, read from its "o" fields a0 (function type),
        // a1 (required level) and a2 (age), is met by local data. An id without a trigger entry
        // always returns false.
        bool flag = false;
        JSONObject guid_trigger_json = OpData.GetGuideTrigger();
        if (JSONObject.IsValid(guid_trigger_json) && guid_trigger_json.HasField(id.ToString()))
        {
            guid_trigger_json = guid_trigger_json[id.ToString()];
            int function_type = (int)guid_trigger_json["o"]["a0"].n;
            int level = (int)guid_trigger_json["o"]["a1"].n;
            int age = (int)guid_trigger_json["o"]["a2"].n;

            //-1为不满足触发条件，0为建筑为0级但在升级中这种情况存在，大于零为到达真实的等级
            int cur_level = -1;

            // Id 1 passes as soon as its trigger entry exists, with no other condition.
            if (id == 1)
            {
                return true;
            }

            switch (id)
            {
                // For 2, 3 and 4, the value is the highest building level of the function type. A
                // level of 0 with an upgrade in progress counts as 1. For example, required level
                // 1, max level 0 and an upgrade under way give true.
                case 2:
                case 4:
                    cur_level = BuildingModel.GetMaxLevelByFunction(function_type);
                    if (cur_level == 0 && BuildingModel.HasBuildingUpgradingByFunction(function_type))
                    {
                        //设置一个临时值让后面的满足条件
                        cur_level = 1;
                    }
                    break;
                case 3:
                    #region 生产部队
                    cur_level = BuildingModel.GetMaxLevelByFunction(function_type);
                    if (cur_level == 0 && BuildingModel.HasBuildingUpgradingByFunction(function_type))
                    {
                        cur_level = 1;
                    }
                    #endregion
                    break;
                // Id 5 uses the same building rule, but only when the player's age equals a2.
                // Otherwise the value stays -1.
                case 5:
                    if (PlayerModel.Age() == age)
                    {
                        cur_level = BuildingModel.GetMaxLevelByFunction(function_type);
                        if (cur_level == 0 && BuildingModel.HasBuildingUpgradingByFunction(function_type))
                        {
                            cur_level = 1;
                        }
                    }
                    break;
                // Id 6 starts at 1 only when the age matches. It is then reset to -1 if remaining
                // points are 0 or less, if the hero skill already has points, or if the current
                // scene is not the main scene.
                case 6:
                    if (DataManager.GetTable("svr_player") == null || DataManager.GetTable("svr_skill") == null)
                    {
                        cur_level = -1;
                    }
                    else
                    {
                        if (PlayerModel.Age() == age)
                        {
                            cur_level = 1;
                        }

                        PlayerDetail player = PlayerModel.GetSelfPlayerDetail();

                        if (player.m_remain_point <= 0)
                        {
                            cur_level = -1;
                        }

                        HeroSkillBrief heroSkill = HeroSkillModel.GetHeroSkillBrief(21, 0, -1);

                        if (heroSkill.m_cur_point > 0)
                        {
                            cur_level = -1;
                        }

                        //在city所在的场景才会触发
                        if (SceneManager.GetCurScene() != Const.MAIN_SCENE_PLUGIN_NAME)
                        {
                            cur_level = -1;
                        }
                    }

                    break;
            }
            // Ids without a case keep -1 and pass only if the required level is -1 or lower.
            flag = (cur_level >= level) ? true : false;
        }

        return flag;
    }

    private static Dictionary<string, int> dxy = null;
}
