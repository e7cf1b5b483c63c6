/*
 * Controls the building edit mode and reacts to its buttons and scene events through MsgManager
 * broadcasts. Init routes scene building clicks and building moves to this controller. action_open
 * closes the other windows, switches to the main scene and waits for it, then reads "status" and
 * "pos_id" and starts editing in EditModel. The remaining actions toggle erase mode, pick
 * buildings up, put them back, save or cancel. They share the erase flag, the selected position
 * and the picked-up list, and they pass values to the view with AddParam before RenderView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EditCtl : WindowBaseCtl {
	/// <summary>
	/// Erase mode is on when this is true; in erase mode, clicking a building picks it up.
	/// </summary>
	private bool m_is_erase_model = false;
	private bool m_show_pick_up = false;
	private int m_pos_id;
	/// <summary>
	/// Picked-up entries, kept so that a list item index from the view maps back to an entry.
	/// </summary>
	private List<EditBuildingBasic> m_ebb_list = new List<EditBuildingBasic> ();

	public static void Init () {
		// Scene building clicks go to action_building_click_handle, which acts only in erase mode.
		MsgManager.AddListener(MsgHelper.Action("scene", "action_scene_click_building"), MsgHelper.Action("Edit", "action_building_click_handle"), false);
		MsgManager.AddListener(MsgHelper.Action("scene", "action_moving_building"), MsgHelper.Action("Edit", "action_moving_building"), false);
	}

	public override IEnumerator action_open (Hashtable map) {
		MdUtil.CloseAllWindow (string.Empty);
		if (SceneManager.GetCurScene () != Const.MAIN_SCENE_PLUGIN_NAME) {
			MdUtil.SwitchToMainScene();

			// Polls every 0.05 s; the rest of the opening runs only once the main scene is the
			// current one.
			while (true) {
				if (SceneManager.GetCurScene () == Const.MAIN_SCENE_PLUGIN_NAME) {
					break;
				}
				yield return new WaitForSeconds (0.05f);
			}
		}
		MsgManager.Broadcast(MsgHelper.Action("Main", "action_close"), new Hashtable ());
		// Waits for the base open to finish before the map is read and the view is rendered.
		yield return StartCoroutine (base.action_open (map));
		// The status defaults to 0 when it is absent; EditView treats 0 as the free edit page and
		// 1 as the single edit page.
		int status = 0;
		if (map.ContainsKey ("status")) {
			status = (int)map ["status"];
		}
		m_is_erase_model = false;
		m_show_pick_up = false;
		// -1 means no building is selected yet; single edit is given its building.
		m_pos_id = -1;
		if (map.ContainsKey ("pos_id")) {
			m_pos_id = (int)map ["pos_id"];
		}
		EditModel.Init ();
		EditModel.isEdit = true;
		// The params are cleared first so that only the status reaches the view on open.
		ClearParam (map);
		AddParam (map, "status", status);
		RenderView (map);
		EditModel.SetBeginEdit ();
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_edit_start"), new Hashtable ());
	}

	public override IEnumerator action_close (Hashtable map) {
		EditModel.isEdit = false;
		Hashtable param = new Hashtable ();
		// "force" is set to true so the city list refresh runs as edit mode ends.
		param.Add ("force", true);
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_svr_city_list_update"), param);
		RenderView (map);
		EditModel.SetEndEdit ();
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_edit_end"), new Hashtable ());
		yield break;
	}

	private IEnumerator action_close_btn (Hashtable map) {
		// Unsaved changes open a two-button error dialog whose right button leads to
		// action_edit_cancle; with no changes, the cancel runs at once.
		if (EditModel.hasLocalChange) {
			Hashtable err_param = new Hashtable ();
			err_param.Add ("status", 0);
			err_param.Add ("button_num", 2);
			err_param.Add ("content", DocmData.GetErrorDesc(10137));
			err_param.Add ("right_callback", MsgHelper.Action("Edit", "action_edit_cancle"));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
		} else {
			MsgManager.Broadcast(MsgHelper.Action("Edit", "action_edit_cancle"), new Hashtable ());
		}

		yield break;
	}

	private IEnumerator action_edit_cancle (Hashtable map) {
		// Closes this window, reopens Main and tells FreeMap to drop the edit.
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable ());
		MsgManager.Broadcast(MsgHelper.Action("Main", "action_open"), null);
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_edit_cancle"), new Hashtable ());
		yield break;
	}

	private IEnumerator action_erase_model_btn (Hashtable map) {
		m_is_erase_model = !m_is_erase_model;
		AddParam (map, "is_erase_model", m_is_erase_model);
		if (m_is_erase_model) {
			// Edit mode 1 is used while erasing and 0 otherwise.
			EditModel.SetEditMode(1);
		} else {
			EditModel.SetEditMode(0);
		}
		MsgManager.Broadcast(MsgHelper.Action("system", "action_select_erase_model"), new Hashtable ());
		RenderView (map);
		yield break;
	}

	private IEnumerator action_pick_up_all_btn (Hashtable map) {
		MsgManager.Broadcast(MsgHelper.Action(Const.MAIN_SCENE_PLUGIN_NAME, "action_pick_up_all_building"), new Hashtable ());
		// action_erase_model_btn flips the flag, so forcing it to true first makes that broadcast
		// end with erase mode off and edit mode 0, whatever state came before.
		m_is_erase_model = true;
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_erase_model_btn"), new Hashtable ());
		yield break;
	}

	private IEnumerator action_save_btn (Hashtable map) {
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_edit_save"), new Hashtable ());
		yield break;
	}

	private IEnumerator action_moving_building (Hashtable map) {
		bool moving = (bool)map ["moving"];
		// Saving is allowed only while no building is being moved.
		bool can_save = !moving;
		AddParam (map, "can_save", can_save);
		AddParam (map, "moving", moving);
		// When a position arrives, it becomes the selected one, and its building data goes to the
		// view for the name label.
		if (map.Contains ("pos_id")) {
			m_pos_id = (int)map ["pos_id"];
			BuildingBasic bb = EditModel.GetBuildingBasicByPos (m_pos_id);
			AddParam (map, "building_basic", bb);
			AddParam (map, "building_attribute", BuildingModel.GetBuildingAttribute (bb.m_id));
		}
		RenderView (map);
		yield break;
	}

	private IEnumerator action_pick_up_btn (Hashtable map) {
		EditModel.AddPickUpPos (m_pos_id);
		MsgManager.Broadcast(MsgHelper.Action("Edit", "action_update_building_list"), new Hashtable ());
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_pick_up_button"), new Hashtable ());
		RenderView (map);
		yield break;
	}

	private IEnumerator action_free_edit_page (Hashtable map) {
		RenderView (map);
		yield break;
	}

	private IEnumerator action_single_edit_page (Hashtable map) {
		AddParam (map, "pos_id", m_pos_id);
		RenderView (map);
		yield break;
	}

	private IEnumerator action_update_building_list (Hashtable map) {
		m_ebb_list = new List<EditBuildingBasic> ();
		m_ebb_list = EditModel.GetPickedUpList ();
		AddParam (map, "building_list", m_ebb_list);
		// "re_pos" defaults to true; the list item handler passes false when it refreshes the
		// list.
		if (map.ContainsKey ("re_pos")) {
			AddParam (map, "re_pos", map["re_pos"]);
		} else {
			AddParam (map, "re_pos", true);
		}
		RenderView (map);
		yield break;
	}

	private IEnumerator action__d_building_list_item (Hashtable map) {
		Transform trans = (Transform)map ["button"];
		// The button name starts with the index that EditView.SetBuildingItemValue prefixed, and
		// that index is the first parsed element. A failed parse leaves the index at 0.
		List<string> str_list = Util.GetParamList (trans.name);
		int idx = 0;
		int.TryParse (str_list [0], out idx);
		// Takes the last position stored for that entry, so grouped identical buildings are placed
		// one at a time.
		int pos_id = m_ebb_list [idx].m_pos_list [m_ebb_list [idx].m_pos_list.Count - 1];
		EditBuildingBasic ebb = m_ebb_list [idx];
		SpaceInfo info = CityModel.GetOnePrepareBuildingSpace (ebb.m_building_basic.m_id);
		// -1 means there is no valid spot near the camera for the building's size; in that case
		// nothing is removed from the picked-up list.
		int new_coord_id = CityModel.GetValidPosByCameraPos (info.m_size, 0, 0);
		if (new_coord_id == -1) {
			yield break;
		}
		// The position leaves the picked-up list, the list refreshes without re-positioning, erase
		// mode is toggled off if it was on, and FreeMap places the building.
		EditModel.RemovePickUpPos (pos_id);
		Hashtable param = new Hashtable ();
		param.Add ("re_pos", false);
		MsgManager.Broadcast (MsgHelper.Action ("Edit", "action_update_building_list"), param);
		if (m_is_erase_model) {
			MsgManager.Broadcast (MsgHelper.Action ("Edit", "action_erase_model_btn"), new Hashtable ());
		}
		Hashtable hash = new Hashtable ();
		hash.Add ("pos_id", pos_id);
		MsgManager.Broadcast (MsgHelper.Action ("FreeMap", "action_settle_down_building"), hash);
		yield break;
	}

	private IEnumerator action_building_click_handle (Hashtable map) {
		// Clicks pick up a building only in erase mode; outside it, this handler does nothing.
		if (m_is_erase_model) {
			int pos_id = (int)map ["pos_id"];
			EditModel.AddPickUpPos (pos_id);
			MsgManager.Broadcast (MsgHelper.Action ("Edit", "action_update_building_list"), new Hashtable ());
		}
		yield break;
	}
}
