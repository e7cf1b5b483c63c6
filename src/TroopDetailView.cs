/*
 * Fills the troop detail window from the open parameters: "brief" gives icon, name, description
 * and count, "detail" gives the base stats, and "buff" gives the percentage bonuses. Without a
 * "detail" entry only the window and the dismiss button state are set. Closing broadcasts the
 * TroopDetail close action.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// View of the troop detail window: stats, buffs and the dismiss count of one troop type.
/// </summary>
public class TroopDetailView : WindowBaseView
{
    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        // Set before the "detail" check, so the dismiss button state is applied even when no troop
        // data is passed.
        m_ui_container["dismiss_btn"].active = (bool)map["display_dismiss_status"];
        if (!map.ContainsKey("detail"))
        {
            yield break;
        }
        TroopBrief brief = (TroopBrief)map["brief"];
        TroopDetail detail = (TroopDetail)map["detail"];
        TroopBuff buff = (TroopBuff)map["buff"];
        TroopAttribute attr = detail.m_attribute;
        m_ui_container["troop_icon"].icon = brief.m_icon_name;
        m_ui_container["troop_name"].text = brief.m_name;
        m_ui_container["troop_desc"].text = brief.m_desc;
        m_ui_container["own_lb"].text = Util.LongValueToCommaString(brief.m_own);
        // Each stat line is the base value followed by its buff suffix, e.g. attack 120 with buff
        // 15 gives "120 +15%".
        m_ui_container["attack_lb"].text = attr.m_star_attack + GetBuffText(buff.m_troop_attack_buff);
        m_ui_container["defense_lb"].text = attr.m_star_denfense + GetBuffText(buff.m_troop_defense_buff);
        m_ui_container["life_lb"].text = attr.m_star_health + GetBuffText(buff.m_troop_life_buff);
        m_ui_container["speed_lb"].text = attr.m_star_speed + GetBuffText(buff.m_troop_speed_buff);
        m_ui_container["load_lb"].text = attr.m_load + GetBuffText(buff.m_troop_load_buff);
        m_ui_container["upkeep_lb"].text = attr.m_upkeep + GetBuffText(buff.m_troop_upkeep_buff);
        m_ui_container["power_lb"].text = attr.m_force.ToString();
        m_ui_container["num_lb"].text = Util.LongValueToCommaString(brief.m_own);
    }

    public void view_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("TroopDetail", "action_close"), new Hashtable());
    }

    private string GetBuffText(float buff)
    {
        // A buff of zero or less adds nothing, so unbuffed stats show the bare number.
        return buff > 0 ? " +" + buff + "%" : string.Empty;
    }
}
