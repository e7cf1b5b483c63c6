/*
 * Queues pop-up tips raised by server data messages so they can be shown one at a time over the
 * main scene. Init must run first: it creates the queue lists, clears the flags, registers
 * handlers on the message bus and attaches PopTipsHelper. The helper polls the Has… checks, reads
 * the head with the GetTop… methods and drops it with the RemoveTop… methods. Event-reward, task,
 * bounty and goal tips each live in their own static first-in-first-out list, filled by a message
 * handler. The newhand alliance-quit and removed-city tips are boolean flags, and all state is
 * static and shared by every caller.
 */
using System.Collections;
using System.Collections.Generic;

public class PopTipsCtl
{
    // data
    private static List<TaskDetail> m_task_detail_list;
    /// <summary>
    /// Set on every task-update message and cleared when a task tip is removed; the helper passes
    /// it to the task window as need_delay.
    /// </summary>
    private static bool m_is_first_task_reward;
    private static List<GoalBrief> m_gb_list;
    private static List<BountyBrief> m_bb_list;
    /// <summary>
    /// True when the login message that raised the alliance-quit tip had m_is_login equal to 1,
    /// which holds that tip back from immediate display.
    /// </summary>
    private static bool m_is_init_data;
    private static bool m_need_pop_newhand_alliance_quit_tips;
    /// <summary>
    /// Kept in arrival order with index 0 as the next tip to show; this and the other lists are
    /// null until Init runs, so every accessor needs Init first.
    /// </summary>
    private static List<EventRewardTipDetail> m_event_reward_tip_list = null;

    public static void Init()
    {
        // Clears the showing flag so the helper can start popping tips on its next poll.
        m_pop_tips_showing = false;
        ResetShowNewhandQuitTipsData();
        m_event_reward_tip_list = new List<EventRewardTipDetail>();
        m_task_detail_list = new List<TaskDetail>();
        m_gb_list = new List<GoalBrief>();
        m_bb_list = new List<BountyBrief>();

		// Six listeners map server data messages to the handlers below; the last two chain, since
		// the return-to-old-server handler broadcasts svr_jump_to_new_coord.
		MsgManager.AddListener(
            MsgHelper.Action("data", "action_svr_event_reward_window_update"),
            action_svr_event_reward_window_update);

        MsgManager.AddListener(
            MsgHelper.Action("data", "action_svr_task_update"),
            action_handle_task_reward_complete);
        
        MsgManager.AddListener(
            MsgHelper.Action("data", "action_svr_bounty_update"),
            action_handle_bounty_reward_complete);
        
        MsgManager.AddListener(
            MsgHelper.Action("data", "action_svr_login_update"),
            action_newhand_alliance_quit_update);

        MsgManager.AddListener(
            MsgHelper.Action("data", "svr_return_to_old_svr"),
            action_return_to_new_kindom);

        MsgManager.AddListener(
            MsgHelper.Action("data", "svr_jump_to_new_coord"),
            action_jump_to_new_coord);

        // Attaches the polling component that drains these queues; see PopTipsHelper.Update for
        // the display order.
        Manager.GetManagerObj().AddComponent<PopTipsHelper>();
    }

    private static void action_svr_event_reward_window_update(Hashtable hash_param)
    {
        // Each pending tip from the event model goes through AddEventRewardTips, so the same-id
        // linking applies to it.
        List<EventRewardTipDetail> data_list = EventModel.GetEventRewardTipList();

        for (int i = 0, iend = data_list.Count; i < iend; ++i)
        {
            AddEventRewardTips(data_list[i]);
        }
    }

    public static void AddEventRewardTips(EventRewardTipDetail tip_detail)
    {
        // Looks at the current tail only: if it and the new tip share an id and both have reward
        // type 0, the tail is marked m_has_next before the new tip is appended.
        if (m_event_reward_tip_list.Count > 0)
        {
            EventRewardTipDetail end = m_event_reward_tip_list[m_event_reward_tip_list.Count - 1];

            if (end.m_reward_type == 0 && end.m_id == tip_detail.m_id && end.m_reward_type == tip_detail.m_reward_type)
            {
                m_event_reward_tip_list.RemoveAt(m_event_reward_tip_list.Count - 1);
                end.m_has_next = true;

                // Re-adding the tail through the recursive call marks any earlier same-id type-0
                // tips too and keeps the order: [A(id 5, type 0)] plus B(id 5, type 0) becomes [A
                // with m_has_next true, B].
                AddEventRewardTips(end);
            }
        }

        m_event_reward_tip_list.Add(tip_detail);
    }

