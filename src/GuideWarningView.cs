/*
 * Shows the guide warning window in front of other windows. view_init registers the warning_page
 * widget and points the open/close tween at this object. view_open makes the window clickable,
 * plays the tween forward, fills the speaker icons, text and mask, and closes the other windows.
 * view_close disables input and plays the tween backwards. While the window is open, a
 * once-per-second check cancels itself when warning_page is no longer active.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GuideWarningView : WindowBaseView
{
	private static string[] needAddWidgetObj = new string[]
    {
        "warning_page"
    };

	private UIPlayTween m_play_tween = null;
	private TabGroup m_guide_warning_tab_group = new TabGroup();

	public override void view_init(Hashtable hash_param)
	{
		window_depth = 88;
		base.view_init(hash_param);

		m_ui_container.Prepare(needAddWidgetObj);

		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;	//此处主要用来进入和退出界面调用动画

		m_guide_warning_tab_group.AddTab(m_ui_container["warning_page"].transform);
	}

    public override IEnumerator view_open(Hashtable hash_param)
	{
		//有时候打开这个界面的时候其他界面还没有关闭（和ctl通讯有时差性）,保证这个界面永远在最前面
		UiUtil.SetClickable(m_trans, true);

		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);

		int page_state = (int)Const.WARING_PAGE_STATE.WARNING_PAGE;

		switch (page_state)
		{
			case (int)Const.WARING_PAGE_STATE.WARNING_PAGE:
				SetWarningPage(hash_param);
				break;
			default:
				break;
		}

		//关闭场景中的其他窗口
		MdUtil.CloseAllWindow(string.Empty);

		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		//禁用所有
		BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);

		// SetClickable(false) returns a BoxCollider, which is switched back on while the other
		// colliders stay disabled; a null result is ignored.
		if (max_box_collider != null)
		{
			max_box_collider.enabled = true;
		}

		if (m_play_tween != null)
		{
			m_play_tween.Play(false);
		}
		else
		{
			// Without a tween the window is hidden at once; with one, hiding is left to the
			// reverse play.
			m_ui_container[m_trans].active = false;
		}
		
		// Stops the repeating UpdateWarningPage started in SetWarningPage.
		CancelInvoke();
		
		yield break;
	}

	private void SetWarningPage(Hashtable hash_param)
	{
		// Cancelling first keeps a reopen from stacking a second repeating call.
		CancelInvoke("UpdateWarningPage");

		string desc = (string)hash_param["text"];

		bool layer = false;

		// layer becomes true exactly when the key is present; its value is never read, so the
		// ctl's true and any other value act alike.
		if (hash_param.Contains("layer"))
			layer = hash_param.Contains("layer");

		m_guide_warning_tab_group.SetTab("warning_page");

		m_ui_container["speaker_box"]["frame_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 90);
		m_ui_container["speaker_box"]["speaker_icon"].icon = DataUtil.GetIconName(ICON_TYPE.NEW_HAND_GUIDE_PEOPLE, 1);
		m_ui_container["speaker_box"]["speaker_icon"].MakePixelPerfect();
		m_ui_container["label_root"]["new_hand_desc"].text = desc;

		if (layer)
		{
			m_ui_container["ui_mask_layer"].alpha = 1f;
		}
		else
		{
			// Without layer the mask stays at 0.01 alpha instead of 1, almost invisible but still
			// present.
			m_ui_container["ui_mask_layer"].alpha = 0.01f;
		}

		// First check after 1 s, then every second until warning_page is inactive or the view
		// closes.
		InvokeRepeating("UpdateWarningPage", 1f, 1f);
	}

	private void UpdateWarningPage()
	{
		if (!m_ui_container["warning_page"].active)
		{
			CancelInvoke("UpdateWarningPage");
			return;
		}
	}

	public void view_continue_btn(Hashtable hash_param)
	{
		
	}
}
