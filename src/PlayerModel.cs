/*
 * Turns player records from data tables into PlayerDetail objects through the shared
 * ParsePlayerDetail. GetSelfPlayerDetail parses svr_player and caches the result against the
 * table's sequence number. GetPlayerDetail parses svr_player_info again on every call, after the
 * RequestPlayerInfo request has been answered. The small helpers read single svr_player fields or
 * build server requests, and Clear drops the cache.
 */
using System.Collections.Generic;

/// <summary>
/// The player's own record, svr_player: uid, uname, level, exp, age, force, force_kill, sid, kid,
/// aid, al_name, al_nick, al_pos, loyalty [cur, daily, today, total], vip_level, vip_point,
/// vip_etime, avatar, hero_name, hero_avatar, hero_status, hero_status_etime, hero_plan_id,
/// remain_point, remain_monster_point, equip, title (title ids), help_bubble, newhand_al_status, desc.
/// </summary>
public class PlayerModel
{
    // Titles given by the king (throne) and by the governors of the provinces.
    private const int TITLE_KING = 1;
    /// <summary>
    /// Governor titles run from 2 to 9 inclusive.
    /// </summary>
    private const int TITLE_GOVERNOR_MIN = 2;
    private const int TITLE_GOVERNOR_MAX = 9;
    // Label of title n is TITLE_LABEL_BASE + n.
    private const int TITLE_LABEL_BASE = 78000;

    /// <summary>
    /// A value of -1 means nothing is cached yet; Clear sets it back to -1 so the next read parses
    /// again.
    /// </summary>
    private static long s_detail_seq = -1;
    /// <summary>
    /// Every cache hit returns this same object, so a caller that edits it changes the cached
    /// record, as action_refresh_player_name does when it sets the name.
    /// </summary>
    private static PlayerDetail s_detail;

    public static void Clear()
    {
        s_detail_seq = -1;
        s_detail = new PlayerDetail();
    }

    public static PlayerDetail GetSelfPlayerDetail()
    {
        DataTable table = DataManager.GetTable("svr_player");
        // A missing or invalid table gives a new empty detail with an empty title list and leaves
        // the cache as it is.
        if (table == null || !JSONObject.IsValid(table.m_data))
        {
            PlayerDetail empty = new PlayerDetail();
            empty.m_title_list = new List<int>();
            return empty;
        }
        // For example, if sequence 5 was parsed earlier and is still 5, the same object comes
        // back; after the table moves to 6, it is parsed again.
        if (table.m_seq_num == s_detail_seq)
        {
            return s_detail;
        }
        s_detail = ParsePlayerDetail(table.m_data);
        s_detail_seq = table.m_seq_num;
        return s_detail;
    }

    /// <summary>
    /// Another player's record, svr_player_info (the answer to RequestPlayerInfo), in svr_player's layout.
    /// </summary>
    public static PlayerDetail GetPlayerDetail()
    {
        DataTable table = DataManager.GetTable("svr_player_info");
        // A missing table is parsed as an empty JSON object.
        JSONObject json = table != null && JSONObject.IsValid(table.m_data) ? table.m_data : new JSONObject(JSONObject.Type.OBJECT);
        return ParsePlayerDetail(json);
    }

    public static MdNetParam RequestPlayerInfo(int uid)
    {
        // key0 carries the uid; the answer is read later through GetPlayerDetail.
        MdNetParam param = new MdNetParam(Const.s_server_url, "player_info_get");
        param.AddParam("key0", uid);
        return param;
    }

