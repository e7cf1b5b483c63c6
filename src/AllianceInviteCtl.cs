/*
 * Runs the alliance invite window. Opening waits for the base open, then asks the server for
 * recommended players when the alliance may invite. AddInviteParam then copies the invite state
 * from AllianceModel into the hashtable: whether inviting is allowed, the refresh time, the brief
 * list and the remaining count. Buttons either broadcast an open action to another plugin or send
 * an invite request. After a request, each handler reads AllianceModel only once
 * NetProtocol.SyncRequest has finished, then re-renders. The refresh_list, force_refresh and
 * re_pos flags tell the view how much of the list to redraw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllianceInviteCtl : WindowBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        // The base open finishes before any request is sent or any parameter is added.
        yield return StartCoroutine(base.action_open(hash_param));
        // The recommended players are fetched only once the alliance may invite.
        if (AllianceModel.CanAllianceInvite())
        {
            MdNetParam mdnp = AllianceModel.RequestInviteRecommend();
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            // The error code is not checked here, so the window renders with whatever the model
            // holds even if the request fails.
            NetProtocol.GetErrCode(mdnp, true);
        }
        AddInviteParam(hash_param);
        // On open, the view is always told to rebuild the list.
        AddParam(hash_param, "refresh_list", true);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Every handler that changes the invite state calls this helper, so the view always gets the
    /// four values together and current.
    /// </summary>
    void AddInviteParam(Hashtable hash_param)
    {
        AddParam(hash_param, "can_invite", AllianceModel.CanAllianceInvite());
        AddParam(hash_param, "refresh_time", AllianceModel.GetAllianceInviteRefreshTime());
        AddParam(hash_param, "invite_brief_list", AllianceModel.GetAllianceInviteBriefList());
        AddParam(hash_param, "can_invite_count", AllianceModel.GetCanInviteCount());
    }

    IEnumerator action_execute_back_btn(Hashtable hash_param)
    {
        // The window closes itself by broadcasting action_close to its own plugin.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    IEnumerator action_help_btn(Hashtable hash_param)
    {
        Hashtable help_param = new Hashtable();
        // The source type picks which help page HelpInfo shows.
        help_param.Add("src_type", (int)HELP_INFO_SRC_TYPE.ALLIANCE_INVITE);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), help_param);
        yield break;
    }

    IEnumerator action_broadcast_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("Broadcast", "action_open"), new Hashtable());
        yield break;
    }

    IEnumerator action_refresh_invite(Hashtable hash_param)
    {
        MdNetParam mdnp = AllianceModel.RequestInviteRecommend();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        NetProtocol.GetErrCode(mdnp, true);
        AddInviteParam(hash_param);
        // After a manual refresh, the view is forced to redraw even if the list looks unchanged.
        AddParam(hash_param, "force_refresh", true);
        RenderView(hash_param);
    }

    IEnumerator action_invite_item_call_back(Hashtable hash_param)
    {
        AddInviteParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// A row ("[uid]invite_list_item") opens that player's profile, which then offers the invite.
    /// </summary>
    IEnumerator action__d_invite_list_item(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        // int.Parse throws if the row's first name parameter is not a number.
        param.Add("player_id", int.Parse(Util.GetParamList(((Transform)hash_param["button"]).name)[0]));
        param.Add("from_invite_list", true);
        MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), param);
        yield break;
    }

    /// <summary>
    /// The invite button sits in a row named after the player's uid.
    /// </summary>
    IEnumerator action_item_invite_btn(Hashtable hash_param)
    {
        Transform trans = (Transform)hash_param["button"];
        // The tapped button may sit inside the row, so the loop climbs parents until it reaches a
        // transform whose name carries parameters.
        while (trans != null && Util.GetParamList(trans.name).Count == 0)
        {
            trans = trans.parent;
        }
        // If no ancestor carries a uid, nothing is sent.
        if (trans == null)
        {
            yield break;
        }
        int uid = int.Parse(Util.GetParamList(trans.name)[0]);
        MdNetParam mdnp = AllianceModel.RequestInvite(uid, true);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        // On a failed invite, the view is left as it was.
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }
        AddInviteParam(hash_param);
        // After a single invite, the list is redrawn in place without being rebuilt or scrolled
        // back.
        AddParam(hash_param, "refresh_list", false);
        AddParam(hash_param, "re_pos", false);
        RenderView(hash_param);
    }

    IEnumerator action_invite_all_btn(Hashtable hash_param)
    {
        // Nobody left to invite: no request.
        if (AllianceModel.GetCanInviteCount() == 0)
        {
            yield break;
        }
        MdNetParam mdnp = AllianceModel.RequestAllInvite();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }
        AddInviteParam(hash_param);
        // After inviting everyone, the list is redrawn in place without scrolling back.
        AddParam(hash_param, "force_refresh", true);
        AddParam(hash_param, "re_pos", false);
        RenderView(hash_param);
    }
}
