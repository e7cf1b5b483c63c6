/*
 * Builds event summaries from the server event tables, caches them, and answers questions about
 * them: which events are running, which one changes state next, and which one has just started and
 * should raise a tip. GetEventBriefList is the hub. It rebuilds the static m_brief_list only when
 * either table's sequence number changes, and most queries call it, so they share that cached
 * list. Details, history and rank rewards are parsed on demand from the same JSON tables. Reward
 * notices are read as a queue from user data: GetTopRewardTips peeks at the head and
 * RemoveTopRewardTips pops it. CheckEventTipsStatus keeps its own snapshot between calls, which
 * Initialize clears, and the request helpers only build network parameters.
 */
using System.Collections.Generic;

/// <summary>
/// Reward tier. In GetRankReward, m_from and m_to bound an inclusive rank band. In GetEventDetail,
/// m_to is the score goal and m_has_get is set once the player's score reaches it.
/// </summary>
public class EventReward
{
    public int m_from;
    public int m_to;
    public List<Reward> m_reward_list;
    public bool m_has_get;
}

/// <summary>
/// Summary of one event slot. Entries whose m_id equals INVALID_ID are placeholders for slots with
/// no live data, and GetActiveEventBriefList filters them out. A default-constructed value has m_id
/// 0, not INVALID_ID.
/// </summary>
public struct EventBrief
{
    public static long INVALID_ID = -1L;

    public long m_id;
    public int m_event_type;
    public int m_content_type;
    public int m_event_status;
    public string m_name;
    public string m_icon_name;
    public long m_begin_time;
    public long m_end_time;
    public int m_order;
    public bool m_is_send_tips;
}

/// <summary>
/// One entry of the reward notice queue. Init must run before use, because a default struct leaves
/// both lists null and ParseRewardTip adds to m_goal_list.
/// </summary>
public struct EventRewardTipDetail
{
    public long m_id;
    //活动类型
    public int m_event_type;
    //奖励类型(目标奖励/排名奖励)
    public int m_reward_type;
    //排名
    public int m_rank;
    //已经达到的目标
    public int m_reached_goal;
    //积分是否还有下级
    public bool m_has_next;

    public int m_score;
    public List<int> m_goal_list;
    public List<Reward> m_reward_list;

    /// <summary>
    /// Sets both type fields to -1 so that a tip whose JSON is invalid keeps -1 rather than 0;
    /// ParseRewardTip never fills m_has_next, so it stays false.
    /// </summary>
    public void Init()
    {
        m_event_type = -1;
        m_reward_type = -1;
        m_rank = 0;
        m_reached_goal = 0;
        m_has_next = false;
        m_score = 0;
        m_goal_list = new List<int>();
        m_reward_list = new List<Reward>();
    }
}
public static class EventModel
{
    /// <summary>
    /// Set while the event window is shown, so reward notices wait until it closes.
    /// </summary>
    public static bool IsEventWindowOpen = false;

    /// <summary>
    /// Event type used for the KvK entry; it selects the KvK title in GetEventTypeTitle and the
    /// separate history command in RequestEventHistory.
    /// </summary>
    private const int KVK_EVENT_TYPE = 1001;

    private static bool m_has_checked = false;
    /// <summary>
    /// The brief list as seen on the previous CheckEventTipsStatus call; the next call compares it
    /// with the current list to detect status changes.
    /// </summary>
    private static List<EventBrief> m_last_list_tips = new List<EventBrief>();
    /// <summary>
    /// Sequence numbers of the two tables at the last rebuild. GetEventBriefList reuses
    /// m_brief_list while both still match, so setting either to a value that differs from its
    /// table's forces a rebuild.
    /// </summary>
    public static long m_event_brief_seq = -1;
    public static long m_kvk_event_brief_seq = -1;
    private static List<EventBrief> m_brief_list = new List<EventBrief>();

    /// <summary>
    /// Display order for each slot index of svr_event_list, e.g. slot 0 gets 10 and slot 3 gets 6.
    /// The list is sorted ascending, so higher slots come first, and slots 9 to 13 all share 0.
    /// </summary>
    private static readonly int[] m_default_orders =
    {
        10, 9, 8, 6, 5, 4, 3, 2, 1, 0, 0, 0, 0, 0
    };

