/*
 * Shows the create-or-edit bookmark window and tracks the user's edits locally. view_open copies
 * the bookmark, province and create flag from the controller and snapshots the original name and
 * type. refresh then fills the title, location line, input, group buttons and confirm labels.
 * Group buttons and typing change only the local copy, then call SetBtnStatus. SetBtnStatus shows
 * confirm when creating or when name or type differs from the snapshot, and the alternate
 * no_confirm_btn otherwise. Confirm sends the local copy under "bookmark" to the controller's
 * action_confirm.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

public class BookmarkRenameView : WindowBaseView {

	// Animation
	private UIPlayTween	play_tween;

    /// <summary>
    /// Copied from the controller's "is_create". It picks the title and button labels, and it keeps
    /// confirm visible even with no edits.
    /// </summary>
    private bool                m_is_create = false;
	/// <summary>
	/// Name and type as they were at open; HasChange compares the live copy against them.
	/// </summary>
	private string m_original_name;
	private int m_original_type = 0;
	/// <summary>
	/// Local working copy. Edits here reach the controller only when view_confirm_btn sends it.
	/// </summary>
	private BookmarkBrief m_bookmark = default(BookmarkBrief);
	private string m_province = string.Empty;

	// 页签按钮组
	private ButtonGroup		m_type_btn_group = new ButtonGroup();

	public BookmarkRenameView() {

	}

	public override void view_init(Hashtable map) {
		m_ui_container.Prepare (
			"win_title_lb",
			"desc_lb",
			"input_bar",
			"input_lb",
			"sel_friend_group_btn",
			"sel_favourite_group_btn",
			"sel_enemy_group_btn",
			"confirm_btn"
		);

		// 页签按钮组
		m_type_btn_group.InitGroup (UiUtil.StaticColor.White, UiUtil.StaticColor.White);
		// Button order in the group matches the three group types set by the view_sel_* callbacks.
		m_type_btn_group.AddButtonInGroup (m_ui_container ["sel_friend_group_btn"].transform);
		m_type_btn_group.AddButtonInGroup (m_ui_container ["sel_favourite_group_btn"].transform);
		m_type_btn_group.AddButtonInGroup (m_ui_container ["sel_enemy_group_btn"].transform);

		// Each change in the input copies the text into the bookmark and re-evaluates which
		// confirm button is shown.
		this.m_ui_container ["input_bar"].inputChange = InputChangeCallBack;

		play_tween = this.m_trans.GetComponent<UIPlayTween>();
	}

	public override IEnumerator view_open (Hashtable map)  {
		Util.SetActive (this.m_trans, true);

		if (this.play_tween != null) {
            this.play_tween.Play (true);
        }
        this.m_bookmark = (BookmarkBrief)map["bookmark"];
		this.m_province = (string)map["province"];
		this.m_is_create = (bool)map["is_create"];
		// The snapshot is taken before refresh, so HasChange starts out false for an existing
		// bookmark.
		this.m_original_name = this.m_bookmark.m_name;
		this.m_original_type = this.m_bookmark.m_type;
		refresh ();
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
	 * action_btn_friend_group(返回结果)
	 **/
	public IEnumerator view_sel_friend_group_btn(Hashtable map) {
		// Only the local copy changes; the controller sees the new type when confirm sends the
		// bookmark.
		this.m_bookmark.m_type = BookmarkDefine.STATUS_TYPE_FRIEND;
		this.m_type_btn_group.ClickOnObject (this.m_ui_container ["sel_friend_group_btn"].transform);
		this.SetBtnStatus ();
		yield return null;
	}

	public IEnumerator view_sel_favourite_group_btn(Hashtable map) {
		this.m_bookmark.m_type = BookmarkDefine.STATUS_TYPE_FAVOURITE;
		this.m_type_btn_group.ClickOnObject (this.m_ui_container ["sel_favourite_group_btn"].transform);
		this.SetBtnStatus ();
		yield return null;
	}

	public IEnumerator view_sel_enemy_group_btn(Hashtable map) {
		this.m_bookmark.m_type = BookmarkDefine.STATUS_TYPE_ENEMY;
		this.m_type_btn_group.ClickOnObject (this.m_ui_container ["sel_enemy_group_btn"].transform);
		this.SetBtnStatus ();
		yield return null;
	}

	public IEnumerator view_confirm_btn(Hashtable map) {
		// The name is replaced with the label text the controller read in action_confirm_btn,
		// before the bookmark is sent.
		this.m_bookmark.m_name = (string)map["input_value"];

		Hashtable param = new Hashtable();
		param.Add("bookmark",this.m_bookmark);
        yield return MsgManager.Broadcast(MsgHelper.Action("BookmarkRename", "action_confirm"), param);
	}

	private void refresh() {
		this.m_ui_container ["sel_friend_group_btn"] ["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BOOKMARK_SELECTED, BookmarkDefine.STATUS_TYPE_FRIEND);
		this.m_ui_container ["sel_enemy_group_btn"] ["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BOOKMARK_SELECTED, BookmarkDefine.STATUS_TYPE_ENEMY);
		this.m_ui_container ["sel_favourite_group_btn"] ["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BOOKMARK_SELECTED, BookmarkDefine.STATUS_TYPE_FAVOURITE);
		if (this.m_is_create) {
			this.m_ui_container["win_title_lb"].text = DocmData.GetLabel(35011);
		} else {
			this.m_ui_container["win_title_lb"].text = DocmData.GetLabel(35015);
		}

		
		// Label 60020 gets sid, x and y joined by '&'; e.g. sid 12 at (300, 450) gives
		// "12&300&450".
		this.m_ui_container ["desc_lb"].text = DocmData.GetEscLabel(60020,m_bookmark.m_sid+"&"+this.m_bookmark.m_coord.m_x + "&"+this.m_bookmark.m_coord.m_y);
		this.m_ui_container ["input_bar"].input.value = this.m_bookmark.m_name;
		this.m_ui_container ["input_lb"].text = this.m_bookmark.m_name;

		// An unrecognised type highlights the favourite button but leaves m_bookmark.m_type
		// unchanged.
		switch (this.m_bookmark.m_type) {
		case BookmarkDefine.STATUS_TYPE_FRIEND:
			this.m_type_btn_group.ClickOnObject (this.m_ui_container ["sel_friend_group_btn"].transform);
			break;
		case BookmarkDefine.STATUS_TYPE_FAVOURITE:
			this.m_type_btn_group.ClickOnObject (this.m_ui_container ["sel_favourite_group_btn"].transform);
			break;
		case BookmarkDefine.STATUS_TYPE_ENEMY:
			this.m_type_btn_group.ClickOnObject (this.m_ui_container ["sel_enemy_group_btn"].transform);
			break;
		default:
			this.m_type_btn_group.ClickOnObject (this.m_ui_container ["sel_favourite_group_btn"].transform);
			break;
		}

		// Create mode and edit mode use different labels on both the active and the inactive
		// confirm button.
		if (m_is_create) {
			this.m_ui_container["confirm_btn"].text = DocmData.GetLabel(59);
			this.m_ui_container["no_confirm_btn"].text = DocmData.GetLabel(59);
		} else {
			this.m_ui_container["confirm_btn"].text = DocmData.GetLabel(35014);
			this.m_ui_container["no_confirm_btn"].text = DocmData.GetLabel(35014);
		}
		this.SetBtnStatus ();
	}
	
	private void InputChangeCallBack () {
		this.m_bookmark.m_name = this.m_ui_container ["input_bar"].input.value;
		this.SetBtnStatus ();
	}
	

	/// <summary>
	/// Example: a bookmark opened as "Home" in favourites returns true after typing "Home2". It
	/// returns false again once the text is back to "Home" with the same group.
	/// </summary>
	private bool HasChange() {
		if (this.m_bookmark.m_name == this.m_original_name && this.m_bookmark.m_type == this.m_original_type) {
			return false;
		}
		return true;
	}

	private void SetBtnStatus () {
		// Exactly one of the two buttons is active at a time.
		if (this.m_is_create || this.HasChange()) {
			this.m_ui_container["confirm_btn"].active = true;
			this.m_ui_container["no_confirm_btn"].active = false;
		} else {
			this.m_ui_container["confirm_btn"].active = false;
			this.m_ui_container["no_confirm_btn"].active = true;
		}
	}
}
