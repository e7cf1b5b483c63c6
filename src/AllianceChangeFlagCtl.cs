/*
 * Controls the alliance flag picker. On open it loads the flag icon list, the cost from basic
 * factor 46 and the alliance's current flag id, then renders them. Clicks and drags on icons parse
 * the chosen icon id from the button name into m_last_select_id. The buy button sends a change
 * request only when that id differs from the current flag, and on success reopens this window with
 * flag_change set. Closing broadcasts an optional callback message and, after a change, reopens
 * the Alliance window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllianceChangeFlagCtl : WindowBaseCtl
{
    private int m_flag_icon_id; //the old flag_id
    private bool m_change;  //did flag been changed
    /// <summary>
    /// Message name stored on open and broadcast on close; empty means nothing is sent.
    /// </summary>
    private string callback = string.Empty;

    /// <summary>
    /// Reset to the current flag on every open, so buying without choosing a new icon sends
    /// nothing.
    /// </summary>
    private int m_last_select_id = 1;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        //call parent function
        yield return StartCoroutine(base.action_open(hash_param));

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // Editing is allowed unless the caller passes can_edit false.
        bool can_edit = true;
        if (hash_param.ContainsKey("can_edit"))
        {
            can_edit = (bool)hash_param["can_edit"];
        }

        if (hash_param.ContainsKey("callback"))
        {
            callback = (string)hash_param["callback"];
        }
        else
        {
            callback = string.Empty;
        }

        //init param
        m_change = false;
        // True only when this window is reopened after a successful change.
        if (hash_param.ContainsKey("flag_change"))
        {
            m_change = (bool)hash_param["flag_change"];
        }

        List<SelectIconItem> icon_list = AllianceModel.GetAllianceFlagIconList();
        int gems = GameData.GetBasicFactor(46);
        int idx = AllianceModel.GetSelfAlliance().m_flag_id;
        m_flag_icon_id = idx;
        m_last_select_id = idx;
        AddParam(hash_param, "gems", gems);
        AddParam(hash_param, "icon_list", icon_list);
        AddParam(hash_param, "select_idx", idx);
        AddParam(hash_param, "can_edit", can_edit);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);
        if (!string.IsNullOrEmpty(callback))
        {
            MsgManager.Broadcast(callback);
        }

        // After a change, the Alliance window is reopened with re_pos false.
        if (m_change)
        {
            Hashtable hash = new Hashtable();
            hash.Add("re_pos", false);
            MsgManager.Broadcast(MsgHelper.Action("Alliance", MsgType.action_open.ToString()), hash);
        }
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_topright_button(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("AllianceChangeFlag", MsgType.action_close.ToString()));
        yield break;
    }

    IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        // The chosen icon equals the current flag, so nothing is sent.
        if (m_last_select_id == m_flag_icon_id)  //need selecte different icon now
        {
            yield break;
        }

        int new_icon_id = m_last_select_id;
        int gems = GameData.GetBasicFactor(46);
        MdNetParam mdnp = AllianceModel.RequestChangeAllianceFlagIcon(new_icon_id, 1, gems, -1);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int error_code = NetProtocol.GetErrCode(mdnp);
        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_icon_changed"));
            Hashtable hash = new Hashtable();
            hash.Add("callback", callback);
            hash.Add("flag_change", true);
            // The reopen carries the callback forward and sets flag_change, so a later close
            // reopens the Alliance window.
            MsgManager.Broadcast(MsgHelper.Action("AllianceChangeFlag", MsgType.action_open.ToString()), hash);
        }
    }

    IEnumerator action_use_btn(Hashtable hash_param)
    {
        yield break;
    }

    IEnumerator action__d__d_flag_change_list_item(Hashtable hash_param)
    {
        if (AddButtonParam(hash_param))
        {
            RenderView(hash_param);
        }
        yield break;
    }

    IEnumerator action_drag_big_icon(Hashtable hash_param)
    {
        if (AddButtonParam(hash_param))
        {
            RenderView(hash_param);
        }
        RenderView(hash_param);
        yield break;
    }

    private bool AddButtonParam(Hashtable hash_param)
    {
        // The button name holds the list index and icon id. With fewer than two parameters the
        // method returns false and changes nothing.
        Transform button = (Transform)hash_param["button"];
        List<string> str = Util.GetParamList(button.name);
        if (str.Count <= 1)
        {
            return false;
        }

        int idx = int.Parse(str[0]);
        int icon_id = int.Parse(str[1]);
        m_last_select_id = icon_id;
        // Clears the hash before adding cur_idx and cur_id for the view.
        ClearParam(hash_param);
        AddParam(hash_param, "cur_idx", idx);
        AddParam(hash_param, "cur_id", icon_id);
        return true;
    }
}
