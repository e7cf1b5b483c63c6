/*
 * Shows a countdown on the error page. On open it takes the buff with id 201 and counts down the
 * time until its end time once a second. The countdown stops when the page is hidden or the count
 * reaches zero; reaching zero also broadcasts a close action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** 倒计时相关操作 **/
public class CountDownView : WindowBaseView
{
	UIPlayTween m_play_tween;

	private static string[] needAddWidgetObj = new string[]
	{
		"error_page",
	};

	TabGroup m_count_down_window_tab_group = new TabGroup();

	long m_time_left;


	public CountDownView()
	{
	}

	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);
		// Prepares "error_page" before it is looked up for the tab group below.
		m_ui_container.Prepare(needAddWidgetObj);

		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

		m_count_down_window_tab_group.AddTab(m_ui_container["error_page"].transform);

	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);
		int page_state = 0;
		switch (page_state)
		{
			case 0:
				SetErrorPage(hash_param);
				break;

			default:
				break;
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		BoxCollider box_collider = UiUtil.SetClickable(transform, false);
		if (box_collider != null)
		{
			box_collider.enabled = true;
		}
		if (m_play_tween != null)
		{
			m_play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		// With no method name, this stops every pending invoke on this view, including the
		// countdown tick.
		CancelInvoke();
		yield break;
	}

	void SetErrorPage(Hashtable hash_param)
	{
		// Reopening would otherwise stack a second repeating tick on top of the running one.
		CancelInvoke("UpdateErrorPage");
		m_count_down_window_tab_group.SetTab("error_page");
		// If no buff has id 201, the default-constructed info is used as is.
		BuffInfoBrief info = new BuffInfoBrief();
		List<BuffInfoBrief> list = BuffInfoModel.GetBuffBriefList();
		foreach (var buff in list)
		{
			if (buff.m_id == 201)
			{
				info = buff;
				break;
			}
		}
		// Example: an end time of 1000 and a game time of 940 give 60. The text shows 60, then one
		// less each tick.
		m_time_left = info.m_end_time - TimerManager.GameTime();
		m_ui_container["normal_tab"]["normal_desc"].text = DocmData.GetEscLabel(33146, Util.SecToDHMS(m_time_left));
		m_ui_container["tanhao_sp"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 18);
		// First tick after one second, then one every second.
		InvokeRepeating("UpdateErrorPage", 1f, 1f);
	}

	void UpdateErrorPage()
	{
		if (!m_ui_container["error_page"].active)
		{
			CancelInvoke("UpdateErrorPage");
			return;
		}
		// An end time already in the past also lands here on the first tick.
		if (m_time_left <= 0)
		{
			//返回游戏
			MsgManager.Broadcast(MsgHelper.Action("CountDown", "action_close"), new Hashtable());
			CancelInvoke("UpdateErrorPage");
			return;
		}
		m_time_left--;
		m_ui_container["normal_tab"]["normal_desc"].text = DocmData.GetEscLabel(33146, Util.SecToDHMS(m_time_left));
	}

	public void view_center_btn(Hashtable hash_param)
	{

	}
}
