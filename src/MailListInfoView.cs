/*
 * Renders a scrollable mail list page and keeps its edit-mode selection in sync. view_init
 * prepares the UI container and binds a recycling item list, whose SetMailValue callback fills
 * each visible row. view_open, view_mail_readed_btn and view_add_more_mail_item each replace
 * m_detail_mail_list and resize that list to the number of loaded mails. Every filled row is
 * remembered in m_last_exist_list, so the edit, done and select-all handlers can restyle built
 * rows directly without re-rendering them. Selection is tracked by mail id, and dragging past the
 * bottom broadcasts a request for more mail to the MailListInfo controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailListInfoView : WindowBaseView
{
	/// <summary>
	/// Tween on the view's own root, played forward on open and backward on close.
	/// </summary>
	private UIPlayTween m_play_tween;

	private MainMailList m_mail_list;

	/// <summary>
	/// Latest list snapshot from the controller, replaced as a whole on open, on the read-state
	/// refresh and on load-more.
	/// </summary>
	private DetailMailList m_detail_mail_list;

	/// <summary>
	/// Alias of m_detail_mail_list.m_mail_detail_list, reassigned together with it; its Count sets
	/// the list length and the threshold for the all-selected check.
	/// </summary>
	private List<MailDetail> m_mail_detail_list;

	private TabGroup mail_undeit_status_tab_group = new TabGroup();

	private TabGroup have_mail_status_group = new TabGroup();

	private TabGroup select_all_click_status_group = new TabGroup();

	/// <summary>
	/// Switches the footer between the edit and unedit tabs; each tab holds its own copy of the
	/// total and unread labels, so both copies are written on every refresh.
	/// </summary>
	private TabGroup mail_footer_tab_group = new TabGroup();

	private TabGroup mail_unread_status_tab_group = new TabGroup();

	private TabGroup m_mail_content_status_tab_group = new TabGroup();

	/// <summary>
	/// Recycling list of mail rows; SetMailValue is its per-row fill callback.
	/// </summary>
	private InstantianObjList m_mail_item = new InstantianObjList();

	/// <summary>
	/// Ids of the mails ticked in edit mode; cleared whenever edit mode starts or ends.
	/// </summary>
	private List<long> m_has_select_mail_list = new List<long>();

	/// <summary>
	/// True when every loaded mail id is selected; flipped by the select-all handler and recomputed
	/// on each single tick.
	/// </summary>
	private bool is_all_select;

	/// <summary>
	/// Every row transform SetMailValue has filled, without duplicates; the edit and select-all
	/// handlers loop over it because they restyle rows directly.
	/// </summary>
	private List<Transform> m_last_exist_list = new List<Transform>();

	private CameraView m_camera_view;

	/// <summary>
	/// Edit-mode flag read by SetMailValue and SetMailItemEditStatus, so recycled rows are laid out
	/// to match the current mode.
	/// </summary>
	private bool is_in_edit;

	public MailListInfoView()
	{
	}

	/// <summary>
	/// Prepares the named UI nodes, registers the two-state tab groups and wires the item list:
	/// SetMailValue fills rows, bottom drag calls AddMoreMailItem, and the drag and release
	/// callbacks swap the pull hint text.
	/// </summary>
	public override void view_init(Hashtable map)
	{
		m_play_tween = this.m_trans.GetComponent<UIPlayTween>();
		string[] key = new string[] { "mail_list_page", "mail_page_tab_root", "have_mail_status", "no_mail_status", "mail_list_panel", "mail_item_list", "mail_list_item", "item_edit_mail_status_root", "edit_mail_status", string.Empty, "not_edit_status", "item_move_root", "unread_status_root", "no_unread_status", "have_unread_status", "have_no_num_status", "mail_tab_root", "mail_edit_tab", "mail_unedit_tab" };
		this.m_ui_container.Prepare(key);
		this.mail_unread_status_tab_group.AddTab(this.m_ui_container["mail_list_page"]["no_unread_status"].transform);
		this.mail_unread_status_tab_group.AddTab(this.m_ui_container["mail_list_page"]["have_unread_status"].transform);
		this.have_mail_status_group.AddTab(this.m_ui_container["mail_list_page"]["have_mail_status"].transform);
		this.have_mail_status_group.AddTab(this.m_ui_container["mail_list_page"]["no_mail_status"].transform);
		this.select_all_click_status_group.AddTab(this.m_ui_container["mail_list_page"]["choice_all_unselect_bg"].transform);
		this.select_all_click_status_group.AddTab(this.m_ui_container["mail_list_page"]["choice_all_selected_bg"].transform);
		this.mail_footer_tab_group.AddTab(this.m_ui_container["mail_list_page"]["mail_edit_tab"].transform);
		this.mail_footer_tab_group.AddTab(this.m_ui_container["mail_list_page"]["mail_unedit_tab"].transform);
		this.m_mail_item.Init(this.m_ui_container["mail_list_page"]["mail_list_panel"].transform, this.m_ui_container["mail_list_page"]["mail_item_list"].transform, null, 133f, 0f, 1, InstantianObjList.ScrollDirection.Vertical, true);
		this.m_mail_item.SetDynamic(new InstantianObjList.OnInitializeItem(this.SetMailValue));
		this.m_mail_item.SetDragBottomCallback(new Callback(MailListInfoView.AddMoreMailItem), 50);
		this.m_mail_item.SetDragReleaseBottom(new Callback(this.MailDragStatus), new Callback(this.MailReleaseStatus), 50);
	}

	/// <summary>
	/// Resets edit mode and selection, then reads mail_type, detail_mail_list and re_pos from the
	/// map; all three are cast without a presence check, so the map must contain them.
	/// </summary>
	public override IEnumerator view_open(Hashtable map)
	{
		this.is_in_edit = false;
		Util.SetActive(this.m_trans, true);
		this.m_play_tween.Play(true);
		this.m_has_select_mail_list.Clear();
		this.is_all_select = false;
		int display_type = (int)map["mail_type"];
		this.m_detail_mail_list = (DetailMailList)map["detail_mail_list"];
		bool re_pos = (bool)map["re_pos"];
		this.m_mail_detail_list = this.m_detail_mail_list.m_mail_detail_list;
		int total_mail_count = this.m_detail_mail_list.m_mail_sum;
		int new_mail_count = this.m_detail_mail_list.m_unread_num;
		// An empty mailbox (m_mail_sum of 0) shows the no-mail tab instead of the list.
		if (total_mail_count == 0)
		{
			this.have_mail_status_group.SetTab(this.m_ui_container["mail_list_page"]["no_mail_status"].transform);
		}
		else
		{
			this.have_mail_status_group.SetTab(this.m_ui_container["mail_list_page"]["have_mail_status"].transform);
		}
		this.mail_footer_tab_group.SetTab(this.m_ui_container["mail_unedit_tab"].transform);
		// mail_type 1 selects one label for the write button, and any other value selects the
		// other.
		if (display_type == 1)
		{
			this.m_ui_container["mail_list_page"]["write_btn"]["lb"].text = DocmData.GetLabel(46042);
		}
		else
		{
			this.m_ui_container["mail_list_page"]["write_btn"]["lb"].text = DocmData.GetLabel(46024);
		}
		// Both footer tabs get the same counts, so switching tabs later needs no relabel; for
		// example, 12 mails with 3 unread writes "12" and "3" into each pair.
		this.m_ui_container["mail_list_page"]["mail_unedit_tab"]["total_message_desc"].text = DocmData.GetEscLabel(46036, total_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_unedit_tab"]["new_message_desc"].text = DocmData.GetEscLabel(46023, new_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_edit_tab"]["edit_total_message_desc"].text = DocmData.GetEscLabel(46036, total_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_edit_tab"]["edit_new_message_desc"].text = DocmData.GetEscLabel(46023, new_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_page_title"].text = this.m_detail_mail_list.m_title_name;
		this.m_ui_container["mail_list_page"]["drag_item"]["drag_desc"].text = DocmData.GetLabel(38166);
		// Sizes the list by the mails loaded so far, not by m_mail_sum, so only fetched mails get
		// rows; re_pos is passed through.
		this.m_mail_item.SetLayerMaxIdx(this.m_mail_detail_list.Count, re_pos, false);
		yield break;
	}

	public override IEnumerator view_close(Hashtable map)
	{
		if (this.m_play_tween != null)
		{
			this.m_play_tween.Play(false);
		}
		yield break;
	}

	/// <summary>
	/// Fills one recycled row for mail index idx. The drag_item row carries the load-more hint and
	/// is hidden once every mail is loaded (list count equals m_mail_sum); it returns before
	/// touching any mail data.
	/// </summary>
	private void SetMailValue(Transform trans, int idx)
	{
		if (trans.name.Equals("drag_item"))
		{
			if (this.m_detail_mail_list.m_mail_detail_list.Count == this.m_detail_mail_list.m_mail_sum)
			{
				this.m_ui_container["mail_list_page"]["drag_item"].active = false;
			}
			return;
		}
		// Records the row so edit-mode handlers can restyle it later; the Contains check keeps the
		// list free of duplicates as rows are recycled.
		if (!this.m_last_exist_list.Contains(trans))
		{
			this.m_last_exist_list.Add(trans);
		}
		MailDetail md = this.m_detail_mail_list.m_mail_detail_list[idx];
		// Encodes idx and the mail id through Util.AddParam ahead of the row's existing name.
		trans.name = Util.AddParam(idx) + Util.AddParam(md.m_id) + trans.name;
		// Shows the mail's age as current game time minus m_time, cast to int and formatted; for
		// example, 3700 and 100 give 3600.
		this.m_ui_container[trans]["date_lb"].text = Util.TimeToFormat((int)(TimerManager.GameTime() - md.m_time));
		this.SetMailContentStatu(trans, md);
		// The unread and read backgrounds are mutually exclusive.
		if (!md.m_has_read)
		{
			this.m_ui_container[trans]["bg_status"]["unread_bg"].active = true;
			this.m_ui_container[trans]["bg_status"]["have_read_bg"].active = false;
		}
		else
		{
			this.m_ui_container[trans]["bg_status"]["unread_bg"].active = false;
			this.m_ui_container[trans]["bg_status"]["have_read_bg"].active = true;
		}
		if (this.is_in_edit)
		{
			if (this.m_has_select_mail_list.Contains(md.m_id))
			{
				this.m_ui_container[trans]["choice_tab_unselect_bg"].active = false;
			}
			else
			{
				this.m_ui_container[trans]["choice_tab_selected_bg"].active = false;
			}
		}
		else
		{
			this.m_ui_container[trans]["edit_mail_status"].active = false;
		}
	}

	/// <summary>
	/// Picks one of two row layouts by m_display_type: 9 uses the invite layout filled from
	/// m_alliance_info, and any other value uses the normal layout. Both paths end with
	/// SetMailItemEditStatus on the chosen layout root, so its offset matches edit mode.
	/// </summary>
	private void SetMailContentStatu(Transform trans, MailDetail md)
	{
		if (md.m_display_type == 9)
		{
			this.m_ui_container[trans]["normal_mail_status"].active = false;
			this.m_ui_container[trans]["invite_mail_status"].active = true;
			Transform root = this.m_ui_container[trans]["invite_mail_status"].transform;
			this.SetAllianceInviteMail(root, md);
			AllianceModel.SetAllianceStar(this.m_ui_container[root]["alliance_level_root"].transform, md.m_alliance_info.m_al_star);
			this.m_ui_container[root]["mail_content_type_icon"].icon = md.m_alliance_info.m_icon_name;
			this.m_ui_container[root]["mail_content_type_icon"].limit_tex_size = 92f;
			this.SetMailItemEditStatus(root, md);
		}
		else
		{
			this.m_ui_container[trans]["normal_mail_status"].active = true;
			this.m_ui_container[trans]["invite_mail_status"].active = false;
			Transform root2 = this.m_ui_container[trans]["normal_mail_status"].transform;
			this.SetMailUnreadStatus(root2, md);
			this.m_ui_container[root2]["mail_content_type_icon"].icon = md.m_icon_name;
			this.m_ui_container[root2]["mail_content_type_icon"].limit_tex_size = 92f;
			// The reward marker shows only while a reward exists and has not yet been collected.
			if (md.m_has_reward && !md.m_has_collect_reward)
			{
				this.m_ui_container[root2]["mail_reward_icon"].active = true;
				this.m_ui_container[root2]["mail_reward_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 60);
			}
			else
			{
				this.m_ui_container[root2]["mail_reward_icon"].active = false;
			}
			this.SetMailItemEditStatus(root2, md);
		}
	}

	/// <summary>
	/// Fills the read or unread sub-panel of a normal row and hides the other; both branches write
	/// the same fields, and only the panel differs.
	/// </summary>
	private void SetMailUnreadStatus(Transform trans, MailDetail mail_detail)
	{
		if (mail_detail.m_has_read)
		{
			this.m_ui_container[trans]["no_unread_status"].active = true;
			this.m_ui_container[trans]["have_unread_status"].active = false;
			this.m_ui_container[trans]["no_unread_status"]["title_lb"].text = mail_detail.m_from;
			if (mail_detail.m_display_type == 1)
			{
				// For display type 1, the translation replaces the content only when it is
				// non-empty, the sender is not the current user and the raw language differs from
				// the user's; otherwise m_content is shown. Other types show m_title.
				if (mail_detail.m_translate_content != string.Empty && mail_detail.m_translate_content != string.Empty && mail_detail.m_player_id.m_sender_id != UserData.GetUserId() && mail_detail.m_raw_language != UserData.GetLanguageId())
				{
					this.m_ui_container[trans]["no_unread_status"]["content_lb"].text = mail_detail.m_translate_content;
				}
				else
				{
					this.m_ui_container[trans]["no_unread_status"]["content_lb"].text = mail_detail.m_content;
				}
			}
			else
			{
				this.m_ui_container[trans]["no_unread_status"]["content_lb"].text = mail_detail.m_title;
			}
		}
		else
		{
			this.m_ui_container[trans]["no_unread_status"].active = false;
			this.m_ui_container[trans]["have_unread_status"].active = true;
			this.m_ui_container[trans]["have_unread_status"]["title_lb"].text = mail_detail.m_from;
			if (mail_detail.m_display_type == 1)
			{
				if (mail_detail.m_translate_content != string.Empty && mail_detail.m_translate_content != string.Empty && mail_detail.m_player_id.m_sender_id != UserData.GetUserId() && mail_detail.m_raw_language != UserData.GetLanguageId())
				{
					this.m_ui_container[trans]["have_unread_status"]["content_lb"].text = mail_detail.m_translate_content;
				}
				else
				{
					this.m_ui_container[trans]["have_unread_status"]["content_lb"].text = mail_detail.m_content;
				}
			}
			else
			{
				this.m_ui_container[trans]["have_unread_status"]["content_lb"].text = mail_detail.m_title;
			}
		}
	}

	/// <summary>
	/// Sets the offset instantly, 45 along x in edit mode and 0 otherwise. These are the same
	/// targets view_mail_edit_btn and view_mail_done_btn tween to, so rows filled mid-session match
	/// rows already animated.
	/// </summary>
	private void SetMailItemEditStatus(Transform trans, MailDetail md)
	{
		if (this.is_in_edit)
		{
			this.m_ui_container[trans]["item_move_root"].transform.localPosition = new Vector3(45f, 0f, 0f);
		}
		else
		{
			this.m_ui_container[trans]["item_move_root"].transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Fills the invite layout: the read state picks the panel, the gift point count goes into that
	/// panel's label, and invalid_lb shows while m_is_available is false.
	/// </summary>
	private void SetAllianceInviteMail(Transform trans, MailDetail md)
	{
		this.m_ui_container[trans]["mail_reward_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 60);
		if (md.m_has_read)
		{
			this.m_ui_container[trans]["no_unread_status"].active = true;
			this.m_ui_container[trans]["have_unread_status"].active = false;
			this.m_ui_container[trans]["no_unread_status"]["title_lb"].text = md.m_from;
			this.m_ui_container[trans]["no_unread_status"]["gift_lb"].text = DocmData.GetEscLabel(14, md.m_alliance_info.m_gift_point.ToString());
		}
		else
		{
			this.m_ui_container[trans]["no_unread_status"].active = false;
			this.m_ui_container[trans]["have_unread_status"].active = true;
			this.m_ui_container[trans]["have_unread_status"]["title_lb"].text = md.m_from;
			this.m_ui_container[trans]["have_unread_status"]["gift_lb"].text = DocmData.GetEscLabel(14, md.m_alliance_info.m_gift_point.ToString());
		}
		if (md.m_is_available)
		{
			this.m_ui_container[trans]["invalid_lb"].active = false;
		}
		else
		{
			this.m_ui_container[trans]["invalid_lb"].active = true;
		}
	}

	/// <summary>
	/// Enters edit mode with an empty selection and shows the edit footer with select-all unticked.
	/// It then shows the checkbox on each remembered row and tweens the row's visible layout to x
	/// 45 over 0.5 seconds.
	/// </summary>
	private void view_mail_edit_btn(Hashtable map)
	{
		this.is_in_edit = true;
		this.is_all_select = false;
		this.m_has_select_mail_list.Clear();
		this.mail_footer_tab_group.SetTab(this.m_ui_container["mail_list_page"]["mail_edit_tab"].transform);
		this.m_ui_container["mail_list_page"]["choice_all_selected_bg"].active = false;
		this.m_ui_container["mail_list_page"]["choice_all_unselect_bg"].active = true;
		for (int i = 0; i < this.m_last_exist_list.Count; i++)
		{
			Transform trans = this.m_last_exist_list[i];
			this.m_ui_container[trans]["edit_mail_status"].active = true;
			this.m_ui_container[trans]["choice_tab_selected_bg"].active = false;
			// Only the active layout is animated, since a row shows either the normal or the
			// invite layout.
			if (this.m_ui_container[trans]["normal_mail_status"].active)
			{
				TweenPosition.Begin(this.m_ui_container[trans]["normal_mail_status"]["item_move_root"].transform.gameObject, 0.5f, new Vector3(45f, 0f, 0f));
			}
			else if (this.m_ui_container[trans]["invite_mail_status"].active)
			{
				TweenPosition.Begin(this.m_ui_container[trans]["invite_mail_status"]["item_move_root"].transform.gameObject, 0.5f, new Vector3(45f, 0f, 0f));
			}
		}
	}

	/// <summary>
	/// Leaves edit mode: drops the selection, hides both select-all states and tweens each
	/// remembered row back to the origin over 0.5 seconds.
	/// </summary>
	private void view_mail_done_btn(Hashtable map)
	{
		this.is_in_edit = false;
		this.is_all_select = false;
		this.m_has_select_mail_list.Clear();
		this.mail_footer_tab_group.SetTab(this.m_ui_container["mail_list_page"]["mail_unedit_tab"].transform);
		this.m_ui_container["mail_list_page"]["choice_all_selected_bg"].active = false;
		this.m_ui_container["mail_list_page"]["choice_all_unselect_bg"].active = false;
		for (int i = 0; i < this.m_last_exist_list.Count; i++)
		{
			Transform trans = this.m_last_exist_list[i];
			this.m_ui_container[trans]["edit_mail_status"].active = false;
			if (this.m_ui_container[trans]["normal_mail_status"].active)
			{
				TweenPosition.Begin(this.m_ui_container[trans]["normal_mail_status"]["item_move_root"].transform.gameObject, 0.5f, Vector3.zero);
			}
			else if (this.m_ui_container[trans]["invite_mail_status"].active)
			{
				TweenPosition.Begin(this.m_ui_container[trans]["invite_mail_status"]["item_move_root"].transform.gameObject, 0.5f, Vector3.zero);
			}
		}
	}

	/// <summary>
	/// Refreshes counts and the list after the controller marks mail as read. Edit mode is not
	/// reset here, and the footer keeps the tab that matches it.
	/// </summary>
	private void view_mail_readed_btn(Hashtable hash_param)
	{
		// Takes the same required keys as view_open except mail_type; the selection list is not
		// cleared here, so ids already ticked remain selected.
		this.m_detail_mail_list = (DetailMailList)hash_param["detail_mail_list"];
		bool re_pos = (bool)hash_param["re_pos"];
		this.m_mail_detail_list = this.m_detail_mail_list.m_mail_detail_list;
		int total_mail_count = this.m_detail_mail_list.m_mail_sum;
		int new_mail_count = this.m_detail_mail_list.m_unread_num;
		this.mail_footer_tab_group.SetTab(this.m_ui_container["mail_list_page"][this.is_in_edit ? "mail_edit_tab" : "mail_unedit_tab"].transform);
		this.m_ui_container["mail_list_page"]["mail_unedit_tab"]["total_message_desc"].text = DocmData.GetEscLabel(46036, total_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_unedit_tab"]["new_message_desc"].text = DocmData.GetEscLabel(46023, new_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_edit_tab"]["edit_total_message_desc"].text = DocmData.GetEscLabel(46036, total_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_edit_tab"]["edit_new_message_desc"].text = DocmData.GetEscLabel(46023, new_mail_count.ToString());
		this.m_ui_container["mail_list_page"]["mail_page_title"].text = this.m_detail_mail_list.m_title_name;
		this.m_ui_container["mail_list_page"]["drag_item"]["drag_desc"].text = DocmData.GetLabel(38166);
		this.m_mail_item.SetLayerMaxIdx(this.m_mail_detail_list.Count, re_pos, false);
	}

	/// <summary>
	/// Toggles one mail's selection by id and updates that row's checkbox and the select-all state.
	/// </summary>
	public IEnumerator view_mail_item_select_click_under(Hashtable hash_param)
	{
		Transform btn_tran = (Transform)hash_param["button"];
		// The clicked button sits four levels below the row transform, so walking up four parents
		// reaches the row whose checkbox nodes are switched.
		btn_tran = btn_tran.parent.parent.parent.parent;
		long mail_id = (long)hash_param["id"];
		if (this.m_has_select_mail_list.Contains(mail_id))
		{
			this.m_has_select_mail_list.Remove(mail_id);
			this.m_ui_container[btn_tran]["choice_tab_selected_bg"].active = false;
			this.m_ui_container[btn_tran]["choice_tab_unselect_bg"].active = true;
		}
		else
		{
			this.m_has_select_mail_list.Add(mail_id);
			this.m_ui_container[btn_tran]["choice_tab_selected_bg"].active = true;
			this.m_ui_container[btn_tran]["choice_tab_unselect_bg"].active = false;
		}
		// Select-all is ticked only when the selected count equals the loaded mail count; for
		// example, ticking the 10th of 10 loaded mails sets it, and unticking any mail clears it.
		if (this.m_has_select_mail_list.Count == this.m_mail_detail_list.Count)
		{
			this.is_all_select = true;
			this.m_ui_container["mail_list_page"]["choice_all_selected_bg"].active = true;
			this.m_ui_container["mail_list_page"]["choice_all_unselect_bg"].active = false;
		}
		else
		{
			this.is_all_select = false;
			this.m_ui_container["mail_list_page"]["choice_all_selected_bg"].active = false;
			this.m_ui_container["mail_list_page"]["choice_all_unselect_bg"].active = true;
		}
		yield break;
	}

	/// <summary>
	/// Toggles select-all. Selecting fills the id list from every loaded mail, including mails with
	/// no built row, and unselecting clears it; only rows in m_last_exist_list are restyled here.
	/// </summary>
	private IEnumerator view_all_select_click_under(Hashtable hash_param)
	{
		if (this.is_all_select)
		{
			this.is_all_select = false;
			this.m_ui_container["mail_list_page"]["choice_all_selected_bg"].active = false;
			this.m_ui_container["mail_list_page"]["choice_all_unselect_bg"].active = true;
			this.m_has_select_mail_list.Clear();
			foreach (Transform trans in this.m_last_exist_list)
			{
				this.m_ui_container[trans]["choice_tab_selected_bg"].active = false;
				this.m_ui_container[trans]["choice_tab_unselect_bg"].active = true;
			}
		}
		else
		{
			this.is_all_select = true;
			this.m_ui_container["mail_list_page"]["choice_all_selected_bg"].active = true;
			this.m_ui_container["mail_list_page"]["choice_all_unselect_bg"].active = false;
			this.m_has_select_mail_list.Clear();
			foreach (MailDetail md in this.m_mail_detail_list)
			{
				this.m_has_select_mail_list.Add(md.m_id);
			}
			foreach (Transform trans in this.m_last_exist_list)
			{
				this.m_ui_container[trans]["choice_tab_selected_bg"].active = true;
				this.m_ui_container[trans]["choice_tab_unselect_bg"].active = false;
			}
		}
		yield break;
	}

	/// <summary>
	/// Broadcasts action_add_more_mail_item to the MailListInfo controller with an empty map.
	/// </summary>
	public static void AddMoreMailItem()
	{
		string msg = MsgHelper.Action("MailListInfo", "action_add_more_mail_item");
		MsgManager.Broadcast(msg, new Hashtable());
	}

	/// <summary>
	/// The drag and release callbacks swap the pull hint between two labels; the drag label is also
	/// restored on open, on refresh and after loading more.
	/// </summary>
	public void MailDragStatus()
	{
		this.m_ui_container["mail_list_page"]["drag_item"]["drag_desc"].text = DocmData.GetLabel(38166);
	}

	public void MailReleaseStatus()
	{
		this.m_ui_container["mail_list_page"]["drag_item"]["drag_desc"].text = DocmData.GetLabel(38173);
	}

	/// <summary>
	/// Applies a load-more result only when refresh_flag is true. If select-all is active in edit
	/// mode, the selection is rebuilt from the new list, so newly loaded mails are ticked and the
	/// count still equals the list size. The list is resized without repositioning.
	/// </summary>
	private void view_add_more_mail_item(Hashtable map)
	{
		bool refresh_flag = (bool)map["refresh_flag"];
		if (refresh_flag)
		{
			this.m_detail_mail_list = (DetailMailList)map["detail_mail_list"];
			this.m_mail_detail_list = this.m_detail_mail_list.m_mail_detail_list;
			if (this.is_in_edit && this.is_all_select)
			{
				List<MailDetail> md_list = this.m_detail_mail_list.m_mail_detail_list;
				this.m_has_select_mail_list.Clear();
				foreach (MailDetail md in md_list)
				{
					this.m_has_select_mail_list.Add(md.m_id);
				}
			}
			this.m_ui_container["mail_list_page"]["drag_item"]["drag_desc"].text = DocmData.GetLabel(38166);
			this.m_mail_item.SetLayerMaxIdx(this.m_mail_detail_list.Count, false, false);
		}
	}
}
