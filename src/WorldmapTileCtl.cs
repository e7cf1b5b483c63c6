/*
 * Drives the world-map tile popup. On open it turns a position id into a coordinate and tile
 * record, follows a city-heart tile to the tile it points at, sets the alliance relation and
 * belong type, and then either hands off to a monster, throne or nest window or renders itself. A
 * camera drag closes it and a map tip update refreshes it from the stored coordinate. Button
 * handlers check march preconditions, then broadcast open messages with Hashtable parameters to
 * other windows. m_mtb, m_coord and m_position_id are set in action_open and read by every
 * handler, so handlers assume an open has run.
 */
using UnityEngine;
using System.Collections;

//World map tile  Question icon
//1. Enemy CITY
//2. Ally City
//3. Self CITY
//4. Monster
//5. Blank block
public class WorldmapTileCtl : WindowBaseCtl
{
	/// <summary>
	/// Tile record being shown. When the clicked tile is a city-heart part, this is the tile it
	/// points to, not the clicked one.
	/// </summary>
	MapTileBase            m_mtb;
    /// <summary>
    /// The id from the open request. It is kept even after redirection and passed on to rendering
    /// and to hand-off windows.
    /// </summary>
    int                    m_position_id;           
    /// <summary>
    /// Coordinate of m_mtb after redirection; action_refresh re-reads the tile from here.
    /// </summary>
    Coord                  m_coord;

    public WorldmapTileCtl()
	{
	}

	/// <summary>
	/// Routes through the "WorldmapTile" name so a camera drag closes the popup and a map tip
	/// update refreshes it.
	/// </summary>
	public override IEnumerator action_init(Hashtable map)
	{
		MsgManager.AddListener("system:action_camera_drag", MsgHelper.Action("WorldmapTile", "action_close"), false);
		MsgManager.AddListener("data:action_svr_map_tip_update", MsgHelper.Action("WorldmapTile", "action_refresh"), false);
		return base.action_init(map);
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		// The base open runs to completion before any tile data is resolved.
		yield return StartCoroutine(base.action_open(hash_param));
		ClearParam(hash_param);

		//坐标和MapTile
        m_position_id = (int)hash_param["position_id"];
		// Both reads unbox position_id as int, so the caller must store a boxed int; a boxed long
		// would throw InvalidCastException.
		m_coord       = CityModel.IdToCoord((int)hash_param["position_id"]);
		m_mtb         = MapModel.GetTile(m_coord);

		// A tile with server type 1 and city heart type 2 points at another tile through
		// m_city_tile_id. The window swaps to that tile's record and coordinate, while
		// m_position_id keeps the clicked id.
		if (m_mtb.m_server_type == 1 && m_mtb.m_city_heart_type == 2)
        {
			m_coord = CityModel.IdToCoord(m_mtb.m_city_tile_id);
			m_mtb   = MapModel.GetTile(m_coord);
		}

		// The relation is filled in before UpdateTileBelongType runs, which takes the tile by ref.
		m_mtb.m_alliance_relation = AllianceModel.GetAllianceRelation(m_mtb.m_alliance_id);
		MapModel.UpdateTileBelongType(ref m_mtb);

		// The quest-finish check is skipped while a guide is running.
		if(!GuideModel.IsGuideing())
		{
			//check task quest-guide
			CheckWorldMapTile();
		}

		//界面刷新检查
		if (CheckTileType())
		{
			// The tile was handed to another window, which was opened while this one was closed,
			// so nothing is rendered here.
			yield break;
		}
        // Other map windows are closed before this popup renders, so only it stays open.
        MdUtil.CloseOtherMapWindow(m_cur_plugin);
		AddParam(hash_param, "map_tile_base", m_mtb);
        AddParam(hash_param, "position_id", m_position_id);
        RenderView(hash_param);

		yield return null;
	}

