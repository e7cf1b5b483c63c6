/*
 * Turns design equipment JSON (GameData and op_game_data) and the player's equipment tables
 * (svr_equip_list, svr_equip from DataManager) into GameEquipment, SvrEquipment, series, suit and
 * forge briefs, and builds MdNetParam requests for equipment actions. Design entries are parsed
 * once per id and cached until ClearEquipDic. Server entries are parsed afresh on every call, and
 * each parse goes through GetGameEquipment for its design part. A plan id picks whose wear is
 * reported: plan 0 reads the server pos, while any other plan reads that plan's key in the entry's
 * "plan" map. Absent JSON arrays and fields generally give empty lists, or 0 where At reads them,
 * rather than errors.
 */
using System.Collections.Generic;

/// <summary>
/// The hero's equipment. Design data: GameData.GetEquipmentListJson() {"&lt;id&gt;": {"b": [table,
/// basic buff, hero slot, level, title, suit id, series id, category (EQUIP_CATEORY),
/// require level, cost gold, base time, display order], "r": requirements, "soul": [effect time,
/// up effect time], "c": [forge chance of quality 0-6], "q": {"&lt;quality&gt;": [[buff id, value,
/// type]...]}} (type = id / 10); op_game_data "equip_series" {"&lt;id&gt;": {a0 display order,
/// a1 [free types], a2 [suit ids], a3 [sub series ids]}} and "equip_suit" {"&lt;id&gt;": {a0 type,
/// a1 [equipment types], a2/a3/a4/a5 the 3, 5, 7 pieces and special buffs [[buff id, value,
/// research needed, display type]...]}}. Server data: svr_equip_list, an array of {e_id, id,
/// pos (-1 = in the bag, else the hero slot 0-6), end_time, status, crystal [ids], buff
/// {k: [id, value, type]}, mistery_buff, plan {"&lt;plan id&gt;": slot}}, and svr_equip {unlock_pos
/// [hero slots open], unlock_special [slots whose special crystal socket is open], grid (bag cells
/// open), grid_gem}.
/// </summary>
public class EquipmentModel
{
    /// <summary>
    /// Parsed design entries by equipment id, filled on demand by GetGameEquipment; an id with no
    /// design JSON is never stored here, so it is rebuilt on each lookup.
    /// </summary>
    private static Dictionary<int, GameEquipment> s_equip_dic = new Dictionary<int, GameEquipment>();

    public static void Init()
    {
        ClearEquipDic();
    }

    /// <summary>
    /// Drops the parsed design data (costs change with the buffs).
    /// </summary>
    public static void ClearEquipDic()
    {
        // An entry's requirements and m_is_meeted are fixed when it is cached, so clearing makes
        // the next lookup of each id read the design JSON and recompute them.
        s_equip_dic.Clear();
    }

