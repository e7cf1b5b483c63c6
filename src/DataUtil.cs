/*
 * Turns op_game_data sections and server arrays into reward, requirement, buff, troop, resource,
 * building and hero structs, and fills NGUI rows from them. Design lookups go through
 * GetGameSection, which returns an empty object when the table or section is absent. A missing
 * section therefore gives fallbacks such as generated icon names or zero rates instead of errors.
 * Requirement parsing reads one level entry and fills each own amount from the player's resources,
 * building levels or items. The unmet types are folded into a bit mask, which
 * GetRequireCheckResult ranks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parses the design data (op_game_data) into the game's structs. Formats:
/// reward [type, id, num]; requirement [type, id, num] (Requirement.REQUIRE_TYPE);
/// "r": {"r0": [per level {"a0": seconds, "a1": [requirement...]}]};
/// buff level entry {"&lt;buff id&gt;": [id, value, _, display type]}; troop/resource lists are arrays
/// indexed by id. Icon names: op_game_data "icon": {"&lt;icon type&gt;": {"&lt;id&gt;": name}}, else
/// "&lt;icon type&gt;_&lt;id&gt;". Rates: op_game_data "basic": time_gem_rate (seconds a gem buys),
/// resource_gem_rate {"&lt;resource id&gt;": units a gem buys}, building_exp_rate, train_exp_rate
/// (seconds an exp point takes).
/// </summary>
public class DataUtil
{
    // Display type of a buff shown as a percentage; its value is in hundredths of a percent.
    private const int BUFF_DISPLAY_PERCENT = 1;

    public static string GetIconName(ICON_TYPE type, int id)
    {
        return GetIconName((int)type, id);
    }

    public static string GetIconName(int type, int id)
    {
        // A missing section or id, or a value that is not a string, falls through to the generated
        // name.
        JSONObject icons = GetGameSection("icon")[type.ToString()];
        JSONObject name = icons != null ? icons[id.ToString()] : null;
        if (JSONObject.IsValid(name) && name.type == JSONObject.Type.STRING)
        {
            return name.str;
        }
        // The fallback uses the lower-case enum name, so RESOURCE with id 3 gives "resource_3"; a
        // type with no enum name gives its number instead.
        return ((ICON_TYPE)type).ToString().ToLower() + "_" + id;
    }

    public static List<SelectIconItem> GetIconListByType(ICON_TYPE type, int min, int max)
    {
        return GetIconListByType((int)type, min, max);
    }

    public static List<SelectIconItem> GetIconListByType(int type, int min, int max)
    {
        List<SelectIconItem> list = new List<SelectIconItem>();
        // The range is inclusive; min greater than max returns an empty list.
        for (int id = min; id <= max; id++)
        {
            SelectIconItem item = new SelectIconItem();
            item.m_id = id;
            item.m_icon_name = GetIconName(type, id);
            list.Add(item);
        }
        return list;
    }

    // ---- rewards ----
    public static Reward ParseReward(JSONObject json)
    {
        Reward reward = new Reward();
        // Short or invalid input returns a blank reward instead of null.
        if (!JSONObject.IsValid(json) || json.Count < 3)
        {
            return reward;
        }
        reward.m_type = (int)json[0].l;
        reward.m_id = json[1].l;
        reward.m_num = (int)json[2].l;
        // The id is narrowed to int for the name lookups, while m_id keeps the long value.
        int id = (int)reward.m_id;
        switch ((REWARD_TYPE)reward.m_type)
        {
            case REWARD_TYPE.ITEM:
                reward.m_name = DocmData.GetItemName(id);
                reward.m_icon_name = ItemModel.GetItemIconName(id);
                break;
            case REWARD_TYPE.RESOURCE:
                reward.m_name = DocmData.GetResourceName(id);
                reward.m_icon_name = GetIconName(ICON_TYPE.RESOURCE, id);
                break;
            case REWARD_TYPE.TROOP:
                reward.m_name = DocmData.GetTroopName(id);
                reward.m_icon_name = GetIconName(ICON_TYPE.TROOP, id);
                break;
            default:
                // Any other reward type is named and iconed by its type, since its id is not used
                // as a lookup key.
                reward.m_name = DocmData.GetRewardsLabel(reward.m_type);
                reward.m_icon_name = GetIconName(ICON_TYPE.REWARD, reward.m_type);
                break;
        }
        // The big icon depends on the type alone.
        reward.m_big_icon_name = GetIconName(ICON_TYPE.REWARD_BIG, reward.m_type);
        reward.m_desc = reward.m_name;
        return reward;
    }

    public static List<Reward> ParseRewardList(JSONObject json)
    {
        List<Reward> list = new List<Reward>();
        for (int i = 0; JSONObject.IsValid(json) && i < json.Count; i++)
        {
            list.Add(ParseReward(json[i]));
        }
        return list;
    }

    // ---- requirements ----
    public static Requirement ParseRequire(JSONObject json)
    {
        return ParseRequire(json, 0f);
    }

    /// <summary>
    /// The requirement of the given level of "r"; reduce (0 to 1) lowers the resource amounts.
    /// With use_last a level past the end reads the last one.
    /// </summary>
    public static CheckRequirement ParseRequireList(JSONObject json, int level, float reduce = 0f, int level_offset = 0, bool use_last = false)
    {
        CheckRequirement result = new CheckRequirement();
        result.m_require_list = new List<Requirement>();
        // level_offset shifts the entry read: level 4 with offset 1 reads entry 5.
        JSONObject entry = GetLevelEntry(json, level + level_offset, use_last);
        if (entry != null)
        {
            result.m_time = (int)entry["a0"].l;
            JSONObject list = entry["a1"];
            for (int i = 0; JSONObject.IsValid(list) && i < list.Count; i++)
            {
                Requirement require = ParseRequire(list[i], reduce);
                if (!require.m_meeted)
                {
                    // Each unmet requirement sets the bit of its type, so two lacking resources
                    // still set only one bit.
                    result.m_lack_classify |= 1ul << require.m_type;
                }
                result.m_require_list.Add(require);
            }
        }
        // With no entry the mask is 0, giving PASS with an empty list and time 0.
        result.m_check_result = GetRequireCheckResult(result.m_lack_classify);
        return result;
    }

    public static bool IsRequireMeeted(JSONObject json, int level, int level_offset = 0)
    {
        // A level with no entry counts as met.
        return ParseRequireList(json, level, 0f, level_offset).m_lack_classify == 0;
    }

    /// <summary>
    /// Only the building requirements, which gems cannot buy.
    /// </summary>
    public static bool CheckForceRequire(JSONObject json, int level)
    {
        ulong lack = ParseRequireList(json, level).m_lack_classify;
        // Lacking resources or items are ignored here.
        return (lack & (1ul << (int)Requirement.REQUIRE_TYPE.BUILDING)) == 0;
    }

    /// <summary>
    /// Nothing lacking: PASS; a building lacking: LOCK; an item lacking: NOT_ENOUGH; only
    /// resources lacking: GEM (gems can buy them).
    /// </summary>
    public static int GetRequireCheckResult(ulong lack_classify)
    {
        if (lack_classify == 0)
        {
            return (int)CHECK_REQUIRE_RESULT.PASS;
        }
        // Checks run in rank order: a building gap outranks an item gap, which outranks resources,
        // so a building and resources both lacking give LOCK.
        if ((lack_classify & (1ul << (int)Requirement.REQUIRE_TYPE.BUILDING)) != 0)
        {
            return (int)CHECK_REQUIRE_RESULT.LOCK;
        }
        if ((lack_classify & (1ul << (int)Requirement.REQUIRE_TYPE.PROP)) != 0)
        {
            return (int)CHECK_REQUIRE_RESULT.NOT_ENOUGH;
        }
        return (int)CHECK_REQUIRE_RESULT.GEM;
    }

    // ---- gems and exp ----
    public static int TimeToGem(int seconds)
    {
        if (seconds <= 0)
        {
            return 0;
        }
        long rate = GetBasic("time_gem_rate");
        // Rounds up: rate 60 and 61 seconds give (61 + 59) / 60 = 2 gems; a missing rate gives 0.
        return rate > 0 ? (int)((seconds + rate - 1) / rate) : 0;
    }

    /// <summary>
    /// Gems for the resources still lacking.
    /// </summary>
    public static int ResourceToGem(List<Requirement> list)
    {
        JSONObject rates = GetGameSection("basic")["resource_gem_rate"];
        long gems = 0;
        for (int i = 0; list != null && i < list.Count; i++)
        {
            Requirement require = list[i];
            long lack = require.m_require - require.m_own;
            // Only resource rows that are still short count; items, buildings and met rows are
            // skipped, and so is everything when the rate table is missing.
            if (require.m_type != (int)Requirement.REQUIRE_TYPE.RESOURCE || lack <= 0 || rates == null)
            {
                continue;
            }
            JSONObject rate = rates[require.m_id.ToString()];
            if (JSONObject.IsValid(rate) && rate.l > 0)
            {
                // Each resource rounds up on its own: lacking 250 at 100 per gem costs 3 gems.
                gems += (lack + rate.l - 1) / rate.l;
            }
        }
        // Summed as long and narrowed to int only at the end.
        return (int)gems;
    }

    public static int BuildingTimeToExp(int seconds)
    {
        long rate = GetBasic("building_exp_rate");
        // Rounds down: 125 seconds at rate 60 give 2 exp; a missing rate gives 0.
        return rate > 0 ? (int)(seconds / rate) : 0;
    }

    public static int TrainTimeToExp(int seconds)
    {
        long rate = GetBasic("train_exp_rate");
        return rate > 0 ? (int)(seconds / rate) : 0;
    }

    // ---- buffs ----
    public static float GetBuffRewardRealVal(int display_type, int value)
    {
        // A percent value of 1250 gives 12.5; other display types pass through unchanged.
        return display_type == BUFF_DISPLAY_PERCENT ? value / 100f : value;
    }

    /// <summary>
    /// The buffs of one level (0-based index of the level list).
    /// </summary>
    public static List<BuffReward> ParseBuffRewardListByLevel(JSONObject json, int index)
    {
        List<BuffReward> list = new List<BuffReward>();
        // An index out of range gives an empty list; each field of the level object is one buff.
        JSONObject level = JSONObject.IsValid(json) && index >= 0 && index < json.Count ? json[index] : null;
        for (int i = 0; level != null && i < level.Count; i++)
        {
            list.Add(ParseBuffReward(level[i]));
        }
        return list;
    }

    /// <summary>
    /// What going from point cur to point next adds (point p reads level entry p - 1).
    /// </summary>
    public static List<BuffReward> ParseBuffRewardMinus(JSONObject json, int cur, int next)
    {
        // Starts from the full list of the next point; cur 0 has no entry to subtract, so the full
        // values stay.
        List<BuffReward> list = ParseBuffRewardListByLevel(json, next - 1);
        JSONObject cur_level = JSONObject.IsValid(json) && cur > 0 && cur <= json.Count ? json[cur - 1] : null;
        for (int i = 0; cur_level != null && i < list.Count; i++)
        {
            BuffReward buff = list[i];
            JSONObject old = cur_level[buff.m_id.ToString()];
            if (JSONObject.IsValid(old))
            {
                // Subtracts the same buff's current value: 300 at next and 200 at cur leave 100. A
                // buff that first appears at the next point stays whole.
                buff.m_val -= (int)old[1].l;
                buff.m_display_val = GetBuffRewardRealVal(buff.m_type, buff.m_val);
                // A difference of zero hides the buff.
                buff.m_is_display = buff.m_val != 0;
                list[i] = buff;
            }
        }
        return list;
    }

    // ---- troops, resources, buildings, heroes of the server's answers ----
    public static List<TroopSize> ParseTroopList(JSONObject json)
    {
        return ParseTroops(json, GameData.GetTroopJson(), ICON_TYPE.TROOP, 0);
    }

    public static List<TroopSize> ParseCitywallList(JSONObject json)
    {
        return ParseTroops(json, GameData.GetCityWallJson(), ICON_TYPE.CITY_WALL, 1);
    }

    public static int GetTotalTroopNum(List<TroopSize> list)
    {
        int total = 0;
        for (int i = 0; list != null && i < list.Count; i++)
        {
            total += list[i].m_num;
        }
        return total;
    }

    public static long GetTotalTroopForce(List<TroopSize> list)
    {
        long total = 0;
        for (int i = 0; list != null && i < list.Count; i++)
        {
            // Multiplied as long so large armies do not overflow int: 100000 troops at force 50000
            // make 5000000000.
            total += (long)list[i].m_num * list[i].m_force;
        }
        return total;
    }

    public static List<Resource> ParseResourceList(JSONObject json)
    {
        List<Resource> list = new List<Resource>();
        for (int i = 0; JSONObject.IsValid(json) && i < json.Count; i++)
        {
            Resource res = new Resource();
            // The array index is the resource id.
            res.m_id = i;
            res.m_name = DocmData.GetResourceName(i);
            res.m_icon_name = GetIconName(ICON_TYPE.RESOURCE, i);
            res.m_own = json[i].l;
            res.m_is_unlock = true;
            list.Add(res);
        }
        return list;
    }

    /// <summary>
    /// A scout sees only what its level allows: a hidden amount comes as -1 and stays locked.
    /// </summary>
    public static List<Resource> ParseScoutResourceList(JSONObject json)
    {
        List<Resource> list = ParseResourceList(json);
        for (int i = 0; i < list.Count; i++)
        {
            Resource res = list[i];
            // Any negative amount is locked, not only -1.
            res.m_is_unlock = res.m_own >= 0;
            list[i] = res;
        }
        return list;
    }

    /// <summary>
    /// Entries [id, level, pos].
    /// </summary>
    public static List<BuildingBasic> ParseBuildingBasicList(JSONObject json)
    {
        List<BuildingBasic> list = new List<BuildingBasic>();
        for (int i = 0; JSONObject.IsValid(json) && i < json.Count; i++)
        {
            JSONObject item = json[i];
            BuildingBasic basic = new BuildingBasic();
            basic.m_id = (int)item[0].l;
            // A missing level or position defaults to 0.
            basic.m_level = item.Count > 1 ? (int)item[1].l : 0;
            basic.m_pos = item.Count > 2 ? (int)item[2].l : 0;
            basic.m_name = DocmData.GetBuildingName(basic.m_id);
            basic.m_icon_name = GetIconName(ICON_TYPE.BUILDING, basic.m_id);
            list.Add(basic);
        }
        return list;
    }

    /// <summary>
    /// A hero [id, level, icon id]; false when none came.
    /// </summary>
    public static bool ParseHero(ref HeroBrief hero, JSONObject json)
    {
        if (!JSONObject.IsValid(json) || json.Count < 2)
        {
            // hero is left unchanged when false is returned.
            return false;
        }
        hero.m_id = (int)json[0].l;
        hero.m_level = (int)json[1].l;
        // Without a third field, the hero id picks the icon.
        hero.m_icon_id = json.Count > 2 ? (int)json[2].l : hero.m_id;
        hero.m_icon_name = GetIconName(ICON_TYPE.HERO_SMALL, hero.m_icon_id);
        hero.m_icon_big = GetIconName(ICON_TYPE.HERO_BIG, hero.m_icon_id);
        return true;
    }

    // ---- names and texts ----
    /// <summary>
    /// "(alliance)name", with the kingdom in front when show_kingdom: "#12 (alliance)name".
    /// </summary>
    public static string GetFullUserName(string name, int kingdom_id, string alliance_nick, bool show_kingdom = true)
    {
        string full = string.IsNullOrEmpty(alliance_nick) ? name : "(" + alliance_nick + ")" + name;
        // A kingdom id of 0 or less is left out even when show_kingdom is set.
        return show_kingdom && kingdom_id > 0 ? "#" + kingdom_id + " " + full : full;
    }

    /// <summary>
    /// Text to send: line breaks escaped.
    /// </summary>
    public static string FormatString(string str)
    {
        // Carriage returns are dropped and each newline becomes a backslash followed by n, so CRLF
        // and LF both come back through ReFormatString as a single LF.
        return string.IsNullOrEmpty(str) ? string.Empty : str.Replace("\r", string.Empty).Replace("\n", "\\n");
    }

    /// <summary>
    /// Text received: escaped line breaks restored.
    /// </summary>
    public static string ReFormatString(string str)
    {
        return string.IsNullOrEmpty(str) ? string.Empty : str.Replace("\\n", "\n");
    }

    // ---- views ----
    /// <summary>
    /// Fills requirement rows ("icon", "name", "num" own/required, red when short); rows past the
    /// list are hidden when hide_rest.
    /// </summary>
    public static void SetRequireListValues(List<Transform> trans_list, List<Requirement> list, bool hide_rest)
    {
        for (int i = 0; i < trans_list.Count; i++)
        {
            UITransform ui = new UITransform(trans_list[i]);
            // Rows past the list keep their current state unless hide_rest is set.
            if (list == null || i >= list.Count)
            {
                if (hide_rest)
                {
                    ui.active = false;
                }
                continue;
            }
            Requirement require = list[i];
            ui.active = true;
            ui["icon"].icon = require.m_icon_name;
            ui["name"].text = require.m_name;
            // Building rows show only the required level; other rows show own/required.
            ui["num"].text = require.m_type == (int)Requirement.REQUIRE_TYPE.BUILDING
                ? DocmData.GetEscLabel(MiscInfo.LV, require.m_require.ToString())
                : Util.LongValueToString(require.m_own) + "/" + Util.LongValueToString(require.m_require);
            ui["num"].color = require.m_meeted ? UiUtil.StaticColor.Color_GT_Green1 : UiUtil.StaticColor.Color_GT_Red1;
        }
    }

    /// <summary>
    /// Fills reward rows with the buffs, then the rewards.
    /// </summary>
    public static void SetUpgradeRewardsListValues(List<Transform> trans_list, List<BuffReward> buff_list, List<Reward> reward_list)
    {
        int buff_count = buff_list != null ? buff_list.Count : 0;
        for (int i = 0; i < trans_list.Count; i++)
        {
            UITransform ui = new UITransform(trans_list[i]);
            // Buffs take the first rows and reward k sits at row buff_count + k. Two buffs, three
            // rewards and six rows fill rows 0-1 with buffs and 2-4 with rewards, and hide row 5.
            if (i < buff_count)
            {
                BuffReward buff = buff_list[i];
                ui["icon"].icon = buff.m_icon_name;
                ui["name"].text = buff.m_name;
                // A percent buff shows as, for example, +12.5%.
                ui["num"].text = "+" + (buff.m_type == BUFF_DISPLAY_PERCENT ? buff.m_display_val + "%" : buff.m_display_val.ToString());
            }
            else if (reward_list != null && i - buff_count < reward_list.Count)
            {
                Reward reward = reward_list[i - buff_count];
                ui["icon"].icon = reward.m_icon_name;
                ui["name"].text = reward.m_name;
                ui["num"].text = "x" + Util.LongValueToCommaString(reward.m_num);
            }
            else
            {
                ui.active = false;
            }
        }
    }

    /// <summary>
    /// A number field of a server or design entry; 0 when the entry or the field is missing.
    /// </summary>
    public static long GetLong(JSONObject json, string field)
    {
        JSONObject value = json != null ? json[field] : null;
        // Also 0 when JSONObject.IsValid rejects the value.
        return JSONObject.IsValid(value) ? value.l : 0;
    }

    public static int GetInt(JSONObject json, string field)
    {
        return (int)GetLong(json, field);
    }

    /// <summary>
    /// A text field of a server or design entry; empty when the entry or the field is missing.
    /// </summary>
    public static string GetString(JSONObject json, string field)
    {
        JSONObject value = json != null ? json[field] : null;
        return JSONObject.IsValid(value) && value.str != null ? value.str : string.Empty;
    }

    // ---- helpers ----
    private static Requirement ParseRequire(JSONObject json, float reduce)
    {
        Requirement require = new Requirement();
        if (!JSONObject.IsValid(json) || json.Count < 3)
        {
            // A malformed entry counts as met, so it never blocks.
            require.m_meeted = true;
            return require;
        }
        require.m_type = (int)json[0].l;
        require.m_id = (int)json[1].l;
        require.m_require = (int)json[2].l;
        switch ((Requirement.REQUIRE_TYPE)require.m_type)
        {
            case Requirement.REQUIRE_TYPE.RESOURCE:
                // reduce is clamped to 0..1 and the amount rounded up: 999 with reduce 0.25 needs
                // 750.
                require.m_require = (int)Math.Ceiling(require.m_require * (1f - Mathf.Clamp01(reduce)));
                require.m_name = DocmData.GetResourceName(require.m_id);
                require.m_icon_name = GetIconName(ICON_TYPE.RESOURCE, require.m_id);
                List<Resource> resources = UserData.GetResoureList();
                // The own amount comes from the player's resource list by id; an id outside the
                // list owns 0.
                require.m_own = require.m_id >= 0 && require.m_id < resources.Count ? (int)resources[require.m_id].m_own : 0;
                break;
            case Requirement.REQUIRE_TYPE.BUILDING:
                require.m_name = DocmData.GetBuildingName(require.m_id);
                require.m_icon_name = GetIconName(ICON_TYPE.BUILDING, require.m_id);
                // A building requirement is met by the highest level built of that building.
                require.m_own = BuildingModel.GetMaxLevel(require.m_id);
                break;
            default:
                require.m_name = DocmData.GetItemName(require.m_id);
                require.m_icon_name = ItemModel.GetItemIconName(require.m_id);
                require.m_own = ItemModel.GetItemOwn(require.m_id);
                break;
        }
        require.m_meeted = require.m_own >= require.m_require;
        return require;
    }

    private static JSONObject GetLevelEntry(JSONObject json, int level, bool use_last)
    {
        JSONObject levels = JSONObject.IsValid(json) ? json["r0"] : null;
        if (!JSONObject.IsValid(levels) || levels.Count == 0 || level < 0)
        {
            // A missing level list, an empty one or a negative level gives no entry.
            return null;
        }
        if (level >= levels.Count)
        {
            if (!use_last)
            {
                return null;
            }
            // With use_last, a level past the end reads the last entry: 5 entries and level 7 read
            // entry 4.
            level = levels.Count - 1;
        }
        return levels[level];
    }

    private static BuffReward ParseBuffReward(JSONObject json)
    {
        BuffReward buff = new BuffReward();
        if (!JSONObject.IsValid(json) || json.Count < 2)
        {
            return buff;
        }
        buff.m_id = (int)json[0].l;
        buff.m_val = (int)json[1].l;
        // Without a fourth field the display type is 0, and the value is shown raw.
        buff.m_type = json.Count > 3 ? (int)json[3].l : 0;
        buff.m_display_val = GetBuffRewardRealVal(buff.m_type, buff.m_val);
        buff.m_name = DocmData.GetBuffRewardName(buff.m_id);
        buff.m_icon_name = GetIconName(ICON_TYPE.BUFF_SMALL_ICON, buff.m_id);
        buff.m_is_display = buff.m_val != 0;
        return buff;
    }

    private static List<TroopSize> ParseTroops(JSONObject json, JSONObject config, ICON_TYPE icon_type, int troop_type)
    {
        List<TroopSize> list = new List<TroopSize>();
        for (int i = 0; JSONObject.IsValid(json) && i < json.Count; i++)
        {
            // Zero or negative counts are skipped; m_id keeps the array index.
            if (json[i].l <= 0)
            {
                continue;
            }
            // Ids past the config get force 0 and sort by their id.
            JSONObject attr = i < config.Count ? config[i]["a"] : null;
            TroopSize troop = new TroopSize();
            troop.m_id = i;
            troop.m_num = (int)json[i].l;
            // a9 gives the per-unit force and a16 the display order.
            troop.m_force = attr != null ? (int)attr["a9"].l : 0;
            troop.m_display_order = attr != null ? (int)attr["a16"].l : i;
            troop.m_icon_name = GetIconName(icon_type, i);
            troop.m_name = troop_type == 0 ? DocmData.GetTroopName(i) : DocmData.GetCityWallName(i);
            troop.m_troop_type = troop_type;
            list.Add(troop);
        }
        // List.Sort is not stable, so troops with equal display orders may come out in either
        // order.
        list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        return list;
    }

    private static long GetBasic(string key)
    {
        JSONObject json = GetGameSection("basic")[key];
        // A missing key reads as 0, which the rate methods turn into a result of 0.
        return JSONObject.IsValid(json) ? json.l : 0;
    }

    private static JSONObject GetGameSection(string section)
    {
        DataTable table = DataManager.GetTable("op_game_data");
        JSONObject json = table != null && JSONObject.IsValid(table.m_data) ? table.m_data[section] : null;
        // Returning an empty object lets callers index sections without null checks.
        return JSONObject.IsValid(json) ? json : new JSONObject(JSONObject.Type.OBJECT);
    }
}
