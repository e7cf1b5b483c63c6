/*
 * Renders the knight hall as two scrolling lists on separate tabs, with a button group marking the
 * active tab. view_init prepares the named UI nodes and hides the two row templates. It also hooks
 * SetHeroListInfo and SetPositionListInfo as the per-row callbacks of the two InstantianObjList
 * instances. view_heroes_btn and view_position_btn store the list from the map in a field and then
 * call SetLayerMaxIdx with its count, so the row callbacks can index into that field. Each row
 * setter writes ids into the row's name, and KnightHallCtl parses them when a row button is
 * clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KnightHallView : BuildingBaseView
{    
    //动效管理
    UIPlayTween m_play_tween;

    public InstantianObjList m_hero_ui_list = new InstantianObjList();
    public InstantianObjList m_position_ui_list = new InstantianObjList();

    /// <summary>
    /// Read by index in SetHeroListInfo. It must hold the current list before m_hero_ui_list is
    /// resized.
    /// </summary>
    List<KnightDetail> m_hero_list = new List<KnightDetail>();
    List<KnightPosition> m_position_list = new List<KnightPosition>();

    TabGroup m_hero_position_tabs = new TabGroup();
    ButtonGroup m_hero_position_btn_group = new ButtonGroup();

    public override void view_init(Hashtable map)
    {
        base.view_init(map);
        
        //侍卫，官职，侍卫列表，官职列表
        m_ui_container.Prepare("heroes_btn", "position_btn", "general_tab", "hero_list_panel", "hero_list_root", "hero_item", "position_tab", "position_list_panel", "position_list_root", "position_item", "gems_num_desc");

        // The item nodes serve as row templates for the lists, so they stay hidden themselves.
        m_ui_container["hero_item"].active = false;
        m_ui_container["position_item"].active = false;

        m_play_tween = m_trans.GetComponent<UIPlayTween>();

        m_hero_ui_list.Init(m_ui_container["hero_list_panel"].transform, m_ui_container["hero_list_root"].transform, null, 150, 0, 1, InstantianObjList.ScrollDirection.Vertical);
        m_hero_ui_list.SetDynamic(SetHeroListInfo);

        m_position_ui_list.Init(m_ui_container["position_list_panel"].transform, m_ui_container["position_list_root"].transform, null, 180, 0, 1, InstantianObjList.ScrollDirection.Vertical);
        m_position_ui_list.SetDynamic(SetPositionListInfo);

        m_hero_position_tabs.AddTab(m_ui_container["general_tab"].transform);
        m_hero_position_tabs.AddTab(m_ui_container["position_tab"].transform);

        // Sets the colors for the clicked and normal button states. The heroes and position
        // buttons then act as one group, and ResetButton and ClickOnObject switch between them.
        m_hero_position_btn_group.InitGroup(UiUtil.GetEnumColor(EnumColor.BtnClick), UiUtil.GetEnumColor(EnumColor.BtnNormal));
        m_hero_position_btn_group.AddButtonInGroup(m_ui_container["heroes_btn"].transform);
        m_hero_position_btn_group.AddButtonInGroup(m_ui_container["position_btn"].transform);
    }

    //3 - 执行打开交互界面的行为
    public override IEnumerator view_open(Hashtable map)
    {
        UiUtil.SetClickable(transform, true);

        m_ui_container[m_trans].active = true;
        if (m_play_tween != null)
        {
            m_play_tween.Play(true);
        }

        m_hero_position_btn_group.ResetButton();

        //立即设置BuildingMainCtl的building信息，避免二级确认框调用。
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), new Hashtable());

        //请求英雄信息
        int status = (int)map["status"];
        // Status 0 loads the knights tab. Any other value loads the positions tab.
        if (status == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("KnightHall", "action_heroes_btn"));
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("KnightHall", "action_position_btn"));
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {

        // The transform is made unclickable, but the collider returned by SetClickable is switched
        // back on.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }

        ClearParam();

        yield break;
    }

    void view_heroes_btn(Hashtable map)
    {
        m_hero_position_btn_group.ClickOnObject(m_ui_container["heroes_btn"].transform);
        m_hero_position_tabs.SetTab(m_ui_container["general_tab"].transform);

        // re_pos defaults to true when the map has no such key.
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }

        // This assignment must come before SetLayerMaxIdx, because SetHeroListInfo reads
        // m_hero_list for every row index up to the count.
        m_hero_list = (List<KnightDetail>)map["hero_list"];

        m_hero_ui_list.SetLayerMaxIdx(m_hero_list.Count, re_pos);
    }

    void view_position_btn(Hashtable map)
    {
        m_hero_position_btn_group.ClickOnObject(m_ui_container["position_btn"].transform);
        m_hero_position_tabs.SetTab(m_ui_container["position_tab"].transform);

        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }

        // Like the knights tab, this list is stored before resizing so SetPositionListInfo can
        // index it.
        m_position_list = (List<KnightPosition>)map["position_list"];

        m_position_ui_list.SetLayerMaxIdx(m_position_list.Count, re_pos);
    }

    /// <summary>
    /// Hides all seven status nodes and the position icon, so a reused row shows nothing left over
    /// from earlier data.
    /// </summary>
    void SetAllHeroItemStatusFalse(Transform cur_trans)
    {
        m_ui_container[cur_trans]["top_level_status"].active = false;
        m_ui_container[cur_trans]["not_top_level_status"].active = false;
        m_ui_container[cur_trans]["can_upgrade_status"].active = false;
        m_ui_container[cur_trans]["can_not_upgrade_status"].active = false;
        m_ui_container[cur_trans]["normal_status"].active = false;
        m_ui_container[cur_trans]["out_status"].active = false;
        m_ui_container[cur_trans]["positioned_status"].active = false;
        m_ui_container[cur_trans]["pos_icon"].active = false;        
    }

    void SetHeroListInfo(Transform cur_trans, int idx)
    {
        KnightDetail hero_info = m_hero_list[idx];

        // The id is prepended to whatever name the row already has. It therefore lands at index 0
        // of Util.GetParamList, which is where action_add_exp_btn reads it.
        cur_trans.name = Util.AddParam(hero_info.m_id) + cur_trans.name;

        m_ui_container[cur_trans]["hero_name_desc"].text = hero_info.m_name;
        m_ui_container[cur_trans]["hero_icon"].icon = hero_info.m_icon_name;
        // Only the icon is set for assigned knights here. Because SetAllHeroItemStatusFalse runs
        // next, pos_icon ends up hidden until the switch shows it again for the positioned
        // statuses.
        if (hero_info.m_is_assigned)
        {
            m_ui_container[cur_trans]["pos_icon"].icon = hero_info.m_pos_icon;
        }
        else
        {
            m_ui_container[cur_trans]["pos_icon"].active = false;
        }
        
        m_ui_container[cur_trans]["hero_level_desc"].text = "Lv." + hero_info.m_level.ToString() ;
        m_ui_container[cur_trans]["hero_exp_desc"].text = DocmData.GetEscLabel(8, hero_info.m_exp + "&" + hero_info.m_level_up_exp);

        SetAllHeroItemStatusFalse(cur_trans);

        if (!hero_info.m_can_level_up)
        {
            m_ui_container[cur_trans]["top_level_status"].active = true;
        }
        else
        {
            m_ui_container[cur_trans]["not_top_level_status"].active = true;
            // A zero or negative requirement fills the bar and avoids dividing by zero. For
            // example, exp 30 with level_up_exp 120 gives a value of 0.25.
            if (hero_info.m_level_up_exp <= 0)
            {
                m_ui_container[cur_trans]["exp_progress_bar"].sliderValue = 1f;
            }
            else
            {
                m_ui_container[cur_trans]["exp_progress_bar"].sliderValue = (float)hero_info.m_exp / (float)hero_info.m_level_up_exp;
            }
        }

        // Ordinary knights and knights at a post can be upgraded, and only the posted ones show
        // their position icon. Knights on a march show the out and cannot-upgrade markers. Any
        // other status shows just the level indicators set above.
        switch (hero_info.m_status)
        {
            case KnightModel.HeroStatus.Status_Ordinary:
                m_ui_container[cur_trans]["can_upgrade_status"].active = true;
                m_ui_container[cur_trans]["can_not_upgrade_status"].active = false;
                m_ui_container[cur_trans]["normal_status"].active = true;
                break;
            
            case KnightModel.HeroStatus.Status_InWorldMap:
            case KnightModel.HeroStatus.Status_InCity:
            case KnightModel.HeroStatus.Status_InActivity:
            case KnightModel.HeroStatus.Status_InBerth:
                m_ui_container[cur_trans]["can_upgrade_status"].active = true;
                m_ui_container[cur_trans]["can_not_upgrade_status"].active = false;
                m_ui_container[cur_trans]["positioned_status"].active = true;
                m_ui_container[cur_trans]["pos_icon"].active = true;
                break;
            
            case KnightModel.HeroStatus.Status_InMarch:
                m_ui_container[cur_trans]["out_status"].active = true;
                m_ui_container[cur_trans]["can_not_upgrade_status"].active = true;
                m_ui_container[cur_trans]["can_upgrade_status"].active = false;
                break;

            default:
                break;
        }
    }

    void SetPositionListInfo(Transform cur_trans, int idx)
    {
        KnightPosition position_info = m_position_list[idx];

        // The status is prepended after the id, so the row name lists the status first and the id
        // second.
        cur_trans.name = Util.AddParam(position_info.m_status) + Util.AddParam(position_info.m_id) + cur_trans.name;

        m_ui_container[cur_trans]["position_name_desc"].text = DocmData.GetEscLabel(20014, position_info.m_name); 
        m_ui_container[cur_trans]["position_info_desc"].text = position_info.m_desc;
        m_ui_container[cur_trans]["position_icon"].icon = position_info.m_icon_name;
        m_ui_container[cur_trans]["position_min_icon"].icon = position_info.m_pos_icon; 
        // Assigned positions show their salary and incumbent. Open positions show the salary per
        // level.
        if (position_info.m_is_assigned)
        {
            m_ui_container[cur_trans]["assigned_status"].active = true;
            m_ui_container[cur_trans]["not_assigned_status"].active = false;
            m_ui_container[cur_trans]["position_salary_cost_desc"].text = DocmData.GetEscLabel(20013, position_info.m_salary.ToString());
            m_ui_container[cur_trans]["position_incumbent_desc"].text = DocmData.GetLabel(20012) + position_info.m_incumbent;
        }
        else
        {
            m_ui_container[cur_trans]["assigned_status"].active = false;
            m_ui_container[cur_trans]["not_assigned_status"].active = true;
            m_ui_container[cur_trans]["per_level_salary_cost_desc"].text = DocmData.GetEscLabel(20016, position_info.m_salary_per_level.ToString());            
        }
        
    }
}
