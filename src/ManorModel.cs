/*
 * Title lookups join three tables by title id: op_game_data gives type, icon and buffs,
 * op_doc_data gives texts, and svr_title_list gives the current holder. Each call reads the tables
 * again, with no cached state. Missing tables and entries are checked for: texts fall back to
 * "#title:" plus the id, missing design data leaves type and icon unset, and no holder leaves
 * m_has_occupy false. The type checks and the buff tile search walk the design data, while the
 * per-user list walks the holders and builds a full Title for each match.
 */
using System.Collections.Generic;

/// <summary>
/// Titles of the kingdom (king, governors, province and throne titles). Design data: section
/// "title" of op_game_data, {"&lt;id&gt;": {type, icon, tile_id, buff: [[buff id, bonus, _, bound type]]}};
/// texts: section "title" of op_doc_data, {"&lt;id&gt;": {name, desc}}. Holders: svr_title_list, an
/// array of {id, uid, uname, al_nick, aid, grant_aid, grant_uid}.
/// </summary>
public class ManorModel
{
    public static Title GetTitle(int title_id)
    {
        // The Title is built even for an unknown id, so the caller gets an object with an empty
        // buff list.
        Title title = new Title();
        title.m_id = title_id;
        title.m_buff_list = new List<BuffInfoBrief>();
        // Texts fall back to "#title:" plus the id, for example "#title:12" when op_doc_data has
        // no entry 12.
        title.m_name = GetText(title_id, "name");
        title.m_desc = GetText(title_id, "desc");

        JSONObject json = GetTitleJson(title_id);
        if (JSONObject.IsValid(json))
        {
            title.m_type = (int)DataUtil.GetLong(json, "type");
            // icon is a number that DataUtil turns into an icon name.
            title.m_icon_name = DataUtil.GetIconName(ICON_TYPE.HONOR_TITLE, (int)DataUtil.GetLong(json, "icon"));
            JSONObject buff_json = json["buff"];
            for (int i = 0; JSONObject.IsValid(buff_json) && i < buff_json.list.Count; i++)
            {
                title.m_buff_list.Add(ParseBuffInfoBrief(buff_json[i]));
            }
        }

        JSONObject holder = GetHolderJson(title_id);
        // When nobody holds the title, m_has_occupy stays false and the holder fields stay unset.
        if (holder != null)
        {
            title.m_has_occupy = true;
            // uid and aid are cut to int here.
            title.m_oocupy_player_id = (int)DataUtil.GetLong(holder, "uid");
            title.m_occupy_player_name = DataUtil.GetString(holder, "uname");
            title.m_occupy_al_nick = DataUtil.GetString(holder, "al_nick");
            title.m_oocupy_alliance_id = (int)DataUtil.GetLong(holder, "aid");
            title.m_grant_alliance_id = (int)DataUtil.GetLong(holder, "grant_aid");
            title.m_grant_player_id = (int)DataUtil.GetLong(holder, "grant_uid");
        }
        return title;
    }

    /// <summary>
    /// Titles held by a player.
    /// </summary>
    public static List<Title> GetTargetUserTitleList(long uid)
    {
        List<Title> list = new List<Title>();
        JSONObject holders = GetHolderList();
        // A player holding two titles gets two entries, in holder order; a player with none gets
        // an empty list.
        for (int i = 0; JSONObject.IsValid(holders) && i < holders.list.Count; i++)
        {
            if (DataUtil.GetLong(holders[i], "uid") == uid)
            {
                // Each match reads all three tables again through GetTitle.
                list.Add(GetTitle((int)DataUtil.GetLong(holders[i], "id")));
            }
        }
        return list;
    }

    public static bool IsKing(List<int> title_id_list)
    {
        return HasType(title_id_list, TITLE_TYPE.KING);
    }

    public static bool IsGovernor(List<int> title_id_list)
    {
        return HasType(title_id_list, TITLE_TYPE.GOVERNOR);
    }