    public static EventRewardTipDetail GetTopEventRewardTips()
    {
        // An empty queue yields a freshly initialised detail instead of null; the head is read but
        // stays queued.
        EventRewardTipDetail tip_detail = new EventRewardTipDetail();
        tip_detail.Init();

        if (m_event_reward_tip_list.Count > 0)
        {
            tip_detail = m_event_reward_tip_list[0];
        }
        return tip_detail;
    }

    public static bool HasEventRewardTips()
    {
        return m_event_reward_tip_list.Count > 0;
    }

    public static bool RemoveTopEventRewardTips()
    {
        // Returns false on an empty queue, true when the head was dropped.
        bool succ_flag = false;
        if (m_event_reward_tip_list.Count > 0)
        {
            m_event_reward_tip_list.RemoveAt(0);
            succ_flag = true;
        }

        return succ_flag;
    }

    // task
	private static void action_handle_task_reward_complete(Hashtable hash_param)
    {
        // Set even when the update brings no new completed task.
        m_is_first_task_reward = true;

        List<TaskDetail> complete_list = TaskModel.GetCompleteTask();

        foreach (TaskDetail detail in complete_list)
        {
            // Tasks already queued, by the list's equality check, are skipped so repeated updates
            // don't queue the same completion twice.
            if (!m_task_detail_list.Contains(detail))
            {
                m_task_detail_list.Add(detail);
            }
        }
    }

    public static bool IsFirstTaskReward()
    {
        return m_is_first_task_reward;
    }

    public static TaskDetail GetTopTaskDetail()
    {
        TaskDetail task_detail = new TaskDetail();
        // An id of -1 marks the empty-queue result for callers.
        task_detail.m_id = -1;
        if (m_task_detail_list.Count > 0)
        {
            task_detail = m_task_detail_list[0];
        }

        return task_detail;
    }

    public static void RemoveTopTaskDetail()
    {
        if (m_task_detail_list.Count > 0)
        {
            m_task_detail_list.RemoveAt(0);
            // Only the first task tip after an update carries the flag; later ones from the same
            // batch see false.
            m_is_first_task_reward = false;
        }
    }

    public static bool HasTaskTips()
    {
        return m_task_detail_list.Count > 0;
    }

    public static void ClearTaskList()
    {
        m_task_detail_list.Clear();
    }

    //bounty
    private static void action_handle_bounty_reward_complete(Hashtable hash_param)
    {
        // New briefs are merged only when the model reports a completed task or a brief is still
        // queued here.
        if (BountyModel.HasCompleteTask() || m_gb_list.Count > 0 || m_bb_list.Count > 0)
        {
            List<GoalBrief> gb_list = BountyModel.GetPopGoalBriefList();
            List<BountyBrief> bb_list = BountyModel.GetPopBountyBriefList();

            foreach (GoalBrief detail in gb_list)
            {
                if (!m_gb_list.Contains(detail))
                {
                    m_gb_list.Add(detail);
                }
            }

            foreach (BountyBrief detail in bb_list)
            {
                if (!m_bb_list.Contains(detail))
                {
                    m_bb_list.Add(detail);
                }
            }
        }
    }

    ////////  goalbrief
    public static GoalBrief GetTopBountyGoalBrief()
    {
        GoalBrief task_detail = new GoalBrief();
        task_detail.m_id = -1;
        if (m_gb_list.Count > 0)
        {
            task_detail = m_gb_list[0];
        }

        return task_detail;
    }

    public static void RemoveTopBountyGoalBrief()
    {
        if (m_gb_list.Count > 0)
        {
            m_gb_list.RemoveAt(0);
        }
    }

    public static bool HasBountyGoalBriefTips()
    {
        return m_gb_list.Count > 0;
    }

    /// <summary>
    /// True when the head is the only goal left, and also on an empty queue.
    /// </summary>
    public static bool IsLastBountyGoalBriefTips()
    {
        return m_gb_list.Count <= 1;
    }
    //////////// end


