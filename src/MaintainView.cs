/*
 * Renders the maintenance notice. On open it picks one tab of the tab group by the status in the
 * "maintain" map entry and puts the message text into that tab's label. The MaintainInfo is kept
 * so the OK button acts on the same status. Both buttons end by broadcasting a close of the
 * Maintain window, except OK on status 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaintainView : WindowBaseView
{
	private UIPlayTween play_tween;

	private TabGroupGameobject m_tab_group;

	private MaintainInfo m_maintain;

	public override void view_init(Hashtable map)
	{
		// These keys must match child objects and are looked up again below, so a rename here must
		// be made there too.
		m_ui_container.Prepare(new string[] { "maintian_tab_root", "must_update_tab", "recommend_update_tab", "normal_tab", "updating_desc", "recommend_desc", "normal_desc" });
		play_tween = m_trans.GetComponent<UIPlayTween>();
		m_tab_group = m_ui_container["maintian_tab_root"].transform.GetComponent<TabGroupGameobject>();
		window_depth = 100;
	}

	public override IEnumerator view_open(Hashtable map)
	{
		Util.SetActive(m_trans, true);
		if (play_tween != null)
		{
			play_tween.Play(true);
		}
		m_maintain = (MaintainInfo)map["maintain"];
		// Statuses 1 and 3 share the normal tab; any other status, such as 0, leaves the tab and
		// texts as they were.
		switch (m_maintain.m_status)
		{
		case 1:
		case 3:
			m_tab_group.SetTab(m_ui_container["normal_tab"].transform);
			m_ui_container["normal_desc"].text = m_maintain.m_maintain_info;
			break;
		case 2:
			m_tab_group.SetTab(m_ui_container["must_update_tab"].transform);
			m_ui_container["updating_desc"].text = m_maintain.m_maintain_info;
			break;
		case 4:
			m_tab_group.SetTab(m_ui_container["recommend_update_tab"].transform);
			m_ui_container["recommend_desc"].text = m_maintain.m_maintain_info;
			break;
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable map)
	{
		if (play_tween != null)
		{
			play_tween.Play(false);
		}
		else
		{
			// Without a tween the window is hidden directly instead of being animated out.
			m_ui_container[m_trans].active = false;
		}
		yield break;
	}

	private void view_ok_btn(Hashtable map)
	{
		// Status 3 opens the link but returns before the close broadcast, so that notice stays up;
		// status 4 opens it and then closes.
		if (m_maintain.m_status == 3)
		{
			if (!string.IsNullOrEmpty(m_maintain.m_app_url))
			{
				Application.OpenURL(m_maintain.m_app_url);
			}
			return;
		}
		else if (m_maintain.m_status == 4)
		{
			Debuger.LogWarning("m_maintain.m_app_url: " + m_maintain.m_app_url);
			if (!string.IsNullOrEmpty(m_maintain.m_app_url))
			{
				Application.OpenURL(m_maintain.m_app_url);
			}
		}
		MsgManager.Broadcast(MsgHelper.Action("Maintain", "action_close"), null);
	}

	private void view_cancel_btn(Hashtable map)
	{
		MsgManager.Broadcast(MsgHelper.Action("Maintain", "action_close"), null);
	}
}