    public static bool IsGovernor(List<Title> title_list)
    {
        // This overload checks titles that are already parsed, while the id overload looks the
        // types up.
        return title_list.Exists(x => x.m_type == (int)TITLE_TYPE.GOVERNOR);
    }

    /// <summary>
    /// Tile of the manor whose title gives this boost, -1 when none does.
    /// </summary>
    public static int GetTitleCoord(int buff_type)
    {
        JSONObject titles = GetGameDataSection();
        // Scans titles in the section's key order and returns the first whose buff list has the
        // type; titles.list[i] is the value for keys[i].
        for (int i = 0; JSONObject.IsValid(titles) && titles.keys != null && i < titles.keys.Count; i++)
        {
            JSONObject buff_json = titles.list[i]["buff"];
            for (int j = 0; JSONObject.IsValid(buff_json) && j < buff_json.list.Count; j++)
            {
                // Element 0 of a buff entry is its buff id, which is compared with buff_type.
                if (buff_json[j][0].l == buff_type)
                {
                    return (int)DataUtil.GetLong(titles.list[i], "tile_id");
                }
            }
        }
        return -1;
    }

    private static bool HasType(List<int> title_id_list, TITLE_TYPE type)
    {
        // A null list or no match gives false; the first title of the type ends the scan.
        for (int i = 0; title_id_list != null && i < title_id_list.Count; i++)
        {
            JSONObject json = GetTitleJson(title_id_list[i]);
            if (JSONObject.IsValid(json) && DataUtil.GetLong(json, "type") == (int)type)
            {
                return true;
            }
        }
        return false;
    }

    private static BuffInfoBrief ParseBuffInfoBrief(JSONObject json)
    {
        BuffInfoBrief brief = new BuffInfoBrief();
        brief.m_id = (int)json[0].l;
        brief.m_bonus = (int)json[1].l;
        // The bound type is optional; an entry with fewer than four elements counts as type 0.
        brief.m_bound_type = json.Count > 3 ? (int)json[3].l : 0;
        // Bound type 1 values are in hundredths.
        if (brief.m_bound_type == 1)
        {
            // This is integer division, so 1550 becomes 15 and the remainder is lost.
            brief.m_bonus = brief.m_bonus / 100;
        }
        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_INFO, brief.m_id);
        brief.m_name = BuffInfoModel.GetBuffName(brief.m_id);
        return brief;
    }

    private static JSONObject GetHolderJson(int title_id)
    {
        JSONObject holders = GetHolderList();
        for (int i = 0; JSONObject.IsValid(holders) && i < holders.list.Count; i++)
        {
            // The first holder entry with the id wins.
            if (DataUtil.GetLong(holders[i], "id") == title_id)
            {
                return holders[i];
            }
        }
        return null;
    }

    private static JSONObject GetHolderList()
    {
        DataTable table = DataManager.GetTable("svr_title_list");
        // This is null when the table is not loaded, and callers check the result with IsValid.
        return table != null ? table.m_data : null;
    }

    private static JSONObject GetTitleJson(int title_id)
    {
        JSONObject titles = GetGameDataSection();
        // Keys are the id as text, so title 7 is looked up as "7".
        return JSONObject.IsValid(titles) ? titles[title_id.ToString()] : null;
    }

    private static JSONObject GetGameDataSection()
    {
        DataTable table = DataManager.GetTable("op_game_data");
        // The section is null when op_game_data is missing or invalid.
        return table != null && JSONObject.IsValid(table.m_data) ? table.m_data["title"] : null;
    }

    private static string GetText(int title_id, string field)
    {
        DataTable table = DataManager.GetTable("op_doc_data");
        JSONObject titles = table != null && JSONObject.IsValid(table.m_data) ? table.m_data["title"] : null;
        JSONObject entry = JSONObject.IsValid(titles) ? titles[title_id.ToString()] : null;
        // The fallback also covers an entry that lacks the field.
        return JSONObject.IsValid(entry) && JSONObject.IsValid(entry[field]) ? entry[field].str : "#title:" + title_id;
    }
}