    /// <summary>
    /// Clears the tip snapshot, so the next CheckEventTipsStatus has nothing to compare against and
    /// reports no tip; always returns 0.
    /// </summary>
    public static int Initialize()
    {
        m_has_checked = false;
        m_last_list_tips = new List<EventBrief>();
        return 0;
    }

    /// <summary>
    /// Returns a brief flagged with m_is_send_tips for an event type whose status was 0 in the
    /// previous snapshot and is 1 now, or a default brief if no type changed. A previous entry with
    /// begin time 0 only counts within 30 time units of the new begin time, so begin 1000 with now
    /// 1040 is skipped. The break leaves only the inner loop, so when several types changed, the
    /// last one found wins.
    /// </summary>
    public static EventBrief CheckEventTipsStatus()
    {
        List<EventBrief> temp_list = GetEventBriefList();
        EventBrief ret = new EventBrief();
        long now = TimerManager.GameTime();

        for (int i = 0; i < m_last_list_tips.Count; ++i)
        {
            for (int j = 0; j < temp_list.Count; ++j)
            {
                if (m_last_list_tips[i].m_event_type == temp_list[j].m_event_type &&
                    m_last_list_tips[i].m_event_status == 0 &&
                    temp_list[j].m_event_status == 1)
                {
                    if (m_last_list_tips[i].m_begin_time == 0 && now > temp_list[j].m_begin_time + 30L)
                    {
                        continue;
                    }
                    else
                    {
                        ret = temp_list[j];
                        ret.m_is_send_tips = true;
                        m_has_checked = true;
                        break;
                    }
                }
            }
        }
        // Keeps the current list as the next snapshot. When the tables have not changed, this is
        // the same object as the cache, so the next comparison sees identical statuses and yields
        // no tip.
        m_last_list_tips = temp_list;
        return ret;
    }

