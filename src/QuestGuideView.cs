/*
 * Runs a step-by-step quest guide overlay on top of the game UI. view_open takes a guide helper
 * from the message map, and MoveToNextStep pulls steps from it one at a time. For each step,
 * InitCurStep sets up the caption and mask and switches scene if needed, then polls
 * DelayInitCurStep, which starts a coroutine chosen by the step's action type. Most of those
 * coroutines end by calling MoveToNextStep again. Click steps instead set m_has_init, so that
 * Update places a fake click button, an arrow and mask strips over the found target every frame.
 * The guide ends by broadcasting the QuestGuide action_close message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestGuideView : WindowBaseView
{
	/// <summary>
	/// Gate for Update: false while a step is being prepared, true once the current step's target
	/// is ready to be highlighted or moved to.
	/// </summary>
	private bool					m_has_init;
	/// <summary>
	/// Object the current step points at, set by FindClickObj or SetCamaraMove; it gets the
	/// forwarded OnClick when the step names no other receiver.
	/// </summary>
	private UnityEngine.GameObject  m_cur_target_click_obj;
	private BaseGuideUtil			m_guide_util;//引导步骤处理类
	private int 					m_id;
	private BaseGuideStep			m_guide_step;// 引导步骤
	/// <summary>
	/// Quest type from the open map, -1 until opened; it picks the world-map target, the list item
	/// to scroll to and whether the finish request is sent.
	/// </summary>
	private int                     m_quest_type = -1;
	/// <summary>
	/// Tile chosen by SwitchToWorldMap, (-1,-1) meaning none; FindClickObj turns it into an object
	/// name for MAP_CLICK_OBJECT steps, so the world-map step has to run before that click step.
	/// </summary>
	private Coord					m_target_click_coord = new Coord(-1, -1);
													   //主要camera
	private UnityEngine.Transform	m_sceneCamera;
	/// <summary>
	/// UI camera used to turn the target's screen position back into a world point for the fake
	/// button.
	/// </summary>
	private UnityEngine.Camera		m_ui_camera;
	/// <summary>
	/// Camera that renders the target: the UI camera when the step names "uiCamera", otherwise the
	/// Camera on the object with that name.
	/// </summary>
	private UnityEngine.Camera		m_render_camera;

	private UnityEngine.Vector3		m_click_screen_pos = UnityEngine.Vector3.zero;
	/// <summary>
	/// Holds a UI-camera world point from ScreenToWorldPoint, not a screen position; the fake
	/// button is moved there.
	/// </summary>
	private UnityEngine.Vector3		m_fake_click_screen_pos = UnityEngine.Vector3.zero;

	//标记是否正执行移动
	private bool					m_set_move;
	
	/// <summary>
	/// Widget names handed to the UI container in view_init, so they can later be looked up by
	/// name.
	/// </summary>
	private static string[]			needAddWidgetObj = {
				"ui_mask_layer_hide",
				"new_hand_caption",
				"arrow_root",
				"ui_mask_layer",
				"fake_click_button",
				"mask_layer_root",
				"left_mask_layer",
				"right_mask_layer",
				"top_mask_layer",
				"bottom_mask_layer",
				"center_mask_layer"
		};
	
	public override void view_init(Hashtable map)
	{
		// Depth 85 sets where this overlay sorts among the other windows.
		window_depth = 85;
		m_ui_container.Prepare(needAddWidgetObj);
	}
	
	private void Init()
	{
		// Clears the camera-move flag so that an ASSITANT_MOVE step can start SetCamaraMove again.
		m_set_move = false;
	}
	
	public override IEnumerator view_open(Hashtable map)
	{
		Util.SetActive(m_trans, true);
		m_guide_util = (BaseGuideUtil) map["guide_util"];
		// An invalid guide closes the overlay before the id or quest type is read from the map.
		if (m_guide_util.IsInvalidGuide())
		{
			Debug.Log("[invalid guide]");
			MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_close"), null);
			yield break;
		}

		m_id = (int) map["id"];
		m_quest_type = (int)map["quest_type"];
		// Every other window is closed first, except in QUEST_RESEARCH_FIRE guides, which keep the
		// current windows open.
		if(m_quest_type != (int)QUEST_TYPE.QUEST_RESEARCH_FIRE)
		{
			MdUtil.CloseAllWindow(string.Empty);
		}
		Init();
		//第一步
		MoveToNextStep();
	}
	
	/// <summary>
	/// Called once at open and again at the end of each step, by the step coroutines, the camera
	/// tween callback or the fake button.
	/// </summary>
	public void MoveToNextStep()
	{
		//若步骤已全部做完，则发退出引导消息
		if (m_guide_util.IsFinish())
		{
			Debug.Log("[quest guide finish]");
			//下引导完成的协议
			MdNetParam  mdNetParam = QuestGuideModel.RequestQuestFinish(m_quest_type, m_id);
			// The finish request is sent only when one was built and the quest type is neither
			// QUEST_TO_RES_CITY_POS nor QUEST_TO_HERO_HIT_MOSTER; the close message goes out in
			// every case.
			if (mdNetParam != null && 
				m_quest_type != (int)QUEST_TYPE.QUEST_TO_RES_CITY_POS &&
				m_quest_type != (int)QUEST_TYPE.QUEST_TO_HERO_HIT_MOSTER)
			{
				// Runs as a coroutine, so the close broadcast below does not wait for the reply.
				StartCoroutine(NetProtocol.SyncRequest(mdNetParam));
			}
			
			MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_close"), null);
		}
		//引导步骤未做完，为下一步引导做准备
		else
		{
			// InitCurStep reads m_guide_step as well as its argument, so the field has to be set
			// before the call.
			m_guide_step = m_guide_util.NextStep();
			InitCurStep(m_guide_step);
		}
	}
	
	public override IEnumerator view_close(Hashtable map)
	{
		m_has_init = false;
		Util.SetActive(m_trans, false);
		yield break;
	}
    //收到消息，不玩玩家引导了
	public IEnumerator view_ui_mask_layer_hide(Hashtable map)
	{
		// A tap outside the highlight ends the guide only for steps without m_force_check; forced
		// steps ignore it.
		if (m_guide_step.m_force_check == false)
		{
			Debug.Log("[quest guide stop]");
			m_has_init = false;
			//隐藏掉非点击区域
			m_ui_container["ui_mask_layer_hide"].active = false;
			MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_close"), null);
		}
		yield break;
	}
	
	/// <summary>
	/// Same handling as a tap, for a drag outside the highlight.
	/// </summary>
	public IEnumerator view_drag_ui_mask_layer_hide(Hashtable map)
	{
		if (m_guide_step.m_force_check == false)
		{
			Debug.Log("[quest guide stop]");
			m_has_init = false;
			//隐藏掉非点击区域
			m_ui_container["ui_mask_layer_hide"].active = false;
			MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_close"), null);
		}
		yield break;
	}
	
	//隐藏按钮响应
	private void view_fake_click_button(Hashtable map)
	{
		// With no receiver name, the click goes to the highlighted target itself; otherwise it
		// goes to the object found by that name, and nothing is sent if none exists. In both cases
		// the guide then advances.
		if(string.IsNullOrEmpty(m_guide_step.m_msg_recev_obj))
		{
			m_cur_target_click_obj.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			GameObject tmp_go = GameObject.Find(m_guide_step.m_msg_recev_obj);
			if(tmp_go != null)
			{
				tmp_go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		MoveToNextStep();
	}
	
	//初始化步骤
	private void InitCurStep(BaseGuideStep step)
	{
		//点击无效物体
		if (step.m_action_type == BaseGuideStep.INVALID)
		{
			Debug.Log("[invalid quest guide]");
			MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_close"), null);
			return;
		}

		// Stops Update from drawing the old step's highlight while the new step is prepared.
		m_has_init = false;
		//隐藏caption
		m_ui_container["new_hand_caption"].active = false;
		if (m_guide_step.m_black_layer)
		{
			m_ui_container["ui_mask_layer"].active = m_guide_step.m_black_layer;
		}
		else
		{
			m_ui_container["ui_mask_layer"].active = m_guide_step.m_black_layer;
		}
		//主城
		if (step.m_scene_type == BaseGuideStep.MAIN_CITY)
		{
			if (SceneManager.GetCurScene() != Const.MAIN_SCENE_PLUGIN_NAME)
			{
				MdUtil.SwitchToMainScene();
			}
		}
		//大地图
		else if (step.m_scene_type == BaseGuideStep.WORLD_MAP)
		{
			// A scene switch starts only when the wanted scene is not already current.
			if(SceneManager.GetCurScene() != Const.WORLD_MAP_PLUGIN_NAME)
			{
				int server_id = UserData.GetServerId();
				int map_svr_id = MapModel.GetMapSvrId();
				// When the map's server differs from the player's, the map server is reset and the
				// map opens at the city's coordinate; otherwise it opens at (0,0) with the last
				// flag true.
				if(map_svr_id != server_id)
				{
					MapModel.SetMapSvrId(server_id);
					Coord island_coord = CityModel.GetCurrCoord();
					MdUtil.SwitchToWorldMap(island_coord.m_x, island_coord.m_y, false, false);
				}
				else
				{
					MdUtil.SwitchToWorldMap(0, 0, false, true);
				}
			}
		}
		//资源
		else if (step.m_scene_type == BaseGuideStep.RES)
		{
			
		}
		
		//步骤caption的图片状态
		if (m_guide_step.m_caption_status == BaseGuideStep.NONE)
		{
			//不显隐新手caption界面
			m_ui_container["new_hand_caption"].active = false;
		}
		else if (m_guide_step.m_caption_status == BaseGuideStep.MIDDLE)
		{
			// MIDDLE and BOTTON both show the caption with the step's text and portrait. MIDDLE
			// hides the ok button, and BOTTON hides the next button.
			MusicManager.Play(Enum_Music.people_talk_music.ToString(),false, 1f, false);
			m_ui_container["new_hand_caption"].active = true;
			m_ui_container["new_hand_desc"].text = DocmData.GetGuideLabel(m_guide_step.m_label_id);
			m_ui_container["bg_people"].icon = m_guide_step.m_people_icon_name;
			m_ui_container["bg_people"].limit_tex_size = 472;
			m_ui_container["new_hand_caption_ok_button"].active = false;
		}
		else if (m_guide_step.m_caption_status == BaseGuideStep.BOTTON)
		{
			MusicManager.Play(Enum_Music.people_talk_music.ToString(),false, 1f, false);
			m_ui_container["new_hand_caption"].active = true;
			m_ui_container["new_hand_desc"].text = DocmData.GetGuideLabel(m_guide_step.m_label_id);
			m_ui_container["bg_people"].icon = m_guide_step.m_people_icon_name;
			m_ui_container["bg_people"].limit_tex_size = 472;
			m_ui_container["new_hand_caption_next_button"].active = false;
		}
		// The highlight widgets start hidden and the mask fully transparent; Update shows them and
		// fades the mask in once the target is found.
		m_ui_container["arrow_root"].active = false;
		m_ui_container["fake_click_button"].active = false;
		m_ui_container["mask_layer_root"].active = false;
		m_ui_container["mask_layer_root"].alpha = 0;
		// The first check runs after 0.01s and then once a second, until DelayInitCurStep cancels
		// itself.
		InvokeRepeating("DelayInitCurStep", 0.01f, 1.0f);
	}
	
	private void DelayInitCurStep()
	{
		Debug.Log("[DelayInitCurStep]");
		//找到需要的界面
		if (m_guide_step.m_base_id == BaseGuideStep.MAIN || m_guide_step.m_base_id == BaseGuideStep.BUILDING_LIST 
			|| m_guide_step.m_base_id == BaseGuideStep.TRAIN)
		{
			// Cancelled first, so the action below is started once per step.
			CancelInvoke("DelayInitCurStep");
			//根据类型操作
			Debug.Log("[DelayInitCurStep finish]");
			if (m_guide_step.m_action_type == BaseGuideStep.SHOW_NEW_HAND_ARROW ||
				m_guide_step.m_action_type == BaseGuideStep.ASSITANT_MOVE ||
				m_guide_step.m_action_type == BaseGuideStep.SET_ASSITANT_MOVE)
				//new_hand_caption上和底边上有帮助消息
			{
				// These types need no target search; Update handles them as soon as the flag is
				// set.
				m_has_init = true;
			}
			else if (m_guide_step.m_action_type == BaseGuideStep.BUTTON_CLICK || 
					 m_guide_step.m_action_type == BaseGuideStep.BUTTON_CLICK_WITH_CAPTION 
					 			|| m_guide_step.m_action_type == BaseGuideStep.SHOW_ARROW)
			{
				StartCoroutine("FindClickObj");
			}
			else if(m_guide_step.m_action_type == BaseGuideStep.SET_CAMERA_MOVE)
			{
				//移动distcamera
				Debug.Log("[move scoll camera]:" + m_guide_step.m_scroll_camera_name);
				StartCoroutine("SetScrollCameraView");
			}
			//设置打开界面的中间位置
			else if(m_guide_step.m_action_type == BaseGuideStep.SET_SCROLL_PANEL)
			{
				StartCoroutine("SetScrollPanel");
			}
			//切换到大地图
			else if(m_guide_step.m_action_type == BaseGuideStep.SWITCH_TO_WORLD_MAP)
			{
				StartCoroutine("SwitchToWorldMap");
			}
		}
	}
	/// <summary>
	/// Checks every 0.01s until the named object exists, then sets its local y to
	/// m_scroll_camera_pos and its UIPanel clip offset y to m_param. int.Parse throws on a
	/// non-integer m_param, which ends the coroutine before MoveToNextStep.
	/// </summary>
	IEnumerator SetScrollPanel()
	{
		GameObject game_object = null;
		while (game_object == null)
		{
			game_object = GameObject.Find(m_guide_step.m_target_click_obj);
			yield return new WaitForSeconds(0.01f);
		}
		Vector3 pos = game_object.transform.localPosition;
		
		game_object.transform.localPosition = new Vector3(pos.x, m_guide_step.m_scroll_camera_pos, pos.z);
		UIPanel panel = game_object.GetComponent<UIPanel>();
		Vector2 clip_offset = panel.clipOffset;
		panel.clipOffset = new Vector2(clip_offset.x, int.Parse(m_guide_step.m_param));
		MoveToNextStep();
	}
	IEnumerator SwitchToWorldMap()
	{
		Debug.LogError("SwitchToWorldMap : start=" + TimerManager.GameTime());
	    // Reset, so that a failed or skipped search leaves no tile from an earlier step.
	    m_target_click_coord = new Coord(-1,-1);
		while(true)
		{
			Coord tmp_coord = new Coord(-1,-1);
			if ( m_quest_type == (int)QUEST_TYPE.QUEST_TO_RES_CITY_POS)
			{	
				// For this type, m_id is passed to the lookup directly as a tile type.
				tmp_coord = MapModel.GetCoordByTileType(m_id);
				
			}else if(m_quest_type == (int)QUEST_TYPE.QUEST_TO_RES_RES_POS)
			{
				// For this type, m_id is a resource id that is first mapped to a tile type; -1
				// means unknown.
				int tile_type = MapModel.GetTileTypeByResId(m_id);
				if (tile_type != -1)
				{	
					tmp_coord = MapModel.GetCoordByTileType(tile_type);
				}
				else
				{
					Debug.LogError("invalid res_id="+m_id);
					MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_close"), null);
					break;
				}
			}else if(m_quest_type == (int)QUEST_TYPE.QUEST_TO_RES_ENEMY_POS
			         || m_quest_type == (int)QUEST_TYPE.QUEST_TO_RES_HERO_POS)
			{
				tmp_coord = MapModel.GetAttackedPlayerCoord();
			}else{
				// Other quest types leave the loop at once with the coordinate still (-1,-1) and
				// go on to the next step.
				break;
			}
			// When a coordinate is found, the map opens there and the centre tile is selected one
			// second later; when not, the search repeats once a second.
			if(tmp_coord.m_x != -1 && tmp_coord.m_y != -1)
			{
				MdUtil.SwitchToWorldMap(tmp_coord.m_x,tmp_coord.m_y, false, true);
				yield return new WaitForSeconds(1);
				MdUtil.SelectCenterChild(tmp_coord);
				m_target_click_coord = tmp_coord;
				break;
			}
			else
			{
				yield return new WaitForSeconds(1);
			}
		}
		Debug.LogError("SwitchToWorldMap : end=" + TimerManager.GameTime());
		MoveToNextStep();
	}
	
	/// <summary>
	/// Waits for the named scroll camera object, then brings the list entry for m_id into view in
	/// the way each quest type needs, and advances.
	/// </summary>
	IEnumerator SetScrollCameraView()
	{
		GameObject game_object = null;
		while (game_object == null)
		{
			game_object = GameObject.Find(m_guide_step.m_scroll_camera_name);
			yield return new WaitForSeconds(0.01f);
		}
		GameObject scroll_camera_go = game_object;
		int idx = 0;
		string item_name;
		Transform item_trans;
		switch ((QUEST_TYPE)m_quest_type)
		{
			case QUEST_TYPE.QUEST_TO_BUILD:
				// List items are found by the name Util.AddParam(id) followed by
				// "building_list_item"; tech items work the same way with their list index.
				item_name = Util.AddParam(m_id) + "building_list_item";
				item_trans = GameObject.Find(item_name).transform;
				LookAtVertical(scroll_camera_go, item_trans);
				break;
			case QUEST_TYPE.QUEST_TO_TECH:
				// Research quests use one of two scroll cameras: the category list scrolls to the
				// research's category, and the tech tree scrolls to the item itself.
				if (m_guide_step.m_scroll_camera_name == "research_list_panel_scroll_camera")
				{
					int category = ResearchModel.GetResearchCategory(m_id);
					idx = ResearchModel.GetIndexByResearchCategory(category);
					
					ResearchView research_view = scroll_camera_go.transform.GetComponentInParent<ResearchView>();
					research_view.m_tect_type_ui_list.PreviewIndex(idx);
				}
				else if (m_guide_step.m_scroll_camera_name == "tech_tree_scroll_view_scroll_camera")
				{
					
					idx = ResearchModel.GetIndexInResearchBriefListByID(m_id);
					item_name = Util.AddParam(idx) + "tech_item";
					item_trans = GameObject.Find(item_name).transform;
					LookAtVertical(scroll_camera_go, item_trans);
				}
				break;
			case QUEST_TYPE.QUEST_TO_TRAIN:
			{

				 idx = TrainModel.GetIndexInTroopBriefListByID(m_id);
				// An index of -1 logs an error and leaves the list where it is; the repair case
				// below passes its index on without this check.
				if (idx == -1)
				{
					Debug.LogError("the idx is invalid");
				}
				else
				{
				
					TrainView train_view_comp = scroll_camera_go.transform.GetComponentInParent<TrainView>();
					train_view_comp.m_train_list_inst.PreviewIndex(idx);
				}
				break;
			}
			case QUEST_TYPE.QUEST_TO_REPAIR:
			{
					
				idx = CityWallModel.GetIndexInTroopBriefListByID(m_id);
				CitywallView city_wall_view = scroll_camera_go.transform.GetComponentInParent<CitywallView>();
				city_wall_view.m_train_list_inst.PreviewIndex(idx);
				break;
			}
			case QUEST_TYPE.QUEST_TO_ALLIANCE_PLACE:
			case QUEST_TYPE.QUEST_TO_ALLIANCE_ITEM_DONATE:
			case QUEST_TYPE.QUEST_TO_ALLIANCE_MEMBER:
			case QUEST_TYPE.QUEST_TO_ALLIANCE_CONTRIBUTE:
			{
				AllianceView alliance_view = scroll_camera_go.transform.GetComponentInParent<AllianceView>();
				// Alliance quests hand the step's target object name to the view, which does the
				// scrolling.
				alliance_view.PreviewResearchItem(m_guide_step.m_target_click_obj);
				break;
			}

			case QUEST_TYPE.QUEST_SETHERO: 
                idx = KnightModel.GetIndexInHeroListById(m_id);
                if(idx == -1){
                    Debug.LogError("the idx is invalid");
                }else{
                    KnightHallView knight_hero_view = scroll_camera_go.transform.GetComponentInParent<KnightHallView>();
                    knight_hero_view.m_hero_ui_list.PreviewIndex(idx);
                }
                break;

            case QUEST_TYPE.QUEST_BUILDHERO :
                 idx = KnightModel.GetIndexInPositionListByStatus( m_id);
                if(idx == -1)
                {
                    Debug.LogError("the idx is invalid");
                }else{
                    KnightHallView knight_position_view = scroll_camera_go.transform.GetComponentInParent<KnightHallView>();
                    knight_position_view.m_position_ui_list.PreviewIndex(idx);
                }
                break;

            case QUEST_TYPE.QUEST_BUYITEM:
                {
                    idx = ItemModel.GetIndexInMyItemListById(m_id);
                    if (idx == -1)
                    {
                        Debug.LogError("the idx is invalid");
                    }
                    else
                    {
                        ShopView shop_view = scroll_camera_go.transform.GetComponentInParent<ShopView>();
                        shop_view.m_my_normal_item_list.PreviewIndex(idx);
                    }
                    break;
                }
            case QUEST_TYPE.QUEST_RESEARCH_FIRE:
                {
                    if (m_guide_step.m_scroll_camera_name == "tech_tree_scroll_view_scroll_camera")
                    {

                        idx = ResearchModel.GetIndexInResearchBriefListByID(m_id);
                        item_name = Util.AddParam(idx) + "tech_item";
                        item_trans = GameObject.Find(item_name).transform;
                        LookAtVertical(scroll_camera_go, item_trans);
                    }
                    break;
                }
			default:
				break;
		}
		// Every case, including default and the failed lookups, moves on to the next step.
		MoveToNextStep();
		yield break;
	}

	IEnumerator FindClickObj()
	{
		Debug.Log("FindClickObj : start=" + TimerManager.GameTime());
		GameObject game_object = null;
		string target_click_obj = m_guide_step.m_target_click_obj;
		if(m_guide_step.m_target_click_obj == "MAP_CLICK_OBJECT")
		{
			// Map click steps aim at the object named by the id of the tile stored by
			// SwitchToWorldMap.
			target_click_obj = CityModel.CoordToId(m_target_click_coord).ToString();
		}
		// Checks again every 0.01s until an object of that name exists.
		while (game_object == null)
		{
			game_object = GameObject.Find(target_click_obj);
			yield return new WaitForSeconds(0.01f);
		}
		
		m_cur_target_click_obj = game_object;
		// With a sub target, Util.GetActiveTrans looks under the found object. If it returns null,
		// the guide closes and m_has_init stays false.
		if (m_guide_step.m_sub_target_click_obj != string.Empty)
		{
			Transform tran = Util.GetActiveTrans(m_cur_target_click_obj.transform, m_guide_step.m_sub_target_click_obj);
			if (tran != null)
			{
				m_cur_target_click_obj = tran.gameObject;
			}
			else
			{
				m_cur_target_click_obj = null;
				MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_close"), null);
				yield break;
			}
		}
		
		Debug.Log("FindClickObj : end=" + TimerManager.GameTime() + ", go = " + game_object);
		m_has_init = true;
	}
	
	private void Update()
	{
		if (!m_has_init)
		{
			return;
		}
		switch (m_guide_step.m_action_type)
		{
		case BaseGuideStep.ASSITANT_MOVE:
		case BaseGuideStep.SET_ASSITANT_MOVE:
			// m_set_move stops Update from starting a new SetCamaraMove every frame while one is
			// running; MoveCameraCallBack clears it.
			if (!m_set_move)
			{
				StartCoroutine("SetCamaraMove");
			}
			break;
		case BaseGuideStep.BUTTON_CLICK_WITH_CAPTION:
		case BaseGuideStep.BUTTON_CLICK:
		case BaseGuideStep.SHOW_ARROW:
			// This runs every frame, so the button, arrow and masks follow the target if it moves
			// on screen.
			if (m_cur_target_click_obj != null)
			{
				
				if(m_guide_step.m_camera == "uiCamera")
				{
					m_render_camera = UICameraManeger.GetInstance().GetUICamera();
				}
				else
				{
					m_render_camera = GameObject.Find(m_guide_step.m_camera).transform.GetComponent<Camera>();
				}
				
				m_ui_container["arrow_root"].active = true;
				m_ui_container["fake_click_button"].active = true;
				m_ui_container["mask_layer_root"].active = true;
				TweenAlpha.Begin(m_ui_container["mask_layer_root"].gameObject, 0.15f, 1);
				//移动伪装点击按钮到与被点击按钮同一世界坐标
				// 计算被点击物体在屏幕上的坐标
				//如果有 "]place" 后缀且有色域
				Bounds target_size = new Bounds();
				// Buildings whose name ends in "]place", and map tiles, are measured and
				// positioned from their color_root/building child instead of the object itself.
				if (m_cur_target_click_obj.name.EndsWith("]place") || m_guide_step.m_target_click_obj == "MAP_CLICK_OBJECT")
				{
					target_size = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container[m_cur_target_click_obj]["color_root"]["building"].transform);
					
					//城内建筑使用 render_camera
					m_click_screen_pos = m_render_camera.WorldToScreenPoint(m_ui_container[m_cur_target_click_obj]["color_root"]["building"].transform.position);
					
					SpriteRenderer sr = m_ui_container[m_cur_target_click_obj]["color_root"]["building"].transform.GetComponent<SpriteRenderer>();
					//如果有图片，更改特效大小
					if(sr != null)
					{
						// Sprite bounds replace the widget bounds. Without a SpriteRenderer the
						// size is set to zero, which gets the 150 default below.
						target_size = sr.sprite.bounds;
					}
					else
					{
						target_size.size = Vector3.zero;
					}
				}
				else
				{
					target_size = NGUIMath.CalculateRelativeWidgetBounds(m_cur_target_click_obj.transform);
					m_click_screen_pos = m_render_camera.WorldToScreenPoint(m_cur_target_click_obj.transform.position);
				}
				
				//局部坐标时才用下面两行计算
				m_ui_camera = UICameraManeger.GetInstance().GetUICamera();
				// Screen position from the render camera, turned into a UI-camera world point,
				// puts the fake button over the target even when another camera draws it.
				m_fake_click_screen_pos = m_ui_camera.ScreenToWorldPoint(m_click_screen_pos);
				
				m_ui_container["fake_click_button"].transform.position = new Vector3(m_fake_click_screen_pos.x, 
				                                                                     m_fake_click_screen_pos.y, 
				                                                                     0);
				//设置按钮大小与位置 与边框onclick的一致，以便和边框onPress等互动
				//BoxCollider类支持多点触控，如果时ButtonCollider类，多点触控功能无法实现
				m_ui_container["fake_click_button"].boxcollider.center = target_size.center;
				if (target_size.size == Vector3.zero)
				{
					// A zero size, for example a building without a sprite, gets a 150 by 150
					// collider.
					target_size.size = Vector3.one * 150f;
				}
				m_ui_container["fake_click_button"].boxcollider.size = target_size.size;
				m_ui_container["fake_click_button"]["button"].transform.localPosition = target_size.center;
				
				//尺寸
				if (m_guide_step.m_camera.Contains("scroll_camera"))
				{
					//主场景比例位置
					m_ui_container["fake_click_button"].tex_size = new Vector2(target_size.size.x / m_ui_camera.orthographicSize + 20f, 
					                                                           target_size.size.y / m_ui_camera.orthographicSize + 20f);
				}
				else
				{
					//主场景比例位置
					m_ui_container["fake_click_button"].tex_size = new Vector2(target_size.size.x / m_render_camera.orthographicSize + 20f, 
					                                                           target_size.size.y / m_render_camera.orthographicSize + 20f);
				}
				// 设置箭头
				if (m_guide_step.m_show_arrow)
				{
					m_ui_container["arrow_root"].active = true;
					SetArrow(m_ui_container["fake_click_button"].transform);
				}
				else
				{
					m_ui_container["arrow_root"].active = false;
				}
				// 设置遮 罩
				SetMaskLayer(m_ui_container["fake_click_button"].transform);
			}
			break;
		default:
			Debug.LogError("[dft action type]:"+m_guide_step.m_action_type);
			break;
		}
	}
	
	// 设置相机向目标移动 非coroutine控制，找到目标物体，目标物体定位后为coroutine控制
	private IEnumerator SetCamaraMove()
	{
		// Set before the first yield, so Update does not start a second copy while this one
		// searches.
		m_set_move = true;
		m_cur_target_click_obj = null;
		while (m_cur_target_click_obj == null)
		{
			m_cur_target_click_obj = GameObject.Find(m_guide_step.m_target_click_obj);
			yield return new WaitForSeconds(0.01f);
		}
		m_sceneCamera = GameObject.Find("scene_camera").transform;
		
		//本地坐标的z与父类z一样
		Vector3 dest_camera_pos = m_cur_target_click_obj.transform.position;
		FreeMapCamera scene_camera = m_sceneCamera.GetComponent<FreeMapCamera>();
		// FreeMapCamera.CheckCameraPosition adjusts the world destination before it is changed to
		// the camera's parent space.
		dest_camera_pos = scene_camera.CheckCameraPosition(dest_camera_pos);
		Vector3 dest_camera_local_pos = m_sceneCamera.parent.InverseTransformPoint(dest_camera_pos);
		//长度计算
		float delta_x = Mathf.Abs(dest_camera_local_pos.x - m_sceneCamera.localPosition.x);
		float delta_y = Mathf.Abs(dest_camera_local_pos.y - m_sceneCamera.localPosition.y);
		float delta_len = Mathf.Sqrt(Mathf.Pow(delta_x, 2) + Mathf.Pow(delta_y, 2));
		
		//延时计算
		//Z 的值不改变
		float delay_time = delta_len/1000;
		if (delay_time > 0.6f)
		{
			delay_time = 0.6f;
		}
		if (delay_time == 0)
		{
			delay_time = 0.05f;
		}
		// x and y are cut to whole numbers; z keeps the camera's own value.
		TweenPosition twps = TweenPosition.Begin(m_sceneCamera.gameObject, delay_time, new Vector3 ((int)dest_camera_local_pos.x, 
			                                                                                        (int)dest_camera_local_pos.y, 
			                                                                                        m_sceneCamera.localPosition.z));
        // The step advances only when the tween finishes, through MoveCameraCallBack.
        EventDelegate.Set(twps.onFinished, MoveCameraCallBack);
		yield break;
		
	}
	
	private void MoveCameraCallBack()
	{
		m_set_move = false;
		MoveToNextStep();
	}

	/// <summary>
	/// Places the arrow on one side of the fake button, starting from the step's arrow direction
	/// and trying the others when it would not fit on screen.
	/// </summary>
	private void SetArrow(Transform trans)
	{
		Vector3 target_pos = m_ui_container["fake_click_button"].transform.localPosition + m_ui_container["fake_click_button"]["button"].transform.localPosition;
		Vector3 target_size = m_ui_container["fake_click_button"].tex_size;
		UIRoot ui_root = NGUITools.FindInParents<UIRoot>(gameObject);
		// Half the UI width and height in UIRoot units; with manualHeight 720 on a 1280x720 screen
		// these are 640 and 360.
		float ui_width = ui_root.manualHeight * Screen.width / Screen.height / 2;
		float ui_height = ui_root.manualHeight / 2;
		if (m_guide_step.m_action_type == BaseGuideStep.BUTTON_CLICK ||
		    m_guide_step.m_action_type == BaseGuideStep.SHOW_ARROW ||
		    m_guide_step.m_action_type == BaseGuideStep.BUTTON_CLICK_WITH_CAPTION)
		{
			bool is_draw_suc = false;
			// The arrow sits 110 units beyond the button's edge, and the fit check needs twice
			// that.
			float arrow_offset = 55 * 2;
			//指向右边
			int start_arrow_direction = m_guide_step.m_arrow_direction;
			// Runs up to TOTAL_ARROW_DIRECTION times, adding one to the direction after each try,
			// until one fits. Example: button at x 400, width 100: right needs 400+50+220 = 670,
			// which is not under 640, so the next direction is tried.
			for (int i = BaseQuestModel.TOTAL_ARROW_DIRECTION; i > 0 && is_draw_suc == false; --i)
			{
				switch (start_arrow_direction)
				{
				case BaseQuestModel.ARROW_RIGHT_DIRECTION:
					float x1 = target_pos.x + target_size.x / 2 + arrow_offset * 2;
					if (x1 < ui_width)
					{
						m_ui_container["arrow_root"].transform.localPosition = new Vector3(target_pos.x + target_size.x / 2 + arrow_offset, 
		              		                                                               target_pos.y, 
		                                 	 	                                           0);
						// Each direction sets the rotation so the arrow points at the button: -90
						// from the right, 180 from below, 90 from the left, 0 from above.
						m_ui_container["arrow_root"].transform.eulerAngles = new Vector3(0, 0, -90);
						is_draw_suc = true;
					}
					break;
				case BaseQuestModel.ARROW_BOTTOM_DIRECTION:
					float y1 = target_pos.y - target_size.y / 2 - arrow_offset * 2;
					if (y1 > -ui_height)
					{
						m_ui_container["arrow_root"].transform.localPosition = new Vector3(target_pos.x, 
		                                                                                   target_pos.y - target_size.y / 2 - arrow_offset, 
		                                                                                   0);
						m_ui_container["arrow_root"].transform.eulerAngles = new Vector3(0, 0, 180);
						is_draw_suc = true;
					}
					break;
				case BaseQuestModel.ARROW_LEFT_DIRECTION:
					float x2 = target_pos.x - target_size.x / 2 - arrow_offset * 2;
					if (x2 > -ui_width)
					{
						m_ui_container["arrow_root"].transform.localPosition = new Vector3(target_pos.x - target_size.x / 2 - arrow_offset, 
		                                                                                   target_pos.y,
		                                                                                   0);
						m_ui_container["arrow_root"].transform.eulerAngles = new Vector3(0, 0, 90);
						is_draw_suc = true;
					}
					break;
				case BaseQuestModel.ARROW_UP_DIRECTION:
					//指向上面
					float y2 = target_pos.y + target_size.y / 2 + arrow_offset * 2;
					//大于 按钮offset下边界
					if (y2 < ui_height)
					{
						m_ui_container["arrow_root"].transform.localPosition = new Vector3(target_pos.x, 
			                                                                                   target_pos.y + target_size.y / 2 + arrow_offset, 
			                                                                                   0);
						m_ui_container["arrow_root"].transform.eulerAngles = new Vector3(0, 0, 0);
						is_draw_suc = true;
					}
					break;	
				}
				start_arrow_direction++;
			}
		}
	}
	//制作遮罩层
	private void SetMaskLayer(Transform trans)
	{
		// Target centre is the fake button's position plus its inner button's offset, which Update
		// set to the bounds centre.
		Vector3 target_pos = m_ui_container["fake_click_button"].transform.localPosition + m_ui_container["fake_click_button"]["button"].transform.localPosition;
		Vector3 target_size = m_ui_container["fake_click_button"].tex_size;
		int target_pos_x = (int)target_pos.x;
		int target_pos_y = (int)target_pos.y;
		// Half extents rounded to whole numbers plus a margin of 50: tex_size 120x80 gives 110 and
		// 90.
		int mask_layer_x = (int)(target_size.x/2 + 0.5) + 50;
		int mask_layer_y = (int)(target_size.y/2 + 0.5) + 50;
		// With the target at (10,20), the left strip goes to x -100 and the right to x 120. The
		// top and bottom strips start at x -100, at y 110 and -70, and are 220 wide.
		m_ui_container["left_mask_layer"].transform.localPosition = new Vector3(target_pos_x - mask_layer_x, 0, 0);
		m_ui_container["right_mask_layer"].transform.localPosition = new Vector3(target_pos_x + mask_layer_x, 0, 0);
		m_ui_container["top_mask_layer"].transform.localPosition = new Vector3(target_pos_x - mask_layer_x, target_pos_y + mask_layer_y, 0);
		m_ui_container["top_mask_layer"].tex_size = new Vector2(2*mask_layer_x, m_ui_container["top_mask_layer"].tex_size.y);
		m_ui_container["bottom_mask_layer"].transform.localPosition = new Vector3(target_pos_x - mask_layer_x, target_pos_y - mask_layer_y, 0);
		m_ui_container["bottom_mask_layer"].tex_size = new Vector2(2*mask_layer_x, m_ui_container["bottom_mask_layer"].tex_size.y);
		m_ui_container["center_mask_layer"].transform.localPosition = new Vector3(target_pos_x - mask_layer_x, target_pos_y + mask_layer_y, 0);
		m_ui_container["center_mask_layer"].tex_size = new Vector2(2*mask_layer_x, 2*mask_layer_y);
	}

	/// <summary>
	/// Moves the scroll camera to the target's world y, turns off any SpringPosition and then
	/// clamps the camera to the drag bounds at once.
	/// </summary>
	public void LookAtVertical(GameObject scroll_view_camera, Transform target_trans)
	{
		Vector3 pos = scroll_view_camera.transform.position;
		scroll_view_camera.transform.position = new Vector3(pos.x, target_trans.position.y, pos.z);
		UIDraggableCamera drag_camera = scroll_view_camera.GetComponent<UIDraggableCamera>();
		SpringPosition sp = scroll_view_camera.GetComponent<SpringPosition>();
		if (sp != null)
		{
			sp.enabled = false;
		}
		drag_camera.CalculateBounds();
		drag_camera.ConstrainToBounds(true);

	}

}
