/// <summary>
/// Texts of the game, read from the op_doc_data table the server sends:
/// {"label": {"&lt;id&gt;": "text {0} {1}"}, "error": {"&lt;code&gt;": "..."}, "building": {"&lt;id&gt;": {"name", "desc"}}, ...}.
/// Sections read by int index (resource, research, hero_skill, monster_skill) may be arrays.
/// A missing text gives a visible "#..." placeholder, never null.
/// </summary>
public class DocmData
{
    /// <summary>
    /// Integer copies of enum members, usable in int comparisons and switch cases without a cast at
    /// each use.
    /// </summary>
    public const int MINOR_NPC_CITY = (int)WILD_NORMAL_TYPE.PROVINCE;
    public const int END_NPC_CITY = (int)WILD_NORMAL_TYPE.THRONE;
    public const int TPID_REINFORCE_TIME_REDUCE = (int)BUFF_TYPE.RALLYWAR_REINFORCE_SPEED_UP;

    /// <summary>
    /// On a miss the placeholder is "#" plus the id, so a missing label 1203 shows as "#1203"
    /// rather than the "#section:id" form the int lookups below build.
    /// </summary>
    public static string GetLabel(int id)
    {
        // The id goes through the string-key overload, so labels are looked up by key and never by
        // array position.
        return GetText("label", id.ToString(), null, "#" + id);
    }

    /// <summary>
    /// The label with {0}, {1}... replaced by the '&amp;'-separated args in order.
    /// </summary>
    public static string GetEscLabel(int id, string args)
    {
        // Lookup runs before substitution, so a missing label still passes through substitution;
        // its "#id" placeholder has no markers and comes back unchanged.
        return GetEscLabel(GetLabel(id), args);
    }

    public static string GetEscLabel(string text, string args)
    {
        // A null text becomes an empty string, and null args return the text untouched with its
        // markers. An empty args string splits into one empty value, so {0} is erased.
        if (string.IsNullOrEmpty(text) || args == null)
        {
            return text ?? string.Empty;
        }
        // Example: text "Level {0} of {1}" with args "3&5" splits to ["3","5"] and yields "Level 3
        // of 5". Markers beyond the arg count stay in the text, and extra args are ignored.
        string[] values = args.Split('&');
        for (int i = 0; i < values.Length; i++)
        {
            // Passes run in index order over the whole string, so a value inserted for {0} that
            // itself contains "{1}" is replaced by the next pass.
            text = text.Replace("{" + i + "}", values[i]);
        }
        return text;
    }

    /// <summary>
    /// A missing code shows as "#error:" plus the code, for example "#error:42".
    /// </summary>
    public static string GetErrorDesc(int code)
    {
        return GetText("error", code.ToString(), null, "#error:" + code);
    }

    public static string GetErrorDesc(int code, string args)
    {
        // Error texts take the same {0}, {1} markers as labels, filled from the '&'-separated
        // args.
        return GetEscLabel(GetErrorDesc(code), args);
    }

    // ---- plain texts by id ----
    public static string GetGuideLabel(int id)
    {
        // Int-id lookups like this one fall back to "#section:id", so a missing guide 7 shows
        // "#guide:7".
        return GetText("guide", id);
    }

    public static string GetTipsContentLabel(int id)
    {
        return GetText("tips", id);
    }

    public static string GetPlayerInfoLabel(string key)
    {
        // String keys go through the four-argument overload, which takes its placeholder
        // explicitly instead of building one from an id.
        return GetText("player_info", key, null, "#player_info:" + key);
    }

    public static string GetRewardsLabel(int type)
    {
        return GetText("reward", type);
    }

    public static string GetMarchTypeLabel(int type)
    {
        return GetText("march_type", type);
    }

    public static string GetMarchStatusLabel(int status)
    {
        return GetText("march_status", status);
    }

    public static string AgeName(int age)
    {
        return GetText("age", age);
    }

    public static string Province(int id)
    {
        return GetText("province", id);
    }

    public static string GetThroneName(int svr_id)
    {
        // The server id serves as the entry index within the throne section, read by position when
        // that section is an array.
        return GetText("throne", svr_id);
    }

    public static string GetServerName(int svr_id)
    {
        return GetText("server", svr_id);
    }

    public static string GetAlliancePostDesc(int pos)
    {
        return GetText("alliance_post", pos);
    }

    public static string GetTroopCategoryDesc(int category)
    {
        return GetText("troop_category", category);
    }

    public static string GetEquipPosName(int pos)
    {
        return GetText("equip_pos", pos);
    }

    public static string GetEquipmentQualityName(int quality)
    {
        return GetText("equip_quality", quality);
    }

    public static string GetGetResearchTreeName(int category)
    {
        return GetText("research_tree", category);
    }

