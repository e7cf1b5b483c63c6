/*
 * A window view that lists a hero's combat plans and shows the equipment on each, with three tab
 * pages: plan list, buff totals and rename. Opening or refreshing reads a HeroPlanDetail from the
 * Hashtable, builds one slot per plan brief, stacks the slots vertically and fills each equipment
 * position by its status. Soul equipment that has an end time, or is in the heroic-test status, is
 * recorded by widget transform, and a one-second repeating invoke counts those timers down. The
 * countdown stops when the mode page is hidden or any timer reaches zero, and the zero case
 * broadcasts a refresh action. The buff page fills its rows on demand from a list that
 * view_total_boost_btn must supply first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class CombatModeView : WindowBaseView {
    /// <summary>
    /// May be null; the close and back handlers then deactivate the root object instead of playing
    /// the reverse tween.
    /// </summary>
    UIPlayTween play_tween;
    TabGroup m_page_tab_root = new TabGroup();
    CameraView m_mode_detail_scroll_view = new CameraView();
    ObjInstantian m_mode_slot_item = new ObjInstantian();
    List<Transform> m_mode_slot_tran_list = new List<Transform>();
    InstantianObjList m_mode_buff_listobj = new InstantianObjList();
    /// <summary>
    /// Stays null until view_total_boost_btn assigns it, so SetModeBuffItemValue depends on that
    /// handler having run.
    /// </summary>
    List<BuffReward> m_mode_buff_list;
    /// <summary>
    /// Suffixes joined after a Util.AddParam prefix (position or gem index) to find a child widget
    /// by name.
    /// </summary>
    string equipments_name = "equipment_item";
    string gem_item_name = "_gem_item";
    HeroPlanDetail m_hero_plan_detail;
    /// <summary>
    /// Keyed by each slot's "equipment_status" transform; UpdateSelfEquipment walks these entries
    /// every second.
    /// </summary>
    Dictionary<Transform, SvrEquipment> m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();

    static string[] needAddWidgetObj = {
	};

    /// <summary>
    /// Registers the three pages in tab order and binds the scroll view, the plan-slot instantiator
    /// and the buff list to their container widgets.
    /// </summary>
    public override void view_init(Hashtable map) {
        play_tween = m_trans.GetComponent<UIPlayTween>();
        m_ui_container.Prepare(needAddWidgetObj); 

		#region tab页
		m_page_tab_root.AddTab(m_ui_container["mode_page"].transform);
        m_page_tab_root.AddTab(m_ui_container["buff_page"].transform);
        m_page_tab_root.AddTab(m_ui_container["change_name_page"].transform);

        m_mode_detail_scroll_view.Init(m_ui_container["mode_detail_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_mode_slot_item.Init(m_ui_container["mode_list_panel"]["mode_list_root"].transform);
		m_mode_buff_listobj.Init(m_ui_container["mode_buff_list_panel"].transform, m_ui_container["mode_buff_list_root"].transform, null, 0, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
		// SetModeBuffItemValue becomes the fill callback the buff list calls with a row transform
		// and its index.
		m_mode_buff_listobj.SetDynamic(SetModeBuffItemValue);
		#endregion
	}

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        if (play_tween != null)
        {
            play_tween.Play(true);
        }

        // If the key is missing, the cast yields null and SetModePage then throws when it reads
        // m_plan_brief_list.
        m_hero_plan_detail = (HeroPlanDetail)map["plan_detail"];
        SetModePage();
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    IEnumerator view_topright_button(Hashtable hash_param)
    {
        SetModePage();
        yield break;
    }

    /// <summary>
    /// The tab is switched and the content rebuilt before UpdateView, so the view works from the
    /// new layout; view_refresh passes false, while open and the top-right button use the default
    /// true.
    /// </summary>
    void SetModePage(bool re_pos = true) {
        m_page_tab_root.SetTab(m_ui_container["mode_page"].transform);
        SetModeDetailScrollView();
        m_mode_detail_scroll_view.UpdateView(re_pos, false, true);
    }

    void SetModeBuffItemValue(Transform trans, int idx) {
        // Rows past the end of the list are left untouched; negative indices are not checked.
        if (idx >= m_mode_buff_list.Count)
        {
            return;
        }
        trans.name = Util.AddParam(m_mode_buff_list[idx].m_id) + trans.name;
        m_ui_container[trans]["odd_num_attribute_lb"].text = m_mode_buff_list[idx].m_name;
        // The value is formatted to two decimals, so 1.5 becomes "1.50" before
        // DocmData.GetEscLabel wraps it.
        m_ui_container[trans]["odd_num_lb"].text = DocmData.GetEscLabel(2, m_mode_buff_list[idx].m_display_val.ToString("0.00"));
        // Alternates backgrounds: index 0 shows even_num_item, index 1 shows odd_num_item, and so
        // on. The two labels are written whatever the parity.
        if (idx % 2 == 1)
        {
            m_ui_container[trans]["odd_num_item"].active = true;
            m_ui_container[trans]["even_num_item"].active = false;
        }
        else
        {
            m_ui_container[trans]["odd_num_item"].active = false;
            m_ui_container[trans]["even_num_item"].active = true;
        }
    }

    void SetModeDetailScrollView() {
        int max_plan_cnt = GameData.GetBasicFactor((int)BasicFactor.MAX_PLAN_CNT);

        // Creates exactly one slot per plan brief and returns their transforms through the ref
        // list, so the loop below always has idx < Count.
        m_mode_slot_item.Instantiate(m_hero_plan_detail.m_plan_brief_list.Count, ref m_mode_slot_tran_list);

        // A new dictionary on each rebuild, so countdowns from the previous slots stop being
        // updated.
        m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();

        for (int idx = 0, cnt = m_hero_plan_detail.m_plan_brief_list.Count; idx < cnt; idx++)
        {
            SetModeItemValue(m_mode_slot_tran_list[idx], idx);
            if (idx > 0)
            {
                // Chains each slot directly below the one before it.
                UiUtil.SetWidgetUpDown(m_mode_slot_tran_list[idx - 1], m_mode_slot_tran_list[idx]);
            }
        }

        if (m_hero_plan_detail.m_plan_brief_list.Count > 0) {
            UiUtil.SetWidgetUpDown(m_ui_container["mode_title_root"].transform, m_ui_container["mode_list_panel"].transform);
        }

        // Example: with a maximum of 5 and 3 plans, the unlock tip shows below the plan list; with
        // 0 plans it sits below the title, because the list is empty.
        if (m_hero_plan_detail.m_plan_brief_list.Count < max_plan_cnt) {
            m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].active = true;
            if (m_hero_plan_detail.m_plan_brief_list.Count > 0)
            {
                UiUtil.SetWidgetUpDown(m_ui_container["mode_list_panel"].transform, m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].transform);
            }
            else
            {
                UiUtil.SetWidgetUpDown(m_ui_container["mode_title_root"].transform, m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].transform);
            }
        } else {
            
            m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].active = false;
        }
    }

	void SetModeItemValue(Transform item_root, int idx) {
        // The number is 1-based (idx 0 gives AddParam(1)), the same numbering view_rename_btn
        // converts back with plan_id - 1.
        item_root.name = Util.AddParam(idx + 1) + "mode_list_item";
        if (idx >= m_hero_plan_detail.m_plan_brief_list.Count) {
            m_ui_container[item_root]["locked_status"].SetTab();
        } else {
            m_ui_container[item_root]["normal_status"].SetTab();
            HeroPlanBrief hero_plan = m_hero_plan_detail.m_plan_brief_list[idx];
            m_ui_container[item_root]["normal_status"]["head_toolbar"]["mode_name_desc"].text = hero_plan.m_plan_name;
            // Places the rename button to the right of the plan name after the name text changes.
            UiUtil.SetWidgetLeftRight(m_ui_container[item_root]["normal_status"]["head_toolbar"]["mode_name_desc"].transform, m_ui_container[item_root]["normal_status"]["head_toolbar"]["rename_btn"].transform);
            SetModeEquipmentsInfo(item_root, hero_plan.m_equip_list, idx + 1);
        }
	}

    /// <summary>
    /// Each equipment entry picks its widget by slot position and shows one of three states:
    /// equipped, empty, or (any other status) locked. plan_id is 1-based.
    /// </summary>
    void SetModeEquipmentsInfo(Transform item_root, List<HeroEquip> hero_equip_list, int plan_id)
    {
        UITransform emTrans;
        for (int idx = 0; idx < hero_equip_list.Count; idx++)
        {
            HeroEquipPos the_pos = hero_equip_list[idx].m_equip_pos;
            emTrans = m_ui_container[item_root][Util.AddParam(the_pos.m_pos) + equipments_name];
            if (the_pos.m_status == (int)EquipmentHeroPosStatus.EQIP)
            {
                HeroSvrEquipment hero_svr_equipment = hero_equip_list[idx].m_svr_equip;
                GameEquipment ge = EquipmentModel.GetGameEquipment(hero_svr_equipment.m_id);
                emTrans["equipment_status"].active = true;
                emTrans["no_equipment_status"].active = false;
                emTrans["lock_status"].active = false;

                emTrans["equipment_status"]["item_icon"].icon = ge.m_baisc.m_icon_name;
                emTrans["equipment_status"]["item_quality"].icon = DataUtil.GetIconName(ICON_TYPE.QUALITY_ITEM, ge.m_level);

                // Fills at most the smaller of the crystal count and MAX_GEM_CNT sockets; a
                // crystal id of -1 hides that socket's icon.
                for (int crystal_idx = 0; crystal_idx < hero_svr_equipment.m_crystal_list.Count && crystal_idx < (int)EquipmentGrade.MAX_GEM_CNT; crystal_idx++) {
                    string gem_name = Util.AddParam(crystal_idx) + gem_item_name;
                    Matter crystal = hero_svr_equipment.m_crystal_list[crystal_idx];
                    if (crystal.m_id == -1) {
                        emTrans["equipment_status"]["bottom_gem_info"][gem_name]["icon"].active = false;
                    }
                    else {
                        emTrans["equipment_status"]["bottom_gem_info"][gem_name]["icon"].active = true;
                        emTrans["equipment_status"]["bottom_gem_info"][gem_name]["icon"].icon = crystal.m_icon_name;
                    }
                }

                // Picks the background that shows whether the special slot at this position is
                // unlocked.
                if (EquipmentModel.IsUnlockSpecialSlotByPos(the_pos.m_pos))
                {
                    emTrans["equipment_status"]["lock_item_bg"].active = false;
                    emTrans["equipment_status"]["unlock_item_bg"].active = true;
                }
                else
                {
                    emTrans["equipment_status"]["lock_item_bg"].active = true;
                    emTrans["equipment_status"]["unlock_item_bg"].active = false;
                }

                if(ge.m_category == (int)EquipCategories.SOUL)
                {

                    emTrans["equipment_status"]["soul_status"].active = true;
                    emTrans["equipment_status"]["normal_status"].active = false;

                    //血战英雄身上装备了战魂
                    SvrEquipment svr_equip_info = EquipmentModel.GetSvrEquipment(hero_svr_equipment.m_svr_equip_id);
                    bool is_battle_heroic_equip_soul = svr_equip_info.m_status == ConstantData.EquipStatus.EquipStatus_HEROIC_TEST ? true : false;
                    bool is_soul_equip = svr_equip_info.m_ge.m_category == (int)EquipCategories.SOUL ? true : false;
                    if (is_soul_equip)
                    {
                        // Live timers show end time minus game time, e.g. end 1000 and now 940
                        // give 60 seconds; other soul equipment shows its fixed m_up_effect_time
                        // from the item parameters.
                        long time_sec_dif = is_battle_heroic_equip_soul || svr_equip_info.m_end_time > 0 ? svr_equip_info.m_end_time - TimerManager.GameTime() : ((SoulEquip)svr_equip_info.m_ge.m_param).m_up_effect_time;
                        emTrans["equipment_status"]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)time_sec_dif);
                    }

                    //只有血战穿上战魂 或者 体验战魂 需要每秒更新
                    if ((is_battle_heroic_equip_soul && is_soul_equip) || (is_soul_equip && svr_equip_info.m_end_time > 0))
                    {
                        // Dictionary.Add throws on a duplicate key, so any existing entry for the
                        // same widget is removed first.
                        if (m_weared_soul_equips.ContainsKey(emTrans["equipment_status"].transform))
                        {
                            m_weared_soul_equips.Remove(emTrans["equipment_status"].transform);
                        }
                        m_weared_soul_equips.Add(emTrans["equipment_status"].transform, svr_equip_info);
                    }
                }
                else
                {
                    emTrans["equipment_status"]["soul_status"].active = false;
                    emTrans["equipment_status"]["normal_status"].active = true;
                }
            } 
            else if (the_pos.m_status == (int)EquipmentHeroPosStatus.EMPTY) 
            {
                emTrans["equipment_status"].active = false;
                emTrans["no_equipment_status"].active = true;
                emTrans["lock_status"].active = false;
                emTrans["no_equipment_status"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.PLAN_EUIPMENT_DEFAULT_TYPE, the_pos.m_pos);
                bool has_more = EquipmentModel.HasMorePlanEquipByType(the_pos.m_pos, plan_id);
                emTrans["no_equipment_status"]["has_equip_status"].active = has_more;
            } 
            else 
            {
                emTrans["equipment_status"].active = false;
                emTrans["no_equipment_status"].active = false;
                emTrans["lock_status"].active = true;
                emTrans["lock_status"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.PLAN_EUIPMENT_DEFAULT_TYPE, the_pos.m_pos);
                
            }
        }

        // Cancelling first means that repeated calls, one per plan slot, leave a single timer; it
        // fires after 1 second and then every second. It starts even when no soul equipment was
        // recorded.
        CancelInvoke("UpdateSelfEquipment");
        InvokeRepeating("UpdateSelfEquipment", 1, 1);
    }

    void UpdateSelfEquipment() {
        // Once the mode page is hidden, ticking stops and only restarts when SetModeEquipmentsInfo
        // runs again.
        if (!m_ui_container["mode_page"].active) {
            CancelInvoke("UpdateSelfEquipment");
            return;
        }
        foreach (Transform value in m_weared_soul_equips.Keys) {
            SvrEquipment svr_equip_info = m_weared_soul_equips[value];
            long time_sec_dif = svr_equip_info.m_end_time - TimerManager.GameTime();
            // The first expired entry stops the timer and broadcasts the refresh action, and the
            // loop returns before the remaining labels are updated.
            if (time_sec_dif <= 0) {
                CancelInvoke("UpdateSelfEquipment");
                MsgManager.Broadcast(MsgHelper.Action("CombatMode", "action_refresh"), new Hashtable());
                return;
            }
            // The key is the "equipment_status" transform, so "soul_status" is looked up relative
            // to it.
            m_ui_container[value]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)time_sec_dif);
        }
	}

    /// <summary>
    /// plan_id is 1-based; 0 or a value above the plan count makes the list index throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    void view_rename_btn(Hashtable hash_param) {
        m_page_tab_root.SetTab(m_ui_container["change_name_page"].transform);
        int plan_id = (int)hash_param["plan_id"];
        string current_name = m_hero_plan_detail.m_plan_brief_list[plan_id - 1].m_plan_name;
        m_ui_container["change_name_input"].text = current_name;
        m_ui_container["change_name_input"].input.value = current_name;
        // Label text, input value and placeholder all start as the current name.
        m_ui_container["change_name_input"].input.defaultText = current_name;
    }

    /// <summary>
    /// Same closing behaviour as view_close: reverse tween if present, else hide the root.
    /// </summary>
    IEnumerator view_back_btn(Hashtable hash_param)  {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        yield break;
    }

    void view_refresh(Hashtable hash_param) {
        // Replaces the plan data from the parameters, then rebuilds the mode page with re_pos
        // false.
        m_hero_plan_detail = (HeroPlanDetail)hash_param["plan_detail"];

        SetModePage(false);
    }

    void view_total_boost_btn(Hashtable hash_param) 
    {
        m_page_tab_root.SetTab(m_ui_container["buff_page"].transform);
        // A missing entry gives null, and the Count check below then throws.
        m_mode_buff_list = (List<BuffReward>)hash_param["buff_list"];
        // An empty list shows the no-buff notice and hides the list panel; otherwise the row count
        // is set so the dynamic list calls SetModeBuffItemValue for each index.
        if (m_mode_buff_list.Count <= 0)
        {
            m_ui_container["no_mode_buff"].active = true;
            m_ui_container["mode_buff_list_panel"].active = false;
        }
        else
        {
            m_ui_container["no_mode_buff"].active = false;
            m_ui_container["mode_buff_list_panel"].active = true;
            m_mode_buff_listobj.SetLayerMaxIdx(m_mode_buff_list.Count);
        }

    }
}
