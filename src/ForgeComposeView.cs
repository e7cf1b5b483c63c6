/*
 * Runs the forge compose window, where the player picks an owned material, sees the target it
 * would combine into, and is told whether combining is possible. The public view_* handlers each
 * take a Hashtable with the current selection, the target, the matter type, the owned list and the
 * filter types; they store these in fields and redraw. view_init must run first, because it
 * registers the tab and button groups and binds the three scrolling lists to the SetSoulMatItem,
 * SetPartsMatItem and SetCrystalMatItem cell fillers. All three fillers read m_own_mat_list, so
 * each tab handler assigns that list before it gives a panel its new count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Selection state is kept in fields rather than read back from widgets, so every redraw works from
/// m_cur_selected_matter, m_cur_target_matter and m_own_mat_list.
/// </summary>
public class ForgeComposeView : WindowBaseView
{
	// For GameObjects in runtime
	private UIPlayTween m_play_tween = null;

	// Property
	private int m_cur_matter_type = (int)MATTER_TYPE.MATERIAL;

	/// <summary>
	/// Last soul slot filter and parts buff filter received; each is overwritten from hash_param
	/// before its switch reads it, so these starting values are never read.
	/// </summary>
	private int m_soul_pos_type = (int)SOUL_POS_TYPE.ALL_OPTIONAL;
	private int m_parts_buff_type = (int)PARTS_BUFF_TYPE.ALL_OPTIONAL;

	// UI
	private TabGroup m_forge_compose_tab_group = new TabGroup();
	/// <summary>
	/// Five header buttons, one per matter type; the Set*MatTabBtn methods highlight one of them by
	/// name.
	/// </summary>
	private ButtonGroup m_mats_btn_group = new ButtonGroup();
	/// <summary>
	/// Only three panels are registered here (soul, parts, crystal); the special crystal and
	/// material tabs reuse the crystal panel and the crystal list.
	/// </summary>
	private TabGroup m_mats_tab_group = new TabGroup();
	private ButtonGroup m_soul_type_btn_group = new ButtonGroup();
	/// <summary>
	/// Each list is given a filler through SetDynamic that receives a cell transform and an index
	/// into m_own_mat_list.
	/// </summary>
	private InstantianObjList m_soul_mat_list_panel_inst = new InstantianObjList();
	private ButtonGroup m_parts_type_btn_group = new ButtonGroup();
	private InstantianObjList m_parts_mat_list_panel_inst = new InstantianObjList();
	private InstantianObjList m_crystal_mat_list_panel_inst = new InstantianObjList();
	/// <summary>
	/// Five status panels, one per matter type, switched by name together with the header buttons.
	/// </summary>
	private TabGroup m_get_mat_tab_group = new TabGroup();

	/// <summary>
	/// An m_id of -1 means nothing is chosen; every drawing method checks it before it trusts the
	/// level or count.
	/// </summary>
	private Matter m_cur_selected_matter = new Matter();
	private Matter m_cur_target_matter = new Matter();

	/// <summary>
	/// Shared source for all three list fillers; it is replaced by every handler that changes tab,
	/// filter or selection.
	/// </summary>
	private List<Matter> m_own_mat_list = new List<Matter>();

	public ForgeComposeView()
		: base()
	{
	}
	
	/// <summary>
	/// Names handed to m_ui_container.Prepare in view_init, before any lookup by these keys.
	/// </summary>
	private static string[] needAddWidgetObj = new string[] {
		"forge_compose_page",
		"mats_tab_group",
		"mats_btn_group",
		"soul_mat_tab_status",
		"parts_mat_tab_status",
		"crystal_mat_tab_status",
		"soul_type_btn_group",
		"parts_type_btn_group",
		"base_info_root"
	};

	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);

		// Prepare runs before the nested lookups below so that they can find their widgets.
		m_ui_container.Prepare(needAddWidgetObj);

		// The tween on this window's own transform is pointed at its GameObject, so opening and
		// closing animate the whole window.
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;
		
		m_forge_compose_tab_group.AddTab(m_ui_container["forge_compose_page"].transform);
		m_mats_btn_group.AddButtonInGroup(m_ui_container["mats_btn_group"]["soul_mat_tab_btn"].transform);
		m_mats_btn_group.AddButtonInGroup(m_ui_container["mats_btn_group"]["parts_mat_tab_btn"].transform);
		m_mats_btn_group.AddButtonInGroup(m_ui_container["mats_btn_group"]["crystal_mat_tab_btn"].transform);
		m_mats_btn_group.AddButtonInGroup(m_ui_container["mats_btn_group"]["special_crystal_mat_tab_btn"].transform);
		m_mats_btn_group.AddButtonInGroup(m_ui_container["mats_btn_group"]["material_mat_tab_btn"].transform);
		// Only three status panels are added, although the header group above holds five buttons.
		m_mats_tab_group.AddTab(m_ui_container["mats_tab_group"]["soul_mat_tab_status"].transform);
		m_mats_tab_group.AddTab(m_ui_container["mats_tab_group"]["parts_mat_tab_status"].transform);
		m_mats_tab_group.AddTab(m_ui_container["mats_tab_group"]["crystal_mat_tab_status"].transform);
		
		// Six soul filter buttons, matched to SOUL_POS_TYPE values by SetSoulTypeBtnGroup.
		m_soul_type_btn_group.InitGroup();
		m_soul_type_btn_group.AddButtonInGroup(m_ui_container["all_soul_tab_btn"].transform);
		m_soul_type_btn_group.AddButtonInGroup(m_ui_container["head_soul_tab_btn"].transform);
		m_soul_type_btn_group.AddButtonInGroup(m_ui_container["chest_soul_tab_btn"].transform);
		m_soul_type_btn_group.AddButtonInGroup(m_ui_container["leg_soul_tab_btn"].transform);
		m_soul_type_btn_group.AddButtonInGroup(m_ui_container["weapon_soul_tab_btn"].transform);
		m_soul_type_btn_group.AddButtonInGroup(m_ui_container["widget_soul_tab_btn"].transform);

		// Seven parts filter buttons, matched to PARTS_BUFF_TYPE values by SetPartsTypeBtnGroup.
		m_parts_type_btn_group.InitGroup();
		m_parts_type_btn_group.AddButtonInGroup(m_ui_container["all_part_tab_btn"].transform);
		m_parts_type_btn_group.AddButtonInGroup(m_ui_container["attack_part_tab_btn"].transform);
		m_parts_type_btn_group.AddButtonInGroup(m_ui_container["life_part_tab_btn"].transform);
		m_parts_type_btn_group.AddButtonInGroup(m_ui_container["defend_part_tab_btn"].transform);
		m_parts_type_btn_group.AddButtonInGroup(m_ui_container["strategy_troop_part_tab_btn"].transform);
		m_parts_type_btn_group.AddButtonInGroup(m_ui_container["hero_part_tab_btn"].transform);
		m_parts_type_btn_group.AddButtonInGroup(m_ui_container["economy_part_tab_btn"].transform);

		// All three lists get the same numeric layout arguments (0, 151 + 5, 4) and vertical
		// scrolling, so they lay out cells alike; only the panel, the root and the filler differ.
		m_soul_mat_list_panel_inst.Init(m_ui_container["soul_mat_list_panel"].transform, m_ui_container["soul_mat_list_root"].transform, null, 0f, 151f + 5f, 4, InstantianObjList.ScrollDirection.Vertical, false);					
		// The filler reads m_own_mat_list, so that list has to be assigned before this panel is
		// given a count.
		m_soul_mat_list_panel_inst.SetDynamic(SetSoulMatItem);

		m_parts_mat_list_panel_inst.Init(m_ui_container["parts_mat_list_panel"].transform, m_ui_container["parts_mat_list_root"].transform, null, 0f, 151f + 5f, 4, InstantianObjList.ScrollDirection.Vertical, false);
		m_parts_mat_list_panel_inst.SetDynamic(SetPartsMatItem);

		m_crystal_mat_list_panel_inst.Init(m_ui_container["crystal_mat_list_panel"].transform, m_ui_container["crystal_mat_list_root"].transform, null, 0f, 151f + 5f, 4, InstantianObjList.ScrollDirection.Vertical, false);
		m_crystal_mat_list_panel_inst.SetDynamic(SetCrystalMatItem);

		// One status panel per matter type; the Set*MatTabBtn methods pick one of them by name.
		m_get_mat_tab_group.AddTab(m_ui_container["forge_compose_page"]["soul_status"].transform);
		m_get_mat_tab_group.AddTab(m_ui_container["forge_compose_page"]["parts_status"].transform);
		m_get_mat_tab_group.AddTab(m_ui_container["forge_compose_page"]["crystal_status"].transform);
		m_get_mat_tab_group.AddTab(m_ui_container["forge_compose_page"]["material_status"].transform);
		m_get_mat_tab_group.AddTab(m_ui_container["forge_compose_page"]["special_crystal_status"].transform);
	}

	/// <summary>
	/// Makes the window clickable and visible, plays the open tween forward, then asks for the
	/// compose page data.
	/// </summary>
	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);

		// page_state is set to 0 here, so the broadcast below is sent only when
		// FORGE_COMPOSE_PAGE.PAGE_MAIN equals 0.
		int page_state = 0;
		switch (page_state)
		{
			case (int)FORGE_COMPOSE_PAGE.PAGE_MAIN:
				// hash_param is forwarded unchanged with the ForgeCompose action.
				MsgManager.Broadcast(MsgHelper.Action("ForgeCompose", "action_forge_compose_page"), hash_param);
				break;
		}

		yield break;
	}
	
	/// <summary>
	/// Closing turns off clicks on the window, then either plays the tween backward or, when there
	/// is no tween, hides the window at once.
	/// </summary>
	public override IEnumerator view_close(Hashtable hash_param)
	{
		// SetClickable returns a BoxCollider, and that collider is enabled again when one comes
		// back.
		BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
		if( max_box_collider != null )
		{
			max_box_collider.enabled = true;
		}

		// Without a tween there is no reverse animation, so the else branch deactivates the window
		// directly.
		if( m_play_tween != null )
		{
			m_play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		
		yield break;
	}

	public void view_forge_compose_page(Hashtable hash_param)
	{
		SetForgeComposePage(hash_param);
	}

	/// <summary>
	/// Full page setup: cancels any pending update repeat, shows the page with its title and icon,
	/// stores the selection, then redraws the info panel, the footer and the matching tab.
	/// hash_param must carry cur_selected_matter, cur_target_matter and cur_matter_type, plus the
	/// keys that the chosen tab reads.
	/// </summary>
	private void SetForgeComposePage(Hashtable hash_param)
	{
		// Stops any repeating UpdateForgeComposePage before the page is rebuilt.
		CancelInvoke("UpdateForgeComposePage");

		m_forge_compose_tab_group.SetTab("forge_compose_page");

		//获取掉落
		m_ui_container["forge_compose_page"]["window_top_root"]["title_desc"].text = DocmData.GetLabel(49195);
		m_ui_container["forge_compose_page"]["forge_compose_title_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, 5);

		// Both Matter values are stored before the drawing calls below, because those calls read
		// the fields and not hash_param.
		m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		m_cur_target_matter = (Matter)hash_param["cur_target_matter"];

		SetComposeMatInfoRoot(m_ui_container["base_info_root"]["compose_mat_info_root"].transform);

		SetCanComposeStatus();

		// Runs last; the tab handler it reaches reads its own keys (own_mat_list and a filter
		// type) from the same hash_param.
		SetMatsBtnGroup(hash_param);
	}

	/// <summary>
	/// Ends its own repeat once the page is hidden; while the page is active it does nothing more.
	/// </summary>
	private void UpdateForgeComposePage()
	{
		if (!m_ui_container["forge_compose_page"].active)
		{
			CancelInvoke("UpdateForgeComposePage");
			return;
		}
	}

	/// <summary>
	/// Same redraw as SetForgeComposePage, but it does not switch the page tab, set the title or
	/// cancel the update repeat.
	/// </summary>
	public void view_refresh(Hashtable hash_param)
	{
		m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		m_cur_target_matter = (Matter)hash_param["cur_target_matter"];

		SetComposeMatInfoRoot(m_ui_container["base_info_root"]["compose_mat_info_root"].transform);

		SetCanComposeStatus();

		SetMatsBtnGroup(hash_param);

	}

	public void view_forging_details_back_btn(Hashtable hash_param)
	{
	}

	/// <summary>
	/// Draws four source slots and the target slot, then the status labels and the two description
	/// lines. Slot i is filled when the selected count is above i. With m_num = 2, slots 0 and 1
	/// show the icon and slots 2 and 3 show the lack state. With no selection (m_id -1), all four
	/// slots show the empty state.
	/// </summary>
	private void SetComposeMatInfoRoot(Transform compose_mat_info_root)
	{
		Transform select_mats_info_root = m_ui_container[compose_mat_info_root]["select_mats_info_root"].transform;

		for (int i = 0; i < 4; ++i)
		{
			// Each slot is looked up by Util.AddParam(i) followed by mats_info.
			Transform mats_info = m_ui_container[select_mats_info_root][Util.AddParam(i) + "mats_info"].transform;

			if (m_cur_selected_matter.m_id == -1)
			{
				m_ui_container[mats_info]["selected_status"].active = false;
				m_ui_container[mats_info]["unselect_status"].active = true;
				m_ui_container[mats_info]["lack_status"].active = false;

			}
			else
			{
				// A count of 4 or more fills all four slots.
				if (m_cur_selected_matter.m_num > i)
				{
					m_ui_container[mats_info]["selected_status"].active = true;
					m_ui_container[mats_info]["unselect_status"].active = false;
					m_ui_container[mats_info]["lack_status"].active = false;
					m_ui_container[mats_info]["selected_status"]["icon"].icon = m_cur_selected_matter.m_icon_name;
					m_ui_container[mats_info]["selected_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, m_cur_selected_matter.m_level);

					// Crystal and special crystal slots hide the quality frame and the background.
					if (m_cur_selected_matter.m_matter_type == (int)MATTER_TYPE.CRYSTAL ||
						m_cur_selected_matter.m_matter_type == (int)MATTER_TYPE.SPECIAL_CRYSTAL)
					{
						m_ui_container[mats_info]["selected_status"]["quality_icon"].active = false;
						m_ui_container[mats_info]["selected_status"]["bg"].active = false;
					}
				}
				else
				{
					m_ui_container[mats_info]["selected_status"].active = false;
					m_ui_container[mats_info]["unselect_status"].active = false;
					m_ui_container[mats_info]["lack_status"].active = true;
				}
			}
		}


		// The target slot has only selected and unselected states; it has no lack state.
		if (m_cur_target_matter.m_id == -1)
		{
			m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"].active = false;
			m_ui_container[compose_mat_info_root]["target_mat_info_root"]["unselect_status"].active = true;
		}
		else
		{
			m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"].active = true;
			m_ui_container[compose_mat_info_root]["target_mat_info_root"]["unselect_status"].active = false;
			m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"]["icon"].icon = m_cur_target_matter.m_icon_name;
			m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, m_cur_target_matter.m_level);
			if (m_cur_target_matter.m_matter_type == (int)MATTER_TYPE.CRYSTAL ||
				m_cur_target_matter.m_matter_type == (int)MATTER_TYPE.SPECIAL_CRYSTAL)
			{
				m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"]["quality_icon"].active = false;
				m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"]["bg"].active = false;
			}
		}

		// The lack label starts shown and the max level label starts hidden; the checks below
		// override these defaults.
		m_ui_container[compose_mat_info_root]["lack_mat_lb"].active = true;
		m_ui_container[compose_mat_info_root]["max_level_mat_lb"].active = false;

		if (m_cur_selected_matter.m_id != -1)
		{
			// Four of the selected material are enough to hide the lack label.
			if (m_cur_selected_matter.m_num >= 4)
			{
				m_ui_container[compose_mat_info_root]["lack_mat_lb"].active = false;
			}
		}

		if (m_cur_selected_matter.m_id != -1)
		{
			// This check runs after the count check and wins over it. For example, level 6 with a
			// count of 1 hides the lack label and shows the max level label.
			if (m_cur_selected_matter.m_level >= 6)
			{
				m_ui_container[compose_mat_info_root]["lack_mat_lb"].active = false;
				m_ui_container[compose_mat_info_root]["max_level_mat_lb"].active = true;
			}
		}

		// Both matters must be chosen for the descriptions; label 43 receives the level and the
		// name joined by &. Otherwise both lines show their prompt labels.
		if (m_cur_selected_matter.m_id != -1 && m_cur_target_matter.m_id != -1)
		{
			m_ui_container[compose_mat_info_root]["compose_info"]["source_mat_desc"].text = DocmData.GetEscLabel(43, m_cur_selected_matter.m_level.ToString() + "&" + m_cur_selected_matter.m_name);
			m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].text = DocmData.GetEscLabel(43, m_cur_target_matter.m_level.ToString() + "&" + m_cur_target_matter.m_name);
		}
		else
		{
			m_ui_container[compose_mat_info_root]["compose_info"]["source_mat_desc"].text = DocmData.GetLabel(49241); //请选择原材料
			m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].text = DocmData.GetLabel(49242); //请选择目标材料
		}
	}

	// 帮助按钮
	public void view_help_info_btn(Hashtable hash_param)
	{
	}

	/// <summary>
	/// Picks the tab from cur_matter_type; a value that matches none of the five cases leaves the
	/// tabs as they were.
	/// </summary>
	private void SetMatsBtnGroup(Hashtable hash_param)
	{
		// Unboxing a missing key as int throws, so callers must always supply cur_matter_type.
		m_cur_matter_type = (int)hash_param["cur_matter_type"];
		switch(m_cur_matter_type)
		{
			case (int)MATTER_TYPE.CRYSTAL:
				SetCrystalMatTabBtn(hash_param);
				break;

			case (int)MATTER_TYPE.MATERIAL:
				SetMaterialMatTabBtn(hash_param);
				break;

			case (int)MATTER_TYPE.SOUL_JEWEL:
				SetSoulMatTabBtn(hash_param);
				break;

			case (int)MATTER_TYPE.PARTS:
				SetPartsMatTabBtn(hash_param);
				break;

			case (int)MATTER_TYPE.SPECIAL_CRYSTAL:
				SetSpecialCrystalMatTabBtn(hash_param);
				break;
		}
	}

	/// <summary>
	/// Stores the owned list and the soul filter, highlights the button for that filter, toggles
	/// the empty notice, then resizes the soul list to the new count.
	/// </summary>
	private void SetSoulTypeBtnGroup(Hashtable hash_param)
	{
		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
		m_soul_pos_type = (int)hash_param["soul_pos_type"];

		// A value outside these six cases highlights no button, but the empty notice and the list
		// are still updated below.
		switch((SOUL_POS_TYPE)m_soul_pos_type)
		{
			case SOUL_POS_TYPE.ALL_OPTIONAL:
				m_soul_type_btn_group.ClickOnObject(m_ui_container["all_soul_tab_btn"].transform);
				break;

			case SOUL_POS_TYPE.HEAD:
				m_soul_type_btn_group.ClickOnObject(m_ui_container["head_soul_tab_btn"].transform);
				break;

			case SOUL_POS_TYPE.CHEST:
				m_soul_type_btn_group.ClickOnObject(m_ui_container["chest_soul_tab_btn"].transform);
				break;

			case SOUL_POS_TYPE.LEG:
				m_soul_type_btn_group.ClickOnObject(m_ui_container["leg_soul_tab_btn"].transform);
				break;

			case SOUL_POS_TYPE.WEAPON:
				m_soul_type_btn_group.ClickOnObject(m_ui_container["weapon_soul_tab_btn"].transform);
				break;

			case SOUL_POS_TYPE.WIDGET:
				m_soul_type_btn_group.ClickOnObject(m_ui_container["widget_soul_tab_btn"].transform);
				break;
		}

		if (m_own_mat_list.Count > 0)
		{
			m_ui_container["soul_mat_tab_status"]["no_material_status"].active = false;
		}
		else
		{
			m_ui_container["soul_mat_tab_status"]["no_material_status"].active = true;
		}

		// re_pos defaults to true when the key is absent, and it is passed to SetLayerMaxIdx with
		// the new count.
		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
		m_soul_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
	}

	/// <summary>
	/// Parts counterpart of SetSoulTypeBtnGroup, with eight buff filter cases and the parts list.
	/// </summary>
	private void SetPartsTypeBtnGroup(Hashtable hash_param)
	{
		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
		m_parts_buff_type = (int)hash_param["parts_buff_type"];

		switch ((PARTS_BUFF_TYPE)m_parts_buff_type)
		{
			case PARTS_BUFF_TYPE.ALL_OPTIONAL:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["all_part_tab_btn"].transform);
				break;

			case PARTS_BUFF_TYPE.ATTACK:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["attack_part_tab_btn"].transform);
				break;

			case PARTS_BUFF_TYPE.LIFE:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["life_part_tab_btn"].transform);
				break;

			case PARTS_BUFF_TYPE.DEFEND:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["defend_part_tab_btn"].transform);
				break;

			case PARTS_BUFF_TYPE.STRATEGY_TROOP:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["strategy_troop_part_tab_btn"].transform);
				break;

			case PARTS_BUFF_TYPE.HERO:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["hero_part_tab_btn"].transform);
				break;

			case PARTS_BUFF_TYPE.ECONOMY:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["economy_part_tab_btn"].transform);
				break;

			case PARTS_BUFF_TYPE.OTHER:
				m_parts_type_btn_group.ClickOnObject(m_ui_container["other_part_tab_btn"].transform);
				break;
		}

		if (m_own_mat_list.Count > 0)
		{
			m_ui_container["parts_mat_tab_status"]["no_material_status"].active = false;
		}
		else
		{
			m_ui_container["parts_mat_tab_status"]["no_material_status"].active = true;
		}

		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
		m_parts_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
	}
	
	// 灵魂玉标签按钮
	public void view_soul_mat_tab_btn(Hashtable hash_param)
	{
		SetSoulMatTabBtn(hash_param);
	}

	/// <summary>
	/// Shows the soul panel and the soul filter row, hides the parts filter row, then hands off to
	/// SetSoulTypeBtnGroup, which needs own_mat_list and soul_pos_type in hash_param.
	/// </summary>
	private void SetSoulMatTabBtn(Hashtable hash_param)
	{
		m_mats_btn_group.ClickOnObject("soul_mat_tab_btn");
		m_mats_tab_group.SetTab("soul_mat_tab_status");
		m_get_mat_tab_group.SetTab("soul_status");

		m_ui_container["forge_compose_page"]["soul_type_btn_group"].active = true;
		m_ui_container["forge_compose_page"]["parts_type_btn_group"].active = false;
		// Also stored here because this method can be reached straight from view_soul_mat_tab_btn,
		// not only through SetMatsBtnGroup.
		m_cur_matter_type = (int)hash_param["cur_matter_type"];
		SetSoulTypeBtnGroup(hash_param);
	}

	// 配件标签按钮
	public void view_parts_mat_tab_btn(Hashtable hash_param)
	{
		SetPartsMatTabBtn(hash_param);
	}

	/// <summary>
	/// Mirror of SetSoulMatTabBtn for parts; hash_param must also carry parts_buff_type.
	/// </summary>
	private void SetPartsMatTabBtn(Hashtable hash_param)
	{
		m_mats_btn_group.ClickOnObject("parts_mat_tab_btn");
		m_mats_tab_group.SetTab("parts_mat_tab_status");
		m_get_mat_tab_group.SetTab("parts_status");

		m_ui_container["forge_compose_page"]["soul_type_btn_group"].active = false;
		m_ui_container["forge_compose_page"]["parts_type_btn_group"].active = true;
		m_cur_matter_type = (int)hash_param["cur_matter_type"];
		SetPartsTypeBtnGroup(hash_param);
	}

	// 熔结兵符标签按钮
	public void view_crystal_mat_tab_btn(Hashtable hash_param)
	{
		SetCrystalMatTabBtn(hash_param);
	}

	/// <summary>
	/// The crystal tab has no filter row, so both filter rows are hidden and the list is sized
	/// straight from own_mat_list.
	/// </summary>
	private void SetCrystalMatTabBtn(Hashtable hash_param)
	{
		m_mats_btn_group.ClickOnObject("crystal_mat_tab_btn");
		m_mats_tab_group.SetTab("crystal_mat_tab_status");
		m_get_mat_tab_group.SetTab("crystal_status");

		m_ui_container["forge_compose_page"]["soul_type_btn_group"].active = false;
		m_ui_container["forge_compose_page"]["parts_type_btn_group"].active = false;
		m_cur_matter_type = (int)hash_param["cur_matter_type"];

		// The list is assigned before SetLayerMaxIdx so that SetCrystalMatItem reads the new
		// entries.
		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
		m_crystal_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
		if (m_own_mat_list.Count > 0)
		{
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].active = false;
		}
		else
		{
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].active = true;
			// The three tabs that share this panel each write their own empty message (49270,
			// 49271, 49272) into the one notice widget.
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].text = DocmData.GetLabel(49270);
		}
	}
	
	// 至宝标签按钮
	public void view_special_crystal_mat_tab_btn(Hashtable hash_param)
	{
		SetSpecialCrystalMatTabBtn(hash_param);
	}

	/// <summary>
	/// Special crystal shares the crystal panel and list, but it selects its own header button and
	/// status panel.
	/// </summary>
	private void SetSpecialCrystalMatTabBtn(Hashtable hash_param)
	{
		m_mats_btn_group.ClickOnObject("special_crystal_mat_tab_btn");
		m_mats_tab_group.SetTab("crystal_mat_tab_status");
		m_get_mat_tab_group.SetTab("special_crystal_status");

		m_ui_container["forge_compose_page"]["soul_type_btn_group"].active = false;
		m_ui_container["forge_compose_page"]["parts_type_btn_group"].active = false;
		m_cur_matter_type = (int)hash_param["cur_matter_type"];

		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
		m_crystal_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
		if (m_own_mat_list.Count > 0)
		{
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].active = false;
		}
		else
		{
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].active = true;
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].text = DocmData.GetLabel(49271);
		}
	}

	// 材料标签按钮
	public void view_material_mat_tab_btn(Hashtable hash_param)
	{
		SetMaterialMatTabBtn(hash_param);
	}

	/// <summary>
	/// The material tab also uses the crystal panel and list; only the header button, the status
	/// panel and the empty message differ.
	/// </summary>
	private void SetMaterialMatTabBtn(Hashtable hash_param)
	{
		m_mats_btn_group.ClickOnObject("material_mat_tab_btn");
		m_mats_tab_group.SetTab("crystal_mat_tab_status");
		m_get_mat_tab_group.SetTab("material_status");

		m_ui_container["forge_compose_page"]["soul_type_btn_group"].active = false;
		m_ui_container["forge_compose_page"]["parts_type_btn_group"].active = false;
		m_cur_matter_type = (int)hash_param["cur_matter_type"];

		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
		m_crystal_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
		if (m_own_mat_list.Count > 0)
		{
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].active = false;
		}
		else
		{
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].active = true;
			m_ui_container["crystal_mat_tab_status"]["no_material_status"].text = DocmData.GetLabel(49272);
		}
	}

	// 全部标签按钮
	public void view_all_soul_tab_btn(Hashtable hash_param)
	{
		// All six soul filter handlers make this same call; the filter applied comes from
		// soul_pos_type in hash_param, not from which button fired.
		SetSoulTypeBtnGroup(hash_param);
	}

	// 头部
	public void view_head_soul_tab_btn(Hashtable hash_param)
	{
		SetSoulTypeBtnGroup(hash_param);
	}

	// 胸部
	public void view_chest_soul_tab_btn(Hashtable hash_param)
	{
		SetSoulTypeBtnGroup(hash_param);
	}

	// 腿部
	public void view_leg_soul_tab_btn(Hashtable hash_param)
	{
		SetSoulTypeBtnGroup(hash_param);
	}

	// 武器
	public void view_weapon_soul_tab_btn(Hashtable hash_param)
	{
		SetSoulTypeBtnGroup(hash_param);
	}
	
	// 饰品
	public void view_widget_soul_tab_btn(Hashtable hash_param)
	{
		SetSoulTypeBtnGroup(hash_param);
	}

	// 灵魂玉item
	public void view__d__d_soul_mat_item(Hashtable hash_param)
	{
		// Clicking a soul cell resends the whole state: the new selection, the target and the
		// owned list.
		m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		m_cur_target_matter = (Matter)hash_param["cur_target_matter"];
		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];

		// The selection fields are set before SetLayerMaxIdx, so SetSoulMatItem compares each cell
		// with the new choice.
		SetComposeMatInfoRoot(m_ui_container["base_info_root"]["compose_mat_info_root"].transform);
		SetCanComposeStatus();

		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true; //重新定位仅在点击第一次获取的时候为true,其余时间一律不定位
		m_soul_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
	}

	/// <summary>
	/// Fills one soul cell from m_own_mat_list[index]; index must be a valid position in that list.
	/// </summary>
	private void SetSoulMatItem(Transform trans, int index)
	{
		Matter matter = m_own_mat_list[index];
		// The cell is renamed from the matter type and id, with suffix soul_mat_item, each time it
		// is filled, so a reused cell carries its current entry's values.
		m_ui_container[trans].transform.name = Util.AddParam(matter.m_matter_type) + Util.AddParam(matter.m_id) + "soul_mat_item";
		m_ui_container[trans]["icon"].icon = matter.m_icon_name;
		m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
		m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(14, matter.m_level.ToString());
		m_ui_container[trans]["name_desc"].text = matter.m_name;
		// Soul counts use LongValueToString with 1, while the parts and crystal cells use comma
		// formatting.
		m_ui_container[trans]["num_desc"].text = Util.LongValueToString(matter.m_num, 1);		
		
		bool is_selected = false;
		
		// A cell counts as selected only when both the type and the id match
		// m_cur_selected_matter.
		if (m_cur_selected_matter.m_id != -1 &&
			m_cur_selected_matter.m_matter_type == matter.m_matter_type &&
			m_cur_selected_matter.m_id == matter.m_id)
		{
			is_selected = true;
		}
		m_ui_container[trans]["tab_selected_bg"].active = is_selected;
		m_ui_container[trans]["tab_unselect_bg"].active = !is_selected;

		// A cell can be combined when at least 4 are owned and its level is below 6. Both status
		// objects are set, so a reused cell always shows the right one.
		bool can_compose = (matter.m_num >= 4) && (matter.m_level < 6);
		m_ui_container[trans]["can_compose_status"].active = can_compose;
		m_ui_container[trans]["cannot_compose_status"].active = !can_compose;
	}

	// 全部buff配件
	public void view_all_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 攻击配件
	public void view_attack_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 生命配件
	public void view_life_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 防御配件
	public void view_defend_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 战术兵力配件
	public void view_strategy_troop_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 英雄配件
	public void view_hero_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 经济配件
	public void view_economy_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 其他配件
	public void view_other_part_tab_btn(Hashtable hash_param)
	{
		SetPartsTypeBtnGroup(hash_param);
	}

	// 配件item
	public void view__d__d_parts_mat_item(Hashtable hash_param)
	{
		// Same flow as the soul cell handler, but the count is applied to the parts list.
		m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		m_cur_target_matter = (Matter)hash_param["cur_target_matter"];
		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];

		SetComposeMatInfoRoot(m_ui_container["base_info_root"]["compose_mat_info_root"].transform);
		SetCanComposeStatus();

		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;   //重新定位仅在点击第一次获取的时候为true,其余时间一律不定位
		m_parts_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
	}

	/// <summary>
	/// Parts counterpart of SetSoulMatItem; only the name suffix and the count format differ.
	/// </summary>
	private void SetPartsMatItem(Transform trans, int index)
	{
		Matter matter = m_own_mat_list[index];
		m_ui_container[trans].transform.name = Util.AddParam(matter.m_matter_type) + Util.AddParam(matter.m_id) + "parts_mat_item";
		m_ui_container[trans]["icon"].icon = matter.m_icon_name;
		m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
		m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(14, matter.m_level.ToString());
		m_ui_container[trans]["name_desc"].text = matter.m_name;
		m_ui_container[trans]["num_desc"].text = Util.LongValueToCommaString(matter.m_num);

		bool is_selected = false;
		if (m_cur_selected_matter.m_id != -1 &&
			m_cur_selected_matter.m_matter_type == matter.m_matter_type &&
			m_cur_selected_matter.m_id == matter.m_id)
		{
			is_selected = true;
		}
		m_ui_container[trans]["tab_selected_bg"].active = is_selected;
		m_ui_container[trans]["tab_unselect_bg"].active = !is_selected;

		bool can_compose = (matter.m_num >= 4) && (matter.m_level < 6);
		m_ui_container[trans]["can_compose_status"].active = can_compose;
		m_ui_container[trans]["cannot_compose_status"].active = !can_compose;
	}

	// 熔结兵符item
	public void view__d__d_crystal_mat_item(Hashtable hash_param)
	{
		// Same flow as the soul cell handler, but the count is applied to the crystal list.
		m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		m_cur_target_matter = (Matter)hash_param["cur_target_matter"];
		m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];

		SetComposeMatInfoRoot(m_ui_container["base_info_root"]["compose_mat_info_root"].transform);
		SetCanComposeStatus();

		bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
		m_crystal_mat_list_panel_inst.SetLayerMaxIdx(m_own_mat_list.Count, re_pos, false);
	}

	/// <summary>
	/// Crystal cell filler, shared by the crystal, special crystal and material tabs.
	/// </summary>
	private void SetCrystalMatItem(Transform trans, int index)
	{
		Matter matter = m_own_mat_list[index];
		m_ui_container[trans].transform.name = Util.AddParam(matter.m_matter_type) + Util.AddParam(matter.m_id) + "crystal_mat_item";
		m_ui_container[trans]["icon"].icon = matter.m_icon_name;
		m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
		m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(14, matter.m_level.ToString());
		m_ui_container[trans]["name_desc"].text = matter.m_name;
		m_ui_container[trans]["num_desc"].text = Util.LongValueToCommaString(matter.m_num);
		
		bool is_selected = false;
		if (m_cur_selected_matter.m_id != -1 &&
			m_cur_selected_matter.m_matter_type == matter.m_matter_type &&
			m_cur_selected_matter.m_id == matter.m_id)
		{
			is_selected = true;
		}
		m_ui_container[trans]["tab_selected_bg"].active = is_selected;
		m_ui_container[trans]["tab_unselect_bg"].active = !is_selected;

		// Crystal and special crystal cells hide the quality frame; material cells don't enter
		// this branch.
		if (matter.m_matter_type == (int)MATTER_TYPE.CRYSTAL ||
			matter.m_matter_type == (int)MATTER_TYPE.SPECIAL_CRYSTAL)
		{
			m_ui_container[trans]["quality_icon"].active = false;
		}
		bool can_compose = (matter.m_num >= 4) && (matter.m_level < 6);
		m_ui_container[trans]["can_compose_status"].active = can_compose;
		m_ui_container[trans]["cannot_compose_status"].active = !can_compose;
	}

	/// <summary>
	/// Sets the footer buttons. A single combine needs a selection with at least 4 owned and a
	/// level under 6; combining all also needs 8 or more. For example, a count of 9 at level 3
	/// enables both, a count of 5 enables only the single combine, and level 6 enables neither.
	/// </summary>
	private void SetCanComposeStatus()
	{
		bool can_compose_status = ((m_cur_selected_matter.m_id != -1) &&
									(m_cur_selected_matter.m_num >= 4) &&
									(m_cur_selected_matter.m_level < 6)) ? true : false;
		m_ui_container["forge_compose_page"]["footer"]["can_compose_status"].active = can_compose_status;
		m_ui_container["forge_compose_page"]["footer"]["cannot_compose_status"].active = !can_compose_status;

		// && binds tighter than ?:, so the condition reads can_compose_status && m_num >= 8.
		bool can_compose_all_status = can_compose_status && (m_cur_selected_matter.m_num >= 8) ? true : false;
		m_ui_container["forge_compose_page"]["footer"]["can_compose_all_status"].active = can_compose_all_status;
		m_ui_container["forge_compose_page"]["footer"]["cannot_compose_all_status"].active = !can_compose_all_status;


	}
}
