/*
 * Drives a mail-compose window: view_open fills the address and body from the map, picks an
 * editable or read-only address tab, and focuses an input. The body switches between a static
 * label under static_input_root and an editor under content_part_root. The touch callbacks copy
 * the label text into the editor and show it, while ContentInputCallback and OpenStaticLabel copy
 * text back and show the label. view_send_btn checks the address and body, builds a SendMail
 * request, waits for it as a coroutine, and on success closes the window and broadcasts the stored
 * callback. The fields set in view_open (m_addr_can_edit, m_uid, m_call_back) are read again when
 * sending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailWriteView : WindowBaseView
{
	public MailWriteView()
	{
	}

	/// <summary>
	/// Both address tabs are registered here so that SetTab in view_open can switch between them.
	/// play_tween may be null, so open and close check it before use.
	/// </summary>
	public override void view_init(Hashtable map)
	{
		this.m_ui_container.Prepare(new string[]
		{
			"can_input_tab",
			"can_not_input_tab",
			"content_input"
		});
		this.m_can_edit_tab_group.AddTab(this.m_ui_container["can_input_tab"].transform);
		this.m_can_edit_tab_group.AddTab(this.m_ui_container["can_not_input_tab"].transform);
		this.m_ui_container["content_part_root"]["content_scroll_ctl"].inputCallBack = new EventDelegate.Callback(this.ContentInputCallback);
		this.m_ui_container["content_part_root"]["content_scroll_ctl"].touchCallBack = new EventDelegate.Callback(this.ContentInputTouchCallback);
		this.m_ui_container["can_input_tab"]["to_input"].inputCallBack = new EventDelegate.Callback(this.ToInputCallBack);
		this.m_ui_container["can_input_tab"]["to_input"].touchCallBack = new EventDelegate.Callback(this.ToTouchCallBack);
		this.play_tween = this.m_trans.GetComponent<UIPlayTween>();
	}

	private void ToInputCallBack()
	{
	}

	private void ToTouchCallBack()
	{
		// Anchors the native edit box to the address label, then copies the label body into both
		// body inputs before swapping roots, so the editor opens on the current text.
		Util.ChangeWindowPos("MailWrite", 0, false);
		this.m_ui_container["can_input_tab"]["to_input"].nativeEdit.SetRectNative(this.m_ui_container["can_input_tab"]["to_input"].input.label.transform);
		this.m_ui_container["content_input"].text = this.m_ui_container["static_input_root"]["static_desc"].text;
		this.m_ui_container["content_scroll_ctl"].input.value = this.m_ui_container["static_input_root"]["static_desc"].text;
		this.m_ui_container["static_input_root"].active = false;
		this.m_ui_container["content_part_root"].active = true;
	}

	/// <summary>
	/// Does the same copy as ToTouchCallBack, but anchors the native edit box to input_widget
	/// instead of the address label.
	/// </summary>
	private void ContentInputTouchCallback()
	{
		this.m_ui_container["static_input_root"].active = false;
		this.m_ui_container["content_input"].text = this.m_ui_container["static_input_root"]["static_desc"].text;
		this.m_ui_container["content_scroll_ctl"].input.value = this.m_ui_container["static_input_root"]["static_desc"].text;
		this.m_ui_container["content_part_root"]["content_scroll_ctl"].nativeEdit.SetRectNative(this.m_ui_container["content_part_root"]["input_widget"].transform);
		this.m_ui_container["content_part_root"].active = true;
	}

	/// <summary>
	/// Commits the editor value to the static label, then hides the editor.
	/// </summary>
	private void ContentInputCallback()
	{
		this.m_ui_container["static_input_root"]["static_desc"].text = this.m_ui_container["content_scroll_ctl"].input.value;
		this.m_ui_container["content_part_root"].active = false;
		this.m_ui_container["static_input_root"].active = true;
	}

	public override IEnumerator view_open(Hashtable map)
	{
		this.m_ui_container[this.m_trans].active = true;
		if (this.play_tween != null)
		{
			this.play_tween.Play(true);
		}
		this.m_ui_container["window_title_desc"].text = DocmData.GetLabel(46015);
		string address = (string)map["address"];
		string content = (string)map["content"];
		int type = (int)map["type"];
		this.m_addr_can_edit = (bool)map["can_addr_edit"];
		// view_send_btn repeats this exact test to choose which tab to read the address from, so
		// the two conditions must stay the same.
		if (type == 1 || !this.m_addr_can_edit)
		{
			this.m_ui_container["info_lb"].active = false;
			this.m_can_edit_tab_group.SetTab(this.m_ui_container["can_not_input_tab"].transform);
			this.m_ui_container["can_not_input_tab"]["to_display"].text = address;
		}
		else
		{
			this.m_can_edit_tab_group.SetTab(this.m_ui_container["can_input_tab"].transform);
			this.m_ui_container["can_input_tab"]["to_input"].text = address;
			this.m_ui_container["can_input_tab"]["to_input"].input.value = address;
		}
		if (map.ContainsKey("call_back"))
		{
			this.m_call_back = (string)map["call_back"];
		}
		if (map.ContainsKey("call_back_param"))
		{
			this.m_call_back_param = (Hashtable)map["call_back_param"];
		}
		// Reset on every open so a uid from an earlier open does not carry over. Only values above
		// zero change how mail is sent.
		this.m_uid = -1;
		if (map.ContainsKey("uid"))
		{
			this.m_uid = (int)map["uid"];
		}
		// The body goes into all three places so both the label and the editor show the same text.
		this.m_ui_container["content_input"].text = content;
		this.m_ui_container["content_scroll_ctl"].input.value = content;
		this.m_ui_container["static_input_root"]["static_desc"].text = content;
		if (this.m_addr_can_edit)
		{
			this.m_ui_container["can_input_tab"]["to_input"].input.OnClick();
		}
		else
		{
			this.m_ui_container["content_part_root"]["content_scroll_ctl"].input.OnClick();
		}
		yield return false;
		yield break;
	}

	/// <summary>
	/// OpenStaticLabel runs first so the edited body is kept in the label. Without a tween, the
	/// window is hidden directly.
	/// </summary>
	public override IEnumerator view_close(Hashtable map)
	{
		this.OpenStaticLabel();
		if (this.play_tween != null)
		{
			this.play_tween.Play(false);
		}
		else
		{
			this.m_ui_container[this.m_trans].active = false;
		}
		yield return false;
		yield break;
	}

	public IEnumerator view_send_btn(Hashtable map)
	{
		this.OpenStaticLabel();
		int type = (int)map["type"];
		string address = string.Empty;
		if (type == 1 || !this.m_addr_can_edit)
		{
			address = this.m_ui_container["can_not_input_tab"]["to_display"].text;
		}
		else
		{
			address = this.m_ui_container["can_input_tab"]["to_input"].text;
		}
		string content;
		// For type 4 with an iap_content entry, that text is appended after a blank line, so "Hi"
		// plus "X" gives "Hi\n\nX".
		if (type == 4)
		{
			if (map.Contains("iap_content"))
			{
				string iap_content = (string)map["iap_content"];
				content = this.m_ui_container["content_input"].text + "\n\n" + iap_content;
			}
			else
			{
				content = this.m_ui_container["content_input"].text;
			}
		}
		else
		{
			content = this.m_ui_container["content_input"].text;
		}
		// Only one trailing semicolon is removed: " a;b; " becomes "a;b;" and then "a;b".
		address = address.Trim();
		if (address.EndsWith(";"))
		{
			address = address.Substring(0, address.Length - 1);
		}
		if (string.IsNullOrEmpty(address))
		{
			Hashtable hash_table = new Hashtable();
			hash_table.Add("content", DocmData.GetErrorDesc(10116));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash_table);
		}
		else if (string.IsNullOrEmpty(content))
		{
			Hashtable hash_table = new Hashtable();
			hash_table.Add("content", DocmData.GetErrorDesc(10020));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash_table);
		}
		else
		{
			SendMail param;
			param = default(SendMail);
			param.m_user_list = new List<string>();
			param.m_send_type = type;
			// Each ';'-separated piece is checked. When m_uid > 0 and a piece contains "(", only
			// the text after the first ')' is checked, so "(x)Bob" checks "Bob". The unchanged
			// piece is still what gets added to the list. One bad piece stops the whole send, and
			// the five-recipient limit is checked only after every piece passes.
			if (type == 0 || type == 4)
			{
				string[] address_list = address.Split(new char[]
				{
					';'
				});
				int i = 0;
				while (i < address_list.Length)
				{
					string str = string.Empty;
					if (this.m_uid > 0 && address_list[i].Contains("("))
					{
						str = address_list[i].Substring(address_list[i].IndexOf(')') + 1);
					}
					else
					{
						str = address_list[i];
					}
					EnumErrType err_type = Util.CheckInputName(str, 3);
					if (err_type != EnumErrType.none)
					{
						Hashtable hash = new Hashtable();
						hash.Add("content", DocmData.GetErrorDesc(10039));
						MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
						yield break;
					}
					param.m_user_list.Add(address_list[i]);
					i++;
				}
				if (param.m_user_list.Count > 5)
				{
					Hashtable hash = new Hashtable();
					hash.Add("content", DocmData.GetErrorDesc(10124));
					MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
					yield break;
				}
			}
			else if (type == 1)
			{
				// Keeps the text after the first ')': "(tag)Name" becomes "Name". With no ')',
				// IndexOf returns -1 and the whole address is kept.
				address = address.Substring(address.IndexOf(')') + 1, address.Length - address.IndexOf(')') - 1);
				param.m_alliance_name = address;
				EnumErrType err_type = Util.CheckInputName(address, 3);
				if (err_type != EnumErrType.none)
				{
					Hashtable hash = new Hashtable();
					hash.Add("content", DocmData.GetErrorDesc(10039));
					MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
					yield break;
				}
			}
			// An empty char array makes TrimEnd strip trailing whitespace. A body of only spaces
			// or newlines passes the earlier empty check and is caught here, raising error 10201.
			content = content.TrimEnd(new char[0]);
			if (content == string.Empty || content == string.Empty || content == "\n" || content == "\n\n")
			{
				this.SetErrorWindow(DocmData.GetErrorDesc(10201), 0);
			}
			else
			{
				param.m_content = content;
				MdNetParam net_param;
				// With a uid and a type other than 4, the request is built from the send type, uid
				// and content. In every other case the full SendMail with its recipient list or
				// alliance name is sent.
				if (this.m_uid > 0 && type != 4)
				{
					net_param = MailModel.RequestSendMail(param.m_send_type, this.m_uid, param.m_content);
				}
				else if (type == 4)
				{
					net_param = MailModel.RequestSendMail(param);
				}
				else
				{
					net_param = MailModel.RequestSendMail(param);
				}
				// Waits for the network round trip. Only error code 0 closes this window and fires
				// the follow-ups; on any other code the window stays open.
				yield return base.StartCoroutine(NetProtocol.SyncRequest(net_param));
				int err_code = NetProtocol.GetErrCode(net_param, true);
				if (err_code == 0)
				{
					MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_close"), new Hashtable());
					// m_call_back is set only when the open map had "call_back" and is not cleared
					// in view_open.
					if (!this.m_call_back.Equals(string.Empty))
					{
						MsgManager.Broadcast(this.m_call_back, this.m_call_back_param);
					}
					if (WindowManager.GetAtive("HeroSettingContact"))
					{
						MsgManager.Broadcast(MsgHelper.Action("HeroSettingContact", "action_close"), new Hashtable());
					}
					if (WindowManager.GetAtive("Error"))
					{
						MsgManager.Broadcast(MsgHelper.Action("Error", "action_close"), new Hashtable());
					}
				}
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// Opens the Error window with a status value and a message.
	/// </summary>
	private void SetErrorWindow(string content, int status = 0)
	{
		Hashtable map = new Hashtable();
		map.Add("status", status);
		map.Add("content", content);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
	}

	/// <summary>
	/// Shows the editor and clicks its input without first copying the label text into it, unlike
	/// the touch callbacks.
	/// </summary>
	public void view_to_input_sp(Hashtable map)
	{
		this.m_ui_container["static_input_root"].active = false;
		this.m_ui_container["content_part_root"].active = true;
		this.m_ui_container["content_part_root"].input.OnClick();
	}

	/// <summary>
	/// If the label is hidden, editing is in progress: the text is committed and a status-1 dialog
	/// is shown whose confirm action is action_confirm_close. Otherwise the close is confirmed at
	/// once.
	/// </summary>
	public void view_close_btn(Hashtable map)
	{
		if (!this.m_ui_container["static_input_root"].active)
		{
			this.OpenStaticLabel();
			Hashtable hashtable = new Hashtable();
			hashtable.Add("status", 1);
			hashtable.Add("content", DocmData.GetLabel(10064));
			hashtable.Add("confirm", MsgHelper.Action("MailWrite", "action_confirm_close"));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hashtable);
		}
		else
		{
			this.OpenStaticLabel();
			MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_confirm_close"), new Hashtable());
		}
	}

	/// <summary>
	/// Tapping the background leaves the editor and keeps the typed text.
	/// </summary>
	public void view_black_bg(Hashtable map)
	{
		this.OpenStaticLabel();
	}

	/// <summary>
	/// Makes content_input the source for the label. Close, send and the close button call this
	/// first so the label matches what will be kept.
	/// </summary>
	public void OpenStaticLabel()
	{
		this.m_ui_container["static_input_root"]["static_desc"].text = this.m_ui_container["content_input"].text;
		this.m_ui_container["static_input_root"].active = true;
		this.m_ui_container["content_part_root"].active = false;
	}

	private UIPlayTween play_tween;

	/// <summary>
	/// Holds the editable and read-only address tabs so only one is shown at a time.
	/// </summary>
	private TabGroup m_can_edit_tab_group = new TabGroup();

	/// <summary>
	/// Set from "can_addr_edit" on open, and together with type 1 decides which address tab is
	/// used.
	/// </summary>
	private bool m_addr_can_edit = true;

	private string m_call_back = string.Empty;

	private Hashtable m_call_back_param = new Hashtable();

	/// <summary>
	/// A value above zero switches sending to the uid request, and lets name checks skip a
	/// bracketed prefix.
	/// </summary>
	private int m_uid = -1;
}
