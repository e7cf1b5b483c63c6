/*
 * Turns the server's action tables, read through DataManager.GetTable, into ActionDetail structs.
 * Nothing parsed is cached: every query calls ParseTable again, which also overlays any detail
 * stored by UpdateActionDetail when that detail ends later than the table's copy. The public
 * getters then filter the parsed list by type, second class, target or buff, and return a detail
 * with INVALID_ACTION_ID when nothing matches. CheckActionChanged compares statuses with its
 * previous call and broadcasts the differences. The Request methods only build MdNetParam
 * requests. Clear empties both static dictionaries, s_updated and s_last_status.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The actions (build, research, train, march, item buffs...) of svr_action_list (own),
/// svr_p_action_list (others' actions aimed at the player) and svr_al_action_list (alliance).
/// Each entry is {basic:[...], name_info:[...], param, map}: basic [0] id, [1] source uid,
/// [2] source alliance id, [3] source city, [4] target type, [5] target uid, [6] target city,
/// [7] begin, [8] cost, [9] end, [10] type, [11] status, [12] second class, [13] help got,
/// [14] help total, [15] load total, [16] load begin, [21] server id; name_info [0] source name,
/// [1] source city name, [2] source alliance nick, [3] target name, [4] target city name,
/// [5] target alliance nick.
/// </summary>
public class ActionModel
{
    /// <summary>
    /// Values for the source argument of GetActionDetail. Only ALLIANCE changes the search, by
    /// looking at the alliance table first.
    /// </summary>
    public enum ACTION_MODEL_TYPE
    {
        SELF = 0,
        PLAYER = 1,
        ALLIANCE = 2,
    }

    public const int CACHE_SERVER = 0;

    public const int ACTION_TYPE_BUILD = 1;
    public const int ACTION_TYPE_DESTROY = 2;
    public const int ACTION_TYPE_RESEARCH = 3;
    public const int ACTION_TYPE_TRAIN = 4;
    public const int ACTION_TYPE_CURE = 5;
    public const int ACTION_TYPE_FORGE = 7;
    // Item buffs (CastleModel reads type 11 as ActionParamItem).
    public const int ACTION_TYPE_ITEM = 11;
    public const int ACTION_TYPE_MARCH = 13;
    public const int ACTION_TYPE_TROOP_UPGRADE = 14;
    public const int ACTION_TYPE_WALL_TRAIN = 15;
    public const int ACTION_TYPE_WALL_UPGRADE = 16;
    public const int ACTION_TYPE_BUILD_FORTRESS = 18;
    public const int ACTION_TYPE_CLEAR_OBSTACLE = 20;
    public const int ACTION_TYPE_BUILD_ALLIANCE = 24;
    public const int ACTION_TYPE_CAMP = 25;
    public const int ACTION_TYPE_RALLY_REINFORCE = 31;

    /// <summary>
    /// Statuses of 100 and up; CheckActionChanged reports STATUS_FINISHED for an action that has
    /// left the list.
    /// </summary>
    public const int STATUS_FINISHED = 100;
    public const int STATUS_STOPPED = 101;
    public const int STATUS_FAILED = 102;
    public const int STATUS_MERGED = 103;
    public const int STATUS_DELETED = 104;
    public const int STATUS_RUNNING_COMPLETED = 105;
    public const int STATUS_RUNNING_FAILED = 106;
    public const int STATUS_RUNNING_STOPPED = 107;
    public const int STATUS_SELF_DELETE = 108;

    // March statuses: fighting, gathering or camping at the target, won and waiting to come back.
    private const int MARCH_STATUS_FIGHTING = ActionDetail.ACTION_FIGHTING;
    private const int MARCH_STATUS_GATHER = (int)ACTION_STATUS.ACTION_GATHER;
    private const int MARCH_STATUS_WAITING = 8;

    /// <summary>
    /// Indexed by ParseTable callers: 0 is own actions, 1 is actions aimed at the player, 2 is
    /// alliance actions.
    /// </summary>
    private static string[] s_table_names = { "svr_action_list", "svr_p_action_list", "svr_al_action_list" };

    // Actions replaced by the client (rally war details) until the table brings them again.
    private static Dictionary<long, ActionDetail> s_updated = new Dictionary<long, ActionDetail>();
    /// <summary>
    /// Action id to the status seen on the previous CheckActionChanged call; the whole dictionary
    /// is replaced on each call.
    /// </summary>
    private static Dictionary<long, int> s_last_status = new Dictionary<long, int>();

    /// <summary>
    /// Drops the client overlays and the remembered statuses, so the next CheckActionChanged call
    /// starts from an empty baseline and announces nothing.
    /// </summary>
    public static void Clear()
    {
        s_updated.Clear();
        s_last_status.Clear();
    }

    /// <summary>
    /// Reads one table entry by fixed array positions. GetLong and GetString return 0 or an empty
    /// string for a missing index, so a short array still gives a usable detail. Only an entry that
    /// fails JSONObject.IsValid keeps INVALID_ACTION_ID.
    /// </summary>
    public static ActionDetail ParseActionDetail(JSONObject action)
    {
        ActionDetail detail = new ActionDetail();
        detail.m_action_id = ActionDetail.INVALID_ACTION_ID;
        if (!JSONObject.IsValid(action))
        {
            return detail;
        }
        JSONObject basic = action["basic"];
        detail.m_action_id = GetLong(basic, 0);
        detail.m_source_user_id = (int)GetLong(basic, 1);
        detail.m_source_alliance_id = (int)GetLong(basic, 2);
        detail.m_target_user_id = (int)GetLong(basic, 5);
        detail.m_target_city_id = (int)GetLong(basic, 6);
        detail.m_target_crood = CityModel.IdToCoord(detail.m_target_city_id);
        detail.m_time_begin = GetLong(basic, 7);
        detail.m_time_cost = GetLong(basic, 8);
        detail.m_time_end = GetLong(basic, 9);
        detail.m_action_type = (int)GetLong(basic, 10);
        detail.m_action_status = (int)GetLong(basic, 11);
        detail.m_second_class = (int)GetLong(basic, 12);
        detail.m_cur_get_help = (int)GetLong(basic, 13);
        detail.m_total_can_help = (int)GetLong(basic, 14);
        detail.m_load_total_num = GetLong(basic, 15);
        detail.m_svr_id = (int)GetLong(basic, 21);
        // The march type is simply the second class.
        detail.m_march_type = detail.m_second_class;
        // Recall is offered only in the gather and waiting statuses.
        detail.m_can_recall = detail.m_action_status == MARCH_STATUS_GATHER || detail.m_action_status == MARCH_STATUS_WAITING;

        JSONObject name_info = action["name_info"];
        detail.m_source_user_name = GetString(name_info, 0);
        detail.m_source_alliance_nickname = GetString(name_info, 2);
        detail.m_target_user_name = GetString(name_info, 3);
        detail.m_target_base_name = GetString(name_info, 4);
        detail.m_target_alliance_nickname = GetString(name_info, 5);

        detail.m_param = ParseParam(detail.m_action_type, action["param"]);
        return detail;
    }

    /// <summary>
    /// Picks the boxed param struct from the action type, and the getters cast m_param on that
    /// basis. Type 11 (ACTION_TYPE_ITEM) is caught by the switch, so it always yields
    /// ActionParamItem, which is what the casts in GetItemActionByBuffId and
    /// GetItemActionByItemFunc rely on.
    /// </summary>
    private static object ParseParam(int action_type, JSONObject param)
    {
        switch (action_type)
        {
            case ACTION_TYPE_BUILD:
            case ACTION_TYPE_DESTROY:
            case ACTION_TYPE_BUILD_FORTRESS:
            case ACTION_TYPE_CLEAR_OBSTACLE:
                ActionParamBuild build = new ActionParamBuild();
                build.m_place_id = (int)GetLong(param, 0);
                build.m_id = (int)GetLong(param, 1);
                build.m_target_level = (int)GetLong(param, 2);
                return build;
            case ACTION_TYPE_RESEARCH:
                ActionParamResearch research = new ActionParamResearch();
                research.m_id = (int)GetLong(param, 0);
                research.m_target_level = (int)GetLong(param, 1);
                return research;
            case ACTION_TYPE_TRAIN:
            case ACTION_TYPE_CURE:
            case ACTION_TYPE_TROOP_UPGRADE:
            case ACTION_TYPE_WALL_TRAIN:
            case ACTION_TYPE_WALL_UPGRADE:
                ActionParamTroop troop = new ActionParamTroop();
                troop.m_id = (int)GetLong(param, 0);
                troop.m_num = (int)GetLong(param, 1);
                return troop;
            case ACTION_TYPE_ITEM:
                ActionParamItem item = new ActionParamItem();
                item.m_id = (int)GetLong(param, 0);
                item.m_effect_num = (int)GetLong(param, 1);
                item.m_effect_time = GetLong(param, 2);
                item.m_buff_id = (int)GetLong(param, 3);
                return item;
            case ACTION_TYPE_FORGE:
                ActionParamEquip equip = new ActionParamEquip();
                equip.m_svr_id = GetLong(param, 0);
                equip.m_game_id = (int)GetLong(param, 1);
                // The forge param always gets an empty material list; nothing is read into it
                // here.
                equip.m_mat_list = new List<Matter>();
                return equip;
        }
        // After the switch, march types, and any other type whose param is a JSON object, get a
        // march param. A missing param for a march type becomes an empty object, so every field
        // takes its default. Any other case leaves m_param null.
        if (IsMarchType(action_type) || (JSONObject.IsValid(param) && param.type == JSONObject.Type.OBJECT))
        {
            return ParseMarchParam(JSONObject.IsValid(param) ? param : new JSONObject(JSONObject.Type.OBJECT));
        }
        return null;
    }

    /// <summary>
    /// {troop: [id, num, id, num...], knight: [id, level, ...], hero: [name, icon, level],
    /// target_wild_type, visit: [end, total, crystals, title, can receive], attacker, defender}.
    /// </summary>
    private static ActionParamMarch ParseMarchParam(JSONObject param)
    {
        // Missing keys read as 0 through GetLong(JSONObject), so a param without troop, knight or
        // hero data gives an empty march with a total of 0.
        ActionParamMarch march = new ActionParamMarch();
        march.m_target_wild_type = (int)GetLong(param["target_wild_type"]);
        march.m_troop_list = new List<TroopSize>();
        JSONObject troop = param["troop"];
        // The troop array holds id,num pairs, and a trailing unpaired element is skipped. For
        // example, [101, 500, 102, 300] gives two entries and m_total_num 800.
        for (int i = 0; troop != null && i + 1 < troop.Count; i += 2)
        {
            TroopSize size = new TroopSize();
            size.m_id = (int)troop[i].l;
            size.m_num = (int)troop[i + 1].l;
            size.m_name = DocmData.GetTroopName(size.m_id);
            march.m_troop_list.Add(size);
            march.m_total_num += size.m_num;
        }
        JSONObject knight = param["knight"];
        // A knight counts as present only if its first element, the id, is above 0.
        march.m_has_knight = knight != null && knight.Count > 0 && knight[0].l > 0;
        if (march.m_has_knight)
        {
            march.m_knight.m_id = (int)knight[0].l;
            march.m_knight.m_level = (int)GetLong(knight, 1);
            march.m_knight.m_name = DocmData.GetKnightName(march.m_knight.m_id);
        }
        JSONObject hero = param["hero"];
        march.m_has_hero = hero != null && hero.Count > 0 && !string.IsNullOrEmpty(hero[0].str);
        if (march.m_has_hero)
        {
            march.m_hero.m_name = hero[0].str;
            march.m_hero.m_icon_id = (int)GetLong(hero, 1);
            march.m_hero.m_level = (int)GetLong(hero, 2);
            march.m_hero.m_icon_name = DataUtil.GetIconName(ICON_TYPE.AVATAR, march.m_hero.m_icon_id);
        }
        march.m_attacker = ParseRallySide(param["attacker"]);
        march.m_defender = ParseRallySide(param["defender"]);
        JSONObject visit = param["visit"];
        // The visit brief is filled only when all five fields are present; otherwise it keeps its
        // default values.
        if (visit != null && visit.Count >= 5)
        {
            march.m_visit_brief.m_end_time = (int)visit[0].l;
            march.m_visit_brief.m_total_time = (int)visit[1].l;
            march.m_visit_brief.m_reward_crystal_num = (int)visit[2].l;
            march.m_visit_brief.m_title = visit[3].str;
            march.m_visit_brief.m_can_recieve = visit[4].l == 1;
        }
        return march;
    }

    /// <summary>
    /// A rally side {total, reinforce, limit, slot: [[uid, action id, name, status, order]...]}.
    /// </summary>
    private static ActionParamMarch.RallySide ParseRallySide(JSONObject json)
    {
        // The slot list is created before the validity check, so callers always get a non-null,
        // possibly empty, list.
        ActionParamMarch.RallySide side = new ActionParamMarch.RallySide();
        side.m_slot_list = new List<RallyWarSlot>();
        if (!JSONObject.IsValid(json))
        {
            return side;
        }
        side.m_total_troop_num = (int)GetLong(json["total"]);
        side.m_reinforce_troop_num = (int)GetLong(json["reinforce"]);
        side.m_reinforce_troop_limit = (int)GetLong(json["limit"]);
        JSONObject slot_list = json["slot"];
        for (int i = 0; slot_list != null && i < slot_list.Count; i++)
        {
            RallyWarSlot slot = new RallyWarSlot();
            slot.m_uid = GetLong(slot_list[i], 0);
            slot.m_action_id = GetLong(slot_list[i], 1);
            slot.m_uname = GetString(slot_list[i], 2);
            slot.m_status = (int)GetLong(slot_list[i], 3);
            slot.m_display_order = (int)GetLong(slot_list[i], 4);
            side.m_slot_list.Add(slot);
        }
        return side;
    }

    /// <summary>
    /// Actions of the given type; a second class of 0 takes every class.
    /// </summary>
    public static List<ActionDetail> GetActionDetailList(int action_type, int second_class = 0)
    {
        // Reads both the own table and the player-aimed table; alliance actions are not included.
        List<ActionDetail> list = new List<ActionDetail>();
        List<ActionDetail> all = GetAllActionDetail();
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].m_action_type == action_type && (second_class == 0 || all[i].m_second_class == second_class))
            {
                list.Add(all[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// The player's own actions and the ones aimed at the player.
    /// </summary>
    public static List<ActionDetail> GetAllActionDetail()
    {
        List<ActionDetail> list = ParseTable(s_table_names[0]);
        list.AddRange(ParseTable(s_table_names[1]));
        return list;
    }

    /// <summary>
    /// Own actions of the given type, whatever their class.
    /// </summary>
    public static List<ActionDetail> GetFullActionDetailListByCategory(int action_type)
    {
        // Reads only the own table and ignores second class entirely.
        List<ActionDetail> list = ParseTable(s_table_names[0]);
        list.RemoveAll(x => x.m_action_type != action_type);
        return list;
    }

    /// <summary>
    /// Looks in the list the source names (the alliance one, or the player's ones); an unknown id
    /// gives a detail whose id is INVALID_ACTION_ID.
    /// </summary>
    public static ActionDetail GetActionDetail(long action_id, int source)
    {
        // Searches several tables and returns the first match, so the search order decides which
        // copy wins when the same id appears in more than one table.
        List<ActionDetail> list;
        if (source == (int)ACTION_MODEL_TYPE.ALLIANCE)
        {
            list = ParseTable(s_table_names[2]);
            list.AddRange(GetAllActionDetail());
        }
        else
        {
            list = GetAllActionDetail();
            list.AddRange(ParseTable(s_table_names[2]));
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].m_action_id == action_id)
            {
                return list[i];
            }
        }
        ActionDetail detail = new ActionDetail();
        detail.m_action_id = ActionDetail.INVALID_ACTION_ID;
        return detail;
    }

    /// <summary>
    /// Stores a client-side replacement that ParseTable uses only while its m_time_end is later
    /// than the table entry's. It stays in s_updated until Clear. A detail with INVALID_ACTION_ID
    /// is ignored.
    /// </summary>
    public static void UpdateActionDetail(ActionDetail detail)
    {
        if (detail.m_action_id == ActionDetail.INVALID_ACTION_ID)
        {
            return;
        }
        s_updated[detail.m_action_id] = detail;
    }

    /// <summary>
    /// Building, demolishing and obstacle clearing actions: what takes a build queue.
    /// </summary>
    public static List<ActionDetail> GetBuildList()
    {
        // Results come in order: build actions, then demolish, then obstacle clearing.
        List<ActionDetail> list = GetActionDetailList(ACTION_TYPE_BUILD, 0);
        list.AddRange(GetActionDetailList(ACTION_TYPE_DESTROY, 0));
        list.AddRange(GetActionDetailList(ACTION_TYPE_CLEAR_OBSTACLE, 0));
        return list;
    }

    /// <summary>
    /// Only the own table is searched; a second_class of 0 takes every class.
    /// </summary>
    public static List<ActionDetail> GetMarchList(int second_class)
    {
        List<ActionDetail> list = new List<ActionDetail>();
        List<ActionDetail> own = ParseTable(s_table_names[0]);
        for (int i = 0; i < own.Count; i++)
        {
            if (IsMarchType(own[i].m_action_type) && (second_class == 0 || own[i].m_second_class == second_class))
            {
                list.Add(own[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Used by ParseParam to choose a march param and by GetMarchList to filter.
    /// </summary>
    public static bool IsMarchType(int action_type)
    {
        return action_type == ACTION_TYPE_MARCH || action_type == ACTION_TYPE_BUILD_ALLIANCE
            || action_type == ACTION_TYPE_RALLY_REINFORCE || action_type == ActionDetail.ACTION_TYPE_VISIT
            || (action_type == ActionDetail.ACTION_TYPE_SCOUT && action_type != ACTION_TYPE_ITEM);
    }

    /// <summary>
    /// True for the fighting and waiting-to-return statuses.
    /// </summary>
    public static bool IsMarchFakeStatus(int action_status)
    {
        return action_status == MARCH_STATUS_FIGHTING || action_status == MARCH_STATUS_WAITING;
    }

    /// <summary>
    /// The running item action giving this buff, or a detail with INVALID_ACTION_ID.
    /// </summary>
    public static ActionDetail GetItemActionByBuffId(int buff_id)
    {
        // An action counts as running while its end time is after TimerManager.GameTime(). The
        // first running match is returned.
        List<ActionDetail> list = GetActionDetailList(ACTION_TYPE_ITEM, 0);
        for (int i = 0; i < list.Count; i++)
        {
            if (((ActionParamItem)list[i].m_param).m_buff_id == buff_id && list[i].m_time_end > TimerManager.GameTime())
            {
                return list[i];
            }
        }
        ActionDetail detail = new ActionDetail();
        detail.m_action_id = ActionDetail.INVALID_ACTION_ID;
        return detail;
    }

    public static ActionDetail GetItemActionByItemFunc(int item_func)
    {
        List<ActionDetail> list = GetActionDetailList(ACTION_TYPE_ITEM, 0);
        for (int i = 0; i < list.Count; i++)
        {
            // Maps each item action to its Item via ItemModel and compares that item's function
            // type.
            Item item = ItemModel.GetItemById(((ActionParamItem)list[i].m_param).m_id);
            if (item.m_function_type == item_func && list[i].m_time_end > TimerManager.GameTime())
            {
                return list[i];
            }
        }
        ActionDetail detail = new ActionDetail();
        detail.m_action_id = ActionDetail.INVALID_ACTION_ID;
        return detail;
    }

    /// <summary>
    /// The own march going to the target of the idx-th trade of svr_trade.trade_list.
    /// </summary>
    public static ActionDetail GetTradeActionDetail(int idx, int second_class)
    {
        // A missing trade info, a missing trade list or an out-of-range idx all fall through to
        // the invalid detail. Matching is by target uid in the own table only, and the first match
        // wins.
        JSONObject info = UserData.GetTradeInfo();
        JSONObject trade_list = info != null ? info["trade_list"] : null;
        if (trade_list != null && idx >= 0 && idx < trade_list.Count)
        {
            int target_uid = (int)GetLong(trade_list[idx]["trade_target_uid"]);
            List<ActionDetail> list = ParseTable(s_table_names[0]);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].m_target_user_id == target_uid && (second_class == 0 || list[i].m_second_class == second_class))
                {
                    return list[i];
                }
            }
        }
        ActionDetail detail = new ActionDetail();
        detail.m_action_id = ActionDetail.INVALID_ACTION_ID;
        // The failure detail also gets a fresh Coord, unlike the other lookups that fail.
        detail.m_target_crood = new Coord();
        return detail;
    }

    /// <summary>
    /// Resources gathered so far: the load grows evenly from the load start to the end time.
    /// </summary>
    public static long GetCurLoadingRes(ActionDetail action)
    {
        // Linear interpolation between m_time_begin and m_time_end. For example, begin 1000, end
        // 2000, total 600 and now 1500 give 600*500/1000 = 300. Multiplying before dividing keeps
        // the integer result exact up to truncation.
        long now = TimerManager.GameTime();
        long begin = action.m_time_begin;
        // A zero or negative duration, or an action already past its end, returns the full load,
        // which also avoids dividing by zero.
        if (action.m_time_end <= begin || now >= action.m_time_end)
        {
            return action.m_load_total_num;
        }
        if (now <= begin)
        {
            return 0;
        }
        return action.m_load_total_num * (now - begin) / (action.m_time_end - begin);
    }

    /// <summary>
    /// 1: the alliance help button (joined, no help asked yet); 2 (SPEED_UP): the speed-up button.
    /// </summary>
    public static int GetActionButtonType(ActionDetail action)
    {
        // Returns 1 only when the player has joined an alliance and the action has neither a help
        // total nor a source alliance id.
        if (AllianceModel.HasJoin() && action.m_total_can_help == 0 && action.m_source_alliance_id == 0)
        {
            return 1;
        }
        return (int)ACTION_BUTTON_TYPE.SPEED_UP;
    }

    /// <summary>
    /// Remembers the status of each action; an action gone from the list or changed in status
    /// is announced with "data:action_action_changed" {action_id, status}.
    /// </summary>
    public static void CheckActionChanged(List<ActionDetail> detail_list)
    {
        // Only ids present on the previous call are checked, so new actions are never announced
        // and the first call after Clear broadcasts nothing. For example, a previous {7:1, 8:1}
        // and a current {7:5} broadcast 7 with status 5 and 8 with status 100.
        Dictionary<long, int> now = new Dictionary<long, int>();
        for (int i = 0; i < detail_list.Count; i++)
        {
            now[detail_list[i].m_action_id] = detail_list[i].m_action_status;
        }
        foreach (KeyValuePair<long, int> pair in s_last_status)
        {
            int status;
            if (!now.TryGetValue(pair.Key, out status) || status != pair.Value)
            {
                Hashtable param = new Hashtable();
                param.Add("action_id", pair.Key);
                // When the id is gone, status holds 0 from the failed TryGetValue, so
                // STATUS_FINISHED is sent instead.
                param.Add("status", now.ContainsKey(pair.Key) ? status : STATUS_FINISHED);
                MsgManager.Broadcast(MsgHelper.Action("data", "action_action_changed"), param);
            }
        }
        // The dictionary is replaced only after the loop, because changing s_last_status while
        // enumerating it would throw.
        s_last_status = now;
    }

    public static MdNetParam RequestCancel(long action_id)
    {
        // The action id always goes in key0; the gem speed-up also puts the gem cost in key1.
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "action_cancel");
        net_param.AddParam("key0", action_id);
        return net_param;
    }

    public static MdNetParam RequestFreeSpeedUp(long action_id)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "free_speed_up");
        net_param.AddParam("key0", action_id);
        return net_param;
    }

    public static MdNetParam RequestGemSpeedUp(long action_id, int cost_gems)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "gem_speed_up");
        net_param.AddParam("key0", action_id);
        net_param.AddParam("key1", cost_gems);
        return net_param;
    }

    public static MdNetParam RequestReCall(long action_id)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "action_recall");
        net_param.AddParam("key0", action_id);
        return net_param;
    }

    /// <summary>
    /// A missing table, or data that is not a JSON array, gives an empty list rather than null.
    /// </summary>
    private static List<ActionDetail> ParseTable(string name)
    {
        List<ActionDetail> list = new List<ActionDetail>();
        DataTable table = DataManager.GetTable(name);
        JSONObject json = table != null ? table.m_data : null;
        if (json == null || json.type != JSONObject.Type.ARRAY)
        {
            return list;
        }
        for (int i = 0; i < json.Count; i++)
        {
            ActionDetail detail = ParseActionDetail(json[i]);
            ActionDetail updated;
            // The client's copy replaces the parsed one only when it ends later. Once the server's
            // end time reaches or passes it, the table's version is used again.
            if (s_updated.TryGetValue(detail.m_action_id, out updated) && updated.m_time_end > detail.m_time_end)
            {
                detail = updated;
            }
            list.Add(detail);
        }
        return list;
    }

    private static long GetLong(JSONObject json, int index)
    {
        // A null or non-array value, or an index past the end, reads as 0. This is what lets the
        // short basic arrays parse.
        if (json == null || json.type != JSONObject.Type.ARRAY || index >= json.Count)
        {
            return 0;
        }
        return json[index].l;
    }

    private static long GetLong(JSONObject json)
    {
        return JSONObject.IsValid(json) ? json.l : 0;
    }

    private static string GetString(JSONObject json, int index)
    {
        // A missing element or a non-string element gives an empty string, so the name fields are
        // never null.
        if (json == null || json.type != JSONObject.Type.ARRAY || index >= json.Count || json[index].str == null)
        {
            return string.Empty;
        }
        return json[index].str;
    }
}
