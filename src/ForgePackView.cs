/*
 * Runs a two-page equipment window: a pack grid of equipment cells and a details page for one
 * equipment, switched through a tab group. view_open reads "page_status" and broadcasts a
 * ForgePack action with the same hashtable. The public view_* entry points then receive hashtables
 * with server data, store it in fields and fill the page. The pack page keeps the list, selected
 * position and unlocked-slot limit in fields that SetEquipPackItem reads as each cell is built,
 * and it collects timed soul-equipment cells for a countdown. Each page runs its own one-second
 * InvokeRepeating timer, which cancels itself when its page is hidden or a countdown ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgePackView : WindowBaseView
{
    /// <summary>
    /// Played forward on open and in reverse on close; view_close deactivates the root directly
    /// only when this is null.
    /// </summary>
    private UIPlayTween m_play_tween;

    /// <summary>
    /// Holds the two pages in the order added in view_init; SetTab selects one by its widget name.
    /// </summary>
    private TabGroup m_forge_pack_tab_group = new TabGroup();
    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init before any lookup by name.
    /// </summary>
    private static string[] needAddWidgetObj =
    new string[]{   "forge_pack_page", "forge_equip_details_page",
                    "equip_type_tab_group",
                    "no_equip_pack_list_status",        
    };

    /// <summary>
    /// Six type tabs added in the order all, head, chest, leg, weapon, widget. SetEquipPackItem
    /// compares LastClickObj with all_tab_btn to decide whether empty and locked cells are shown or
    /// hidden.
    /// </summary>
    private ButtonGroup m_equip_type_btn_group = new ButtonGroup();
    private int m_page_status;
    /// <summary>
    /// A FORGE_PACK_EQUIP_POS value; it picks the highlighted tab and is sent back in the refresh
    /// broadcast when a soul countdown ends.
    /// </summary>
    private int m_cur_equip_pos;
    /// <summary>
    /// Number of unlocked pack cells. SetEquipPackItem treats indices below it as usable slots and
    /// indices at or above it as locked slots.
    /// </summary>
    private int m_equip_gride_limit;
    private int m_equip_gride_cost;
    /// <summary>
    /// Pack grid whose cells are filled on demand by SetEquipPackItem, registered through
    /// SetDynamic in view_init.
    /// </summary>
    private InstantianObjList m_equip_pack_list_panel_inst = new InstantianObjList();
    /// <summary>
    /// Buff list built from two templates, a section title and a buff row; SetEquipBuffList
    /// instantiates rows into it section by section.
    /// </summary>
    private InstantianObjList m_equip_buff_list_panel_inst = new InstantianObjList();
    private List<SvrEquipment> m_svr_equip_list = new List<SvrEquipment>();
    /// <summary>
    /// Maps a pack cell's transform to the soul equipment whose countdown that cell shows. Each tab
    /// setter replaces it with an empty dictionary before the list is rebuilt, and SetEquipPackItem
    /// adds entries; UpdateForgePackPage iterates it every second.
    /// </summary>
    private Dictionary<Transform, SvrEquipment> m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();

    /// <summary>
    /// Equipment shown on the details page, replaced on each SetForgeEquipDetailsPage call.
    /// SetEquipInfoRoot, SetCrystalInfoRoot, SetEquipBuffList and the details timer all read it.
    /// </summary>
    private SvrEquipment m_svr_equip = new SvrEquipment();
    /// <summary>
    /// Read by index in SetEquipBuffItem.
    /// </summary>
    private List<EquipBuffBrief> m_svr_equip_buff_list = new List<EquipBuffBrief>();

    /// <summary>
    /// Binds every widget, list and button group used later, so it has to run before view_open and
    /// before any view_* handler.
    /// </summary>
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        // Prepare runs first because every following line indexes m_ui_container by widget name.
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // The tween animates the window root itself.
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_forge_pack_tab_group.AddTab(m_ui_container["forge_pack_page"].transform);
        m_forge_pack_tab_group.AddTab(m_ui_container["forge_equip_details_page"].transform);

        // Vertical grid with no template list; SetEquipPackItem receives each cell's transform and
        // its index.
        m_equip_pack_list_panel_inst.Init(m_ui_container["equip_pack_list_panel"].transform,
                                          m_ui_container["equip_pack_list_root"].transform, null, 0.0f, 154.0f, 4, InstantianObjList.ScrollDirection.Vertical, false);
        m_equip_pack_list_panel_inst.SetDynamic(SetEquipPackItem);

        // Both templates are one line of height 40. SetEquipBuffList requests them through the
        // EQUIP_BUFF_LIST TITLE and EQUIP values.
        List<InstantianObjList.Item> template_list = new List<InstantianObjList.Item>();
        InstantianObjList.Item equip_title_item = new InstantianObjList.Item();
        equip_title_item.m_name = "equip_title_item";
        equip_title_item.m_height = 40;
        equip_title_item.m_line_num = 1;
        template_list.Add(equip_title_item);

        InstantianObjList.Item equip_buff_item = new InstantianObjList.Item();
        equip_buff_item.m_name = "equip_buff_list_item";
        equip_buff_item.m_height = 40;
        equip_buff_item.m_line_num = 1;
        template_list.Add(equip_buff_item);
        m_equip_buff_list_panel_inst.Init(m_ui_container["equip_buff_list_panel"].transform,
                                          m_ui_container["equip_buff_list_root"].transform,
                                          template_list,
                                          InstantianObjList.ScrollDirection.Vertical);

        // Buttons go in after InitGroup, in the same order as the FORGE_PACK_EQUIP_POS cases of
        // SetEquipTypeBtnGroup.
        m_equip_type_btn_group.InitGroup();
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["all_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["head_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["chest_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["leg_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["weapon_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["widget_tab_btn"].transform);
    }

    /// <summary>
    /// Makes the window clickable and active, then plays the tween forward. "page_status" must be
    /// present as a boxed int, or the unboxing cast throws. 0 opens the pack page and 1 opens the
    /// details page; any other value broadcasts nothing. The coroutine ends at once.
    /// </summary>
    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        int page_status = (int)hash_param["page_status"];
        switch (page_status)
        {
            case 0:
                //锻造包裹主Page
                MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_pack_page"), hash_param);
                break;
            case 1:
                //装备详情Page
                MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_equip_details_page"), hash_param);
                break;
        }
        yield break;
    }

    /// <summary>
    /// Disables clicks on the window, then re-enables the returned collider when one comes back.
    /// With a tween, the reverse animation plays and the root stays active; without one, the root
    /// is hidden immediately.
    /// </summary>
    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }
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

    public void view_forge_pack_page(Hashtable hash_param)
    {
        SetForgePackPage(hash_param);
    }

    /// <summary>
    /// Calling this again restarts the pack timer rather than adding a second one.
    /// </summary>
    private void SetForgePackPage(Hashtable hash_param)
    {
        // Cancelling first is needed because each InvokeRepeating call schedules another repeating
        // call; without it, repeated opens would tick the countdown several times per second.
        CancelInvoke("UpdateForgePackPage");
        m_forge_pack_tab_group.SetTab("forge_pack_page");

        //获取相关参数
        //所有装备数据列表，当前选中装备格子，已解锁格子数上限，下个解锁格子数消耗
        m_svr_equip_list = (List<SvrEquipment>)hash_param["svr_equip_list"];
        // The four keys svr_equip_list, cur_equip_pos, equip_gride_limit and equip_gride_cost are
        // required; a missing int key makes its unboxing cast throw.
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_equip_gride_limit = (int)hash_param["equip_gride_limit"];
        m_equip_gride_cost = (int)hash_param["equip_gride_cost"];

        //面板数据设置
        m_ui_container["forge_pack_page"]["window_top_root"]["title_desc"].text = DocmData.GetLabel(49208);
        // Highlights the tab for the stored position and rebuilds the list. A value outside the
        // six positions matches no case and leaves the grid as it was.
        SetEquipTypeBtnGroup(m_cur_equip_pos);

        // First tick after one second, then once every second until cancelled.
        InvokeRepeating("UpdateForgePackPage", 1f, 1f);
    }

    /// <summary>
    /// Counts down every tracked soul cell. It stops when the pack page is no longer active, or
    /// when any tracked equipment has expired.
    /// </summary>
    private void UpdateForgePackPage()
    {
        // Once the details tab is shown or the window is closed, the timer stops itself instead of
        // writing to hidden cells.
        if (!m_ui_container["forge_pack_page"].active)
        {
            CancelInvoke("UpdateForgePackPage");
            return;
        }
        //存在活动装备的时候刷新 当活动时间结束刷新界面
        foreach (Transform key in m_weared_soul_equips.Keys)
        {
            SvrEquipment equip = m_weared_soul_equips[key];
            // Remaining seconds are the end time minus the current game time; for example, an end
            // time of 5000 at game time 4940 gives 60, and that cell's label shows SecToHMS(60).
            long left_sec = equip.m_end_time - (long)TimerManager.GameTime();
            // A single expired entry is enough. The refresh request carries only cur_equip_pos,
            // and the method returns at once so no further cell is updated from the stale
            // dictionary.
            if (left_sec <= 0)
            {
                CancelInvoke("UpdateForgePackPage");
                Hashtable hash = new Hashtable();
                hash.Add("cur_equip_pos", m_cur_equip_pos);
                MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_pack_page"), hash);
                return;
            }
            m_ui_container[key]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_sec);
        }
    }

    /// <summary>
    /// Routes a FORGE_PACK_EQUIP_POS value to its tab setter. Each setter highlights its button,
    /// clears the soul-cell map and rebuilds the list.
    /// </summary>
    private void SetEquipTypeBtnGroup(int btn_status)
    {
        switch (btn_status)
        {
            case (int)FORGE_PACK_EQUIP_POS.ALL:
                SetAllTabBtn();
                break;
            case (int)FORGE_PACK_EQUIP_POS.HEAD:
                SetHeadTabBtn();
                break;
            case (int)FORGE_PACK_EQUIP_POS.CHEST:
                SetChestTabBtn();
                break;
            case (int)FORGE_PACK_EQUIP_POS.LEG:
                SetLegTabBtn();
                break;
            case (int)FORGE_PACK_EQUIP_POS.WEAPON:
                SetWeaponTabBtn();
                break;
            case (int)FORGE_PACK_EQUIP_POS.WIDGET:
                SetWidgetTabBtn();
                break;
        }
    }

    /// <summary>
    /// All six tab handlers store the position and the filtered list from the hashtable and call
    /// the same router. The tab that ends up highlighted therefore follows cur_equip_pos, not which
    /// handler was called.
    /// </summary>
    public void view_all_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<SvrEquipment>)hash_param["svr_equip_list"];
        SetEquipTypeBtnGroup(m_cur_equip_pos);
    }

    private void SetAllTabBtn()
    {
        //Item_btn_group
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["all_tab_btn"].transform);
        // The map is cleared before the rebuild so cells from the previous filter no longer tick.
        m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();
        SetEquipPackList();
    }

    public void view_head_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<SvrEquipment>)hash_param["svr_equip_list"];
        SetEquipTypeBtnGroup(m_cur_equip_pos);
    }
    private void SetHeadTabBtn()
    {
        //Item_btn_group
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["head_tab_btn"].transform);
        m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();
        SetEquipPackList();
    }

    public void view_chest_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<SvrEquipment>)hash_param["svr_equip_list"];
        SetEquipTypeBtnGroup(m_cur_equip_pos);
    }
    private void SetChestTabBtn()
    {
        //Item_btn_group
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["chest_tab_btn"].transform);
        m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();
        SetEquipPackList();
    }

    /// <summary>
    /// Has three outcomes. If the user owns no equipment at all, the empty-state label 49277 is
    /// shown. If equipment exists but the current filter list is empty, label 49282 is shown.
    /// Otherwise the grid is shown with m_equip_gride_limit passed to SetLayerMaxIdx.
    /// </summary>
    private void SetEquipPackList()
    {
        if (EquipmentModel.GetUserEquipCount() > 0)
        {
            if (m_svr_equip_list.Count > 0)
            {
                m_ui_container["equip_pack_list_panel"].active = true;
                m_ui_container["no_equip_pack_list_status"].active = false;
                // Cells are filled through SetEquipPackItem, which compares each index with both
                // m_equip_gride_limit and the list count.
                m_equip_pack_list_panel_inst.SetLayerMaxIdx(m_equip_gride_limit, true, false);
            }
            else
            {
                m_ui_container["equip_pack_list_panel"].active = false;
                m_ui_container["no_equip_pack_list_status"].active = true;
                m_ui_container["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49282);
            }
        }
        else
        {
            m_ui_container["equip_pack_list_panel"].active = false;
            m_ui_container["no_equip_pack_list_status"].active = true;
            m_ui_container["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49277);
        }
    }

    public void view_leg_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<SvrEquipment>)hash_param["svr_equip_list"];
        SetEquipTypeBtnGroup(m_cur_equip_pos);
    }
    private void SetLegTabBtn()
    {
        //Item_btn_group
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["leg_tab_btn"].transform);
        m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();
        SetEquipPackList();
    }

    public void view_weapon_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<SvrEquipment>)hash_param["svr_equip_list"];
        SetEquipTypeBtnGroup(m_cur_equip_pos);
    }
    private void SetWeaponTabBtn()
    {
        //Item_btn_group
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["weapon_tab_btn"].transform);
        m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();
        SetEquipPackList();
    }

    public void view_widget_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<SvrEquipment>)hash_param["svr_equip_list"];
        SetEquipTypeBtnGroup(m_cur_equip_pos);
    }
    private void SetWidgetTabBtn()
    {
        //Item_btn_group
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["widget_tab_btn"].transform);
        m_weared_soul_equips = new Dictionary<Transform, SvrEquipment>();
        SetEquipPackList();
    }

    public void view__d_equip_pack_item(Hashtable hash_param)
    {
    }
    /// <summary>
    /// Splits indices into three ranges. For example, with a limit of 20 and 12 listed items,
    /// indices 0 to 11 show equipment and indices 12 to 19 are empty usable slots. From index 20
    /// on, the cell shows the unlock cost. On any tab other than all, empty and locked cells are
    /// hidden.
    /// </summary>
    private void SetEquipPackItem(Transform trans, int index)
    {
        if (index < m_equip_gride_limit)
        {
            //有装备情况下
            if (index < m_svr_equip_list.Count)
            {
                SvrEquipment equip = m_svr_equip_list[index];
                // The cell name is built from the server equipment id; empty slots get the -1 form
                // instead.
                m_ui_container[trans].transform.name = Util.AddParam(equip.m_svr_equip_id) + "equip_pack_item";
                m_ui_container[trans]["no_equip_status"].active = false;
                m_ui_container[trans]["has_equip_status"].active = true;
                var has_equip_status = m_ui_container[trans]["has_equip_status"].transform;
                m_ui_container[has_equip_status]["icon"].icon = equip.m_baisc.m_icon_name;
                m_ui_container[has_equip_status]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, equip.m_ge.m_level);
                // At most four crystal slots are drawn, fewer when the crystal list is shorter. A
                // crystal id of -1 marks an empty slot and hides that slot's widget.
                for (int i = 0; i < equip.m_crystal_list.Count && i < 4; i++)
                {
                    Matter crystal = equip.m_crystal_list[i];
                    if (crystal.m_id == -1)
                    {
                        m_ui_container[has_equip_status][Util.AddParam(i) + "slot_crystal_info"].active = false;
                    }
                    else
                    {
                        m_ui_container[has_equip_status][Util.AddParam(i) + "slot_crystal_info"].active = true;
                        m_ui_container[has_equip_status][Util.AddParam(i) + "slot_crystal_info"]["icon"].icon = crystal.m_icon_name;
                    }
                }
                //装备状态
                bool is_wear = equip.m_status == (int)EQUIPMENT_STATUS.WEAR ? true : false;
                //装备类别灵能类型
                bool is_soul_equip = equip.m_ge.m_category == (int)EQUIP_CATE.SOUL ? true : false;
                m_ui_container[has_equip_status]["normal_status"].active = !is_soul_equip;
                m_ui_container[has_equip_status]["soul_status"].active = is_soul_equip;
                m_ui_container[has_equip_status]["wear_status"].active = is_wear;
                m_ui_container[has_equip_status]["unwear_status"].active = !is_wear;
                if (is_soul_equip)
                {
                    // For a worn soul equipment, or one whose timer has already started, the
                    // remaining time is end time minus game time. Otherwise the cell shows the
                    // full effect duration from the SoulEquip parameters. For example, an unworn
                    // item with end time 0 and a duration of 3600 shows SecToHMS(3600).
                    long left_sec = is_wear || equip.m_end_time > 0 ? equip.m_end_time - (long)TimerManager.GameTime() : ((SoulEquip)equip.m_ge.m_param).m_up_effect_time;
                    m_ui_container[has_equip_status]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_sec);
                }

                //拿到刷新界面所需要颤动的装备格子Trans
                if ((is_wear && is_soul_equip) || (is_soul_equip && equip.m_end_time > 0))
                {
                    // Cells are reused, so an existing key is removed before Add; Add alone would
                    // throw on a duplicate transform. This keeps each cell mapped to the equipment
                    // it currently shows.
                    if (m_weared_soul_equips.ContainsKey(trans))
                        m_weared_soul_equips.Remove(trans);
                    m_weared_soul_equips.Add(trans, equip);
                }
                else
                {
                    // Non-timed equipment drops the cell from the map. Remove on an absent key
                    // returns false without error.
                    m_weared_soul_equips.Remove(trans);
                }
                // The cell background shows locked or unlocked according to whether the special
                // slot is unlocked for this equipment's position.
                if (EquipmentModel.IsUnlockSpecialSlotByPos(equip.m_ge.m_pos))
                {
                    m_ui_container[trans]["lock_item_bg"].active = false;
                    m_ui_container[trans]["unlock_item_bg"].active = true;
                }
                else
                {
                    m_ui_container[trans]["lock_item_bg"].active = true;
                    m_ui_container[trans]["unlock_item_bg"].active = false;
                }
            }
            else
            {
                // An empty usable slot keeps its cell only on the all tab, with the equipment part
                // hidden; filtered tabs hide the whole cell.
                if (m_equip_type_btn_group.LastClickObj() == m_ui_container["forge_pack_page"]["all_tab_btn"].transform)
                {
                    m_ui_container[trans].transform.name = Util.AddParam(-1) + "equip_pack_item";
                    m_ui_container[trans]["has_equip_status"].active = false;
                }
                else
                {
                    m_ui_container[trans].active = false;
                }

            }
        }
        else
        {
            // Cells past the unlocked limit show an unlock cost, and only on the all tab. If the
            // user owns some of the item counted by GetItemOwn, the owned count is shown and the
            // gem tab is hidden; otherwise the gem cost is shown and the owned-item tab is hidden.
            if (m_equip_type_btn_group.LastClickObj() == m_ui_container["forge_pack_page"]["all_tab_btn"].transform)
            {
                int item_num = ItemModel.GetItemOwn(217);
                //进入装备界面拥有物品或者物品数不足,钻石解锁格子消耗
                if (item_num > 0)
                {
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_spend_tab"].active = false;
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_no_spend_tab"]["own_desc"].text = DocmData.GetEscLabel(26013, item_num.ToString());
                }
                else
                {
                    int gem_num = EquipmentModel.GetUnlockGridCostGem();
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_spend_tab"]["gem_num"].text = Util.LongValueToCommaString(gem_num);
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_no_spend_tab"].active = false;
                }
            }
            else
            {
                m_ui_container[trans].active = false;
            }
        }
    }

    public void view_forge_equip_details_page(Hashtable hash_param)
    {
        SetForgeEquipDetailsPage(hash_param);
    }
    /// <summary>
    /// "svr_equip" must hold the equipment. It is stored before the three setters run because all
    /// of them read m_svr_equip. The details timer is restarted the same way as the pack timer.
    /// </summary>
    private void SetForgeEquipDetailsPage(Hashtable hash_param)
    {
        CancelInvoke("UpdateForgeEquipDetailsPage");
        m_forge_pack_tab_group.SetTab("forge_equip_details_page");

        //获取相关参数
        m_svr_equip = (SvrEquipment)hash_param["svr_equip"];
        m_ui_container["forge_equip_details_page"]["window_top_root"]["title_desc"].text = m_svr_equip.m_ge.m_baisc.m_name;

        //面板数据设置
        SetEquipInfoRoot(m_ui_container["forge_equip_details_page"]["equip_info_root"].transform);
        SetCrystalInfoRoot(m_ui_container["forge_equip_details_page"]["crystal_info_root"].transform);
        SetEquipBuffList();
        int hero_status = (int)PlayerModel.GetSelfPlayerDetail().m_hero_status;
        // The resolve and cannot-resolve states are exclusive, driven by the equipment's resolve
        // flag.
        m_ui_container["forge_equip_details_page"]["can_resolve_status"].active = m_svr_equip.m_can_reslove;
        m_ui_container["forge_equip_details_page"]["cannot_resolve_status"].active = !m_svr_equip.m_can_reslove;

        // Ticks every second until the details page is hidden, the equipment has no running soul
        // timer, or the countdown ends.
        InvokeRepeating("UpdateForgeEquipDetailsPage", 1f, 1f);
    }

    /// <summary>
    /// Appends sections in order. With mystery buffs, it adds a green title (label 49265), green
    /// mystery rows, a black title (label 49279) and black normal rows. Without mystery buffs, it
    /// adds only the black title and the black normal rows. Only the first GopInstantiate call of
    /// each branch passes true as its fourth argument.
    /// </summary>
    private void SetEquipBuffList()
    {
        List<Transform> new_item_list = new List<Transform>();
        if (m_svr_equip.m_mystery_buff_list.Count > 0)
        {
            // A fresh list goes in before each GopInstantiate, so index 0 refers to the first item
            // created by that call.
            new_item_list = new List<Transform>();
            //item 为Title != Equip
            m_equip_buff_list_panel_inst.GopInstantiate(1, ref new_item_list, (int)EQUIP_BUFF_LIST.TITLE, true, true, false);
            m_ui_container[new_item_list[0]]["name_desc"].text = DocmData.GetLabel(49265);
            m_ui_container[new_item_list[0]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Green1;

            new_item_list = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(m_svr_equip.m_mystery_buff_list.Count, ref new_item_list, (int)EQUIP_BUFF_LIST.EQUIP, false, true, false);
            for (int i = 0; i < m_svr_equip.m_mystery_buff_list.Count; i++)
            {
                EquipBuffBrief equip_buff_brief = m_svr_equip.m_mystery_buff_list[i];
                m_ui_container[new_item_list[i]]["name_desc"].text = equip_buff_brief.m_name;
                m_ui_container[new_item_list[i]]["num_desc"].text = DocmData.GetEscLabel(2, DataUtil.GetBuffRewardRealVal(equip_buff_brief.m_type, equip_buff_brief.m_min_num).ToString());

                // Stripes alternate from the second row: i = 1 gives (1 + 1) % 2 == 0, so rows
                // two, four and so on show even_bg. The null check covers templates without that
                // child.
                bool is_even_index = (i + 1) % 2 == 0 ? true : false;
                if (m_ui_container[new_item_list[i]]["even_bg"].transform != null)
                {
                    m_ui_container[new_item_list[i]]["even_bg"].active = is_even_index;
                }

                m_ui_container[new_item_list[i]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Green1;
                m_ui_container[new_item_list[i]]["num_desc"].color = UiUtil.StaticColor.Color_GT_Green1;
            }
            new_item_list = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(1, ref new_item_list, (int)EQUIP_BUFF_LIST.TITLE, false, true, false);
            m_ui_container[new_item_list[0]]["name_desc"].text = DocmData.GetLabel(49279);
            m_ui_container[new_item_list[0]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Black1;

            new_item_list = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(m_svr_equip.m_buff_list.Count, ref new_item_list, (int)EQUIP_BUFF_LIST.EQUIP, false, true, false);
            for (int i = 0; i < m_svr_equip.m_buff_list.Count; i++)
            {
                EquipBuffBrief equip_buff_brief = m_svr_equip.m_buff_list[i];
                m_ui_container[new_item_list[i]]["name_desc"].text = equip_buff_brief.m_name;
                m_ui_container[new_item_list[i]]["num_desc"].text = DocmData.GetEscLabel(2, DataUtil.GetBuffRewardRealVal(equip_buff_brief.m_type, equip_buff_brief.m_min_num).ToString());

                bool is_even_index = (i + 1) % 2 == 0 ? true : false;
                if (m_ui_container[new_item_list[i]]["even_bg"].transform != null)
                {
                    m_ui_container[new_item_list[i]]["even_bg"].active = is_even_index;
                }

                m_ui_container[new_item_list[i]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Black1;
                m_ui_container[new_item_list[i]]["num_desc"].color = UiUtil.StaticColor.Color_GT_Black1;
            }
        }
        else
        {
            new_item_list = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(1, ref new_item_list, (int)EQUIP_BUFF_LIST.TITLE, true, true, false);
            m_ui_container[new_item_list[0]]["name_desc"].text = DocmData.GetLabel(49279);
            m_ui_container[new_item_list[0]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Black1;

            new_item_list = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(m_svr_equip.m_buff_list.Count, ref new_item_list, (int)EQUIP_BUFF_LIST.EQUIP, false, true, false);
            for (int i = 0; i < m_svr_equip.m_buff_list.Count; i++)
            {
                EquipBuffBrief equip_buff_brief = m_svr_equip.m_buff_list[i];
                m_ui_container[new_item_list[i]]["name_desc"].text = equip_buff_brief.m_name;
                m_ui_container[new_item_list[i]]["num_desc"].text = DocmData.GetEscLabel(2, DataUtil.GetBuffRewardRealVal(equip_buff_brief.m_type, equip_buff_brief.m_min_num).ToString());

                bool is_even_index = (i + 1) % 2 == 0 ? true : false;
                if (m_ui_container[new_item_list[i]]["even_bg"].transform != null)
                {
                    m_ui_container[new_item_list[i]]["even_bg"].active = is_even_index;
                }

                m_ui_container[new_item_list[i]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Black1;
                m_ui_container[new_item_list[i]]["num_desc"].color = UiUtil.StaticColor.Color_GT_Black1;
            }
        }
    }

    /// <summary>
    /// Only soul equipment that is worn, or whose end time is set, has a countdown. Any other
    /// equipment cancels the timer on its first tick. When the countdown reaches zero or below, the
    /// back-button action is broadcast with an empty hashtable and the timer stops.
    /// </summary>
    private void UpdateForgeEquipDetailsPage()
    {
        if (!m_ui_container["forge_equip_details_page"].active)
        {
            CancelInvoke("UpdateForgeEquipDetailsPage");
            return;
        }
        //灵能装备
        bool is_wear = m_svr_equip.m_status == (int)EQUIPMENT_STATUS.WEAR ? true : false;
        bool is_soul_equip = m_svr_equip.m_ge.m_category == (int)EQUIP_CATE.SOUL ? true : false;
        if ((is_soul_equip && is_wear) || (is_soul_equip && m_svr_equip.m_end_time > 0))
        {
            // For example, an end time of 7200 at game time 7199 leaves 1 second; the next tick
            // gives 0 or less and triggers the back action.
            long left_sec = m_svr_equip.m_end_time - (long)TimerManager.GameTime();
            if (left_sec <= 0)
            {
                CancelInvoke("UpdateForgeEquipDetailsPage");
                MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_equip_details_back_btn"), new Hashtable());
                return;
            }
            m_ui_container["forge_equip_details_page"]["equip_info_root"]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_sec);
        }
        else
        {
            CancelInvoke("UpdateForgeEquipDetailsPage");
            return;
        }
    }

    public void view_forge_equip_details_back_btn(Hashtable hash_param)
    {
    }

    /// <summary>
    /// Fills the icon, quality, position name, required level and description, then switches
    /// between the normal and soul status blocks.
    /// </summary>
    private void SetEquipInfoRoot(Transform equip_info_root)
    {
        //装备属性配置
        m_ui_container[equip_info_root]["equip_icon"].icon = m_svr_equip.m_baisc.m_icon_name;
        m_ui_container[equip_info_root]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, m_svr_equip.m_ge.m_level);
        m_ui_container[equip_info_root]["pos_name_desc"].text = DocmData.GetEquipPosName(m_svr_equip.m_ge.m_pos);
        m_ui_container[equip_info_root]["quality_desc"].text = DocmData.GetEscLabel(49228, DocmData.GetEquipmentQualityName(m_svr_equip.m_ge.m_level));
        m_ui_container[equip_info_root]["wear_level_desc"].text = DocmData.GetEscLabel(49229, m_svr_equip.m_ge.m_require_level.ToString());
        m_ui_container[equip_info_root]["info_desc"].text = m_svr_equip.m_baisc.m_desc;

        bool is_wear = m_svr_equip.m_status == (int)EQUIPMENT_STATUS.WEAR ? true : false;
        bool is_soul_equip = m_svr_equip.m_ge.m_category == (int)EQUIP_CATE.SOUL ? true : false;
        m_ui_container[equip_info_root]["normal_status"].active = !is_soul_equip;
        m_ui_container[equip_info_root]["soul_status"].active = is_soul_equip;
        if (is_soul_equip)
        {
            // Uses the same rule as the pack cells: a running timer shows end time minus game
            // time, otherwise the full SoulEquip effect duration is shown.
            long left_sec = is_wear || m_svr_equip.m_end_time > 0 ? m_svr_equip.m_end_time - (long)TimerManager.GameTime() : ((SoulEquip)m_svr_equip.m_ge.m_param).m_up_effect_time;
            m_ui_container[equip_info_root]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_sec);
        }

        int hero_level = (int)PlayerModel.GetSelfPlayerDetail().m_level;
        // The required-level text turns red when the hero is below it. For example, a required
        // level of 30 with hero level 25 shows red, and level 30 shows black.
        if (hero_level >= m_svr_equip.m_ge.m_require_level)
        {
            m_ui_container[equip_info_root]["wear_level_desc"].color = UiUtil.StaticColor.Color_GT_Black1;
        }
        else
        {
            m_ui_container[equip_info_root]["wear_level_desc"].color = UiUtil.StaticColor.Color_GT_Red1;
        }

        //套装属性
        if (m_svr_equip.m_ge.m_suit_id != -1)
        {
            m_ui_container[equip_info_root]["suit_detail_btn"].active = true;
        }
        else
        {
            m_ui_container[equip_info_root]["suit_detail_btn"].active = false;
        }
    }

    /// <summary>
    /// Draws up to four crystal slots as empty-and-inlayable, locked, or filled. When ctrl_enable
    /// is false, each state hides its action button and shows cant_remove_btn instead.
    /// </summary>
    private void SetCrystalInfoRoot(Transform crystal_info_root)
    {
        bool ctrl_enable = true;
        // Controls are disabled only for worn equipment while the hero's status is neither IDLE
        // nor INDIGENOUS; unworn equipment always keeps them.
        if (m_svr_equip.m_status == (int)EQUIPMENT_STATUS.WEAR)
        {
            int hero_status = (int)PlayerModel.GetSelfPlayerDetail().m_hero_status;
            if (hero_status != (int)HERO_WORK_STATUS.IDLE && hero_status != (int)HERO_WORK_STATUS.INDIGENOUS)
            {
                ctrl_enable = false;
            }
        }
        //槽位晶石信息
        for (int i = 0; i < m_svr_equip.m_crystal_list.Count && i < 4; i++)
        {
            Transform slot_crystal_info = m_ui_container[crystal_info_root][Util.AddParam(i) + "slot_crystal_info"].transform;
            Matter crystal = m_svr_equip.m_crystal_list[i];
            //晶石为空
            if (crystal.m_id == -1)
            {
                m_ui_container[slot_crystal_info]["move_status"].active = false;
                //符合解锁近插孔条件
                if (i + 1 < 4 || (i + 1 == 4 && EquipmentModel.IsUnlockSpecialSlotByPos(m_svr_equip.m_ge.m_pos)))
                {
                    m_ui_container[slot_crystal_info]["inlay_status"].active = true;
                    m_ui_container[slot_crystal_info]["inlay_status"]["inlay_crystal_btn"].active = ctrl_enable;
                    m_ui_container[slot_crystal_info]["inlay_status"]["cant_remove_btn"].active = !ctrl_enable;
                    m_ui_container[slot_crystal_info]["lock_status"].active = false;
                }
                else
                {
                    m_ui_container[slot_crystal_info]["inlay_status"].active = false;
                    m_ui_container[slot_crystal_info]["lock_status"].active = true;
                    m_ui_container[slot_crystal_info]["lock_status"]["unlock_slot_btn"].active = ctrl_enable;
                    m_ui_container[slot_crystal_info]["lock_status"]["cant_remove_btn"].active = !ctrl_enable;

                }
            }
            else
            {
                //插有晶石
                m_ui_container[slot_crystal_info]["inlay_status"].active = false;
                m_ui_container[slot_crystal_info]["move_status"].active = true;
                // A filled slot's icon accepts clicks only when controls are enabled, matching the
                // move button.
                m_ui_container[slot_crystal_info]["move_status"]["icon"].clickable = ctrl_enable;
                m_ui_container[slot_crystal_info]["move_status"]["move_crystal_btn"].active = ctrl_enable;
                m_ui_container[slot_crystal_info]["move_status"]["cant_remove_btn"].active = !ctrl_enable;
                m_ui_container[slot_crystal_info]["lock_status"].active = false;
                m_ui_container[slot_crystal_info]["move_status"]["icon"].icon = crystal.m_icon_name;
            }
        }
    }

    public void view_inlay_crystal_btn(Hashtable hash_param)
    {

    }

    public void view_move_crystal_btn(Hashtable hash_param)
    {

    }
    /// <summary>
    /// Fills one buff row from m_svr_equip_buff_list; index must be below that list's count. It
    /// uses the same second-row stripe rule as SetEquipBuffList.
    /// </summary>
    private void SetEquipBuffItem(Transform trans, int index)
    {
        EquipBuffBrief equip_buff_brief = m_svr_equip_buff_list[index];
        m_ui_container[trans]["name_desc"].text = equip_buff_brief.m_name;
        m_ui_container[trans]["num_desc"].text = DocmData.GetEscLabel(2, DataUtil.GetBuffRewardRealVal(equip_buff_brief.m_type, equip_buff_brief.m_min_num).ToString());

        bool is_even_index = (index + 1) % 2 == 0 ? true : false;
        if (m_ui_container[trans]["even_bg"].transform != null)
        {
            m_ui_container[trans]["even_bg"].active = is_even_index;
        }
    }

    public void view_get_crystal_btn(Hashtable hash_param)
    {

    }

    public void view_resolve_equip_btn(Hashtable hash_param)
    {

    }
}
