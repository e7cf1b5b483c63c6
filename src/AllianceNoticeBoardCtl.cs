/*
 * Edits the alliance notice board. action_open loads the player's own alliance, keeps its notice
 * as the baseline and renders, and the edit button switches to edit mode. Saving sends the new
 * text only when it differs from the current notice, and on success reopens this window. A close
 * that follows a successful save opens the Alliance window with status 0. Closing while editing
 * with changed text asks for confirmation through the Error window, whose confirm action closes
 * this window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllianceNoticeBoardCtl : WindowBaseCtl
{
    /// <summary>
    /// Set only after a successful save; action_close reads it and then clears it.
    /// </summary>
    bool m_notice_change = false;

    bool m_is_editing = false;

    /// <summary>
    /// Baseline for the change check in action_close_button, refreshed on each open.
    /// </summary>
    string m_original_content = string.Empty;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        AllianceDetail cur_detail = AllianceModel.GetSelfAlliance();
        AddParam(hash_param, "alliance_detail", cur_detail);
        m_original_content = cur_detail.m_notice;
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        if (m_notice_change)
        {
            Hashtable table = new Hashtable();
            table.Add("status", 0);
            MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), table);
        }

        m_notice_change = false;
        m_is_editing = false;
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_desc_edit_button(Hashtable param)
    {
        m_is_editing = true;
        RenderView(param);
        yield break;
    }

    IEnumerator action_confirm(Hashtable param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    IEnumerator action_close_button(Hashtable param)
    {
        Transform button = (Transform)param["button"];
        // The text box is searched for under the button's grandparent; if none is found,
        // has_change stays true, so closing while editing always asks for confirmation.
        Transform root = button.parent.parent;
        List<Transform> ret_trans = new List<Transform>();
        Util.GetContainTrans(root, "itme_text_box", ref ret_trans);
        bool has_change = true;
        if (ret_trans.Count > 0)
        {
            Transform target = ret_trans[0];
            // This is an exact string comparison, so even one added trailing space counts as a
            // change.
            if (target.GetComponent<UIInput>().value.Equals(m_original_content))
            {
                has_change = false;
            }
        }

        if (m_is_editing && has_change)
        {
            Hashtable err_param = new Hashtable();
            err_param.Add("status", 1);
            err_param.Add("content", DocmData.GetLabel(10064));
            err_param.Add("confirm", MsgHelper.Action(m_cur_plugin, "action_confirm"));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        }

        yield break;
    }

    public IEnumerator action_desc_cancel_button(Hashtable map)
    {
        m_is_editing = false;
        Hashtable hash_param = new Hashtable();
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), hash_param);
        yield break;
    }

    public IEnumerator action_desc_save_button(Hashtable map)
    {
        m_is_editing = false;
        string str = (string)map["itme_text_box"];
        // Unchanged text skips the request and leaves m_notice_change as it was.
        if (str != AllianceModel.GetSelfAlliance().m_notice)
        {
            MdNetParam param = AllianceModel.RequestChangeNotice(str);
            yield return StartCoroutine(NetProtocol.SyncRequest(param));
            int ret = NetProtocol.GetErrCode(param, true);
            // Any nonzero error code closes the window without marking a change.
            if (ret != 0)
            {
                MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
                yield break;
            }
            m_notice_change = true;
        }
        // Reopening runs action_open again, which renders the current notice and resets the
        // baseline.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), new Hashtable());
        yield break;
    }
}