    /// <summary>
    /// stat: the profile's numbers by section [[...], ...]; hero_captor: who holds the hero {uid,
    /// al_nick, uname, can_kill, join_time, can_kill_time, auto_release_time, pos (tile id), sid}.
    /// </summary>
    private static PlayerDetail ParsePlayerDetail(JSONObject json)
    {
        PlayerDetail detail = new PlayerDetail();
        detail.m_user_id = (int)DataUtil.GetLong(json, "uid");
        detail.m_user_name = DataUtil.GetString(json, "uname");
        detail.m_level = (int)DataUtil.GetLong(json, "level");
        detail.m_exp = (int)DataUtil.GetLong(json, "exp");
        detail.m_age = (int)DataUtil.GetLong(json, "age");
        detail.m_purple_coin_num = (int)DataUtil.GetLong(json, "purple_coin");
        detail.m_force = DataUtil.GetLong(json, "force");
        detail.m_force_kill = DataUtil.GetLong(json, "force_kill");
        // Without sid, the current server id is used.
        detail.m_svr_id = json.HasField("sid") ? (int)DataUtil.GetLong(json, "sid") : UserData.GetServerId();
        detail.m_kid = (int)DataUtil.GetLong(json, "kid");
        // Always the own city, even when parsing another player's record.
        detail.m_city_pos = UserData.GetCityId();
        detail.m_alliance_id = (int)DataUtil.GetLong(json, "aid");
        detail.m_alliance_name = DataUtil.GetString(json, "al_name");
        detail.m_alliance_nick_name = DataUtil.GetString(json, "al_nick");
        detail.m_alliance_position_id = (int)DataUtil.GetLong(json, "al_pos");
        JSONObject loyalty = json["loyalty"];
        // The loyalty array is read by position; entries past its end read as 0, so [10,2] gives
        // cur 10, daily 2, today 0 and total 0.
        detail.m_cur_loyalty = (int)GetAt(loyalty, 0);
        detail.m_daily_loyalty = (int)GetAt(loyalty, 1);
        detail.m_today_loyalty = (int)GetAt(loyalty, 2);
        detail.m_total_loyalty = (int)GetAt(loyalty, 3);
        detail.m_vip_level = (int)DataUtil.GetLong(json, "vip_level");
        detail.m_vip_point = (int)DataUtil.GetLong(json, "vip_point");
        detail.m_vip_end_time = DataUtil.GetLong(json, "vip_etime");
        detail.m_player_icon_id = (int)DataUtil.GetLong(json, "avatar");
        detail.m_player_icon_name = DataUtil.GetIconName(ICON_TYPE.AVATAR, detail.m_player_icon_id);
        // The user icon and the player icon both come from avatar.
        detail.m_user_icon_name = detail.m_player_icon_name;
        detail.m_hero_name = DataUtil.GetString(json, "hero_name");
        detail.m_hero_icon_id = (int)DataUtil.GetLong(json, "hero_avatar");
        detail.m_hero_icon_name = DataUtil.GetIconName(ICON_TYPE.AVATAR, detail.m_hero_icon_id);
        // The hero avatar id gives both a small AVATAR icon name and a big HERO icon name.
        detail.m_hero_icon_name_big = DataUtil.GetIconName(ICON_TYPE.HERO, detail.m_hero_icon_id);
        detail.m_hero_status = (int)DataUtil.GetLong(json, "hero_status");
        detail.m_hero_plan_id = (int)DataUtil.GetLong(json, "hero_plan_id");
        detail.m_remain_point = (int)DataUtil.GetLong(json, "remain_point");
        detail.m_remain_monster_point = (int)DataUtil.GetLong(json, "remain_monster_point");
        detail.m_equip_json = json["equip"];
        detail.m_newhand_alliance_status = (int)DataUtil.GetLong(json, "newhand_al_status");
        detail.m_player_desc = DataUtil.GetString(json, "desc");
        // Every parsed record is marked online.
        detail.m_is_on_line = true;
        detail.m_title_list = new List<int>();
        JSONObject title = json["title"];
        // A missing title array leaves the list empty; each id is cast from long to int.
        for (int i = 0; title != null && i < title.Count; i++)
        {
            detail.m_title_list.Add((int)title[i].l);
        }
        detail.m_stat_data = new Dictionary<int, List<long>>();
        JSONObject stat = json["stat"];
        for (int i = 0; stat != null && i < stat.Count; i++)
        {
            // Sections are keyed by their index, so [[1,2],[3]] becomes {0:[1,2], 1:[3]}.
            detail.m_stat_data[i] = new List<long>();
            for (int j = 0; j < stat[i].Count; j++)
            {
                detail.m_stat_data[i].Add(stat[i][j].l);
            }
        }
        JSONObject captor = json["hero_captor"];
        // Read without checking whether hero_captor is present.
        detail.m_hero_captor_brief.m_uid = DataUtil.GetLong(captor, "uid");
        detail.m_hero_captor_brief.m_alliance_nickname = DataUtil.GetString(captor, "al_nick");
        detail.m_hero_captor_brief.m_playr_name = DataUtil.GetString(captor, "uname");
        detail.m_hero_captor_brief.m_can_kill = DataUtil.GetInt(captor, "can_kill");
        detail.m_hero_captor_brief.m_join_time = DataUtil.GetLong(captor, "join_time");
        detail.m_hero_captor_brief.m_can_kill_time = DataUtil.GetLong(captor, "can_kill_time");
        detail.m_hero_captor_brief.m_auto_release_time = DataUtil.GetLong(captor, "auto_release_time");
        detail.m_hero_captor_brief.m_pos_id = DataUtil.GetInt(captor, "pos");
        detail.m_hero_captor_brief.m_sid = DataUtil.GetInt(captor, "sid");
        return detail;
    }

    public static int Age()
    {
        DataTable table = DataManager.GetTable("svr_player");
        // Gives 0 when the table is missing.
        return table != null ? (int)DataUtil.GetLong(table.m_data, "age") : 0;
    }

    /// <summary>
    /// The name of the king or governor title among these, or empty.
    /// </summary>
    public static string IsKingOrGovernor(List<int> title_list)
    {
        // A null list gives an empty string, and the first matching title wins: [5,1] returns the
        // label for 5.
        for (int i = 0; title_list != null && i < title_list.Count; i++)
        {
            int title = title_list[i];
            if (title == TITLE_KING || (title >= TITLE_GOVERNOR_MIN && title <= TITLE_GOVERNOR_MAX))
            {
                // For example, the king title 1 gives label 78001.
                return DocmData.GetLabel(TITLE_LABEL_BASE + title);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// When the hero's status (captured, dead...) ends, or -1 when it is not timed.
    /// </summary>
    public static long GetHeroStatusUpdateTime()
    {
        DataTable table = DataManager.GetTable("svr_player");
        long time = table != null ? DataUtil.GetLong(table.m_data, "hero_status_etime") : 0;
        // An end time that is not later than the current game time gives -1; with no table, the
        // time is 0, which also gives -1.
        return time > TimerManager.GameTime() ? time : -1;
    }

    public static bool HasHelpBubble()
    {
        DataTable table = DataManager.GetTable("svr_player");
        // True only when help_bubble is positive.
        return table != null && DataUtil.GetLong(table.m_data, "help_bubble") > 0;
    }

    public static MdNetParam RequestReviveSelfHero()
    {
        // The request carries no parameters.
        return new MdNetParam(Const.s_server_url, "hero_revive");
    }

    private static long GetAt(JSONObject json, int index)
    {
        // Returns 0 for null, for a non-array, or for an index past the end.
        return json != null && json.type == JSONObject.Type.ARRAY && index < json.Count ? json[index].l : 0;
    }
}
