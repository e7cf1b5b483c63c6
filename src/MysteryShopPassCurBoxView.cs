/*
 * Renders the coin-cost confirm box. It plays the open tween, writes the prompt text and the cost,
 * and shows either the pass button or the cant-pass button according to the flag the controller
 * supplied. Closing reverses the tween, or hides the root directly when no tween component was
 * found.
 */
using UnityEngine;
using System.Collections;

public class MysteryShopPassCurBoxView : WindowBaseView
{	
    UIPlayTween 				play_tween;
    TabGroup                    m_btn_tab = new TabGroup();
    static string[] needAddWidgetObj = new string[]
    {
        "tetle_desc",
        "remind_desc",
        "cost_desc",
        "pass_btn",
        "cant_pass_btn"
    };

    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();
        m_ui_container.Prepare(needAddWidgetObj);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans,true);
        play_tween.Play (true);

        InitStaticInfo(map);

        yield break;
    }

	void InitStaticInfo (Hashtable map)
    {
        // The casts rely on the controller having added content, is_can_pass and need_coin; a
        // missing is_can_pass or need_coin key makes the unboxing cast throw.
        string content = (string)map["content"];
        m_ui_container["remind_desc"].text = content;

        bool is_can_pass = (bool)map["is_can_pass"];
        int need_coin = (int)map["need_coin"];

        if (is_can_pass) {
            m_ui_container["pass_btn"].SetTab();
            m_ui_container["cost_desc"].text = Util.LongValueToCommaString(need_coin);
            // Colour index 0 marks an affordable cost and index 2 an unaffordable one; the cost
            // text is the same in both branches.
            m_ui_container["cost_desc"].color = UiUtil.GetEnumColor(0);
        } else {
            m_ui_container["cant_pass_btn"].SetTab();
            m_ui_container["cost_desc"].text = Util.LongValueToCommaString(need_coin);
            m_ui_container["cost_desc"].color = UiUtil.GetEnumColor(2);
        }
	}

    public override IEnumerator view_close(Hashtable hash_param)
    {
        if(play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        yield break;
    }

    IEnumerator view_topright_btn(Hashtable hash_param)
    {
        if(play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        
        yield break;
    }
}