    public static string GetEventGoalsTitle(int id)
    {
        return GetText("event_goal", id);
    }

    public static string GetKnightPosName(int pos)
    {
        return GetText("knight_pos", pos);
    }

    /// <summary>
    /// Province holding the position x * 1000 + y.
    /// </summary>
    public static string GetProvinceName(int svr_id, int pos)
    {
        // Decodes the packed position, so 123456 gives x 123 and y 456. This only round-trips
        // while y stays below 1000 and pos is non-negative. The province id from CityModel is then
        // looked up in the province section.
        return Province(CityModel.CoordToProvince(new Coord(pos / 1000, pos % 1000)));
    }

    // ---- fields of entries {"name", "desc", ...} ----
    public static string GetBuildingName(int id)
    {
        // With a field, the entry found by id is indexed by that field. If the value read is not
        // valid, the placeholder is "#building:id" without the field name, so misses on name and
        // desc look alike.
        return GetText("building", id, "name");
    }

    public static string TileName(int type)
    {
        return GetText("tile", type, "name");
    }

    public static string TileDesc(int type, int level)
    {
        // The level is the only arg, so only {0} is filled; a desc "Produces {0} per hour" at
        // level 4 reads "Produces 4 per hour".
        return GetEscLabel(GetText("tile", type, "desc"), level.ToString());
    }

    public static string GetResourceName(int id)
    {
        // The resource section may be an array, and then the id is a position: id 2 reads the
        // third element, not key "2".
        return GetText("resource", id, "name");
    }

    public static string GetTroopName(int id)
    {
        return GetText("troop", id, "name");
    }

    public static string GetCityWallName(int id)
    {
        return GetText("city_wall", id, "name");
    }

    public static string GetItemName(int id)
    {
        return GetText("item", id, "name");
    }

    public static string GetResearchName(int id)
    {
        return GetText("research", id, "name");
    }

    public static string GetKnightName(int id)
    {
        return GetText("knight", id, "name");
    }

    public static string GetEquipmentName(int id)
    {
        return GetText("equipment", id, "name");
    }

    public static string GetSubSeriesName(int suit_id)
    {
        return GetText("suit", suit_id, "name");
    }

    public static string GetBuffRewardName(int id)
    {
        return GetText("buff_reward", id, "name");
    }

    public static string GetBuffRewardHelpDesc(int id)
    {
        return GetText("buff_reward", id, "desc");
    }

    public static string GetQuestName(int id)
    {
        return GetText("quest", id, "name");
    }

    public static string GetLanguageName(int id)
    {
        return GetText("language", id, "name");
    }

    public static string GetLanguageDesc(int id)
    {
        return GetText("language", id, "desc");
    }

    public static string GetLanguageShortDesc(int id)
    {
        return GetText("language", id, "short_desc");
    }

    public static string GetDailyQuestName(int level)
    {
        return GetText("daily_quest", level, "name");
    }

    public static string GetDailyQuestShortDesc(int level)
    {
        return GetText("daily_quest", level, "short_desc");
    }

    public static string GetDailyQuestDesc(int level)
    {
        return GetText("daily_quest", level, "desc");
    }

    public static string GetAllianceQuestName(int level)
    {
        return GetText("alliance_quest", level, "name");
    }

    public static string GetAllianceQuestShortDesc(int level)
    {
        return GetText("alliance_quest", level, "short_desc");
    }

    public static string GetAllianceQuestDesc(int level)
    {
        return GetText("alliance_quest", level, "desc");
    }

    public static string GetVipQuestName(int level)
    {
        return GetText("vip_quest", level, "name");
    }

    public static string GetVipQuestShortDesc(int level)
    {
        return GetText("vip_quest", level, "short_desc");
    }

    public static string GetVipQuestDesc(int level)
    {
        return GetText("vip_quest", level, "desc");
    }

    public static string GetAllianceGiftDesc(int pkg_id)
    {
        return GetText("alliance_gift", pkg_id, "desc");
    }

    public static string GetAllianceGiftType(int pkg_id)
    {
        return GetText("alliance_gift", pkg_id, "type");
    }

    public static string GetAdvTitle(int id)
    {
        return GetText("adv", id, "title");
    }

    public static string GetAdvContent(int id)
    {
        return GetText("adv", id, "content");
    }

    public static string GetBroadcastTitle(int type)
    {
        return GetText("broadcast", type, "title");
    }

    public static string GetBroadcastLabel(int type, string args)
    {
        // The content is a template whose markers are filled from args, while the title above is
        // returned as stored.
        return GetEscLabel(GetText("broadcast", type, "content"), args);
    }

    public static string GetSupportMailAddress(int svr_id)
    {
        // Reads the fixed key "address" of the support_mail section through the string-key
        // overload.
        return GetText("support_mail", "address", null, "#support_mail:address");
    }