    ///////////bountybrief
    public static BountyBrief GetTopBountyBrief()
    {
        // Unlike the task and goal getters, no -1 id is set; an empty queue yields a
        // default-constructed brief.
        BountyBrief task_detail = new BountyBrief();
        if (m_bb_list.Count > 0)
        {
            task_detail = m_bb_list[0];
        }

        return task_detail;
    }

    public static void RemoveTopBountyBrief()
    {
        if (m_bb_list.Count > 0)
        {
            m_bb_list.RemoveAt(0);
        }
    }

    public static bool HasBountyBriefTips()
    {
        return m_bb_list.Count > 0;
    }

    /////////////// end
    
    //newhand pop tips
    private static void action_newhand_alliance_quit_update(Hashtable hash_param)
    {
	    NetParam params_ls = (NetParam)hash_param["svr_login"];
	    {
		    // Flags change only when the user still needs the quit tip, so an earlier pending tip
		    // is kept when a later login says otherwise.
		    if(UserData.NeedShowNewhandAllianceQuitTip())
		    {
			    m_need_pop_newhand_alliance_quit_tips = true;
				NetParam net_param = (NetParam)hash_param["svr_login"];
				// m_is_login of 1 keeps the tip out of HasNewhandAllianceQuitTipsImmediately,
				// while HasNewhandAllianceQuitTipsWithClick still reports it.
				m_is_init_data = net_param.m_is_login == 1;
			}
		}	
	}
	
	public static bool HasNewhandAllianceQuitTipsImmediately()
	{
		return !m_is_init_data && m_need_pop_newhand_alliance_quit_tips;
	}
	
	public static bool HasNewhandAllianceQuitTipsWithClick()
	{
		return m_need_pop_newhand_alliance_quit_tips;
	}

	/// <summary>
	/// Called by Init and after the tip is popped, so each raised flag leads to one immediate pop.
	/// </summary>
	public static void ResetShowNewhandQuitTipsData()
	{
		m_is_init_data = false;
		m_need_pop_newhand_alliance_quit_tips = false;
	}

	// is tip show ?
    private static bool m_pop_tips_showing;

    /// <summary>
    /// The helper sets this before popping and clears it only when nothing was popped; after a pop
    /// it stays true, so no further tip shows until other code sets it false.
    /// </summary>
    public static bool PopTipsShowing
    {
        get
        {
            return m_pop_tips_showing;
        }

        set
        {
            m_pop_tips_showing = value;
        }
    }

    // been_removed
    // remove status
    private static bool m_been_removed_status;
    // handle
    private static void action_handle_been_removed(Hashtable hash_param)
    {
        if (UserData.HasBeenRemoved())
        {
            if(!GuideModel.IsGuideing())
            {
                int remove_status = UserData.HasBeenRemovedStatus();

                // Only removed status 3 raises the removed-city window, and never while a guide is
                // running.
                if (remove_status == 3)
                {
                    m_been_removed_status = true;
                }
            }            
        }
    }

    public static bool HasBeenRemovedCity()
    {
        return m_been_removed_status;
    }

    public static void ResetRemoveStatus()
    {
        m_been_removed_status = false;
    }
	
	private static void action_return_to_new_kindom(Hashtable hash_param)
	{
        // Refreshes map, city, chat and event data, then triggers action_jump_to_new_coord through
        // svr_jump_to_new_coord; this handler runs when the removed-city window is confirmed.
        MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action("data", "city_moved"), null);
        MsgManager.Broadcast(MsgHelper.Action("data", "action_chat_update"), null);
        MsgManager.Broadcast(MsgHelper.Action("data", "action_event_update"), null);
        MsgManager.Broadcast(MsgHelper.Action("data", "svr_jump_to_new_coord"), new Hashtable());
	}
	
	private static void action_jump_to_new_coord(Hashtable hash_param)
	{
        int kingdom_id = UserData.GetServerId();
        // The user's city id is converted to a map coordinate whose x and y go to the world-map
        // switch.
        Coord coord = Util.IntToCoord(UserData.GetCityId());
        MdUtil.CloseAllWindow(string.Empty);
        MdUtil.SwitchToWorldMap(kingdom_id, coord.m_x, coord.m_y, true, false);
	}
}
