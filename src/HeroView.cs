/*
 * Draws the hero window's four pages. view_init puts the page roots into one tab group and the two
 * skill tabs into another, and readies the row makers for experience items, skills and plans.
 * view_open plays the tween and broadcasts the HeroCtl page action for the given status; that
 * action answers through the view_* methods here, which switch the tab and fill the page.
 * SetHeroInfo, SetEquips and SetTechItems are shared by several of these calls. m_hero_plan_detail
 * is saved by view_hero_page and read when the plan list expands, so the hero page must be drawn
 * before its plan list can open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroView : WindowBaseView
{
    /// <summary>
    /// The window root's tween; it plays forward on open and backward on close or back.
    /// </summary>
    UIPlayTween play_tween;
    /// <summary>
    /// Only one page is shown at a time, chosen by SetTab.
    /// </summary>
    TabGroup m_page_tab = new TabGroup();
    TabGroup m_skill_tab = new TabGroup();
    /// <summary>
    /// The row makers build rows under their list roots and fill the matching lists below with the
    /// rows they made.
    /// </summary>
    ObjInstantian m_exp_item_obj = new ObjInstantian();
    ObjInstantian m_tech_item_obj = new ObjInstantian();
    ObjInstantian m_plan_item_obj = new ObjInstantian();
    List<Transform> m_exp_item_list = new List<Transform>();
    List<Transform> m_tech_item_list = new List<Transform>();
    List<Transform> m_plan_item_list = new List<Transform>();
    /// <summary>
    /// Null until view_hero_page has run.
    /// </summary>
    HeroPlanDetail m_hero_plan_detail;
    /// <summary>
    /// 0 for the skill tab and 1 for the monster skill tab; it picks which remaining-points label
    /// view_refresh_skill_point updates.
    /// </summary>
    int m_skill_tab_idx = 0;

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare before any of them is looked up by name.
    /// </summary>
    static string[] needAddWidgetObj = {
        "hero_page",
        "select_equipment_page",
        "buy_experience_page",
        "skill_tree_page",
    };

    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();
        m_ui_container.Prepare(needAddWidgetObj);

        // The four pages follow the Ctl's status: 0 hero, 1 equipment, 2 experience, 3 skill tree.
        m_page_tab.AddTab(m_ui_container["hero_page"].transform);
        m_page_tab.AddTab(m_ui_container["select_equipment_page"].transform);
        m_page_tab.AddTab(m_ui_container["buy_experience_page"].transform);
        m_page_tab.AddTab(m_ui_container["skill_tree_page"].transform);
        // Both skill tabs sit inside the skill tree page.
        m_skill_tab.AddTab(m_ui_container["skill_tree_page"]["skill_tab"].transform);
        m_skill_tab.AddTab(m_ui_container["skill_tree_page"]["monster_skill_tab"].transform);

        m_exp_item_obj.Init(m_ui_container["buy_experience_page"]["exp_item_list_root"].transform);
        m_tech_item_obj.Init(m_ui_container["skill_tree_page"]["tech_item_list_root"].transform);
        m_plan_item_obj.Init(m_ui_container["hero_page"]["plan_list_root"].transform);
    }

    /// <summary>
    /// The page itself is drawn by the Ctl's page action for the status it passed.
    /// </summary>
    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        play_tween.Play(true);

        Hashtable param = new Hashtable();
        // map must carry an int status; any value other than 1, 2 or 3 opens the hero page.
        switch ((int)map["status"])
        {
            case 1:
                // The equipment page is given the slot position it was opened for.
                param.Add("pos", map["pos"]);
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_select_equipment_page"), param);
                break;
            case 2:
                // re_pos defaults to true when the caller gave none.
                param.Add("re_pos", map.ContainsKey("re_pos") ? map["re_pos"] : true);
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_buy_experience_page"), param);
                break;
            case 3:
                param.Add("re_pos", map.ContainsKey("re_pos") ? map["re_pos"] : true);
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_skill_tree_page"), param);
                break;
            default:
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), param);
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        play_tween.Play(false);
        yield break;
    }

    IEnumerator view_back_btn(Hashtable map)
    {
        // Back plays the same closing tween as close.
        play_tween.Play(false);
        yield break;
    }

    void view_hero_page(Hashtable map)
    {
        m_page_tab.SetTab(m_ui_container["hero_page"].transform);
        m_hero_plan_detail = (HeroPlanDetail)map["hero_plan_detail"];
        SetHeroInfo((PlayerDetail)map["hero_detail"]);
        SetEquips((List<HeroEquip>)map["hero_equip_list"]);
        m_ui_container["hero_page"]["plan_name_lb"].text = m_hero_plan_detail.m_cur_plan_name;
        // The plan list starts collapsed each time the hero page is drawn.
        m_ui_container["hero_page"]["plan_list_root"].active = false;
    }

    void view_hero_select_equipment_page(Hashtable map)
    {
        m_page_tab.SetTab(m_ui_container["select_equipment_page"].transform);
    }

    void view_hero_buy_experience_page(Hashtable map)
    {
        m_page_tab.SetTab(m_ui_container["buy_experience_page"].transform);
        SetHeroInfo((PlayerDetail)map["hero_detail"]);
        List<Item> item_list = (List<Item>)map["item_list"];
        // Makes exactly as many rows as there are items.
        m_exp_item_obj.Instantiate(item_list.Count, ref m_exp_item_list, true);
        for (int i = 0; i < item_list.Count; i++)
        {
            // The Ctl reads the item id from the row, three parents above use_btn and buy_use_btn.
            UITransform row = m_ui_container[m_exp_item_list[i]];
            row.transform.name = Util.AddParam(item_list[i].m_id) + "exp_item";
            row["exp_item_name_lb"].text = item_list[i].m_name;
            row["exp_item_icon"].icon = item_list[i].m_icon_name;
            // The two states are exclusive: an item with m_own above 0 shows its count and the use
            // button, and otherwise its price and the buy-and-use button.
            row["item_status"]["owned_status"].active = item_list[i].m_own > 0;
            row["item_status"]["need_buy_status"].active = item_list[i].m_own <= 0;
            row["item_status"]["owned_status"]["own_num_lb"].text = item_list[i].m_own.ToString();
            row["item_status"]["owned_status"]["use_btn"].active = true;
            // The price is read live from ItemModel each time the page is drawn.
            row["item_status"]["need_buy_status"]["price_lb"].text = ItemModel.GetItemNowPrice(item_list[i].m_id).ToString();
            row["item_status"]["need_buy_status"]["buy_use_btn"].active = true;
        }
    }

    void view_hero_skill_tree_page(Hashtable map)
    {
        m_page_tab.SetTab(m_ui_container["skill_tree_page"].transform);
        // Missing point counts show as "0".
        m_ui_container["skill_tree_page"]["remain_point_lb"].text = map.ContainsKey("skill_remain_point") ? map["skill_remain_point"].ToString() : "0";
        m_ui_container["skill_tree_page"]["monster_remain_point_lb"].text = map.ContainsKey("monster_remain_point") ? map["monster_remain_point"].ToString() : "0";
        Hashtable param = new Hashtable();
        param.Add("re_pos", map.ContainsKey("re_pos") ? map["re_pos"] : true);
        // map must carry an int tab_status; 0 asks for the skill tab, and any other value asks for
        // the monster skill tab.
        string tab_action = (int)map["tab_status"] == 0 ? "action_skill_tab_btn" : "action_monster_skill_tab_btn";
        MsgManager.Broadcast(MsgHelper.Action("Hero", tab_action), param);
    }

    void view_skill_tab_btn(Hashtable map)
    {
        m_skill_tab_idx = 0;
        m_skill_tab.SetTab(m_ui_container["skill_tree_page"]["skill_tab"].transform);
        // Both tabs draw into the same row list, so switching tabs rebuilds the rows.
        SetTechItems((List<HeroSkillBrief>)map["hero_skill_brief"]);
    }

    void view_monster_skill_tab_btn(Hashtable map)
    {
        m_skill_tab_idx = 1;
        m_skill_tab.SetTab(m_ui_container["skill_tree_page"]["monster_skill_tab"].transform);
        SetTechItems((List<HeroSkillBrief>)map["hero_skill_brief"]);
    }

    void view_refresh_skill_point(Hashtable map)
    {
        HeroSkillBrief brief = (HeroSkillBrief)map["hero_skill_brief"];
        for (int i = 0; i < m_tech_item_list.Count; i++)
        {
            // The row is matched by the show id SetTechItems put first in its name, and every
            // matching row is redrawn.
            if (Util.GetParamList(m_tech_item_list[i].name)[0] == brief.m_show_id.ToString())
            {
                SetTechItem(m_tech_item_list[i], brief);
            }
        }
        // Only the label of the tab now shown gets the new remaining points.
        m_ui_container["skill_tree_page"][m_skill_tab_idx == 0 ? "remain_point_lb" : "monster_remain_point_lb"].text = brief.m_remain_point.ToString();
    }

    void view_refresh_hero_equips(Hashtable map)
    {
        SetHeroInfo((PlayerDetail)map["hero_detail"]);
        SetEquips((List<HeroEquip>)map["hero_equip_list"]);
    }

    void view_refresh_exp_progress(Hashtable map)
    {
        SetHeroInfo((PlayerDetail)map["hero_detail"]);
    }

    void view_refresh_hero_name(Hashtable map)
    {
        SetHeroInfo((PlayerDetail)map["hero_detail"]);
    }

    void view_refresh_hero_icon(Hashtable map)
    {
        SetHeroInfo((PlayerDetail)map["hero_detail"]);
    }

    void view_refresh_hero_status(Hashtable map)
    {
        // The hero page is redrawn only while it is shown; other pages ignore status changes.
        if (m_ui_container["hero_page"].active)
        {
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), new Hashtable());
        }
    }

    void view_list_expand_head_btn(Hashtable map)
    {
        // Relies on m_hero_plan_detail from view_hero_page.
        List<HeroPlanBrief> plan_list = m_hero_plan_detail.m_plan_brief_list;
        m_ui_container["hero_page"]["plan_list_root"].active = true;
        m_plan_item_obj.Instantiate(plan_list.Count, ref m_plan_item_list, true);
        for (int i = 0; i < plan_list.Count; i++)
        {
            // Plan ids are 1-based, as HeroCtl.action__d_plan_list_item reads them.
            m_plan_item_list[i].name = Util.AddParam(i + 1) + "plan_list_item";
            m_ui_container[m_plan_item_list[i]]["plan_name_lb"].text = plan_list[i].m_plan_name;
            // The marker goes on the row whose 1-based position equals the current plan id; with a
            // plan id of 2, the second row is marked.
            m_ui_container[m_plan_item_list[i]]["cur_plan_sp"].active = i + 1 == m_hero_plan_detail.m_cur_plan_id;
        }
    }

    void view_list_collapse_head_btn(Hashtable map)
    {
        m_ui_container["hero_page"]["plan_list_root"].active = false;
    }

    void SetHeroInfo(PlayerDetail detail)
    {
        m_ui_container["hero_name_lb"].text = detail.m_hero_name;
        m_ui_container["hero_level_lb"].text = detail.m_level.ToString();
        m_ui_container["hero_big_icon_root"]["hero_icon"].icon = detail.m_hero_icon_name_big;
        // 300 exp toward a next level of 1200 gives a slider of 0.25; a next level with no data
        // gives 0 and a full bar.
        long next_exp = GameData.GetLevelExp(detail.m_level + 1);
        m_ui_container["exp_progress_bar"]["exp_lb"].text = detail.m_exp + "/" + next_exp;
        m_ui_container["exp_progress_bar"].sliderValue = next_exp > 0 ? (float)detail.m_exp / next_exp : 1f;
        // Dead heroes can be revived; heroes held by another lord show the captor.
        m_ui_container["hero_page"]["revive_root"].active = detail.m_hero_status == (int)HERO_STATUS.DEAD;
        // Every status from BEING_ESCORT upward counts as captured, so this depends on the
        // HERO_STATUS order.
        m_ui_container["hero_page"]["captured_root"].active = detail.m_hero_status >= (int)HERO_STATUS.BEING_ESCORT;
        if (detail.m_hero_status >= (int)HERO_STATUS.BEING_ESCORT)
        {
            // The captor is read only for captured heroes.
            m_ui_container["hero_page"]["captured_root"]["captor_name_lb"].text = detail.m_hero_captor_brief.m_playr_name;
        }
    }

    void SetEquips(List<HeroEquip> equip_list)
    {
        for (int i = 0; i < equip_list.Count; i++)
        {
            HeroEquipPos pos = equip_list[i].m_equip_pos;
            // The slot is found by name from the equipment's position; position 2 selects the slot
            // named with param 2 and "equipment_item".
            UITransform slot = m_ui_container["hero_page"][Util.AddParam(pos.m_pos) + "equipment_item"];
            slot["equipment_status"].active = pos.m_status == (int)EquipmentHeroPosStatus.EQIP;
            slot["no_equipment_status"].active = pos.m_status == (int)EquipmentHeroPosStatus.EMPTY;
            // Any status other than equipped or empty shows the slot as locked.
            slot["lock_status"].active = pos.m_status != (int)EquipmentHeroPosStatus.EQIP && pos.m_status != (int)EquipmentHeroPosStatus.EMPTY;
            if (pos.m_status == (int)EquipmentHeroPosStatus.EQIP)
            {
                // An icon is set only for an equipped slot.
                slot["equipment_status"]["item_icon"].icon = equip_list[i].m_svr_equip.m_ge.m_baisc.m_icon_name;
            }
        }
    }

    void SetTechItems(List<HeroSkillBrief> brief_list)
    {
        // Makes exactly as many rows as there are skill briefs.
        m_tech_item_obj.Instantiate(brief_list.Count, ref m_tech_item_list, true);
        for (int i = 0; i < brief_list.Count; i++)
        {
            // The show id names the row; HeroCtl.action__d_tech_item opens that skill.
            m_tech_item_list[i].name = Util.AddParam(brief_list[i].m_show_id) + "tech_item";
            SetTechItem(m_tech_item_list[i], brief_list[i]);
        }
    }

    void SetTechItem(Transform trans, HeroSkillBrief brief)
    {
        m_ui_container[trans]["skill_name_lb"].text = brief.m_name;
        m_ui_container[trans]["skill_icon"].icon = brief.m_icon_name;
        m_ui_container[trans]["skill_point_lb"].text = brief.m_cur_point + "/" + brief.m_top_point;
        // A status of 1 shows the lock sprite.
        m_ui_container[trans]["lock_sp"].active = brief.m_status == 1;
    }
}
