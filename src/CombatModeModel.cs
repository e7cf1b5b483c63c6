/*
 * Reads the hero's combat plans from the svr_hero_plan table and turns them into view models: plan
 * summaries, per-plan skill briefs and details, and equipment suit buffs. Plan lookups go through
 * GetPlan, which maps plan id n to list[n - 1] and gives null for plan 0 or an unknown id. The
 * DataUtil readers then return 0, so such a plan reads as having no points. The Request methods
 * only build server parameters for changing plans, resetting skills and changing equipment; they
 * send nothing.
 */
using System.Collections.Generic;

/// <summary>
/// The hero's combat plans (plan 0 is the hero as he stands, plans 1..n are kept ones).
/// svr_hero_plan: {cur: plan id, list: [{name, equip {"&lt;slot 1-7&gt;": equipment as in
/// svr_player.equip}, skill {"&lt;skill id&gt;": points}, monster_skill {...}, remain_point,
/// remain_monster_point}]}; plan n is list[n - 1].
/// </summary>
public class CombatModeModel
{
    public static HeroPlanDetail GetHeroPlanDetail()
    {
        HeroPlanDetail detail = new HeroPlanDetail();
        detail.m_plan_brief_list = new List<HeroPlanBrief>();
        JSONObject json = GetPlanJson();
        // Without the table the current plan id is 0.
        detail.m_cur_plan_id = json != null ? (int)DataUtil.GetLong(json, "cur") : 0;
        JSONObject list = json != null ? json["list"] : null;
        for (int i = 0; list != null && i < list.Count; i++)
        {
            HeroPlanBrief brief = new HeroPlanBrief();
            // A missing name becomes empty text and a missing equip becomes an empty object, so
            // ParseHeroEquipList always gets an object.
            brief.m_plan_name = list[i]["name"] != null ? list[i]["name"].str : string.Empty;
            JSONObject equip = list[i]["equip"];
            brief.m_equip_list = HeroModel.ParseHeroEquipList(equip != null ? equip : new JSONObject(JSONObject.Type.OBJECT));
            detail.m_plan_brief_list.Add(brief);
            // Plan ids are 1-based, so the brief at index i is plan i + 1; with cur 0 no current
            // name is set.
            if (i + 1 == detail.m_cur_plan_id)
            {
                detail.m_cur_plan_name = brief.m_plan_name;
            }
        }
        return detail;
    }

    public static List<HeroSkillBrief> GetHeroSkillBriefListByPlanId(int plan_id)
    {
        // Both skill lists follow the show layout, so their order is the display order.
        return GetPlanSkillBriefList(plan_id, (int)SkillType.HERO, GameData.GetShowSkillJson());
    }

    public static List<HeroSkillBrief> GetMonsterSkillBriefListByPlanId(int plan_id)
    {
        return GetPlanSkillBriefList(plan_id, (int)SKILL_TYPE.MONSTER, GameData.GetShowMonsterSkillJson());
    }

    public static HeroSkillDetail GetPlanHeroSkillDetail(int plan_id, int show_pos)
    {
        return GetPlanSkillDetail(plan_id, show_pos, (int)SkillType.HERO);
    }

    public static HeroSkillDetail GetPlanMonsterSkillDetail(int plan_id, int show_pos)
    {
        return GetPlanSkillDetail(plan_id, show_pos, (int)SKILL_TYPE.MONSTER);
    }

    /// <summary>
    /// The skill as HeroSkillModel gives it, with the plan's points; remain_point -1 takes the
    /// plan's remaining points.
    /// </summary>
    public static HeroSkillBrief GetPlanSkillBrief(int plan_id, int id, int show_id, int type, int remain_point)
    {
        JSONObject plan = GetPlan(plan_id);
        bool is_hero = type == (int)SkillType.HERO;
        // -1 means the remaining points are read from the plan: remain_point for hero skills,
        // remain_monster_point for monster skills.
        if (remain_point == -1)
        {
            remain_point = (int)DataUtil.GetLong(plan, is_hero ? "remain_point" : "remain_monster_point");
        }
        HeroSkillBrief brief = HeroSkillModel.GetSkillBrief(id, show_id, type, remain_point);
        JSONObject points = plan != null ? plan[is_hero ? "skill" : "monster_skill"] : null;
        // Points come from the plan's skill or monster_skill object, keyed by skill id; a missing
        // plan or key gives 0.
        brief.m_cur_point = (int)DataUtil.GetLong(points, id.ToString());
        // The next point is capped at the top point, so a maxed skill has next equal to cur.
        brief.m_next_point = brief.m_cur_point < brief.m_top_point ? brief.m_cur_point + 1 : brief.m_cur_point;
        JSONObject game = is_hero ? GameData.GetSkillJson(id) : GameData.GetMonsterSkillJson(id);
        // Status is 2 when maxed. Otherwise it is 0 if the requirement entry at index cur_point is
        // met, and 1 if that entry is unmet or the design entry is missing. An index past the
        // entries counts as met.
        if (brief.m_cur_point >= brief.m_top_point)
        {
            brief.m_status = 2;
        }
        else
        {
            brief.m_status = game != null && DataUtil.IsRequireMeeted(game["r"], brief.m_cur_point, 0) ? 0 : 1;
        }
        // Both buff values come from HeroSkillModel; for a maxed skill they are equal.
        brief.m_cur_point_buff_value = HeroSkillModel.GetHeroBuffValue(id, brief.m_cur_point, type);
        brief.m_next_point_buff_value = HeroSkillModel.GetHeroBuffValue(id, brief.m_next_point, type);
        return brief;
    }

