/*
 * Derives task screens from three JSON sources: player task state from UserData, task
 * configuration from GameData and text from DocmData. GetDoingTaskList and GetTask build the
 * ordered task list, while GetTaskDetail expands one task into conditions, each labelled and given
 * an icon by GetConditionLabelAndIcon. When a flagged task is viewed, MarkAsCheck snapshots its
 * detail in m_checked_task_dict and asks the server to clear the flag. Until that request
 * succeeds, CalcuateStatus compares live progress with the snapshot instead of reading the server
 * flags. MarkNotiAsCheck handles the overall notice under the m_is_checking guard, and both retry
 * failed requests every three game time units. The file also declares plain data types for theme
 * events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskModel
{
    /// <summary>
    /// Page state for the task UI; Init resets it to 0 and -1.
    /// </summary>
    public static int m_task_page_status;
    public static int m_task_detail_id;
    /// <summary>
    /// Snapshot of a task's detail taken when it was marked checked, keyed by task id. An entry
    /// lives until the clear-flag request for that id succeeds or Init clears the whole cache.
    /// </summary>
    private static Dictionary<int, TaskDetail> m_checked_task_dict = new Dictionary<int, TaskDetail>();
    /// <summary>
    /// True while the overall notice request is in flight or waiting to retry. Throughout that time
    /// GetTaskNotiStatus reports 0 and further MarkNotiAsCheck calls return at once.
    /// </summary>
    private static bool m_is_checking = false;

    public TaskModel()
    {
    }

    /// <summary>
    /// Resets all model state, including pending snapshots. Replies to requests still in flight can
    /// still remove ids afterwards.
    /// </summary>
    public static void Init()
    {
        m_checked_task_dict.Clear();
        m_is_checking = false;
        RemoveAllCacheTask();
        m_task_page_status = 0;
        m_task_detail_id = -1;
    }

    /// <summary>
    /// Returns overall_status from the task data, or 0 in three cases: the data is missing, a
    /// notice request is pending, or the highest building level for function 0 is above basic
    /// factor 83.
    /// </summary>
    public static int GetTaskNotiStatus()
    {
        if (BuildingModel.GetMaxLevelByFunction(0) > GameData.GetBasicFactor(83))
        {
            return 0;
        }
        if (m_is_checking)
        {
            return 0;
        }
        JSONObject task_json = UserData.GetTaskJson();
        int status = 0;
        if (JSONObject.IsValid(task_json))
        {
            status = (int)task_json["overall_status"].l;
        }
        return status;
    }

    /// <summary>
    /// Adds a statement for every doing task with a nonzero pre character id, taking its text from
    /// the task detail. ps_list is always replaced with a new list, even when nothing matches.
    /// </summary>
    public static bool HasPreCharacterStatement(ref List<PlayerStatement> ps_list)
    {
        bool has_statement = false;
        List<Task> task_list = GetDoingTaskList().m_task_list;
        ps_list = new List<PlayerStatement>();
        for (int i = 0; i < task_list.Count; i++)
        {
            if (task_list[i].m_pre_character_id != 0)
            {
                has_statement = true;
                PlayerStatement statement = new PlayerStatement();
                statement.m_task_id = task_list[i].m_id;
                statement.m_pre_character_id = task_list[i].m_pre_character_id;
                statement.m_statement_desc = GetTaskDetail(statement.m_task_id).m_statement_desc;
                ps_list.Add(statement);
            }
        }
        return has_statement;
    }

    /// <summary>
    /// Without valid task data the list keeps its Init values: an empty list, recommend id -1 and
    /// end time 0.
    /// </summary>
    public static TaskList GetDoingTaskList()
    {
        TaskList task_list = new TaskList();
        task_list.Init();
        JSONObject task_json = UserData.GetTaskJson();
        if (JSONObject.IsValid(task_json))
        {
            List<Task> tasks = new List<Task>();
            int recommend_id = 0;
            JSONObject order = task_json["display_order"];
            for (int i = 0; i < order.list.Count; i++)
            {
                int id = (int)order[i].l;
                Task task = GetTask(id);
                tasks.Add(task);
                // The first id in display_order becomes the recommended task. An empty order
                // leaves the recommend id at 0, not -1.
                if (i == 0)
                {
                    recommend_id = task.m_id;
                }
            }
            task_list.m_task_list = tasks;
            task_list.m_recommend_task_id = recommend_id;
            task_list.m_end_time = task_json["next_refresh_time"].l;
        }
        return task_list;
    }

    public static long GetTaskRefreshTime()
    {
        JSONObject task_json = UserData.GetTaskJson();
        if (JSONObject.IsValid(task_json))
        {
            return task_json["next_refresh_time"].l;
        }
        // With no task data the refresh time is long.MaxValue, so a check such as now >= refresh
        // time never fires before data arrives.
        return long.MaxValue;
    }

    /// <summary>
    /// The default status is 1. A task with a snapshot reports 2 only if some condition has
    /// progressed since the snapshot was taken.
    /// </summary>
    private static int CalcuateStatus(int id, JSONObject json)
    {
        int status = 1;
        TaskDetail detail = GetTaskDetail(id);
        if (detail.m_vaild && m_checked_task_dict.ContainsKey(detail.m_id))
        {
            if (HasProgressChange(detail, m_checked_task_dict[id]))
            {
                status = 2;
            }
        }
        else
        {
            // Without a snapshot the doing entry's basic array decides: basic[1] == 1 gives 4 and
            // basic[2] == 1 gives 2, and 2 wins when both are set.
            if ((int)json["basic"][1].l == 1)
            {
                status = 4;
            }
            if ((int)json["basic"][2].l == 1)
            {
                status = 2;
            }
        }
        return status;
    }

    /// <summary>
    /// True as soon as any condition of td1 has more progress than the condition at the same index
    /// in td2; equal or lower progress does not count. td2 needs at least as many conditions as
    /// td1, which holds when both come from the same task config.
    /// </summary>
    private static bool HasProgressChange(TaskDetail td1, TaskDetail td2)
    {
        bool changed = false;
        for (int i = 0; i < td1.m_condition_list.Count; i++)
        {
            if (td1.m_condition_list[i].m_cur_progress > td2.m_condition_list[i].m_cur_progress)
            {
                changed = true;
                break;
            }
        }
        return changed;
    }

    /// <summary>
    /// Fills the summary for one task id from all three JSON sources. If any source is missing, the
    /// task keeps only its id. If the id has no config or text entry, the task is marked invalid
    /// and logged.
    /// </summary>
    public static Task GetTask(int id)
    {
        Task task = new Task();
        JSONObject user_json = UserData.GetTaskJson();
        JSONObject game_json = GameData.GetTaskJson();
        JSONObject doc_json = DocmData.GetTaskJson();
        task.m_id = id;
        if (JSONObject.IsValid(user_json) && JSONObject.IsValid(game_json) && JSONObject.IsValid(doc_json))
        {
            JSONObject config = game_json[id.ToString()];
            JSONObject doc = doc_json[id.ToString()];
            if (!JSONObject.IsValid(config) || !JSONObject.IsValid(doc))
            {
                task.m_vaild = false;
                Debug.LogError("Invalid task id : " + id);
                return task;
            }
            task.m_vaild = true;
            task.m_name = doc["name"].str;
            // Non-release builds prefix the name with the id, so task 12 named "Build" shows as
            // "12- Build".
            if (!Const.IS_RELEASE)
            {
                task.m_name = task.m_id + "- " + task.m_name;
            }
            // The list icon comes from the task's first condition. Only the out icon is kept; the
            // returned label is discarded.
            JSONObject first_condition = config["o"][0];
            GetConditionLabelAndIcon(new Condition(true) { m_id = (int)first_condition[0].l, m_target_id = (int)first_condition[1].l }, out task.m_reward_icon);
            JSONObject doing = user_json["doing_task"][id.ToString()];
            if (JSONObject.IsValid(doing))
            {
                task.m_status = CalcuateStatus(task.m_id, doing);
                // basic[0] holds the update time, and a nonzero basic[3] marks the task as
                // time-limited.
                task.m_is_limit = doing["basic"][3].l != 0L;
                task.m_update_time = doing["basic"][0].l;
            }
            // The recommend order and pre character id come from config fields a0 and a6.
            task.m_recommend_order = (int)config["a"]["a0"].l;
            task.m_pre_character_id = (int)config["a"]["a6"].l;
            task.m_has_step_finish = false;
            // Read outside the validity check above: a task id in display_order that is not under
            // doing_task leaves this null, and the step loop is skipped.
            JSONObject progress = JSONObject.IsValid(doing) ? doing["progress"] : null;
            // A step counts as finished when progress at its index reaches the target in config
            // o[i][2], and the first such step ends the loop.
            for (int i = 0; progress != null && i < config["o"].list.Count; i++)
            {
                if (progress[i].l >= (int)config["o"][i][2].l)
                {
                    task.m_has_step_finish = true;
                    break;
                }
            }
        }
        return task;
    }

    /// <summary>
    /// Builds a detail for every key under doing_task; a key that is not a number becomes id 0.
    /// </summary>
    public static List<TaskDetail> GetTaskDetailList()
    {
        List<TaskDetail> detail_list = new List<TaskDetail>();
        JSONObject task_json = UserData.GetTaskJson();
        if (JSONObject.IsValid(task_json))
        {
            JSONObject doing = task_json["doing_task"];
            for (int i = 0; i < doing.keys.Count; i++)
            {
                string key = doing.keys[i].ToString();
                int id = 0;
                int.TryParse(key, out id);
                TaskDetail detail = GetTaskDetail(id);
                detail_list.Add(detail);
            }
        }
        return detail_list;
    }

    /// <summary>
    /// Starts from Init, so the reward and condition lists are never null. It then fills text,
    /// character, fireworks flag, rewards and one Condition per config row in o.
    /// </summary>
    public static TaskDetail GetTaskDetail(int id)
    {
        TaskDetail detail = new TaskDetail();
        detail.Init();
        JSONObject user_json = UserData.GetTaskJson();
        JSONObject game_json = GameData.GetTaskJson();
        JSONObject doc_json = DocmData.GetTaskJson();
        if (JSONObject.IsValid(user_json) && JSONObject.IsValid(game_json) && JSONObject.IsValid(doc_json))
        {
            JSONObject config = game_json[id.ToString()];
            JSONObject doc = doc_json[id.ToString()];
            // m_id is set before the validity check, so an invalid id still comes back with its id
            // and m_vaild false. When any source is missing, the id stays at its default.
            detail.m_id = id;
            if (!JSONObject.IsValid(config) || !JSONObject.IsValid(doc))
            {
                detail.m_vaild = false;
                Debug.LogError("Invalid task id : " + id);
                return detail;
            }
            detail.m_vaild = true;
            detail.m_name = doc["name"].str;
            if (!Const.IS_RELEASE)
            {
                detail.m_name = detail.m_id + "- " + detail.m_name;
            }
            detail.m_desc = doc["short_desc"].str;
            detail.m_character_id = (int)config["a"]["a3"].l;
            detail.m_character_icon = DataUtil.GetIconName(ICON_TYPE.NEW_HAND_GUIDE_PEOPLE, detail.m_character_id);
            detail.m_encourage_desc = doc["desc"].str;
            detail.m_statement_desc = doc["character"].str;
            detail.m_has_fireworks = (int)config["a"]["a5"].l == 1;
            // Rewards come from config r.a1 through DataUtil.ParseRewardList.
            detail.m_reward_list = DataUtil.ParseRewardList(config["r"]["a1"]);
            JSONObject doing = user_json["doing_task"][id.ToString()];
            if (JSONObject.IsValid(doing))
            {
                // The end time is read from basic[3], the same field GetTask reads as its limit
                // flag.
                detail.m_end_time = doing["basic"][3].l;
            }
            List<Condition> conditions = new List<Condition>();
            for (int i = 0; i < config["o"].list.Count; i++)
            {
                Condition condition = new Condition();
                condition.m_id = (int)config["o"][i][0].l;
                // Progress -1 marks a task that is not under doing_task, so its conditions read as
                // unfinished.
                condition.m_cur_progress = -1;
                condition.m_total_progress = (int)config["o"][i][2].l;
                if (JSONObject.IsValid(doing))
                {
                    // When there are fewer progress entries than conditions, later conditions
                    // reuse the last entry: with three conditions and two progress values,
                    // condition 2 reads index 1.
                    int index = i >= doing["progress"].list.Count ? doing["progress"].list.Count - 1 : i;
                    condition.m_cur_progress = (int)doing["progress"][index].l;
                    // Progress is capped at the total before m_finish is set, so 7 of 5 becomes 5
                    // and counts as finished.
                    condition.m_cur_progress = Mathf.Min(condition.m_cur_progress, condition.m_total_progress);
                    condition.m_can_finish = (int)doing["can_finish"][index].l == 1;
                }
                condition.m_finish = condition.m_cur_progress >= condition.m_total_progress;
                condition.m_target_id = (int)config["o"][i][1].l;
                condition.m_target_num = (int)config["o"][i][2].l;
                condition.m_target_level = (int)config["o"][i][3].l;
                // GetConditionLabelAndIcon reads m_target_id, m_target_num and m_target_level,
                // which is why they are set first.
                condition.m_name = GetConditionLabelAndIcon(condition, out condition.m_icon_name);
                conditions.Add(condition);
            }
            detail.m_condition_list = conditions;
        }
        return detail;
    }

    /// <summary>
    /// Returns check_task_id, or -1 when either the task data or that field is missing.
    /// </summary>
    public static int GetLatestUpdateTaskId()
    {
        JSONObject task_json = UserData.GetTaskJson();
        if (JSONObject.IsValid(task_json))
        {
            JSONObject check_id = task_json["check_task_id"];
            if (JSONObject.IsValid(check_id))
            {
                return (int)check_id.l;
            }
        }
        return -1;
    }

    /// <summary>
    /// True only when finished_task exists and holds at least one id. The task data itself is
    /// expected to be loaded.
    /// </summary>
    public static bool HasCompleteTask()
    {
        bool has_complete = false;
        JSONObject task_json = UserData.GetTaskJson();
        JSONObject finished = task_json["finished_task"];
        if (JSONObject.IsValid(finished) && finished.list.Count > 0)
        {
            has_complete = true;
        }
        return has_complete;
    }

    /// <summary>
    /// Reads the doing_task keys directly, so the task data must be loaded before this is called.
    /// </summary>
    public static bool HasTask()
    {
        bool has_task = false;
        JSONObject task_json = UserData.GetTaskJson();
        JSONObject doing = task_json["doing_task"];
        if (doing.keys.Count > 0)
        {
            has_task = true;
        }
        return has_task;
    }

    /// <summary>
    /// finished_task is a list of task ids, and each one is expanded to a full detail in list
    /// order.
    /// </summary>
    public static List<TaskDetail> GetCompleteTask()
    {
        List<TaskDetail> detail_list = new List<TaskDetail>();
        JSONObject task_json = UserData.GetTaskJson();
        JSONObject finished = task_json["finished_task"];
        if (JSONObject.IsValid(finished) && finished.list.Count > 0)
        {
            for (int i = 0; i < finished.list.Count; i++)
            {
                int id = (int)finished[i].l;
                detail_list.Add(GetTaskDetail(id));
            }
        }
        return detail_list;
    }

    public static void MarkNotiAsCheck()
    {
        if (m_is_checking)
        {
            return;
        }
        // The guard is set before the request is built, so a second call during the request
        // returns at once.
        m_is_checking = true;
        MdNetParam param = RequestClearTaskNotiFlag();
        param.m_suc_callback = new Callback<NetParam>((NetParam arg1) =>
        {
            m_is_checking = false;
        });
        param.m_fail_callback = new Callback<NetParam>((NetParam arg1) =>
        {
            // On failure the guard stays set for three game time units. It is cleared just before
            // the retry so the retry passes its own check, and retries continue until one
            // succeeds.
            TimerManager.AddTimer(new TimerInfo(TimerManager.GameTime() + 3L, null, -1L)
            {
                m_call_back = new Callback<Hashtable>((Hashtable arg) =>
                {
                    m_is_checking = false;
                    MarkNotiAsCheck();
                })
            });
        });
        NetProtocol.AsyncRequest(param);
    }

    /// <summary>
    /// Only tasks with status 4, 2 or 8 and no pending snapshot are sent. A repeat call while that
    /// request is pending does nothing.
    /// </summary>
    public static void MarkAsCheck(int id)
    {
        if (!m_checked_task_dict.ContainsKey(id))
        {
            int status = GetTask(id).m_status;
            if (status == 4 || status == 2 || status == 8)
            {
                TaskDetail detail = GetTaskDetail(id);
                // The snapshot is stored before the request, so CalcuateStatus switches to
                // snapshot comparison at once.
                m_checked_task_dict.Add(id, detail);
                MdNetParam param = RequestClearTaskFlag(id);
                param.m_suc_callback = new Callback<NetParam>((NetParam arg1) =>
                {
                    // Dictionary.Remove returns false without throwing if Init has already cleared
                    // this id.
                    m_checked_task_dict.Remove(id);
                });
                param.m_fail_callback = new Callback<NetParam>((NetParam arg1) =>
                {
                    // A failure keeps the snapshot and hands over to the retry loop.
                    MarkAsCheckFailedCallback(id);
                });
                NetProtocol.AsyncRequest(param);
            }
        }
    }

    /// <summary>
    /// Resends the clear-flag request three game time units later and schedules itself again on
    /// each failure, so it repeats until the server accepts. Success drops the snapshot.
    /// </summary>
    private static void MarkAsCheckFailedCallback(int id)
    {
        TimerManager.AddTimer(new TimerInfo(TimerManager.GameTime() + 3L, null, -1L)
        {
            m_call_back = new Callback<Hashtable>((Hashtable arg1) =>
            {
                MdNetParam param = RequestClearTaskFlag(id);
                param.m_suc_callback = new Callback<NetParam>((NetParam arg) =>
                {
                    RemoveCacheTaskId(id);
                });
                param.m_fail_callback = new Callback<NetParam>((NetParam arg) =>
                {
                    MarkAsCheckFailedCallback(id);
                });
                NetProtocol.AsyncRequest(param);
            })
        });
    }

    /// <summary>
    /// Removes the snapshot only if one is present.
    /// </summary>
    public static void RemoveCacheTaskId(int id)
    {
        if (m_checked_task_dict.ContainsKey(id))
        {
            m_checked_task_dict.Remove(id);
        }
    }

    public static void RemoveAllCacheTask()
    {
        m_checked_task_dict.Clear();
    }

    /// <summary>
    /// Builds "task_clear_flag" with the task id as key0. Callers attach the callbacks and send it.
    /// </summary>
    public static MdNetParam RequestClearTaskFlag(int task_id)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "task_clear_flag", 0, false, false);
        param.AddParam("key0", task_id);
        return param;
    }

    /// <summary>
    /// Builds "open_task_window" with no parameters.
    /// </summary>
    public static MdNetParam RequestClearTaskNotiFlag()
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "open_task_window", 0, false, false);
        return param;
    }

    /// <summary>
    /// Returns the condition's display label and sets icon_name. The label template comes from the
    /// condition text table by m_id, or is a diagnostic string when that id is absent. With no
    /// valid table, both the label and the icon stay empty.
    /// </summary>
    private static string GetConditionLabelAndIcon(Condition condition, out string icon_name)
    {
        string label = string.Empty;
        icon_name = string.Empty;
        JSONObject condition_json = DocmData.GetConditionJson();
        if (JSONObject.IsValid(condition_json))
        {
            if (condition_json.HasField(condition.m_id.ToString()))
            {
                label = condition_json[condition.m_id.ToString()]["name"].str;
            }
            else
            {
                label = "condition doc: " + condition.m_id + " not exist.";
            }
            string target_name = string.Empty;
            BuildingAttribute building;
            List<Item> items;
            // Each case picks an icon and, where the template takes parameters, fills them through
            // DocmData.GetEscLabel with the values joined by "&". Case 2 with building name B,
            // count 3 and level 5 passes "B&3&5".
            switch (condition.m_id)
            {
                case 1:
                    building = BuildingModel.GetBuildingAttrByType(condition.m_target_id);
                    target_name = DocmData.GetBuildingName(building.m_id);
                    label = DocmData.GetEscLabel(label, target_name + "&" + condition.m_target_num);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 2:
                    building = BuildingModel.GetBuildingAttrByType(condition.m_target_id);
                    target_name = DocmData.GetBuildingName(building.m_id);
                    label = DocmData.GetEscLabel(label, target_name + "&" + condition.m_target_num + "&" + condition.m_target_level);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 3:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 73);
                    break;
                case 4:
                    target_name = DocmData.GetResearchName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name + "&" + condition.m_target_level);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESEARCH, condition.m_target_id);
                    break;
                case 5:
                case 6:
                case 7:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.TIME_QUEST, 0);
                    break;
                case 8:
                    target_name = DocmData.GetTroopName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, condition.m_target_id);
                    break;
                case 9:
                    building = BuildingModel.GetBuildingAttrByType(14);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 10:
                case 11:
                    target_name = DocmData.GetCityWallName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    // Wall conditions take their icon from the wall brief rather than from
                    // DataUtil.
                    CityWallBrief wall = CityWallModel.GetCityWallBrief(condition.m_target_id);
                    icon_name = wall.m_icon_name;
                    break;
                case 12:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 61);
                    break;
                case 13:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 62);
                    break;
                case 14:
                case 15:
                case 16:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 56);
                    break;
                case 17:
                    target_name = DocmData.GetItemName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ITEM, condition.m_target_id);
                    break;
                case 18:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.REWARD_BIG, 1);
                    break;
                case 19:
                    // These cases use the icon of the first item returned for the function id, so
                    // that lookup must return at least one item.
                    items = ItemModel.GetItemsByFunction(10018, false, false);
                    icon_name = ItemModel.GetItemIconName(items[0].m_id);
                    break;
                case 20:
                    items = ItemModel.GetItemsByFunction(10019, false, false);
                    icon_name = ItemModel.GetItemIconName(items[0].m_id);
                    break;
                case 21:
                    items = ItemModel.GetItemsByFunction(10029, false, false);
                    icon_name = ItemModel.GetItemIconName(items[0].m_id);
                    break;
                case 22:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 1);
                    break;
                case 23:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, 2);
                    break;
                case 24:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, 3);
                    break;
                case 25:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 44);
                    break;
                case 26:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 0);
                    break;
                case 27:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 2);
                    break;
                case 28:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 56);
                    break;
                case 29:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON, 3);
                    break;
                case 30:
                    target_name = DocmData.TileName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.WILD, condition.m_target_id);
                    break;
                case 31:
                    target_name = DocmData.GetResourceName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, condition.m_target_id);
                    break;
                case 32:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, 4);
                    break;
                case 33:
                    target_name = DocmData.TileName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name + "&" + condition.m_target_level);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, condition.m_target_id);
                    break;
                case 34:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 69);
                    break;
                case 35:
                    items = ItemModel.GetItemsByFunction(10027, false, false);
                    icon_name = ItemModel.GetItemIconName(items[0].m_id);
                    break;
                case 36:
                    items = ItemModel.GetItemsByFunction(10025, false, false);
                    icon_name = ItemModel.GetItemIconName(items[0].m_id);
                    break;
                case 37:
                    label = DocmData.GetEscLabel(label, condition.m_target_level.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SMALL, 0);
                    break;
                case 38:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SMALL, 0);
                    break;
                case 39:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 63);
                    break;
                case 40:
                    building = BuildingModel.GetBuildingAttrByType(12);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 41:
                    building = BuildingModel.GetBuildingAttrByType(14);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 42:
                    building = BuildingModel.GetBuildingAttrByType(2);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 43:
                    label = DocmData.GetEscLabel(label, condition.m_target_level.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 63);
                    break;
                case 44:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 66);
                    break;
                case 45:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 65);
                    break;
                case 46:
                    building = BuildingModel.GetBuildingAttrByType(5);
                    target_name = DocmData.GetResourceName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                // Case order has no effect; 48 listed before 47 behaves the same as sorted order.
                case 48:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                case 47:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    building = BuildingModel.GetBuildingAttrByType(23);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 49:
                    label = DocmData.GetEscLabel(label, condition.m_target_level.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                case 50:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                case 51:
                    target_name = DocmData.GetKnightPosName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, 0);
                    break;
                case 52:
                case 53:
                    building = BuildingModel.GetBuildingAttrByType(6);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 54:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 1);
                    break;
                case 55:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 2);
                    break;
                case 56:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 3);
                    break;
                case 57:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 4);
                    break;
                case 58:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 0);
                    break;
                case 59:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, condition.m_target_id);
                    break;
                case 60:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 67);
                    break;
                case 61:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 68);
                    break;
                case 62:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 0);
                    break;
                case 63:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 1);
                    break;
                case 64:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 2);
                    break;
                case 65:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 3);
                    break;
                case 66:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 4);
                    break;
                case 67:
                    items = ItemModel.GetShopItemList(1);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ITEM, items[0].m_id);
                    break;
                case 68:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, 1);
                    break;
                case 69:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 63);
                    break;
                case 70:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 66);
                    break;
                case 71:
                    label = DocmData.GetEscLabel(label, condition.m_target_num.ToString());
                    building = BuildingModel.GetBuildingAttrByType(0);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 72:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.REWARD_BIG, 1);
                    break;
                case 73:
                    target_name = DocmData.GetResourceName(condition.m_target_id);
                    label = DocmData.GetEscLabel(label, target_name);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, condition.m_target_id);
                    break;
                case 74:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.REWARD_BIG, 1);
                    break;
                case 75:
                    building = BuildingModel.GetBuildingAttrByType(0);
                    icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, building.m_id);
                    break;
                case 76:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 94);
                    break;
                case 77:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 99);
                    break;
                case 78:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 100);
                    break;
                // Any id without a case, such as the -1 of a reset Condition, gets this fallback
                // icon and keeps the unfilled template.
                default:
                    icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 101);
                    break;
            }
        }
        return label;
    }

    /// <summary>
    /// Gathers every unfinished condition of type task_type across all doing tasks into con_list
    /// and returns whether any was found. con_list is replaced even when nothing matches.
    /// </summary>
    public static bool HasTaskByTye(int task_type, ref List<Condition> con_list)
    {
        List<TaskDetail> detail_list = GetTaskDetailList();
        con_list = new List<Condition>();
        foreach (TaskDetail detail in detail_list)
        {
            List<Condition> matched = detail.m_condition_list.Where(x => x.m_id == task_type && !x.m_finish).ToList();
            if (matched.Count > 0)
            {
                con_list.AddRange(matched);
            }
        }
        return con_list.Count > 0;
    }
}

/// <summary>
/// Summary of a theme event; INVALID_ID is the value Init gives an unset id.
/// </summary>
public struct ThemeBasicEventBrief
{
    public static long INVALID_ID = -1;
    public long m_id;
    public string m_name;
    public long m_icon_name;
    public ThemeEventStatus m_status;
    public long m_begin_time;
    public long m_end_time;
    public bool m_has_multi_kindom;
    public long m_button_end;
    public bool m_show_rank_score;
    public List<KindomResult> m_sid_list;
    /// <summary>
    /// Init resets the id, name, icon, times, multi-kingdom flag and status. It leaves
    /// m_button_end, m_show_rank_score and m_sid_list as they were.
    /// </summary>
    public void Init()
    {
        m_id = INVALID_ID;
        m_name = string.Empty;
        m_icon_name = 0;
        m_begin_time = 0;
        m_end_time = 0;
        m_has_multi_kindom = false;
        m_status = ThemeEventStatus.INVAILD;
    }
}

public struct HistoryThemeEventPlayerDetail
{
    //活动结果生成时刻
    public long last_update_time;
    public long m_event_id;
    public List<HistoryThemeEventPlayerInfo> m_player_list;
    public List<ThemeEventReward> m_event_rewards_list;
    /// <summary>
    /// Init resets the time, the id and the player list, and leaves m_event_rewards_list as it was.
    /// </summary>
    public void Init()
    {
        last_update_time = 0;
        m_event_id = -1;
        m_player_list = new List<HistoryThemeEventPlayerInfo>();
    }
}

/// <summary>
/// Timing, goals and texts of a theme event. Every list field starts null.
/// </summary>
public class ThemeEventBrief
{
    public long m_forecast_time;
    public long m_begin_time;
    public long m_end_time;
    public long m_main_button_end;
    public long m_lable_end;
    public int m_user_goal_get;
    public int m_al_goal_get;
    public long m_id;
    //活动结果生成时刻
    public long m_last_update_time;
    public int m_is_kingdom; // 是否多国活动
    public int m_ui_name;
    public int m_theme_status; //活动状态  0-未开启  1-活动中  2-生成数据  3-活动已生成
    public string m_title;
    public string m_content;
    public string m_theme_info;
    public string m_victory_reward_title; // 获胜奖励标题
    public string m_victory_reward_info; // 获胜奖励描述
    public int m_auto_refresh_interval; //自动刷新时间
    public int m_share_mode; //0-未开始  1-分享按钮  2-领取按钮
    /// <summary>
    /// The constructor copies this value into m_id.
    /// </summary>
    public static int INVALID_ID = -1;
    public bool m_show_rank_score;
    public bool m_show_contribution_score;
    public List<KindomResult> m_sid_list;

    public ThemeEventBrief()
    {
        m_id = INVALID_ID;
        m_show_rank_score = false;
        m_show_contribution_score = false;
    }
}

/// <summary>
/// One kingdom's rank row: server id, name, rank, score and icon.
/// </summary>
public class KindomResult
{
    public int m_sid;
    public string m_name;
    public int m_rank;
    public long m_score;
    public string m_icon_name;

    public KindomResult()
    {

    }
}

/// <summary>
/// A reward entry with bounds m_from and m_to, its reward list and m_has_get.
/// </summary>
public class ThemeEventReward
{
    public int m_from;
    public int m_to;
    public List<Reward> m_reward_list;
    public bool m_has_get;
    public ThemeEventReward()
    {

    }
}

/// <summary>
/// 活动详情
/// </summary>
public class ThemeEventDetail
{
    // 活动基本信息
    public ThemeEventBrief m_basic;
    public UserResult m_self_result;
    public AllianceResult m_alliance_result;
    /// 积分规则描述,serial id和strid的字典，该list未排序
    /// type:1-for auto serial id, 2-building, 3-action, 4-special
    public List<EventScoreRule> m_score_rule;
    /// 排名信息
    public List<UserResult> m_rank_result;
    public List<AllianceResult> m_alliance_rank_result;
    public List<KindomResult> m_kindom_rank_result;
    /// 顶部奖励(属于聚合，显示在顶部)
    public List<Reward> m_top_reward;
    /// 领奖ui定级奖励 key-目标积分
    public List<ThemeEventReward> m_user_goal_reward;
    public List<ThemeEventReward> m_rank_reward;
    /// 领奖ui联盟达标奖励 key-目标积分
    public List<ThemeEventReward> m_alliance_goal_reward;
    // 成员列表
    public List<ThemeAlMember> m_alliance_contribution;
    public List<UserResult> m_kindom_contribution;
    public KindomReward m_kindom_reward;
    /// 构造
    public ThemeEventDetail()
    {
        // Only m_basic is created here; every list and result field stays null until it is filled.
        m_basic = new ThemeEventBrief();
    }
}
