/*
 * Renders the rally lock window from the items its controller adds. Each open shows the window,
 * plays the open tween and fills the single lock page. For the private and the public item, it
 * shows the owned count when at least one is owned, and the price otherwise. A one-second
 * repeating timer starts on each fill and cancels itself once the page is inactive. The view_*
 * button hooks do nothing, because the controller handles those buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RallyLockView : WindowBaseView
{
    UIPlayTween m_play_tween;

    /// <summary>
    /// The lock page widget registered by Prepare so it can be looked up by name.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]{
                                                                "RallyLock_page",
                                                         };
    TabGroup m_rallly_lock_tab_group = new TabGroup();

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // The tween is pointed at the window's own object, so playing it shows or hides the whole
        // window.
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_rallly_lock_tab_group.AddTab(m_ui_container["RallyLock_page"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play();

        // Fixed to the only state, so the switch always fills the lock page.
        int page_state = (int)RallyLockPageStatus.RALLYLOCK_PAGE_STATE;

        switch (page_state)
        {
            case (int)RallyLockPageStatus.RALLYLOCK_PAGE_STATE:
                SetRallyLockPage(hash_param);
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (null != max_box_collider)
        {
            max_box_collider.enabled = true;
        }

        if (null != m_play_tween)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    private void SetRallyLockPage(Hashtable hash_param)
    {
        // The old timer is cancelled before the new InvokeRepeating, so reopening does not stack
        // timers.
        CancelInvoke("UpdateRallyLockPage");
        m_rallly_lock_tab_group.SetTab("RallyLock_page");

        m_ui_container["pop_window_frame"]["window_title_desc"].text = DocmData.GetLabel((int)StrDictionary.LblId.LK_ALLIANCE_RALLY_LOCK_TITLE);

        // Both items are cast without checks and must be supplied by the controller.
        Item private_item = (Item)hash_param["private_item"];
        Item public_item = (Item)hash_param["public_item"];

        // An owned count above 0 shows the use tab with that count. A count of 0 shows the buy tab
        // with m_price instead.
        if (private_item.m_own > 0)
        {
            m_ui_container["private_status_root"]["can_use_status"].SetTab();
            m_ui_container["private_status_root"]["can_use_status"]["desc"].text = private_item.m_own.ToString();
        }
        else
        {
            m_ui_container["private_status_root"]["buy_status"].SetTab();
            m_ui_container["private_status_root"]["buy_status"]["need_desc"].text = Util.LongValueToCommaString(private_item.m_price);
        }

        if (public_item.m_own > 0)
        {
            m_ui_container["public_status_root"]["can_use_status"].SetTab();
            m_ui_container["public_status_root"]["can_use_status"]["desc"].text = public_item.m_own.ToString();
        }
        else
        {
            m_ui_container["public_status_root"]["buy_status"].SetTab();
            m_ui_container["public_status_root"]["buy_status"]["need_desc"].text = Util.LongValueToCommaString(public_item.m_price);
        }        

        // First tick after one second, then every second.
        InvokeRepeating("UpdateRallyLockPage", 1.0f, 1.0f);
    }

    void UpdateRallyLockPage()
    {
        // The tick only stops itself once the page is hidden. It does no other work.
        if (!m_ui_container["RallyLock_page"].active)
        {
            CancelInvoke("UpdateRallyLockPage");
            return;
        }
    }


    /// <summary>
    /// Empty view hooks. The matching controller actions do the work.
    /// </summary>
    public void view_close_btn(Hashtable hash_param)
    {

    }

    public void view_private_btn(Hashtable hash_param)
    {
    }
    public void view_unlock_btn(Hashtable hash_param)
    {
    }
    public void view_public_btn(Hashtable hash_param)
    {
    }
    public void view_buy_btn(Hashtable hash_param)
    {

    }


}