    public static HelpItem GetSupportMailInfo()
    {
        // Each field is looked up separately, so one item can hold a real title next to a
        // placeholder content, or the reverse.
        HelpItem item = new HelpItem();
        item.m_title = GetText("support_mail", "title", null, "#support_mail:title");
        item.m_content = GetText("support_mail", "content", null, "#support_mail:content");
        return item;
    }

    // ---- whole sections and entries ----
    public static JSONObject GetBuildingList()
    {
        // Section getters return the raw JSONObject, or null when the table is missing or invalid,
        // so callers must check for null.
        return GetSection("building");
    }

    public static JSONObject GetResourceDescListJson()
    {
        return GetSection("resource");
    }

    public static JSONObject GetResearchList()
    {
        return GetSection("research");
    }

    public static JSONObject GetHeroSkillJson()
    {
        return GetSection("hero_skill");
    }

    public static JSONObject GetHeroSkillJson(int id)
    {
        // Per-id getters share GetEntry, so skills resolve by position when their section is an
        // array and by string key otherwise.
        return GetEntry("hero_skill", id);
    }

    public static JSONObject GetMonsterSkillJson()
    {
        return GetSection("monster_skill");
    }

    public static JSONObject GetMonsterSkillJson(int id)
    {
        return GetEntry("monster_skill", id);
    }

    public static JSONObject GetTroopJson(int id)
    {
        return GetEntry("troop", id);
    }

    public static JSONObject GetEquipmentJson()
    {
        return GetSection("equipment");
    }

    public static JSONObject GetCrystalJson()
    {
        return GetSection("crystal");
    }

    public static JSONObject GetHelpInfoJson(int help_id)
    {
        return GetEntry("help_info", help_id);
    }

    public static JSONObject GetChatBrocastJson(int id)
    {
        return GetEntry("chat_broadcast", id);
    }

    public static JSONObject GetPlayerLanguageJson()
    {
        return GetSection("language");
    }

    public static JSONObject GetQuestDescList()
    {
        return GetSection("quest");
    }

    public static JSONObject GetTaskJson()
    {
        return GetSection("task");
    }

    public static JSONObject GetConditionJson()
    {
        return GetSection("condition");
    }

    public static JSONObject GetBountyJson()
    {
        return GetSection("bounty");
    }

    public static JSONObject GetRankDescList()
    {
        return GetSection("rank");
    }

    public static JSONObject GetMailDescJson()
    {
        return GetSection("mail");
    }

    public static JSONObject GetMailGuiderJson()
    {
        return GetSection("mail_guider");
    }

    private static JSONObject GetSection(string section)
    {
        // The table is fetched on every call with no cache here, so each lookup sees whatever
        // op_doc_data DataManager holds at that moment.
        DataTable table = DataManager.GetTable("op_doc_data");
        // A missing table or invalid data yields null instead of an exception, and GetEntry and
        // both GetText overloads carry that null forward.
        if (table == null || !JSONObject.IsValid(table.m_data))
        {
            return null;
        }
        return table.m_data[section];
    }

    private static JSONObject GetEntry(string section, int id)
    {
        JSONObject json = GetSection(section);
        if (json == null)
        {
            return null;
        }
        // Arrays are read by position with the bounds checked, so an array of 3 gives null for id
        // 3 or -1 instead of throwing.
        if (json.type == JSONObject.Type.ARRAY)
        {
            return id >= 0 && id < json.Count ? json[id] : null;
        }
        // Objects are read by the decimal string of the id, so id 5 finds key "5".
        return json[id.ToString()];
    }

    private static string GetText(string section, int id, string field = null)
    {
        JSONObject entry = GetEntry(section, id);
        // With no field the whole entry is converted. With a field but no entry, null goes to
        // ToText, and the placeholder is built as "#section:id", for example "#research:12".
        return ToText(entry != null && field != null ? entry[field] : entry, "#" + section + ":" + id);
    }

    private static string GetText(string section, string key, string field, string placeholder)
    {
        JSONObject json = GetSection(section);
        // Same flow as the int overload, except the key is used as given and the section is never
        // indexed as an array.
        JSONObject entry = json != null ? json[key] : null;
        return ToText(entry != null && field != null ? entry[field] : entry, placeholder);
    }

    private static string ToText(JSONObject json, string placeholder)
    {
        // Any value that fails the validity check returns the placeholder passed in by the caller.
        if (!JSONObject.IsValid(json))
        {
            return placeholder;
        }
        // Strings return their raw str, and other values are rendered with ToString, so an entry
        // read without a field comes back as its JSON text.
        return json.type == JSONObject.Type.STRING ? json.str : json.ToString();
    }
}
