/*
 * Shows the edit mode window. It has two page tabs (free edit and single edit), a horizontally
 * scrolling list of picked-up buildings, and a save button. view_open shows the root and
 * broadcasts the page action that matches "status", then requests the building list. The view_
 * methods match EditCtl's action names and read the keys that those actions add. The save button
 * is clickable only while no building is moving and the picked-up list is empty. Each list item's
 * name carries its index so that a click can be traced back to its entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EditView : WindowBaseView {
	private int m_edit_status = 0;
	private TabGroup m_page_tabs = new TabGroup ();
	private InstantianObjList m_building_obj_list = new InstantianObjList ();
	private List<EditBuildingBasic> m_building_basic_list = new List<EditBuildingBasic> ();
	/// <summary>
	/// Holds the last "can_save" from a building move, and is reset to true on open.
	/// </summary>
	private bool m_scene_can_save = true;
	/// <summary>
	/// List item transforms; a non-empty list keeps the save button disabled.
	/// </summary>
	private List<Transform> m_trans_list = new List<Transform> ();

	public override void view_init (Hashtable map) {
		m_ui_container.Prepare (new string[] {
			"erase_model_btn",
			"pick_up_all_btn",
			"save_btn",
			"close_btn",
			"free_edit_info_root",
			"single_edit_info_root",
			"building_list_panel",
			"building_list_root",
			"window_top_root",
			"free_edit_page",
			"single_edit_page",
		});

		m_page_tabs.AddTab(m_ui_container["free_edit_page"].transform);
		m_page_tabs.AddTab(m_ui_container["single_edit_page"].transform);

		m_building_obj_list.Init(m_ui_container["building_list_panel"].transform, m_ui_container["building_list_root"].transform, null, 0f, 50f, 80, InstantianObjList.ScrollDirection.Horizontal, false);
	}

	public override IEnumerator view_open (Hashtable map) {
		m_ui_container[m_trans].active = true;
		// Status 0 selects the free page and 1 the single page; any other value broadcasts
		// neither.
		int status = (int)map["status"];
		switch (status) {
		case 0:
			MsgManager.Broadcast(MsgHelper.Action("Edit", "action_free_edit_page"), new Hashtable ());
			break;
		case 1:
			MsgManager.Broadcast(MsgHelper.Action("Edit", "action_single_edit_page"), new Hashtable ());
			break;
		default:
			break;
		}

		m_scene_can_save = true;
		// Requested after the page choice, so the picked-up list is filled on every open.
		MsgManager.Broadcast(MsgHelper.Action("Edit", "action_update_building_list"), new Hashtable ());

		yield break;
	}

	public override IEnumerator view_close (Hashtable map) {
		m_ui_container[m_trans].active = false;
		yield break;
	}

	private void view_erase_model_btn (Hashtable map) {
		// The top highlight follows the erase flag, and the building info panel is hidden on every
		// toggle.
		m_ui_container["window_top_root"]["select_bg"].active = (bool)map["is_erase_model"];
		m_ui_container["free_edit_page"]["edit_info_root"].active = false;
	}

	private void view_building_click_handle (Hashtable map) {
	}

	private void view_moving_building (Hashtable map) {
		m_scene_can_save = (bool)map["can_save"];
		// For example, with can_save true but two picked-up buildings, the button stays disabled
		// until both are placed.
		if (m_scene_can_save && m_trans_list.Count == 0) {
			m_ui_container["save_btn"].clickable = true;
			m_ui_container["save_btn"]["can_save_status"].SetTab();
		} else {
			m_ui_container["save_btn"].clickable = false;
			m_ui_container["save_btn"]["not_save_status"].SetTab();
		}
		bool moving = (bool)map["moving"];
		if (moving) {
			m_ui_container["free_edit_page"]["edit_info_root"].active = true;
			BuildingBasic bb = (BuildingBasic)map["building_basic"];
			BuildingAttribute ba = (BuildingAttribute)map["building_attribute"];
			// Buildings without a level show only their name; the rest also get the level label.
			if (ba.m_without_level) {
				m_ui_container["free_edit_page"]["edit_info_root"]["building_name_desc"].text = bb.m_name;
			} else {
				m_ui_container["free_edit_page"]["edit_info_root"]["building_name_desc"].text = bb.m_name + "  " + DocmData.GetEscLabel(6, bb.m_level.ToString());
			}
		} else {
			m_ui_container["free_edit_page"]["edit_info_root"].active = false;
		}
	}

	private void SetBuildingItemValue (Transform trans, int idx) {
		EditBuildingBasic ebb = m_building_basic_list[idx];
		BuildingBasic bb = ebb.m_building_basic;
		// The index is written at the front of the name so that
		// EditCtl.action__d_building_list_item can parse it as the first element.
		trans.name = Util.AddParam((object)idx) + trans.name;
		m_ui_container[trans]["item_icon"].icon = bb.m_icon_name;
		m_ui_container[trans]["item_name"].text = bb.m_name;
		int count = ebb.m_pos_list.Count;
		// The count label appears only for grouped positions; for example, three positions show
		// label 48 with "3", and a single one hides it.
		if (count > 1) {
			m_ui_container[trans]["item_lv_num"].active = true;
			m_ui_container[trans]["item_lv_num"].text = DocmData.GetEscLabel(48, count.ToString());
		} else {
			m_ui_container[trans]["item_lv_num"].active = false;
		}
	}

	private void view_update_building_list (Hashtable map) {
		m_building_basic_list = (List<EditBuildingBasic>)map["building_list"];
		bool bre_pos = (bool)map["re_pos"];
		// Fills m_trans_list by ref, sized to the entry count, and passes the "re_pos" flag
		// through.
		m_building_obj_list.GopInstantiate (m_building_basic_list.Count, ref m_trans_list, bre_pos, false);
		for (int i = 0; i < m_trans_list.Count; ++i) {
			SetBuildingItemValue (m_trans_list [i], i);
		}
		// The list background is shown only while at least one building is picked up.
		if (m_trans_list.Count > 0) {
			m_ui_container["building_list_bg"].active = true;
		} else {
			m_ui_container["building_list_bg"].active = false;
		}
	}

	private void view_free_edit_page (Hashtable map) {
		m_edit_status = 0;
		m_page_tabs.SetTab (m_ui_container["free_edit_page"].transform);
		m_ui_container["free_edit_page"]["edit_info_root"].active = false;
		m_ui_container["window_top_root"]["select_bg"].active = false;
		// The free page always starts with save enabled and the info panel and erase highlight
		// off.
		m_ui_container["save_btn"].clickable = true;
		m_ui_container["save_btn"]["can_save_status"].SetTab();
	}

	private void view_single_edit_page (Hashtable map) {
		m_edit_status = 1;
		m_page_tabs.SetTab (m_ui_container["single_edit_page"].transform);
		// The "pos_id" value comes from EditCtl.action_single_edit_page and is re-sent as a
		// building click, so in erase mode that building is picked up.
		int pos_id = (int)map["pos_id"];
		Hashtable param = new Hashtable ();
		param.Add ("pos_id", pos_id);
		MsgManager.Broadcast(MsgHelper.Action("Edit", "action_building_click_handle"), param);
	}
}