	/// <summary>
	/// Unlike action_open, this re-reads from m_coord and runs CheckTileType before the city-heart
	/// redirect. It does not close other map windows.
	/// </summary>
	IEnumerator action_refresh(Hashtable hash_param)
	{
		//坐标和MapTile
		m_mtb         = MapModel.GetTile(m_coord);

		//界面刷新检查
		if (CheckTileType())
		{
			yield break;
		}

		if (m_mtb.m_server_type == 1 && m_mtb.m_city_heart_type == 2)
        {
			m_coord = CityModel.IdToCoord(m_mtb.m_city_tile_id);
			m_mtb   = MapModel.GetTile(m_coord);
		}

		m_mtb.m_alliance_relation  = AllianceModel.GetAllianceRelation(m_mtb.m_alliance_id);
		MapModel.UpdateTileBelongType(ref m_mtb);

		if(!GuideModel.IsGuideing())
		{
			//check task quest-guide
			CheckWorldMapTile();
		}

		AddParam(hash_param, "map_tile_base", m_mtb);
        AddParam(hash_param, "position_id", m_position_id);
        RenderView(hash_param);

		yield return null;
	}

	/// <summary>
	/// Maps server type to a dedicated window: 3 goes to MapMonster, 7 and 8 to ThroneMap, 4 and 6
	/// to MapNest, and every other type to none. For example, type 6 broadcasts MapNest open with
	/// the original position_id, closes this plugin and returns true.
	/// </summary>
	bool CheckTileType()
	{
        string plugin_action = null;
        switch (m_mtb.m_server_type)
        {
            case 3:
                plugin_action = "MapMonster";
                break;
            case 7:
            case 8:
                plugin_action = "ThroneMap";
                break;
            case 4:
            case 6:
                plugin_action = "MapNest";
                break;
            default:
                break;
        }

        if (!string.IsNullOrEmpty(plugin_action))
        {
            Hashtable hash_table = new Hashtable();
            hash_table.Add("position_id", m_position_id);

            MsgManager.Broadcast(MsgHelper.Action(plugin_action, "action_open"), hash_table);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        }

        // True only when a hand-off happened, so callers stop before rendering.
        return !string.IsNullOrEmpty(plugin_action);
	}

	/// <summary>
	/// Renders with the cleared parameter table to take the view down.
	/// </summary>
	public override IEnumerator action_close(Hashtable hash_param)
	{
		ClearParam(hash_param);
		RenderView(hash_param);

		yield return null;
	}

	//show action panel 
	void TurnMarchSelect(MARCH_TYPE type)
	{
		//check if condition enough
		bool is_occupy    = ((type == MARCH_TYPE.OCCUPY) ? true : false);
		// ATTACK sets none of these flags, so it gets every base check, including the
		// newbie-protection and tile-status checks.
		bool is_scout     = ((type == MARCH_TYPE.SCOUT)  ? true : false);
		bool is_reinforce = ((type == MARCH_TYPE.REINFORCE) ? true : false);
		bool is_transport = ((type == MARCH_TYPE.TRANSPORT) ? true : false);
		if (!IsMeetMarchBaseCondition(is_occupy, is_scout, is_reinforce, is_transport))
		{
			return;
		}

		// Occupying a server type 2 tile needs the resource of its first reward unlocked. This
		// reads m_reward_list[0], so such tiles must carry at least one reward.
		if (type == MARCH_TYPE.OCCUPY  && m_mtb.m_server_type == 2)
		{
			if (!ResourceModel.IsResourceUnlock((int)m_mtb.m_wild_base.m_reward_list[0].m_id))
			{
				SetErrorWindow(DocmData.GetErrorDesc(10162));
				return;
			}
		}


		Hashtable hash_param = new Hashtable();
		hash_param.Add("tile", m_mtb);
		// The march type is sent as its int value.
		hash_param.Add("type", (int)(type));
		MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_open"), hash_param);

	}

	IEnumerator action_attack_btn(Hashtable param)
	{
		ClearParam(param);

		TurnMarchSelect(MARCH_TYPE.ATTACK);

		yield break;
	}

