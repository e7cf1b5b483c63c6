/*
 * Drives the rally window through actions that Dispatch calls by name. Each action fills the
 * shared hash_param with a page_state and its data, then RenderView hands it to the View. m_status
 * picks the attack (0) or defence (1) side, and m_main_action_id picks the rally whose detail is
 * shown. Both persist between actions, so the back, refresh and button actions reuse them. The
 * detail and history pages need a server request first and are not rendered when it returns an
 * error code. SpeedUp, RallyLock and MarchSelect are opened by broadcast and given
 * action_refresh_war_detail as their callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The alliance's rallies: the attack and defence lists (status 0 and 1), a rally's detail and the
/// history.
/// </summary>
public class RallyWarCtl : WindowBaseCtl
{
    /// <summary>
    /// Changed only by a "status" key in action_open's param and by the two tab buttons.
    /// </summary>
    private int m_status = 0;
    private long m_main_action_id = 0;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (hash_param.ContainsKey("status"))
        {
            m_status = (int)hash_param["status"];
        }
        // page_state is added before the list data, so the View renders the list page.
        AddParam(hash_param, "page_state", RallyWarModel.WAR_PAGE);
        AddWarPage(hash_param);
        RenderView(hash_param);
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
        AddWarPage(hash_param);
        RenderView(hash_param);
        yield break;
    }

    private IEnumerator action_attack_tab_btn(Hashtable hash_param)
    {
        m_status = 0;
        AddWarPage(hash_param);
        RenderView(hash_param);
        yield break;
    }

    private IEnumerator action_defense_tab_btn(Hashtable hash_param)
    {
        m_status = 1;
        AddWarPage(hash_param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Both lists are read on every call, so the two tab counts stay current while only the side
    /// chosen by m_status is passed as the list.
    /// </summary>
    private void AddWarPage(Hashtable hash_param)
    {
        List<ActionDetail> attack_list = RallyWarModel.GetRallyWarAttack();
        List<ActionDetail> defend_list = RallyWarModel.GetRallyWarDefend();
        AddParam(hash_param, "status", m_status);
        AddParam(hash_param, "attack_war_num", attack_list.Count);
        AddParam(hash_param, "defend_war_num", defend_list.Count);
        AddParam(hash_param, "m_rally_war_list", m_status == 0 ? attack_list : defend_list);
        // re_pos defaults to true when the param has no such key and keeps the caller's value when
        // it has one.
        AddParam(hash_param, "re_pos", !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"]);
    }

    /// <summary>
    /// A row is named (index)(main action id); its detail is fetched for the side shown.
    /// </summary>
    private IEnumerator action__d__d_attack_list_item(Hashtable hash_param)
    {
        // GetParamList splits the row name into its parts; part 1 is parsed as the main action id,
        // part 0 being the row index.
        List<string> param_list = Util.GetParamList(((Transform)hash_param["button"]).name);
        m_main_action_id = long.Parse(param_list[1]);
        yield return StartCoroutine(RenderDetail(hash_param));
    }

    private IEnumerator action__d__d_defense_list_item(Hashtable hash_param)
    {
        // Defence rows are handled the same way; m_status, not the row, decides which side's
        // detail is asked for.
        yield return StartCoroutine(action__d__d_attack_list_item(hash_param));
    }

    private IEnumerator action_refresh_war_detail(Hashtable hash_param)
    {
        if (hash_param.ContainsKey("main_action_id"))
        {
            // Convert.ToInt64 accepts the id boxed as int or as long, where an unboxing cast to
            // long would throw on an int.
            m_main_action_id = System.Convert.ToInt64(hash_param["main_action_id"]);
        }
        yield return StartCoroutine(RenderDetail(hash_param));
    }

    private IEnumerator RenderDetail(Hashtable hash_param)
    {
        // The request uses the current side; a nonzero error code leaves the page as it is.
        MdNetParam net_param = RallyWarModel.RequestRallyDetail(m_main_action_id, m_status);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        if (NetProtocol.GetErrCode(net_param, true) != 0)
        {
            yield break;
        }
        AddParam(hash_param, "page_state", RallyWarModel.WAR_DETAIL_PAGE);
        AddParam(hash_param, "status", m_status);
        // The detail is read from RallyWarModel after the request, by the same id.
        AddParam(hash_param, "m_rally_war", RallyWarModel.GetRallyWarDetail(m_main_action_id));
        RenderView(hash_param);
    }

    private IEnumerator action_explain_btn(Hashtable hash_param)
    {
        Hashtable help_param = new Hashtable();
        help_param.Add("src_type", (int)HELP_INFO_SRC_TYPE.RALLY_WAR);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), help_param);
        yield break;
    }

    /// <summary>
    /// A row's target is shown on the world map.
    /// </summary>
    private IEnumerator action_target_desc_btn(Hashtable hash_param)
    {
        Transform trans = (Transform)hash_param["button"];
        // Climbs from the button to the first ancestor whose name carries params, that is the row,
        // whose part 1 is the main action id.
        while (Util.GetParamList(trans.name).Count == 0)
        {
            trans = trans.parent;
        }
        ActionDetail action = RallyWarModel.GetRallyMainAction(long.Parse(Util.GetParamList(trans.name)[1]), m_status);
        // All windows close before the map switches to the target's server and coordinates.
        MdUtil.CloseAllWindow();
        MdUtil.SwitchToWorldMap(action.m_svr_id, action.m_target_crood.m_x, action.m_target_crood.m_y, true);
        yield break;
    }

    /// <summary>
    /// The shown rally is sped up; its detail is fetched again once the speed-up closes.
    /// </summary>
    private IEnumerator action_speedup_btn(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        map.Add("action_id", m_main_action_id);
        // SpeedUp gets this plugin's refresh action as its callback, which fetches the detail
        // again for m_main_action_id.
        map.Add("action_callback", MsgHelper.Action(m_cur_plugin, "action_refresh_war_detail"));
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), map);
        yield break;
    }

    private IEnumerator action_history_btn(Hashtable hash_param)
    {
        MdNetParam net_param = RallyWarModel.RequestRallyHistory();
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        if (NetProtocol.GetErrCode(net_param, true) != 0)
        {
            yield break;
        }
        AddParam(hash_param, "page_state", RallyWarModel.WAR_HISTORY_PAGE);
        AddParam(hash_param, "m_rally_history_list", RallyWarModel.GetRallyHistoryList());
        RenderView(hash_param);
    }

    /// <summary>
    /// The troop detail of a helper's row opens and closes.
    /// </summary>
    private IEnumerator action_show_btn(Hashtable hash_param)
    {
        // The button sits two levels below the helper row, so parent.parent is the row whose troop
        // detail is toggled; show and hide build the same param.
        AddParam(hash_param, "item_trans", ((Transform)hash_param["button"]).parent.parent);
        RenderView(hash_param);
        yield break;
    }

    private IEnumerator action_hide_btn(Hashtable hash_param)
    {
        AddParam(hash_param, "item_trans", ((Transform)hash_param["button"]).parent.parent);
        RenderView(hash_param);
        yield break;
    }

    private IEnumerator action_lock_btn(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        // side and main_action identify the rally for RallyLock, and its callback refreshes this
        // detail.
        map.Add("side", m_status);
        map.Add("main_action", m_main_action_id);
        map.Add("m_call_back", MsgHelper.Action(m_cur_plugin, "action_refresh_war_detail"));
        map.Add("m_hash", new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action("RallyLock", "action_open"), map);
        yield break;
    }

    /// <summary>
    /// Joining sends a rally reinforcement; the server finds the rally by its id.
    /// </summary>
    private IEnumerator action_join_btn(Hashtable hash_param)
    {
        // The target coordinate comes from the detail RallyWarModel holds for m_main_action_id.
        ActionDetail main_action = RallyWarModel.GetRallyWarDetail(m_main_action_id).m_main_action;
        MarchSelectParam march_param = new MarchSelectParam(false);
        march_param.m_march_type = MarchType.RALLY_REINFORCE;
        march_param.m_rally_action_id = m_main_action_id;
        march_param.m_side = m_status;
        march_param.m_target_coord = main_action.m_target_crood;
        Hashtable map = new Hashtable();
        // MarchSelect receives the target as a position id from CityModel.CoordToId, together with
        // the march type and the whole march param.
        map.Add("pos", CityModel.CoordToId(march_param.m_target_coord));
        map.Add("type", march_param.m_march_type);
        map.Add("m_march_param", march_param);
        map.Add("m_call_back", MsgHelper.Action(m_cur_plugin, "action_refresh_war_detail"));
        map.Add("m_hash", new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_open"), map);
        yield break;
    }
}
