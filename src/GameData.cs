/*
 * Reads design data from the op_game_data table that DataManager holds. Each getter goes through
 * GetSection, which turns a missing table or section into a new empty object. Id lookups then go
 * through GetEntry, which handles sections stored either as objects keyed by id strings or as
 * arrays indexed by id. Numeric getters finish in GetNumber, which maps a missing value to 0 and
 * sends string values through Util.CommaStringToLongValue. Nothing is cached, so every call reads
 * the table as it is at that moment.
 */
using UnityEngine;

/// <summary>
/// Design data, read from the op_game_data table: one section per kind, e.g.
/// {"basic_factor": {"&lt;id&gt;": n}, "building": {"&lt;id&gt;": {...}}, "troop": {...}, "level_exp": {"&lt;level&gt;": exp},
///  "basic": {"free_instant_time": s, "consume_remind": gems, ...}, ...}.
/// Sections keyed by id may also be arrays indexed by id. A missing section reads as an empty
/// object, a missing entry as null, a missing number as 0.
/// </summary>
public class GameData
{
    /// <summary>
    /// Loads nothing: it only logs when no valid table is found, and the getters then return empty
    /// sections and zeros rather than throwing.
    /// </summary>
    public static void Init()
    {
        if (GetGameData() == null)
        {
            Debug.LogError("op_game_data is not loaded");
        }
    }

    public static int GetBasicFactor(int id)
    {
        // A missing id reads as 0, and the long from GetNumber is truncated to int.
        return (int)GetNumber(GetEntry("basic_factor", id));
    }

    public static int GetFreeInstantTime()
    {
        // The basic section is read by key; a missing key gives null, which GetNumber turns into
        // 0.
        return (int)GetNumber(GetSection("basic")["free_instant_time"]);
    }

    public static int GetConsumeRemind()
    {
        return (int)GetNumber(GetSection("basic")["consume_remind"]);
    }

    public static int GetAllianceFlagIdMin()
    {
        return (int)GetNumber(GetSection("basic")["alliance_flag_id_min"]);
    }

    public static int GetAllianceFlagIdMax()
    {
        return (int)GetNumber(GetSection("basic")["alliance_flag_id_max"]);
    }

    public static int GetHeroIconIdMin()
    {
        return (int)GetNumber(GetSection("basic")["hero_icon_id_min"]);
    }

    public static int GetHeroIconIdMax()
    {
        return (int)GetNumber(GetSection("basic")["hero_icon_id_max"]);
    }

    /// <summary>
    /// The highest level of the level_exp section.
    /// </summary>
    public static int GetMaxLevel()
    {
        // An array section is indexed by level, so its last index is the highest level; for
        // example, 31 entries give 30.
        JSONObject json = GetSection("level_exp");
        if (json.type == JSONObject.Type.ARRAY)
        {
            return json.Count - 1;
        }
        int max = 0;
        // For an object section, keys that are not integers are skipped, and so are negative
        // levels, because max starts at 0; an empty or missing section gives 0.
        for (int i = 0; i < json.keys.Count; i++)
        {
            int level;
            if (int.TryParse(json.keys[i], out level) && level > max)
            {
                max = level;
            }
        }
        return max;
    }

    public static long GetLevelExp(int level)
    {
        // A level with no entry, such as one past the top, gives 0, which HeroView's SetHeroInfo
        // shows as a full bar.
        return GetNumber(GetEntry("level_exp", level));
    }

    public static int GetLevelSkillPoint(int level)
    {
        return (int)GetNumber(GetEntry("skill_point", level));
    }

    public static int GetLevelMonsterSkillPoint(int level)
    {
        return (int)GetNumber(GetEntry("monster_skill_point", level));
    }

    public static float GetEventGoalsPoint(int id)
    {
        JSONObject json = GetEntry("event_goals", id);
        // The raw n field is read here instead of going through GetNumber, so fractional points
        // are kept.
        return JSONObject.IsValid(json) ? (float)json.n : 0f;
    }

