/*
 * Turns the player's bounty JSON from UserData into view objects: an overall star goal with stage
 * thresholds and reward sets, a list of individual goals, and pop-up lists for finished stages and
 * finished goal nodes. GetBountyDetail reads the "goal" block and then calls GetBountyGoalsList,
 * which passes each entry of the "base" block to ParseGoalBrief. ParseGoalBrief builds each goal's
 * name and description from the bounty text table through GetGoalBriefName and GetGoalBriefDesc.
 * Every query method fetches the JSON again on each call, and GOAL_MAX_STAR_NUM is the only static
 * value they share. A BroadcastBrief struct with a NULL sentinel is defined alongside; its title
 * and label text come from DocmData by type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Stateless static helpers. Each public query builds new lists or objects from the current bounty
/// JSON. When that JSON is invalid, each one logs an error and returns an empty or default result
/// rather than throwing.
/// </summary>
public class BountyModel
{
    /// <summary>
    /// Used as every goal's m_total_star, whatever the length of the star list in the goal's JSON.
    /// It is a public, non-readonly static, so changing it affects every goal parsed afterwards.
    /// </summary>
    public static int GOAL_MAX_STAR_NUM = 3;

    // test goal
    public static JSONObject FakeLoad()
    {
        // Reads and parses a local svr_bounty.json from the protocol path. None of the other
        // methods here read from it; they all use UserData.GetBountyJson instead.
        string path = Util.GetProtocolPath() + "svr_bounty.json";
        string str = CFileUtil.LoadFile(path);
        return new JSONObject(str);
    }

    public static BountyDetail GetBountyDetail()
    {
        // Init runs before validation, so a caller gets default fields rather than null even when
        // the bounty JSON is invalid.
        BountyDetail bounty = new BountyDetail();
        bounty.Init();

        // bounty_json
        JSONObject bounty_json = UserData.GetBountyJson();
        if(!JSONObject.IsValid(bounty_json))
        {
            Debug.LogError("bounty_json in invalid");
            // Leaves the goals list, stages and rewards at their Init defaults.
            return bounty;
        }

        // 下次刷新时间
        bounty.m_end_time = bounty_json["next_refresh_time"].l;

        // goal
        JSONObject goal_json = bounty_json["goal"];

        // 总星数(进度)
        bounty.m_cur_star = (int)goal_json["get_star"].l;
        // 阶段星数
        JSONObject s_stage_json = goal_json["s_stage"];
        // Fresh lists are built on every call, so no detail object shares its lists with an
        // earlier one.
        bounty.m_star_list = new List<int>();
        bounty.m_status_list = new List<int>();
        bounty.m_cur_stage = 0;
        // A stage counts as reached when the total stars meet its threshold. m_cur_stage ends as
        // one past the last reached index, because the loop never breaks. Example: thresholds
        // [10,20,30] with 25 stars give status [1,1,0] and m_cur_stage 2.
        for (int i = 0; i < s_stage_json.list.Count; i++)
        {
            int star = (int)s_stage_json[i].l;
            bounty.m_star_list.Add(star);
            if (bounty.m_cur_star >= star)
            {
                bounty.m_status_list.Add(1);
                bounty.m_cur_stage = i + 1;
            }
            else
            {
                bounty.m_status_list.Add(0);
            }
        }
        // When every stage is reached, m_cur_stage would equal the list count, for example 3 with
        // 30 stars. The clamp lowers it to 2 so it stays a valid index. With 25 or 30 stars the
        // result is therefore the same.
        if (bounty.m_star_list.Count > 0 && bounty.m_cur_stage >= bounty.m_star_list.Count)
        {
            bounty.m_cur_stage = bounty.m_star_list.Count - 1;
        }
        // total star
        bounty.m_total_star = 0;
        // The overall target is the last stage threshold, 30 in the example above. With no stages
        // it stays 0, so m_finish below becomes true for any non-negative star count.
        if (bounty.m_star_list.Count > 0)
        {
            bounty.m_total_star = bounty.m_star_list[bounty.m_star_list.Count - 1];
        }

        // reward list
        JSONObject reward_json = goal_json["reward"];
        // Reward sets line up with stages by position; GetPopBountyBriefList reads the set for
        // stage n at index n-1. A missing or invalid "reward" block leaves this list empty.
        bounty.m_reward_list = new List<List<Reward>>();
        if (JSONObject.IsValid(reward_json))
        {
            for (int i = 0; i < reward_json.list.Count; i++)
            {
                JSONObject one_set_json = reward_json[i];
                List<Reward> one_set_reward_list = new List<Reward>();
                for (int j = 0; j < one_set_json.list.Count; j++)
                {
                    // Any reward of type 1 is inserted at the front as it is met. Several of them
                    // end up in reverse order of appearance: [A(2), B(1), C(1)] becomes [C, B, A].
                    Reward reward = DataUtil.ParseReward(one_set_json[j]);
                    // 金币挪到开头
                    if (reward.m_type == 1)
                    {
                        one_set_reward_list.Insert(0, reward);
                    }
                    else
                    {
                        one_set_reward_list.Add(reward);
                    }
                }
                bounty.m_reward_list.Add(one_set_reward_list);
            }
        }
        // base
        JSONObject base_goal_json = bounty_json["base"];

        // GetBountyGoalsList fetches the JSON again and returns the goals already sorted by
        // display order.
        bounty.m_goals_list = GetBountyGoalsList();

        // finish
        bounty.m_finish = bounty.m_cur_star >= bounty.m_total_star ? true : false;

        return bounty;
    }


    /// <summary>
    /// goal_json is a positional array. Slot 0 holds the tuple [current progress, total value,
    /// finished stage count, start value, current stars]. Slots 1 to 4 hold target type, target id,
    /// target value and goal type. Slot 5 holds the stage thresholds, slot 6 the reward sets, slot
    /// 7 the display order and slot 8 the star list. id is supplied by the caller because it comes
    /// from the JSON key, not from the array.
    /// </summary>
    public static GoalBrief ParseGoalBrief(JSONObject goal_json, int id)
    {
        GoalBrief gb = new GoalBrief();

        gb.m_id = id;

        // m_cur_finish_stage is the number of stages already completed. The stage-index logic
        // further down depends on it.
        gb.m_cur_progress = (int)goal_json[0][0].l;
        gb.m_total_value = (int)goal_json[0][1].l;
        gb.m_cur_finish_stage = (int)goal_json[0][2].l;

        gb.m_start_value = (int)goal_json[0][3].l;
        gb.m_cur_star = (int)goal_json[0][4].l;
        // Taken from the constant, not from the length of the slot 8 star list.
        gb.m_total_star = GOAL_MAX_STAR_NUM;

        gb.m_target_type = (int)goal_json[1].l;
        gb.m_target_id = (int)goal_json[2].l;
        gb.m_target_value = (int)goal_json[3].l;
        gb.m_goal_type = (int)goal_json[4].l;

        // Stage thresholds in order. The count of this list decides whether the goal is finished.
        gb.m_stage_num_list = new List<int>();
        for(int i=0; i<goal_json[5].list.Count; i++)
        {
            gb.m_stage_num_list.Add((int)goal_json[5][i].l);
        }
        // reward list
        JSONObject reward_json = goal_json[6];
        gb.m_reward_list = new List<List<Reward>>();
        // Reward sets are built the same way as in GetBountyDetail, with type 1 rewards moved to
        // the front of each set.
        if (JSONObject.IsValid(reward_json))
        {
            for (int i = 0; i < reward_json.list.Count; i++)
            {
                JSONObject one_set_json = reward_json[i];
                List<Reward> one_set_reward_list = new List<Reward>();
                for (int j = 0; j < one_set_json.list.Count; j++)
                {
                    Reward reward = DataUtil.ParseReward(one_set_json[j]);
                    // 金币挪到开头
                    if (reward.m_type == 1)
                    {
                        one_set_reward_list.Insert(0, reward);
                    }
                    else
                    {
                        one_set_reward_list.Add(reward);
                    }
                }
                gb.m_reward_list.Add(one_set_reward_list);
            }
        }


        // finish
        gb.m_finish = gb.m_cur_finish_stage >= gb.m_stage_num_list.Count ? true : false;

        // For an unfinished goal, the number of completed stages is also the index of the stage
        // being worked on. m_cur_total_progress is that stage's threshold. Example: thresholds
        // [5,10,20] with 1 stage finished give index 1 and total progress 10.
        gb.m_cur_stage_idx = 0;
        gb.m_cur_total_progress = 0;
        if(!gb.m_finish && gb.m_cur_finish_stage >= 0)
        {
            gb.m_cur_stage_idx = gb.m_cur_finish_stage;
            if (gb.m_stage_num_list.Count > gb.m_cur_stage_idx)
            {
                gb.m_cur_total_progress = gb.m_stage_num_list[gb.m_cur_stage_idx];
            }
        }
        // for finish cur stage idx must be last stage
        else
        {
            // A finished goal with 3 of 3 stages done gets index 2, the last stage.
            // GetGoalBriefDesc can then still read a threshold from the list.
            gb.m_cur_stage_idx = gb.m_cur_finish_stage - 1;
        }

        // These calls must follow the stage-index step, because GetGoalBriefDesc reads
        // m_stage_num_list at m_cur_stage_idx.
        gb.m_name = GetGoalBriefName(gb);
        gb.m_desc = GetGoalBriefDesc(gb);

        // Display order and star list are read after the text is built, since neither is used for
        // the name or description. m_star_list is read later by GetPopGoalBriefList.
        gb.m_display_order = (int)goal_json[7].l;
        JSONObject star_json = goal_json[8];
        gb.m_star_list = new List<int>();
        for (int i = 0; i < star_json.list.Count; i++)
        {
            gb.m_star_list.Add((int)star_json[i].l);
        }
        return gb;
    }

    /// <summary>
    /// Builds one GoalBrief per entry of the "base" object, keyed by goal id. An invalid "base"
    /// block yields an empty list.
    /// </summary>
    public static List<GoalBrief> GetBountyGoalsList()
    {
        List<GoalBrief> goals_list = new List<GoalBrief>();

        // bounty_json
        JSONObject bounty_json = UserData.GetBountyJson();
        if(!JSONObject.IsValid(bounty_json))
        {
            Debug.LogError("bounty_json in invalid");
            return goals_list;
        }

        JSONObject base_goal_json = bounty_json["base"];
        if (JSONObject.IsValid(base_goal_json))
        {
            foreach (string key in base_goal_json.keys)
            {
                JSONObject obj = base_goal_json[key];
                // Keys must be decimal integers. int.Parse throws a FormatException on any other
                // key, and the whole list is lost.
                int id = int.Parse(key);
                GoalBrief gb = ParseGoalBrief(obj,id);
                goals_list.Add(gb);
            }
        }
        // sort
        goals_list.Sort(delegate(GoalBrief x, GoalBrief y)
        {
            // Goals are ordered by ascending display order. List.Sort is not stable, so goals with
            // equal order may appear in any relative order.
            return x.m_display_order.CompareTo(y.m_display_order);
        });

        return goals_list;
    }


    /// <summary>
    /// Picks the threshold to show. By default it is the current stage; with get_reward_desc it is
    /// the stage at m_finish_stage_idx, which GetPopGoalBriefList sets first. m_target_value is
    /// passed as the level argument. Example: thresholds [5,10,20] at index 1 give a target number
    /// of 10.
    /// </summary>
    private static string GetGoalBriefDesc(GoalBrief gb, bool get_reward_desc=false)
    {
        string desc = string.Empty;

        // This read happens even when get_reward_desc is true, so m_cur_stage_idx must be a valid
        // index in either mode.
        int cur_stage_total_value = gb.m_stage_num_list[gb.m_cur_stage_idx];
        if(get_reward_desc)
        {
            cur_stage_total_value = gb.m_stage_num_list[gb.m_finish_stage_idx];
        }
        int target_level = gb.m_target_value;
        int target_type = gb.m_target_type;
        int target_id = gb.m_target_id;
        return GetGoalBriefDesc(target_type, target_id, cur_stage_total_value, target_level);
    }

    /// <summary>
    /// Looks up the text template for target_type in the bounty table. For most types it then fills
    /// the placeholders through GetEscLabel, using a parameter string joined with "&amp;". The
    /// order of the joined values must match the placeholder order in that type's template. Only
    /// the description string is returned.
    /// </summary>
    public static string GetGoalBriefDesc(int target_type, int target_id, int target_num, int target_level)
    {
        string desc = string.Empty;
        string icon_name = string.Empty;

        // doc
        JSONObject doc = DocmData.GetBountyJson();
        // If the table is invalid, the switch is skipped and desc stays empty. Only the
        // non-release prefix below is added.
        if (JSONObject.IsValid(doc))
        {
            if (doc.HasField(target_type.ToString()))
            {
                desc = doc[target_type.ToString()]["desc"].str;
            }
            else
            {
                // For a type missing from the table, this message replaces the template, and the
                // switch below still runs GetEscLabel on it.
                desc = "bounty doc: " + target_type + " not exist.";
            }

            // 目标名称，建筑中文名或科技中文名或道具名
            string target_name = string.Empty;
            BuildingAttribute building_attr;
            switch (target_type)
            {

                // Parameters are the building name, then the number. The building is resolved from
                // target_id as a building type, and its attribute id supplies the name.
                case 1: // 升级任意[A]，升[B]级的时间
                    building_attr = BuildingModel.GetBuildingAttrByType(target_id); 
                    target_name = DocmData.GetBuildingName(building_attr.m_id);
                    desc = DocmData.GetEscLabel(desc, target_name + "&" + Util.LongValueToCommaString(target_num));
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    break;
                case 2: // 派发人将[A]升至[B]级+[num1][次] 
                    building_attr = BuildingModel.GetBuildingAttrByType(target_id);
                    target_name = DocmData.GetBuildingName(building_attr.m_id);
                    // Three parameters in this order: building name, number, level.
                    desc = DocmData.GetEscLabel(desc, target_name + "&" + Util.LongValueToCommaString(target_num) + "&" + target_level);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    break;
                case 3: // 攻打[num1]个野蛮人*指定难度，赞不可用
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 73);
                    break;
                case 4: // 升级科技[A]，升level级的时间
                    target_name = DocmData.GetResearchName(target_id);
                    // The number comes first and the research name second, the reverse of case 1.
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num)+"&"+target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESEARCH, target_id);
                    break;
                case 5: // 训练[num1]个数量的士兵，无影响，赞不可用
                case 6: // 治疗[num1]个数量的士兵，赞不可用
                case 7: // 生产[num1]与科研点数，赞不可用
                    icon_name = DataUtil.GetIconName(ICON_TYPE.TIME_QUEST, 0);
                    break;

                case 8: // 训练[numA1]个数量的[类型A为具体士兵名]
                    target_name = DocmData.GetTroopName(target_id);
                    desc = DocmData.GetEscLabel(desc, target_name + "&" + Util.LongValueToCommaString(target_num));
                    icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, target_id);
                    break;
                case 9: // 兵营中拥有[numA1]个数量的[类型A为具体士兵名],需找到兵营图标
                    // The icon always comes from building type 14, while the name comes from the
                    // troop given by target_id.
                    building_attr = BuildingModel.GetBuildingAttrByType(14);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    target_name = DocmData.GetTroopName(target_id);
                    desc = DocmData.GetEscLabel(desc, target_name + "&" + Util.LongValueToCommaString(target_num));
                    break;

                case 10: // 将[A]等级提升至[B]级，城墙用hero_table id表示
                    target_name = DocmData.GetCityWallName(target_id);
                    desc = DocmData.GetEscLabel(desc, target_name + "&" + Util.LongValueToCommaString(target_num));
                    CityWallBrief cw_brief = CityWallModel.GetCityWallBrief(target_id);
                    icon_name = cw_brief.m_icon_name;
                    break;
                case 11: // 将[A]能量提升至[B]，城墙用hero_table的id表示，这里不知道为什么是[A]，赞不可用
                    target_name = DocmData.GetCityWallName(target_id);
                    // Only the number is passed, so the template has a single placeholder.
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    cw_brief = CityWallModel.GetCityWallBrief(target_id);
                    icon_name = cw_brief.m_icon_name;
                    break;
                case 12: // 玩家发起或加入联盟，赞不可用
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 61);
                    break;
                case 13: // 联盟成员数量达到[num1],赞不可用
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 62);
                    break;
                case 14: // 派兵至联盟领土,赞不可用
                case 15: // 派兵攻打任意联盟领土,赞不可用
                case 16: // 派兵攻打任意可占领野蛮人,赞不可用
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 56);
                    break;
                case 17: // 使用任意[A], 参数是物品名xls表中的id，无icon_name
                    target_name = DocmData.GetItemName(target_id);
                    desc = DocmData.GetEscLabel(desc, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ITEM, target_id);
                    break;
                case 18: // xx天占取的领土,赞不可用
                    icon_name = DataUtil.GetIconName(ICON_TYPE.REWARD_BIG, 1);
                    break;
                case 19: // 使用[num1]加速道具
                    // Takes the first item with this function id, so at least one such item must
                    // exist. An empty list makes the indexer throw ArgumentOutOfRangeException.
                    List<Item> item_list = ItemModel.GetItemsByFunction(10018, false, false);
                    icon_name = ItemModel.GetItemIconName(item_list[0].m_id);
                    break;
                case 20: // 使用[num1]建筑增产加速
                    item_list = ItemModel.GetItemsByFunction(10019, false, false);
                    icon_name = ItemModel.GetItemIconName(item_list[0].m_id);
                    break;
                case 21: // 使用[num1]科技减产
                    item_list = ItemModel.GetItemsByFunction(10029, false, false);
                    icon_name = ItemModel.GetItemIconName(item_list[0].m_id);
                    break;
                case 22: // 占领联盟旗帜
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 1);
                    break;
                case 23: // 派兵建造联盟建筑
                    icon_name = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, 2);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 24:// 派兵摧毁敌方联盟建筑
                    icon_name = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, 3);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 25:// 收集num资源
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 44);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 26:// 占领num个任意野蛮人
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 0);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 27:// 占领num个任意资源点
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 2);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 28:// 派兵占领num个联盟领土
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 56);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 29://num个联盟领土被敌方占领
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 3);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 30: // 占领原始丛林，参数是物块表（道具表）的id，无icon_name
                    // The parameter is the tile name alone, looked up by target_id, with no
                    // number.
                    target_name = DocmData.TileName(target_id);
                    desc = DocmData.GetEscLabel(desc, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.WILD, target_id);
                    break;
                case 31: // 占领任意num个木材点
                    target_name = DocmData.GetResourceName(target_id);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, target_id);
                    break;
                case 32: // 派兵驻防联盟领土，赞不可用
                    icon_name = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, 4);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 33: // 占领任意num个6级或以上的木材点
                    target_name = DocmData.TileName(target_id);
                    // Three parameters in this order: number, tile name, level.
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num) + "&" + target_name+"&"+target_level);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, target_id);
                    break;
                case 34: // 占领任意num个王城
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 69);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 35: // 使用num个用于迁城的道具 无icon_name
                    item_list = ItemModel.GetItemsByFunction(10027, false, false);
                    icon_name = ItemModel.GetItemIconName(item_list[0].m_id);
                    break;
                case 36: // 使用num个用于调整颜色的折扣卡
                    item_list = ItemModel.GetItemsByFunction(10025, false, false);
                    icon_name = ItemModel.GetItemIconName(item_list[0].m_id);
                    break;
                case 37: // 将任意英雄提升到lv等级
                    // Uses target_level rather than target_num, so the stage threshold does not
                    // appear in the text.
                    desc = DocmData.GetEscLabel(desc, target_level.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SMALL, 0);
                    break;
                case 38: // 将综合统帅力提高至x
                    icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SMALL, 0);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 39: // 团结中心达到x等级
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 63);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 40: // 城墙等级达到x
                    building_attr = BuildingModel.GetBuildingAttrByType(12);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 41: // 兵营等级达到x
                    building_attr = BuildingModel.GetBuildingAttrByType(14);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 42: // 医院等级达到x
                    building_attr = BuildingModel.GetBuildingAttrByType(2);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    break;
                case 43: // 团结中心达到x等级
                    desc = DocmData.GetEscLabel(desc, target_level.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 63);
                    break;
                case 44: // 驻防资源点
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 66);
                    break;
                case 45: //驻防野蛮人
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 65);
                    break;
                case 46: //达到gjb X等级王城拥有num个木材点
                    building_attr = BuildingModel.GetBuildingAttrByType(5);
                    target_name = DocmData.GetResourceName(target_id);
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    break;
                case 48: //提升军士高度
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                case 47:// 王城等级达到x
                    desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                    building_attr = BuildingModel.GetBuildingAttrByType(23);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                    break;
                case 49: //军士学院达到lv等级
                    desc = DocmData.GetEscLabel(desc, target_level.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                // No parameters are filled, so the template text is returned as stored.
                case 50: // 将2、5、10、15、20、25、30、35、40、45、50、60、70、80、90、100名的军士提升到x等级
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                case 51: // 激活军士位置x
                    // The parameter is a name looked up from target_id, not a count.
                    target_name = DocmData.GetKnightPosName(target_id);
                    desc = DocmData.GetEscLabel(desc, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                case 52: // 联合治疗中心等级达到x
                case 53: // 联合治疗中心等级达到x
                building_attr = BuildingModel.GetBuildingAttrByType(6);
                icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 54: //num个可用氪石
                // The five cases from here to 58 differ only in the resource icon; each passes the
                // number alone.
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 1);
                break;
                case 55: //num个可用铀矿
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 2);
                break;
                case 56: //num个可用石油
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 3);
                break;
                case 57: //num个可用稀有金属
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 4);
                break;
                case 58:// num个可用木材
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 0);
                break;
                case 59: // 制造and消耗num道具 
                target_name = DocmData.GetResourceName(target_id);
                desc = DocmData.GetEscLabel(desc, target_name+ "&" + Util.LongValueToCommaString(target_num));
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, target_id);
                break;
                case 60: //num个任意的建造片段 无可用
                icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 67);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 61: // 征募num次
                icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 68);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 62: // 树脂移动num个位置
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 0);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 63: // 公馆移动num个位置
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 1);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 64: //军部移动num个位置      
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 2);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 65: // 工坊移动num个位置
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 3);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 66: // 石油厂移动num个位置
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE,4);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 67: // 使用任意num个translation_city_force类型的道具
                // Uses the first item of shop list 1, which must be non-empty or the indexer
                // throws.
                item_list = ItemModel.GetShopItemList(1); // 特供商店，指定1号商品类型
                icon_name = DataUtil.GetIconName(ICON_TYPE.ITEM, item_list[0].m_id);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 68: // 提前完成num分钟的建造任务
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 1);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 69: // 训练num小时的士兵
                icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 63);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 70: // 治疗num小时的士兵
                icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 66);
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 71: // 获得num点行动力
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                building_attr = BuildingModel.GetBuildingAttrByType(0);
                icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                break;
                case 72: // 获得num点gjb
                icon_name = DataUtil.GetIconName(ICON_TYPE.REWARD_BIG, 1);
                break;
                case 73: //采集目标
                target_name = DocmData.GetResourceName(target_id);
                desc = DocmData.GetEscLabel(desc, target_name);
                icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, target_id);
                break;
                case 74: //开启周年庆活动
                icon_name = DataUtil.GetIconName(ICON_TYPE.REWARD_BIG, 1);
                break;
                case 75: // 达到gj等级
                building_attr = BuildingModel.GetBuildingAttrByType(0);
                // The number is converted to an age name, and that name is passed instead of the
                // number itself.
                desc = DocmData.GetEscLabel(desc, DocmData.AgeName(target_num));
                icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building_attr.m_id);
                break;
                case 76: //分享游戏数
                icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 94);
                break;
                case 77: //行走金币数
                icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 99);
                break;
                case 78: //参与抽奖级别
                icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 100);
                break;
                case 79: //穿上任意指定num件蚩荡套装色
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 80://将最高stage难度的[num1]次XX颜色的部件强化到lv级
                // Two parameters in this order: number, then level.
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num)+"&"+target_level.ToString());
                break;
                case 81://获得num件小队件
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 82://将最高stage难度的[num1]次XX颜色的最高对抗等级部件强化到lv级
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num) + "&" + target_level.ToString());
                break;
                case 83://将最高stage难度的[num1]次看门犬部件强化到lv级
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num) + "&" + target_level.ToString());
                break;
                case 84://战斗轮数达到num
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 85://骑兵攻击加成num
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 86://骑兵防御加成num
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 87://弓兵攻击加成num
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 88://弓兵防御加成num
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 89://成功进入TopTier
                // The second parameter is a quality name looked up from target_level.
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num) +"&"+DocmData.GetEquipmentQualityName(target_level));
                break;
                case 90://左1成功击杀[num1]个敌方单位
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 91://总伤害达到num
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 92://副本战斗轮数达到num
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 93://在副本中成功击杀num个波波球
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 94://Get num Courage Primes.
                desc = DocmData.GetEscLabel(desc, Util.LongValueToCommaString(target_num));
                break;
                case 95://Get num Special Prime in the activity.
                // Cases 95 and 96 leave the template unchanged.
                break;
                case 96:////Send num Good vibes to your prime in the activity.
                break;

                default:
                    // Unknown types also return the template without filling it.
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 101);
                    break;
            }
        }
        // Outside release builds the type is prefixed, for example "17: " followed by the text.
        // This applies even when desc is empty.
        if(!Const.IS_RELEASE)
            desc = target_type + ": " + desc;
        return desc;
    }

    /// <summary>
    /// Reads the "name" field of the target type's entry in the bounty table. It returns empty text
    /// when the table is invalid and the not-exist message when the type is missing. Outside
    /// release builds the goal id is prefixed, for example "1203: " followed by the name.
    /// </summary>
    private static string GetGoalBriefName(GoalBrief gb)
    {
        string name = string.Empty;
        string icon_name = string.Empty;

        // doc
        JSONObject doc = DocmData.GetBountyJson();
        if (JSONObject.IsValid(doc))
        {
            if (doc.HasField(gb.m_target_type.ToString()))
            {
                name = doc[gb.m_target_type.ToString()]["name"].str;
            }
            else
            {
                name = "bounty doc: " + gb.m_target_type + " not exist.";
            }
        }
        if(!Const.IS_RELEASE)
            name = gb.m_id + ": " + name;
        return name;
    }


    /// <summary>
    /// Builds one pop-up brief per entry in "finish_bounty". Each entry is a 1-based stage number
    /// of the overall goal, and its reward set is read at index stage-1. Example: finish_bounty
    /// [1,3] with thresholds [10,20,30] gives briefs for reward sets 0 and 2, each with total star
    /// 30.
    /// </summary>
    public static List<BountyBrief> GetPopBountyBriefList()
    {
        List<BountyBrief> bb_list = new List<BountyBrief>();

        // bounty_json
        JSONObject bounty_json = UserData.GetBountyJson();
        if (!JSONObject.IsValid(bounty_json))
        {
            Debug.LogError("bounty_json in invalid");
            return bb_list;
        }
        JSONObject finish_bounty_json = bounty_json["finish_bounty"];

        JSONObject goal_json = bounty_json["goal"];
        // Stars, thresholds and total are computed once and copied into every brief.
        int goal_star = (int)goal_json["get_star"].l;
        JSONObject goal_s_stage_json = goal_json["s_stage"];
        List<int> goal_s_stage_list = new List<int>();
        for (int i = 0; i < goal_s_stage_json.list.Count; i++)
        {
            int star = (int)goal_s_stage_json[i].l;
            goal_s_stage_list.Add(star);
        }
        int goal_total_star = 0;
        if (goal_s_stage_list.Count > 0)
        {
            goal_total_star = goal_s_stage_list[goal_s_stage_list.Count - 1];
        }
        JSONObject goal_reward_json = goal_json["reward"];

        // Assumes "finish_bounty" and "goal" are present; unlike GetBountyDetail, neither block is
        // checked for validity.
        for (int j = 0; j < finish_bounty_json.list.Count; j++)
        {
            BountyBrief bb; 
            bb = new BountyBrief();
            // goal bounty view
            bb.m_cur_star = goal_star;
            bb.m_total_star = goal_total_star;
            bb.m_cur_stage = (int)finish_bounty_json[j].l;
            // The same List instance is assigned to every brief, so a change made through one
            // brief shows in all of them.
            bb.m_star_list = goal_s_stage_list;
            JSONObject one_reward_set = goal_reward_json[bb.m_cur_stage - 1];
            List<Reward> reward_list = new List<Reward>();
            for (int i = 0; i < one_reward_set.list.Count; i++)
            {
                // Type 1 rewards move to the front, as in the other reward loops.
                Reward reward = DataUtil.ParseReward(one_reward_set[i]);
                // 金币挪到开头
                if (reward.m_type == 1)
                {
                    reward_list.Insert(0, reward);
                }
                else
                {
                    reward_list.Add(reward);
                }
            }
            bb.m_reward_list = reward_list;
            bb_list.Add(bb);
        }

        return bb_list;
    }

    /// <summary>
    /// Builds one GoalBrief per entry in "finish_node". Each entry is a [goal id, star] pair; the
    /// id selects the goal in "base", which ParseGoalBrief parses again. The star value serves as
    /// an index into both the goal's star list and its stage thresholds. Example: [12, 1] with star
    /// list [1,2,3] and thresholds [5,10,20] gives finish star 2 and a description for target 10.
    /// </summary>
    public static List<GoalBrief> GetPopGoalBriefList()
    {
        List<GoalBrief> gb_list = new List<GoalBrief>();

        // bounty_json
        JSONObject bounty_json = UserData.GetBountyJson();
        if (!JSONObject.IsValid(bounty_json))
        {
            Debug.LogError("bounty_json in invalid");
            return gb_list;
        }
        JSONObject finish_node_json = bounty_json["finish_node"];

        JSONObject base_goal_json = bounty_json["base"];
        for (int i = 0; i < finish_node_json.list.Count; i++)
        {
            int id = (int)finish_node_json[i][0].l;
            int star = (int)finish_node_json[i][1].l;
            // The id is turned back into the string key used by "base".
            JSONObject goal_json = base_goal_json[id.ToString()];
            GoalBrief gb = ParseGoalBrief(goal_json, id);
            // Must be set before the GetGoalBriefDesc call with true, because that overload reads
            // m_finish_stage_idx.
            gb.m_finish_stage_idx = star;
            gb.m_finish_stage_star = gb.m_star_list[gb.m_finish_stage_idx];
            gb.m_finish_stage_desc = GetGoalBriefDesc(gb, true);
            gb_list.Add(gb);
        }


        return gb_list;
    }

    // has bounty flag
    public static bool HasCompleteTask()
    {
        // Returns true only when has_bounty equals 1 and at least one of "finish_node" or
        // "finish_bounty" holds entries, meaning a pop-up has something to show.
        bool b = false;
        // bounty_json
        JSONObject bounty_json = UserData.GetBountyJson();
        if (!JSONObject.IsValid(bounty_json))
        {
            Debug.LogError("bounty_json in invalid");
            return b;
        }
        bool has_bounty = false;
        if (bounty_json.HasField("has_bounty"))
        {
            // A missing "has_bounty" field counts as no bounty.
            has_bounty = (int)bounty_json["has_bounty"].l == 1 ? true : false;
        }
        if (!has_bounty)
        {
            return false;
        }

        JSONObject finish_node_json = bounty_json["finish_node"];
        JSONObject finish_bounty_json = bounty_json["finish_bounty"];
        if ((JSONObject.IsValid(finish_node_json) && finish_node_json.list.Count > 0) 
            || (JSONObject.IsValid(finish_bounty_json) && finish_bounty_json.list.Count > 0))
        {
            b = true;
        }

        return b;
    }

    /// <summary>
    /// Returns long.MaxValue as a "never" value whenever there is no refresh time to wait for. That
    /// covers invalid JSON, no bounty, and a stored time of zero or less. A caller comparing it
    /// against the current time will therefore never see it as due.
    /// </summary>
    public static long GetNextRefreshTime()
    {
        long next_refresh_time = long.MaxValue;
        // bounty_json
        JSONObject bounty_json = UserData.GetBountyJson();
        if (!JSONObject.IsValid(bounty_json))
        {
            Debug.LogError("bounty_json in invalid");
            return next_refresh_time;
        }
        bool has_bounty = false;
        if (bounty_json.HasField("has_bounty"))
        {
            has_bounty = (int)bounty_json["has_bounty"].l == 1 ? true : false;
        }
        if (has_bounty)
        {
            // Read only when has_bounty is set; otherwise the field is ignored.
            next_refresh_time = bounty_json["next_refresh_time"].l;
            if (next_refresh_time <= 0)
                next_refresh_time = long.MaxValue;
        }
        return next_refresh_time;
    }

    /// <summary>
    /// Checks the feature-open requirement first. While the feature is locked, the bounty JSON is
    /// not read and no error is logged.
    /// </summary>
    public static bool HasBounty()
    {
        if (!FuncOpenModel.IsRequireMeeted(1))
        {
            return false;
        }
        bool b = false;
        // bounty_json
        JSONObject bounty_json = UserData.GetBountyJson();
        if (!JSONObject.IsValid(bounty_json))
        {
            Debug.LogError("bounty_json in invalid");
            return b;
        }
        if (bounty_json.HasField("has_bounty"))
        {
            // Any value other than 1, or a missing field, gives false.
            b = (int)bounty_json["has_bounty"].l == 1 ? true : false;
        }
        return b;
    }
}

/// <summary>
/// Value type, so assigning a brief copies its fields. m_action_params is a Hashtable, though, and
/// copies share the same table.
/// </summary>
public struct BroadcastBrief
{
    /// <summary>
    /// Sentinel for "no broadcast". Code should test m_valid rather than compare to NULL, because a
    /// default BroadcastBrief is also invalid.
    /// </summary>
    public static readonly BroadcastBrief NULL = new BroadcastBrief()
    {
        m_valid = false,
        m_type = -1 // broadcast::LAST
    };

    // label and jump action
    public int m_category;
    /// <summary>
    /// Category, sub-category and label params are set by callers; m_type drives the title and
    /// label lookups below.
    /// </summary>
    public int m_sub_category;
    public int m_type;
    public string m_label_params;
    public string m_action;
    public Hashtable m_action_params;
    // tick
    public long m_tick_time;

    /// <summary>
    /// The title depends only on m_type, so briefs of the same type share a title.
    /// </summary>
    public string GetTitle()
    {
        return DocmData.GetBroadcastTitle(m_type);
    }

    /// <summary>
    /// Returns the label text for m_type filled with m_label_params, so string formatting or
    /// concatenation of a brief yields that label.
    /// </summary>
    public override string ToString()
    {
        return DocmData.GetBroadcastLabel(m_type, m_label_params);
    }

    /// <summary>
    /// Defaults to false, so new BroadcastBrief() reads as invalid until this is set to true.
    /// </summary>
    public bool m_valid;

}
