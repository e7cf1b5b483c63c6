/*
 * Answers the alliance window's button messages as coroutines: most read the clicked row's id from
 * object names, send a request through NetProtocol.SyncRequest, then put the model's fresh lists
 * into hash_param and call RenderView. Without an alliance, action_open renders with need_open
 * false and opens AllianceRecommend instead. Wall and gift changes don't redraw themselves; on
 * success they broadcast back to this plugin (action_refresh_comment_list, action_gift_btn), so
 * the redraw runs as a new action. m_select_list and m_is_all_select keep the request page's
 * selection between clicks and are reset whenever that page is fetched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's own alliance: main page, help list, gifts, message wall, management and join
/// requests. Without an alliance the recommendation window opens instead.
/// </summary>
public class AllianceCtl : WindowBaseCtl
{
    // join requests selected on the request page
    List<int> m_select_list = new List<int>();
    /// <summary>
    /// True only while every listed applicant is selected; a row toggle recomputes it by comparing
    /// counts, and the select-all button flips it.
    /// </summary>
    bool m_is_all_select = false;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        // Waits for the base open to finish before either branch renders.
        yield return StartCoroutine(base.action_open(hash_param));
        // With no alliance the view gets need_open false, and the recommendation window is asked
        // to open in this one's place.
        if (!AllianceModel.HasJoin())
        {
            AddParam(hash_param, "need_open", false);
            RenderView(hash_param);
            MsgManager.Broadcast(MsgHelper.Action("AllianceRecommend", "action_open"), new Hashtable());
            yield break;
        }
        // A missing status means 0, the main page, which BackToMain also sends; a present status
        // must be a boxed int or the cast throws.
        int status = hash_param.ContainsKey("status") ? (int)hash_param["status"] : 0;
        AddParam(hash_param, "status", status);
        PreRenderView(hash_param);
        AddParam(hash_param, "help_list", AllianceModel.GetAcitonDetailHelpList());
        // re_pos defaults to true; a caller may pass a bool to override it, and any other type
        // makes the cast throw.
        AddParam(hash_param, "re_pos", hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // Closing only redraws with the incoming params and ends at once.
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_close_btn(Hashtable hash_param)
    {
        // The close button broadcasts action_close to this window's own plugin, so a button close
        // takes the same path as an outside close message.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    /// <summary>
    /// Every sub page's back button returns to the main page.
    /// </summary>
    void BackToMain()
    {
        // A fresh table rather than the button's hash_param, so the clicked button's params don't
        // carry into the reopen.
        Hashtable table = new Hashtable();
        table.Add("status", 0);
        table.Add(KEY.CLOSE_SOUND, true);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), table);
    }

    IEnumerator action_alliance_help_page_back_btn(Hashtable hash_param)
    {
        BackToMain();
        yield break;
    }

    IEnumerator action_alliance_management_page_back_btn(Hashtable hash_param)
    {
        BackToMain();
        yield break;
    }

    IEnumerator action_request_page_back_btn(Hashtable hash_param)
    {
        BackToMain();
        yield break;
    }

    IEnumerator action_alliance_gift_page_back_btn(Hashtable hash_param)
    {
        // The gift and comment backs redraw with the button's params before reopening the main
        // page; the help, management and request backs only reopen.
        RenderView(hash_param);
        BackToMain();
        yield break;
    }

    IEnumerator action_alliance_comment_page_back_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        BackToMain();
        yield break;
    }

    // ---- help ----
    IEnumerator action_alliance_help_list_item(Hashtable hash_param)
    {
        AddParam(hash_param, "help_list", AllianceModel.GetAcitonDetailHelpList());
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_alliance_item_help_btn(Hashtable hash_param)
    {
        // The first row param is taken as the action id and must be a whole number for long.Parse;
        // with no row params the click does nothing.
        List<string> param_list = GetRowParam((Transform)hash_param["button"]);
        if (param_list.Count == 0)
        {
            yield break;
        }
        MdNetParam mdnp = AllianceModel.RequestHelpFriend(long.Parse(param_list[0]));
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        // The error code is not checked: the help list is redrawn from the model whether the help
        // went through or not.
        NetProtocol.GetErrCode(mdnp, true);
        AddParam(hash_param, "help_list", AllianceModel.GetAcitonDetailHelpList());
        RenderView(hash_param);
    }

    IEnumerator action_Help_all_btn(Hashtable hash_param)
    {
        MdNetParam mdnp = AllianceModel.RequestHelpAllFriend();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        NetProtocol.GetErrCode(mdnp, true);
        AddParam(hash_param, "help_list", AllianceModel.GetAcitonDetailHelpList());
        RenderView(hash_param);
    }

    // ---- message wall ----
    IEnumerator action_alliance_comment_list_item(Hashtable hash_param)
    {
        // PreRenderView runs before the wall request and RenderView after it, with the fetched
        // list and re_pos true.
        PreRenderView(hash_param);
        MdNetParam mdnp = AllianceModel.RequestMessageWallGet();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        NetProtocol.GetErrCode(mdnp, true);
        AddParam(hash_param, "wall_msg_list", AllianceModel.GetWallMsgList());
        AddParam(hash_param, "re_pos", true);
        RenderView(hash_param);
    }

    /// <summary>
    /// Redraws the wall from the stored list (after a post, or a translate toggle with re_pos false).
    /// </summary>
    IEnumerator action_refresh_comment_list(Hashtable hash_param)
    {
        AddParam(hash_param, "wall_msg_list", AllianceModel.GetWallMsgList());
        // Defaults re_pos to true, but RequestWall passes false, so redraws after a wall change
        // take false.
        AddParam(hash_param, "re_pos", hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_translate_btn(Hashtable hash_param)
    {
        // No request is sent; only the row's id goes to the view as msg_id.
        List<string> param_list = GetRowParam((Transform)hash_param["button"]);
        if (param_list.Count > 0)
        {
            AddParam(hash_param, "msg_id", long.Parse(param_list[0]));
            RenderView(hash_param);
        }
        yield break;
    }

    IEnumerator action_top_btn(Hashtable hash_param)
    {
        List<string> param_list = GetRowParam((Transform)hash_param["button"]);
        if (param_list.Count > 0)
        {
            // With no row params nothing is sent; otherwise the row's id goes to the top request
            // and RequestWall handles the reply.
            yield return StartCoroutine(RequestWall(AllianceModel.RequestMessageWallTop(long.Parse(param_list[0]))));
        }
    }

    IEnumerator action_untop_btn(Hashtable hash_param)
    {
        List<string> param_list = GetRowParam((Transform)hash_param["button"]);
        if (param_list.Count > 0)
        {
            yield return StartCoroutine(RequestWall(AllianceModel.RequestMessageWallUntop(long.Parse(param_list[0]))));
        }
    }

    IEnumerator action_alliance_comment_delete_btn(Hashtable hash_param)
    {
        List<string> param_list = GetRowParam((Transform)hash_param["button"]);
        if (param_list.Count > 0)
        {
            yield return StartCoroutine(RequestWall(AllianceModel.RequestMessageWallDelete(long.Parse(param_list[0]))));
        }
    }

    /// <summary>
    /// Sends a wall change; on success the wall is redrawn from the list the reply carries.
    /// </summary>
    IEnumerator RequestWall(MdNetParam mdnp)
    {
        // On an error the wall stays as drawn; only error code 0 re-enters through a broadcast
        // carrying re_pos false.
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        if (NetProtocol.GetErrCode(mdnp, true) == 0)
        {
            Hashtable table = new Hashtable();
            table.Add("re_pos", false);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_comment_list"), table);
        }
    }

    IEnumerator action_read_notice_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("AllianceNoticeBoard", "action_open"), new Hashtable());
        yield break;
    }

    // ---- gifts ----
    IEnumerator action_gift_btn(Hashtable hash_param)
    {
        // The reply's error code is not checked; the page is drawn from GetSelfAlliance either
        // way.
        MdNetParam mdnp = AllianceModel.RequestGetAlGift();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        NetProtocol.GetErrCode(mdnp, true);
        AddParam(hash_param, "alliance_detail", AllianceModel.GetSelfAlliance());
        // This page reads re_position, not re_pos; RequestGift sends false, while a plain button
        // click defaults to true.
        AddParam(hash_param, "re_position", hash_param.ContainsKey("re_position") ? (bool)hash_param["re_position"] : true);
        RenderView(hash_param);
    }

    IEnumerator action_alliance_gift_open_btn(Hashtable hash_param)
    {
        List<string> param_list = GetRowParam((Transform)hash_param["button"]);
        if (param_list.Count == 0)
        {
            yield break;
        }
        // The row's first param is taken as the gift id and must parse as a long.
        yield return StartCoroutine(RequestGift(AllianceModel.RequestCollectGift(long.Parse(param_list[0]))));
    }

    IEnumerator action_alliance_gift_clear_btn(Hashtable hash_param)
    {
        List<string> param_list = GetRowParam((Transform)hash_param["button"]);
        if (param_list.Count > 0)
        {
            yield return StartCoroutine(RequestGift(AllianceModel.RequestClearGift(long.Parse(param_list[0]))));
        }
    }

    IEnumerator action_alliance_gift_clear_all_btn(Hashtable hash_param)
    {
        // Clear all needs no row, so it goes straight to RequestGift.
        yield return StartCoroutine(RequestGift(AllianceModel.RequestClearAllGift()));
    }

    /// <summary>
    /// Sends a gift change; on success the gift page is fetched again, keeping the row order.
    /// </summary>
    IEnumerator RequestGift(MdNetParam mdnp)
    {
        // Only error code 0 triggers the refetch through action_gift_btn; on an error the page
        // stays as drawn.
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        if (NetProtocol.GetErrCode(mdnp, true) == 0)
        {
            Hashtable table = new Hashtable();
            table.Add("re_position", false);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_gift_btn"), table);
        }
    }

    // ---- management ----
    IEnumerator action_manage_btn(Hashtable hash_param)
    {
        // The management page takes repos (spelled so, not re_pos) and the alliance's language_id
        // from GetSelfAlliance.
        AddParam(hash_param, "repos", true);
        AddParam(hash_param, "language_id", AllianceModel.GetSelfAlliance().m_language_id);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Switches between approving each request and letting everyone join.
    /// </summary>
    IEnumerator action_auto_approve_btn(Hashtable hash_param)
    {
        // The new policy is the opposite of the stored one: stored true sends false, letting
        // everyone join; the view gets need_verify only on error code 0 but redraws either way.
        bool need_verify = !AllianceModel.GetSelfAlliance().m_need_verify;
        MdNetParam mdnp = AllianceModel.RequestChangeJoinPolicy(need_verify);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        if (NetProtocol.GetErrCode(mdnp, true) == 0)
        {
            AddParam(hash_param, "need_verify", need_verify);
        }
        RenderView(hash_param);
    }

    IEnumerator action_alliance_request_btn(Hashtable hash_param)
    {
        // The selection is cleared before the fetch so ids from an earlier list can't be accepted;
        // the page draws once with init true, then again with the list and init false.
        m_select_list.Clear();
        m_is_all_select = false;
        AddParam(hash_param, "init", true);
        RenderView(hash_param);
        MdNetParam mdnp = AllianceModel.RequestGetApply();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        NetProtocol.GetErrCode(mdnp, true);
        AddParam(hash_param, "init", false);
        AddParam(hash_param, "apply_list", AllianceModel.GetAllianceApplyList());
        AddParam(hash_param, "re_pos", true);
        AddParam(hash_param, "is_all_select", false);
        RenderView(hash_param);
    }

    IEnumerator action__d__d_alliance_apply_item(Hashtable hash_param)
    {
        Transform trans = (Transform)hash_param["button"];
        // The row object's own name carries the user id as its first param, which must parse as an
        // int.
        int user_id = int.Parse(Util.GetParamList(trans.name)[0]);
        // Remove returns false when the id wasn't selected, so one click toggles: a selected id
        // drops out, any other is added.
        if (!m_select_list.Remove(user_id))
        {
            m_select_list.Add(user_id);
        }
        // Compares counts only: 3 selected of 3 applicants gives true, 2 of 3 gives false.
        m_is_all_select = m_select_list.Count == AllianceModel.GetAllianceApplyList().Count;
        AddParam(hash_param, "trans", trans);
        AddParam(hash_param, "is_all_select", m_is_all_select);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_all_click_under_btn(Hashtable hash_param)
    {
        // Select-all flips the flag and rebuilds the selection from scratch: on, every applicant's
        // id; off, none.
        m_is_all_select = !m_is_all_select;
        m_select_list.Clear();
        if (m_is_all_select)
        {
            foreach (PlayerBrief pb in AllianceModel.GetAllianceApplyList())
            {
                m_select_list.Add(pb.m_user_id);
            }
        }
        AddParam(hash_param, "is_all_select", m_is_all_select);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Nothing selected sends nothing; afterwards the request page is fetched again.
    /// </summary>
    IEnumerator action_accept_btn(Hashtable hash_param)
    {
        if (m_select_list.Count == 0)
        {
            yield break;
        }
        // The whole selection goes in one request; whatever the result, the request page is
        // reopened by broadcast, which clears the selection and fetches the list again.
        MdNetParam mdnp = AllianceModel.RequestAcceptJoin(m_select_list);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        NetProtocol.GetErrCode(mdnp, true);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_alliance_request_btn"), new Hashtable());
    }

    // ---- other windows ----
    IEnumerator action_alliance_store_list_item(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_open"), new Hashtable());
        yield break;
    }

    IEnumerator action_alliance_war_item(Hashtable hash_param)
    {
        // Uses MsgHelper's names for the plugin and action instead of string literals.
        MsgManager.Broadcast(MsgHelper.Action(MsgHelper.RallyWar, MsgHelper.action_open), new Hashtable());
        yield break;
    }

    IEnumerator action_alliance_icon(Hashtable hash_param)
    {
        Hashtable table = new Hashtable();
        table.Add("can_edit", true);
        MsgManager.Broadcast(MsgHelper.Action("AllianceChangeFlag", "action_open"), table);
        yield break;
    }

    /// <summary>
    /// The parameters of the nearest row (an ancestor whose name carries them).
    /// </summary>
    List<string> GetRowParam(Transform trans)
    {
        // Walks up from the clicked object; the first name that yields params wins, so a button
        // inside a row gets that row's ids.
        while (trans != null)
        {
            List<string> param_list = Util.GetParamList(trans.name);
            if (param_list.Count > 0)
            {
                return param_list;
            }
            trans = trans.parent;
        }
        // Reaching the top without params gives an empty list, which the callers take as no row.
        return new List<string>();
    }
}
