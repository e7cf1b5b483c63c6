/*
 * Keeps a small static list of action ids that have already been helped, and answers display
 * questions for action categories 1, 2 and 3: whether a start button shows, which open-action it
 * fires with which building position, and how gathering progress is shown. Init must run before
 * any other static member, because it creates the list that AddHelpAction, RemoveHelpAction,
 * IsActionInHelpList and Clear use.
 */
using System.Collections;
using System.Collections.Generic;

public struct ActionCateoryStatus
{
    public int m_cateory;
    public int m_action_num;
    public int m_action_status;
    public List<ActionDetail> m_action_list;

    /// <summary>
    /// Unlike default(ActionCateoryStatus), which leaves the list null, this constructor always
    /// gives an empty action list and zero counts.
    /// </summary>
    public ActionCateoryStatus(bool reset = true)
    {
        this.m_cateory = 0;
        this.m_action_num = 0;
        this.m_action_status = 0;
        this.m_action_list = new List<ActionDetail>();
    }
}

/// <summary>
/// 行为数据
/// </summary>
public class MainModel
{
    public const int DEFAULT_DISPLAY_NUM = 2;

    /// <summary>
    /// Ids are kept in insertion order, so index 0 is the oldest entry and the first to be dropped.
    /// </summary>
    static List<long> m_has_help_action_list;

    public MainModel() { }

    static int m_max_cache_num = 20;

    public static void Init()
    {
        m_has_help_action_list = new List<long>();
    }

    static public void Clear()
    {
        m_has_help_action_list.Clear();
    }

    static public void AddHelpAction(long action_id)
    {
        // Duplicates are skipped, so each id appears at most once and one Remove clears it.
        if (!m_has_help_action_list.Contains(action_id))
        {
            // The trim runs before the add and only when the count is above 20, so the list
            // settles at 21 entries: at 21, the oldest is removed and the new id is added, leaving
            // 21.
            if (m_has_help_action_list.Count > m_max_cache_num)
            {
                m_has_help_action_list.RemoveAt(0);
            }
            m_has_help_action_list.Add(action_id);
        }
    }

    static public void RemoveHelpAction(long action_id)
    {
        if (m_has_help_action_list.Contains(action_id))
        {
            m_has_help_action_list.Remove(action_id);
        }
    }

    static public bool IsActionInHelpList(long action_id)
    {
        return m_has_help_action_list.Contains(action_id);
    }

    /// <summary>
    /// Category 2 needs any training building, category 3 never shows the button, and every other
    /// value, including unknown ones, depends on the research institute being above level 0.
    /// </summary>
    static public bool ShowStartBtn(int cateory)
    {
        if (cateory == 2)
        {
            return GetTrainBuildingFunction() != -1;
        }
        else if (cateory == 3)
        {
            return false;
        }
        else
        {
            return BuildingModel.GetMaxLevelByFunction((int)BUILD_TYPE_ID.RESEARCH_INSTITUTE) > 0;
        }
    }

    /// <summary>
    /// Categories other than 1 and 2, or category 2 with no training building, return an empty
    /// action name and a null parameter table.
    /// </summary>
    static public ActionParam GetStartActionParam(int cateory)
    {
        ActionParam param = new ActionParam();
        param.m_action_name = string.Empty;

        if (cateory == 2)
        {
            int training_function = GetTrainBuildingFunction();
            if (training_function != -1)
            {
                // The wall is used only when none of the four troop buildings exists, because
                // GetTrainBuildingFunction checks it last.
                if (training_function == (int)BUILD_TYPE_ID.WALL)
                {
                    param.m_action_name = MsgHelper.Action("Citywall", "action_open");
                }
                else
                {
                    param.m_action_name = MsgHelper.Action("Train", "action_open");
                }
                param.m_action_param = new Hashtable();
                int building_pos = BuildingModel.GetMaxLevelLocation(training_function);
                param.m_action_param.Add("building_pos", building_pos);
            }
        }
        else if (cateory == 1)
        {
            param.m_action_name = MsgHelper.Action("Research", "action_open");
            param.m_action_param = new Hashtable();
            int building_pos = BuildingModel.GetMaxLevelLocation((int)BUILD_TYPE_ID.RESEARCH_INSTITUTE);
            param.m_action_param.Add("building_pos", building_pos);
        }
        return param;
    }

    /// <summary>
    /// Returns the first function in this list order whose highest level is above 0, or -1 if none
    /// is built.
    /// </summary>
    static int GetTrainBuildingFunction()
    {
        List<int> training_function_list = new List<int> { 
            (int)BUILD_TYPE_ID.CAMP, 
            (int)BUILD_TYPE_ID.RANGE, 
            (int)BUILD_TYPE_ID.STABLE, 
            (int)BUILD_TYPE_ID.SIEGE_WORKSHOP ,
            (int)BUILD_TYPE_ID.WALL
        };
        int building_function = -1;
        for (int i = 0; i < training_function_list.Count; i++)
        {
            if (BuildingModel.GetMaxLevelByFunction(training_function_list[i]) > 0)
            {
                building_function = training_function_list[i];
                break;
            }
        }
        return building_function;
    }

    static public bool IsTargetCateory(int cateory)
    {
        return cateory == 1 ||
               cateory == 2 ||
               cateory == 3;
    }

    /// <summary>
    /// Every bit of target_status must be set; for example, action 6 (0b110) with target 2 gives
    /// true, and target 0 always gives true.
    /// </summary>
    static public bool IsStatusFit(int action_status, int target_status)
    {
        return (action_status & target_status) == target_status;
    }

    static public bool IsHideTimeLeft(ActionDetail action)
    {
        // March actions that are returning, or in a fake march status, hide their remaining time.
        return ActionModel.IsMarchType(action.m_action_type) && (action.m_action_status == (int)ACTION_STATUS.ACTION_RETURN || ActionModel.IsMarchFakeStatus(action.m_action_status));
    }

    static public bool IsLoadingAction(ActionDetail action)
    {
        return (action.m_action_type == (int)ACTION_TYPE.GATHER_RESOURCE || action.m_action_type == (int)ACTION_TYPE.GATHER_RESOURCE_GUIDE)
            && action.m_action_status == (int)ACTION_STATUS.ACTION_GATHER;
    }

    static public string GetLoadingActionDesc(ActionDetail action)
    {
        // Shows the current loaded amount over the total load, with both values formatted by
        // Util.LongValueToString using argument 1.
        string loading = Util.LongValueToString(ActionModel.GetCurLoadingRes(action), 1) + "/" + Util.LongValueToString(action.m_load_total_num, 1);
        return loading;
    }
}
