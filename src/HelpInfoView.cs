/*
 * Draws the help window's pages from a LevelHelpInfo sent by the controller. Each view_open_*_page
 * method selects its page tab, fills titles and text, and creates one row per LevelBonus through
 * ObjInstantian. Rows are stacked under each other with UiUtil.SetWidgetUpDown, then the page's
 * scroll view is refreshed. The build page chains up to three sections below its top description:
 * the extra list, the affix list and the main list. SetHelpInfoItemValue fills one row, picking a
 * highlight or alternating backdrop by comparing the number in the row title with the current
 * level, and sizes the row's backgrounds and collider to its text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class HelpInfoView : WindowBaseView
{
	private UIPlayTween play_tween = null; // 打开/关闭窗口动画

	/// <summary>
	/// Switches between the build, word, crystal and equipment pages.
	/// </summary>
	private TabGroupGameobject m_page_tab_group;
	private ButtonGroupGameobject m_quality_type_btn_group;//装备品质
	/// <summary>
	/// Reassigned for each row in SetHelpInfoItemValue, so it holds the background group of the
	/// last row filled.
	/// </summary>
	private TabGroupGameobject m_bg_tab_group;//item背景状态

	private int help_list_item_height = 114;
	private ObjInstantian m_build_help_list = new ObjInstantian();
	private ObjInstantian m_build_help_ex_list = new ObjInstantian();
	private ObjInstantian m_build_help_level_list = new ObjInstantian();
	private ObjInstantian m_word_help_list = new ObjInstantian();

	private ObjInstantian m_equipment_help_list = new ObjInstantian();

	private CameraView m_build_help_scroll_view = new CameraView();
	private CameraView m_word_help_scroll_view = new CameraView();
	private CameraView m_equipment_help_scroll_view = new CameraView();

	public override void view_init(Hashtable map)
	{
		//窗口组件
		m_ui_container.Prepare(new string[] 
        {
            "build_help_page", "word_help_page", "crystal_info_page", "equipment_info_page",
			"build_help_page_title", "build_help_top_desc_lb", "build_help_list_title_root", "build_help_list_title_lb", "build_help_list_attr_lb", "build_help_list_panel", "build_help_list_root",
			"word_help_page_title", "word_help_split_bg", "word_help_list_panel", "word_help_list_root",
			"equipment_info_page_title", "equipment_info_top_desc_lb", "equipment_info_list_title_lb", "equipment_info_list_panel", "equipment_info_list_root",
			"quality_type_btn_group", "grey_tab_btn", "white_tab_btn", "green_tab_btn", "blue_tab_btn", "violet_tab_btn", "yellow_tab_btn"
        });

		m_page_tab_group = m_trans.GetComponent<TabGroupGameobject>();
		m_build_help_list.Init(m_ui_container["build_help_list_root"].transform, 130f, 598f);
		m_build_help_ex_list.Init(m_ui_container["ex_build_help_list_root"].transform, 130f, 598f);
		m_build_help_level_list.Init(m_ui_container["affx_build_help_item_list_root"].transform, 130f, 598f);
		m_word_help_list.Init(m_ui_container["word_help_list_root"].transform, 114f, 598f);
		m_equipment_help_list.Init(m_ui_container["equipment_info_list_root"].transform, 130f, 598f);

		m_quality_type_btn_group = m_ui_container["quality_type_btn_group"].transform.GetComponent<ButtonGroupGameobject>();
		m_build_help_scroll_view.Init(m_ui_container["build_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_word_help_scroll_view.Init(m_ui_container["word_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_equipment_help_scroll_view.Init(m_ui_container["equipment_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

		play_tween = m_trans.GetComponent<UIPlayTween>();
	}

	public override IEnumerator view_open(Hashtable map)
	{
		Util.SetActive(m_trans, true);

		#region 界面动画
		if (play_tween != null)
		{
			play_tween.Play(true);
		}
		#endregion
		yield break;
	}

	public override IEnumerator view_close(Hashtable map)
	{
		#region 界面动画
		if (play_tween != null)
		{
			play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		#endregion
		yield break;
	}
	#region 建筑、水晶、符文
	
	private void view_open_build_help_page(Hashtable map)
	{
		m_page_tab_group.SetTab(m_ui_container["build_help_page"].transform);
		LevelHelpInfo help_info = (LevelHelpInfo)map["help_info"];

		UILabel build_help_list_attr_lb = m_ui_container["build_help_item"]["build_help_list_attr_lb"].transform.GetComponent<UILabel>();
		UILabel ex_build_help_list_attr_lb = m_ui_container["ex_build_help_item"]["build_help_list_attr_lb"].transform.GetComponent<UILabel>();
		// BUILD centres the main attribute header and any other type left-aligns it; the extra
		// list's header follows m_ex_display_type the same way.
		if (help_info.m_display_type == (int)HELP_INTO_DISPLAY_TYPE.BUILD)
		{
			build_help_list_attr_lb.alignment = NGUIText.Alignment.Center;
		}
		else
		{
			build_help_list_attr_lb.alignment = NGUIText.Alignment.Left;
		}
		if (help_info.m_ex_display_type == (int)HELP_INTO_DISPLAY_TYPE.BUILD)
		{
			ex_build_help_list_attr_lb.alignment = NGUIText.Alignment.Center;
		}
		else
		{
			ex_build_help_list_attr_lb.alignment = NGUIText.Alignment.Left;
		}
		m_ui_container["build_help_page_title"].text = help_info.m_head_title;
		m_ui_container["build_help_top_desc_lb"].text = help_info.m_content;

		// next_trans is the widget the next shown section is placed below, and each shown section
		// becomes the new anchor; with an extra list but no affix list the order is top
		// description, ex_build_help_item, then build_help_item.
		Transform next_trans = m_ui_container["build_help_top_desc_lb"].transform;

		bool open = FuncOpenModel.HasFuncOpen((int)FUNCTYPE.PAST);
		if (help_info.m_has_ex_list)
		{
			SetHelpItem(m_build_help_ex_list, help_info, true);
			m_ui_container["ex_build_help_item"]["build_help_list_title_lb"].text = DocmData.GetLabel(15058);
			m_ui_container["ex_build_help_item"]["build_help_list_attr_lb"].text = help_info.m_ex_single_buff_name;
			UiUtil.SetWidgetUpDown(m_ui_container["ex_build_help_item"]["build_help_list_attr_lb"].transform, m_ui_container["ex_build_help_item"]["ex_build_help_list_root"].transform, 5);
			UiUtil.SetWidgetUpDown(next_trans, m_ui_container["ex_build_help_item"].transform, 5, true);
			next_trans = m_ui_container["ex_build_help_item"].transform;
		}
		else
		{
			// A hidden section never becomes the anchor, so the next section sits right under the
			// last one shown.
			m_ui_container["ex_build_help_item"].active = false;
		}

		if (help_info.m_has_affix_list)
		{
			SetAffixHelpItem(m_build_help_level_list, help_info);
			UiUtil.SetWidgetUpDown(next_trans, m_ui_container["affx_build_help_item_list_root"].transform, 0, true);
			next_trans = m_ui_container["affx_build_help_item_list_root"].transform;
		}
		else
		{
			m_ui_container["affx_build_help_item_list_root"].active = false;
		}
		m_ui_container["build_help_item"]["build_help_list_title_lb"].text = help_info.m_tile_title;
		m_ui_container["build_help_item"]["build_help_list_attr_lb"].text = help_info.m_single_buff_name;
		// The main list is always filled and placed last, under whichever section was shown last.
		SetHelpItem(m_build_help_list, help_info);
		UiUtil.SetWidgetUpDown(m_ui_container["build_help_item"]["build_help_list_attr_lb"].transform, m_ui_container["build_help_item"]["build_help_list_root"].transform, 5);
		UiUtil.SetWidgetUpDown(next_trans, m_ui_container["build_help_item"].transform, 10, true);
		m_build_help_scroll_view.UpdateView(true, false, true);

	}
	#endregion

	#region 帮助
	//帮助
	private void view_open_word_help_page(Hashtable map)
	{
		m_page_tab_group.SetTab(m_ui_container["word_help_page"].transform);

		LevelHelpInfo help_info = (LevelHelpInfo)map["help_info"];

		m_ui_container["word_help_page_title"].text = help_info.m_head_title;

		// SetHelpItem uses the title/content row layout here when m_display_type is TEXT; the rows
		// go below the split background.
		SetHelpItem(m_word_help_list, help_info);
		UiUtil.SetWidgetUpDown(m_ui_container["word_help_split_bg"].transform, m_ui_container["word_help_list_root"].transform, 5);
		m_word_help_scroll_view.UpdateView(true, false, true);
	}
	#endregion
	#region 水晶、符文
	//水晶、符文
	private void view_open_crystal_info_page(Hashtable map)
	{
		m_page_tab_group.SetTab(m_ui_container["crystal_info_page"].transform);
	}
	#endregion
	#region 装备属性
	//装备属性
	private void view_open_equipment_info_page(Hashtable map)
	{
		m_page_tab_group.SetTab(m_ui_container["equipment_info_page"].transform);

		LevelHelpInfo help_info = (LevelHelpInfo)map["help_info"];
		int selected_quality = (int)map["quipment_quality"];
		// When a tab has fetched a quality other than the one opened with, m_cur_level becomes -1;
		// row numbers are never negative, so no row is selected and every row takes the
		// above-level stripe pattern.
		if (help_info.m_cur_quality != selected_quality)		//如果选中品质不是当前品质
		{
			help_info.m_cur_level = -1;
		}
		m_ui_container["equipment_info_page_title"].text = help_info.m_head_title;
		m_ui_container["equipment_info_top_desc_lb"].text = help_info.m_content;
		m_ui_container["equipment_info_list_title_lb"].text = help_info.m_tile_title;
		m_ui_container["equipment_info_list_attr_lb"].text = help_info.m_single_buff_name;

		// Selects the quality button listed for m_cur_quality; an unlisted quality only logs and
		// clicks no button.
		switch (help_info.m_cur_quality)
		{
			case (int)HELP_QUIPMENT_QUALITY.GREY:
				m_quality_type_btn_group.ClickOnObject(m_ui_container["grey_tab_btn"].transform);
				break;
			case (int)HELP_QUIPMENT_QUALITY.WHITE:
				m_quality_type_btn_group.ClickOnObject(m_ui_container["white_tab_btn"].transform);
				break;
			case (int)HELP_QUIPMENT_QUALITY.BLUE:
				m_quality_type_btn_group.ClickOnObject(m_ui_container["green_tab_btn"].transform);
				break;
			case (int)HELP_QUIPMENT_QUALITY.PURPLE:
				m_quality_type_btn_group.ClickOnObject(m_ui_container["blue_tab_btn"].transform);
				break;
			case (int)HELP_QUIPMENT_QUALITY.GOLD:
				m_quality_type_btn_group.ClickOnObject(m_ui_container["violet_tab_btn"].transform);
				break;
			case (int)HELP_QUIPMENT_QUALITY.ORANGE:
				m_quality_type_btn_group.ClickOnObject(m_ui_container["yellow_tab_btn"].transform);
				break;
			default:
				Debug.Log("Equipment quality enum error!");
				break;
		}

		// Rows are built after the labels are set so the list can be placed below
		// equipment_info_list_attr_lb.
		SetHelpItem(m_equipment_help_list, help_info);
		UiUtil.SetWidgetUpDown(m_ui_container["equipment_info_list_attr_lb"].transform, m_ui_container["equipment_info_list_root"].transform, 5);
		m_equipment_help_scroll_view.UpdateView(true, false, true);
	}
	#endregion

	//更新普通装备帮助项
	private void SetHelpItem(ObjInstantian help_list_obj, LevelHelpInfo help_info, bool is_ex = false)
	{
		// is_ex picks the extra list and m_ex_display_type instead of the main ones; the new List
		// is replaced in either branch.
		List<LevelBonus> level_bonus_list = new List<LevelBonus>();
		if (!is_ex)
		{
			level_bonus_list = help_info.m_level_list;
		}
		else
		{
			level_bonus_list = help_info.m_ex_level_list;
		}
		// An empty list still runs with zero rows and hides build_help_list_title_root.
		if (level_bonus_list.Count <= 0)
		{
			m_ui_container["build_help_list_title_root"].active = false;
		}
		int cur_level;
		//如果有重数且当前是加成条目
		if (help_info.m_has_affix_list && is_ex)
		{
			// When an affix list exists, the extra list gets int.MinValue as its level: every row
			// number is above it, so no row is selected and rows use the above-level stripe
			// pattern.
			cur_level = int.MinValue;
		}
		else
		{
			cur_level = help_info.m_cur_level;
		}

		List<Transform> cur_tran_list = new List<Transform>();
		// Instantiate fills cur_tran_list with one transform per bonus, and the loop indexes both
		// lists in step.
		help_list_obj.Instantiate(level_bonus_list.Count, ref cur_tran_list);

		LevelBonus cur_bonus = new LevelBonus();
		Transform cur_tran = null;
		//界面显示相同类型的卡片
		for (int i = 0, count = level_bonus_list.Count; i < count; i++)
		{
			cur_bonus = level_bonus_list[i];
			cur_tran = cur_tran_list[i];

			// TEXT rows use the title/content overload with no level highlight; other types use
			// the level overload with the display type of the list being built.
			if ((!is_ex && help_info.m_display_type == (int)HELP_INTO_DISPLAY_TYPE.TEXT) || (is_ex && help_info.m_ex_display_type == (int)HELP_INTO_DISPLAY_TYPE.TEXT))
			{
				SetHelpInfoItemValue(ref cur_tran, cur_bonus);
			}
			else
			{
				SetHelpInfoItemValue(ref cur_tran, cur_bonus, i, cur_level, is_ex ? help_info.m_ex_display_type : help_info.m_display_type);
			}

			if (i > 0)
			{
				// Each row after the first is placed below the one before it.
				UiUtil.SetWidgetUpDown(cur_tran_list[i - 1], cur_tran_list[i]);
			}
		}
	}
	
	//更新具有副本重数的装备帮助项
	private void SetAffixHelpItem(ObjInstantian help_list_obj, LevelHelpInfo help_info)
	{
		List<AffixLevelBonus> affix_level_bonus_list = new List<AffixLevelBonus>();
		// Each entry is an outer row with its own title and a nested list of LevelBonus rows.
		affix_level_bonus_list = help_info.m_affix_level_list;
		if (affix_level_bonus_list.Count <= 0)
		{
			m_ui_container["affx_build_help_item_list_root"].active = false;
		}
		// int.MinValue means no nested row is ever the selected one.
		int cur_level = int.MinValue;

		List<Transform> cur_tran_list = new List<Transform>();
		help_list_obj.Instantiate(affix_level_bonus_list.Count, ref cur_tran_list);

		AffixLevelBonus cur_bonus = new AffixLevelBonus();
		Transform cur_tran = null;

		List<LevelBonus> level_bonus_list = new List<LevelBonus>();

		for (int i = 0; i < affix_level_bonus_list.Count; i++)
		{
			cur_bonus = affix_level_bonus_list[i];
			cur_tran = cur_tran_list[i];

			level_bonus_list = cur_bonus.m_bonus;
			cur_tran.name = Util.AddParam(i) + "affix_build_help_item";

			m_ui_container[cur_tran]["build_help_list_title_lb"].text = cur_bonus.m_title;
			m_ui_container[cur_tran]["build_help_list_attr_lb"].text = help_info.m_affix_single_buff_name;
			UILabel build_help_list_attr_lb = m_ui_container[cur_tran]["build_help_list_attr_lb"].transform.GetComponent<UILabel>();
			build_help_list_attr_lb.alignment = NGUIText.Alignment.Left;
			List<Transform> item_tran_list = new List<Transform>();
			// A fresh ObjInstantian per outer row builds the nested rows under that row's own
			// root.
			ObjInstantian affix_help_list = new ObjInstantian();
			affix_help_list.Init(m_ui_container[cur_tran]["affix_build_help_list_root"].transform, 130f, 598f);
			affix_help_list.Instantiate(level_bonus_list.Count, ref item_tran_list);

			LevelBonus item_bonus = new LevelBonus();
			Transform item_tran = null;

			for (int j = 0; j < level_bonus_list.Count; j++)
			{
				item_bonus = level_bonus_list[j];
				item_tran = item_tran_list[j];

				SetHelpInfoItemValue(ref item_tran, item_bonus, j, cur_level, help_info.m_affix_display_type);

				if (j > 0)
				{
					UiUtil.SetWidgetUpDown(item_tran_list[j - 1], item_tran_list[j]);
				}
			}

			// The nested list goes below the row's level label, then the outer row goes below the
			// previous outer row.
			UiUtil.SetWidgetUpDown(m_ui_container[cur_tran]["build_help_list_level_lb"].transform, m_ui_container[cur_tran]["affix_build_help_list_root"].transform, 5);

			if (i > 0)
			{
				UiUtil.SetWidgetUpDown(cur_tran_list[i - 1], cur_tran_list[i]);
			}
		}
	}


	//设置item
	private void SetHelpInfoItemValue(ref Transform cur_tran, LevelBonus cur_item, int cur_index, int cur_level, int type)
	{
		List<string> content_str_list = cur_item.m_content_list;
		m_ui_container[cur_tran]["item_level_lb"].text = cur_item.m_title;
		string item_str_content = string.Empty;
		// Each line is added after a newline and the first character is then dropped: A and B give
		// newline-A-newline-B, then A-newline-B; an empty list stays empty.
		foreach (string str in content_str_list)
		{
			item_str_content = item_str_content + "\n" + str;
		}
		if (!string.IsNullOrEmpty(item_str_content))
		{
			item_str_content = item_str_content.Substring(1);		//去除多余的换行
		}
		m_ui_container[cur_tran]["item_attr_lb"].text = item_str_content;
		UILabel item_attr_lb = m_ui_container[cur_tran]["item_attr_lb"].transform.GetComponent<UILabel>();
		if (type == (int)HELP_INTO_DISPLAY_TYPE.BUILD)
		{
			item_attr_lb.alignment = NGUIText.Alignment.Center;
		}
		else
		{
			item_attr_lb.alignment = NGUIText.Alignment.Left;
		}
		m_bg_tab_group = m_ui_container[cur_tran]["item_select_bg_status_root"].transform.GetComponent<TabGroupGameobject>();
		// Takes the first run of digits in the title, so "Lv 12" gives 12; Groups[0] exists even
		// on a failed match, with an empty value, so a title without digits fails TryParse and
		// falls back to cur_index + 1.
		Regex match_reg = new Regex(@"\d+");
		Match match_int = match_reg.Match(cur_item.m_title);
		string item_title = cur_item.m_title;
		if (match_int.Groups.Count > 0)
		{
			item_title = match_int.Groups[0].Value;
		}
		int title_num = 0;
		if (!int.TryParse(item_title, out title_num))
		{
			title_num = cur_index + 1;
		}
		// Equal to cur_level selects the row; below it, odd indices get the backdrop; above it,
		// even indices do. With cur_level 3 and rows 1 to 5 at indices 0 to 4: row 1 plain, row 2
		// backdrop, row 3 selected, row 4 plain, row 5 backdrop.
		if (title_num == cur_level)
		{
			m_bg_tab_group.SetTab(m_ui_container[cur_tran]["item_selected_tab"].transform);
		}
		else if (title_num < cur_level)
		{
			if (cur_index % 2 != 0)
			{
				m_bg_tab_group.SetTab(m_ui_container[cur_tran]["item_have_backdrop"].transform);
			}
			else
			{
				m_bg_tab_group.SetTab(m_ui_container[cur_tran]["item_no_backdrop"].transform);
			}
		}
		else if (title_num > cur_level)
		{
			if (cur_index % 2 == 0)
			{
				m_bg_tab_group.SetTab(m_ui_container[cur_tran]["item_have_backdrop"].transform);
			}
			else
			{
				m_bg_tab_group.SetTab(m_ui_container[cur_tran]["item_no_backdrop"].transform);
			}
		}
		Transform item_attr_lb_transform = m_ui_container[cur_tran]["item_attr_lb"].transform;
		Transform main_bg_transform = m_ui_container[cur_tran]["item_bg_other_mask3"].transform;
		Transform select_bg_transform = m_ui_container[cur_tran]["item_selected_tab"]["selected_bg_1"].transform;
		Transform have_bg_transform = m_ui_container[cur_tran]["item_have_backdrop"]["have_backdrop_1"].transform;
		Transform no_bg_transform = m_ui_container[cur_tran]["item_no_backdrop"]["no_backdrop"].transform;
		Transform sp_bg_transform = m_ui_container[cur_tran]["item_sp"].transform;
		// Every background of the row is sized from the attribute label, so all of them match the
		// text height whichever background tab is shown.
		UiUtil.SetBackgroundHeight(item_attr_lb_transform, main_bg_transform, 20, 5);
		UiUtil.SetBackgroundHeight(item_attr_lb_transform, select_bg_transform, 20, 5);
		UiUtil.SetBackgroundHeight(item_attr_lb_transform, have_bg_transform, 20, 5);
		UiUtil.SetBackgroundHeight(item_attr_lb_transform, no_bg_transform, 20, 5);
		UiUtil.SetBackgroundHeight(item_attr_lb_transform, sp_bg_transform, 20, 5);

		// The collider keeps its width but takes the height and centre of the row's widget bounds;
		// new Vector3(x, y) sets z to 0.
		UnityEngine.BoxCollider max_box = cur_tran.GetComponent<UnityEngine.BoxCollider>();
		UnityEngine.Bounds max_bounds = NGUIMath.CalculateRelativeWidgetBounds(cur_tran);
		max_box.size = new Vector3(max_box.size.x, max_bounds.size.y);
		max_box.center = max_bounds.center;
	}
	
	//普通帮助、装备属性文字帮助
	private void SetHelpInfoItemValue(ref Transform cur_tran, LevelBonus cur_item)
	{
		// Same line joining as the level overload, but into item_title_lb and item_content_lb,
		// with no alignment, stripe or highlight handling.
		List<string> content_str_list = cur_item.m_content_list;
		m_ui_container[cur_tran]["item_title_lb"].text = cur_item.m_title;

		string item_str_content = string.Empty;
		foreach (string str in content_str_list)
		{
			item_str_content = item_str_content + "\n" + str;
		}
		if (!string.IsNullOrEmpty(item_str_content))
		{
			item_str_content = item_str_content.Substring(1);		//去除多余的换行
		}
		m_ui_container[cur_tran]["item_content_lb"].text = item_str_content;
		Transform item_content_lb_transform = m_ui_container[cur_tran]["item_content_root"].transform;
		Transform main_bg_transform = m_ui_container[cur_tran]["item_bg_other_mask3"].transform;
		// The background height follows item_content_root rather than the content label itself.
		UiUtil.SetBackgroundHeight(item_content_lb_transform, main_bg_transform, 20, 5);
		UnityEngine.BoxCollider max_box = cur_tran.GetComponent<UnityEngine.BoxCollider>();
		UnityEngine.Bounds max_bounds = NGUIMath.CalculateRelativeWidgetBounds(cur_tran);
		max_box.size = new Vector3(max_box.size.x, max_bounds.size.y);
		max_box.center = max_bounds.center;

	}
}
