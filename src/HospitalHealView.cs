/*
 * Heal popup for one wounded troop type, filled from the "brief" and "detail" entries of the map.
 * The slider and the number input both feed SetHealNum, each setting the other, so both always
 * show the same count. That count, kept between 0 and the owned wounded, drives the time, gem and
 * resource labels, which are recomputed on every change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//医院-治疗
public class HospitalHealView : WindowBaseView
{
    /// <summary>
    /// Set in view_open; the callbacks read it, so they must not fire before the window opens.
    /// </summary>
    TroopWoundedBrief m_brief;
    TroopDetail m_detail;
    ObjInstantian m_resource_list = new ObjInstantian();

    public override void view_init(Hashtable map)
    {
        m_ui_container["heal_slider"].sliderCallBack = OnHealSliderChange;
        m_ui_container["heal_slider_input"].inputChange = HealInputOverCallBack;
        m_resource_list.Init(m_ui_container["resource_req_list"].transform);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        m_brief = (TroopWoundedBrief)map["brief"];
        m_detail = (TroopDetail)map["detail"];
        m_ui_container["item_icon"].icon = m_brief.m_icon_name;
        m_ui_container["item_name"].text = m_brief.m_name;
        m_ui_container["item_own_lb"].text = Util.LongValueToCommaString(m_brief.m_own);
        // The start count is the per-batch limit, at least 1, capped by the owned wounded: with 50
        // owned and a limit of 20 it starts at 20 and the slider at 0.4. With a limit of 0 it
        // starts at min(own, 1).
        int num = Mathf.Min(m_brief.m_own, Mathf.Max(m_detail.m_max_train_num, 1));
        // With nothing owned the slider is set to 0, which avoids dividing by zero.
        m_ui_container["heal_slider"].sliderValue = m_brief.m_own > 0 ? (float)num / m_brief.m_own : 0;
        SetHealNum(num);
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        m_ui_container[m_trans].active = false;
        yield break;
    }

    IEnumerator view_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("HospitalHeal", "action_close"), new Hashtable());
        yield break;
    }

    IEnumerator view_stats_btn(Hashtable map)
    {
        Hashtable param = new Hashtable();
        param.Add("troop_id", map["troop_id"]);
        param.Add("display_dismiss_status", false);
        MsgManager.Broadcast(MsgHelper.Action("TroopDetail", "action_open"), param);
        yield break;
    }

    void OnHealSliderChange()
    {
        // The fraction maps back to a count: 50 owned at 0.3 gives 15.
        SetHealNum(Mathf.RoundToInt(m_brief.m_own * m_ui_container["heal_slider"].sliderValue));
    }

    void HealInputOverCallBack()
    {
        int num;
        // Text that does not parse counts as 0.
        if (!int.TryParse(m_ui_container["heal_slider_input"].input.value, out num))
        {
            num = 0;
        }
        // Clamping keeps typed counts within what is owned, so 80 typed with 50 owned becomes 50.
        num = Mathf.Clamp(num, 0, m_brief.m_own);
        m_ui_container["heal_slider"].sliderValue = m_brief.m_own > 0 ? (float)num / m_brief.m_own : 0;
        SetHealNum(num);
    }

    /// <summary>
    /// The count, its time, gem price and the resources it needs; rows carry their requirement index.
    /// </summary>
    void SetHealNum(int num)
    {
        m_ui_container["heal_slider_input"]["num_lb"].text = Util.LongValueToCommaString(num);
        m_ui_container["time_lb"].text = Util.SecToDHMS(HospitalModel.GetRealTrainTime(m_detail.m_id, num));
        m_ui_container["gem_lb"].text = Util.LongValueToCommaString(HospitalModel.GetHealGems(m_detail.m_id, num));
        List<Transform> rows = new List<Transform>();
        // Reuses the row pool so there is exactly one row per requirement.
        m_resource_list.Instantiate(m_detail.m_requirement.Count, ref rows);
        for (int i = 0; i < m_detail.m_requirement.Count; i++)
        {
            Requirement req = HospitalModel.UpdateRequirementMeet(m_detail.m_requirement[i], num);
            Transform row_trans = rows[i];
            row_trans.name = Util.AddParam(i) + "resource_item";
            UITransform row = m_ui_container[row_trans];
            row["item_icon"].icon = req.m_icon_name;
            row["need_lb"].text = Util.LongValueToCommaString(req.m_own) + "/" + Util.LongValueToCommaString(req.m_require);
            // A requirement the player cannot meet for this count turns red.
            row["need_lb"].color = req.m_meeted ? Color.white : Color.red;
        }
    }
}
