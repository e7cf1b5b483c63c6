/*
 * Shows one of three pages in the reward window: a list of rewards, one material or one piece of
 * equipment. The action type the Ctl puts under KEY.ACTION_TYPE picks the page. view_init looks up
 * the pages and the list root once and registers the three pages with a TabGroup. Each page setter
 * then activates its own page by name, which hides the other two, and fills it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reward window: a reward list, one material, or one piece of equipment, as the Ctl's action type says.
/// </summary>
public class RewardShowView : WindowBaseView
{
    /// <summary>
    /// Names Prepare looks up; the three page names also serve as tab names, and
    /// TabGroup.SetTab(string) hides every page if no node carries the name.
    /// </summary>
    private static string[] needAddWidgetObj = {
        "reward_page",
        "matter_page",
        "equip_page",
        "reward_list_root"
    };

    private TabGroup m_page_tab_group = new TabGroup();
    private ObjInstantian m_reward_instant = new ObjInstantian();

    public RewardShowView() : base(){}

    public override void view_init(Hashtable map)
    {
        base.view_init(map);
        m_ui_container.Prepare(needAddWidgetObj);

        m_page_tab_group.AddTab(m_ui_container["reward_page"].transform);
        m_page_tab_group.AddTab(m_ui_container["matter_page"].transform);
        m_page_tab_group.AddTab(m_ui_container["equip_page"].transform);
        m_reward_instant.Init(m_ui_container["reward_list_root"].transform, 0f, 110f, 1);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        m_ui_container[m_trans].active = true;

        // Any action type other than matter or equip falls to the reward list, which then reads
        // KEY.REWARD_BRIEF.
        switch ((RewardShowCtl.SHOW_ACTION_TYPE)map[KEY.ACTION_TYPE])
        {
            case RewardShowCtl.SHOW_ACTION_TYPE.SHOW_MATTER:
                SetMatterPage((Matter)map[KEY.MAT_BRIEF]);
                break;
            case RewardShowCtl.SHOW_ACTION_TYPE.SHOW_EQUIP:
                SetEquipPage((SvrEquipment)map[KEY.SVR_EQUIP]);
                break;
            default:
                SetRewardPage((RewardShowBrief)map[KEY.REWARD_BRIEF]);
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        m_ui_container[m_trans].active = false;
        yield break;
    }

    void SetRewardPage(RewardShowBrief brief)
    {
        m_page_tab_group.SetTab("reward_page");

        List<Transform> tran_list = new List<Transform>();
        // Instantiate is given the reward count, and the loop indexes tran_list in step with
        // reward_list.
        m_reward_instant.Instantiate(brief.reward_list.Count, ref tran_list, true);
        for (int i = 0; i < brief.reward_list.Count; ++i)
        {
            Reward reward = brief.reward_list[i];
            m_ui_container[tran_list[i]]["reward_icon"].reward = reward;
            m_ui_container[tran_list[i]]["reward_name_desc"].text = reward.m_name;
            // "n0" formats with group separators and no decimals; for example, 12345 becomes
            // "x12,345" under an English culture.
            m_ui_container[tran_list[i]]["reward_num_desc"].text = "x" + reward.m_num.ToString("n0");
        }
    }

    void SetMatterPage(Matter matter)
    {
        m_page_tab_group.SetTab("matter_page");

        m_ui_container["matter_page"]["matter_icon"].icon = matter.m_icon_name;
        m_ui_container["matter_page"]["quality_icon"].icon = matter.m_quality_icon;
        m_ui_container["matter_page"]["matter_name_desc"].text = matter.m_name;
        m_ui_container["matter_page"]["matter_desc"].text = matter.m_desc;
        m_ui_container["matter_page"]["matter_num_desc"].text = "x" + matter.m_num.ToString("n0");
    }

    void SetEquipPage(SvrEquipment equip)
    {
        m_page_tab_group.SetTab("equip_page");

        m_ui_container["equip_page"]["equip_icon"].icon = equip.m_baisc.m_icon_name;
        m_ui_container["equip_page"]["quality_icon"].icon = equip.m_baisc.m_quality_icon;
        m_ui_container["equip_page"]["equip_name_desc"].text = equip.m_baisc.m_name;
        m_ui_container["equip_page"]["equip_desc"].text = equip.m_baisc.m_desc;
    }
}
