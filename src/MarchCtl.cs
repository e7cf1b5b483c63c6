/*
 * Controller of the march window, switching between a list page and a detail page through action
 * messages broadcast to its own plugin. Opening renders and then asks for the list page. Picking a
 * row asks for the detail page with that row's action id. Both recall buttons send the same recall
 * request, wait for it and refresh the list if it succeeds. m_action_id is the march the detail
 * page last showed, and GetActionId falls back to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarchCtl : WindowBaseCtl
{
    /// <summary>
    /// Kept so a detail refresh without an "action_id" shows the same march again.
    /// </summary>
    private long m_action_id = 0;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        RenderView(hash_param);
        // The list is filled by this broadcast's handler, not by action_open itself.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_march_list_page"), null);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    private IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    private IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_march_list_page"), null);
        yield break;
    }

    private IEnumerator action_refresh_march_list_page(Hashtable hash_param)
    {
        AddParam(hash_param, "march_list", ActionModel.GetMarchList(0));
        RenderView(hash_param);
        yield break;
    }

    private IEnumerator action_refresh_march_detail_page(Hashtable hash_param)
    {
        // A refresh without an "action_id" reuses the stored one; if none was ever given, 0 is
        // asked for.
        if (hash_param.ContainsKey("action_id"))
        {
            m_action_id = (long)hash_param["action_id"];
        }
        AddParam(hash_param, "march_detail", ActionModel.GetActionDetail(m_action_id, (int)ActionModel.ACTION_MODEL_TYPE.SELF));
        AddParam(hash_param, "is_self_action", true);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// A row is named (action id)(action type).
    /// </summary>
    private IEnumerator action__d__d_march_item(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        map.Add("action_id", GetActionId((Transform)hash_param["button"]));
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_march_detail_page"), map);
        yield break;
    }

    private IEnumerator action_speed_up_btn(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        // Opens the MarchEffect window with status 0.
        map.Add("status", 0);
        MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_open"), map);
        yield break;
    }

    private IEnumerator action_recall_use_gem_btn(Hashtable hash_param)
    {
        yield return StartCoroutine(Recall(GetActionId((Transform)hash_param["button"])));
    }

    private IEnumerator action_recall_use_noting_btn(Hashtable hash_param)
    {
        yield return StartCoroutine(Recall(GetActionId((Transform)hash_param["button"])));
    }

    private IEnumerator Recall(long action_id)
    {
        MdNetParam net_param = ActionModel.RequestReCall(action_id);
        // Waits for the server's answer before the error code below is read.
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        // 0 means the recall succeeded; on any error the list is left as it is.
        if (NetProtocol.GetErrCode(net_param, true) == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_march_list_page"), null);
        }
    }

    /// <summary>
    /// The march of a row's button, or of the detail page shown.
    /// </summary>
    private long GetActionId(Transform button)
    {
        // Walks up from the button, stopping at the window root, and takes the first ancestor
        // whose name yields parameters; the first of them is the action id. long.Parse throws if
        // that parameter is not a number.
        for (Transform trans = button; trans != null && trans != m_trans; trans = trans.parent)
        {
            List<string> param_list = Util.GetParamList(trans.name);
            if (param_list.Count > 0)
            {
                return long.Parse(param_list[0]);
            }
        }
        // Reached when no ancestor below the root carries parameters, as on the detail page's
        // buttons.
        return m_action_id;
    }
}
