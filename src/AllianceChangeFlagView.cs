/*
 * Shows a window for choosing an alliance flag: a horizontal list of flag items plus one large
 * preview of the chosen flag. view_open fills the list from the passed map and marks the item
 * whose id matches the flag in use. A click on an item, or a swipe on the large preview, goes
 * through SetSelectedIcon, which moves the selected-tab highlight and picks the button state.
 * AllianceFlagIconDrag turns the drag movement collected during one press into a left or right
 * swipe callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AllianceChangeFlagView : WindowBaseView {


    private UIPlayTween play_tween;
	private TabGroupGameobject m_edit_tab_group;
	private TabGroupGameobject m_edit_btn_tab_group;
	private InstantianObjList m_icon_list_obj = new InstantianObjList();
	private string m_icon_name_str = "flag_change_list_item";
	/// <summary>
	/// Supplied by view_open; its indexes line up one-to-one with m_item_trans_list.
	/// </summary>
	private List<SelectIconItem> m_icon_list;//! 全部list
	private List<Transform> m_item_trans_list = new List<Transform> ();//! 全部对象
	/// <summary>
	/// Id of the flag in use when the window opened; SetSelectedIcon compares picks against it.
	/// </summary>
	private int m_cur_select_id = -1;
	/// <summary>
	/// SetSelectedIcon clears the highlight on this index, so it must name the highlighted item.
	/// </summary>
	private int m_last_select_index;
	/// <summary>
	/// Index shown in the large preview; swipes step from it and stop at either end of the list.
	/// </summary>
	private int m_cur_display_idx;

	/// <summary>
	/// Names registered through Prepare in view_init so later m_ui_container lookups by name
	/// resolve.
	/// </summary>
	static string[] needAddWidgetObj = new string[] {
		"select_alliance_flag_sp",
		"gem_lb",
		"own_num",
		"edit_tab_group",
		"can_edit_tab_root",
		"can_not_edit_root",
		"edit_btn_tab_group",
		"buy_use_status",
		"use_status",
		"flag_change_list_panel",
		"flag_change_list_root"
	};

    public override void view_init(Hashtable map) {
		play_tween = m_trans.GetComponent<UIPlayTween> ();
		m_ui_container.Prepare(needAddWidgetObj);
		m_edit_tab_group = m_ui_container ["edit_tab_group"].transform.GetComponent<TabGroupGameobject> ();
		m_edit_btn_tab_group = m_ui_container["edit_btn_tab_group"].transform.GetComponent<TabGroupGameobject> ();

		m_icon_list_obj.Init (m_ui_container ["flag_change_list_panel"].transform, m_ui_container ["flag_change_list_root"].transform, null, 120,140, 1000, InstantianObjList.ScrollDirection.Horizontal, false);
    }


    /// <summary>
    /// The map must hold "gems", "icon_list", "can_edit" and "select_idx"; the casts throw if an
    /// entry is missing or has another type.
    /// </summary>
    public override IEnumerator view_open(Hashtable map) {

		Util.SetActive (m_trans, true);
		play_tween.Play (true);
		int gems = (int)map ["gems"];
		m_icon_list = (List<SelectIconItem>)map ["icon_list"];
		bool can_edit = (bool)map ["can_edit"];
		if (can_edit) {
			m_edit_tab_group.SetTab (m_ui_container ["can_edit_tab_root"].transform);
		} else {
			m_edit_tab_group.SetTab (m_ui_container ["can_not_edit_root"].transform);
		}
		m_edit_btn_tab_group.SetTab (m_ui_container ["can_not_change_status"].transform);
		m_ui_container ["gem_lb"].text = gems.ToString ();
		// Set before the item loop, because SetIconItemValue compares each item id with it to find
		// the starting highlight and display index.
		m_cur_select_id = (int)map ["select_idx"];
		m_ui_container ["select_alliance_flag_sp"].icon = DataUtil.GetIconName (43,m_cur_select_id);

		// Fills m_item_trans_list with one transform per icon, so SetIconItemValue can index it.
		m_icon_list_obj.GopInstantiate (m_icon_list.Count,ref m_item_trans_list,true,false);
		for (int i = 0; i < m_icon_list.Count; ++i) {
			SetIconItemValue (i);
		}
		SetBigIconDrag ();
		// Scrolls the list to the item the loop marked as selected; if no id matched, the index
		// keeps its earlier value.
		m_icon_list_obj.PreviewIndex (m_cur_display_idx);
		yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param) {

		if(play_tween!=null)
		{
			play_tween.Play(false);
		}
		else 
		{
			m_ui_container[m_trans].active = false;
		}

	
		yield break;
    }

    private IEnumerator view_topright_button(Hashtable hash_param)
    {
		if(play_tween!=null)
		{
			play_tween.Play(false);
		}
		else 
		{
			m_ui_container[m_trans].active = false;
		}

		yield break;
    }

	private void SetIconItemValue(int idx)
	{
		// The object name carries the item's index and id ahead of the shared suffix.
		m_item_trans_list [idx].name = Util.AddParam (idx) + Util.AddParam (m_icon_list [idx].m_id) + m_icon_name_str;
		m_ui_container [m_item_trans_list [idx]] ["flag_icon"].icon = m_icon_list [idx].m_icon_name;
		if (m_icon_list [idx].m_id == m_cur_select_id) {
			m_last_select_index = idx;
			m_cur_display_idx = idx;
			m_ui_container [m_item_trans_list [idx]] ["select_flag_tab"].active = true;
			m_ui_container [m_item_trans_list [idx]] ["unselect_flag_tab"].active = false;
		} else {
			m_ui_container [m_item_trans_list [idx]] ["select_flag_tab"].active = false;
			m_ui_container [m_item_trans_list [idx]] ["unselect_flag_tab"].active = true;
		}



	}

	/// <summary>
	/// Handles a click on a list item, given its id and index.
	/// </summary>
	private IEnumerator view__d__d_flag_change_list_item(Hashtable hash_param)
	{
		int cur_id = (int)hash_param ["cur_id"];
		int cur_idx = (int)hash_param ["cur_idx"];
		SetSelectedIcon (cur_id, cur_idx);
		yield return false;
	}

	/// <summary>
	/// Handles a swipe broadcast; it also scrolls the list so the new item stays in view.
	/// </summary>
	private void view_drag_big_icon(Hashtable hash_param)
	{
		int cur_id = (int)hash_param ["cur_id"];
		int cur_idx = (int)hash_param ["cur_idx"];
		SetSelectedIcon (cur_id, cur_idx);
		m_icon_list_obj.PreviewIndex (m_cur_display_idx);
	
	}

	private void SetSelectedIcon(int cur_id,int cur_idx)
	{
		// Only the previous item's tabs are reset before the new one is set, so
		// m_last_select_index must always point at the item currently shown as selected.
		m_ui_container [m_item_trans_list [m_last_select_index]] ["select_flag_tab"].active = false;
		m_ui_container [m_item_trans_list [m_last_select_index]] ["unselect_flag_tab"].active = true;
		m_ui_container [m_item_trans_list [cur_idx]] ["select_flag_tab"].active = true;
		m_ui_container [m_item_trans_list [cur_idx]] ["unselect_flag_tab"].active = false;
		m_ui_container ["select_alliance_flag_sp"].icon = DataUtil.GetIconName (43,cur_id);
		m_last_select_index = cur_idx;
		m_cur_display_idx = cur_idx;
		// Example: the flag in use has id 5; picking id 7 shows buy_use_status, and picking 5
		// again returns to can_not_change_status.
		if (cur_id == m_cur_select_id) {
			m_edit_btn_tab_group.SetTab (m_ui_container ["can_not_change_status"].transform);
		} else {
			m_edit_btn_tab_group.SetTab (m_ui_container ["buy_use_status"].transform);
		}

	}

	/// <summary>
	/// Reuses an existing component so repeated opens do not stack them; the callbacks are
	/// reassigned on each open.
	/// </summary>
	private void SetBigIconDrag()
	{
		AllianceFlagIconDrag bgDrag = m_ui_container["select_alliance_flag_sp"].gameObject.GetComponent<AllianceFlagIconDrag>();
		if (bgDrag == null)
		{
			bgDrag = m_ui_container["select_alliance_flag_sp"].gameObject.AddComponent<AllianceFlagIconDrag>();

		}
		bgDrag.DragLeftCallback = this.BigIconDragLeft;
		bgDrag.DragRightCallback = this.BigIconDragRight;
		bgDrag.OnDragCallback = this.IconOnDrag;
	
	}

	/// <summary>
	/// Receives each raw drag delta forwarded by AllianceFlagIconDrag.OnDrag.
	/// </summary>
	private void IconOnDrag(Vector2 delta)
	{
		Debug.Log ("delta.x = " + delta.x + ",delta.y = " +  delta.y);
		Transform getTrans = m_ui_container ["select_alliance_flag_sp"].transform;
		Vector3 localPos = getTrans.localPosition;
		localPos = new Vector3 (localPos.x + delta.x,localPos.y,localPos.z);
	
	}

	/// <summary>
	/// A left swipe moves to the next item. At the last index it does nothing; otherwise it
	/// broadcasts the neighbour's transform as "button" instead of changing the selection directly.
	/// </summary>
	private void BigIconDragLeft()
	{
		if (m_cur_display_idx == m_item_trans_list.Count - 1) {
			return;
		}
		Transform getTrans = m_ui_container [m_item_trans_list [m_cur_display_idx + 1]].transform;
		Hashtable param = new Hashtable ();
		param.Add("button",getTrans);
		MsgManager.Broadcast (MsgHelper.Action ("AllianceChangeFlag", "action_drag_big_icon"),param);
	}

	/// <summary>
	/// Mirrors BigIconDragLeft: a right swipe moves to the previous item and stops at index 0.
	/// </summary>
	private void BigIconDragRight()
	{
		if (m_cur_display_idx == 0) {
			return;
		}
		Transform getTrans = m_ui_container [m_item_trans_list [m_cur_display_idx  - 1]].transform;
		Hashtable param = new Hashtable ();
		param.Add("button",getTrans);
		MsgManager.Broadcast (MsgHelper.Action ("AllianceChangeFlag", "action_drag_big_icon"),param);
	}
}

public class AllianceFlagIconDrag:MonoBehaviour
{
	public Callback DragLeftCallback;
	public Callback DragRightCallback;
	public Callback<Vector2> OnDragCallback;
	private Vector2 m_detla_pos;
	/// <summary>
	/// Pressing resets the total. On release, a swipe counts only if the horizontal total passes 10
	/// and outweighs the vertical total. Example: (-25, 8) fires left, (-25, 30) fires nothing, and
	/// (6, 0) is too short.
	/// </summary>
	public void OnPress(bool isPressed)
	{
		if (isPressed) {
			m_detla_pos = Vector2.zero;
		} else {
			if (m_detla_pos.x < 0) {
				//向左划
				if (m_detla_pos.x < - 10 && Mathf.Abs(m_detla_pos.x) > Mathf.Abs(m_detla_pos.y))
				{
					if (DragLeftCallback != null)
					{
						DragLeftCallback();
					}
				}

			} else {
				//向右划
				if (m_detla_pos.x > 10 && Mathf.Abs(m_detla_pos.x) > Mathf.Abs(m_detla_pos.y))
				{
					if (DragRightCallback != null)
					{
						DragRightCallback();
					}
				}

			}
		}

	
	}

	/// <summary>
	/// Adds each delta to the total checked on release and forwards the raw delta.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		m_detla_pos += delta;
		OnDragCallback (delta);

	}
}
