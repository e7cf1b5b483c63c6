/*
 * Shows the rating prompt with its reward count, animating it in and out with a UIPlayTween aimed
 * at the window root.
 */
using System.Collections;
using UnityEngine;

public class RateView : WindowBaseView
{
    UIPlayTween play_tween;

    public RateView()
    {
    }

    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();
        play_tween.tweenTarget = m_trans.gameObject;

        string[] widget_string =
        {
            "reward_value_lb"
        };
        m_ui_container.Prepare(widget_string);
    }
    public override void view_uninit(Hashtable map)
    {
        base.view_uninit(map);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        // A map without reward_count leaves the window hidden, so the controller's count is
        // required to show it.
        if (map.ContainsKey("reward_count"))
        {
            int count = (int)map["reward_count"];
            m_ui_container["reward_value_lb"].text = count.ToString();
        }
        else
        {
            yield break;
        }
        
        m_ui_container[m_trans].active = true;
        play_tween.Play(true);
        yield return false;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        // Without a tween the root is hidden directly; with one, only the backward play runs here.
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield return false;
    }
}
