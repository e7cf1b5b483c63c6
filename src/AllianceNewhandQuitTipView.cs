/*
 * Shows the newhand quit tip. view_init registers tip_page in a one-tab group and points the
 * window's UIPlayTween at the window itself. view_open makes the window clickable, activates it,
 * plays the tween forward and selects the tip page, and view_close turns clicks off and plays the
 * tween in reverse.
 */
using System.Collections;
using UnityEngine;

public class AllianceNewhandQuitTipView : WindowBaseView
{
    private UIPlayTween m_play_tween;
    private TabGroup m_alliance_newhand_quit_tip_tab_group = new TabGroup();

    private static string[] needAddWidgetObj = {
                                                   	"tip_page"
                                               };

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_alliance_newhand_quit_tip_tab_group.AddTab(m_ui_container["tip_page"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // page_state is fixed at 0, so the switch always shows the tip page.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
                SetTipPage(hash_param);
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // The collider returned by SetClickable is switched back on right after clicks are
        // disabled.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        // With a tween present only the reverse play runs here and the container is not
        // deactivated; without one the container is hidden directly.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        // Cancels any Invoke calls still pending on this component.
        CancelInvoke();
        yield break;
    }

    private void SetTipPage(Hashtable hash_param)
    {
        m_alliance_newhand_quit_tip_tab_group.SetTab("tip_page");
    }
}
