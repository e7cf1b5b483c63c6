/*
 * Reads the player's state out of the server tables held by DataManager. Each public accessor
 * names a table and is narrowed by the private helpers at the end of the class: GetData fetches
 * the table's JSON, GetField picks a key, GetLong and GetString convert it, and GetArrayValue and
 * Sum read arrays. Accessors for the current city go through GetBaseJson and GetBaseField, and
 * they re-read svr_city_list on every call. The server id is the only state the class keeps
 * itself: SwitchServer sets it and GetServerId returns it. KindomId and ShowKvkEvent are plain
 * static properties that other code sets.
 */
using System.Collections.Generic;

/// <summary>
/// The player's own data, read from the tables the server sends. Everything reads 0, empty or null
/// before login (no table yet). The current city is row 0 of svr_city_list.
/// </summary>
public class UserData
{
    /// <summary>
    /// Starts at 0 and changes only through SwitchServer.
    /// </summary>
    private static int s_server_id = 0;

    public static int KindomId { get; set; }

    public static bool ShowKvkEvent { get; set; }

    public static void SwitchServer(int svr_id)
    {
        s_server_id = svr_id;
    }

    public static int GetServerId()
    {
        return s_server_id;
    }

    // ---- svr_player ----
    public static int GetUserId()
    {
        return (int)GetLong("svr_player", "uid");
    }

    public static string GetUserName()
    {
        return GetString("svr_player", "uname");
    }

    public static int GetUserLevel()
    {
        return (int)GetLong("svr_player", "level");
    }

    public static int GetLanguageId()
    {
        return (int)GetLong("svr_player", "lang");
    }

    public static int GetAlliancePos()
    {
        return (int)GetLong("svr_player", "al_pos");
    }

    public static int GetRemainPoint()
    {
        return (int)GetLong("svr_player", "remain_point");
    }

    public static int GetRemainMonsterPoint()
    {
        return (int)GetLong("svr_player", "remain_monster_point");
    }

    // ---- svr_login ----
    public static int GetGems()
    {
        return (int)GetLong("svr_login", "gem");
    }

    public static int GetRatingReward()
    {
        return (int)GetLong("svr_login", "rating_reward");
    }

    public static bool IsNewHandProtecting()
    {
        // Protection holds only while the end time is strictly later than TimerManager.GameTime();
        // an end time equal to the game time already counts as expired.
        return GetLong("svr_login", "protect_etime") > TimerManager.GameTime();
    }

    public static bool IsFirstJoinAlliance()
    {
        // Only a stored value of exactly 1 gives true; any other number gives false.
        return GetLong("svr_login", "first_join_al") == 1;
    }

    public static bool NeedShowNewhandAllianceQuitTip()
    {
        return GetLong("svr_login", "newhand_al_quit_tip") == 1;
    }

    public static bool HasBeenRemoved()
    {
        // Any non-zero status counts as removed, negative values included.
        return HasBeenRemovedStatus() != 0;
    }

    public static int HasBeenRemovedStatus()
    {
        return (int)GetLong("svr_login", "removed_status");
    }

    public static JSONObject GetGuideFlagJson()
    {
        return GetField("svr_login", "guide_flag");
    }

    // ---- the current city: svr_city_list[0] ----
    public static JSONObject GetBaseJson()
    {
        JSONObject city_list = GetData("svr_city_list");
        // The type and count checks make a table that is missing, not an array or empty give null.
        // Every city accessor built on GetBaseField then sees null and falls back to its default.
        if (city_list == null || city_list.type != JSONObject.Type.ARRAY || city_list.Count == 0)
        {
            return null;
        }
        return city_list[0];
    }

    public static JSONObject GetBuildingJson()
    {
        return GetBaseField("building");
    }

    public static JSONObject GetProductionJson()
    {
        return GetBaseField("production");
    }

    public static JSONObject GetWildJson()
    {
        return GetBaseField("wild");
    }

    public static JSONObject GetTroopWoundedJson()
    {
        return GetBaseField("wounded");
    }

    /// <summary>
    /// City id: the position x * 1000 + y, basic[0].
    /// </summary>
    public static int GetCityId()
    {
        return (int)GetBasic(0);
    }

    public static string GetCityName()
    {
        JSONObject name = GetBaseField("name");
        // A missing name field gives an empty string rather than null.
        return name != null ? name.str : string.Empty;
    }

    public static BaseBasic GetBaseBasic()
    {
        // Built from three separate reads of the city row. The coordinate is decoded from the city
        // id by CityModel.IdToCoord, and m_unlock_block is element 1 of the basic array, which is
        // 0 when that element is absent.
        BaseBasic basic = new BaseBasic();
        basic.m_name = GetCityName();
        basic.m_coord = CityModel.IdToCoord(GetCityId());
        basic.m_unlock_block = (int)GetBasic(1);
        return basic;
    }

