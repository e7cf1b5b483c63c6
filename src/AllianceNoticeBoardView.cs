/*
 * Shows the alliance notice board. It opens on the read tab with the notice text, and the edit
 * button is shown only when AllianceModel.CanManageAlliance allows. view_desc_edit_button switches
 * to the edit tab, and view_close hides the root.
 */
using System.Collections;
using UnityEngine;

public class AllianceNoticeBoardView : WindowBaseView
{
    UIPlayTween m_play_tween;

    public override void view_init(Hashtable map)
    {
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open(Hashtable map)
    {
        AllianceDetail ad = (AllianceDetail)map["alliance_detail"];
        m_ui_container[m_trans].active = true;
        if (m_play_tween != null) m_play_tween.Play(true);
        // Opens read-only; only leaders and officers get the edit button.
        m_ui_container["status_root"]["notice_read_status"].SetTab();
        m_ui_container["notice_read_status"]["notice_desc"].text = ad.m_notice;
        m_ui_container["notice_read_status"]["desc_edit_button"].active = AllianceModel.CanManageAlliance();
        // The edit box is filled on open, so switching to edit starts from the current notice.
        m_ui_container["status_root"]["notice_edit_status"]["itme_text_box"].input.value = ad.m_notice;
        yield break;
    }

    public void view_desc_edit_button(Hashtable map)
    {
        // Only the tab changes here; the text is not saved by this view.
        m_ui_container["notice_edit_status"].SetTab();
    }

    public override IEnumerator view_close(Hashtable map)
    {
        m_ui_container[m_trans].active = false;
        yield break;
    }
}
