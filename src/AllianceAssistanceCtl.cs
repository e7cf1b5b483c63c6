/*
 * Runs the alliance resource-assistance window. On open it fetches assistance data from the
 * server, then renders it or closes the window if the server returns an error. The window has two
 * tabs: page state 0 lists other members' requests, and page state 1 lets the player post their
 * own request. Each action is a coroutine started by a broadcast message; it collects model data
 * into the hash and hands it to RenderView. m_page_state records the current tab so that
 * action_refresh_window can re-enter it after a send or when a countdown ends. Sending a request
 * and opening a transport march both require a building with function 10 at a level above zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllianceAssistanceCtl : WindowBaseCtl
{

    //info:
    // 0:requirement tab
    // 1:request tab
    private int m_page_state = 0;

    new IEnumerator action_init(Hashtable hash_param)
    {
        //call parent function
        yield return StartCoroutine(base.action_init(hash_param));

    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        //call parent function
        yield return StartCoroutine(base.action_open(hash_param));

        //init param
        m_page_state = 0;
        // A caller-supplied "page_state" overrides the default of 0. The value is written back
        // into the hash because view_open reads it to choose the tab.
        if (hash_param.Contains("page_state"))
        {
            m_page_state = (int)hash_param["page_state"];
        }
        AddParam(hash_param, "page_state", m_page_state);

        //send net
        MdNetParam param = AllianceModel.RequestAssistGet();
        // Waits for the server round trip. The tab actions later read the fetched data through
        // AllianceModel.
        yield return StartCoroutine(NetProtocol.SyncRequest(param));

        int error_code = NetProtocol.GetErrCode(param);
        if (error_code == 0)
        {
            RenderView(hash_param);
        }
        else
        {
            // On a nonzero error code the window closes itself instead of rendering.
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"));
        }
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        //call parent function
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        // Closes this window and reopens the Alliance window with re_pos false.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"));

        Hashtable hash = new Hashtable();
        hash.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("Alliance", MsgType.action_open.ToString()), hash);
        yield break;
    }

    public IEnumerator action_refresh_window(Hashtable hash_param)
    {
        Hashtable hash = new Hashtable();
        // Re-enters the current tab through the message bus with a different flag per tab. The
        // requirement tab keeps its scroll position (re_pos false), and the request tab clears the
        // amounts entered (reset_res true).
        switch (m_page_state)
        {
            case 0:
                hash.Add("re_pos", false);
                MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_requirement_tab_btn"), hash);
                break;
            case 1:
                hash.Add("reset_res", true);
                MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_request_tab_btn"), hash);
                break;
        }
        yield break;
    }

    public IEnumerator action_requirement_tab_btn(Hashtable hash_param)
    {
        m_page_state = 0;
        // re_pos defaults to true, so a normal tab click moves the list position. Only
        // action_refresh_window passes false.
        bool re_pos = true;
        if (hash_param.Contains("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }
        List<AllianceResourceHelp> arh_list = AllianceModel.GetAssistResource();
        
        AddParam(hash_param, "arh_list", arh_list);
        AddParam(hash_param, "re_pos", re_pos);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_request_tab_btn(Hashtable hash_param)
    {
        m_page_state = 1;
        AllianceResourceHelp arh = AllianceModel.GetSelfAssistResource();
        long interval_time = GameData.GetBasicFactor(94);
        int capacity = BuffModel.GetTotalBuff(176, true);
        List<Resource> resource_list = UserData.GetResoureList();

        // reset_res defaults to false, so switching tabs keeps the amounts the player has already
        // entered.
        bool reset_res = false;
        if (hash_param.Contains("reset_res"))
        {
            reset_res = (bool)hash_param["reset_res"];
        }

        AddParam(hash_param, "arh", arh);
        AddParam(hash_param, "interval_time", interval_time);
        AddParam(hash_param, "capacity", capacity);
        AddParam(hash_param, "reset_res", reset_res);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_send_btn(Hashtable hash_param)
    {
        // Only forwards to the view. The view's view_send_btn then broadcasts action_send_request
        // with the current amounts.
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_send_request(Hashtable hash_param)
    {
        bool has_market = BuildingModel.GetMaxLevelByFunction(10) > 0;
        if (!has_market)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10197));
            yield break;
        }

        //judge sum
        int selected_resource_num = 0;
        // res_dic must contain keys 0 to 4, or the indexer throws. Its values are in thousands and
        // are scaled up here. For example, {0:5, 1:0, 2:2, 3:0, 4:0} gives res_list [5000, 0,
        // 2000, 0, 0] with a sum of 7000.
        Dictionary<int, int> res_dic = (Dictionary<int, int>)hash_param["res_dic"];
        List<int> res_list = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            int res_num = res_dic[i] * 1000;
            selected_resource_num += res_num;
            res_list.Add(res_num);
        }

        // When every amount is zero, an error is shown and nothing is sent.
        if (selected_resource_num == 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10114));
            yield break;
        }

        //send net
        MdNetParam param = AllianceModel.RequestResourceNeed(res_list);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));

        int error_code = NetProtocol.GetErrCode(param);
        if (error_code == 0)
        {
            // On success the current tab is refreshed, so the request tab re-reads
            // GetSelfAssistResource and clears its inputs.
            MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_refresh_window"));
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_close"));
        }
    }

    public IEnumerator action_request_help_btn(Hashtable hash_param)
    {
        RenderView(hash_param);

        //path
        Hashtable help_param = new Hashtable();
        help_param.Add("src_type", BaseInfoType.AllianceAssistanceHelp);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", MsgType.action_open.ToString()), help_param);
        yield break;
    }

    public IEnumerator action_transport_btn(Hashtable hash_param)
    {
        bool has_market = BuildingModel.GetMaxLevelByFunction(10) > 0;
        if (!has_market)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10197));
            yield break;
        }

        // The parent name of the clicked button carries the city position, distance and server id,
        // written by the view's SetTransportItem and read back here in that order. A field that
        // fails to parse stays 0.
        Transform trans = (Transform)hash_param["button"];
        List<string> str_list = Util.GetParamList(trans.parent.name);
        int city_pos = 0;
        int distace = 0;
        int sid = 0;
        int.TryParse(str_list[0], out city_pos);
        int.TryParse(str_list[1], out distace);
        int.TryParse(str_list[2], out sid);
        int max_march_distance = GameData.GetBasicFactor(81);
        // Only a distance strictly greater than basic factor 81 is rejected; an equal distance
        // passes.
        if (max_march_distance < distace)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10185));
            yield break;
        }

        //path
        Hashtable hash_table = new Hashtable();
        // Builds the target tile for MarchSelect. Its coordinate comes from the row's city
        // position, its owner is the current user, its server type is 1 and its server id comes
        // from the row; "type" 2 is passed alongside.
        MapTileBase mtb = new MapTileBase();
        mtb.m_tile_coord = Util.IntToCoord(city_pos);
        mtb.m_owner_id = UserData.GetUserId();
        mtb.m_server_type = 1;
        mtb.m_server_id = sid;
        hash_table.Add("tile", mtb);

        hash_table.Add("type", 2);
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", MsgType.action_open.ToString()), hash_table);
        yield break;
    }

    /// <summary>
    /// Opens the Error window with the given text and a status that defaults to 0.
    /// </summary>
    void SetErrorWindow(string content, int status = 0)
    {
        Hashtable hash = new Hashtable();
        hash.Add("status", status);
        hash.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", MsgType.action_open.ToString()), hash);
    }
}
