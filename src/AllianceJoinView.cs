/*
 * Shows the join-result window. view_init caches the root's UIPlayTween, which may be absent.
 * view_open shows the root, plays the tween if it exists and picks the first-join or plain tab.
 * view_close only hides the root.
 */
using System.Collections;
using UnityEngine;

public class AllianceJoinView : WindowBaseView
{
    UIPlayTween m_play_tween;

    public override void view_init(Hashtable map)
    {
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open(Hashtable map)
    {
        // The map must hold "is_first" as a bool; a missing key unboxes null and throws.
        bool is_first = (bool)map["is_first"];
        m_ui_container[m_trans].active = true;
        if (m_play_tween != null) m_play_tween.Play(true);
        // A first join shows the free gems it brings; later joins show the plain notice.
        if (is_first)
        {
            m_ui_container["status_root"]["first_join_status"].SetTab();
            m_ui_container["first_join_status"]["gem_num_lb"].text = GameData.GetBasicFactor(5).ToString();
        }
        else
        {
            m_ui_container["status_root"]["join_status"].SetTab();
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        m_ui_container[m_trans].active = false;
        yield break;
    }
}
