/*
 * Init hooks two static listeners, and each refreshes MailModel's caches when the server updates a
 * mail table. action_open fixes the type and brief, requests page 1 only when MailModel reports
 * the cache stale, then reads the cached list and renders it. The instance fields keep that type,
 * brief and list for the button actions, so those actions need action_open to have run. Paging
 * asks for m_cur_page + 1 and rereads the cache. Opening a row closes this window and opens
 * MailDetail with the whole cached list and the row's index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the mail list window: the detail list of one integrate mail type (1-3, 5-9),
/// loaded with mail_detail_get when the cache is stale, with edit mode, select, mark read and
/// more pages.
/// </summary>
public class MailListInfoCtl : WindowBaseCtl
{
    /// <summary>
    /// Type taken from the opening map; it is passed to MailModel and to the detail window.
    /// </summary>
    private int m_display_type;
    /// <summary>
    /// Identifies this list in MailModel's cache; it is replaced on every open.
    /// </summary>
    private MailBrief m_mail_brief = new MailBrief();
    /// <summary>
    /// List as last read from MailModel; the other actions read m_mail_detail_list from it, so
    /// action_open must fill it first.
    /// </summary>
    private DetailMailList m_detail_mail_list;

    /// <summary>
    /// Mail pages from the server go into MailModel's cache as they arrive.
    /// </summary>
    public static void Init()
    {
        MsgManager.AddListener("data:action_svr_mail_total_list_update", new Callback<Hashtable>(action_mail_total_list_update));
        MsgManager.AddListener("data:action_svr_mail_detail_list_update", new Callback<Hashtable>(action_mail_detail_list_update));
    }

    private static void action_mail_total_list_update(Hashtable map)
    {
        MailModel.CheckAndUpdateMailTotalList();
    }

    private static void action_mail_detail_list_update(Hashtable map)
    {
        MailModel.CheckAndUpdateMailDetailList();
    }

    public override IEnumerator action_open(Hashtable map)
    {
        // The base open runs to completion before this reads the map.
        yield return StartCoroutine(base.action_open(map));

        m_display_type = (int)map["mail_type"];
        // The mail box passes the brief of the list; without one the list is that of the type.
        if (map.ContainsKey("mail_brief"))
        {
            m_mail_brief = (MailBrief)map["mail_brief"];
        }
        else
        {
            m_mail_brief = new MailBrief();
            m_mail_brief.m_display_type = m_display_type;
        }
        // re_pos defaults to true when the map lacks it; the mark-read action sends false.
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }

        if (MailModel.DetailMailListIsNeedUpdate(m_mail_brief))
        {
            MdNetParam param = MailModel.RequestSecondMailList(m_mail_brief, 1);
            yield return StartCoroutine(NetProtocol.SyncRequest(param));
            // When the request fails, the open stops here and nothing is rendered.
            if (NetProtocol.GetErrCode(param) != DinErrorCode.SUCCESS)
            {
                yield break;
            }
        }
        // The list is read from the cache on both paths, so a fresh cache skips the request.
        m_detail_mail_list = MailModel.GetDetailMailList(m_mail_brief);

        AddParam(map, "mail_type", m_display_type);
        AddParam(map, "detail_mail_list", m_detail_mail_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
    }

    public IEnumerator action_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("MailListInfo", "action_close"), null);
        yield break;
    }

    public IEnumerator action_mail_edit_btn(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    public IEnumerator action_mail_done_btn(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// Marks every unread mail of the list read.
    /// </summary>
    public IEnumerator action_mail_readed_btn(Hashtable map)
    {
        List<long> list = new List<long>();
        foreach (MailDetail md in m_detail_mail_list.m_mail_detail_list)
        {
            if (!md.m_has_read)
            {
                list.Add(md.m_id);
            }
        }
        if (list.Count > 0)
        {
            // Only unread ids are sent; when every mail is read no call is made, but the view
            // still renders again.
            MailModel.DetailMailListRead(m_display_type, list, true);
        }
        // The list is read again so that the view gets it after the read mark.
        m_detail_mail_list = MailModel.GetDetailMailList(m_mail_brief);
        AddParam(map, "detail_mail_list", m_detail_mail_list);
        AddParam(map, "re_pos", false);
        RenderView(map);
        yield break;
    }

    public IEnumerator action_mail_item_select_click_under(Hashtable map)
    {
        Transform tran = (Transform)map["button"];
        AddParam(map, "button", tran);
        // The id comes from the row name found above the tapped control.
        AddParam(map, "id", GetMailId(tran));
        RenderView(map);
        yield break;
    }

    public IEnumerator action_all_select_click_under(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    public IEnumerator action_add_more_mail_item(Hashtable map)
    {
        bool refresh_flag = false;
        // More pages load only when the list is non-empty and its first mail is reported stale;
        // otherwise refresh_flag stays false and the view keeps its rows.
        if (m_detail_mail_list.m_mail_detail_list.Count > 0 && MailModel.DetailMailListIsNeedUpdate(m_detail_mail_list.m_mail_detail_list[0]))
        {
            // Requests the page after m_cur_page, for example page 2 when one page is loaded.
            MdNetParam param = MailModel.RequestSecondMailList(m_mail_brief, m_detail_mail_list.m_cur_page + 1);
            yield return StartCoroutine(NetProtocol.SyncRequest(param));
            // A failed page leaves the list unchanged and the view unrendered.
            if (NetProtocol.GetErrCode(param) != DinErrorCode.SUCCESS)
            {
                yield break;
            }
            m_detail_mail_list = MailModel.GetDetailMailList(m_mail_brief);
            refresh_flag = true;
        }
        AddParam(map, "refresh_flag", refresh_flag);
        AddParam(map, "detail_mail_list", m_detail_mail_list);
        RenderView(map);
    }

    /// <summary>
    /// A row ("[index][mail id]mail_list_item") opens that mail; its Back returns here.
    /// </summary>
    public IEnumerator action__d__d_mail_list_item(Hashtable map)
    {
        Transform tran = (Transform)map["button"];
        List<string> param = Util.GetParamList(tran.name);
        // param[0] is the row index into m_mail_detail_list; "3" opens the fourth mail.
        int idx = int.Parse(param[0]);
        Hashtable open_param = new Hashtable();
        open_param.Add("mail_type", m_display_type);
        open_param.Add("mail_brief", m_mail_brief);
        open_param.Add("mail_detail", m_detail_mail_list.m_mail_detail_list[idx]);
        open_param.Add("idx_in_list", idx);
        // The whole list goes along so the detail window can page within it.
        open_param.Add("cache_detail_mail", m_detail_mail_list);
        // This window closes before the detail window opens.
        MsgManager.Broadcast(MsgHelper.Action("MailListInfo", "action_close"), null);
        MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_open"), open_param);
        yield break;
    }

    private static long GetMailId(Transform tran)
    {
        // Walks up from the tapped control to the first ancestor whose name has a bracket, which
        // is the row.
        while (!tran.name.Contains("["))
        {
            tran = tran.parent;
        }
        long mail_id;
        // A field that does not parse gives 0, because TryParse sets its out value to 0 on
        // failure.
        long.TryParse(Util.GetParamList(tran.name)[1], out mail_id);
        return mail_id;
    }
}