    public static List<Resource> GetResoureList()
    {
        List<Resource> list = new List<Resource>();
        JSONObject resource = GetBaseField("resource");
        // The array index doubles as the resource id, so the list follows array order. For
        // example, a resource array [100, 0, 50] gives three entries with ids 0, 1 and 2 that own
        // 100, 0 and 50. When there is no resource field, the list is empty.
        for (int i = 0; resource != null && i < resource.list.Count; i++)
        {
            Resource res = new Resource();
            res.m_id = i;
            res.m_name = DocmData.GetResourceName(i);
            res.m_own = resource[i].l;
            res.m_is_unlock = ResourceModel.IsResourceUnlock(i);
            list.Add(res);
        }
        return list;
    }

    /// <summary>
    /// Troops of this id owned in total, marching ones included.
    /// </summary>
    public static long GetTroopNum(int troop_id)
    {
        // A troop id that is negative or past the end of total_troop gives 0, not an error.
        return GetArrayValue(GetBaseField("total_troop"), troop_id);
    }

    /// <summary>
    /// Troops of this id at home in the city.
    /// </summary>
    public static long GetAliveTroopNum(int troop_id)
    {
        // This reads the city's troop array instead of total_troop, with the same bounds handling:
        // an id outside the array gives 0.
        return GetArrayValue(GetBaseField("troop"), troop_id);
    }

    public static long GetTotalTroopNum()
    {
        // Adds every element of total_troop, so [10, 5, 0] gives 15. With no field it gives 0.
        return Sum(GetBaseField("total_troop"));
    }

    public static long GetTotalFortNum()
    {
        return Sum(GetBaseField("fort"));
    }

    // ---- svr_alliance ----
    public static JSONObject GetAllianceJson()
    {
        return GetData("svr_alliance");
    }

    public static int GetAllianceId()
    {
        // The alliance id is element 0 of the alliance base array. When there is no alliance table
        // or base array, it is 0.
        JSONObject base_json = GetField("svr_alliance", "base");
        return (int)GetArrayValue(base_json, 0);
    }

    public static string GetAllianceName()
    {
        JSONObject base_json = GetField("svr_alliance", "base");
        // The name is element 1 of the base array, so the array needs at least two elements. A
        // shorter or missing array gives an empty string.
        if (base_json == null || base_json.type != JSONObject.Type.ARRAY || base_json.Count < 2)
        {
            return string.Empty;
        }
        return base_json[1].str;
    }

    public static JSONObject GetAllianceMemberList()
    {
        return GetData("svr_al_member_list");
    }

    public static JSONObject GetAllianceApplyList()
    {
        return GetData("svr_al_join_req_list");
    }

    public static JSONObject GetAllianceAssistanceJson()
    {
        return GetData("svr_al_assist_list");
    }

    public static JSONObject GetAllianceWallMsgList()
    {
        return GetData("svr_al_wall_msg_list");
    }

    public static JSONObject GetAllianceReportList()
    {
        return GetData("svr_al_report_list");
    }

    public static JSONObject GetAllianceStoreJson()
    {
        return GetData("svr_al_store");
    }

    public static JSONObject GetAllianceInviteJson()
    {
        return GetData("svr_al_invite");
    }

    public static JSONObject GetAllianceRecommendJson()
    {
        return GetData("svr_al_recommend");
    }

    public static JSONObject GetAllianceSearchJson()
    {
        return GetData("svr_al_search");
    }

    public static JSONObject GetOtherAllianceBriefJson()
    {
        return GetData("svr_al_brief");
    }

    public static JSONObject GetAllianceRelationJson()
    {
        return GetData("svr_al_relation");
    }

    public static JSONObject GetAllianceFriendlyJson()
    {
        return GetData("svr_al_friendly");
    }

    public static JSONObject GetAllianceHostiliyJson()
    {
        return GetData("svr_al_hostility");
    }

    // ---- ranks ----
    public static JSONObject GetPlayerRankJson()
    {
        return GetData("svr_player_rank");
    }

    public static JSONObject GetAllianceRankJson()
    {
        return GetData("svr_al_rank");
    }

    public static JSONObject GetPlayerChampionRank()
    {
        return GetData("svr_player_champion_rank");
    }

    public static JSONObject GetAllianceChampionRank()
    {
        return GetData("svr_al_champion_rank");
    }

    // ---- quests and tasks ----
    public static JSONObject GetTaskJson()
    {
        return GetData("svr_task");
    }

