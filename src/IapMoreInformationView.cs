/*
 * Reads one IapPromoteBrief from the "ipb" map entry and writes it into labels. The gem line shows
 * the sum of bought and bonus gems; 500 plus 100 gives 600. The time left is the bundle's end time
 * minus the current game time. Reward rows come from a pooled list, with one row per bonus entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Detail popup of one bundle: name, description, gems, every reward and the price on the buy button.
/// </summary>
public class IapMoreInformationView : WindowBaseView
{
    private ObjInstantian m_reward_list = new ObjInstantian();

    public override void view_init(Hashtable map)
    {
        m_ui_container.Prepare(new string[] { "win_title", "description", "gems_icon", "item_value_desc", "time_left_desc", "buy_btn", "reward_list_root" });
        // The reward rows are pooled under reward_list_root and reused on each open.
        m_reward_list.Init(m_ui_container["reward_list_root"].transform, 65f);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        IapPromoteBrief ipb = (IapPromoteBrief)map["ipb"];
        m_ui_container[m_trans].active = true;
        m_ui_container["win_title"].text = ipb.m_name;
        m_ui_container["description"].text = ipb.m_desc;
        m_ui_container["gems_icon"].icon = ipb.m_icon_name;
        m_ui_container["item_value_desc"].text = DocmData.GetEscLabel(37027, Util.LongValueToCommaString(ipb.m_get_gems + ipb.m_present_gems));
        // The time left is counted from the game clock, so it is a snapshot taken at open time.
        m_ui_container["time_left_desc"].text = Util.SecToDHMS(ipb.m_end_time - TimerManager.GameTime());
        m_ui_container["buy_btn"]["buy_btn_desc"].text = ipb.m_price;

        List<Transform> reward_list = new List<Transform>();
        m_reward_list.Instantiate(ipb.m_bonus_list.Count, ref reward_list, true);
        for (int i = 0; i < reward_list.Count; i++)
        {
            Reward reward = ipb.m_bonus_list[i];
            // Each row is renamed so that its name carries the reward id as a param.
            reward_list[i].name = Util.AddParam(reward.m_id) + "reward_item";
            m_ui_container[reward_list[i]]["reward_icon"].reward = reward;
            m_ui_container[reward_list[i]]["reward_name_lb"].text = reward.m_name;
            m_ui_container[reward_list[i]]["reward_num_lb"].text = Util.LongValueToCommaString(reward.m_num);
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        m_ui_container[m_trans].active = false;
        yield break;
    }
}