    /// <summary>
    /// Adds the 3, 5 and 7 pieces buffs of the suits the equipment completes; a buff that needs a
    /// research counts once that research is done.
    /// </summary>
    public static void GetEquipSuitBuffList(List<HeroEquip> equip_list, ref Dictionary<int, int> buff_dic)
    {
        List<int> type_list = new List<int>();
        for (int i = 0; i < equip_list.Count; i++)
        {
            // Slots whose svr equip id is -1 are treated as empty and not counted.
            if (equip_list[i].m_svr_equip.m_svr_equip_id != -1)
            {
                // The suit type is the equipment id divided by 10, so ids 1231 and 1237 both count
                // as type 123.
                type_list.Add(equip_list[i].m_svr_equip.m_id / 10);
            }
        }
        DataTable table = DataManager.GetTable("op_game_data");
        JSONObject suits = table != null && table.m_data != null ? table.m_data["equip_suit"] : null;
        for (int i = 0; JSONObject.IsValid(suits) && i < suits.keys.Count; i++)
        {
            int suit_id;
            if (!int.TryParse(suits.keys[i], out suit_id))
            {
                continue;
            }
            SuitSeriesBrief suit = EquipmentModel.GetSuitSeriesBrief(suit_id);
            // Counts worn pieces whose type is in the suit; two pieces of one type count twice.
            int count = type_list.FindAll(x => suit.m_equip_type_list.Contains(x)).Count;
            // Thresholds add up: 5 pieces give both the 3 and the 5 piece buffs, and 7 pieces give
            // all three.
            if (count >= 3)
            {
                AddSuitBuff(suit.m_buff3, ref buff_dic);
            }
            if (count >= 5)
            {
                AddSuitBuff(suit.m_buff5, ref buff_dic);
            }
            if (count >= 7)
            {
                AddSuitBuff(suit.m_buff7, ref buff_dic);
            }
        }
    }

