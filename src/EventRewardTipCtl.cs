/*
 * Drives a popup that announces an event reward. Opening takes the EventRewardTipDetail passed
 * under "tip_detail", keeps it, and hands it to the view for rendering. Every button handler
 * closes the popup by broadcasting action_close to the current plugin. Before closing, the history
 * and detail buttons open the Event plugin on page 1 for this event's type, with tab 1 or tab 0.
 * Closing clears the PopTipsCtl.PopTipsShowing flag.
 */
using System;
using System.Collections;

public class EventRewardTipCtl : WindowBaseCtl
{
    private EventRewardTipDetail m_tip_detail;

    public EventRewardTipCtl() { }

    private IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        // Hashtable.Add throws if the params already hold a "close_sound" key, so callers must not
        // set it themselves.
        hash_param.Add("close_sound", true);
        yield return StartCoroutine(base.action_open(hash_param));

        // Kept in a field because the history and detail handlers read the event type after open
        // has finished.
        m_tip_detail = (EventRewardTipDetail)hash_param["tip_detail"];

        AddParam(hash_param, "tip_detail", m_tip_detail);

        PreRenderView(hash_param);
        RenderView(hash_param);

    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);

        // Cleared only after the base close and the last render have run.
        PopTipsCtl.PopTipsShowing = false;

    }

    public IEnumerator action_ok_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_view_history_btn(Hashtable hash_param)
    {

        Hashtable param = new Hashtable();
        param.Add("page_state", 1);
        param.Add("tab_state", 1);
        param.Add("event_type", m_tip_detail.m_event_type);
        MsgManager.Broadcast(MsgHelper.Action("Event", "action_open"), param);

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        yield break;
    }

    public IEnumerator action_view_detail_btn(Hashtable hash_param)
    {

        Hashtable param = new Hashtable();
        param.Add("page_state", 1);
        param.Add("tab_state", 0);
        param.Add("event_type", m_tip_detail.m_event_type);
        MsgManager.Broadcast(MsgHelper.Action("Event", "action_open"), param);

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }
}
