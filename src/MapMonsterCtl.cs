/*
 * Shows the details window for a monster tile on the map and handles its buttons. action_open
 * turns the clicked position id into a coordinate and a tile. A TALL city heart tile is swapped
 * for the tile at its m_city_tile_id. The code then checks that the tile is a monster, adds the
 * alliance relation, belong type and hero energy cost, and renders. action_open and action_refresh
 * write the three fields, and the button handlers read them to open other windows by broadcast or
 * to send march requests. action_init wires camera drag to closing the window and map tip updates
 * to action_refresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MapMonsterCtl : WindowBaseCtl
{
    //地格ID
    private Coord m_coord;
    /// <summary>
    /// The tile read from MapModel for m_coord. Handlers read its coord, id, level and research
    /// list, so action_open or action_refresh must have set it before any button fires.
    /// </summary>
    private MapTileBase m_mtb;
    /// <summary>
    /// Id of the tile on display. After the TALL city heart switch it holds m_city_tile_id, not the
    /// id that was clicked.
    /// </summary>
    private int m_position_id;

    //| ---------------------------------------------------
    //| 构造函数
    //| ---------------------------------------------------
    public MapMonsterCtl()
    {

    }

    //| ---------------------------------------------------
    //| 初始化
    //| ---------------------------------------------------
    IEnumerator action_init(Hashtable hash_param)
    {
        // The base setup finishes before the listeners are registered.
        yield return StartCoroutine(base.action_init(hash_param));

        // The close route names the "MapMonster" plugin directly, while the other handlers in this
        // class use m_cur_plugin.
        MsgManager.AddListener("system:action_camera_drag", MsgHelper.Action("MapMonster", "action_close"), false);

        // A map tip update reruns action_refresh, which reads the tile again for the stored
        // m_position_id.
        MsgManager.AddListener("data:action_svr_map_tip_update", MsgHelper.Action("MapMonster", "action_refresh"), false);

        yield break;
    }

    //| ---------------------------------------------------
    //| 用户自定义函数
    //| ---------------------------------------------------
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // hash_param must carry "position_id" as a boxed int, or this cast throws before any tile
        // is read.
        m_position_id = (int)hash_param["position_id"];
        m_coord = CityModel.IdToCoord(m_position_id);
        m_mtb = MapModel.GetTile(m_coord);
        //当地格为主城时，点击地格时，应选取主城的左下角的地格
        if (m_mtb.m_server_type == (int)MapTileServerType.CITY
            && m_mtb.m_city_heart_type == (int)CityHeartTileType.TALL)
        {
            // When the tile is a TALL heart of a city, the window switches to the tile at
            // m_city_tile_id and reads that tile instead. m_position_id is set to that id too,
            // and that id is what later goes into the params and the help windows.
            m_position_id = (int)m_mtb.m_city_tile_id;
            m_coord = CityModel.IdToCoord(m_mtb.m_city_tile_id);
            m_mtb = MapModel.GetTile(m_coord);
        }
        //加载地图
        if (m_mtb.m_server_type != (int)SVR_WILD_TYPE.MONSTER)
        {
            Debug.LogError("the map_tile_base type is not a monster, type=" + m_mtb.m_tile_type);
            // On a tile that is not a monster, the window asks to close itself and the coroutine
            // stops before RenderView, so nothing is drawn.
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break;
        }

        // Other map windows are closed only after the tile has passed the monster check.
        MdUtil.CloseOtherMapWindow(m_cur_plugin);

        // The tile gets the relation to its owning alliance, then its belong type and hero energy
        // cost. The ref calls can write these back into m_mtb before it reaches the view.
        m_mtb.m_alliance_relation = AllianceModel.GetAllianceRelation(m_mtb.m_alliance_id);
        MapModel.UpdateTileBelongType(ref m_mtb);
        MapModel.UpdateTileHeroEnergyCost(ref m_mtb);

        // The view renders from the updated tile and from the resolved id, which may be the
        // switched one, not the raw clicked value.
        AddParam(hash_param, "map_tile_base", m_mtb);
        AddParam(hash_param, "position_id", m_position_id);

        RenderView(hash_param);
    }

    //| ---------------------------------------------------
    //| 用户自定义函数
    //| ---------------------------------------------------
    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);
    }

    //| ---------------------------------------------------
    //| 刷新数据
    //| ---------------------------------------------------
    //刷新Map的显示参数
    public IEnumerator action_refresh(Hashtable hash_param)
    {
        // With no "position_id" in the params, the id from the last open or refresh is used again.
        // Unlike action_open, this path does no TALL city heart switch and does not close other
        // map windows.
        if (hash_param.ContainsKey("position_id"))
        {
            m_position_id = (int)hash_param["position_id"];
        }
        m_coord = CityModel.IdToCoord(m_position_id);
        m_mtb = MapModel.GetTile(m_coord);
        //加载地图
        if (m_mtb.m_server_type != (int)SVR_WILD_TYPE.MONSTER)
        {
            Debug.LogError("the map_tile_base type is not a monster, type=" + m_mtb.m_tile_type);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break;
        }

        m_mtb.m_alliance_relation = AllianceModel.GetAllianceRelation(m_mtb.m_alliance_id);
        MapModel.UpdateTileBelongType(ref m_mtb);
        MapModel.UpdateTileHeroEnergyCost(ref m_mtb);

        AddParam(hash_param, "map_tile_base", m_mtb);
        AddParam(hash_param, "position_id", m_position_id);

        RenderView(hash_param);
    }

    //| ---------------------------------------------------
    //| 关闭按钮
    //| ---------------------------------------------------
    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        // Sends close to this window's own plugin and still renders with the incoming params.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        RenderView(hash_param);

        yield break;
    }

    //| ---------------------------------------------------
    //| 书签按钮
    //| ---------------------------------------------------
	public IEnumerator action_book_mark_btn(Hashtable hash_param)
	{
		Hashtable map = new Hashtable();
		map.Add("map_tile_base", m_mtb);
		// The rename window gets this callback so it can later send action_refresh_bookmark back
		// to this window.
		map.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_bookmark"));
		MsgManager.Broadcast(MsgHelper.Action("BookmarkRename", "action_open"), map);
		RenderView(hash_param);

		yield break;
    }

    //刷新书签
    IEnumerator action_refresh_bookmark(Hashtable param)
    {
        // The params are cleared before rendering, so this render uses no earlier values.
        ClearParam(param);
        RenderView(param);

        yield break;
    }

	//| ---------------------------------------------------
	//| 攻打建议按钮
	//| ---------------------------------------------------
	public IEnumerator action_attack_monstor_help_btn(Hashtable hash_param)
	{
		Hashtable map = new Hashtable();
		// Monster help gets m_position_id, which after a city heart switch is the switched tile's
		// id.
		map.Add("position_id", m_position_id);
		MsgManager.Broadcast(MsgHelper.Action("MonsterHelp", "action_open"), map);

		yield break;
	}
	//怪物图标点击触发窗口
	public IEnumerator action_monster_icon(Hashtable hash_param)
	{
		// Same request as the attack help button, so the icon and the button open the same help
		// window.
		Hashtable map = new Hashtable();
		map.Add("position_id", m_position_id);
		MsgManager.Broadcast(MsgHelper.Action("MonsterHelp", "action_open"), map);

		yield break;
	}

    //| ---------------------------------------------------
    //| 掉落详情按钮
    //| ---------------------------------------------------
    public IEnumerator action_rewards_detail_btn(Hashtable hash_param)
    {
        // Does nothing but render again with the incoming params.
        RenderView(hash_param);

        yield break;
    }

    //| ---------------------------------------------------
    //| 英雄回能按钮
    //| ---------------------------------------------------
    public IEnumerator action_hero_energy_add_btn(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        map.Add("position_id", m_position_id);
        // The energy window is told which tile by m_position_id.
        MsgManager.Broadcast(MsgHelper.Action("HeroAddEnergy", "action_open"), map);

        yield break;
    }

    //| ---------------------------------------------------
    //| 帮手按钮、加入联盟按钮
    //| ---------------------------------------------------
    public IEnumerator action_join_alliance_btn(Hashtable hash_param)
    {
        // This close sends null params, where the close button sends an empty Hashtable.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), new Hashtable());

        yield break;
    }
    //| ---------------------------------------------------
    //| 英雄攻打按钮
    //| ---------------------------------------------------
    public IEnumerator action_hero_attack_btn(Hashtable hash_param)
    {
        // At the march limit a two-button error opens. The left callback is empty, and the right
        // one runs action_improve_march_num on this window.
        if (MarchSelectModel.HasReachMarchSizeLimit())
        {
            string left_callbakc = string.Empty;
            string right_callback = MsgHelper.Action(m_cur_plugin, "action_improve_march_num");
            string left_btn_lb = DocmData.GetLabel((int)LanguageKey.MORE_MARCH_QUEUE_TRAIN_NOW);
            string right_btn_lb = DocmData.GetLabel((int)LanguageKey.MORE_MARCH_QUEUE_IVPROVE);
            SetErrorWindow(DocmData.GetErrorDesc((int)ClientErrorCode.CAN_NOT_MARCH_FOR_LEGION), left_callbakc,
                right_callback, left_btn_lb, right_btn_lb);
            yield break;
        }
     
        //发送行军部队的请求
        int max_march_distance = GameData.GetBasicFactor((int)BasicFactor.MAX_MARCH_DISTANCE);
        // The distance is rounded up before the compare. With a max of 20, a distance of 20.0
        // passes, but 20.1 becomes 21 and is rejected.
        int distace = Mathf.CeilToInt(MarchSelectModel.GetDistance(CityModel.IdToCoord(UserData.GetCityId()),
            m_mtb.m_tile_coord));
        if (max_march_distance < distace)
        {
            //距离过远
            SetErrorWindow(DocmData.GetErrorDesc((int)ClientErrorCode.DIS_LIMIT));
            yield break;
        }
        MarchSelectParam attack_param = new MarchSelectParam();
        attack_param.m_has_hero = true;
        attack_param.m_target_coord = m_mtb.m_tile_coord;
        attack_param.m_march_type = (int)MarchType.ATTACK_MONSTER;
        attack_param.m_cost_time = (int)MapModel.GetTileArriveTime(m_mtb.m_tile_coord);
        // m_is_max_attack false is the only setting that differs from
        // action_hero_multi_attack_btn.
        attack_param.m_is_max_attack = false;
        MdNetParam net_param = MarchSelectModel.RequestMarch(attack_param);
        // Waits for the server reply. On a non-success code the window stays open and nothing is
        // refreshed.
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param, true);
        if (err_code != (int)ErrorCode.ERROR_SUCCESS)
        {
            yield break;
        }
        //关闭当前界面
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        // After a successful march the window closes, this tile is refreshed and a map fetch is
        // broadcast.
        MapModel.Fresh(m_mtb.m_tile_id);
        MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());

        yield break;
    }
    //| ---------------------------------------------------
    //| 全力尽薄攻击
    //| ---------------------------------------------------
	public IEnumerator action_hero_multi_attack_btn(Hashtable hash_param)
	{
		//发送行军部队的请求
		if (MarchSelectModel.HasReachMarchSizeLimit())
		{
			string left_callbakc = string.Empty;
			string right_callback = MsgHelper.Action(m_cur_plugin, "action_improve_march_num");
			string left_btn_lb = DocmData.GetLabel((int)LanguageKey.MORE_MARCH_QUEUE_TRAIN_NOW);
			string right_btn_lb = DocmData.GetLabel((int)LanguageKey.MORE_MARCH_QUEUE_IVPROVE);
			SetErrorWindow(DocmData.GetErrorDesc((int)ClientErrorCode.CAN_NOT_MARCH_FOR_LEGION), left_callbakc,
				right_callback, left_btn_lb, right_btn_lb);
			yield break;
		}

		int max_march_distance = GameData.GetBasicFactor((int)BasicFactor.MAX_MARCH_DISTANCE);
		int distace = Mathf.CeilToInt(MarchSelectModel.GetDistance(CityModel.IdToCoord(UserData.GetCityId()),
			m_mtb.m_tile_coord));
		if (max_march_distance < distace)
		{
			//距离过远
			SetErrorWindow(DocmData.GetErrorDesc((int)ClientErrorCode.DIS_LIMIT));
			yield break;
		}
		MarchSelectParam attack_param = new MarchSelectParam();
		attack_param.m_has_hero = true;
		attack_param.m_target_coord = m_mtb.m_tile_coord;
		attack_param.m_march_type = (int)MarchType.ATTACK_MONSTER;
		attack_param.m_cost_time = (int)MapModel.GetTileArriveTime(m_mtb.m_tile_coord);
		// The max attack flag is set here; the rest matches the single attack handler.
		attack_param.m_is_max_attack = true;
		MdNetParam net_param = MarchSelectModel.RequestMarch(attack_param);
		yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
		int err_code = NetProtocol.GetErrCode(net_param, true);
		if (err_code != (int)ErrorCode.ERROR_SUCCESS)
		{
			yield break;
		}
		//关闭当前界面
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
		MapModel.Fresh(m_mtb.m_tile_id);
		MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
		
		yield break;
	}

    //| ---------------------------------------------------
    //| 需要研究按钮
    //| ---------------------------------------------------
    public IEnumerator action_need_research_btn(Hashtable hash_param)
    {
        //当前时代是3才允许学科技
        if (PlayerModel.Age() != (int)AgeType.AGE_3)
        {
            // Research opens only in age AGE_3; in any other age a generic not-supported error
            // opens.
            Hashtable hash = new Hashtable();
            hash.Add("content", DocmData.GetErrorDesc((int)ClientErrorCode.NOT_SUPPORT_OPERA));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
            yield break;
        }
        //没有建造研究所不能打开界面
        if (!BuildingModel.HasBuilding(44))
        {
            // A building of type 44 must exist, or the same not-supported error opens.
            Hashtable hash = new Hashtable();
            hash.Add("content", DocmData.GetErrorDesc((int)ClientErrorCode.NOT_SUPPORT_OPERA));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
            yield break;
        }
        
        // The list is indexed by tile level minus one, so level 1 reads element 0. A level of 0,
        // or one above the list length, throws here.
        int research_id = m_mtb.m_depend_research_id_list[m_mtb.m_tile_level - 1];
        Hashtable param = new Hashtable();
        param.Add("page_status", (int)ResearchOpenStatus.RESEARCH_OPEN);
        param.Add("tech_id", research_id);
        // action_refresh is the callback, so this window reads its tile again when the research
        // window calls back.
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
        MsgManager.Broadcast(MsgHelper.Action("Research", "action_open"), param);

        yield break;
    }
    //update err错误提示对象
    private void SetErrorWindow(string content, int status = 0)
    {
        // A one-message error window whose status defaults to 0.
        Hashtable err_map = new Hashtable();
        err_map.Add("status", status);
        err_map.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_map);
    }
    /// <summary>
    /// Reached from the right button of the march-limit error, and opens the march effect window
    /// with status 0.
    /// </summary>
    public IEnumerator action_improve_march_num(Hashtable hash_param)
    {
        Hashtable effect_map = new Hashtable();
        effect_map.Add("status", 0);
        MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_open"), effect_map);

        yield break;
    }
    private void SetErrorWindow(string content, string left_callback, string right_callback, string left_btn_lb,
    string right_btn_lb, int status = 0, int buttom_num = 2)
    {

        // A two-button error window with callbacks and labels. button_num defaults to 2 and goes
        // out under the key "button_num".
        Hashtable err_map = new Hashtable();
        err_map.Add("status", status);
        err_map.Add("content", content);
        err_map.Add("left_callback", left_callback);
        err_map.Add("right_callback", right_callback);
        err_map.Add("left_btn_lb", left_btn_lb);
        err_map.Add("right_btn_lb", right_btn_lb);
        err_map.Add("button_num", buttom_num);

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_map);
    
    }
}
