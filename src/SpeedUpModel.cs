/*
 * Assembles what a speed-up screen shows for a running action: a SpeedUpBase with timing and gem
 * cost, plus a list of usable items. GetSpeedUp reads the action through GetSpeedUpBase, works out
 * the remaining time, and picks march, rally war or normal items by action type. When asked to
 * refresh, the normal path stores the ids it offered in the static m_save_item_list. Later calls
 * with refresh off keep those items listed even where the usual filters would drop them, so items
 * already offered stay on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result of GetSpeedUp: the item choices together with the base timing and cost.
/// </summary>
public class SpeedUp
{
    public List<Item> m_item_list;	// speed up item list
    public SpeedUpBase m_speedup_base;	// base speed up item
}
public class SpeedUpModel : MonoBehaviour
{
    /// <summary>
    /// Integer values of the SPEEDUP_TYPE members, exposed as constants.
    /// </summary>
    public const int FREE_SPEEDUP_TYPE = (int)SPEEDUP_TYPE.FREE_SPEED_UP;
    public const int NORMAL_SPEEDUP_TYPE_0 = (int)SPEEDUP_TYPE.INSTANT_SPEED_UP;
    public const int NORMAL_SPEEDUP_TYPE_1 = (int)SPEEDUP_TYPE.NO_INSTATNT_SPEED_UP;
    /// <summary>
    /// Ids offered by the last refreshing normal query. The list is created only when GetSpeedUp
    /// runs with refresh_item_list true, so a refreshing call must come first before getNormalItem
    /// can read it.
    /// </summary>
    public static List<int> m_save_item_list;
	 
	 // get speed up info
    public static SpeedUp GetSpeedUp(long action_id, int action_type = -1, long left_time = 0, bool refresh_item_list = true)
    {
        if (refresh_item_list)
        {
            m_save_item_list = new List<int>();
        }
        SpeedUp result = new SpeedUp();
        result.m_speedup_base = GetSpeedUpBase(action_id, action_type);
        // A left_time of 0 means it is derived as the action's end time minus the current game
        // time: end 1000 at game time 700 gives 300.
        if (left_time == 0)
        {
            left_time = result.m_speedup_base.m_end_time - TimerManager.GameTime();
        }

        result.m_speedup_base.m_raw_left_time = left_time;

        // The grouped action types share the protect scroll item list and type 24 uses rally war
        // items. Every other type goes through the normal selection, which is the only path that
        // feeds m_save_item_list.
        switch (result.m_speedup_base.m_action_type)
        {
            case 8:
            case 9:
            case 10:
            case 12:
            case 13:

            case 22:
            case 23:
            case 25:
            case 26:
                GetMarchItem(ref result);
                break;
            case 24:
                GetRallyWarItem(ref result);
                break;
            default:
                getNormalItem(ref result);
                if (refresh_item_list)
                {
                    for (int i = 0; i < result.m_item_list.Count; i++)
                    {
                        m_save_item_list.Add(result.m_item_list[i].m_id);
                    }
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Lists the items with the protect scroll function that are either marked to show or owned.
    /// </summary>
    public static void GetMarchItem(ref SpeedUp cur_speedUp)
    {
        List<int> function_ls = new List<int>();
        function_ls.Add((int)ITEM_FUNCTION.PROTECT_SCROLL);

        List<Item> item_list = ItemModel.GetItemsByFunction(function_ls);
        cur_speedUp.m_item_list = new List<Item>();
        for (int i = 0, max = item_list.Count; i < max; ++i)
        {
            Item temp = item_list[i];
            //CONTROL_FLOW 前端判断显示 reward[1]
            if (temp.m_is_show||temp.m_own>0)
            {
                cur_speedUp.m_item_list.Add(temp);
            }
        }
    }

    /// <summary>
    /// Lists the rally war speed-up items that are shown or owned.
    /// </summary>
    public static void GetRallyWarItem(ref SpeedUp cur_speedUp)
    {
        List<int> function_ls = new List<int>();
        ActionDetail action;
        action = ActionModel.GetActionDetail(cur_speedUp.m_speedup_base.m_action_id, 4);
        if (action.m_action_id == ActionDetail.INVALID_ACTION_ID && cur_speedUp.m_speedup_base.m_action_type == 25)
        {
            action = RallyWarModel.GetRallyReinforceAction(cur_speedUp.m_speedup_base.m_action_id);
        }
        function_ls.Add((int)ITEM_FUNCTION.RALLY_WAR_SPEED_UP);

        List<Item> item_list = ItemModel.GetItemsByFunction(function_ls);
        cur_speedUp.m_item_list = new List<Item>();
        for (int i = 0, max = item_list.Count; i < max; ++i)
        {
            Item temp = item_list[i];
            if (temp.m_is_show || temp.m_own > 0)
            {
                cur_speedUp.m_item_list.Add(temp);
            }
        }
    }

    //获得最合适的item
    public static void getNormalItem(ref SpeedUp cur_speedUp)
    {
        // Chooses normal speed-up items by comparing each item's type-19 reward amount with the
        // remaining time kept in the base.
        List<int> function_ls = new List<int>();
        function_ls.Add((int)ITEM_FUNCTION.SPEED_UP_REDUCE);
        function_ls.Add((int)ITEM_FUNCTION.SPEED_UP_INSTANT);

        List<Item> item_list = ItemModel.GetItemsByFunction(function_ls);

        cur_speedUp.m_item_list = new List<Item>();

        long raw_left_time = cur_speedUp.m_speedup_base.m_raw_left_time;

        Item speedup_item_first = new Item();

        int speedup_item_first_num = int.MaxValue;

        for (int i = 0, max = item_list.Count; i < max; ++i)
        {
            Item item = item_list[i];
            // An item without a type-19 reward is compared using whatever a new Reward holds.
            Reward reward = GetSpeedUpTimeFromItem(item, 19);
            //have item can be used and not instant item 
            //CONTROL_FLOW 前端判断显示 reward[1]
            if (reward.m_num < raw_left_time)
            {
                // An item whose amount is below the remaining time is listed if it was offered
                // before, or if it is shown or owned.
                if (m_save_item_list.Count > 0 && m_save_item_list.Contains(item.m_id))
                {
                    cur_speedUp.m_item_list.Add(item);
                }
                else if (item.m_is_show || item.m_own > 0)
                {
                    cur_speedUp.m_item_list.Add(item);
                }
            }
            else
            {
                // An item whose amount covers the whole remaining time is listed only if it was
                // offered before or is owned. Among the shown ones, the smallest such amount is
                // tracked.
                if (m_save_item_list.Count > 0 && m_save_item_list.Contains(item.m_id))
                {
                    cur_speedUp.m_item_list.Add(item);
                }
                else if (item.m_own > 0)
                {
                    cur_speedUp.m_item_list.Add(item);
                }
                //CONTROL_FLOW 前端判断显示 reward[1]
                if (speedup_item_first_num > reward.m_num
                    && item.m_is_show)//shows
                {
                    speedup_item_first_num = reward.m_num;
                    speedup_item_first = item_list[i];
                }
            }
        }
        
        //if have no item, add the most quickly instantly item
        if (speedup_item_first_num != int.MaxValue)
        {
            // Adds the smallest shown item that covers the remaining time if it is not already
            // listed. With 600 left and shown, unowned items of 300, 900 and 3600, the 300 item is
            // listed in the loop and the 900 item is added here, while the 3600 item is left out.
            if (!cur_speedUp.m_item_list.Contains(speedup_item_first))
            {
                cur_speedUp.m_item_list.Add(speedup_item_first);
            }
        }
        //按照前端配置表的排序优先级排序
        cur_speedUp.m_item_list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));

        // For these action types a placeholder item with id -1 and own -1 is inserted after
        // sorting, so it always stays first.
        if (cur_speedUp.m_speedup_base.m_action_type == 1
            || cur_speedUp.m_speedup_base.m_action_type == 2
            || cur_speedUp.m_speedup_base.m_action_type == 20
            || cur_speedUp.m_speedup_base.m_action_type == 3
            || cur_speedUp.m_speedup_base.m_action_type == 18)
        {
            Item item = new Item();
            item.m_id = -1;
            item.m_own = -1;
            item.m_icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 92);
            //1分钟 
            item.m_name = DocmData.GetLabel((int)LABEL_ID.LABEL_UI_COUNTDOWN_ONE_MINUTE);
            item.m_desc = DocmData.GetLabel((int)LABEL_ID.LABEL_UI_COUNTDOWN_ONE_MINUTE_DESC);
            cur_speedUp.m_item_list.Insert(0, item);
        }
    }

    /// <summary>
    /// Copies the action's timing and status, the player's gems and the free instant time into a
    /// new base, then prices the remaining time in gems.
    /// </summary>
    public static SpeedUpBase GetSpeedUpBase(long action_id, int action_type = -1)
    {
        // update info
        ActionDetail action = ActionModel.GetActionDetail(action_id, 4);
        // A type 25 action that ActionModel does not find is looked up as a rally reinforce action
        // instead.
        if (action.m_action_id == ActionDetail.INVALID_ACTION_ID && action_type == 25)
        {
            action = RallyWarModel.GetRallyReinforceAction(action_id);
        }
        SpeedUpBase result = new SpeedUpBase();

        result.m_action_id = action.m_action_id;
        result.m_own_gem = UserData.GetGems();
        result.m_begin_time = action.m_time_begin;
        result.m_end_time =  action.m_time_end;
        result.m_cost_time = action.m_time_cost;
        result.m_action_type = action.m_action_type;
        result.m_action_status = action.m_action_status;
        result.m_free_time = GameData.GetFreeInstantTime();

		if (action.m_action_type == 1
            || action.m_action_type == 2
            || action.m_action_type == 20
            || action.m_action_type == 3
            || action.m_action_type == 18)
        {
            // For these types the free time is subtracted first. With 400 left and 300 free, 100
            // is priced and the speedup type is 2. With 200 left the value is -100, so it is
            // clamped to 1 and the type becomes 0.
            int free_minute = (int)(result.m_end_time - TimerManager.GameTime()) - result.m_free_time;
            //don't use gem if input bellow free time
            if (free_minute <= 0)
            {
                free_minute = 1;
                result.m_cost_gem = DataUtil.TimeToGem(free_minute);
                result.m_speedup_type = 0;
            }
            else
            {
                result.m_cost_gem = DataUtil.TimeToGem(free_minute);
                result.m_speedup_type = 2;
            }
        }
        else
        {
            // Other types price the full remaining time with type 2; the long difference is
            // truncated to int.
            int value = (int)(result.m_end_time - TimerManager.GameTime());

            result.m_cost_gem = DataUtil.TimeToGem(value);

            result.m_speedup_type = 2;
        }
        return result;
    }

    public static bool CanInstantSpeedUp(int gem)
    {
        return true;
    }

    /// <summary>
    /// Returns the first reward of the given type, or a new Reward when the item has none.
    /// </summary>
    public static Reward GetSpeedUpTimeFromItem(Item item, int reward_type)
    {
        for (int i=0,max =item.m_reward_list.Count; i<max;++i)
        {
            Reward reward = item.m_reward_list[i];
            if (reward.m_type == reward_type)
            {
                return reward;
            }
        }
        return new Reward();
    }
}
