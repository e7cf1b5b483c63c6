/*
 * Every 20th frame, once login is done and no event, Iap or IapPromote window is active and a
 * window may pop, broadcasts an open message carrying the top reward tip, then removes it.
 */
using UnityEngine;
using System.Collections;

public class EventRewardTipHelper : MonoBehaviour
{
    void Update()
    {
        if (Time.frameCount % 20 == 0 && DataManager.LoginOver && EventModel.HasRewardTips() 
            && EventModel.IsEventWindowOpen == false && MdUtil.CanPopWindow()
            && WindowManager.GetAtive("Iap") == false
            && WindowManager.GetAtive("IapPromote") == false)
            PopTips();
    }

    void PopTips()
    {
        EventRewardTipDetail tip_detail = EventModel.GetTopRewardTips();
        Hashtable table = new Hashtable();
        table.Add("tip_detail", tip_detail);

        MsgManager.Broadcast(MsgHelper.Action("EventRewardTip", "action_open"), table);
        // Removed after the broadcast, so the next poll handles the following tip rather than
        // reopening this one.
        EventModel.RemoveTopRewardTips();
    }
}
