/*
 * Drives the post window's UI: view_init wires the text box callbacks and reads its character
 * limit, view_open clears the text, focuses the input and plays the open tween, and view_close
 * reverses the tween. InputChange keeps the send buttons and the character counter in step with
 * the typed text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PostNoticeView : WindowBaseView
{
    // Use this for initialization
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_alliancedescription_scroll_view.Init(m_ui_container["alliancedescription_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        m_ui_container["alliancedescription_scroll_view"]["text_box"].inputChange = InputChange;
        m_ui_container["alliancedescription_scroll_view"]["text_box"].touchCallBack = TouchCalllBack;
        m_ui_container["alliancedescription_scroll_view"]["text_box"].inputCallBack = InputCalllBack;

        // The counter's maximum is the input's own character limit, so the count and the field
        // agree.
        MAX_CONTENT_NUM = m_ui_container["alliancedescription_scroll_view"]["text_box"].input.characterLimit;

    }

    private static string[] needAddWidgetObj = new string[] {
        "root_page"
	};

    private UIPlayTween m_play_tween;
    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        SetRootPage(hash_param);

        // Selecting the text box and calling its OnClick puts input focus there as the window
        // opens.
        UICamera.selectedObject = m_ui_container["alliancedescription_scroll_view"]["text_box"].gameObject;
        m_ui_container["alliancedescription_scroll_view"]["text_box"].input.OnClick();
        // Send starts hidden; SetRootPage's call to InputChange sets the same state for the
        // cleared text.
        m_ui_container["send_btn"].active = false;
        m_ui_container["not_send_btn"].active = true;

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Clicks are blocked while closing, and the collider returned by SetClickable is
        // re-enabled.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
            max_box_collider.enabled = true;
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            // Without a tween the window object is hidden directly.
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    CameraView m_alliancedescription_scroll_view = new CameraView();

    private void SetRootPage(Hashtable hash_param)
    {
        m_ui_container["alliancedescription_scroll_view"]["text_box"].input.value = string.Empty;
        m_ui_container["alliancedescription_scroll_view"]["alliance_desc"].text = string.Empty;
        // Refreshes buttons and counter for the cleared text, giving a count of 0 over the limit.
        InputChange();
        m_alliancedescription_scroll_view.UpdateView(true, false, true);
    }

    private int MAX_CONTENT_NUM;

    private void InputChange()
    {
        // The label text, not the input value, decides whether there is anything to send.
        string content_str = m_ui_container["alliancedescription_scroll_view"]["alliance_desc"].text;

        if (string.IsNullOrEmpty(content_str))
        {
            m_ui_container["send_btn"].active = false;
            m_ui_container["not_send_btn"].active = true;
        }
        else
        {
            m_ui_container["send_btn"].active = true;
            m_ui_container["not_send_btn"].active = false;
        }

        int content_num = content_str.Length;
        string num_str;

        // At or over the limit the count gets its own colour inside the overall one: with a limit
        // of 200 and 200 characters, 200 is wrapped by InsertColorForString with 2, then the whole
        // 200/200 with 0.
        if (content_num >= MAX_CONTENT_NUM)
        {
            num_str = UiUtil.InsertColorForString(0, UiUtil.InsertColorForString(2, content_num.ToString())
                              + "/" + MAX_CONTENT_NUM);

        }
        else
        {
            num_str = UiUtil.InsertColorForString(0, content_num + "/" + MAX_CONTENT_NUM);
        }

        m_ui_container["bg_root"]["text_desc"].text = num_str;
    }

    void TouchCalllBack()
    {
        // On touch the window shifts by 200 and the native edit box is placed over desc_widget;
        // InputCalllBack shifts it back to 0.
        Util.ChangeWindowPos("PostNotice", 200, false);
        m_ui_container["alliancedescription_scroll_view"]["text_box"].nativeEdit.SetRectNative(m_ui_container["alliancedescription_scroll_view"]["text_box"]["desc_widget"].transform);
    }

    void InputCalllBack()
    {
        Util.ChangeWindowPos("PostNotice", 0, false);
    }
}
