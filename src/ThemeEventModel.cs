/*
 * Reads the kvk entry's "basic" object from the svr_kvk_event_list table and caches two parts of
 * it in statics: the status, via SetKvkStatus, and the kingdom ids, via SetKvkKindomIdList.
 * IsEnemiesCity reads only these caches, so it follows the table as of the last calls to both
 * setters. HasKvkEvent and GetKvkEventDetail read the table again on each call. ParseKvkEventBrief
 * turns a basic object passed in by its caller into a list entry.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The kingdom-versus-kingdom (kvk) theme event, from svr_kvk_event_list {basic: {id, status,
/// begin, end, order, sid_list, title, content, theme_info}}. Status 1 means the event is running;
/// the kingdoms in sid_list other than the player's own are then enemies.
/// </summary>
public class ThemeEventModel
{
    // Event type of the kvk entry in the event list (not part of EventType).
    private const int KVK_EVENT_TYPE = 1001;
    private const int KVK_STATUS_RUNNING = 1;

    private static int s_kvk_status = 0;
    private static List<int> s_kvk_kindom_id_list = new List<int>();

    /// <summary>
    /// Called on each svr_kvk_event_list update.
    /// </summary>
    public static void SetKvkStatus(Hashtable param)
    {
        JSONObject basic = GetKvkBasic();
        // param is not read; the status comes from the table. A missing basic or status gives 0,
        // which counts as not running.
        s_kvk_status = JSONObject.IsValid(basic) && JSONObject.IsValid(basic["status"]) ? (int)basic["status"].l : 0;
    }

    public static int GetKvkStatus()
    {
        return s_kvk_status;
    }

    public static void SetKvkKindomIdList()
    {
        // A new list replaces the old one, so a list returned earlier by GetKvkKindomIdList keeps
        // the old ids.
        s_kvk_kindom_id_list = new List<int>();
        JSONObject basic = GetKvkBasic();
        JSONObject sid_list = JSONObject.IsValid(basic) ? basic["sid_list"] : null;
        // A missing sid_list leaves the list empty.
        for (int i = 0; JSONObject.IsValid(sid_list) && i < sid_list.list.Count; i++)
        {
            s_kvk_kindom_id_list.Add((int)sid_list[i].l);
        }
    }

    public static List<int> GetKvkKindomIdList()
    {
        return s_kvk_kindom_id_list;
    }

    /// <summary>
    /// An event is listed and has not ended.
    /// </summary>
    public static bool HasKvkEvent()
    {
        JSONObject basic = GetKvkBasic();
        // The status is not checked here. A missing end gives false.
        return JSONObject.IsValid(basic) && JSONObject.IsValid(basic["end"]) && basic["end"].l > TimerManager.GameTime();
    }

    public static bool IsEnemiesCity(int sid)
    {
        // Example: status 1, own kingdom 5 and sid_list [5, 8]. Then 8 is an enemy, while 5 (own)
        // and 9 (not listed) are not.
        return s_kvk_status == KVK_STATUS_RUNNING && sid != UserData.KindomId && s_kvk_kindom_id_list.Contains(sid);
    }

    public static EventBrief ParseKvkEventBrief(JSONObject basic)
    {
        EventBrief brief = new EventBrief();
        // Without a valid basic, the brief keeps INVALID_ID and only has the kvk name and icon.
        brief.m_id = EventBrief.INVALID_ID;
        brief.m_event_type = KVK_EVENT_TYPE;
        brief.m_name = DocmData.GetLabel(14163);
        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.EVENT_TYPE, KVK_EVENT_TYPE);
        if (JSONObject.IsValid(basic))
        {
            brief.m_id = DataUtil.GetLong(basic, "id");
            brief.m_event_status = (int)DataUtil.GetLong(basic, "status");
            brief.m_begin_time = DataUtil.GetLong(basic, "begin");
            brief.m_end_time = DataUtil.GetLong(basic, "end");
            brief.m_order = (int)DataUtil.GetLong(basic, "order");
        }
        return brief;
    }

    public static ThemeEventDetail GetKvkEventDetail()
    {
        ThemeEventDetail detail = new ThemeEventDetail();
        JSONObject basic = GetKvkBasic();
        if (!JSONObject.IsValid(basic))
        {
            // Without a basic, an empty detail is returned.
            return detail;
        }
        detail.m_basic.m_id = DataUtil.GetLong(basic, "id");
        detail.m_basic.m_theme_status = (int)DataUtil.GetLong(basic, "status");
        detail.m_basic.m_begin_time = DataUtil.GetLong(basic, "begin");
        detail.m_basic.m_end_time = DataUtil.GetLong(basic, "end");
        detail.m_basic.m_is_kingdom = 1;
        detail.m_basic.m_title = DataUtil.GetString(basic, "title");
        detail.m_basic.m_content = DataUtil.GetString(basic, "content");
        detail.m_basic.m_theme_info = DataUtil.GetString(basic, "theme_info");
        return detail;
    }

    private static JSONObject GetKvkBasic()
    {
        DataTable table = DataManager.GetTable("svr_kvk_event_list");
        // Null when the table or its data is missing; callers test the result with
        // JSONObject.IsValid.
        return table != null && JSONObject.IsValid(table.m_data) ? table.m_data["basic"] : null;
    }
}