    /// <summary>
    /// Returns the cached entry or builds one. The type is id / 10 with integer division (id 1234
    /// gives type 123), and the name and icon are always set. An id missing from the design list
    /// comes back with only those basics and is not cached.
    /// </summary>
    public static GameEquipment GetGameEquipment(int id)
    {
        GameEquipment ge;
        if (s_equip_dic.TryGetValue(id, out ge))
        {
            return ge;
        }
        ge = new GameEquipment();
        ge.m_id = id;
        ge.m_type = id / 10;
        ge.m_require_list = new List<Requirement>();
        ge.m_baisc.m_name = DocmData.GetEquipmentName(id);
        ge.m_baisc.m_desc = string.Empty;
        ge.m_baisc.m_icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT, ge.m_type);
        JSONObject list = GameData.GetEquipmentListJson();
        // The list may itself be invalid, in which case json is null and the same basics-only path
        // is taken.
        JSONObject json = JSONObject.IsValid(list) ? list[id.ToString()] : null;
        if (!JSONObject.IsValid(json))
        {
            return ge;
        }
        // Only indexes 2, 3 and 5 to 11 of "b" are read. At gives 0 for a missing "b" or an index
        // past its end, so a short array leaves later fields at 0.
        JSONObject b = json["b"];
        ge.m_pos = (int)At(b, 2);
        ge.m_level = (int)At(b, 3);
        ge.m_suit_id = (int)At(b, 5);
        ge.m_series_id = (int)At(b, 6);
        ge.m_category = (int)At(b, 7);
        ge.m_require_level = (int)At(b, 8);
        ge.m_cost_gold = (int)At(b, 9);
        ge.m_base_time = At(b, 10);
        ge.m_display_order = (int)At(b, 11);
        // The quality icon is chosen by m_level.
        ge.m_baisc.m_quality_icon = DataUtil.GetIconName(ICON_TYPE.QUALITY_ITEM, ge.m_level);
        JSONObject require = json["r"];
        // A missing "r" leaves the list empty, and TrueForAll on an empty list is true, so such
        // equipment counts as meeting its requirements.
        for (int i = 0; require != null && i < require.Count; i++)
        {
            ge.m_require_list.Add(DataUtil.ParseRequire(require[i]));
        }
        ge.m_is_meeted = ge.m_require_list.TrueForAll(x => x.m_meeted);
        // Soul equipment gets its two times from "soul" (0 when absent) plus empty buff and
        // requirement lists; every other category gets a NormalEquip with an empty buff list.
        if (ge.m_category == (int)EQUIP_CATEORY.SOUL)
        {
            SoulEquip soul = new SoulEquip();
            soul.m_effect_time = At(json["soul"], 0);
            soul.m_up_effect_time = At(json["soul"], 1);
            soul.m_buff_list = new List<EquipBuffBrief>();
            soul.m_mystery_require_list = new List<Requirement>();
            ge.m_param = soul;
        }
        else
        {
            NormalEquip normal = new NormalEquip();
            normal.m_normal_buff_list = new List<EquipBuffBrief>();
            ge.m_param = normal;
        }
        s_equip_dic[id] = ge;
        return ge;
    }

    /// <summary>
    /// Reads op_game_data "equip_series"; an unknown id still returns a brief with id, name and
    /// icon, and IntList turns each missing array into an empty list.
    /// </summary>
    public static SeriesBrief GetSeriesBrief(int series_id)
    {
        JSONObject json = GetGameData("equip_series", series_id);
        SeriesBrief brief = new SeriesBrief();
        brief.m_id = series_id;
        brief.m_name = DocmData.GetSubSeriesName(series_id);
        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT, series_id);
        brief.m_display_order = (int)DataUtil.GetLong(json, "a0");
        brief.m_free_type_list = IntList(json, "a1");
        brief.m_suit_id_list = IntList(json, "a2");
        brief.m_sub_series_list = IntList(json, "a3");
        return brief;
    }

    /// <summary>
    /// The series that hold equipment of this category, by display order.
    /// </summary>
    public static List<SeriesBrief> GetSeriesBriefList(int category)
    {
        List<SeriesBrief> list = new List<SeriesBrief>();
        List<int> ids = new List<int>();
        // The loop walks equipment already sorted by display order; ids keeps a single brief per
        // series even when many pieces share it.
        foreach (GameEquipment ge in GetGameEquipmentList())
        {
            if (ge.m_category == category && !ids.Contains(ge.m_series_id))
            {
                ids.Add(ge.m_series_id);
                list.Add(GetSeriesBrief(ge.m_series_id));
            }
        }
        // The final order is by the series' own a0 display order. List.Sort is not stable, so
        // series with equal order may come back in any order.
        list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        return list;
    }

    /// <summary>
    /// A sub series of a series is one of its suits, named and drawn as the suit.
    /// </summary>
    public static SubSeriesBrief GetSubSeriesBrief(int series_id, int sub_series_id)
    {
        SubSeriesBrief brief = new SubSeriesBrief();
        brief.m_id = sub_series_id;
        brief.m_series_id = series_id;
        brief.m_name = DocmData.GetSubSeriesName(sub_series_id);
        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT, sub_series_id);
        // The free types are the equipment type list of the suit whose id equals the sub series
        // id.
        brief.m_free_type_list = GetSuitSeriesBrief(sub_series_id).m_equip_type_list;
        return brief;
    }

    /// <summary>
    /// What the forge offers of a series and category for a hero slot (0: every slot), by display
    /// order: costs, the materials asked, the chance and buffs of each quality (0-6).
    /// </summary>
    public static List<EquipmentBrief1> GetEquipBriefList(int series_id, int category, int pos)
    {
        List<EquipmentBrief1> list = new List<EquipmentBrief1>();
        JSONObject json_list = GameData.GetEquipmentListJson();
        foreach (GameEquipment ge in GetGameEquipmentList())
        {
            // pos 0 turns the slot filter off; otherwise the design slot must equal pos.
            if (ge.m_series_id != series_id || ge.m_category != category || (pos != 0 && ge.m_pos != pos))
            {
                continue;
            }
            // ge ids come from this same list's keys, so json is the entry ge was parsed from.
            JSONObject json = json_list[ge.m_id.ToString()];
            EquipmentBrief1 eb = new EquipmentBrief1();
            eb.m_ge = ge;
            eb.m_equip_cost = new EquipCost();
            eb.m_equip_cost.m_cost_gold = ge.m_cost_gold;
            // Base time is truncated to int, and the gem cost is derived from that truncated time.
            eb.m_equip_cost.m_cost_time = (int)ge.m_base_time;
            eb.m_equip_cost.m_cost_gem = DataUtil.TimeToGem(eb.m_equip_cost.m_cost_time);
            eb.m_mat_list = new List<Matter>();
            eb.m_mystery_mat_list = new List<Matter>();
            // Only requirements of type ForgeRequireType.Material become materials;
            // m_mystery_mat_list stays empty.
            foreach (Requirement req in ge.m_require_list)
            {
                if (req.m_type == (int)ForgeRequireType.Material)
                {
                    eb.m_mat_list.Add(MatterModel.GetMatterById((int)MATTER_TYPE.MATERIAL, req.m_id));
                }
            }
            eb.m_forge_chance_list = new List<float>();
            eb.m_buff_dic = new Dictionary<int, List<EquipBuffBrief>>();
            // Each quality from 0 to 6 gets a chance from "c" (0 when "c" is missing or shorter)
            // and a buff list from "q" keyed by the quality as text. Only a strictly greater
            // chance moves m_max_chance_index, so on a tie the lower quality is kept: starting at
            // 0, chances 0.2, 0.5 and 0.5 end at 1.
            for (int q = 0; q <= 6; q++)
            {
                JSONObject chance = json["c"];
                eb.m_forge_chance_list.Add(chance != null && q < chance.Count ? (float)chance[q].n : 0f);
                eb.m_buff_dic[q] = ParseBuffs(json["q"] != null ? json["q"][q.ToString()] : null);
                if (eb.m_forge_chance_list[q] > eb.m_forge_chance_list[eb.m_max_chance_index])
                {
                    eb.m_max_chance_index = q;
                }
            }
            list.Add(eb);
        }
        return list;
    }

    /// <summary>
    /// Every design key that parses as an int, turned into a GameEquipment and sorted by display
    /// order; other keys are skipped. Calling it caches the whole design list in s_equip_dic.
    /// </summary>
    private static List<GameEquipment> GetGameEquipmentList()
    {
        List<GameEquipment> list = new List<GameEquipment>();
        JSONObject json = GameData.GetEquipmentListJson();
        for (int i = 0; JSONObject.IsValid(json) && i < json.keys.Count; i++)
        {
            int id;
            if (int.TryParse(json.keys[i], out id))
            {
                list.Add(GetGameEquipment(id));
            }
        }
        list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        return list;
    }

    /// <summary>
    /// An unknown suit gives id -1.
    /// </summary>
    public static SuitSeriesBrief GetSuitSeriesBrief(int suit_id)
    {
        // A suit missing from "equip_suit" still gets empty type and buff lists, since IntList and
        // ParseSuitBuff accept a null json.
        JSONObject json = GetGameData("equip_suit", suit_id);
        SuitSeriesBrief brief = new SuitSeriesBrief();
        brief.m_id = json != null ? suit_id : -1;
        brief.m_type = (int)DataUtil.GetLong(json, "a0");
        brief.m_equip_type_list = IntList(json, "a1");
        brief.m_buff3 = ParseSuitBuff(json, "a2");
        brief.m_buff5 = ParseSuitBuff(json, "a3");
        brief.m_buff7 = ParseSuitBuff(json, "a4");
        brief.m_special_buff = ParseSuitBuff(json, "a5");
        return brief;
    }

    /// <summary>
    /// The equipment of this id, or one with id -1.
    /// </summary>
    public static SvrEquipment GetSvrEquipment(long svr_equip_id)
    {
        return GetSvrPlanEquipment(svr_equip_id, 0);
    }

    /// <summary>
    /// As GetSvrEquipment, m_is_plan_equip and m_plan_pos telling whether and where the plan
    /// wears it (plan 0: the hero).
    /// </summary>
    public static SvrEquipment GetSvrPlanEquipment(long svr_equip_id, int plan_id)
    {
        // Parses the whole server list on each call and scans it for the id. The fallback has pos
        // -1 and empty lists, so its lists are never null.
        List<SvrEquipment> list = GetAllEquipment(plan_id);
        int index = list.FindIndex(x => x.m_svr_equip_id == svr_equip_id);
        if (index >= 0)
        {
            return list[index];
        }
        SvrEquipment equip = new SvrEquipment();
        equip.m_svr_equip_id = -1;
        equip.m_pos = -1;
        equip.m_crystal_list = new List<Matter>();
        equip.m_buff_list = new List<EquipBuffBrief>();
        equip.m_mystery_buff_list = new List<EquipBuffBrief>();
        return equip;
    }

    /// <summary>
    /// Exists and has not run out.
    /// </summary>
    public static bool CheckSvrEquipValid(long svr_equip_id)
    {
        SvrEquipment equip = GetSvrEquipment(svr_equip_id);
        // An end time of 0 means the piece never runs out; otherwise the end time must still lie
        // after the current game time.
        return equip.m_svr_equip_id != -1 && (equip.m_end_time == 0 || equip.m_end_time > TimerManager.GameTime());
    }

    /// <summary>
    /// Equipment for this hero slot (1-7), worn first, then by level.
    /// </summary>
    public static List<SvrEquipment> GetEquipPackageList(int pos)
    {
        return GetPlanEquipPackageList(pos, 0);
    }

    public static List<SvrEquipment> GetPlanEquipPackageList(int pos, int plan_id)
    {
        // Keeps pieces whose design slot equals pos, then puts worn pieces first and, within each
        // group, higher level first: unworn levels 3 and 5 with a worn level 1 come out 1, 5, 3.
        List<SvrEquipment> list = GetAllEquipment(plan_id);
        list.RemoveAll(x => x.m_ge.m_pos != pos);
        list.Sort((x, y) => x.m_is_plan_equip != y.m_is_plan_equip ? (x.m_is_plan_equip ? -1 : 1) : y.m_ge.m_level.CompareTo(x.m_ge.m_level));
        return list;
    }

    /// <summary>
    /// Some equipment of this slot the plan does not wear.
    /// </summary>
    public static bool HasMorePlanEquipByType(int pos, int plan_id)
    {
        return GetPlanEquipPackageList(pos, plan_id).Exists(x => !x.m_is_plan_equip);
    }

    public static int GetUserEquipCount()
    {
        // Counts every server entry, worn or in the bag.
        return GetEquipJson().Count;
    }

    /// <summary>
    /// Pieces owned by equipment type.
    /// </summary>
    public static Dictionary<int, int> GetUserOwnEquipTypeList()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        List<JSONObject> list = GetEquipJson();
        for (int i = 0; i < list.Count; i++)
        {
            // The type is the design id / 10, as in GetGameEquipment. TryGetValue leaves num at 0
            // for a new type, so the first piece stores 1.
            int type = (int)DataUtil.GetLong(list[i], "id") / 10;
            int num;
            dic.TryGetValue(type, out num);
            dic[type] = num + 1;
        }
        return dic;
    }

    /// <summary>
    /// Some equipment is being smelted (status UPGRADING).
    /// </summary>
    public static bool HasSmeltingEquip()
    {
        return GetEquipJson().Exists(x => DataUtil.GetLong(x, "status") == (int)EQUIPMENT_STATUS.UPGRADING);
    }

    /// <summary>
    /// When the next timed equipment runs out, or long.MaxValue.
    /// </summary>
    public static long GetNearestUpdateTime()
    {
        // Only end times after now count, so entries with end_time 0 or already past are skipped;
        // if none remain, long.MaxValue is returned.
        long nearest = long.MaxValue;
        long now = TimerManager.GameTime();
        List<JSONObject> list = GetEquipJson();
        for (int i = 0; i < list.Count; i++)
        {
            long end = DataUtil.GetLong(list[i], "end_time");
            if (end > now && end < nearest)
            {
                nearest = end;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Hero slot (0-based) open; every slot is open while svr_equip says nothing.
    /// </summary>
    public static bool IsEquipPosUnlock(int pos)
    {
        JSONObject unlock = GetEquipInfo("unlock_pos");
        return unlock == null || ContainsInt(unlock, pos);
    }

    public static bool IsUnlockSpecialSlotByPos(int pos)
    {
        // Unlike IsEquipPosUnlock, a missing unlock_special means no slot is open, since
        // ContainsInt on null is false.
        return ContainsInt(GetEquipInfo("unlock_special"), pos);
    }

    public static int GetEquipGridLimit()
    {
        JSONObject grid = GetEquipInfo("grid");
        // A missing grid value gives 0 open cells.
        return grid != null ? (int)grid.l : 0;
    }

    public static int GetUnlockGridCostGem()
    {
        JSONObject gem = GetEquipInfo("grid_gem");
        return gem != null ? (int)gem.l : 0;
    }

    /// <summary>
    /// The buffs of this category (1 economy, 0 military) that wearing the equipment changes,
    /// against what the plan wears in the slot: key 0 unchanged, 1 gained, 2 lost.
    /// </summary>
    public static Dictionary<int, List<EquipBuffBrief>> CompareEquipBuffChange(int category, SvrEquipment equip, int pos, int plan_id)
    {
        // worn collects the buffs of the piece the plan already wears in this slot, unless that
        // piece is the one being compared; chosen collects the buffs of the compared piece. Each
        // chosen buff's m_min_num becomes new minus old: worn attack 10 and new attack 15 give +5
        // under key 1. Worn buffs the new piece lacks go under key 2 negated: worn defense 8 alone
        // gives -8. Only m_min_num is changed; m_max_num keeps the piece's own sum.
        Dictionary<int, List<EquipBuffBrief>> dic = new Dictionary<int, List<EquipBuffBrief>>();
        dic[0] = new List<EquipBuffBrief>();
        dic[1] = new List<EquipBuffBrief>();
        dic[2] = new List<EquipBuffBrief>();
        Dictionary<int, EquipBuffBrief> worn = new Dictionary<int, EquipBuffBrief>();
        List<SvrEquipment> list = GetPlanEquipPackageList(pos, plan_id);
        int worn_index = list.FindIndex(x => x.m_is_plan_equip);
        if (worn_index >= 0 && list[worn_index].m_svr_equip_id != equip.m_svr_equip_id)
        {
            AddBuffs(worn, list[worn_index], category);
        }
        Dictionary<int, EquipBuffBrief> chosen = new Dictionary<int, EquipBuffBrief>();
        AddBuffs(chosen, equip, category);
        foreach (KeyValuePair<int, EquipBuffBrief> pair in chosen)
        {
            EquipBuffBrief buff = pair.Value;
            EquipBuffBrief old;
            if (worn.TryGetValue(pair.Key, out old))
            {
                buff.m_min_num -= old.m_min_num;
                worn.Remove(pair.Key);
            }
            dic[buff.m_min_num > 0 ? 1 : (buff.m_min_num < 0 ? 2 : 0)].Add(buff);
        }
        foreach (EquipBuffBrief old in worn.Values)
        {
            EquipBuffBrief buff = old;
            buff.m_min_num = -old.m_min_num;
            dic[2].Add(buff);
        }
        return dic;
    }

    /// <summary>
    /// Merges normal and mystery buffs, keeping those whose buff info category matches; the info is
    /// asked for with value 0 to read the category. Repeated ids are summed, so two +5 entries of
    /// one id give 10 in both min and max.
    /// </summary>
    private static void AddBuffs(Dictionary<int, EquipBuffBrief> dic, SvrEquipment equip, int category)
    {
        List<EquipBuffBrief> all = new List<EquipBuffBrief>(equip.m_buff_list);
        all.AddRange(equip.m_mystery_buff_list);
        for (int i = 0; i < all.Count; i++)
        {
            if (BuffInfoModel.GetBuffRewardInfo(all[i].m_id, 0).m_category != category)
            {
                continue;
            }
            EquipBuffBrief buff;
            if (dic.TryGetValue(all[i].m_id, out buff))
            {
                buff.m_min_num += all[i].m_min_num;
                buff.m_max_num += all[i].m_max_num;
            }
            else
            {
                buff = all[i];
            }
            dic[all[i].m_id] = buff;
        }
    }

    /// <summary>
    /// These builders only fill an MdNetParam for Const.s_server_url and send nothing. key0 is
    /// always the server equipment id.
    /// </summary>
    public static MdNetParam RequestPutOnEquip(long svr_equip_id, int pos)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "equip_put_on");
        net_param.AddParam("key0", svr_equip_id);
        net_param.AddParam("key1", pos);
        return net_param;
    }

    public static MdNetParam RequestPutOffEquip(long svr_equip_id, int pos)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "equip_put_off");
        net_param.AddParam("key0", svr_equip_id);
        net_param.AddParam("key1", pos);
        return net_param;
    }

    public static MdNetParam RequestInsertCyrstal(long svr_equip_id, int crystal_id, int slot)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "equip_crystal_insert");
        net_param.AddParam("key0", svr_equip_id);
        net_param.AddParam("key1", crystal_id);
        net_param.AddParam("key2", slot);
        return net_param;
    }

    /// <summary>
    /// With an owned removal item (item id), bought at a price (gems), or free (both 0).
    /// </summary>
    public static MdNetParam RequestRemoveCyrstal(long svr_equip_id, int slot, int price, int item_id)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "equip_crystal_remove");
        net_param.AddParam("key0", svr_equip_id);
        net_param.AddParam("key1", slot);
        net_param.AddParam("key2", price);
        net_param.AddParam("key3", item_id);
        return net_param;
    }

    public static MdNetParam RequestComposeMatter(int matter_type, int matter_id, bool compose_all)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "matter_compose");
        net_param.AddParam("key0", matter_type);
        net_param.AddParam("key1", matter_id);
        // compose_all is sent as 1 or 0.
        net_param.AddParam("key2", compose_all ? 1 : 0);
        return net_param;
    }

    /// <summary>
    /// Each call parses every server entry afresh, so results reflect the current table.
    /// </summary>
    private static List<SvrEquipment> GetAllEquipment(int plan_id)
    {
        List<SvrEquipment> list = new List<SvrEquipment>();
        List<JSONObject> json_list = GetEquipJson();
        for (int i = 0; i < json_list.Count; i++)
        {
            list.Add(ParseSvrEquipment(json_list[i], plan_id));
        }
        return list;
    }

    private static SvrEquipment ParseSvrEquipment(JSONObject json, int plan_id)
    {
        SvrEquipment equip = new SvrEquipment();
        equip.m_svr_equip_id = DataUtil.GetLong(json, "e_id");
        equip.m_id = (int)DataUtil.GetLong(json, "id");
        // A missing pos means the piece is in the bag (-1), and only bagged pieces are marked
        // m_can_reslove.
        equip.m_pos = json.HasField("pos") ? (int)DataUtil.GetLong(json, "pos") : -1;
        equip.m_end_time = DataUtil.GetLong(json, "end_time");
        equip.m_status = (int)DataUtil.GetLong(json, "status");
        equip.m_ge = GetGameEquipment(equip.m_id);
        equip.m_baisc = equip.m_ge.m_baisc;
        equip.m_can_reslove = equip.m_pos == -1;
        equip.m_crystal_list = new List<Matter>();
        JSONObject crystal = json["crystal"];
        for (int i = 0; crystal != null && i < crystal.Count; i++)
        {
            // Crystal entries from index 3 on are read as red crystals and earlier ones as normal
            // crystals: four ids give three CRYSTAL and one CRYSTAL_RED.
            int kind = i >= 3 ? (int)MatterKind.CRYSTAL_RED : (int)MatterKind.CRYSTAL;
            equip.m_crystal_list.Add(MatterModel.GetMatterById(kind, (int)crystal[i].l));
        }
        equip.m_buff_list = ParseBuffs(json["buff"]);
        equip.m_mystery_buff_list = ParseBuffs(json["mistery_buff"]);
        // Plan 0 takes wear from pos. Other plans look up the plan id as a key in "plan", whose
        // value is the slot; a missing key means the plan does not wear the piece, and its slot is
        // -1.
        if (plan_id == 0)
        {
            equip.m_is_plan_equip = equip.m_pos != -1;
            equip.m_plan_pos = equip.m_pos;
        }
        else
        {
            JSONObject plan = json["plan"];
            JSONObject plan_pos = plan != null ? plan[plan_id.ToString()] : null;
            equip.m_is_plan_equip = JSONObject.IsValid(plan_pos);
            equip.m_plan_pos = equip.m_is_plan_equip ? (int)plan_pos.l : -1;
        }
        return equip;
    }

    /// <summary>
    /// Each entry is [id, value, type], and missing parts read as 0 through At. Min and max start
    /// equal, and each buff's name is looked up by id.
    /// </summary>
    private static List<EquipBuffBrief> ParseBuffs(JSONObject json)
    {
        List<EquipBuffBrief> list = new List<EquipBuffBrief>();
        for (int i = 0; json != null && i < json.Count; i++)
        {
            EquipBuffBrief ebb = new EquipBuffBrief();
            ebb.m_id = (int)At(json[i], 0);
            ebb.m_min_num = (int)At(json[i], 1);
            ebb.m_max_num = ebb.m_min_num;
            ebb.m_type = (int)At(json[i], 2);
            ebb.m_name = BuffInfoModel.GetBuffName(ebb.m_id);
            list.Add(ebb);
        }
        return list;
    }

    /// <summary>
    /// Each suit buff is [buff id, value, research needed, display type]. The optional fourth item
    /// overrides the type and recomputes the display value from it. bonus_buff_list keeps the buff
    /// ids in the same order.
    /// </summary>
    private static SuitBuffRewardList ParseSuitBuff(JSONObject json, string field)
    {
        SuitBuffRewardList list = new SuitBuffRewardList();
        list.buff_list = new List<SuitBuffReward>();
        list.bonus_buff_list = new List<int>();
        JSONObject buffs = json != null ? json[field] : null;
        for (int i = 0; buffs != null && i < buffs.Count; i++)
        {
            SuitBuffReward reward = new SuitBuffReward();
            reward.m_reward = BuffInfoModel.GetBuffRewardInfo((int)At(buffs[i], 0), (int)At(buffs[i], 1));
            reward.m_relay_research = (int)At(buffs[i], 2);
            if (buffs[i].Count > 3)
            {
                reward.m_reward.m_type = (int)At(buffs[i], 3);
                reward.m_reward.m_display_val = DataUtil.GetBuffRewardRealVal(reward.m_reward.m_type, reward.m_reward.m_val);
            }
            list.buff_list.Add(reward);
            list.bonus_buff_list.Add(reward.m_reward.m_id);
        }
        return list;
    }

    private static List<JSONObject> GetEquipJson()
    {
        DataTable table = DataManager.GetTable("svr_equip_list");
        JSONObject json = table != null ? table.m_data : null;
        // Only an array table counts; anything else reads as owning no equipment.
        return json != null && json.type == JSONObject.Type.ARRAY ? json.list : new List<JSONObject>();
    }

    private static JSONObject GetEquipInfo(string field)
    {
        DataTable table = DataManager.GetTable("svr_equip");
        // Invalid values become null, so callers need only test for null.
        JSONObject value = table != null && table.m_data != null ? table.m_data[field] : null;
        return JSONObject.IsValid(value) ? value : null;
    }

    private static JSONObject GetGameData(string section, int id)
    {
        DataTable table = DataManager.GetTable("op_game_data");
        JSONObject json = table != null && table.m_data != null ? table.m_data[section] : null;
        json = JSONObject.IsValid(json) ? json[id.ToString()] : null;
        // Both the section and the id entry must be valid, or null is returned.
        return JSONObject.IsValid(json) ? json : null;
    }

    /// <summary>
    /// Compares each element's long value with value; a null json gives false.
    /// </summary>
    private static bool ContainsInt(JSONObject json, int value)
    {
        for (int i = 0; json != null && i < json.Count; i++)
        {
            if (json[i].l == value)
            {
                return true;
            }
        }
        return false;
    }

    private static List<int> IntList(JSONObject json, string field)
    {
        List<int> list = new List<int>();
        JSONObject array = json != null ? json[field] : null;
        for (int i = 0; array != null && i < array.Count; i++)
        {
            list.Add((int)array[i].l);
        }
        return list;
    }

    /// <summary>
    /// Reads element index as a long, or 0 when json is null, not an array, or too short.
    /// </summary>
    private static long At(JSONObject json, int index)
    {
        return json != null && json.type == JSONObject.Type.ARRAY && index < json.Count ? json[index].l : 0;
    }
}
