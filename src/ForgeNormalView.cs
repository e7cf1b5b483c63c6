/*
 * Drives a four-page forging window: series selection, normal equipment forging, monster equipment
 * forging, and a forging details page. Each view_ entry point takes a Hashtable, copies the lists,
 * dictionaries and indexes it needs into fields, then switches the page tab and redraws it. The
 * scroll-list callbacks registered in view_init later read those fields by item index, so the
 * fields must be set before a list is refreshed. view_open broadcasts the select-series action.
 * The details page runs a one-second repeating update that refreshes forging progress and
 * broadcasts the back action once the remaining time reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// view_init must run before any page method, because it prepares the widget container and
/// registers the tab groups, lists and item callbacks that every later method reads.
/// </summary>
public class ForgeNormalView : WindowBaseView
{
    /// <summary>
    /// Passed to m_ui_container.Prepare in view_init; the same four names are added as tabs of
    /// m_forge_normal_tab_group and later selected with SetTab.
    /// </summary>
    static string[] needAddWidgetObj = {
        "forge_select_series_page",
        "forge_normal_free_page",
        "forge_forging_details_page",
        "forge_monster_free_page",
    };

    /// <summary>
    /// Taken from this window's own transform in view_init; view_close hides the window directly
    /// when it is null instead of playing the tween backwards.
    /// </summary>
    UIPlayTween m_play_tween = null;

    //  选择系列表状态数据项
    int m_select_series_id = -1;                          // 选择的系列ID
    int m_equip_forge_type = 0;                           // 当前锻造装备所属类型
    /// <summary>
    /// Compared with EquipCategory.Equip and EquipCategory.Monster to pick the series page title;
    /// any other value leaves the title text as it was.
    /// </summary>
    int m_equip_category = 0;                             // 装备品类
    /// <summary>
    /// Cast to EquipmentType in SetEquipTypeBtnGroup; a value outside the six handled cases selects
    /// no button and leaves the equipment list unrefreshed.
    /// </summary>
    int m_cur_equip_pos = 0;                              // 当前装备类型

    /// <summary>
    /// Holds the four page roots in needAddWidgetObj order; the pages switch by tab name or by
    /// transform.
    /// </summary>
    TabGroup m_forge_normal_tab_group = new TabGroup();   // 免费锻造标签组

    InstantianObjList m_series_dyn_list_panel_inst = new InstantianObjList();                       // 系列动态ScrollView
    /// <summary>
    /// Each row is built by SetNormalEquipItem, and the row index matches m_equip_brief_list.
    /// </summary>
    DynamicScrollObjList m_normal_equip_dyn_list_panel_inst = new DynamicScrollObjList();           // 普通装备锻造动态ScrollView
    /// <summary>
    /// Each row is built by SetMonsterEquipItem, and the row index matches
    /// m_forge_moster_data_list, which mixes title rows and equipment rows.
    /// </summary>
    DynamicScrollObjList m_monster_equip_dyn_list_panel_inst = new DynamicScrollObjList();          // 怪物装备锻造动态ScrollView

    List<SeriesBrief> m_series_brief_list = new List<SeriesBrief>();
    List<EquipmentBrief1> m_equip_brief_list = new List<EquipmentBrief1>();
    /// <summary>
    /// Keyed by equipment id, with the selected quality index as the value. That value indexes
    /// m_buff_dic and is compared with quality buttons 1 to 6. Every equipment id drawn in a list
    /// needs an entry here.
    /// </summary>
    Dictionary<int, int> m_normal_selected_quality_dic = new Dictionary<int, int>();
    /// <summary>
    /// Caches one ObjInstantian per quality buff root, so redrawing the same list item reuses its
    /// instantiator instead of creating another.
    /// </summary>
    Dictionary<Transform, ObjInstantian> m_quality_buff_tran_dic = new Dictionary<Transform, ObjInstantian>();
    /// <summary>
    /// Same caching as m_quality_buff_tran_dic, but keyed by each item's requirement root.
    /// </summary>
    Dictionary<Transform, ObjInstantian> m_require_tran_dic = new Dictionary<Transform, ObjInstantian>();

    // 怪物装备锻造项
    InstantianObjList m_buff_list_panel_inst = new InstantianObjList();                             // buff动态ScrollView
    InstantianObjList m_matter_list_panel_inst = new InstantianObjList();                           // 材料动态ScrollView
    /// <summary>
    /// Parallel to the item name list given to the monster scroll list: a SubSeriesBrief for each
    /// title row and an EquipmentBrief1 for each equipment row, in row order.
    /// </summary>
    List<object> m_forge_moster_data_list = new List<object>();
    List<SubSeriesBrief> m_subseries_list = new List<SubSeriesBrief>();
    /// <summary>
    /// Keyed by subseries id; true expands that subseries so its equipment rows follow its title
    /// row.
    /// </summary>
    Dictionary<int, bool> m_display_subseries_dic = new Dictionary<int, bool>();
    /// <summary>
    /// Equipment shown under each subseries id when it is expanded.
    /// </summary>
    Dictionary<int, List<EquipmentBrief1>> m_subseries_equip_dic = new Dictionary<int, List<EquipmentBrief1>>();

    //  详情页状态数据项
    GameEquipment m_forge_game_equip = new GameEquipment();               // 当前锻造装备
    int m_forge_equip_type = 0;
    /// <summary>
    /// Indexes the four material slots drawn by SetMaterialInfoRoot (0 to 3), and picks the slot
    /// whose material is highlighted in the owned-material list.
    /// </summary>
    int m_forge_select_mats_index = 0;                                    // 当前选择锻造材料索引
    List<Matter> m_forge_select_mats_list = new List<Matter>();           // 当前选择的锻造材料列表
    /// <summary>
    /// Compared with quality buttons numbered 1 to 6 and passed to GetEquipmentQualityName for the
    /// buff panel title.
    /// </summary>
    int m_forge_equip_quality_idx = 0;                                    // 当前选择的锻造装备品质索引
    /// <summary>
    /// A list, not a dictionary: the buffs for the selected quality, drawn row by row by
    /// SetBuffItem.
    /// </summary>
    List<EquipBuffBrief> m_forge_equip_buff_dic = new List<EquipBuffBrief>();  // 当前装备锻造buff列表
    /// <summary>
    /// Read at indexes 1 to 6 by SetEquipQualityInfoRoot, so it needs at least seven entries; index
    /// 0 is never shown.
    /// </summary>
    List<float> m_forge_chance_list = new List<float>();                  // 当前装备的锻造品质列表

    /// <summary>
    /// Two tabs: the forge-ready state and the forging-in-progress state of the details page.
    /// </summary>
    TabGroup m_forge_detail_tab_group = new TabGroup();                   // 详情页Tab组

    /// <summary>
    /// Rows of the material picker list; SetMaterialItem reads it by row index and subtracts the
    /// slots already using each material from its count.
    /// </summary>
    List<Matter> m_own_selected_mat_list = new List<Matter>();            // 可选择锻造材料列表
    /// <summary>
    /// Supplies gem, time and gold costs to SetFooterForgeStatus.
    /// </summary>
    EquipCost m_forge_equip_cost = new EquipCost();                       // 当前装备的锻造消耗表

    /// <summary>
    /// Six buttons in order: all, head, chest, leg, weapon, widget; SetEquipTypeBtnGroup marks one
    /// of them by clicking it in code.
    /// </summary>
    ButtonGroup m_equip_type_btn_group = new ButtonGroup();             // 装备类型按钮组

    // 锻造中
    bool m_is_forging = false;
    /// <summary>
    /// Loaded onto the equipment icon while forging. When not forging, its last path segment
    /// ("forging_effect01") is used as the child name to find and remove the loaded animation.
    /// </summary>
    string forging_ani_name_path = "animation/forge/forging_effect01";
    /// <summary>
    /// m_time_end and m_time_cost drive the remaining time and progress bar while forging.
    /// </summary>
    ActionDetail m_forging_action = new ActionDetail();

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        // Prepare must run before any m_ui_container lookup by name below, since all the widgets
        // are found through it.
        m_ui_container.Prepare(needAddWidgetObj);
        // Assumes a UIPlayTween on this window's transform; its target is the window itself, so
        // open and close animate the whole window.
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;
        m_forge_normal_tab_group.AddTab(m_ui_container["forge_select_series_page"].transform);
        m_forge_normal_tab_group.AddTab(m_ui_container["forge_normal_free_page"].transform);
        m_forge_normal_tab_group.AddTab(m_ui_container["forge_forging_details_page"].transform);
        m_forge_normal_tab_group.AddTab(m_ui_container["forge_monster_free_page"].transform);
        // Initialized without an item callback; SetForgeSelectSeriesPage attaches
        // SetSeriesListItem before each refresh.
        m_series_dyn_list_panel_inst.Init(m_ui_container["series_dyn_list_panel"].transform, m_ui_container["series_list_root"].transform, null, 0, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_normal_equip_dyn_list_panel_inst.Init(
            m_ui_container["normal_equip_dyn_list_panel"].transform,
            m_ui_container["normal_equip_dyn_list_panel"]["normal_equip_list_root"].transform,
            SetNormalEquipItem,
            DynamicScrollObjList.ScrollDirection.Vertical,
            null,
            null,
            null,
            0,
            50);
        m_buff_list_panel_inst.Init(m_ui_container["buff_list_panel"].transform, m_ui_container["buff_list_root"].transform, null, 0, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        // Each buff row is filled by SetBuffItem from m_forge_equip_buff_dic.
        m_buff_list_panel_inst.SetDynamic(SetBuffItem);

        m_matter_list_panel_inst.Init(m_ui_container["matter_list_panel"].transform, m_ui_container["matter_list_root"].transform, null, 0, 156, 4, InstantianObjList.ScrollDirection.Vertical, false);
        // Each material row is filled by SetMaterialItem from m_own_selected_mat_list.
        m_matter_list_panel_inst.SetDynamic(SetMaterialItem);

        // Tab order matches SetForgeTabStatus and SetForgingTabStatus, which select these by
        // transform.
        m_forge_detail_tab_group.AddTab(m_ui_container["forge_forging_details_page"]["forge_tab_status"].transform);
        m_forge_detail_tab_group.AddTab(m_ui_container["forge_forging_details_page"]["forging_tab_status"].transform);

        // The group is initialized before buttons are added; the order added here is the order
        // described on m_equip_type_btn_group.
        m_equip_type_btn_group.InitGroup();
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_normal_free_page"]["all_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_normal_free_page"]["head_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_normal_free_page"]["chest_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_normal_free_page"]["leg_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_normal_free_page"]["weapon_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_normal_free_page"]["widget_tab_btn"].transform);

        m_monster_equip_dyn_list_panel_inst.Init(
    	    m_ui_container["monster_equip_dyn_list_panel"].transform,
        	m_ui_container["monster_equip_list_root"].transform,
        	SetMonsterEquipItem,
        	DynamicScrollObjList.ScrollDirection.Vertical,
        	null,
        	null,
        	null,
        	0,
        	50);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        // Makes the window clickable and active before the open tween starts, so the tween plays
        // on a visible object.
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;

        m_play_tween.Play(true);

        // page_state is fixed at 0, so opening the window always broadcasts the select-series
        // action with the caller's parameters passed through unchanged.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
                {
                    MsgManager.Broadcast(MsgHelper.Action("ForgeNormal", "action_forge_select_series_page"), hash_param);
                }
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // SetClickable returns a collider, which is enabled again after the window is made
        // unclickable.
        BoxCollider max_box_collider = UiUtil.SetClickable(gameObject.transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        // With a tween, playing it backwards closes the window; without one, the window root is
        // deactivated at once.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        
        yield break;
    }

    #region 选择系列页
    public void view_forge_select_series_page(Hashtable hash_param)
    {
        SetForgeSelectSeriesPage(hash_param);
    }

    void SetForgeSelectSeriesPage(Hashtable hash_param)
    {
        // Stops any pending repeat of this page's update before redrawing.
        CancelInvoke("UpdateForgeSelectSeriesPage");

        m_forge_normal_tab_group.SetTab("forge_select_series_page");
        // "series_brief_list" and "equip_category" are required; a missing "equip_category" makes
        // the int cast throw on null.
        m_series_brief_list = (List<SeriesBrief>)hash_param["series_brief_list"];
        m_equip_category = (int)hash_param["equip_category"];

        if (m_equip_category == (int)EquipCategory.Equip)
        {
            m_ui_container["forge_select_series_page"]["window_top_root"]["title_desc"].text = DocmData.GetLabel(49160);
        }
        else if (m_equip_category == (int)EquipCategory.Monster)
        {
            m_ui_container["forge_select_series_page"]["window_top_root"]["title_desc"].text = DocmData.GetLabel(49140);
        }

        // re_pos defaults to true when the caller omits it, which resets the list scroll position.
        bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
        
        // The callback must be attached before SetLayerMaxIdx, which builds one row per series and
        // fills each through SetSeriesListItem with its index.
        m_series_dyn_list_panel_inst.SetDynamic(SetSeriesListItem);
		m_series_dyn_list_panel_inst.SetLayerMaxIdx(m_series_brief_list.Count, re_pos, false);
    }

    void UpdateForgeSelectSeriesPage()
    {
        // Only cancels itself once the page is inactive; it does nothing while the page is
        // visible.
        if (!m_ui_container["forge_select_series_page"].active)
        {
            CancelInvoke("UpdateForgeSelectSeriesPage");
            return;
        }
    }

    public void view__d_series_list_item(Hashtable hash_param)
    {
    }

    void SetSeriesListItem(Transform trans, int index)
    {
        // The series id prefix from Util.AddParam is added to the row name, so later handlers can
        // read which series a row belongs to.
        trans.name = Util.AddParam(m_series_brief_list[index].m_id) + "series_list_item";
        m_ui_container[trans]["name_desc"].text = m_series_brief_list[index].m_name;
        m_ui_container[trans]["icon"].icon = m_series_brief_list[index].m_icon_name;
        // Resizes the icon to its texture's native size after it changes.
        m_ui_container[trans]["icon"].MakePixelPerfect();
    }
    #endregion

    #region 普通免费锻造
    public void view_forge_normal_free_page(Hashtable hash_param)
    {
        SetForgeNormalFreePage(hash_param);
    }

    void SetForgeNormalFreePage(Hashtable hash_param)
    {
        CancelInvoke("UpdateForgeNormalFreePage");

        m_forge_normal_tab_group.SetTab("forge_normal_free_page");
        // "select_series_id" must name a series known to EquipmentModel, because its name is read
        // straight from the returned brief.
        m_select_series_id = (int)hash_param["select_series_id"];

        SeriesBrief sb = EquipmentModel.GetSeriesBrief(m_select_series_id);
        m_ui_container["forge_normal_free_page"]["window_top_root"]["title_desc"].text = sb.m_name;

        // Marks the equipment-type button and also fills the equipment list, so the Hashtable must
        // also carry "cur_equip_pos", "equip_brief_list" and "normal_selected_quality_dic".
        SetEquipTypeBtnGroup(hash_param);
    }

    void UpdateForgeNormalFreePage()
    {
        if (!m_ui_container["forge_normal_free_page"].active)
        {
            CancelInvoke("UpdateForgeNormalFreePage");
            return;
        }
    }

    void SetEquipForgeList(Hashtable hash_param)
    {
        // Both the list and the quality dictionary are replaced together; each listed equipment id
        // must appear in the dictionary, or SetNormalEquipItem throws when it draws the row.
        m_equip_brief_list = (List<EquipmentBrief1>)hash_param["equip_brief_list"];
        m_normal_selected_quality_dic = (Dictionary<int, int>)hash_param["normal_selected_quality_dic"];

        // An empty list hides the scroll panel and shows the empty-state widget instead.
        if (m_equip_brief_list.Count > 0)
        {
            m_ui_container["forge_normal_free_page"]["normal_equip_dyn_list_panel"].active = true;
            m_ui_container["forge_normal_free_page"]["non_normal_equip_dyn_list_status"].active = false;

            List<string> item_name_list = new List<string>();
            // One "normal_equip_item" template name per equipment, so row i is drawn from
            // m_equip_brief_list[i].
            for (int i = 0; i < m_equip_brief_list.Count; i++)
            {
                item_name_list.Add("normal_equip_item");
            }

            bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
            m_normal_equip_dyn_list_panel_inst.SetItemListByMaxIdx(item_name_list, re_pos);
        }
        else
        {
            m_ui_container["forge_normal_free_page"]["normal_equip_dyn_list_panel"].active = false;
            m_ui_container["forge_normal_free_page"]["non_normal_equip_dyn_list_status"].active = true;
        }
    }

    void SetEquipTypeBtnGroup(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];

        switch ((EquipmentType)m_cur_equip_pos)
        {
            case EquipmentType.Default:
                {
                    // ClickOnObject marks the matching button selected; each case then refreshes
                    // the list with the same parameters.
                    m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_normal_free_page"]["all_tab_btn"].transform);
                    SetEquipForgeList(hash_param);
                }
                break;
            case EquipmentType.Helmet:
                {
                    m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_normal_free_page"]["head_tab_btn"].transform);
                    SetEquipForgeList(hash_param);
                }
                break;
            case EquipmentType.Uniform:
                {
                    m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_normal_free_page"]["chest_tab_btn"].transform);
                    SetEquipForgeList(hash_param);
                }
                break;
            case EquipmentType.Pants:
                {
                    m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_normal_free_page"]["leg_tab_btn"].transform);
                    SetEquipForgeList(hash_param);
                }
                break;
            case EquipmentType.Weapon:
                {
                    m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_normal_free_page"]["weapon_tab_btn"].transform);
                    SetEquipForgeList(hash_param);
                }
                break;
            case EquipmentType.Widget:
                {
                    m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_normal_free_page"]["widget_tab_btn"].transform);
                    SetEquipForgeList(hash_param);
                }
                break;
        }
    }

    /// <summary>
    /// All six type buttons share one path: the chosen position comes from "cur_equip_pos" in the
    /// parameters, not from which handler ran.
    /// </summary>
    public void view_all_tab_btn(Hashtable hash_param)
    {
        SetEquipTypeBtnGroup(hash_param);
    }

    public void view_head_tab_btn(Hashtable hash_param)
    {
        SetEquipTypeBtnGroup(hash_param);
    }

    public void view_chest_tab_btn(Hashtable hash_param)
    {
        SetEquipTypeBtnGroup(hash_param);
    }

    public void view_leg_tab_btn(Hashtable hash_param)
    {
        SetEquipTypeBtnGroup(hash_param);
    }

    public void view_weapon_tab_btn(Hashtable hash_param)
    {
        SetEquipTypeBtnGroup(hash_param);
    }

    public void view_widget_tab_btn(Hashtable hash_param)
    {
        SetEquipTypeBtnGroup(hash_param);
    }

    public void view_normal_equip_item(Hashtable hash_param)
    {
    }

    void SetNormalEquipItem(Transform trans, int index)
    {
        // Fills only rows that still carry the bare template name; the rename below adds the
        // equipment id prefix, so a later call on the same transform skips the body.
        if (trans.name == "normal_equip_item")
        {
            EquipmentBrief1 eb = m_equip_brief_list[index];
            trans.name = Util.AddParam(eb.m_ge.m_id) + "normal_equip_item";
            m_ui_container[trans]["equip_icon"].icon = eb.m_ge.m_baisc.m_icon_name;
            string eqip_icon = m_ui_container[trans]["equip_icon"].icon;
            string warrior_icon = DataUtil.GetIconName(1000, 1);
            // The icon name is compared in plain form and with the "dyn_" prefix; a match gets a
            // 60 size limit, and any other icon gets 78.
            if (eqip_icon == warrior_icon || eqip_icon == "dyn_" + warrior_icon)
            {
                m_ui_container[trans]["equip_icon"].limit_tex_size = 60;
            }
            else
            {
                m_ui_container[trans]["equip_icon"].limit_tex_size = 78;
            }
            m_ui_container[trans]["name_desc"].text = eb.m_ge.m_baisc.m_name;
            m_ui_container[trans]["info_desc"].text = eb.m_ge.m_baisc.m_desc;

            // Exactly one of the two status widgets is active, following m_is_meeted.
            m_ui_container[trans]["can_forge_status"].active = eb.m_ge.m_is_meeted;
            m_ui_container[trans]["cannot_forge_status"].active = !eb.m_ge.m_is_meeted;

            // 材料需求
            Transform require_root = m_ui_container[trans]["equip_require_root"].transform;
            // Draws one row per requirement under this item's requirement root, reusing the cached
            // instantiator for that root.
            SetNormalRequire(require_root, eb.m_ge.m_require_list, eb.m_mat_list);

            // 品质、buff
            int cur_quality_index = m_normal_selected_quality_dic[eb.m_ge.m_id];
            // The stored quality index picks the buff list from m_buff_dic, so m_buff_dic needs an
            // entry for every quality that can be selected.
            List<EquipBuffBrief> equip_buff_list = eb.m_buff_dic[cur_quality_index];
            SetEquipQuality(m_ui_container[trans]["equip_quality_root"].transform, cur_quality_index, eb.m_forge_chance_list, equip_buff_list);

            // Lays out the requirement root against the quality root with a spacing of 6, so the
            // item grows with the number of buffs.
            UiUtil.SetWidgetUpDown(m_ui_container[trans]["equip_quality_root"].transform, m_ui_container[trans]["equip_require_root"].transform, 6, true);

            // The background is first shrunk to a height of 10 so the bounds below measure the
            // content, not the old background. With content 200 high, the background becomes 640
            // by 214.
            m_ui_container[trans]["item_bg"].tex_size = new Vector2(640, 10);
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(trans);
            m_ui_container[trans]["item_bg"].tex_size = new Vector2(640, b.size.y + 14);
        }
    }

    void SetNormalRequire(Transform require_root, List<Requirement> require_list, List<Matter> mat_list)
    {
        ObjInstantian oi = new ObjInstantian();
        // Cached per root, so a redraw of the same item reuses its instantiator and earlier rows.
        if (m_require_tran_dic.ContainsKey(require_root))
        {
            oi = m_require_tran_dic[require_root];
        }
        else
        {
            oi = new ObjInstantian();
            oi.Init(m_ui_container[require_root].transform, 54, 0, 1);
            m_require_tran_dic.Add(require_root, oi);
        }

        List<Transform> trans_list = new List<Transform>();
        // Produces exactly require_list.Count row transforms under the root.
        oi.Instantiate(require_list.Count, ref trans_list, true);

        // 取材料表材料列表
        int mat_idx = 0;
        // mat_idx advances only on Material requirements, so mat_list follows material
        // requirements in order, not require_list positions. For [Building, Material, Material],
        // rows 1 and 2 use mat_list[0] and mat_list[1].
        for (int i = 0; i < require_list.Count; i++)
        {
            trans_list[i].localScale = Vector3.one;
            Transform trans = trans_list[i];
            Requirement req = require_list[i];
            trans.name = Util.AddParam(req.m_type) + Util.AddParam(req.m_id) + "require_item";
            m_ui_container[trans]["icon"].icon = req.m_icon_name;
            m_ui_container[trans]["icon"].limit_tex_size = 46;
            m_ui_container[trans]["name_desc"].text = req.m_name;
            // A met requirement shows only the owned state; an unmet one shows either the guide or
            // the lack state.
            if (req.m_meeted)
            {
                m_ui_container[trans]["own_status"].active = true;
                m_ui_container[trans]["lack_status"].active = false;
                m_ui_container[trans]["guide_status"].active = false;
            }
            else
            {
                m_ui_container[trans]["own_status"].active = false;
                // An unmet Building requirement shows the guide widget with label 88 instead of
                // the lack marker.
                if (req.m_type == (int)ForgeRequireType.Building)
                {
                    m_ui_container[trans]["lack_status"].active = false;
                    m_ui_container[trans]["guide_status"].active = true;
                    m_ui_container[trans]["guide_status"]["desc"].text = DocmData.GetLabel(88);
                }
                else
                {
                    m_ui_container[trans]["lack_status"].active = true;
                    m_ui_container[trans]["guide_status"].active = false;
                }
            }
            // The mat_idx bound guards against a mat_list shorter than the number of material
            // requirements; extra material rows hide the quality badge.
            if (req.m_type == (int)ForgeRequireType.Material && mat_idx < mat_list.Count)
            {
                if (req.m_meeted)
                {
                    // A material entry with id -1 hides the quality badge even when the
                    // requirement is met.
                    if (mat_list[mat_idx].m_id != -1)
                    {
                        m_ui_container[trans]["matter_status"]["quality_icon"].icon = mat_list[mat_idx].m_quality_icon;
                    }
                    else
                    {
                        m_ui_container[trans]["matter_status"].active = false;
                    }
                }
                else
                {
                    m_ui_container[trans]["matter_status"].active = false;
                }

                mat_idx++;
            }
            else
            {
                m_ui_container[trans]["matter_status"].active = false;
            }
        }
    }

    void SetEquipQuality(Transform quality_root, int select_quality_index, List<float> forge_chance_list, List<EquipBuffBrief> equip_buff_list)
    {
        // Quality buttons are numbered 1 to 6 and read forge_chance_list at the same index, so the
        // list must have at least seven entries; entry 0 is never used.
        for (int i = 1; i <= 6; i++)
        {
            Transform quality_btn = m_ui_container[quality_root][Util.AddParam(i) + "normal_equip_item_quality_btn"].transform;
            m_ui_container[quality_btn]["desc"].text = DocmData.GetEscLabel(5, forge_chance_list[i].ToString());
            // Only the button equal to select_quality_index is shown as selected; an index outside
            // 1 to 6 leaves all six unselected.
            bool is_selected = (i == select_quality_index) ? true : false;
            m_ui_container[quality_btn]["tab_selected_bg"].active = is_selected;
            m_ui_container[quality_btn]["tab_unselect_bg"].active = !is_selected;
        }

        ObjInstantian oi = new ObjInstantian();
        Transform quality_buff_root = m_ui_container[quality_root]["buff_root"].transform;
        // Buff rows are cached per buff root in the same way as requirement rows.
        if (m_quality_buff_tran_dic.ContainsKey(quality_buff_root))
        {
            oi = m_quality_buff_tran_dic[quality_buff_root];
        }
        else
        {
            oi = new ObjInstantian();
            oi.Init(quality_buff_root, 40, 0, 1);
            m_quality_buff_tran_dic.Add(quality_buff_root, oi);
        }

        List<Transform> trans_list = new List<Transform>();
        oi.Instantiate(equip_buff_list.Count, ref trans_list, true);
        for (int i = 0; i < equip_buff_list.Count; i++)
        {
            trans_list[i].localScale = Vector3.one;

            Transform trans = trans_list[i];
            EquipBuffBrief ebb = equip_buff_list[i];
            m_ui_container[trans]["name_desc"].text = ebb.m_name;
            // Shows the value that GetBuffRewardRealVal derives from the buff type and its minimum
            // number.
            m_ui_container[trans]["num_desc"].text = DocmData.GetEscLabel(2, DataUtil.GetBuffRewardRealVal(ebb.m_type, ebb.m_min_num).ToString());

            // Rows alternate backgrounds: i = 0 is odd, i = 1 is even, and so on.
            bool even_bg = ((i + 1) % 2 == 0) ? true : false;
            m_ui_container[trans]["even_bg"].active = even_bg;
            m_ui_container[trans]["odd_bg"].active = !even_bg;
        }        
    }

    /// <summary>
    /// Has no body, so clicks on the help button change nothing in this view.
    /// </summary>
    public void view_normal_equip_help_btn(Hashtable hash_param)
    {

    }

    public void view__d_normal_equip_item_quality_btn(Hashtable hash_param)
    {
        // Redraws only the quality block of the clicked item, whose root comes in the parameters,
        // rather than the whole list; the equipment's id must be in the refreshed dictionary.
        m_normal_selected_quality_dic = (Dictionary<int, int>)hash_param["normal_selected_quality_dic"];

        EquipmentBrief1 eb = (EquipmentBrief1)hash_param["select_equip_brief"];
        Transform quality_root = (Transform)hash_param["select_quality_root"];

        int cur_quality_index = m_normal_selected_quality_dic[eb.m_ge.m_id];
        List<EquipBuffBrief> equip_buff_list = eb.m_buff_dic[cur_quality_index];
        SetEquipQuality(quality_root, cur_quality_index, eb.m_forge_chance_list, equip_buff_list);
    }
    #endregion

    #region 怪物装备锻造
    void view_forge_monster_free_page(Hashtable hash_param)
    {
        SetForgeMonsterFreePage(hash_param);
    }

    void SetForgeMonsterFreePage(Hashtable hash_param)
    {
        // Switches the tab by transform, unlike the other pages, which switch by name; this page
        // starts and stops no repeating update.
        m_forge_normal_tab_group.SetTab(m_ui_container["forge_monster_free_page"].transform);

        m_select_series_id = (int)hash_param["select_series_id"];
        SeriesBrief sb = EquipmentModel.GetSeriesBrief(m_select_series_id);
        m_ui_container["forge_monster_free_page"]["window_top_root"]["title_desc"].text = sb.m_name;

        // All four collections come from the caller; the subseries list and equipment dictionary
        // stay in fields for later expand and collapse clicks.
        m_subseries_list = (List<SubSeriesBrief>)hash_param["subseries_list"];
        m_subseries_equip_dic = (Dictionary<int, List<EquipmentBrief1>>)hash_param["subseries_equip_dic"];
        m_display_subseries_dic = (Dictionary<int, bool>)hash_param["display_subseries_dic"];
        m_normal_selected_quality_dic = (Dictionary<int, int>)hash_param["normal_selected_quality_dic"];

        // No subseries hides the list and shows the empty-state widget.
        if (m_subseries_list.Count > 0)
        {
            m_ui_container["forge_monster_free_page"]["monster_equip_dyn_list_panel"].active = true;
            m_ui_container["forge_monster_free_page"]["non_monster_equip_dyn_list_status"].active = false;

            List<string> item_name_list = new List<string>();
            // Rebuilt from scratch so data indexes stay aligned with the row names passed to the
            // list.
            m_forge_moster_data_list = new List<object>();

            foreach (SubSeriesBrief ssb in m_subseries_list)
            {
                item_name_list.Add("monster_equip_title_item");
                m_forge_moster_data_list.Add(ssb);
                
                // A subseries expands only when its flag exists and is true and it has equipment.
                // Example: A expanded with 3 items and B collapsed gives five rows: A title, 3
                // items, B title.
                if (m_display_subseries_dic.ContainsKey(ssb.m_id) && m_display_subseries_dic[ssb.m_id] && m_subseries_equip_dic.ContainsKey(ssb.m_id))
                {
                    foreach (EquipmentBrief1 eb in m_subseries_equip_dic[ssb.m_id])
                    {
                        item_name_list.Add("normal_equip_item");
                        m_forge_moster_data_list.Add(eb);
                    }
                }
            }

            // Unlike the other pages, "re_pos" has no default here; a missing key makes the bool
            // cast throw on null.
            bool re_pos = (bool)hash_param["re_pos"];
            m_monster_equip_dyn_list_panel_inst.SetItemListByMaxIdx(item_name_list, re_pos);
        }
        else
        {
            m_ui_container["forge_monster_free_page"]["monster_equip_dyn_list_panel"].active = false;
            m_ui_container["forge_monster_free_page"]["non_monster_equip_dyn_list_status"].active = true;
        }        
    }

    void SetMonsterEquipItem(Transform trans, int index)
    {
        if (trans.name == "normal_equip_item")
        {
            // The row name says this index holds an EquipmentBrief1, so the cast matches what the
            // list build put there.
            EquipmentBrief1 eb = (EquipmentBrief1)m_forge_moster_data_list[index];
            trans.name = Util.AddParam(eb.m_ge.m_id) + "normal_equip_item";
            m_ui_container[trans]["equip_icon"].icon = eb.m_ge.m_baisc.m_icon_name;
            string eqip_icon = m_ui_container[trans]["equip_icon"].icon;
            string warrior_icon = DataUtil.GetIconName(1000, 1);
            if (eqip_icon == warrior_icon || eqip_icon == "dyn_" + warrior_icon)
            {
                m_ui_container[trans]["equip_icon"].limit_tex_size = 60;
            }
            else
            {
                m_ui_container[trans]["equip_icon"].limit_tex_size = 78;
            }
            m_ui_container[trans]["name_desc"].text = eb.m_ge.m_baisc.m_name;
            m_ui_container[trans]["info_desc"].text = eb.m_ge.m_baisc.m_desc;

            m_ui_container[trans]["can_forge_status"].active = eb.m_ge.m_is_meeted;
            m_ui_container[trans]["cannot_forge_status"].active = !eb.m_ge.m_is_meeted;

            // 材料需求
            Transform require_root = m_ui_container[trans]["equip_require_root"].transform;
            SetNormalRequire(require_root, eb.m_ge.m_require_list, eb.m_mat_list);

            // 品质、buff
            int cur_quality_index = m_normal_selected_quality_dic[eb.m_ge.m_id];
            List<EquipBuffBrief> equip_buff_list = eb.m_buff_dic[cur_quality_index];
            SetEquipQuality(m_ui_container[trans]["equip_quality_root"].transform, cur_quality_index, eb.m_forge_chance_list, equip_buff_list);

            // A suit id of -1 hides the suit row and places requirements right after quality;
            // otherwise the suit row sits between them.
            if (eb.m_ge.m_suit_id != -1)
            {
                m_ui_container[trans]["equip_suit_root"].active = true;
                m_ui_container[trans]["suit_name"].text = DocmData.GetSubSeriesName(eb.m_ge.m_suit_id);
                UiUtil.SetWidgetUpDown(m_ui_container[trans]["equip_quality_root"].transform, m_ui_container[trans]["equip_suit_root"].transform, 0, true);
                UiUtil.SetWidgetUpDown(m_ui_container[trans]["equip_suit_root"].transform, m_ui_container[trans]["equip_require_root"].transform, 6, true);
            }
            else
            {
                m_ui_container[trans]["equip_suit_root"].active = false;
                UiUtil.SetWidgetUpDown(m_ui_container[trans]["equip_quality_root"].transform, m_ui_container[trans]["equip_require_root"].transform, 6, true);
            }

            // Same shrink-then-measure sizing as the normal list, so the background fits the suit
            // row when it is shown.
            m_ui_container[trans]["item_bg"].tex_size = new Vector2(640, 10);
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(trans);
            m_ui_container[trans]["item_bg"].tex_size = new Vector2(640, b.size.y + 14);
        }
        else if (trans.name == "monster_equip_title_item")
        {
            SubSeriesBrief ssb = (SubSeriesBrief)m_forge_moster_data_list[index];
            trans.name = Util.AddParam(ssb.m_id) + "monster_equip_title_item";
            m_ui_container[trans]["icon"].icon = ssb.m_icon_name;
            m_ui_container[trans]["name_desc"].text = ssb.m_name;

            // A direct lookup: unlike the list build, this needs a flag entry for every drawn
            // subseries id.
            bool cur_display = m_display_subseries_dic[ssb.m_id];
            // A collapsed subseries offers the display button, and an expanded one offers the hide
            // button.
            m_ui_container[trans]["display_btn"].active = !cur_display;
            m_ui_container[trans]["hide_btn"].active = cur_display;
        }
    }

    public IEnumerator view_display_btn(Hashtable hash_param)
    {
        // Only the flags change; the rows are rebuilt from the subseries list and equipment
        // dictionary kept since the page was last set, so expanding depends on the caller having
        // set the flag to true.
        m_display_subseries_dic = (Dictionary<int, bool>)hash_param["display_subseries_dic"];

        // 显示列表项
        List<string> item_name_list = new List<string>();
        m_forge_moster_data_list = new List<object>();

        foreach (SubSeriesBrief ssb in m_subseries_list)
        {
            item_name_list.Add("monster_equip_title_item");
            m_forge_moster_data_list.Add(ssb);

            if (m_display_subseries_dic.ContainsKey(ssb.m_id) && m_display_subseries_dic[ssb.m_id] && m_subseries_equip_dic.ContainsKey(ssb.m_id))
            {
                foreach (EquipmentBrief1 eb in m_subseries_equip_dic[ssb.m_id])
                {
                    item_name_list.Add("normal_equip_item");
                    m_forge_moster_data_list.Add(eb);
                }
            }
        }

        bool re_pos = (bool)hash_param["re_pos"];
        m_monster_equip_dyn_list_panel_inst.SetItemListByMaxIdx(item_name_list, re_pos);
        yield break;
    }

    public IEnumerator view_hide_btn(Hashtable hash_param)
    {
        // Same rebuild as view_display_btn; collapsing happens only because the caller set this
        // subseries' flag to false.
        m_display_subseries_dic = (Dictionary<int, bool>)hash_param["display_subseries_dic"];

        // 显示列表项
        List<string> item_name_list = new List<string>();
        m_forge_moster_data_list = new List<object>();

        foreach (SubSeriesBrief ssb in m_subseries_list)
        {
            item_name_list.Add("monster_equip_title_item");
            m_forge_moster_data_list.Add(ssb);

            if (m_display_subseries_dic.ContainsKey(ssb.m_id) && m_display_subseries_dic[ssb.m_id] && m_subseries_equip_dic.ContainsKey(ssb.m_id))
            {
                foreach (EquipmentBrief1 eb in m_subseries_equip_dic[ssb.m_id])
                {
                    item_name_list.Add("normal_equip_item");
                    m_forge_moster_data_list.Add(eb);
                }
            }
        }

        bool re_pos = (bool)hash_param["re_pos"];
        m_monster_equip_dyn_list_panel_inst.SetItemListByMaxIdx(item_name_list, re_pos);
        yield break;
    }
    #endregion

    #region 锻造详情页
    void view_forge_forging_details_page(Hashtable hash_param)
    {
        SetForgeForgingDetailsPage(hash_param);
    }

    void SetForgeForgingDetailsPage(Hashtable hash_param)
    {
        // Cancelling first keeps at most one repeating update running when the page is redrawn.
        CancelInvoke("UpdateForgeForgingDetailsPage");

        m_forge_normal_tab_group.SetTab("forge_forging_details_page");
        m_ui_container["forge_forging_details_page"]["forge_normal_title_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, 3);
        // "is_forging" chooses which tab state is drawn and which Hashtable keys the chosen method
        // reads.
        m_is_forging = (bool)hash_param["is_forging"];

        // 锻造中
        if (m_is_forging)
        {
            SetForgingTabStatus(hash_param);
        }
        else
        {
            SetForgeTabStatus(hash_param);
        }

        // Starts a once-per-second update after a one-second delay; it stops itself when the page
        // hides or forging ends.
        InvokeRepeating("UpdateForgeForgingDetailsPage", 1f, 1f);
    }

    void UpdateForgeForgingDetailsPage()
    {
        if (!m_ui_container["forge_forging_details_page"].active)
        {
            CancelInvoke("UpdateForgeForgingDetailsPage");
            return;
        }

        // In the forge-ready state the tick only checks that the page is still visible.
        if (m_is_forging)
        {
            // Remaining seconds are end time minus game time; at zero or below, the timer stops
            // and the back action is broadcast with an empty Hashtable.
            long ls_time = m_forging_action.m_time_end - TimerManager.GameTime();
            if (ls_time <= 0)
            {
                CancelInvoke("UpdateForgeForgingDetailsPage");
                MsgManager.Broadcast(MsgHelper.Action("ForgeNormal", "action_forging_details_page_back_btn"), new Hashtable());
                return;
            }

            SetForgingProgressBarValue();
        }        
    }

    void SetForgeTabStatus(Hashtable hash_param)
    {
        m_forge_detail_tab_group.SetTab(m_ui_container["forge_forging_details_page"]["forge_tab_status"].transform);

        // Every key read here is required, and the int casts throw if a key is missing.
        m_forge_equip_type = (int)hash_param["forge_equip_type"];
        m_forge_game_equip = (GameEquipment)hash_param["forge_game_equip"];
        m_forge_select_mats_index = (int)hash_param["forge_select_mats_index"];
        m_forge_select_mats_list = (List<Matter>)hash_param["forge_select_mats_list"];
        m_forge_equip_quality_idx = (int)hash_param["forge_equip_quality_idx"];
        m_forge_equip_buff_dic = (List<EquipBuffBrief>)hash_param["forge_equip_buff_dic"];
        m_forge_chance_list = (List<float>)hash_param["forge_chance_list"];
        m_own_selected_mat_list = (List<Matter>)hash_param["own_selected_mat_list"];
        m_forge_equip_cost = (EquipCost)hash_param["forge_equip_cost"];        

        m_ui_container["forge_forging_details_page"]["window_top_root"]["title_desc"].text = m_forge_game_equip.m_baisc.m_name;

        // Must run after the fields above are set, because it reads the equipment, selected
        // materials, chance list and quality index from them.
        SetBaseInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"].transform);
        m_ui_container["forge_forging_details_page"]["forge_base_info_status"].active = true;
        m_ui_container["forge_forging_details_page"]["forging_base_info_status"].active = false;

        // Rebuilds the material picker with one row per owned candidate and resets its position.
        m_matter_list_panel_inst.SetLayerMaxIdx(m_own_selected_mat_list.Count, true, true);

        m_ui_container["forge_forging_details_page"]["forge_footer_status"].active = true;
        m_ui_container["forge_forging_details_page"]["forging_footer_status"].active = false;
        SetFooterForgeStatus(m_ui_container["forge_forging_details_page"]["forge_footer_status"].transform);
    }

    /// <summary>
    /// Reads the forging action but not the owned-material list or cost, which the forging state
    /// does not draw.
    /// </summary>
    void SetForgingTabStatus(Hashtable hash_param)
    {
        m_forge_detail_tab_group.SetTab(m_ui_container["forge_forging_details_page"]["forging_tab_status"].transform);

        m_forging_action = (ActionDetail)hash_param["forging_action"];
        m_forge_game_equip = (GameEquipment)hash_param["forge_game_equip"];
        m_forge_select_mats_index = (int)hash_param["forge_select_mats_index"];
        m_forge_select_mats_list = (List<Matter>)hash_param["forge_select_mats_list"];
        m_forge_equip_quality_idx = (int)hash_param["forge_equip_quality_idx"];
        m_forge_equip_buff_dic = (List<EquipBuffBrief>)hash_param["forge_equip_buff_dic"];
        m_forge_chance_list = (List<float>)hash_param["forge_chance_list"];

        m_ui_container["forge_forging_details_page"]["window_top_root"]["title_desc"].text = m_forge_game_equip.m_baisc.m_name;

        SetBaseInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"].transform);
        m_ui_container["forge_forging_details_page"]["forge_base_info_status"].active = false;
        m_ui_container["forge_forging_details_page"]["forging_base_info_status"].active = true;

        m_ui_container["forge_forging_details_page"]["forge_footer_status"].active = false;
        m_ui_container["forge_forging_details_page"]["forging_footer_status"].active = true;

        // The buff preview panel is closed on entering the forging state.
        m_ui_container["forge_forging_details_page"]["base_info_root"]["buff_info_root"].active = false;

        // Draws the progress at once, so the bar is correct before the first one-second tick.
        SetForgingProgressBarValue();
    }

    void SetForgingProgressBarValue()
    {
        // A negative remaining time is clamped to 0 for the display below.
        long ls_time = (long)m_forging_action.m_time_end - TimerManager.GameTime();
        if (ls_time < 0)
        {
            ls_time = 0;
        }
        
        int free_time = GameData.GetFreeInstantTime();
        // When remaining time is within the free instant time, the free footer and free bar sprite
        // are shown. Example: free time 300 and 250 seconds left gives the free state.
        if (free_time >= ls_time)
        {
            m_ui_container["forging_footer_status"]["speed_up_status"].active = false;
            m_ui_container["forging_footer_status"]["free_status"].active = true;
            m_ui_container["forging_footer_status"]["help_status"].active = false;
            m_ui_container["forging_progress_bar"]["fg_sp"].sprite = "frame_progress_free";
        }
        else
        {
            m_ui_container["forging_progress_bar"]["fg_sp"].sprite = "frame_progress_7";
            // Shows the help footer only when the player is in an alliance and the action has
            // m_total_can_help and m_source_alliance_id both 0; otherwise speed-up is shown.
            if (AllianceModel.HasJoin() && ((ActionDetail)m_forging_action).m_total_can_help == 0 && ((ActionDetail)m_forging_action).m_source_alliance_id == 0)
            {
                m_ui_container["forging_footer_status"]["speed_up_status"].active = false;
                m_ui_container["forging_footer_status"]["free_status"].active = false;
                m_ui_container["forging_footer_status"]["help_status"].active = true;
            }
            else
            {
                m_ui_container["forging_footer_status"]["speed_up_status"].active = true;
                m_ui_container["forging_footer_status"]["free_status"].active = false;
                m_ui_container["forging_footer_status"]["help_status"].active = false;
            }
        }

        // Progress is elapsed over total. With m_time_cost 600 and 150 seconds left, (600 - 150) /
        // 600 = 0.75.
        m_ui_container["forging_progress_bar"].sliderValue = (float)(m_forging_action.m_time_cost - ls_time) / m_forging_action.m_time_cost;
        m_ui_container["forging_progress_bar"].text = Util.SecToDHMS(ls_time);
    }

    void SetBaseInfoRoot(Transform base_info_root)
    {
        m_ui_container[base_info_root]["forge_equip_icon"].icon = m_forge_game_equip.m_baisc.m_icon_name;
        string eqip_icon = m_ui_container[base_info_root]["forge_equip_icon"].icon;
        string warrior_icon = DataUtil.GetIconName(1000, 1);
        // The icon named by DataUtil.GetIconName(1000, 1), with or without "dyn_", gets a 100 size
        // limit; other icons take their native size.
        if (eqip_icon == warrior_icon || eqip_icon == "dyn_" + warrior_icon)
        {
            m_ui_container[base_info_root]["forge_equip_icon"].limit_tex_size = 100;
        }
        else
        {
            m_ui_container[base_info_root]["forge_equip_icon"].MakePixelPerfect();
        }

        SetMaterialInfoRoot(m_ui_container[base_info_root]["material_info_root"].transform);
        SetEquipQualityInfoRoot(m_ui_container[base_info_root]["equip_quality_info_root"].transform);
        // The buff panel starts hidden and opens through the preview or quality buttons.
        m_ui_container[base_info_root]["buff_info_root"].active = false;

        // 锻造动画
        Transform ts = m_ui_container[base_info_root]["forge_equip_icon"].transform;
        // While forging, the animation is loaded onto the icon and its position tween restarts
        // from the beginning. Otherwise the child named after the last path segment is destroyed
        // and the tween is disabled.
        if (m_is_forging)
        {
            ResourceManager.LoadAnimation(ts, forging_ani_name_path);
            TweenPosition tp = ts.GetComponent<TweenPosition>();
            if (tp != null)
            {
                tp.enabled = true;
                tp.ResetToBeginning();
            }
        }
        else
        {
            string[] strs = forging_ani_name_path.Split('/');
            string anim_name = strs[strs.Length - 1];
            Transform trans = Util.GetTrans(ts, anim_name);
            if (trans != null)
            {
                // DestroyImmediate removes the child at once rather than at frame end.
                UnityEngine.Object.DestroyImmediate(trans.gameObject);
            }

            TweenPosition tp = ts.GetComponent<TweenPosition>();
            if (tp != null)
            {
                tp.enabled = false;
            }
        }
    }

    void SetMaterialInfoRoot(Transform material_info_root)
    {
        // Always draws four slots, so m_forge_select_mats_list needs at least four entries.
        for(int i = 0; i < 4; i++)
        {
            m_ui_container[material_info_root][Util.AddParam(i) + "forge_material_info"]["icon"].icon = m_forge_select_mats_list[i].m_icon_name;
            m_ui_container[material_info_root][Util.AddParam(i) + "forge_material_info"]["icon"].limit_tex_size = 70;
            // The quality badge comes from each material's m_level.
            m_ui_container[material_info_root][Util.AddParam(i) + "forge_material_info"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, m_forge_select_mats_list[i].m_level);

            bool is_selected = (m_forge_select_mats_index == i) ? true : false;
            m_ui_container[material_info_root][Util.AddParam(i) + "forge_material_info"]["tab_selected_bg"].active = is_selected;
            m_ui_container[material_info_root][Util.AddParam(i) + "forge_material_info"]["tab_unselect_bg"].active = !is_selected;
        }
    }

    void SetEquipQualityInfoRoot(Transform equip_quality_info_root)
    {
        // The detail page version of the 1 to 6 quality buttons, reading m_forge_chance_list and
        // m_forge_equip_quality_idx from fields.
        for(int i = 1; i <= 6; i++)
        {
            m_ui_container[equip_quality_info_root][Util.AddParam(i) + "details_equip_quality_btn"]["desc"].text = DocmData.GetEscLabel(5, m_forge_chance_list[i].ToString());
            bool is_selected = (i == m_forge_equip_quality_idx) ? true : false;
            m_ui_container[equip_quality_info_root][Util.AddParam(i) + "details_equip_quality_btn"]["tab_selected_bg"].active = is_selected;
            m_ui_container[equip_quality_info_root][Util.AddParam(i) + "details_equip_quality_btn"]["tab_unselect_bg"].active = !is_selected;
        }
    }

    public void view_preview_buff_btn(Hashtable hash_param)
    {
        // The panel is activated before it is filled, so the buff list draws into a visible root.
        m_ui_container["forge_forging_details_page"]["base_info_root"]["buff_info_root"].active = true;
        SetBuffInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"]["buff_info_root"].transform);
    }

    void SetBuffInfoRoot(Transform buff_info_root)
    {
        // The header label embeds the name of the currently selected quality.
        m_ui_container[buff_info_root]["buff_desc"].text = DocmData.GetEscLabel(49228, DocmData.GetEquipmentQualityName(m_forge_equip_quality_idx));
        m_buff_list_panel_inst.SetLayerMaxIdx(m_forge_equip_buff_dic.Count, true, true);
    }

    public void view_buff_info_close_btn(Hashtable hash_param)
    {
        // Only hides the panel; the buff fields keep their values.
        m_ui_container["forge_forging_details_page"]["base_info_root"]["buff_info_root"].active = false;
    }

    public void view__d_material_item(Hashtable hash_param)
    {
        // After a material choice, slots, picker, footer and chances are redrawn from the new
        // lists.
        m_forge_select_mats_list = (List<Matter>)hash_param["forge_select_mats_list"];
        m_forge_equip_cost = (EquipCost)hash_param["forge_equip_cost"];
        m_forge_chance_list = (List<float>)hash_param["forge_chance_list"];

        SetMaterialInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"]["material_info_root"].transform);
        // Passes false for repositioning, so the picker keeps its scroll position while counts and
        // highlight update.
        m_matter_list_panel_inst.SetLayerMaxIdx(m_own_selected_mat_list.Count, false, true);

        // Reaches the forge footer through "footer", while SetForgeTabStatus and
        // view_add_resource_callback look it up by name alone.
        SetFooterForgeStatus(m_ui_container["forge_forging_details_page"]["footer"]["forge_footer_status"].transform);
        SetEquipQualityInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"]["equip_quality_info_root"].transform);
    }

    public void view__d_forge_material_info(Hashtable hash_param)
    {
        // Choosing a slot swaps the candidate list and highlighted slot, then rebuilds the picker
        // with repositioning.
        m_own_selected_mat_list = (List<Matter>)hash_param["own_selected_mat_list"];
        m_forge_select_mats_index = (int)hash_param["forge_select_mats_index"];

        SetMaterialInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"]["material_info_root"].transform);
		m_matter_list_panel_inst.SetLayerMaxIdx(m_own_selected_mat_list.Count, true, true);
    }

    void SetMaterialItem(Transform trans, int index)
    {
        Matter matter = m_own_selected_mat_list[index];
        trans.name = Util.AddParam(matter.m_id) + "material_item";

        m_ui_container[trans]["icon"].icon = matter.m_icon_name;
        m_ui_container[trans]["icon"].limit_tex_size = 98;
        m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
        m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(6, matter.m_level.ToString());
        m_ui_container[trans]["name_desc"].text = matter.m_name;

        // A row is highlighted when its material id matches the material in the currently selected
        // slot.
        bool is_selected = (m_forge_select_mats_list[m_forge_select_mats_index].m_id == matter.m_id) ? true : false;
        m_ui_container[trans]["tab_selected_bg"].active = is_selected;
        m_ui_container[trans]["tab_unselect_bg"].active = !is_selected;

        int used_num = 0;
        // used_num counts the slots holding this material. With m_num 5 and two slots using it,
        // the row shows 3.
        for (int i = 0; i < m_forge_select_mats_list.Count; i++)
        {
            if (matter.m_id == m_forge_select_mats_list[i].m_id)
            {
                used_num++;
            }
        }
        m_ui_container[trans]["num_desc"].text = (matter.m_num - used_num).ToString();
    }

    public void view__d_details_equip_quality_btn(Hashtable hash_param)
    {
        // Choosing a quality updates both the quality buttons and the buff panel, opening the
        // panel if it was closed.
        m_forge_equip_quality_idx = (int)hash_param["forge_equip_quality_idx"];
        m_forge_equip_buff_dic = (List<EquipBuffBrief>)hash_param["forge_equip_buff_dic"];

        m_ui_container["forge_forging_details_page"]["base_info_root"]["buff_info_root"].active = true;

        SetEquipQualityInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"]["equip_quality_info_root"].transform);
        SetBuffInfoRoot(m_ui_container["forge_forging_details_page"]["base_info_root"]["buff_info_root"].transform);
    }

    void SetFooterForgeStatus(Transform forge_root)
    {
        // Reads the total of resource id 0; it is compared below with the gold cost.
        long gold_num = ResourceModel.GetTotalResourceById(0);
        m_ui_container[forge_root]["gem_num"]["desc"].text = Util.LongValueToCommaString(m_forge_equip_cost.m_cost_gem);
        m_ui_container[forge_root]["res_num"]["desc"].text = Util.SecToDHMS(m_forge_equip_cost.m_cost_time);

        Color max_color = UiUtil.GetEnumColor(UiUtil.EnumColor.Max);
        string gold_num_ex = Util.LongValueToString(gold_num, 1);
        bool is_cannot_instant = false;
        // When the total is below m_cost_gold, the amount is wrapped in NGUI red color markup and
        // the cannot-instant state is shown.
        if (gold_num < m_forge_equip_cost.m_cost_gold)
        {
            is_cannot_instant = true;
            gold_num_ex = "[FF0000][c]" + gold_num_ex + "[/c][-]";
        }
        // The owned and cost amounts are joined with "&" into one label argument. The label is
        // written under forge_base_info_status whatever forge_root is passed.
        m_ui_container["forge_forging_details_page"]["forge_base_info_status"]
            ["gold_num_root"]["desc"].text = DocmData.GetEscLabel(55018, gold_num_ex + "&" + Util.LongValueToString(m_forge_equip_cost.m_cost_gold, 1));

        m_ui_container[forge_root]["can_instant_status"].active = !is_cannot_instant;
        m_ui_container[forge_root]["cannot_instant_status"].active = is_cannot_instant;
    }

    /// <summary>
    /// Has no body; the forging footer is drawn by SetForgingProgressBarValue.
    /// </summary>
    void SetFooterForgingStatus(Hashtable hash_param)
    {
        
    }

    void SetBuffItem(Transform trans, int index)
    {
        // The index comes from the buff list, whose row count is m_forge_equip_buff_dic.Count.
        EquipBuffBrief ebb = m_forge_equip_buff_dic[index];

        m_ui_container[trans]["name_desc"].text = ebb.m_name;
        m_ui_container[trans]["num_desc"].text = DocmData.GetEscLabel(2, DataUtil.GetBuffRewardRealVal(ebb.m_type, ebb.m_min_num).ToString());
    }

    public void view_add_resource_callback(Hashtable hash_param)
    {
        // Only the cost is replaced; the footer is redrawn against the current resource total.
        m_forge_equip_cost = (EquipCost)hash_param["forge_equip_cost"];
        SetFooterForgeStatus(m_ui_container["forge_forging_details_page"]["forge_footer_status"].transform);
    }
    #endregion
}