    public static int GetAllianceGiftIconId(int pkg_id)
    {
        return (int)GetNumber(GetEntry("alliance_gift_icon", pkg_id));
    }

    public static JSONObject GetAllianceGiftPoint()
    {
        return GetSection("alliance_gift_point");
    }

    /// <summary>
    /// Section getters return the whole section, or a new empty object when it is missing.
    /// </summary>
    public static JSONObject GetBuildingList()
    {
        return GetSection("building");
    }

    public static JSONObject GetBuilding(int id)
    {
        return GetEntry("building", id);
    }

    public static JSONObject GetResearchList()
    {
        return GetSection("research");
    }

    public static JSONObject GetResearchTree()
    {
        return GetSection("research_tree");
    }

    public static JSONObject GetResourceData(int id)
    {
        return GetEntry("resource", id);
    }

    public static JSONObject GetTroopJson()
    {
        return GetSection("troop");
    }

    public static JSONObject GetTroopHealJson()
    {
        return GetSection("troop_heal");
    }

    public static JSONObject GetCityWallJson()
    {
        return GetSection("city_wall");
    }

    public static JSONObject GetRallyTimeJson()
    {
        return GetSection("rally_time");
    }

    public static JSONObject GetSkillJson()
    {
        return GetSection("skill");
    }

    public static JSONObject GetSkillJson(int id)
    {
        return GetEntry("skill", id);
    }

    public static JSONObject GetMonsterSkillJson()
    {
        return GetSection("monster_skill");
    }

    public static JSONObject GetMonsterSkillJson(int id)
    {
        return GetEntry("monster_skill", id);
    }

    public static JSONObject GetShowSkillJson()
    {
        return GetSection("show_skill");
    }

    public static JSONObject GetShowMonsterSkillJson()
    {
        return GetSection("show_monster_skill");
    }

    public static JSONObject GetHeroCombo()
    {
        return GetSection("hero_combo");
    }

    public static JSONObject GetItemList()
    {
        return GetSection("item");
    }

    public static JSONObject GetQuestList()
    {
        return GetSection("quest");
    }

    public static JSONObject GetQuestById(int id)
    {
        return GetEntry("quest", id);
    }

    public static JSONObject GetLevelUpQuest(int level)
    {
        return GetEntry("level_up_quest", level);
    }

    public static JSONObject GetTaskJson()
    {
        return GetSection("task");
    }

    public static JSONObject GetBuffInfoList()
    {
        return GetSection("buff_info");
    }

    public static JSONObject GetCrystalListJson()
    {
        return GetSection("crystal");
    }

    public static JSONObject GetEquipmentListJson()
    {
        return GetSection("equipment");
    }

    private static JSONObject GetGameData()
    {
        DataTable table = DataManager.GetTable("op_game_data");
        // A table whose data is not valid JSON counts the same as a missing table.
        if (table == null || !JSONObject.IsValid(table.m_data))
        {
            return null;
        }
        return table.m_data;
    }

    private static JSONObject GetSection(string section)
    {
        JSONObject data = GetGameData();
        JSONObject json = data != null ? data[section] : null;
        // A missing section gets a new empty object on each call, so callers can index it without
        // null checks, but anything written into it is lost.
        return JSONObject.IsValid(json) ? json : new JSONObject(JSONObject.Type.OBJECT);
    }

    private static JSONObject GetEntry(string section, int id)
    {
        JSONObject json = GetSection(section);
        if (json.type == JSONObject.Type.ARRAY)
        {
            // An id outside 0 to Count minus 1 gives null instead of throwing.
            return id >= 0 && id < json.Count ? json[id] : null;
        }
        // Object sections are keyed by the decimal text of the id; id 12 looks up "12".
        return json[id.ToString()];
    }

    private static long GetNumber(JSONObject json)
    {
        if (!JSONObject.IsValid(json))
        {
            return 0;
        }
        // String values go through Util.CommaStringToLongValue, and every other type is read as
        // its long field l.
        return json.type == JSONObject.Type.STRING ? Util.CommaStringToLongValue(json.str) : json.l;
    }
}
