/*
 * Polls the PopTipsCtl queues from a Unity component and opens at most one queued tip window per
 * pass, besides the removed-city window. It broadcasts that window's open action with the queued
 * data, then removes the entry from its queue. Each pass runs only once login is over, no tip is
 * already showing and the main scene is the only open window.
 */
using System.Collections;
using UnityEngine;

public class PopTipsHelper : MonoBehaviour
{
    void Update()
    {
        // Checks run only on every fifth frame.
        if (Time.frameCount % 5 != 0)
        {
            return;
        }

        if (DataManager.LoginOver && !PopTipsCtl.PopTipsShowing && MdUtil.IsOnlyMainSceneOpen())
        {
            // Claimed before any pop; cleared at the end only if nothing was shown.
            PopTipsCtl.PopTipsShowing = true;

            // remove pop
            if (PopTipsCtl.HasBeenRemovedCity())
            {
                // This branch does not return, so an event, task or other tip may open in the same
                // pass.
                PopRemovedWindow();
            }

            // Priority order is event reward, task, immediate alliance quit, bounty, then bounty
            // goal; the first that applies pops and ends the pass.
            if (PopTipsCtl.HasEventRewardTips())
            {
                PopEventRewardTips();
                return;
            }

            if (PopTipsCtl.HasTaskTips())
            {
                // While the MAIN_SCENE_TASK config flag is off, task tips stay queued and later
                // kinds pop ahead of them.
                bool open_flag_task = ConfigUtil.GetBoolField(ConfigType.MAIN_SCENE_TASK);
                if (open_flag_task)
                {
                    PopTaskRewardTips();
                    return;
                }
            }

            if(PopTipsCtl.HasNewhandAllianceQuitTipsImmediately())
            {
                PopNewhandAllianceQuitTips();
                return;
            }

            if (PopTipsCtl.HasBountyBriefTips())
            {
                PopBountyRewardTips();
                return;
            }

            if (PopTipsCtl.HasBountyGoalBriefTips())
            {
                PopBountyGoalRewardTips();
                return;
            }

            PopTipsCtl.PopTipsShowing = false;
        }
    }

    private void PopHeroUpgradeTips()
    {
        MsgManager.Broadcast(MsgHelper.Action("HeroUpgrade", "action_open"), null);
    }

    private void PopEventRewardTips()
    {
        EventRewardTipDetail tip_detail = PopTipsCtl.GetTopEventRewardTips();
        Hashtable hash = new Hashtable();
        hash.Add("tip_detail", tip_detail);
        MsgManager.Broadcast(MsgHelper.Action("EventRewardTip", "action_open"), hash);
        PopTipsCtl.RemoveTopEventRewardTips();
    }

    private void PopTaskRewardTips()
    {
        Hashtable hash = new Hashtable();
        hash.Add("task_detail", PopTipsCtl.GetTopTaskDetail());
        // need_delay is true only for the first task tip after a task update.
        hash.Add("need_delay", PopTipsCtl.IsFirstTaskReward());
        MsgManager.Broadcast(MsgHelper.Action("TaskReward", "action_open"), hash);

        PopTipsCtl.RemoveTopTaskDetail();
    }
    
    private void PopNewhandAllianceQuitTips()
    {
        Hashtable hash = new Hashtable();
        MsgManager.Broadcast(MsgHelper.Action("AllianceNewhandQuitTip", "action_open"), hash);
	    
        PopTipsCtl.ResetShowNewhandQuitTipsData();
    }

    private void PopBountyGoalRewardTips()
    {
        Hashtable hash = new Hashtable();
        hash.Add("page_state", 0);
        hash.Add("goal_brief", PopTipsCtl.GetTopBountyGoalBrief());
        // Read before RemoveTopBountyGoalBrief, so is_last describes the goal being shown.
        hash.Add("is_last", PopTipsCtl.IsLastBountyGoalBriefTips());
        MsgManager.Broadcast(MsgHelper.Action("BountyReward", "action_open"), hash);
        PopTipsCtl.RemoveTopBountyGoalBrief();
    }

    private void PopBountyRewardTips()
    {
        Hashtable hash = new Hashtable();
        hash.Add("page_state", 1);
        hash.Add("bounty_brief", PopTipsCtl.GetTopBountyBrief());
        MsgManager.Broadcast(MsgHelper.Action("BountyReward", "action_open"), hash);
        PopTipsCtl.RemoveTopBountyBrief();
    }

    private void PopRemovedWindow()
    {
        Hashtable rm_hash = new Hashtable();
        // Confirming the error window broadcasts svr_return_to_old_svr, handled by
        // PopTipsCtl.action_return_to_new_kindom.
        rm_hash.Add("ok_callback", MsgHelper.Action("data", "svr_return_to_old_svr"));
        rm_hash.Add("content", DocmData.GetLabel(33148));

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), rm_hash);

        // Clearing the flag opens the window once per removal.
        PopTipsCtl.ResetRemoveStatus();
    }
}
