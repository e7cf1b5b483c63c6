/*
 * Runs the status window for one research item. action_open reads "tech_id" and "op_callback",
 * loads that item's ResearchDetail and passes it to the view under "tech_detail". The button
 * handlers then use that detail's action id. They either broadcast to other windows (Error,
 * SpeedUp, HelpInfo, Research) or send a network request, and most finish by closing this window
 * and often the Research window. Every handler reads m_tech_detail, so action_open must run before
 * any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ResearchStatusCtl : WindowBaseCtl
{
    /// <summary>
    /// Set in action_open. Every button handler dereferences it.
    /// </summary>
    private ResearchDetail m_tech_detail;
    private string m_op_callback;
    private int m_tech_id;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        ClearParam(hash_param);
        // The Hashtable indexer returns null for a missing key, so "tech_id" must be present as a
        // boxed int or the unboxing throws. A missing "op_callback" only leaves m_op_callback
        // null.
        m_tech_id = (int)hash_param["tech_id"];
        m_op_callback = (string)hash_param["op_callback"];
        m_tech_detail = ResearchModel.GetResearchDetail(m_tech_id);
        // The view reads this entry back in SetResearchDetail to pick which tab to draw.
        AddParam(hash_param, "tech_detail", m_tech_detail);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield return false;
    }

    private IEnumerator action_close_btn(Hashtable map)
    {
        // Closing goes through a broadcast to this window's own plugin, so it follows the same
        // action_close path as any other closer.
        MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    private IEnumerator action_cancel_btn(Hashtable map)
    {
        // This does not cancel yet. It opens the Error window with status 1 and error text 10129,
        // and wires that window's confirm button to action_confirm_cancel, which sends the actual
        // cancel request.
        Hashtable err_param = new Hashtable();
        err_param.Add("status", 1);
        err_param.Add("content", DocmData.GetErrorDesc(10129));
        err_param.Add("confirm", MsgHelper.Action(this.m_cur_plugin, "action_confirm_cancel"));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"),err_param);
        yield break;
    }

    private IEnumerator action_speed_up_btn(Hashtable map)
    {
        Hashtable param = new Hashtable();
        // The SpeedUp window works on this research's action id. After it opens, both the Research
        // window and this one close.
        param.Add("action_id", this.m_tech_detail.m_action_id);
        yield return MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), param);

        MsgManager.Broadcast(MsgHelper.Action("Research", "action_close"), null);
        MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_close"), null);
        yield break;
    }

    public IEnumerator action_alli_help_btn(Hashtable map)
    {
        // Asks the alliance for help with this research's action. On error code 0 the window
        // reopens with the same tech_id and op_callback, so action_open reloads the detail and
        // redraws. On any other code nothing further happens.
        MdNetParam re_mdnp = AllianceModel.RequestHelpSelf(this.m_tech_detail.m_action_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(re_mdnp));
        int err_code = NetProtocol.GetErrCode(re_mdnp, true);
        if (err_code == 0)
        {
            Hashtable param = new Hashtable();
            param.Add("tech_id", m_tech_id);
            param.Add("op_callback", m_op_callback);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), param);
        }
        yield break;
    }

    public IEnumerator action_free_btn(Hashtable map)
    {
        // The reply's error code is not read here. Both windows close once the request completes,
        // whatever the result.
        MdNetParam re_mdnp = ActionModel.RequestFreeSpeedUp(this.m_tech_detail.m_action_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(re_mdnp));

        MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_close"), new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action("Research", "action_close"), null);
        yield break;
    }

    private IEnumerator action_research_btn(Hashtable map)
    {
        Hashtable param = new Hashtable();
        // Passes the tech id to the Research window's detail page, then closes this window by its
        // fixed name "ResearchStatus" instead of m_cur_plugin.
        param.Add("tech_id", this.m_tech_detail.m_id);
        MsgManager.Broadcast(MsgHelper.Action("Research", "action_open_research_detail"), param);
        MsgManager.Broadcast(MsgHelper.Action("ResearchStatus", "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_help_btn(Hashtable map)
    {
        Hashtable help_param = new Hashtable();
        // HelpInfo receives source type 1001, the tech id widened to long, and the current level.
        help_param.Add("src_type", 1001);
        help_param.Add("id", (long)this.m_tech_detail.m_id); 
        help_param.Add("lv", this.m_tech_detail.m_level);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), help_param);
        yield break;
    }

    public IEnumerator action_confirm_cancel(Hashtable map)
    {
        // Reached only from the confirm button of the dialog opened by action_cancel_btn. Research
        // and this window close after the request finishes, whatever the reply.
        MdNetParam re_mdnp = ActionModel.RequestCancel(m_tech_detail.m_action_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(re_mdnp));

        MsgManager.Broadcast(MsgHelper.Action("Research", "action_close"), null);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }
}
