using System.Collections.Generic;

/// <summary>
/// Captured heroes. svr_jail lists the heroes held in the player's own prison, svr_prison_info the
/// heroes held at a world-map tile (the answer to RequestPrisonInfo). Both are arrays of
/// {owner: [uid, alliance nick, name], hero: [hero id, name, level, status], join_time,
/// can_kill_time, auto_release_time, action_id, start_time, end_time}.
/// </summary>
public class JailModel
{
    public static bool IsCaptureHero()
    {
        return GetBriefList("svr_jail").Count > 0;
    }

    /// <summary>
    /// The next time a held hero can be executed or is released, long.MaxValue when none is ahead.
    /// </summary>
    public static long GetNearestEndTime()
    {
        long now = TimerManager.GameTime();
        long nearest = long.MaxValue;
        List<JailBrief> list = GetBriefList("svr_jail");
        for (int i = 0; i < list.Count; i++)
        {
            JailTimeStamp stamp = list[i].m_jail_time_stamp;
            if (stamp.m_can_kill_time > now && stamp.m_can_kill_time < nearest)
            {
                nearest = stamp.m_can_kill_time;
            }
            if (stamp.m_auto_release_time > now && stamp.m_auto_release_time < nearest)
            {
                nearest = stamp.m_auto_release_time;
            }
        }
        return nearest;
    }

    public static List<JailBrief> GetWorldMapPrisonBriefList()
    {
        return GetBriefList("svr_prison_info");
    }

    /// <summary>
    /// Asks for the heroes held at a tile: key0 server id, key1 tile id.
    /// </summary>
    public static MdNetParam RequestPrisonInfo(MapTileBase tile)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "prison_info");
        param.AddParam("key0", tile.m_server_id);
        param.AddParam("key1", tile.m_tile_id);
        return param;
    }

    private static List<JailBrief> GetBriefList(string table_name)
    {
        List<JailBrief> list = new List<JailBrief>();
        DataTable table = DataManager.GetTable(table_name);
        JSONObject json = table != null ? table.m_data : null;
        for (int i = 0; JSONObject.IsValid(json) && i < json.list.Count; i++)
        {
            list.Add(ParseJailBrief(json[i]));
        }
        return list;
    }

    private static JailBrief ParseJailBrief(JSONObject json)
    {
        JailBrief brief = new JailBrief();
        JSONObject owner = json["owner"];
        if (JSONObject.IsValid(owner))
        {
            brief.m_uid = owner[0].l;
            brief.m_alliance_nickname = owner[1].str;
            brief.m_playr_name = owner[2].str;
        }
        JSONObject hero = json["hero"];
        if (JSONObject.IsValid(hero))
        {
            brief.m_hero_icon_id = (int)hero[0].l;
            brief.m_hero_name = hero[1].str;
            brief.m_hero_level = (int)hero[2].l;
            brief.m_hero_status = (int)hero[3].l;
            brief.m_hero_icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_BIG, brief.m_hero_icon_id);
            brief.m_hero_small_icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SMALL, brief.m_hero_icon_id);
        }
        brief.m_jail_time_stamp.m_join_time = (int)DataUtil.GetLong(json, "join_time");
        brief.m_jail_time_stamp.m_can_kill_time = (int)DataUtil.GetLong(json, "can_kill_time");
        brief.m_jail_time_stamp.m_auto_release_time = (int)DataUtil.GetLong(json, "auto_release_time");
        brief.m_jail_time_stamp.m_action_id = DataUtil.GetLong(json, "action_id");
        brief.m_jail_action_time.m_start_time = (int)DataUtil.GetLong(json, "start_time");
        brief.m_jail_action_time.m_end_time = (int)DataUtil.GetLong(json, "end_time");
        brief.m_jail_action_time.m_cost_time = brief.m_jail_action_time.m_end_time - brief.m_jail_action_time.m_start_time;
        return brief;
    }
}
