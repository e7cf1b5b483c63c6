/*
 * Drives the beginner guide on screen, one step at a time. view_open takes the GuidUtil from the
 * open map and shows the first step. Each button or waiting-message handler then calls
 * MoveToNextStep, which either sets up the widgets for the next GuideStep or, once GuidUtil
 * reports it is finished, starts FinishGuide. FinishGuide reports the stage to the server and
 * closes the window only if the server answers without error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Beginner guide window: shows the steps of the current stage one by one (caption, mask, arrow,
/// fake click on the step's target) and reports the stage finished when the last step is done.
/// </summary>
public class NewHandGuideView : WindowBaseView
{
	/// <summary>
	/// Set in view_open and read on every advance, so the handlers expect view_open to have run
	/// first.
	/// </summary>
	private GuidUtil	m_guide_util;
	/// <summary>
	/// The step that NextStep returned last; view_fake_click_button reads its click target and its
	/// message receiver from it.
	/// </summary>
	private GuideStep	m_guide_step;

	/// <summary>
	/// These widgets are registered in view_init; InitCurStep and the hide handler look them up by
	/// these names.
	/// </summary>
	private static string[]	needAddWidgetObj = {
				"ui_mask_layer_hide",
				"new_hand_caption",
				"arrow_root",
				"ui_mask_layer",
				"fake_click_button"
		};

	public override void view_init(Hashtable map)
	{
		window_depth = 86;
		base.view_init(map);
		m_ui_container.Prepare(needAddWidgetObj);
	}

	public override IEnumerator view_open(Hashtable map)
	{
		m_ui_container[m_trans].active = true;
		MsgManager.Broadcast(MsgHelper.Action("Mask", "action_close"), new Hashtable());

		// A missing entry leaves this null; an entry of another type throws on the cast.
		m_guide_util = (GuidUtil)map["guide_util"];
		MoveToNextStep();
		yield break;
	}

	public override IEnumerator view_close(Hashtable map)
	{
		m_ui_container[m_trans].active = false;
		yield break;
	}

	private void MoveToNextStep()
	{
		// Finish is checked before a step is taken, so a guide with no steps left goes straight to
		// the stage report.
		if (m_guide_util.IsFinish())
		{
			StartCoroutine(FinishGuide());
			return;
		}
		m_guide_step = m_guide_util.NextStep();
		InitCurStep(m_guide_step);
	}

	private void InitCurStep(GuideStep step)
	{
		// A step with a click target hides the caption's next button and may show the arrow and
		// the fake click.
		bool has_target = !string.IsNullOrEmpty(step.m_click_object);

		m_ui_container["new_hand_caption"].active = step.m_caption_status != 0;
		m_ui_container["new_hand_caption"]["new_hand_desc"].text = DocmData.GetGuideLabel(step.m_label_id);
		// An empty icon name falls back to guide person icon 1.
		m_ui_container["new_hand_caption"]["speaker_icon"].icon = string.IsNullOrEmpty(step.m_icon_name) ? DataUtil.GetIconName(ICON_TYPE.NEW_HAND_GUIDE_PEOPLE, 1) : step.m_icon_name;
		m_ui_container["new_hand_caption"]["new_hand_caption_next_button"].active = step.m_show_caption_button && !has_target;

		m_ui_container["ui_mask_layer"].active = step.m_show_mask_layer != 0;
		// A non-zero black layer makes the mask opaque; otherwise its alpha is 0.01.
		m_ui_container["ui_mask_layer"].alpha = step.m_black_layer != 0 ? 1f : 0.01f;
		// Shown again on each step, because view_ui_mask_layer_hide turns it off.
		m_ui_container["ui_mask_layer_hide"].active = true;
		m_ui_container["arrow_root"].active = has_target && step.m_show_arrow != 0;
		m_ui_container["fake_click_button"].active = has_target && step.m_show_fake_click != 0;
	}

	private IEnumerator FinishGuide()
	{
		int stage = m_guide_util.GetCurStage();
		MdNetParam param = GuideModel.Finish(stage);
		yield return StartCoroutine(NetProtocol.SyncRequest(param));
		// On a non-zero error code, no guide_end is sent and the window stays open.
		if (NetProtocol.GetErrCode(param, true) != 0)
		{
			yield break;
		}
		MsgManager.Broadcast(MsgHelper.Action("system", "guide_end"), null);
		MsgManager.Broadcast(MsgHelper.Action("NewHandGuide", "action_close"), new Hashtable());
	}

	//点击遮罩外的区域
	public void view_ui_mask_layer_hide(Hashtable map)
	{
		m_ui_container["ui_mask_layer_hide"].active = false;
	}

	//隐藏按钮响应: 点到引导的目标
	public void view_fake_click_button(Hashtable map)
	{
		// An empty receiver name falls back to the click object; the step advances whether or not
		// GameObject.Find finds the target.
		string receiver = string.IsNullOrEmpty(m_guide_step.m_msg_recev_obj) ? m_guide_step.m_click_object : m_guide_step.m_msg_recev_obj;
		GameObject target = GameObject.Find(receiver);
		if (target != null)
		{
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		MoveToNextStep();
	}

	public void view_new_hand_caption_next_button(Hashtable map)
	{
		MoveToNextStep();
	}

	public void view_continue_button(Hashtable map)
	{
		MoveToNextStep();
	}

	public void view_new_hand_caption_ok_button(Hashtable map)
	{
		MoveToNextStep();
	}

	public void view_guide_finish(Hashtable map)
	{
		// Reports the stage at once, skipping any steps that are left.
		StartCoroutine(FinishGuide());
	}

	public void view_waiting_task_over(Hashtable map)
	{
		MoveToNextStep();
	}

	public void view_waiting_march_over(Hashtable map)
	{
		MoveToNextStep();
	}

	public void view_waiting_map_get_over(Hashtable map)
	{
		MoveToNextStep();
	}
}
