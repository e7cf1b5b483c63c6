/*
 * Controller for the marketplace window, with its trade-mission and visitor tabs. Each action adds
 * its data to the hashtable and hands it to RenderView. Open and refresh also add the status and
 * the trade and visit counts. Starting a mission sends a synchronous server request, and on
 * success broadcasts a refresh with status NORMAL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the marketplace: trade missions (ambassadors) and visitors tabs.
/// </summary>
public class MarketCtl : BuildingBaseCtl
{
    public static void Init()
    {
        // Every trade table update is routed to action_data_refresh_window.
        MsgManager.AddListener("data:action_svr_trade_update", MsgHelper.Action("Market", "action_data_refresh_window"), false);
    }

    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));
        AddCountParam(map);
        RenderView(map);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        yield return StartCoroutine(base.action_close(map));
        RenderView(map);
    }

    public IEnumerator action_refresh_window(Hashtable map)
    {
        AddCountParam(map);
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// A trade table update redraws the open tab.
    /// </summary>
    public IEnumerator action_data_refresh_window(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    public IEnumerator action_back_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_trade_tab_btn(Hashtable map)
    {
        // The caller's "re_pos" wins; otherwise it defaults to true.
        AddParam(map, "re_pos", map.ContainsKey("re_pos") ? map["re_pos"] : true);
        AddParam(map, "ambass_event_brief", MarketplaceModel.GetAmbassdoEventBrief());
        RenderView(map);
        yield break;
    }

    public IEnumerator action_visit_tab_btn(Hashtable map)
    {
        AddParam(map, "re_pos", map.ContainsKey("re_pos") ? map["re_pos"] : true);
        AddParam(map, "visit_brief_list", MarketplaceModel.GetVisitBriefList());
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// The mission index is the parameter of the row the button sits in.
    /// </summary>
    public IEnumerator action_start_ambassado_btn(Hashtable map)
    {
        Transform row = (Transform)map["button"];
        // The walk climbs from the button to the first ancestor whose name carries parameters. If
        // none is found, the action ends quietly.
        while (row != null && Util.GetParamList(row.name).Count == 0)
        {
            row = row.parent;
        }
        if (row == null)
        {
            yield break;
        }
        MdNetParam mdnp = MarketplaceModel.StartAmbassado(int.Parse(Util.GetParamList(row.name)[0]), MarketplaceModel.GetAmbassadoRefreshTime());
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        // A non-zero error code stops here, before any refresh.
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }
        Hashtable param = new Hashtable();
        // Passing the status explicitly makes AddCountParam keep NORMAL instead of reading the
        // model.
        param.Add("status", MarketStatus.NORMAL);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), param);
    }

    void AddCountParam(Hashtable map)
    {
        // A status the caller supplied wins over the model's current status.
        AddParam(map, "status", map.ContainsKey("status") ? map["status"] : MarketplaceModel.GetMarketStatus());
        AddParam(map, "trade_num", MarketplaceModel.GetCanAmbassadoNum());
        AddParam(map, "visit_num", MarketplaceModel.GetCanVisitNum());
    }
}
