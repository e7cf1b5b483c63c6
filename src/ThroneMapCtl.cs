/*
 * Runs the info window for a city or throne map tile that is opened with a position id.
 * action_open turns the id into a coordinate and a tile through CityModel and MapModel, and
 * redirects a top-level commandery tile to its city tile. It rejects any other tile type by
 * broadcasting a close, and otherwise fills in the tile's alliance relation and belong type before
 * rendering. The button handlers read the cached m_mtb and m_position_id, so open or refresh must
 * run first. March buttons pass through IsMeetMarchBaseCondition, which shows an error window and
 * returns false at the first check that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThroneMapCtl : WindowBaseCtl
{
    private Coord m_coord = null;
    private MapTileBase m_mtb = null;
    /// <summary>
    /// Last position shown; action_refresh reuses it when its parameters carry no "position_id".
    /// </summary>
    private int m_position_id = 0;

    public ThroneMapCtl()
    {

    }

    private IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));

        // Registered at init: dragging the camera closes the window, and the map tip update
        // message re-reads the tile through action_refresh.
        MsgManager.AddListener("system:action_camera_drag", MsgHelper.Action("ThroneMap", "action_close"), false);
        MsgManager.AddListener("data:action_svr_map_tip_update", MsgHelper.Action("ThroneMap", "action_refresh"), false);
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        
        // The cast needs a boxed int under "position_id"; a missing key yields null, and unboxing
        // null throws.
        m_position_id = (int)hash_param["position_id"];

        m_coord = CityModel.IdToCoord(m_position_id);
        m_mtb = MapModel.GetTile(m_coord);

        //城主军帐 
        if (m_mtb.m_server_type == (int)TileType.Toplevel
            && m_mtb.m_city_heart_type == (int)StructureCategory.Commandery)
        {
            // A commandery tile is swapped for its city tile id, and the coordinate and tile are
            // fetched again, so everything below works on the city tile.
            m_position_id = (int)m_mtb.m_city_tile_id;
            m_coord = CityModel.IdToCoord(m_position_id);
            m_mtb = MapModel.GetTile(m_coord);
        }

        // Only City and Throne server types go on; any other type makes the window broadcast its
        // own close and stop before rendering.
        if (m_mtb.m_server_type != (int)TileType.City
            && m_mtb.m_server_type != (int)TileType.Throne)
        {
            Debug.LogError("the map_tile_base type is not the throne, type=" + m_mtb.m_tile_type);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break; ;
        }

        //关闭其它地块的信息窗口
        MdUtil.CloseOtherMapWindow(m_cur_plugin);

        // The relation is written onto the cached tile object, then UpdateTileBelongType gets
        // m_mtb by ref, so it may replace the reference.
        m_mtb.m_alliance_relation = AllianceModel.GetAllianceRelation(m_mtb.m_alliance_id);
        MapModel.UpdateTileBelongType(ref m_mtb);

        // The view gets the resolved tile and the position id after any redirect, not the id that
        // was clicked.
        AddParam(hash_param, "map_tile_base", m_mtb);
        AddParam(hash_param, "position_id", m_position_id);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);
    }

    /// <summary>
    /// Repeats the lookup and type check from action_open without the commandery redirect or
    /// closing other windows; after a redirect, m_position_id already holds the city tile id.
    /// </summary>
    public IEnumerator action_refresh(Hashtable hash_param)
    {
        if (hash_param.ContainsKey("position_id"))
        {
            m_position_id = (int)hash_param["position_id"];
        }

        m_coord = CityModel.IdToCoord(m_position_id);
        m_mtb = MapModel.GetTile(m_coord);

        if (m_mtb.m_server_type != (int)TileType.City
            && m_mtb.m_server_type != (int)TileType.Throne)
        {
            Debug.LogError("the map_tile_base type is not the throne, type=" + m_mtb.m_tile_type);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break; ;
        }

        m_mtb.m_alliance_relation = AllianceModel.GetAllianceRelation(m_mtb.m_alliance_id);

        MapModel.UpdateTileBelongType(ref m_mtb);

        AddParam(hash_param, "map_tile_base", m_mtb);
        AddParam(hash_param, "position_id", m_position_id);


        RenderView(hash_param);
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_book_mark_btn(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        map.Add("map_tile_base", m_mtb);
        // The rename window receives this window's action_refresh_bookmark as its callback, so it
        // can ask for a re-render after renaming.
        map.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_bookmark"));
        MsgManager.Broadcast(MsgHelper.Action("BookmarkRename", "action_open"), map);
 
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_refresh_bookmark(Hashtable param)
    {
        // The parameters are cleared before rendering, so the view draws without the values added
        // during open.
        ClearParam(param);
        RenderView(param);
        yield break;
    }

    //帮助按钮
    public IEnumerator action_throne_help_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();

        //帮助
        int src_type = 25;
        // src_type starts at 25 and only tile type 111 changes it, to 27; every other type, 112
        // included, keeps 25.
        if (m_mtb.m_tile_type == 112)
        {
            src_type = 25;
        }
        else if (m_mtb.m_tile_type == 111)
        {
            src_type = 27;
        }

        hash_table.Add("src_type", src_type);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);

        yield break;
    }

    //打开神迹按钮
    public IEnumerator action_wonder_btn(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        // Manor receives the tile id and the tile's server id, and this window closes right after.
        map.Add("tile_id", m_position_id);
        map.Add("sid", m_mtb.m_server_id);
        MsgManager.Broadcast(MsgHelper.Action("Manor", "action_open"), map);

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        yield break;
    }

    //点击支援按钮
    public IEnumerator action_reinforce_btn(Hashtable hash_param)
    {
        // TurnMarchSelect runs the base checks with is_reinforce set, so the throne status check
        // is skipped and the extra function-4 building check applies.
        TurnMarchSelect(MARCH_TYPE.REINFORCE);
        yield break;
    }
 
    //点击侦查按钮
    public IEnumerator action_scout_btn(Hashtable hash_param)
    {
        // Scouting still gets the new-hand protection and throne status checks, because neither
        // is_occupy nor is_transport is set.
        if (!IsMeetMarchBaseCondition(false, true, false, false))
        {
            yield break;
        }

        Hashtable map = new Hashtable();
        map.Add("tile", m_mtb);
        MsgManager.Broadcast(MsgHelper.Action("MarchScout", "action_open"), map);

        yield break;
    }

    //集火按钮
    public IEnumerator action_rally_war_btn(Hashtable hash_param)
    {
        if (!IsMeetMarchBaseCondition())
        {
            yield break;
        }
    
        // Rallying also needs a building of function 4 at level above zero; error 10196 is passed
        // with status 0.
        if(BuildingModel.GetMaxLevelByFunction(4) <= 0)
        {
            this.SetErrorWindow(DocmData.GetErrorDesc(10196),0);
            yield break;
        }


        // A player in an alliance goes to RallyTime with RALLY_ATTACK. Otherwise a two-button
        // error opens whose left button calls action_ok_join_alliance.
        if (AllianceModel.HasJoin())
        {
            Hashtable map = new Hashtable();
            map.Add("tile", m_mtb);
            map.Add("type", (int)MARCH_TYPE.RALLY_ATTACK);
            MsgManager.Broadcast(MsgHelper.Action("RallyTime", "action_open"), map);

            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        }
        else
        {
            Hashtable err_param = new Hashtable();
            err_param.Add("status", (int)COMMON_ERROR_STATUS.NORMAL);
            err_param.Add("content", DocmData.GetErrorDesc((int)ERROR_CODE.NOT_JOIN_ALLIANCE));
            err_param.Add("button_num", (int)ERROR_BTN_NUM.TWO);
            err_param.Add("left_btn_lb", DocmData.GetLabel(27019));
            err_param.Add("right_btn_lb", DocmData.GetLabel(LABEL.CANCEL));
            err_param.Add("left_callback", MsgHelper.Action(m_cur_plugin, "action_ok_join_alliance"));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }

        yield break;
    }

    public IEnumerator action_ok_join_alliance(Hashtable hash_param)
    {
        // Alliance opens with a null parameter table, then this window closes.
        MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), null);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        yield break;
    }

    //攻击按钮
    public IEnumerator action_attack_btn(Hashtable hash_param)
    {
        if (!IsMeetMarchBaseCondition())
        {
            yield break;
        }

        // Attacking needs alliance membership too. On success TurnMarchSelect(ATTACK) runs the
        // base checks again with all flags false.
        if (!AllianceModel.HasJoin())
        {
            Hashtable err_param = new Hashtable();
            err_param.Add("status", (int)COMMON_ERROR_STATUS.NORMAL);
            err_param.Add("content", DocmData.GetErrorDesc((int)ERROR_CODE.ATTACK_NEED_JOIN_ALLIANCE));
            err_param.Add("button_num", (int)ERROR_BTN_NUM.TWO);
            err_param.Add("left_btn_lb", DocmData.GetLabel(27019));
            err_param.Add("right_btn_lb", DocmData.GetLabel(LABEL.CANCEL));
            err_param.Add("left_callback", MsgHelper.Action(m_cur_plugin, "action_ok_join_alliance"));

            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);

            yield break;
        }

        TurnMarchSelect(MARCH_TYPE.ATTACK);

        yield break;
    }

    void TurnMarchSelect(MARCH_TYPE type)
    {
        // At most one flag is true. For ATTACK all four are false, so every check in
        // IsMeetMarchBaseCondition applies.
        var isOccupy = type == MARCH_TYPE.OCCUPY ? true : false;

        var isScout = type == MARCH_TYPE.SCOUT ? true : false;

        var isReinforce = type == MARCH_TYPE.REINFORCE ? true : false;

        var isTransport = type == MARCH_TYPE.TRANSPORT ? true : false;

        if (!IsMeetMarchBaseCondition(isOccupy, isScout, isReinforce, isTransport))
        {
            return;
        }

        Hashtable map = new Hashtable();
        map.Add("tile", m_mtb);
        map.Add("type", (int)type);
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_open"), map);
        // MarchSelect opens first and this window closes second; both happen only when the checks
        // pass.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
    }

    /// <summary>
    /// The short overload sends only status and content. The longer one adds button labels,
    /// callbacks and the button count.
    /// </summary>
    void SetErrorWindow(string content, int status = (int)COMMON_ERROR_STATUS.NORMAL)
    {
        Hashtable map = new Hashtable();
        map.Add("status", status);
        map.Add("content", content);

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
    }
    void SetErrorWindow(string content, string left_callback,string right_callback,string left_btn_lb,string right_btn_lb, int status = (int)COMMON_ERROR_STATUS.NORMAL, int buttom_num = (int)ERROR_BTN_NUM.TWO)
    {
        Hashtable map = new Hashtable();
        map.Add("status", status);
        map.Add("content", content);
        map.Add("left_callback", left_callback);
        map.Add("right_callback", right_callback);
        map.Add("left_btn_lb", left_btn_lb);
        map.Add("right_btn_lb", right_btn_lb);
        map.Add("button_num", buttom_num);

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
    }
    /// <summary>
    /// Checks run in order and the first failure shows its own error. Example: is_transport skips
    /// the protection and status checks but needs the store house.
    /// </summary>
    bool IsMeetMarchBaseCondition(bool is_occupy = false,bool is_scout = false, bool is_reinforce = false,bool is_transport = false)
    {
        // A throne tile from a server other than the player's kingdom is refused whatever the
        // march type.
        if (m_mtb.m_server_type == (int)TileType.Throne
            && m_mtb.m_server_id != UserData.KindomId)
        {
            SetErrorWindow(DocmData.GetErrorDesc((int)ERROR_CODE.INVALID_TILE) ,(int)COMMON_ERROR_STATUS.NORMAL);
            return false;
        }

        if (!is_occupy && !is_transport && UserData.IsNewHandProtecting())
        {
            SetErrorWindow(DocmData.GetErrorDesc((int)ERROR_CODE.PROTECTING_CANT_CHECKOUT), (int)COMMON_ERROR_STATUS.NORMAL);
            return false;
        }

        if (!is_occupy && !is_reinforce && !is_transport)
        {
            // Bit test on m_status: the tile is refused if the RESURRECTION or the INVALID bit is
            // set.
            if ((m_mtb.m_status & (int)THRONE_STATUS.RESURRECTION) == ((int)THRONE_STATUS.RESURRECTION)
                || (m_mtb.m_status & (int)THRONE_STATUS.INVALID) == ((int)THRONE_STATUS.INVALID))
            {
                SetErrorWindow(DocmData.GetErrorDesc((int)ERROR_CODE.THRONE_NOT_RECOVER), (int)COMMON_ERROR_STATUS.NORMAL);
                return false;
            }
        }

        //兵营没开启
        if (BuildingModel.GetMaxLevelByFunction((int)CORE_BUILDING_TYPE.MILITARY) <= 0)
        {
            this.SetErrorWindow(DocmData.GetErrorDesc(20177), (int)COMMON_ERROR_STATUS.NORMAL);
            return false;
        }

        // At the march size limit the left button only closes (empty callback), and the right
        // button opens march upgrades through action_improve_march_num.
        if (MarchSelectModel.HasReachMarchSizeLimit())
        {
            var content =DocmData.GetErrorDesc(10194);
            var left_callback = string.Empty;
            var right_callback = MsgHelper.Action(m_cur_plugin, "action_improve_march_num");
            var left_btn_lb = DocmData.GetLabel(LABEL.OK);
            var right_btn_lb = DocmData.GetLabel(33056);
            this.SetErrorWindow(content, left_callback,right_callback,left_btn_lb, right_btn_lb);
            return false;
        }

        int max_distance = GameData.GetBasicFactor(81);

        // Distance is rounded up before it is compared. With a factor of 100, a raw 100.2 becomes
        // 101 and is refused, while exactly 100 passes.
        var distance = (int)Mathf.CeilToInt(MarchSelectModel.GetDistance(CityModel.IdToCoord(UserData.GetCityId()), m_mtb.m_tile_coord));

        if(max_distance < distance)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10185));
            return false;
        }

        // Only reinforcement requires a building of function 4 here.
        if(is_reinforce && BuildingModel.GetMaxLevelByFunction(4) <= 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10192));
            return false;
        }
        //驿馆没开启
        if(is_transport && BuildingModel.GetMaxLevelByFunction((int)ADVANCED_TYPE.STORE_HOUSE) <= 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10193));
            return false;
        }

        return true;
    }

    public IEnumerator action_improve_march_num(Hashtable hash_param)
    {
        Hashtable hash = new Hashtable();
        hash.Add("status", (int)WINDWOW_STATUS.SHOW);
        // Opens MarchEffect in SHOW status. This is the target of the march-limit error's right
        // button.
        MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_open"), hash);
        yield break;
    }
}