    /// <summary>
    /// The plan wears soul equipment still running.
    /// </summary>
    public static bool IsPlanHasUsefulSoulEquip(int plan_id)
    {
        JSONObject plan = GetPlan(plan_id);
        JSONObject equip = plan != null ? plan["equip"] : null;
        // Walks the equip object's fields by position; each field is an entry with id and
        // end_time.
        for (int i = 0; equip != null && i < equip.Count; i++)
        {
            GameEquipment ge = EquipmentModel.GetGameEquipment((int)DataUtil.GetLong(equip[i], "id"));
            long end = DataUtil.GetLong(equip[i], "end_time");
            // end_time 0 means no expiry; otherwise the end must still be later than the game
            // time.
            if (ge.m_category == (int)EQUIP_CATEORY.SOUL && (end == 0 || end > TimerManager.GameTime()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first research whose next level gives this buff, or -1.
    /// </summary>
    public static int GetLockingResearchIdByBuffId(int buff_id)
    {
        JSONObject research_list = GameData.GetResearchList();
        // Research keys that are not numbers are skipped, and the first match in key order wins.
        for (int i = 0; JSONObject.IsValid(research_list) && i < research_list.keys.Count; i++)
        {
            int research_id;
            if (!int.TryParse(research_list.keys[i], out research_id))
            {
                continue;
            }
            // Only the level after the current one is checked, so a buff that already-earned
            // levels give matches only if the next level lists it too.
            List<BuffReward> buffs = ResearchModel.GetResearchBuffReward(research_id, ResearchModel.GetLevel(research_id) + 1);
            if (buffs != null && buffs.Exists(x => x.m_id == buff_id))
            {
                return research_id;
            }
        }
        return -1;
    }

    public static MdNetParam RequestChangeHeroPlane(int plan_id)
    {
        // Builds the request only; the caller sends it.
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "hero_plan_change");
        net_param.AddParam("key0", plan_id);
        return net_param;
    }

    /// <summary>
    /// type 0 hero skills, 1 monster skills; with the reset item, or buying it at the price.
    /// </summary>
    public static MdNetParam RequestResetHeroPlaneSkill(int plan_id, int type, int price, int item_id)
    {
        // Parameters are positional, key0 to key3: plan, skill type, price, item id.
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "hero_plan_skill_reset");
        net_param.AddParam("key0", plan_id);
        net_param.AddParam("key1", type);
        net_param.AddParam("key2", price);
        net_param.AddParam("key3", item_id);
        return net_param;
    }

    /// <summary>
    /// op 0 puts the equipment on the plan's slot, 1 takes it off.
    /// </summary>
    public static MdNetParam RequestSetHeroPlanEquip(int plan_id, long svr_equip_id, int pos, int op)
    {
        // key1 is the server id of the equipment and key2 the slot.
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "hero_plan_equip");
        net_param.AddParam("key0", plan_id);
        net_param.AddParam("key1", svr_equip_id);
        net_param.AddParam("key2", pos);
        net_param.AddParam("key3", op);
        return net_param;
    }

    private static List<HeroSkillBrief> GetPlanSkillBriefList(int plan_id, int type, JSONObject show)
    {
        List<HeroSkillBrief> list = new List<HeroSkillBrief>();
        // Layout keys are read as "0" to count - 1, each holding the skill id under "a"; the
        // position i is passed on as show_id.
        int count = show != null ? show.keys.Count : 0;
        for (int i = 0; i < count; i++)
        {
            int skill_id = (int)show[i.ToString()]["a"].l;
            list.Add(GetPlanSkillBrief(plan_id, skill_id, i, type, -1));
        }
        return list;
    }

    private static HeroSkillDetail GetPlanSkillDetail(int plan_id, int show_pos, int type)
    {
        bool is_hero = type == (int)SkillType.HERO;
        JSONObject show = is_hero ? GameData.GetShowSkillJson() : GameData.GetShowMonsterSkillJson();
        // show_pos selects the layout entry whose "a" field is the skill id.
        int skill_id = (int)show[show_pos.ToString()]["a"].l;
        JSONObject game = is_hero ? GameData.GetSkillJson(skill_id) : GameData.GetMonsterSkillJson(skill_id);
        HeroSkillDetail detail = new HeroSkillDetail();
        detail.m_brief = GetPlanSkillBrief(plan_id, skill_id, show_pos, type, -1);
        // use_last makes a maxed skill show its last level's requirement instead of none.
        detail.m_requirement = DataUtil.ParseRequireList(game["r"], detail.m_brief.m_cur_point, 0, 0, true);
        // b0 holds per-point buff levels. The list is what the next point adds over the current
        // one, so a maxed skill shows no gain for buffs it already has.
        detail.m_buff_list = DataUtil.ParseBuffRewardMinus(game["b"]["b0"], detail.m_brief.m_cur_point, detail.m_brief.m_next_point);
        return detail;
    }

    private static void AddSuitBuff(SuitBuffRewardList list, ref Dictionary<int, int> buff_dic)
    {
        for (int i = 0; i < list.buff_list.Count; i++)
        {
            SuitBuffReward reward = list.buff_list[i];
            // A buff tied to a research counts only once that research is above level 0.
            if (reward.m_relay_research > 0 && ResearchModel.GetLevel(reward.m_relay_research) <= 0)
            {
                continue;
            }
            int value;
            // TryGetValue leaves 0 for a new buff id, so the same buff from two suits adds up: 5
            // and 3 give 8.
            buff_dic.TryGetValue(reward.m_reward.m_id, out value);
            buff_dic[reward.m_reward.m_id] = value + reward.m_reward.m_val;
        }
    }

    private static JSONObject GetPlanJson()
    {
        DataTable table = DataManager.GetTable("svr_hero_plan");
        // A missing or invalid table reads as null, so callers fall back to their defaults.
        return table != null && JSONObject.IsValid(table.m_data) ? table.m_data : null;
    }

    private static JSONObject GetPlan(int plan_id)
    {
        JSONObject json = GetPlanJson();
        JSONObject list = json != null ? json["list"] : null;
        // Plan 0 and negative or too large ids give null.
        return list != null && plan_id >= 1 && plan_id <= list.Count ? list[plan_id - 1] : null;
    }
}