    public static JSONObject GetTopQuestListToClaim()
    {
        return GetField("svr_quest", "top_quest_list_to_claim");
    }

    public static JSONObject GetDailyQuestBrief()
    {
        return GetField("svr_quest", "daily_quest");
    }

    public static JSONObject GetAllianceQuestBrief()
    {
        return GetField("svr_quest", "alliance_quest");
    }

    public static JSONObject GetVipQuestBrief()
    {
        return GetField("svr_quest", "vip_quest");
    }

    public static JSONObject GetBountyJson()
    {
        return GetData("svr_bounty");
    }

    // ---- skills and research ----
    public static JSONObject GetHeroSkillJson()
    {
        return GetData("svr_skill");
    }

    public static int GetHeroSkillPoint(int skill_id)
    {
        // Skill points are keyed by the skill id as text, so skill 1003 is read from the field
        // "1003" of svr_skill.
        return (int)GetLong("svr_skill", skill_id.ToString());
    }

    public static JSONObject GetMonsterSkillJson()
    {
        return GetData("svr_monster_skill");
    }

    public static int GetMonsterSkillPoint(int skill_id)
    {
        return (int)GetLong("svr_monster_skill", skill_id.ToString());
    }

    public static JSONObject GetResearchListJson()
    {
        return GetData("svr_research");
    }

    // ---- bag ----
    public static long GetUserMaterialNum(int material_id)
    {
        JSONObject list = GetField("svr_bag", "material_list");
        // Materials are keyed by the id as text inside material_list. Converting the value and
        // handling a missing key are left to DataUtil.GetLong.
        return DataUtil.GetLong(list, material_id.ToString());
    }

    public static long GetUserCrystalNum(int crystal_id)
    {
        JSONObject list = GetField("svr_bag", "crystal_list");
        return DataUtil.GetLong(list, crystal_id.ToString());
    }

    // ---- other tables ----
    public static JSONObject GetSvrListJson()
    {
        return GetData("svr_list");
    }

    public static JSONObject GetBuffEffectNumJson()
    {
        return GetData("svr_buff");
    }

    public static JSONObject GetDailyLotteryJson()
    {
        return GetData("svr_daily_lottery");
    }

    public static JSONObject GetEventRewardTipsJson()
    {
        return GetData("svr_event_reward_window");
    }

    public static JSONObject GetRewardShowJson()
    {
        return GetData("svr_reward_window");
    }

    public static JSONObject GetTradeInfo()
    {
        return GetData("svr_trade");
    }

    public static JSONObject GetAltarKillBuffJson()
    {
        return GetData("svr_altar_kill_buff");
    }

    public static JSONObject GetAltarKillHistoryJson()
    {
        return GetData("svr_altar_kill_history");
    }

    private static JSONObject GetData(string table_name)
    {
        // Every public accessor reaches the tables through this method. When DataManager has no
        // table by that name, the result is null.
        DataTable table = DataManager.GetTable(table_name);
        return table != null ? table.m_data : null;
    }

    private static JSONObject GetField(string table_name, string field)
    {
        JSONObject json = GetData(table_name);
        return json != null ? json[field] : null;
    }

    private static long GetLong(string table_name, string field)
    {
        // Reads a top-level field of the table. Converting it, and the value for a missing table
        // or field, are left to DataUtil.GetLong.
        return DataUtil.GetLong(GetData(table_name), field);
    }

    private static string GetString(string table_name, string field)
    {
        JSONObject value = GetField(table_name, field);
        // The JSONObject.IsValid check comes before .str is read, so an absent or invalid field
        // gives an empty string instead of null.
        return JSONObject.IsValid(value) ? value.str : string.Empty;
    }

    private static JSONObject GetBaseField(string field)
    {
        JSONObject base_json = GetBaseJson();
        // The city row is looked up again on each call. A refresh of svr_city_list between two
        // reads is therefore seen by the second one.
        return base_json != null ? base_json[field] : null;
    }

    private static long GetBasic(int index)
    {
        return GetArrayValue(GetBaseField("basic"), index);
    }

    private static long GetArrayValue(JSONObject json, int index)
    {
        // A null json, a non-array, a negative index or an index past the end each give 0. For
        // example, a basic array [12345, 3] read at index 2 gives 0.
        if (json == null || json.type != JSONObject.Type.ARRAY || index < 0 || index >= json.Count)
        {
            return 0;
        }
        return json[index].l;
    }

    private static long Sum(JSONObject json)
    {
        long sum = 0;
        // The null check sits in the loop condition, so a missing field sums to 0. Otherwise the
        // long value of every element is added in order.
        for (int i = 0; json != null && i < json.list.Count; i++)
        {
            sum += json[i].l;
        }
        return sum;
    }
}
