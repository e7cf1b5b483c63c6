/*
 * Drives the alliance broadcast window, which either shows the player's own alliance broadcast
 * while it is still running or lets the player compose a new one. view_init prepares the named
 * widgets and the tween. view_open plays the opening tween and builds the page from the adv_detail
 * entry of the parameter table. view_close reverses the tween and stops every pending invoke. In
 * display mode a one-second repeating invoke counts the remaining time down, and in send mode the
 * input field's callbacks keep a live preview and a character counter.
 */
using UnityEngine;
using System.Collections;

public class BroadcastView : WindowBaseView
{
    UIPlayTween m_play_tween = null;

    TabGroup m_broadcast_tab_group = new TabGroup();
    /// <summary>
    /// Widget names resolved by m_ui_container.Prepare before any of them is looked up by name
    /// below.
    /// </summary>
    static string[] needAddWidgetObj = new string[] {
        "send_broadcast_page",
        "bc_input",
        "send_broadcast_status",
        "display_broadcast_status"
    };
    
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);
        
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // The tween animates the window root itself, so opening and closing both play on m_trans.
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_broadcast_tab_group.AddTab(m_ui_container["send_broadcast_page"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        // 关闭窗口按钮是否可点击
        UiUtil.SetClickable(m_trans, true);

        m_ui_container[m_trans].active = true;

        m_play_tween.Play(true);

        // Set on every open so that the first touch on the input field clears the prefilled
        // template text once; see BCTouchCallback.
        first_open = true;

        // page_state is fixed at 0, so every open goes through SetSendBroadcastPage, which then
        // picks display or send mode.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
                {
                    SetSendBroadcastPage(hash_param);
                    break;
                }
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // 关闭窗口按钮是否可点击
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
            max_box_collider.enabled = true;

        if (m_play_tween != null)
            m_play_tween.Play(false);
        else
            m_ui_container[m_trans].active = false;

        // CancelInvoke with no argument stops every Invoke on this behaviour, including the
        // countdown started by SetDisplayBroadcast.
        CancelInvoke();

        yield break;
    }

    void SetSendBroadcastPage(Hashtable hash_param)
    {
        // close timer
        CancelInvoke("UpdateDisplayBroadcastPage");

        m_broadcast_tab_group.SetTab("send_broadcast_page");
        // Requires an adv_detail entry in hash_param; without it m_adv_detail is null and the
        // field reads below throw.
        m_adv_detail = (AdvDetail)hash_param["adv_detail"];
        AllianceBrief detail = new AllianceBrief();
        bool bFindInstance = false;
        // Display mode needs an advert of type 0 carrying an AllianceBrief whose id is the
        // player's alliance and whose end time is still ahead; an advert ending at game time 1000
        // qualifies at 999 but not at 1000.
        if (m_adv_detail.m_type == 0 && m_adv_detail.m_obj_param != null)
        {
            detail = (AllianceBrief)m_adv_detail.m_obj_param;
            if (detail.m_id == UserData.GetAllianceId() && 
                TimerManager.GameTime() < m_adv_detail.m_end_time)
            {
                bFindInstance = true;
                
                // 显示广播界面
                m_ui_container["display_broadcast_status"].SetTab();

                SetDisplayBroadcast(detail);
            }
        }

        // Any other advert, including another alliance's or an expired one, falls back to
        // composing a new broadcast for the player's own alliance.
        if (!bFindInstance)
        {
            detail = AllianceModel.GetSelfAllianceBrief();

            m_ui_container["send_broadcast_status"].SetTab();

            SetSendBroadcast(detail);
        }
    }

    void SetDisplayBroadcast(AllianceBrief detail)
    {
        // The title label takes nick and name joined by an ampersand as its single escape
        // argument.
        m_ui_container["broadcast_root"]["bc_title_desc"].text =
            DocmData.GetEscLabel(m_adv_detail.m_title, (
            detail.m_nick_name + "&" + detail.m_name));

        m_ui_container["broadcast_root"]["bc_bg_icon"].icon = m_adv_detail.m_bg_icon;

        // content
        m_ui_container["broadcast_root"]["bc_content_desc"].text = m_adv_detail.m_content;

        m_ui_container["broadcast_root"]["bc_icon"].icon = detail.m_flag_small_icon_name;

        // time
        long time_count = m_adv_detail.m_end_time - TimerManager.GameTime();
        // time_count is the seconds left; it is painted here so the label is right before the
        // first tick one second later.
        m_ui_container["time_root"]["time_desc"].text = Util.SecToDHMS(time_count);

        // tips
        string content_0 = UiUtil.InsertColorForString(1, DocmData.GetLabel(28287));
        string tips = DocmData.GetEscLabel(28254, content_0);
        m_ui_container["display_broadcast_status"]["bc_tips_lb"].text = UiUtil.InsertColorForString(20, tips);

        // timer
        InvokeRepeating("UpdateDisplayBroadcastPage", 1f, 1f);
    }

    void SetSendBroadcast(AllianceBrief detail)
    {
        // Template 0 supplies the title and the content, which serve both as the preview and as
        // the input's starting value.
        string content_param = DocmData.GetAdvContent(0);

        m_ui_container["broadcast_root"]["bc_title_desc"].text =
            DocmData.GetEscLabel(DocmData.GetAdvTitle(0), (detail.m_nick_name + "&" + detail.m_name));

        m_ui_container["broadcast_root"]["bc_bg_icon"].icon = DataUtil.GetIconName(105, 0);

        // content
        m_ui_container["broadcast_root"]["bc_content_desc"].text = content_param;

        m_ui_container["broadcast_root"]["bc_icon"].icon = detail.m_flag_small_icon_name;

        // tips
        string content_0 = UiUtil.InsertColorForString(18, DocmData.GetLabel(28288));
        string tips = DocmData.GetEscLabel(28251, content_0);
        m_ui_container["send_broadcast_status"]["input_tips_lb"].text = UiUtil.InsertColorForString(20, tips);

        m_ui_container["send_broadcast_status"]["bc_input"].touchCallBack = BCTouchCallback;
        m_ui_container["send_broadcast_status"]["bc_input"].inputCallBack = BCEditCallback;
        m_ui_container["send_broadcast_status"]["bc_input"].inputChange = BCChangeCallback;

        // Text, value and defaultText all hold the template until BCTouchCallback clears all three
        // on the first touch.
        m_ui_container["bc_input"].text = content_param;
        m_ui_container["bc_input"].input.value = content_param;
        m_ui_container["bc_input"].input.defaultText = content_param;

        // Shows basic factor 96 with group separators and no decimals, e.g. 1500 as 1,500 in an
        // English culture.
        m_ui_container["gem_root"]["gem_num_desc"].text = GameData.GetBasicFactor(96).ToString("n0");;
    }

    bool first_open = false;

    void BCTouchCallback()
    {
        // Only the first touch after an open clears the field; later touches keep what the player
        // typed.
        if (first_open)
        {
            first_open = false;
            m_ui_container["send_broadcast_status"]["bc_input"].text = string.Empty;
            m_ui_container["send_broadcast_status"]["bc_input"].input.value = string.Empty;
            m_ui_container["send_broadcast_status"]["bc_input"].input.defaultText = string.Empty;
        }
    }

    void BCEditCallback()
    {
        // Mirrors the input's current value into the preview content label.
        m_ui_container["broadcast_root"]["bc_content_desc"].text =
            m_ui_container["send_broadcast_status"]["bc_input"].input.value;
    }
    
    void BCChangeCallback()
    {
        // Shows the current length over 50, e.g. 12 characters as 12/50; the count is only
        // displayed here.
        int count = m_ui_container["send_broadcast_status"]["bc_input"].input.value.Length;

        m_ui_container["send_broadcast_status"]["input_desc"].text = count + "/50";
    }

    AdvDetail m_adv_detail;

    void UpdateDisplayBroadcastPage()
    {
        // Stops the countdown once the display block is hidden, for example after the page
        // switched to send mode.
        if (!m_ui_container["display_broadcast_status"].active)
        {
            CancelInvoke("UpdateDisplayBroadcastPage");
            return;
        }

        long time_count = m_adv_detail.m_end_time - TimerManager.GameTime();
        // Once the advert has run out, the timer stops and the Broadcast plugin's action_open is
        // asked to run again instead of showing a negative time.
        if (time_count < 0)
        {
            CancelInvoke("UpdateDisplayBroadcastPage");

            MsgManager.Broadcast(MsgHelper.Action("Broadcast", "action_open"), null);
            return;
        }

        m_ui_container["display_broadcast_status"]["time_root"]["time_desc"].text = Util.SecToDHMS(time_count);
    }

}