	IEnumerator action_scout_btn(Hashtable param)
	{
		ClearParam(param);

		// Scouting checks its own preconditions here and opens MarchScout rather than MarchSelect.
		if (!IsMeetMarchBaseCondition(false, true))
		{
			yield break;
		}

		Hashtable hash_map = new Hashtable();
		hash_map.Add("tile", m_mtb);
		MsgManager.Broadcast(MsgHelper.Action("MarchScout", "action_open"), hash_map);

		yield break;
	}

	IEnumerator action_reinforce_btn(Hashtable param)
	{
		ClearParam(param);

		TurnMarchSelect(MARCH_TYPE.REINFORCE);

		yield break;
	}

	IEnumerator action_transport_btn(Hashtable param)
	{
		ClearParam(param);

		TurnMarchSelect(MARCH_TYPE.TRANSPORT);

		yield break;
	}

	IEnumerator action_capture_btn(Hashtable hash_param)
	{
		Hashtable map = new Hashtable();
        map.Add("map_tile_base", m_mtb);

		// The same table goes to both the Prison open and this window's close.
		MsgManager.Broadcast(MsgHelper.Action("Prison", "action_open"), map);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), map);

		yield break;
	}

	//查看個人自己信息
	public IEnumerator action_profile_btn(Hashtable hash_param)
	{
        Hashtable param = new Hashtable();
		param.Add("status",    1);
        // action_profile_btn, action_city_help_btn and action_player_icon all open PlayerInfo for
        // the tile owner with status 1. Only this one adds need_open_alliance as false.
        param.Add("player_id", m_mtb.m_owner_id);
		param.Add("need_open_alliance", false);
		MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), param);

		yield break;
	}

	//打开修改书签
	IEnumerator action_book_mark_btn(Hashtable param)
	{
		ClearParam(param);

		Hashtable map = new Hashtable();
		map.Add("map_tile_base", m_mtb);
		// BookmarkRename calls back into action_refresh_bookmark, which re-renders with this
		// popup's current data.
		map.Add("callback",      MsgHelper.Action(m_cur_plugin, "action_refresh_bookmark"));
		
		MsgManager.Broadcast(MsgHelper.Action("BookmarkRename", "action_open"), map);

		yield break;
	}

	//刷新书签
	IEnumerator action_refresh_bookmark(Hashtable param)
	{
		ClearParam(param);
		RenderView(param);

		yield break;
	}

	IEnumerator action_view_city_btn(Hashtable param)
	{
		ClearParam(param);

		MdUtil.SwitchToMainScene();

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

		yield break;
	}

	IEnumerator action_reinforcements_btn(Hashtable param)
	{
		ClearParam(param);

		Hashtable map = new Hashtable();
		map.Add("page_status", CONSULATE_PAGE.REINFORCE_PAGE);
		MsgManager.Broadcast(MsgHelper.Action("Consulate", "action_open"), map);

		yield break;
	}

	IEnumerator action_occupy_btn(Hashtable param)
	{
		ClearParam(param);

		TurnMarchSelect(MARCH_TYPE.OCCUPY);
		yield break;
	}

	IEnumerator action_recall_btn(Hashtable param)
	{
		ClearParam(param);

		// Scans category 3 actions for one aimed at this tile with status 4. If several match, the
		// last one wins.
		System.Collections.Generic.List<ActionDetail> action_list = ActionModel.GetFullActionDetailListByCategory(3);
        long   action_id = -1;

		for(int i = 0; i < action_list.Count; i++)
		{
			ActionDetail ad = action_list[i];
			if (action_list[i].m_target_city_id == m_mtb.m_tile_id && ad.m_action_status == 4)
			{
				action_id = action_list[i].m_action_id;
			}
		}

		//send-order

		if(action_id != -1)
		{
			MdNetParam net_param = ActionModel.RequestReCall(action_id);

			// Waits for the recall response. The popup closes only on error code 0; otherwise it
			// stays open with no message.
			yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

			int err_code = NetProtocol.GetErrCode(net_param);
			if (err_code == 0)
			{
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			}
		}
	}

	IEnumerator action_move_btn(Hashtable param)
	{
		ClearParam(param);
		Hashtable map = new Hashtable();

		// Item 1 on the player's own server, item 901 on the eligible servers below, otherwise 333
		// if owned, else 296.
		int item_id = 1; //free item
        int svr_id = MapModel.GetMapSvrId();
		if(svr_id == PlayerModel.GetSelfPlayerDetail().m_svr_id)
		{
			//此服自由迁城
			item_id = 1;
			// On the player's own server, item 1 must be in the shop.
			if(!ItemModel.IsItemInShop(item_id))
			{
				SetErrorWindow(DocmData.GetErrorDesc(20014));
				yield break;
			}
		}
		else
		{
            // 合服的服务器使用合服迁城
            if (ThemeEventModel.GetKvkStatus() == 1 &&
                ThemeEventModel.GetKvkKindomIdList().Contains(svr_id) ||
                (svr_id == UserData.KindomId || EventModel.IsValidServerToMove(svr_id)))
            {
				// The move is not opened directly here. A two-button dialog's right button opens
				// Itemlocationshift with this map.
				item_id = 901;
				map.Add("default_coord", m_coord);
				map.Add("item_id",       item_id);
				map.Add("svr_id",        svr_id);

                Hashtable err_param = new Hashtable();
                err_param.Add("button_num", 2);
                err_param.Add("right_btn_lb", DocmData.GetLabel(64003));
                err_param.Add("left_btn_lb", DocmData.GetLabel(64004));
                err_param.Add("right_callback", MsgHelper.Action("Itemlocationshift", "action_open"));
                err_param.Add("right_callback_param", map);
                err_param.Add("content", DocmData.GetErrorDesc(10214));
                MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
                // Returning here also keeps the shared map from being given the same keys twice;
                // Hashtable.Add throws on a duplicate key.
                yield break;
			}
			else
			{
				//不跨服有免费道具使用免费道具,没有免费道具且包内有任意门使用
				if (ItemModel.GetItemOwn(333) > 0)
				{
					item_id = 333;
				}
				else
				{
					// Example: on another server that is not eligible above, owning zero of item
					// 333 and two of item 296 selects 296. Owning zero of both shows error 10164.
					item_id = 296;

					//无任意门不允许迁城
					if(ItemModel.GetItemOwn(item_id) <= 0)
					{
						SetErrorWindow(DocmData.GetErrorDesc(10164));
						yield break;
					}
				}
			}
		}

		map.Add("default_coord", m_coord);
		map.Add("item_id",       item_id);
		map.Add("svr_id",        svr_id);
		MsgManager.Broadcast(MsgHelper.Action("Itemlocationshift", "action_open"), map);

		yield break;
	}

	IEnumerator action_city_help_btn(Hashtable map)
	{
		ClearParam(map);
        Hashtable param = new Hashtable();
		param.Add("status",    1);
        param.Add("player_id", m_mtb.m_owner_id);
		MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), param);
		yield break;
	}

	//头像监听
	public IEnumerator action_player_icon(Hashtable hash_param) 
	{
		Hashtable param = new Hashtable();
		param.Add("status",    1);
		param.Add("player_id", m_mtb.m_owner_id);
		MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), param);
		yield break;
    }

    //资源帮助
    IEnumerator action_resource_help_btn(Hashtable map)
    {
        ClearParam(map);
        Hashtable hash_table = new Hashtable();
        // Both resource handlers open the same help page with src_type 19.
        hash_table.Add("src_type", 19);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);

        yield break;
    }

    IEnumerator action_resource_icon(Hashtable map)
    {
        ClearParam(map);
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", 19);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);

        yield break;
    }

	IEnumerator action_close_btn(Hashtable param)
	{
		ClearParam(param);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

		yield break;
	}

	public IEnumerator action_rally_war_btn(Hashtable hash_param)
	{
		//check conditions
		if (!IsMeetMarchBaseCondition())
		{
			yield break;
		}

		if (!AllianceModel.HasJoin())
		{
			//err-win
			Hashtable hash_param_err = new Hashtable();
			hash_param_err.Add("status", 0);
			hash_param_err.Add("content", DocmData.GetErrorDesc(10156));
			hash_param_err.Add("button_num", 2);
			hash_param_err.Add("left_btn_lb",  DocmData.GetLabel(27019));
			hash_param_err.Add("right_btn_lb", DocmData.GetLabel(17));
			// Only the left button has a callback, which leads to action_ok_join_alliance.
			hash_param_err.Add("left_callback",MsgHelper.Action(m_cur_plugin, "action_ok_join_alliance"));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash_param_err);
			yield break;
		}
		
		// Needs a building of function 4 at level 1 or above.
		if (BuildingModel.GetMaxLevelByFunction(4) <= 0)
		{
			SetErrorWindow(DocmData.GetErrorDesc(10196));
			yield break;
		}

		//level
		if (GameData.GetBasicFactor(63) > m_mtb.m_tile_level)
		{
			SetErrorWindow(DocmData.GetErrorDesc(10165));
			yield break;
		}

		//open
		Hashtable map = new Hashtable();
        map.Add("tile", m_mtb);
		// Type 7 is passed to RallyTime, and this popup then closes itself.
		map.Add("type",  7);
		MsgManager.Broadcast(MsgHelper.Action("RallyTime", "action_open"), map);

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

		yield break;
	}

	public IEnumerator action_ok_join_alliance(Hashtable hash_param)
	{
		// The Alliance window is opened with a null parameter table.
		MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"),  null);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		yield break;
	}

	//颁发称号
	public IEnumerator action_grant_title_btn(Hashtable hash_param)
	{
		Hashtable map = new Hashtable();
		map.Add("map_tile_base", m_mtb);
		MsgManager.Broadcast(MsgHelper.Action("Honor", "action_open"), map);
		yield break;
	}

	/// <summary>
	/// Finishes quest-guide step 129 for each task condition of type 30 whose target equals this
	/// tile's type.
	/// </summary>
	void CheckWorldMapTile()
	{
		System.Collections.Generic.List<Condition> con_list  = new System.Collections.Generic.List<Condition>();
		bool            is_task   = TaskModel.HasTaskByTye(30, ref con_list);
		if(is_task)
		{
			for(int i = 0, len = con_list.Count; i < len; i++){
				Condition tmp_condition = con_list[i];
				if(tmp_condition.m_id == 30 && tmp_condition.m_target_id == m_mtb.m_tile_type)
				{
					MdNetParam tmp_net_param = QuestGuideModel.RequestQuestFinish(129, tmp_condition.m_target_id);
					if(tmp_net_param != null){
						// The request is started but not awaited, so the popup carries on before
						// the reply arrives.
						StartCoroutine(NetProtocol.SyncRequest(tmp_net_param));
					}
				}
			}
		}
	}
		
	/// <summary>
	/// One-message error window with the given status.
	/// </summary>
	void SetErrorWindow(string content, int status = 0)
	{
		Hashtable hash_param = new Hashtable();
		hash_param.Add("status",  status);
		hash_param.Add("content", content);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash_param);
	}

	/// <summary>
	/// Error window that carries an ok callback.
	/// </summary>
	void SetErrorWindow(string content, string ok_callback, string cancel_callback = "", int status = 0)
	{
		Hashtable hash_param = new Hashtable();
		hash_param.Add("status",      status);
		hash_param.Add("content",     content);
		hash_param.Add("ok_callback", ok_callback);
		MsgManager.Broadcast(MsgHelper.Action("Error",  "action_open"), hash_param);
	}

	/// <summary>
	/// Two-button error window with a callback and a label for each button.
	/// </summary>
	void SetErrorWindow(string content, string left_callback, string right_callback, string left_btn_lb, string right_btn_lb, int status = 0, int buttom_num = 2)
	{
		Hashtable hash_param = new Hashtable();
		hash_param.Add("status",         status);
		hash_param.Add("content",        content);
		hash_param.Add("left_callback",  left_callback);
		hash_param.Add("right_callback", right_callback);
		hash_param.Add("left_btn_lb",    left_btn_lb);
		hash_param.Add("right_btn_lb",   right_btn_lb);
		hash_param.Add("button_num",     buttom_num);
		MsgManager.Broadcast(MsgHelper.Action("Error",  "action_open"), hash_param);
	}

	/// <summary>
	/// Runs the checks in order; the first one that fails shows its error and returns false. The
	/// flags turn off checks that do not apply to a given march type.
	/// </summary>
	bool IsMeetMarchBaseCondition(bool is_occupy = false, bool is_scout = false, bool is_reinforce = false, bool is_transport = false)
	{
		// Newbie protection blocks every march type except occupy and transport.
		if (!is_occupy && !is_transport && UserData.IsNewHandProtecting())
		{
			SetErrorWindow(DocmData.GetErrorDesc(20016));
			return false;
		}

		// Status bit 1 or bit 4 blocks attack and scout. Example: a status of 5 has both bits set.
		if (!is_occupy && !is_reinforce && !is_transport && ((m_mtb.m_status & 1) == 1 || (m_mtb.m_status & 4) == 4))
		{
			SetErrorWindow(DocmData.GetErrorDesc(20007));
			return false;
		}

		//check war_room
		if (BuildingModel.GetMaxLevelByFunction(6) <= 0)
		{
			SetErrorWindow(DocmData.GetErrorDesc(20177));
			return false;
		}

		//check num_of_march
		if (MarchSelectModel.HasReachMarchSizeLimit())
		{
			string content       = string.Empty;
			string callback      = MsgHelper.Action(m_cur_plugin, "action_improve_march_num");
			string ok_lb         = DocmData.GetLabel(16);
			string cancel_lb     = DocmData.GetLabel(33056);


			// The left callback is the empty content string. The right button, labelled with label
			// 33056, leads to action_improve_march_num.
			SetErrorWindow(DocmData.GetErrorDesc(10194), content, callback, ok_lb, cancel_lb, 0, 2);
			return false;
		}

		//check force-search ability
		if (is_scout && ResearchModel.GetLevel(62) <= 0)
		{
			SetErrorWindow(DocmData.GetErrorDesc(10015));
			return false;
		}

		//check range
		int detectRange = GameData.GetBasicFactor(81);
		// The distance from the player's city is rounded up, so 12.2 counts as 13 and fails when
		// factor 81 is 12.
		int march_distance = Mathf.CeilToInt(MarchSelectModel.GetDistance(CityModel.IdToCoord(UserData.GetCityId()), m_mtb.m_tile_coord));
		if (detectRange < march_distance)
		{
			SetErrorWindow(DocmData.GetErrorDesc(10185));
			return false;
		}

		// Reinforce needs a building of function 4, and transport one of function 10.
		if (is_reinforce && BuildingModel.GetMaxLevelByFunction(4) <= 0)
		{
			SetErrorWindow(DocmData.GetErrorDesc(10192));
			return false;
		}
		if (is_transport && BuildingModel.GetMaxLevelByFunction(10) <= 0)
		{
			SetErrorWindow(DocmData.GetErrorDesc(10193));
			return false;
		}

		return true;
	}

	/// <summary>
	/// Opens MarchEffect with status 0 as the target of the march-limit dialog.
	/// </summary>
	public IEnumerator action_improve_march_num(Hashtable hash_param)
	{
		Hashtable hash = new Hashtable();
		hash.Add("status", 0);
		MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_open"), hash);
		yield break;
	}
}
