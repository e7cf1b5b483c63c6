/*
 * Draws the bookmark list window: type tabs, a scrolling list of entries and a footer that
 * switches between normal and edit modes. view_open reads status, reset, re_pos and the editing
 * flag, sets the footer, and broadcasts the Bookmark tab action matching status, with 0 or any
 * unknown value going to the all tab. Each tab callback highlights its tab, takes the bookmark
 * list and the two selection lists from the controller, and rebuilds the rows through
 * CreateBookmarkList. A selection is a pair (sid, pos) held at the same index of m_select_sid_list
 * and m_select_pos_list. The item callback re-marks one row without rebuilding the list.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

public class BookmarkView : WindowBaseView {

	// Animation
	private UIPlayTween	play_tween;

	/// <summary>
	/// Decides which sub-panel every row shows and which footer is active; set from the
	/// controller's "is_editing".
	/// </summary>
	private bool			m_is_editing = false;

	private TabGroup		m_footer_tab_group = new TabGroup();

	// 页签按钮组
	private ButtonGroup		m_type_btn_group = new ButtonGroup();

	/// <summary>
	/// Parallel to m_select_sid_list: index i of both lists together names one selected bookmark.
	/// </summary>
	private List<int>		m_select_pos_list = new List<int>();
	/// <summary>
	/// Entries currently drawn, in row order; replaced by each tab callback.
	/// </summary>
	private List<BookmarkBrief>		m_bookmark_list = new List<BookmarkBrief>();
	/// <summary>
	/// Row transforms filled by GopInstantiate; index i here draws m_bookmark_list[i].
	/// </summary>
	private List<Transform>		m_bookmark_tran_list = new List<Transform>();
	private List<int> 		m_select_sid_list = new List<int>();


	// 列表参数
	private int 		bookmark_list_item_height = 94; 					// 单行高度
	private string		m_bookmark_list_item_prefab = "bookmark_list_item"; // 预设		
	private InstantianObjList m_bookmark_item_list = new InstantianObjList();	// 类

	public BookmarkView() {

	}

	public override void view_init(Hashtable map) {

		m_ui_container.Prepare (
			//--------------------footer------------------------
			"footer_normal_status",
			"footer_edit_status",
			//-------------------------中间-----------------------
			"all_tab_btn",
			"friend_tab_btn",
			"favourite_tab_btn",
			"enemy_tab_btn",
			"bookmark_list_panel",
			"bookmark_list_root",
			//--------------------------------列表项目-------------------------------------------------
			"normal_status",
			"edit_status",
			"can_edit_status",
			"can_not_edit_status",
			"select_status",
			"unselect_status",
			"normal_item_icon",
			"normal_item_name",
			"normal_item_loc",
			"edit_item_icon",
			"edit_item_name",
			"edit_item_loc",
			"item_goto_btn"
		);

		// The row prefab is loaded once, from m_item_path plus the prefab name, and used as the
		// template for every list row.
		GameObject instantiate_item = (GameObject)ResourceManager.Load (m_item_path + m_bookmark_list_item_prefab);
		// The list scrolls vertically inside the panel, with rows parented under the root at the
		// item height above.
		m_bookmark_item_list.Init(m_ui_container["bookmark_list_panel"].transform,
			m_ui_container["bookmark_list_root"].transform,
			instantiate_item,
			bookmark_list_item_height,
			0,
			1,
			InstantianObjList.ScrollDirection.Vertical
		);

		// Tab buttons are grouped so highlighting one through ClickOnObject clears the others.
		m_type_btn_group.InitGroup ();
		m_type_btn_group.AddButtonInGroup (m_ui_container ["all_tab_btn"].transform);
		m_type_btn_group.AddButtonInGroup (m_ui_container ["friend_tab_btn"].transform);
		m_type_btn_group.AddButtonInGroup (m_ui_container ["favourite_tab_btn"].transform);
		m_type_btn_group.AddButtonInGroup (m_ui_container ["enemy_tab_btn"].transform);

		// Footer Tab
		m_footer_tab_group.AddTab (m_ui_container ["footer_normal_status"].transform);
		// The footer holds two tabs: normal mode and edit mode.
		m_footer_tab_group.AddTab (m_ui_container ["footer_edit_status"].transform);

		play_tween = this.m_trans.GetComponent<UIPlayTween>();

	}

	public override IEnumerator view_open (Hashtable map)  {
		Util.SetActive (this.m_trans, true);

		if (this.play_tween != null) {
            this.play_tween.Play (true);
        }

		// All four keys must be present; unboxing a missing entry throws.
		int status = (int) map["status"];
		bool reset = (bool) map["reset"];
		bool re_pos = (bool) map["re_pos"];
		this.m_is_editing = (bool) map["is_editing"];

		// The footer is set from the editing flag before the tab action runs, so the first rebuild
		// already uses the right mode.
		this.SetFooterStatus ();

		// Only reset and re_pos are forwarded. The tab's own action returns the list, which
		// arrives in the matching view_*_tab_btn callback.
		Hashtable param =new Hashtable();
		param.Add("reset",reset);
		param.Add ("re_pos", re_pos);
		// Case 0 means all types; group values outside the three known types also fall back to the
		// all tab.
		switch(status){
		// 全部
		case 0:
			MsgManager.Broadcast (MsgHelper.Action ("Bookmark", "action_all_tab_btn"), param);
			break;
		// 关注国
		case BookmarkDefine.STATUS_TYPE_FRIEND:
			MsgManager.Broadcast (MsgHelper.Action ("Bookmark", "action_friend_tab_btn"), param);
			break;
		// 收藏
		case BookmarkDefine.STATUS_TYPE_FAVOURITE:
			MsgManager.Broadcast (MsgHelper.Action ("Bookmark", "action_favourite_tab_btn"), param);
			break;
		// 仇人
		case BookmarkDefine.STATUS_TYPE_ENEMY:
			MsgManager.Broadcast (MsgHelper.Action ("Bookmark", "action_enemy_tab_btn"), param);
			break;
		default:
			MsgManager.Broadcast (MsgHelper.Action ("Bookmark", "action_all_tab_btn"), param);
			break;
		}

		yield return false;
	}

	public override IEnumerator view_close (Hashtable map) {
		if (this.play_tween != null) {
			this.play_tween.Play(false);
        } else {
			this.m_ui_container[this.m_trans].active = false;
        }

        yield return false;
	}

	/**
	 * 
	 * 来自Action的回调
	 * action_all_tab_btn(返回结果)
	 **/
	private void view_all_tab_btn(Hashtable map) {
		// The four tab callbacks differ only in which tab they highlight; the lists and re_pos are
		// taken the same way.
		this.m_type_btn_group.ClickOnObject (this.m_ui_container ["all_tab_btn"].transform);
		this.m_bookmark_list = (List<BookmarkBrief>)map ["bookmark_list"];
		this.m_select_pos_list = (List<int>)map ["select_pos_list"];
		this.m_select_sid_list = (List<int>)map ["select_sid_list"];
		bool re_pos = (bool)map ["re_pos"];
		this.CreateBookmarkList (re_pos);
	}

	/**
	 * 
	 * 来自Action的回调
	 * action_friend_tab_btn(返回结果)
	 **/
	private void view_friend_tab_btn(Hashtable map) {
		this.m_type_btn_group.ClickOnObject (this.m_ui_container ["friend_tab_btn"].transform);
		this.m_bookmark_list = (List<BookmarkBrief>)map ["bookmark_list"];
		this.m_select_pos_list = (List<int>)map ["select_pos_list"];
		this.m_select_sid_list = (List<int>)map ["select_sid_list"];
		bool re_pos = (bool)map ["re_pos"];
		this.CreateBookmarkList (re_pos);
	}

	private void view_favourite_tab_btn(Hashtable map) {
		this.m_type_btn_group.ClickOnObject (this.m_ui_container ["favourite_tab_btn"].transform);
		this.m_bookmark_list = (List<BookmarkBrief>)map ["bookmark_list"];
		this.m_select_pos_list = (List<int>)map ["select_pos_list"];
		this.m_select_sid_list = (List<int>)map ["select_sid_list"];
		bool re_pos = (bool)map ["re_pos"];
		this.CreateBookmarkList (re_pos);
	}

	private void view_enemy_tab_btn(Hashtable map) {
		this.m_type_btn_group.ClickOnObject (this.m_ui_container ["enemy_tab_btn"].transform);
		this.m_bookmark_list = (List<BookmarkBrief>)map ["bookmark_list"];
		this.m_select_pos_list = (List<int>)map ["select_pos_list"];
		this.m_select_sid_list = (List<int>)map ["select_sid_list"];
		bool re_pos = (bool)map ["re_pos"];
		this.CreateBookmarkList (re_pos);
	}

	/// <summary>
	/// Leaving edit mode keeps the current selection lists and only redraws the rows and the
	/// footer.
	/// </summary>
	private void view_footer_done_btn(Hashtable map){
		this.m_is_editing = (bool)map ["is_editing"];
		bool re_pos = (bool)map ["re_pos"];
		this.CreateBookmarkList (re_pos);
		this.SetFooterStatus ();
	}

	/// <summary>
	/// Entering edit mode takes fresh selection lists, so the markers drawn reflect the
	/// controller's state.
	/// </summary>
	private void view_footer_edit_btn(Hashtable map){
		this.m_is_editing = (bool)map ["is_editing"];
		this.m_select_pos_list = (List<int>)map ["select_pos_list"];
		this.m_select_sid_list = (List<int>)map ["select_sid_list"];
		bool re_pos = (bool)map ["re_pos"];
		this.CreateBookmarkList (re_pos);
		this.SetFooterStatus ();
	}

	private void CreateBookmarkList(bool re_pos = true) {
		Transform tran = null;
		BookmarkBrief brief = new BookmarkBrief ();

		// Row count is matched to the entries before the loop indexes m_bookmark_tran_list by the
		// same i. re_pos is passed through unchanged.
		m_bookmark_item_list.GopInstantiate(this.m_bookmark_list.Count, ref m_bookmark_tran_list, re_pos);
		for (int i = 0; i < m_bookmark_list.Count; ++i) {
			brief = m_bookmark_list[i];
			tran = m_bookmark_tran_list[i];
			// Each row's name is built from its sid and pos, so the row itself identifies which
			// bookmark it stands for.
			tran.name = Util.AddParam (brief.m_sid) + Util.AddParam (brief.m_pos) + "bookmark_item";
			// Edit mode shows the editable and selected markers; normal mode shows only icon, name
			// and location.
			if (this.m_is_editing) {
				this.m_ui_container [tran] ["normal_status"].active = false;
				this.m_ui_container [tran] ["edit_status"].active = true;

				// 是否显示可编辑状态
				if (brief.m_editable) {
					this.m_ui_container [tran] ["can_edit_status"].active = true;
					this.m_ui_container [tran] ["can_not_edit_status"].active = false;
				} else {
					this.m_ui_container [tran] ["can_edit_status"].active = false;
					this.m_ui_container [tran] ["can_not_edit_status"].active = true;
				}

				// 是否已选
				if (this.IsSelected (brief.m_sid, brief.m_pos)) {
					this.m_ui_container [tran] ["select_status"].active = true;
					this.m_ui_container [tran] ["unselect_status"].active = false;
				} else {
					this.m_ui_container [tran] ["select_status"].active = false;
					this.m_ui_container [tran] ["unselect_status"].active = true;
				}

				this.m_ui_container [tran] ["edit_item_icon"].icon = brief.m_icon_name;
				this.m_ui_container [tran] ["edit_item_name"].text = brief.m_name;

				string param = string.Empty;
				// The location text passes sid, x and y joined by '&' to label 10091; e.g. sid 3
				// at (120, 45) gives "3&120&45".
				param = brief.m_sid + "&" + brief.m_coord.m_x + '&' + brief.m_coord.m_y;
				this.m_ui_container [tran] ["edit_item_loc"].text = DocmData.GetEscLabel (10091, param);

			} else {
				this.m_ui_container [tran] ["normal_status"].active = true;
				this.m_ui_container [tran] ["edit_status"].active = false;

				this.m_ui_container [tran] ["normal_item_icon"].icon = brief.m_icon_name;
				this.m_ui_container [tran] ["normal_item_name"].text = brief.m_name;

				string param = string.Empty;
				param = brief.m_sid + "&" + brief.m_coord.m_x + '&' + brief.m_coord.m_y;
				this.m_ui_container [tran] ["normal_item_loc"].text = DocmData.GetEscLabel (10091, param);
			}
		}
	}

	private bool IsSelected(int sid, int pos) {
		// Stops at the shorter list. A match needs both sid and pos equal at the same index: with
		// sids [1,2] and positions [50,60], (2,60) is selected but (1,60) is not.
		for (int i = 0; i < m_select_sid_list.Count && i < m_select_pos_list.Count; i++) {
			if (m_select_sid_list[i] == sid && m_select_pos_list[i] == pos) {
				return true;
			}
		}
		return false;
	}

	private void SetFooterStatus(){
		if (this.m_is_editing) {
			this.m_ui_container ["footer_normal_status"].active = false;
			this.m_ui_container ["footer_edit_status"].active = true;
		} else {
			this.m_ui_container ["footer_normal_status"].active = true;
			this.m_ui_container ["footer_edit_status"].active = false;
		}
	}

	/**
	 * 
	 * 来自Action的回调
	 * action_bookmark_item(返回结果)
	 **/
	private void view__d__d_bookmark_item(Hashtable map) {
		Transform cur_transform = (Transform)map ["cur_transform"];
		int cur_select_pos = (int)map ["cur_select_pos"];
		int cur_select_sid = (int)map ["cur_select_sid"];
		this.m_select_pos_list = (List<int>)map ["select_pos_list"];
		this.m_select_sid_list = (List<int>)map ["select_sid_list"];
		bool is_select = false;
		// The first matching pair ends the search; with no match the row is shown unselected.
		for (int i = 0; i < m_select_sid_list.Count; i++) {
			if (m_select_sid_list[i] == cur_select_sid && m_select_pos_list[i] == cur_select_pos) {
				is_select = true;
				break;
			}
		}

		// 是否已选
		if (is_select) {
			this.m_ui_container [cur_transform] ["select_status"].active = true;
			this.m_ui_container [cur_transform] ["unselect_status"].active = false;
		} else {
			this.m_ui_container [cur_transform] ["select_status"].active = false;
			this.m_ui_container [cur_transform] ["unselect_status"].active = true;
		}
	}
}
