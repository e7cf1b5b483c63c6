/*
 * Drives a mail detail window that works through named actions: other windows and buttons reach
 * each action by broadcasting its name through MsgManager, and most actions end with RenderView on
 * a table filled through AddParam. The actions share state held in fields. action_open must run
 * first because it sets m_display_type and mail_brief, and for some types it loads
 * m_detail_mail_list. action_player_mail_page builds m_player_mail, which the star, block, reply
 * and delete actions for a conversation read. Deleting, joining an alliance and blocking a player
 * each take two steps: the first action opens a confirmation popup, and the popup's ok callback
 * names a second action. Server calls wait on NetProtocol.SyncRequest, and when the error code is
 * not SUCCESS the action stops without changing local data or rendering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inherited WindowBaseCtl supplies m_cur_plugin, AddParam and RenderView, and the paging
/// broadcasts reach this controller through m_cur_plugin.
/// </summary>
public class MailDetailCtl : WindowBaseCtl
{
    public MailDetailCtl()
    {

    }

    #region //Action

    /// GUIEditor_666
    /// <summary>/////界面入口 </summary>
    public override IEnumerator action_open(Hashtable hash_param)
    {
        // Waits for the base open to finish before any field here is read. "mail_type" has no
        // ContainsKey check, so a table without it fails on the unboxing cast.
        yield return StartCoroutine(base.action_open(hash_param));

        m_display_type = (int)hash_param["mail_type"];
        AddParam(hash_param, "mail_type", m_display_type);

        // When the caller leaves out delete_refresh it is false. action_item_confirm_delete_btn
        // reopens this window with it set to true.
        bool delete_refresh = false;
        if (hash_param.ContainsKey("delete_refresh") == true)
        {
            delete_refresh = (bool)hash_param["delete_refresh"];
        }
        AddParam(hash_param, "delete_refresh", delete_refresh);

        // The cached list and its index are cleared on every open, so paging state from an earlier
        // opening cannot be used again. An index of -1 means there is no position in a cached
        // list.
        m_cache_detail_mail = default(DetailMailList);
        m_idx_in_list = -1;
        if (hash_param.ContainsKey("idx_in_list") == true)
        {
            m_idx_in_list = (int)hash_param["idx_in_list"];
        }

        if (hash_param.ContainsKey("cache_detail_mail") == true)
        {
            m_cache_detail_mail = (DetailMailList)hash_param["cache_detail_mail"];
        }

        // "mail_detail" is optional. Without it, m_mail_detail keeps the value from the previous
        // open, or the empty MailDetail set by the field initialiser.
        if (hash_param.ContainsKey("mail_detail") == true)
        {
            m_mail_detail = (MailDetail)hash_param["mail_detail"];
            AddParam(hash_param, "mail_detail", m_mail_detail);
        }

        // mail_brief also keeps its earlier value when it is not supplied. action_reply_call_back
        // reopens the window without it, so that path uses the stored brief.
        if (hash_param.ContainsKey("mail_brief") == true)
        {
            mail_brief = (MailBrief)hash_param["mail_brief"];
        }
        Hashtable map = new Hashtable();
        // Types 0 and 10 load the whole conversation for the brief. If the conversation is empty,
        // the window closes and the mail tab reopens with need_update true, and the coroutine
        // stops before RenderView. This happens, for example, after the last item is deleted
        // through action_item_confirm_delete_btn.
        if (m_display_type == 0 || m_display_type == 10)
        {
            m_detail_mail_list = MailModel.GetDetailMailList(mail_brief);
            if (m_detail_mail_list.m_mail_detail_list.Count == 0)
            {
                map.Add("status", 0);
                map.Add("re_pos", false);
                map.Add("need_update", true);
                MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_close"), map);
                MsgManager.Broadcast(MsgHelper.Action("Mail", "action_mail_tab_btn"), map);
                yield break;
            }
            AddParam(hash_param, "detail_mail_list", m_detail_mail_list);

        }
        else if (m_display_type == 4)
        {
            // Type 4 shows the first entry of the loaded list as the single mail, so the list must
            // hold at least one entry.
            m_detail_mail_list = MailModel.GetDetailMailList(mail_brief);
            m_mail_detail = m_detail_mail_list.m_mail_detail_list[0];
            AddParam(hash_param, "mail_detail", m_mail_detail);

        }

        // Every other type renders only with what the caller passed in.
        RenderView(hash_param);
    }

    /// GUIEditor_666
    /// <summary>  //邮件详情页面 </summary>
    IEnumerator action_mail_detail_page(Hashtable hash_param)
    {
        // Marks the shown mail as read under the window's display type and then renders it. Both
        // paging buttons reach this action by broadcasting it.
        List<long> list = new List<long>();
        list.Add(m_mail_detail.m_id);
        MailModel.DetailMailListRead(m_display_type, list, true);

        // Passes the index and cached list to the view with the mail, so after paging the view can
        // see where the new mail sits in the list.
        AddParam(hash_param, "mail_detail", m_mail_detail);
        AddParam(hash_param, "idx_in_list", m_idx_in_list);
        AddParam(hash_param, "cache_detail_mail", m_cache_detail_mail);

        RenderView(hash_param);
        yield break;
    }

    /// GUIEditor_666
    /// <summary> //上一页按钮 </summary>
    IEnumerator action_last_page_btn(Hashtable hash_param)
    {
        // Moves back one place in the cached list. For example, index 3 becomes 2 and element 2 is
        // shown. The mark-as-read and the render happen in the broadcast action_mail_detail_page.
        m_idx_in_list--;

        m_mail_detail = m_cache_detail_mail.m_mail_detail_list[m_idx_in_list];

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_mail_detail_page"), null);
        yield break;
    }

    /// GUIEditor_666
    /// <summary> //下一页按钮 </summary> 
    IEnumerator action_next_page_btn(Hashtable hash_param)
    {
        // Moves forward one place in the cached list, for example from 2 to 3. The broadcast that
        // follows marks the new mail as read and renders it.
        m_idx_in_list++;

        m_mail_detail = m_cache_detail_mail.m_mail_detail_list[m_idx_in_list];

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_mail_detail_page"), null);
        yield break;
    }

    /// GUIEditor_666
    /// <summary>//玩家邮件详情 </summary>
    IEnumerator action_player_mail_page(Hashtable hash_param)
    {
        // The read call runs only when the conversation has unread mail, and then it sends every
        // id in it, read or unread. Type 0 uses list type 0 and any other window type uses 10.
        bool delete_refresh = false;
        if (m_detail_mail_list.m_unread_num > 0)
        {
            List<long> list = new List<long>();
            foreach (MailDetail md in m_detail_mail_list.m_mail_detail_list)
            {
                list.Add(md.m_id);
            }

            if (m_display_type == 0)
            {
                MailModel.DetailMailListRead(0, list, true);
            }
            else
            {
                MailModel.DetailMailListRead(10, list, true);
            }
        }

        // re_pos starts as true, delete_refresh set to true turns it off, and an explicit "re_pos"
        // key overrides both. With delete_refresh true and no re_pos key the result is false; add
        // re_pos true and it is true again.
        bool re_pos = true;
        if (hash_param.ContainsKey("delete_refresh") == true)
        {
            delete_refresh = (bool)hash_param["delete_refresh"];
            if (delete_refresh == true)
            {
                re_pos = false;
            }
        }
        if (hash_param.ContainsKey("re_pos") == true)
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        // m_player_mail is rebuilt from the current list here. The conversation-level star, block,
        // reply and delete actions read it, so they need this action to have run after the last
        // open.
        m_player_mail = MailModel.ParsePlayerMail(m_detail_mail_list);

        AddParam(hash_param, "re_pos", re_pos);
        AddParam(hash_param, "delete_refresh", delete_refresh);
        AddParam(hash_param, "detail_mail_list", m_detail_mail_list);

        RenderView(hash_param);
        yield break;
    }

    /// GUIEditor_666
    /// <summary> //邮件详情,私聊详情  </summary>
    IEnumerator action_mark_btn(Hashtable map)
    {
        // The star request uses the mail's own m_display_type, not the window's m_display_type.
        List<long> list = new List<long>();
        list.Add(m_mail_detail.m_id);

        // The star request is chosen from the current flag; the model flips the flag of this cached
        // mail locally without waiting for a server reply.
        if (m_mail_detail.m_star == true)
        {
            MailModel.DetailMailListUnStar(m_mail_detail.m_display_type, list);
        }
        else
        {
            MailModel.DetailMailListStar(m_mail_detail.m_display_type, list);
        }

        TipModel.AddTips(null);

        RenderView(map);
        yield break;
    }

    /// GUIEditor_666
    /// <summary>//领取按钮</summary>
    IEnumerator action_collect_btn(Hashtable map)
    {
        // The reward is claimed on the server first. The local cache is updated and the view
        // redrawn only after a SUCCESS code; on failure nothing local changes.
        MdNetParam param = MailModel.RequestCollectMailReward(m_mail_detail.m_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);
        if (err_code != DinErrorCode.SUCCESS)
        {
            yield break;
        }
        MailModel.CacheCollectMailReward(m_mail_detail);
        RenderView(map);
    }

    /// GUIEditor_666
    /// <summary>//链接跳转</summary>
    IEnumerator action_jump_btn(Hashtable map)
    {
        // EscapeUriString percent-encodes characters that are not allowed in a URI, such as
        // spaces, and keeps reserved ones such as '/', '?' and '#', so a complete URL still opens.
        string val = Uri.EscapeUriString(m_mail_detail.m_jump_result);
        Application.OpenURL(val);

        yield break;
    }

    /// GUIEditor_666
    /// <summary> //联盟跳转  </summary>
    IEnumerator action_alliance_btn(Hashtable map)
    {
        // The alliance list opens only for a user whose alliance id is above zero. Any other user
        // gets a status-0 error popup with text taken from DocmData.
        if (UserData.GetAllianceId() > 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_open"), new Hashtable());
        }
        else
        {
            Hashtable err_param = new Hashtable();
            err_param.Add("status", 0);
            err_param.Add("content", DocmData.GetErrorDesc(10184));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
            yield break;
        }

        yield break;
    }

    /// GUIEditor_666
    /// <summary> // 删除按钮, 邮件详情  </summary>
    IEnumerator action_delete_btn(Hashtable hash_param)
    {
        // The checks run in order: mail with an uncollected reward is refused first, then starred
        // mail. Each refusal shows a status-0 popup and stops. Otherwise a status-1 popup asks for
        // confirmation; ok runs action_confirm_delete and cancel runs the empty action_cancel.
        if (m_mail_detail.m_has_reward == true && m_mail_detail.m_has_collect_reward == false)
        {
            Hashtable param = new Hashtable();
            param.Add("status", 0);
            param.Add("content", DocmData.GetErrorDesc(10146));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
            yield break;
        }

        if (m_mail_detail.m_star == true)
        {
            Hashtable param = new Hashtable();
            param.Add("status", 0);
            param.Add("content", DocmData.GetErrorDesc(10138));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
            yield break;
        }

        Hashtable err_param = new Hashtable();
        err_param.Add("status", 1);
        err_param.Add("content", DocmData.GetErrorDesc(10140));
        err_param.Add("ok_callback", MsgHelper.Action("MailDetail", "action_confirm_delete"));
        err_param.Add("cancel_callback", MsgHelper.Action("MailDetail", "action_cancel"));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
    }

    /// GUIEditor_666
    /// <summary>  // 确认删除, 邮件详情 </summary>
    IEnumerator action_confirm_delete(Hashtable hash_param)
    {
        // Sends one MailParam for the shown mail with op type 0. The mail is removed from the
        // local cache only after the server returns SUCCESS.
        List<long> list = new List<long>();
        list.Add(m_mail_detail.m_id);
        Hashtable map = new Hashtable();

        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp = new MailParam();
        mp.m_mail_id = m_mail_detail.m_id;
        mp.m_op_type = 0;
        mp_list.Add(mp);

        MdNetParam net_param = MailModel.RequestDeleteMailList(mp_list);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param);
        if (err_code != DinErrorCode.SUCCESS)
        {
            yield break;
        }

        bool result = MailModel.DetailMailListDelete(m_mail_detail.m_display_type, list);
        // Where to go next depends on the deleted mail's own type. Types 1–3 and 5–9 reopen the
        // list for that type with the stored brief, and type 4 returns to the mail tab with
        // need_update. Any other type, such as 0 or 10, sends no navigation broadcast and only the
        // close below.
        switch (m_mail_detail.m_display_type)
        {
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                map.Add("mail_type", m_mail_detail.m_display_type);
                map.Add("re_pos", true);
                map.Add("delete_need_update", true);
                map.Add("mail_brief", mail_brief);
                MsgManager.Broadcast(MsgHelper.Action("MailListInfo", "action_open"), map);
                break;
            case 4:
                map.Add("re_pos", true);
                map.Add("need_update", true);
                MsgManager.Broadcast(MsgHelper.Action("Mail", "action_mail_tab_btn"), map);
                break;
        }

        // The close is broadcast in every successful case, after any navigation broadcast.
        MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_close"), hash_param);
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，加载更多</summary>
    IEnumerator action_add_more_mail_item(Hashtable hash_param)
    {
        // More mail is fetched only when the model reports that the conversation's first entry
        // needs an update, and it asks for page m_cur_page + 1. For example, page 2 leads to a
        // request for page 3. Reading index 0 requires a non-empty list.
        bool m_request_mail = false;
        m_request_mail = MailModel.DetailMailListIsNeedUpdate(m_detail_mail_list.m_mail_detail_list[0]);
        if (m_request_mail)
        {
            MailDetail md = m_detail_mail_list.m_mail_detail_list[0];
            MdNetParam param = MailModel.RequestSecondMailList(md, m_detail_mail_list.m_cur_page + 1);
            yield return StartCoroutine(NetProtocol.SyncRequest(param));
            int err_code = NetProtocol.GetErrCode(param);
            if (err_code != DinErrorCode.SUCCESS)
            {
                yield break;
            }

            // After a successful fetch the list is reloaded from the model and refresh_flag is
            // true. When there was nothing to fetch, refresh_flag is false. On failure the action
            // stops and nothing renders.
            m_detail_mail_list = MailModel.GetDetailMailList(mail_brief);
            AddParam(hash_param, "detail_mail_list", m_detail_mail_list);
            AddParam(hash_param, "refresh_flag", true);
        }
        else
        {
            AddParam(hash_param, "refresh_flag", false);
        }
        RenderView(hash_param);
    }

    /// GUIEditor_666
    /// <summary>// 邮件详情返回</summary>
    public IEnumerator action_mail_page_list_back_btn(Hashtable hash_param)
    {
        // Closes the detail window first and then routes back. Types 0, 4 and 10 go to the mail
        // tab with need_update false, and other types reopen their list with the stored brief.
        // Both routes send re_pos false.
        MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_close"), null);

        Hashtable map = new Hashtable();
        map.Add("re_pos", false);
        if (m_display_type == 0 || m_display_type == 4 || m_display_type == 10)
        {
            map.Add("need_update", false);
            MsgManager.Broadcast(MsgHelper.Action("Mail", "action_mail_tab_btn"), map);
        }
        else
        {
            map.Add("mail_type", m_display_type);
            map.Add("mail_brief", mail_brief);
            MsgManager.Broadcast(MsgHelper.Action("MailListInfo", "action_open"), map);
        }

        // Renders with the caller's table after the close and navigation broadcasts.
        RenderView(hash_param);

        yield break;
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，邮件项点击</summary>
    public IEnumerator action__d__d__d_mail_list_item(Hashtable hash_param)
    {
        // The view receives both the previously clicked transform and the newly clicked one, and
        // then the new one becomes last_tran for the next click. On the first click the previous
        // value is null. The table must contain "button".
        AddParam(hash_param, "last_click_transform", last_tran);
        Transform tran = (Transform)hash_param["button"];
        AddParam(hash_param, "item_click_transform", tran);
        last_tran = tran;
        RenderView(hash_param);

        yield break;
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，邮件标记</summary>
    public IEnumerator action_mail_mark_btn(Hashtable hash_param)
    {
        // Starring applies to the whole conversation. Every chat id goes into one request under
        // the window's display type, and m_player_mail.m_star is flipped here directly.
        List<long> list = new List<long>();
        foreach (MailChat mc in m_player_mail.m_mail_detail_list)
        {
            list.Add(mc.m_id);
        }

        bool result = true;
        if (m_player_mail.m_star == true)
        {
            MailModel.DetailMailListUnStar(m_display_type, list);
            m_player_mail.m_star = false;
        }
        else
        {
            MailModel.DetailMailListStar(m_display_type, list);
            m_player_mail.m_star = true;
        }

        TipModel.AddTips(null);
        RenderView(hash_param);

        yield break;
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，邮件删除</summary>
    public IEnumerator action_mail_delete_btn(Hashtable map)
    {
        // A starred conversation is refused with a status-0 popup. Otherwise the confirmation
        // popup's ok callback runs action_mail_confirm_delete.
        if (m_player_mail.m_star == true)
        {
            Hashtable param = new Hashtable();
            param.Add("status", 0);
            param.Add("content", DocmData.GetErrorDesc(10138));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
            yield break;
        }

        Hashtable err_param = new Hashtable();
        err_param.Add("status", 1);
        err_param.Add("content", DocmData.GetErrorDesc(8));
        err_param.Add("ok_callback", MsgHelper.Action("MailDetail", "action_mail_confirm_delete"));
        err_param.Add("cancel_callback", MsgHelper.Action("MailDetail", "action_cancel"));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);

    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，邮件确认删除</summary>
    public IEnumerator action_mail_confirm_delete(Hashtable map)
    {
        // Only the first chat id, list[0], is sent, with op type 1, where the single-item delete
        // uses 0. The conversation must hold at least one chat.
        Hashtable hash_param = new Hashtable();
        List<long> list = new List<long>();
        foreach (MailChat mc in m_player_mail.m_mail_detail_list)
        {
            list.Add(mc.m_id);
        }

        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp = new MailParam();
        mp.m_mail_id = list[0];
        mp.m_op_type = 1;
        mp_list.Add(mp);
        MdNetParam md_param = MailModel.RequestDeleteMailList(mp_list);
        yield return StartCoroutine(NetProtocol.SyncRequest(md_param));
        int err_code = NetProtocol.GetErrCode(md_param);
        if (err_code != DinErrorCode.SUCCESS)
        {
            yield break;
        }

        // On success the window closes with the caller's table and the mail tab reopens with
        // need_update true. Nothing is removed from the local cache here.
        MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_close"), map);
        hash_param.Add("re_pos", false);
        hash_param.Add("need_update", true);
        MsgManager.Broadcast(MsgHelper.Action("Mail", "action_mail_tab_btn"), hash_param);
    }

    /// <summary>
    /// Serves as the cancel target of every confirmation popup here, so cancelling leaves all state
    /// unchanged.
    /// </summary>
    public IEnumerator action_cancel(Hashtable param)
    {
        yield break;
    }
    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，单个item删除</summary>
    public IEnumerator action_item_delete_btn(Hashtable hash_param)
    {
        // Uses the same starred-conversation guard as the whole-conversation delete.
        if (m_player_mail.m_star == true)
        {
            Hashtable error_param = new Hashtable();
            error_param.Add("status", 0);
            error_param.Add("content", DocmData.GetErrorDesc(10138));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), error_param);
            yield break;
        }
        // The confirmation popup is broadcast before the item id is parsed below, and
        // m_item_mail_id is set once the broadcast returns.
        Hashtable err_param = new Hashtable();
        err_param.Add("status", 1);
        err_param.Add("content", DocmData.GetErrorDesc(8));
        err_param.Add("ok_callback", MsgHelper.Action("MailDetail", "action_item_confirm_delete_btn"));
        err_param.Add("cancel_callback", MsgHelper.Action("MailDetail", "action_cancel"));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);

        // Walks up from the clicked button to the nearest transform, itself included, whose name
        // contains '['. The second entry of Util.GetParamList on that name is the mail id. If
        // parsing fails, TryParse stores 0, not -1.
        Transform tran = (Transform)hash_param["button"];
        while (!tran.name.Contains("["))
        {
            tran = tran.parent;
        }
        List<string> param = Util.GetParamList(tran.name);
        long.TryParse(param[1], out m_item_mail_id);
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，单个item确认删除</summary>
    public IEnumerator action_item_confirm_delete_btn(Hashtable hash_param)
    {
        // -1 is the field's initial value, so it means no item has been chosen yet. The action
        // logs the problem and stops.
        if (m_item_mail_id == -1)
        {
            Debug.LogError("invalid playermail id");
            yield break;
        }
        List<long> list = new List<long>();
        list.Add(m_item_mail_id);

        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp = new MailParam();
        mp.m_mail_id = m_item_mail_id;
        mp.m_op_type = 0;
        mp_list.Add(mp);

        MdNetParam net_param = MailModel.RequestDeleteMailList(mp_list);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param);
        if (err_code != DinErrorCode.SUCCESS)
        {
            yield break;
        }

        // Removes the item locally after the server succeeds, with list type 0 for window type 0
        // and 10 for any other.
        if (m_display_type == 0)
        {
            bool result = MailModel.DetailMailListDelete(0, list);
        }
        else
        {
            bool result = MailModel.DetailMailListDelete(10, list);

        }
        // Reopens this window through action_open with delete_refresh true so the conversation is
        // reloaded. If that item was the last one, the empty-list path in action_open closes the
        // window.
        Hashtable map = new Hashtable();
        map.Add("delete_refresh", true);
        map.Add("mail_type", m_display_type);
        map.Add("mail_brief", mail_brief);
        MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_open"), map);

        yield break;
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，回复按钮</summary>
    public IEnumerator action_reply_btn(Hashtable hash_param)
    {
        // The reply target depends on the type. Type 0 addresses the last space-separated word of
        // m_playname, so "A B Name" gives "Name", with uid m_receive_id. Type 10 sends uid 0 and
        // type 4 with no address. Other types address the shown mail's sender and use the alliance
        // callback. In every case the address cannot be edited.
        Hashtable map = new Hashtable();
        List<string> address_list = new List<string>();
        if (m_display_type == 0)
        {
            string[] player_name = m_player_mail.m_playname.Split(' ');
            string real_name = player_name[player_name.Length - 1];

            address_list.Add(real_name);

            map.Add("uid", (int)m_player_mail.m_receive_id);
            map.Add("call_back", MsgHelper.Action(m_cur_plugin, "action_reply_call_back"));
        }
        else if (m_display_type == 10)
        {
            map.Add("uid", 0);
            map.Add("type", 4);
            map.Add("call_back", MsgHelper.Action(m_cur_plugin, "action_reply_call_back"));
        }
        else
        {
            address_list.Add(m_mail_detail.m_from);

            map.Add("uid", (int)m_mail_detail.m_player_id.m_sender_id);
            map.Add("call_back", MsgHelper.Action(m_cur_plugin, "action_alliance_mail_reply_call_back"));
            map.Add("type", 0);
        }

        map.Add("address_list", address_list);
        map.Add("can_addr_edit", false);
        MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), map);
        yield break;

    }
    /// GUIEditor_666
    /// <summary>// 玩家邮件回复，回调</summary>
    public IEnumerator action_reply_call_back(Hashtable hash_param)
    {
        // After a reply, page 1 of the main list and then page 1 of the brief's second list are
        // fetched, one after the other. If either fails, the Mail window closes. Otherwise the
        // detail reopens using the stored brief.
        MdNetParam param = MailModel.RequestMainMailList(1);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);
        if (err_code != DinErrorCode.SUCCESS)
        {
            MsgManager.Broadcast(MsgHelper.Action("Mail", "action_close"), null);
            yield break;
        }

        param = MailModel.RequestSecondMailList(mail_brief, 1);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        err_code = NetProtocol.GetErrCode(param);
        if (err_code != DinErrorCode.SUCCESS)
        {
            MsgManager.Broadcast(MsgHelper.Action("Mail", "action_close"), null);

            yield break;
        }

        Hashtable map = new Hashtable();
        map.Add("re_pos", false);
        map.Add("mail_type", m_display_type);
        MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_open"), map);

    }
    public IEnumerator action_alliance_mail_reply_call_back(Hashtable hash_param)
    {
        // An alliance reply refreshes only page 1 of the main list, and on success it does nothing
        // more.
        MdNetParam param = MailModel.RequestMainMailList(1);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);
        if (err_code != DinErrorCode.SUCCESS)
        {
            MsgManager.Broadcast(MsgHelper.Action("Mail", "action_close"), null);
            yield break;
        }
    }


    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，单个item复制</summary>
    public IEnumerator action_item_copy_btn(Hashtable hash_param)
    {
        // Finds the item id with the same ancestor walk, then searches the conversation linearly.
        // If no entry matches, an empty MailDetail is used, and its content, sender and recipient
        // go into the write window.
        Transform tran = (Transform)hash_param["button"];
        while (!tran.name.Contains("["))
        {
            tran = tran.parent;
        }
        List<string> param = Util.GetParamList(tran.name);
        long mail_id;
        long.TryParse(param[1], out mail_id);

        MailDetail m_detail = new MailDetail();
        for (int i = 0; i < m_detail_mail_list.m_mail_detail_list.Count; ++i)
        {
            if (mail_id == m_detail_mail_list.m_mail_detail_list[i].m_id)
            {
                m_detail = m_detail_mail_list.m_mail_detail_list[i];
                break;
            }
        }

        Hashtable hash_table = new Hashtable();
        List<string> addr_list = new List<string>();
        hash_table.Add("content", m_detail.m_content);
        hash_table.Add("from", m_detail.m_from);
        hash_table.Add("to", m_detail.m_to);
        hash_table.Add("call_back", MsgHelper.Action(m_cur_plugin, "action_reply_call_back"));
        MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), hash_table);
        yield break;
    }
    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，玩家头像</summary>
    public IEnumerator action_player_icon(Hashtable hash_param)
    {
        // The id comes straight from the name of the button's grandparent, with no walk up to a
        // '[' name, so the button layout must match.
        Transform tran = (Transform)hash_param["button"];
        List<string> param = Util.GetParamList(tran.parent.parent.name);
        long mail_id;
        long.TryParse(param[1], out mail_id);

        MailDetail m_detail = new MailDetail();
        for (int i = 0; i < m_detail_mail_list.m_mail_detail_list.Count; ++i)
        {
            if (mail_id == m_detail_mail_list.m_mail_detail_list[i].m_id)
            {
                m_detail = m_detail_mail_list.m_mail_detail_list[i];
                break;
            }
        }
        // Entries whose send type is 5 open no player profile.
        if (m_detail.m_send_type == 5)
        {
            yield break;
        }

        Hashtable hash_table = new Hashtable();
        // Opens the sender's profile without the alliance part and gives it the reply callback.
        hash_table.Add("player_id", (int)m_detail.m_player_id.m_sender_id);
        hash_table.Add("need_open_alliance", false);
        hash_table.Add("mail_call_back", MsgHelper.Action(m_cur_plugin, "action_reply_call_back"));
        MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), hash_table);
        yield break;
    }
    /// GUIEditor_666
    /// <summary>// 联盟邀请邮件详情，接受按钮</summary>
    public IEnumerator action_accept_btn(Hashtable hash_param)
    {
        // A user who already has an alliance gets a status-1 confirmation before joining. Any
        // other user is sent straight to action_confirm_accept.
        if (UserData.GetAllianceId() > 0)
        {
            Hashtable err_param = new Hashtable();
            err_param.Add("status", 1);
            err_param.Add("content", DocmData.GetErrorDesc(10198));
            err_param.Add("ok_callback", MsgHelper.Action("MailDetail", "action_confirm_accept"));
            err_param.Add("cancel_callback", MsgHelper.Action("MailDetail", "action_cancel"));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_confirm_accept"), new Hashtable());
        }
        yield break;
    }
    /// GUIEditor_666
    /// <summary>// 联盟邀请邮件详情，确认接受</summary>
    public IEnumerator action_confirm_accept(Hashtable hash_param)
    {
        // Joins the alliance from the shown invite. Only after SUCCESS does it close all windows,
        // open the Alliance window and then record the accepted invite in the mail cache.
        MdNetParam mdnp = MailModel.RequestAlInvitedJoin(m_mail_detail.m_alliance_info.m_al_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp);
        if (err_code != DinErrorCode.SUCCESS)
        {
            yield break;
        }
        TipModel.AddTips(null);

        MdUtil.CloseAllWindow(string.Empty);
        MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), new Hashtable());

        MailModel.CacheAcceptAllianceInvite(m_mail_detail);
        yield break;
    }
    /// GUIEditor_666
    /// <summary> 邮件详情A关闭 </summary>
    public override IEnumerator action_close(Hashtable map)
    {
        // Overrides the base close without calling it, so this window's close amounts to a render
        // with the given table.
        RenderView(map);
        yield break;
    }

    /// GUIEditor_666
    public IEnumerator action_alliance_bg(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        // The alliance id is cast to int for the "aid" key that AllianceDetails reads.
        param.Add("aid", (int)m_mail_detail.m_alliance_info.m_al_id);
        MsgManager.Broadcast(MsgHelper.Action("AllianceDetails", "action_open"), param);
        yield break;
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，单个item翻译</summary>
    public IEnumerator action_item_translate_btn(Hashtable hash_param)
    {
        // Finds the item id with the same '[' ancestor walk and gives it to the view as mail_id.
        // No model or network call happens here.
        Transform tran = (Transform)hash_param["button"];
        while (!tran.name.Contains("["))
        {
            tran = tran.parent;
        }
        List<string> param = Util.GetParamList(tran.name);
        long mail_id;
        long.TryParse(param[1], out mail_id);

        AddParam(hash_param, "mail_id", mail_id);
        RenderView(hash_param);
        yield break;
    }

    /// GUIEditor_666
    /// <summary>// 邮件详情翻译</summary>
    public IEnumerator action_translate_btn(Hashtable hash_param)
    {
        // Translation of a single mail uses the shown mail's id and does not search the list.
        long mail_id = m_mail_detail.m_id;

        AddParam(hash_param, "mail_id", mail_id);
        RenderView(hash_param);
        yield break;
    }

    
    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，屏蔽解除屏蔽按钮</summary>
    public IEnumerator action_block_btn(Hashtable hash_param)
    {

        // The other party is taken from the first entry. If the receiver is the current user it is
        // the sender, otherwise it is the receiver. For example, with sender 7, receiver 9 and
        // user 9 the result is 7. With sender and receiver both 7 and user 7 the result is 7 and
        // the check below stops.
        long other_player_id = (m_detail_mail_list.m_mail_detail_list[0].m_player_id.m_receiver_id == UserData.GetUserId()) ?
            m_detail_mail_list.m_mail_detail_list[0].m_player_id.m_sender_id : m_detail_mail_list.m_mail_detail_list[0].m_player_id.m_receiver_id;

        if(other_player_id == UserData.GetUserId())
        {
            this.SetErrorWindow(DocmData.GetErrorDesc(10202));   //不能屏蔽自己
            yield break;
        }
        // Unblocking happens at once without waiting for the server: an async request, a local
        // flag change and a render. Blocking first asks through ConsumeRemind and passes the id to
        // action_block_btn_callback in the callback table.
        if (BlackListModel.IsInBlackList((int)other_player_id) == true)
        {
            MdNetParam md_param = BlackListModel.RequestRemoveBlackList(other_player_id);
            NetProtocol.AsyncRequest(md_param);
            m_player_mail.m_block = false;
            RenderView(hash_param);
        }
        else
        {
            string call_back = MsgHelper.Action("MailDetail", "action_block_btn_callback");
            Hashtable call_back_param = new Hashtable();
            call_back_param.Add("other_player_id", other_player_id);
            string content = DocmData.GetLabel(31046);
            string title = DocmData.GetLabel(31045);
            MdUtil.ConsumeRemind(call_back, content, call_back_param, title);
        }
        yield break;
    }

    /// GUIEditor_666
    /// <summary>// 玩家邮件详情，屏蔽解除屏蔽回调</summary>
    public IEnumerator action_block_btn_callback(Hashtable hash_param)
    {
        // Checks blacklist membership again and handles both directions. The name is the text
        // after the last ')' in m_playname, so "(X)Name" gives "Name".
        long other_player_id = (long)hash_param["other_player_id"];
        string[] player_name = m_player_mail.m_playname.Split(')');
        string real_name = player_name[player_name.Length - 1];
        if (BlackListModel.IsInBlackList((int)other_player_id) == true)
        {
            MdNetParam md_param = BlackListModel.RequestRemoveBlackList(other_player_id);
            NetProtocol.AsyncRequest(md_param);
            m_player_mail.m_block =false;
        }
        else
        {
            // The icon id is the second '-'-separated part of the brief's icon name, read with
            // int.Parse. For example, "icon-12" gives 12; a part that is not a number throws.
            string icon_name = mail_brief.m_icon_name;
            int icon_id = int.Parse(icon_name.Split('-')[1]);
            MdNetParam md_param = BlackListModel.RequestInsertBlackList(other_player_id, real_name, icon_id);
            yield return StartCoroutine(NetProtocol.SyncRequest(md_param));
            int err_code = NetProtocol.GetErrCode(md_param);
            // The block flag is set only after the server returns SUCCESS. On failure the flag
            // stays as it was and no render happens.
            if (err_code != DinErrorCode.SUCCESS)
            {
                yield break;
            }
            m_player_mail.m_block = true;
        }
        RenderView(hash_param);
    }
    #endregion

    #region tool method

    /// <summary>
    /// Builds the same status and content popup that other actions build inline. status defaults to
    /// 0, the popup without buttons, and action_block_btn is its only caller.
    /// </summary>
    void SetErrorWindow(string content, int status = 0)
    {
        Hashtable param = new Hashtable();
        param.Add("status", status);
        param.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
    }

    #endregion


    /// <summary>
    /// Position of the shown mail within m_cache_detail_mail. action_open resets it to -1 and the
    /// paging buttons move it one step at a time.
    /// </summary>
    private int m_idx_in_list = 0;
    /// <summary>
    /// The single mail shown in the detail view. The star, delete, collect, jump, translate and
    /// alliance actions all read it.
    /// </summary>
    private MailDetail m_mail_detail = new MailDetail();
    /// <summary>
    /// Built by action_player_mail_page. The conversation-level star, block, reply and delete
    /// actions need it to have been built.
    /// </summary>
    private PlayerMail m_player_mail;
    private DetailMailList m_detail_mail_list = default(DetailMailList);
    /// <summary>
    /// The list that the previous and next buttons page through. It is only supplied by the caller
    /// of action_open.
    /// </summary>
    private DetailMailList m_cache_detail_mail = default(DetailMailList);
    /// <summary>
    /// Transform of the last clicked item, passed to the view on the next click as
    /// last_click_transform.
    /// </summary>
    private Transform last_tran = null;
    /// <summary>
    /// -1 until action_open stores the caller's mail_type.
    /// </summary>
    private int m_display_type = -1;

    /// <summary>
    /// Brief of the open conversation or list. Reply, delete and back navigation pass it on, and
    /// the block callback reads its icon name.
    /// </summary>
    private MailBrief mail_brief = new MailBrief();

    /// <summary>
    /// Id of the item chosen by action_item_delete_btn and used by action_item_confirm_delete_btn.
    /// -1 means no item has been chosen.
    /// </summary>
    private long m_item_mail_id = -1;
}
