/*
 * View for the leave confirmation. It caches the UIPlayTween in view_init, activates the root and
 * sets the warning icon on open, and plays the tween forward on open and backward on close.
 */
using System.Collections;
using UnityEngine;

public class AllianceLeaveView : WindowBaseView
{
    UIPlayTween m_play_tween;

    public AllianceLeaveView()
    {

    }

    public override void view_init( Hashtable map)
    {
     
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open( Hashtable map)
    {
        Util.SetActive(m_trans, true);
        // The tween is optional; without it the root is simply shown.
        if (m_play_tween != null) m_play_tween.Play(true);

        m_ui_container[m_trans]["warnning_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 18);
        yield return false;
    }

    public override IEnumerator view_close( Hashtable map)
    {
        if (m_play_tween != null) m_play_tween.Play(false);
        // Close only plays the tween backward and does not deactivate the root itself.
        yield return false;
    }
}