    /// <summary>
    /// True when any entry has status 1 and an end time still in the future.
    /// </summary>
    public static bool HasGoningEvent()
    {
        long now_time = TimerManager.GameTime();
        List<EventBrief> list = GetEventBriefList();

        for (int i = 0; i < list.Count; ++i)
        {
            if(list[i].m_event_status == 1 && list[i].m_end_time > now_time)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the brief list from svr_event_list and svr_kvk_event_list, or returns the cached
    /// list unchanged. Callers receive the cached object itself, so changing it changes what every
    /// other query sees.
    /// </summary>
    public static List<EventBrief> GetEventBriefList()
    {
        DataTable data_table = new DataTable();
        DataTable kvk_data_table = new DataTable();
        data_table = DataManager.GetTable("svr_event_list"); 
        kvk_data_table = DataManager.GetTable("svr_kvk_event_list");
        // Both tables are required. If either is missing, a new empty list is returned and the
        // cache and sequence numbers stay as they were.
        if (data_table == null || kvk_data_table == null)
        {
            return new List<EventBrief>();
        }
        if (data_table.m_seq_num == m_event_brief_seq && kvk_data_table.m_seq_num == m_kvk_event_brief_seq)
        {
            return m_brief_list;
        }
        m_event_brief_seq = data_table.m_seq_num;
        m_kvk_event_brief_seq = kvk_data_table.m_seq_num;
        m_brief_list = new List<EventBrief>();

        if (data_table != null && JSONObject.IsValid(data_table.m_data))
        {
            JSONObject json_obj = data_table.m_data;

            for (int i = 0; i < json_obj.list.Count; ++i)
            {
                // Placeholder for slot i: invalid id, status -1, and icon and name chosen with the
                // slot index as the event type, so the slot still appears when it has no live
                // data.
                EventBrief temp = new EventBrief();
                temp.m_id = EventBrief.INVALID_ID;
                temp.m_event_type = i;
                temp.m_event_status = -1;
                temp.m_icon_name = DataUtil.GetIconName(77, temp.m_event_type);
                temp.m_name = GetEventTypeTitle(temp.m_event_type);

                JSONObject event_json = json_obj[i];

                if(JSONObject.IsValid(event_json))
                {
                    long time_now = TimerManager.GameTime();
                    JSONObject basic_json = event_json["basic"];
                    // Only events whose end is still ahead replace the placeholder.
                    // ParseEventBrief returns a whole new brief, so the event type then comes from
                    // the JSON rather than from the index.
                    if(basic_json["end"].l > time_now)
                    {
                       temp = ParseEventBrief(basic_json);
                    }
                }
                // The slot's default order overrides the order ParseEventBrief read from the JSON.
                temp.m_order = m_default_orders[i];
                m_brief_list.Add(temp);
            }
           
        }
        if (kvk_data_table != null && JSONObject.IsValid(kvk_data_table.m_data))
        {
            // The KvK entry is appended after the slots and sorted with them by its own m_order.
            JSONObject kvk_basic_json = kvk_data_table.m_data["basic"];
            EventBrief kvk_brief = ThemeEventModel.ParseKvkEventBrief(kvk_basic_json);
            m_brief_list.Add(kvk_brief);
        }
        // Sorts ascending by m_order. List.Sort is not stable, so entries with equal order may
        // come out in any sequence.
        m_brief_list.Sort((EventBrief e_x, EventBrief e_y) =>
                {
                    return e_x.m_order.CompareTo(e_y.m_order);
                });

        return m_brief_list;
    }

    /// <summary>
    /// True if any event in svr_event_list has a teleport window that strictly contains now and
    /// lists sid. At exactly begin_time or end_time, the window counts as closed.
    /// </summary>
    public static bool IsValidServerToMove(int sid)
    {
        DataTable data_table = DataManager.GetTable("svr_event_list");
        if (data_table != null && JSONObject.IsValid(data_table.m_data))
        {
            JSONObject json_obj = data_table.m_data;
            for (int i = 0; i < json_obj.list.Count; ++i)
            {
                JSONObject temp_json = json_obj[i];
                if (JSONObject.IsValid(temp_json["teleport"]))
                {
                    long time_now = TimerManager.GameTime();
                    if (time_now > temp_json["teleport"]["begin_time"].l && time_now < temp_json["teleport"]["end_time"].l)
                    {
                        for (int j = 0; j < temp_json["teleport"]["sid_list"].list.Count; ++j)
                        {
                            if (temp_json["teleport"]["sid_list"].list[j].n1 == sid)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sets top_icon from the first sorted entry, placeholder or not, and falls back to the type 0
    /// icon when the list is empty. Returns only the entries with a real id.
    /// </summary>
    public static List<EventBrief> GetActiveEventBriefList(ref string top_icon)
    {
        List<EventBrief> event_brief_list = GetEventBriefList();
        if (event_brief_list.Count > 0)
        {
            top_icon = event_brief_list[0].m_icon_name;
        }
        else
        {
            top_icon = DataUtil.GetIconName(77, 0);
        }
        List<EventBrief> ret = new List<EventBrief>();
       
        foreach (var list in event_brief_list)
        {
            if (list.m_id != EventBrief.INVALID_ID)
            {
                ret.Add(list);
            }
        }
        return ret;
    }

    /// <summary>
    /// Finds the event whose end time is the earliest still ahead. If none qualifies, the index
    /// stays 0 and the first sorted entry is returned; only an empty list gives a default brief.
    /// </summary>
    public static EventBrief GetLastestEventBrief()
    {
        List<EventBrief> event_brief_list = GetEventBriefList();
        int lastest_idx = 0;
        long now = TimerManager.GameTime();
        long last_time_min = long.MaxValue;
        
        for (int i = 0; i < event_brief_list.Count; ++i)
        {
            if (now < event_brief_list[i].m_end_time)
            {
                if (last_time_min > event_brief_list[i].m_end_time)
                {
                    lastest_idx = i;
                    last_time_min = event_brief_list[i].m_end_time;
                }
            }
        }
       
        if (lastest_idx < event_brief_list.Count)
        {
            return event_brief_list[lastest_idx];
        }
        else
        {
            return default(EventBrief);
        }
    }

    /// <summary>
    /// Finds the nearest future status change: running entries (status 1) are timed by their end
    /// and status 0 entries by their begin. Example with now 100: a running event ending at 150
    /// gives 50 and a status 0 event beginning at 120 gives 20, so the latter wins. Ties keep the
    /// earlier entry, and with nothing ahead a default brief with m_id 0 is returned.
    /// </summary>
    public static EventBrief GetLastestStatusChangeEventBrief()
    {
        List<EventBrief> event_brief_list = GetEventBriefList();
        EventBrief ret = new EventBrief();
        long last_time_min = long.MaxValue;
        long now = TimerManager.GameTime();

        for (int i = 0; i < event_brief_list.Count; ++i)
        {
            if (event_brief_list[i].m_event_status == 1)
            {
                long interval = event_brief_list[i].m_end_time - now;
                if (interval > 0L && interval < last_time_min)
                {
                    last_time_min = interval;
                    ret = event_brief_list[i];
                }
            }
            if (event_brief_list[i].m_event_status == 0)
            {
                long interval = event_brief_list[i].m_begin_time - now;
                if (interval > 0L && interval < last_time_min)
                {
                    last_time_min = interval;
                    ret = event_brief_list[i];
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Counts entries with status 0; placeholders have status -1 and are not counted.
    /// </summary>
    public static int GetNewActiveCount()
    {
        int count = 0;
       
        List<EventBrief> event_brief_list = GetEventBriefList();
        for (int i = 0; i < event_brief_list.Count; ++i)
        {
            if (event_brief_list[i].m_event_status == 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Builds the detail of one event from its entry in svr_event_list, keyed by the type as a
    /// string. If the table or the key is missing, the freshly constructed EventDetail is returned
    /// untouched.
    /// </summary>
    public static EventDetail GetEventDetail(int event_type)
    {
        EventDetail ret = new EventDetail();
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_event_list");

        if (data_table != null && JSONObject.IsValid(data_table.m_data))
        {
            JSONObject json_obj = data_table.m_data;

            if (json_obj.HasField(event_type.ToString()))
            {
                JSONObject temp_json = json_obj[event_type.ToString()];

                ret.m_basic = ParseEventBrief(temp_json["basic"]);
                ret.m_basic.m_event_type = event_type;
                // ParseEventBrief leaves the icon empty when the basic block is invalid, so in
                // that case the icon is chosen by the requested type.
                if (string.IsNullOrEmpty(ret.m_basic.m_icon_name))
                {
                    ret.m_basic.m_icon_name = DataUtil.GetIconName(77, event_type);
                }

                if (JSONObject.IsValid(temp_json))
                {
                    ret.m_result = ParseSelfResult(temp_json["result"]["self_result"]);
                    ret.m_score_rule = ParseScoreRule(temp_json["calc_score"]["score_type_list"]);
                    ret.m_goal_reward = ParseRewardDetail(temp_json["reward"]["goal_reward"]);
                    // Marks each goal tier the player's score has reached. A tier counts as got
                    // when its m_to is at most the score, e.g. m_to 500 is got with score 500 and
                    // not with score 499.
                    for (int i = 0; i < ret.m_goal_reward.Count; ++i)
                    {
                        if (ret.m_goal_reward[i].m_to <= ret.m_result.m_score)
                        {
                            ret.m_goal_reward[i].m_has_get = true;
                        }
                    }
                    ret.m_rank_reward = ParseRewardDetail(temp_json["reward"]["rank_reward"]);
                    ret.m_al_member = ParseMemberInfo(temp_json["result"]["self_alliance_member"]);
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Parses every past run of an event type from svr_event_history_list. For each run, m_result
    /// and m_even_reward are filled in step, so index k of one belongs to index k of the other.
    /// </summary>
    public static List<HistoryDetail> GetHistoryDetail(int event_type)
    {
        List<HistoryDetail> detail = new List<HistoryDetail>();
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_event_history_list");

        if (data_table != null && JSONObject.IsValid(data_table.m_data))
        {
            JSONObject event_json = data_table.m_data[event_type.ToString()];

            if (JSONObject.IsValid(event_json))
            {
                for (int i = 0; i < event_json.list.Count; ++i)
                {
                    HistoryDetail temp_detail = new HistoryDetail();
                    temp_detail.m_result = new List<SelfResult>();
                    temp_detail.m_even_reward = new List<EventReward>();
                    temp_detail.m_event_type = -1;

                    JSONObject basic_json = event_json[i]["basic"];
                    temp_detail.m_event_type = basic_json["event_type"].n1;
                    temp_detail.m_content_type = basic_json["type"].n1;
                    temp_detail.m_start_time = basic_json["begin"].l;
                    temp_detail.m_end_time = basic_json["end"].l;
                    temp_detail.m_start_str = Util.UnixTimeToDateTime(temp_detail.m_start_time).ToString();
                    temp_detail.m_end_str = Util.UnixTimeToDateTime(temp_detail.m_end_time).ToString();

                    JSONObject reward_json = event_json[i]["reward"]["rank_reward"];
                    List<EventReward> reward_list = new List<EventReward>();
                    if (JSONObject.IsValid(reward_json))
                    {
                        // Without a valid rank reward block the list stays empty, and
                        // GetRankReward then returns an empty reward for each result.
                        reward_list = ParseRewardDetail(reward_json);
                    }
                    JSONObject result_json = event_json[i]["result"]["rank_result"];
                    if (JSONObject.IsValid(result_json))
                    {
                        for (int j = 0; j < result_json.list.Count; ++j)
                        {
                            SelfResult result = ParseSelfResult(result_json[j]);
                            temp_detail.m_result.Add(result);
                            EventReward reward = GetRankReward(reward_list, result.m_rank);
                            temp_detail.m_even_reward.Add(reward);
                        }
                    }
                    detail.Add(temp_detail);
                }
            }
            else
            {
                // A missing type is only logged; the empty list is still returned.
                Debuger.LogError(event_type + " history not exist.");
            }
        }
        
        return detail;
    }

    /// <summary>
    /// Returns the first tier whose inclusive band holds rank. If none holds it, the last tier in
    /// the list is returned, e.g. tiers 1-1 and 2-5 with rank 9 give the 2-5 tier; only an empty
    /// list yields the fresh empty reward. The result is the tier object from the list itself.
    /// </summary>
    public static EventReward GetRankReward(List<EventReward> reward_list, int rank)
    {
        EventReward ret = new EventReward();
        ret.m_reward_list = new List<Reward>();
        for (int i = 0; i < reward_list.Count; ++i)
        {
            ret = reward_list[i];
            if (rank >= ret.m_from && rank <= ret.m_to)
            {
                return ret;
            }
        }
        return ret;
    }

    /// <summary>
    /// An empty list counts as all rewards got.
    /// </summary>
    public static bool HasGetAllGoalRewards(List<EventReward> reward_list)
    {
        for (int i = 0; i < reward_list.Count; ++i)
        {
            if (!reward_list[i].m_has_get)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Reads one event's basic block. On invalid input, only m_id is set, to INVALID_ID, and every
    /// other field keeps its default.
    /// </summary>
    private static EventBrief ParseEventBrief(JSONObject basic)
    {
        EventBrief ret = new EventBrief();
        ret.m_id = EventBrief.INVALID_ID;
        if (JSONObject.IsValid(basic))
        {
            ret.m_id = basic["id"].l;
            ret.m_event_type = (int)basic["event_type"].l;
            ret.m_content_type = (int)basic["type"].l;
            ret.m_name = GetEventTypeTitle(ret.m_event_type);
            ret.m_event_status = (int)basic["status"].l;
            ret.m_begin_time = basic["begin"].l;
            ret.m_end_time = basic["end"].l;
            ret.m_order = basic["order"].n1;
            ret.m_icon_name = DataUtil.GetIconName(77, ret.m_event_type);
        }
        return ret;
    }

    /// <summary>
    /// Each entry is an array whose first element is the goal type and whose optional second
    /// element scales that goal's points. Example: 20 points with scale 15000 give 20 * 15000 /
    /// 10000 = 30; a scale of 0 or less, or no scale, keeps 20.
    /// </summary>
    private static List<EventScoreRule> ParseScoreRule(JSONObject data)
    {
        List<EventScoreRule> result = new List<EventScoreRule>();

        if (JSONObject.IsValid(data))
        {
            for (int i = 0; i < data.list.Count; ++i)
            {
                EventScoreRule rule = new EventScoreRule();
                rule.m_type = (int)data[i][0].l;
                rule.m_desc = DocmData.GetEventGoalsTitle((int)data[i][0].l);
                rule.m_score = GameData.GetEventGoalsPoint((int)data[i][0].l);
                if (data[i].list.Count >= 2 && (int)data[i][1].l > 0)
                {
                    rule.m_score = rule.m_score * (int)data[i][1].l / 10000f;//万分比
                }
                result.Add(rule);
            }
        }

        return result;
    }

    /// <summary>
    /// Reads reward tiers in JSON order, each with its inclusive from and to bounds and its parsed
    /// reward items.
    /// </summary>
    private static List<EventReward> ParseRewardDetail(JSONObject reward_list)
    {
        List<EventReward> ret = new List<EventReward>();

        if (JSONObject.IsValid(reward_list))
        {
            for (int i = 0; i < reward_list.list.Count; ++i)
            {
                JSONObject temp = reward_list[i];
                EventReward reward = new EventReward();
                int from = (int)temp["from"].n1;
                int to = (int)temp["to"].n1;
                reward.m_reward_list = DataUtil.ParseRewardList(temp["reward"]);
                reward.m_from = from;
                reward.m_to = to;
                ret.Add(reward);
            }
        }
        return ret;
    }

    /// <summary>
    /// Reads alliance members; m_exist is true only when exist equals 1.
    /// </summary>
    private static List<AlMemberInfo> ParseMemberInfo(JSONObject member_list)
    {
        List<AlMemberInfo> ret = new List<AlMemberInfo>();

        if (JSONObject.IsValid(member_list))
        {
            for (int i = 0; i < member_list.list.Count; ++i)
            {
                JSONObject temp = member_list[i];
                AlMemberInfo member = new AlMemberInfo();
                member.m_id = temp["uid"].l;
                member.m_score = temp["score"].l;
                member.m_name = temp["name"].str;
                member.m_pos = temp["alpos"].n1;
                member.m_exist = temp["exist"].n1 == 1 ? true : false;
                ret.Add(member);
            }
        }

        return ret;
    }

    /// <summary>
    /// Reads a ranking result without checking validity, so callers pass blocks they expect to be
    /// present; the world name is looked up from the server id.
    /// </summary>
    private static SelfResult ParseSelfResult(JSONObject result)
    {
        SelfResult rtrn_result = new SelfResult();
        JSONObject temp_result = result;

        rtrn_result.m_id = (int)temp_result["id"].l;
        rtrn_result.m_name = temp_result["name"].str;
        rtrn_result.m_score = temp_result["score"].l;
        rtrn_result.m_rank = (int)temp_result["rank"].l;
        rtrn_result.m_sid = (int)temp_result["sid"].l;
        rtrn_result.m_al_short_name = temp_result["al_short_name"].str;
        rtrn_result.m_world_name = DocmData.GetServerName(rtrn_result.m_sid);
        return rtrn_result;
    }
    public static int GetIntervalTime()
    {
        return (int)Const.REQUEST_EVENT_UPDATE_INTERVAL;
    }

    /// <summary>
    /// Returns the name of the first brief with the given type, or an empty string when none
    /// matches.
    /// </summary>
    public static string GetEventName(int event_type)
    {
        string event_name = string.Empty;

        List<EventBrief> list = GetEventBriefList();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].m_event_type == event_type)
            {
                event_name = list[i].m_name;
                break;
            }
        }
        return event_name;
    }

    /// <summary>
    /// Returns the title label for the three listed event types and for KvK; any other type gives
    /// an empty string.
    /// </summary>
    public static string GetEventTypeTitle(int event_type)
    {
        string ret = string.Empty;

        switch (event_type)
        {
            case (int)EventType.EVT_RESOURCE_GATHER:
                ret = DocmData.GetLabel(14063);
                break;
            case (int)EventType.EVT_KILL_MONSTER:
                ret = DocmData.GetLabel(14005);
                break;
            case (int)EventType.EVT_TROOP_KILL:
                ret = DocmData.GetLabel(14096);
                break;
            case KVK_EVENT_TYPE:
                ret = DocmData.GetLabel(14163);
                break;
            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Parses the whole reward notice queue in order, without changing it.
    /// </summary>
    public static List<EventRewardTipDetail> GetEventRewardTipList()
    {
        List<EventRewardTipDetail> tips = new List<EventRewardTipDetail>();
        JSONObject data = UserData.GetEventRewardTipsJson();

        if (JSONObject.IsValid(data) && data.list.Count > 0)
        {
            for (int i = 0, count = data.list.Count; i < count; ++i)
            {
                tips.Add(ParseRewardTip(data[i]));
            }
        }
        return tips;
    }

    public static bool HasRewardTips()
    {
        JSONObject data = UserData.GetEventRewardTipsJson();
        return JSONObject.IsValid(data) && data.list.Count > 0;
    }

    /// <summary>
    /// Peeks at the head of the queue with no emptiness check, so call HasRewardTips first.
    /// </summary>
    public static EventRewardTipDetail GetTopRewardTips()
    {
        return ParseRewardTip(UserData.GetEventRewardTipsJson()[0]);
    }

    /// <summary>
    /// Drops the notice just shown from svr_event_reward_window, so the next one comes up.
    /// </summary>
    public static void RemoveTopRewardTips()
    {
        JSONObject data = UserData.GetEventRewardTipsJson();
        if (JSONObject.IsValid(data) && data.list.Count > 0)
        {
            // The entry and its key are removed together so that the keys stay aligned with the
            // list.
            data.list.RemoveAt(0);
            if (data.keys.Count > 0)
            {
                data.keys.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Init runs first, so invalid JSON still yields a tip with types -1 and empty lists.
    /// </summary>
    private static EventRewardTipDetail ParseRewardTip(JSONObject tip_json)
    {
        EventRewardTipDetail tip = new EventRewardTipDetail();
        tip.Init();
        if (JSONObject.IsValid(tip_json))
        {
            tip.m_id = tip_json["event_id"].l;
            tip.m_event_type = (int)tip_json["event_type"].l;
            tip.m_reward_type = (int)tip_json["reward_type"].l;
            // The same num field fills both the rank and the reached goal; which one applies
            // depends on the reward type.
            tip.m_rank = (int)tip_json["num"].l;
            tip.m_reached_goal = tip.m_rank;
            tip.m_score = (int)tip_json["score_get"].l;
            JSONObject goal_list = tip_json["score_list"];

            for (int i = 0, count = goal_list.list.Count; i < count; ++i)
            {
                tip.m_goal_list.Add((int)goal_list[i].l);
            }
            tip.m_reward_list = DataUtil.ParseRewardList(tip_json["reward"]);
        }
        return tip;
    }

    /// <summary>
    /// Only builds the parameters for the all_event_get request; sending it is left to the caller.
    /// </summary>
    public static MdNetParam RequestAllEventInfo()
    {
        MdNetParam req_data = new MdNetParam(Const.s_server_url, "all_event_get", 10, false, false);
        return req_data;
    }

    /// <summary>
    /// KvK history uses its own command with no key; every other type passes the type as key0.
    /// </summary>
    public static MdNetParam RequestEventHistory(int type)
    {
        MdNetParam req_data;
        if (type != KVK_EVENT_TYPE)
        {
            req_data = new MdNetParam(Const.s_server_url, "event_history_info_get", 10, false, false);
            req_data.AddParam("key0", type);
        }
        else
        {
            req_data = new MdNetParam(Const.s_server_url, "kvk_event_history_info_get", 10, false, false);
        }
        return req_data;
    }
}
