/*
 * Keeps a queue of broadcasts that are new since the last poll. s_last_tick holds the highest tick
 * already queued. Init clears the queue and sets the tick back to -1, so the next update queues
 * every entry in the table.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Server broadcasts from svr_broadcast: an array of {tick, category, sub_category, type, params,
/// action, action_params}. Each UpdateBroadcast queues the entries newer than the last tick seen;
/// the chat takes them from the junior list and clears it.
/// </summary>
public class BroadcastModel
{
    private static List<BroadcastBrief> s_junior_list = new List<BroadcastBrief>();
    private static long s_last_tick = -1;

    public static void Init()
    {
        s_junior_list.Clear();
        s_last_tick = -1;
    }

    public static void UpdateBroadcast()
    {
        DataTable table = DataManager.GetTable("svr_broadcast");
        JSONObject list = table != null ? table.m_data : null;
        // The new highest tick is kept in a local and stored only after the loop, so every entry
        // in one pass is compared against the old tick. For example, with a last tick of 100 and
        // table ticks 105 then 102, both are queued and the tick becomes 105.
        long last_tick = s_last_tick;
        for (int i = 0; JSONObject.IsValid(list) && i < list.list.Count; i++)
        {
            BroadcastBrief brief = ParseBroadcast(list[i]);
            // An entry whose tick equals the last one seen counts as already queued.
            if (brief.m_tick_time <= s_last_tick)
            {
                continue;
            }
            s_junior_list.Add(brief);
            if (brief.m_tick_time > last_tick)
            {
                last_tick = brief.m_tick_time;
            }
        }
        // A missing or empty table leaves the tick unchanged.
        s_last_tick = last_tick;
    }

    public static List<BroadcastBrief> GetJuniorBroadcastList()
    {
        // Callers get a copy, so a later update or clear does not change a list they are reading.
        return new List<BroadcastBrief>(s_junior_list);
    }

    public static void ClearJuniorBroadcastList()
    {
        s_junior_list.Clear();
    }

    private static BroadcastBrief ParseBroadcast(JSONObject json)
    {
        BroadcastBrief brief = new BroadcastBrief();
        brief.m_valid = true;
        brief.m_tick_time = DataUtil.GetLong(json, "tick");
        brief.m_category = (int)DataUtil.GetLong(json, "category");
        brief.m_sub_category = (int)DataUtil.GetLong(json, "sub_category");
        brief.m_type = (int)DataUtil.GetLong(json, "type");
        brief.m_label_params = DataUtil.GetString(json, "params");
        brief.m_action = DataUtil.GetString(json, "action");
        brief.m_action_params = new Hashtable();
        JSONObject action_params = json["action_params"];
        // Action params are read only when the object has keys; otherwise the hashtable stays
        // empty.
        for (int i = 0; JSONObject.IsValid(action_params) && action_params.keys != null && i < action_params.keys.Count; i++)
        {
            JSONObject value = action_params.list[i];
            if (value.type == JSONObject.Type.NUMBER)
            {
                // Numbers are stored as int, truncated from the long value.
                brief.m_action_params[action_params.keys[i]] = (int)value.l;
            }
            else
            {
                // Strings keep their text; any other JSON value is stored as its JSON text.
                brief.m_action_params[action_params.keys[i]] = value.type == JSONObject.Type.STRING ? value.str : value.ToString();
            }
        }
        return brief;
    }
}
