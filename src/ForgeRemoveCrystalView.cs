/*
 * Renders the crystal-removal window: a description of the crystal in the chosen slot and a
 * scrolling list of removal options. view_init wires the page tab and a dynamic list whose rows
 * are filled on demand by SetRemoveItemListItem. view_open then copies the equipment, slot index
 * and item list from the parameter table and sizes the list. Row 0 is the free option, and later
 * rows map to m_item_list shifted by one. Each row's name encodes an item id that the controller's
 * button handlers parse back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForgeRemoveCrystalView : WindowBaseView
{
    /// <summary>
    /// Tween for showing and hiding the window; played forward on open and backward on close.
    /// </summary>
    private UIPlayTween m_play_tween;

    private TabGroup m_forge_remove_crystal_tab_group = new TabGroup();
    private InstantianObjList m_remove_item_list_panel_inst = new InstantianObjList();

    private SvrEquipment m_svr_equip = new SvrEquipment();
    private int m_slot_index;

    private List<Item> m_item_list = new List<Item>();

    public ForgeRemoveCrystalView()
    {
    }

    /// <summary>
    /// Widget names prepared into m_ui_container before view_init looks any of them up by name.
    /// </summary>
    static string[] needAddWidgetObj = new string[]{
         "forge_remove_crystal_page"
     };

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_forge_remove_crystal_tab_group.AddTab(m_ui_container["forge_remove_crystal_page"].transform);

        // One-column vertical list; rows are not built here but filled through the callback set on
        // the next line.
        m_remove_item_list_panel_inst.Init(m_ui_container["remove_item_list_panel"].transform, m_ui_container["remove_item_list_root"].transform, null, 0.0f, 0.0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_remove_item_list_panel_inst.SetDynamic(SetRemoveItemListItem);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // page_state 0 selects the removal page, the only page this view fills.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
                SetForgeRemoveCrystalPage(hash_param);
                break;

            default:
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Clicking is turned off for closing, but the collider SetClickable returns is switched
        // back on.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        // Without a tween, the window is hidden at once.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        // Stops any pending invoked methods, such as UpdateForgeRemoveCrystalPage.
        CancelInvoke();
        yield break;
    }

    private void SetForgeRemoveCrystalPage(Hashtable hash_param)
    {
        // Cancels any earlier invoke of the update method before the page is refilled.
        CancelInvoke("UpdateForgeRemoveCrystalPage");
        m_forge_remove_crystal_tab_group.SetTab("forge_remove_crystal_page");

        m_svr_equip = (SvrEquipment)hash_param["svr_equip"];
        m_slot_index = (int)hash_param["slot_index"];
        // Must be set before SetLayerMaxIdx below, since rows read m_item_list as they are filled.
        m_item_list = (List<Item>)hash_param["item_list"];

        m_ui_container["window_top_root"]["window_title_desc"].text = DocmData.GetLabel(49257);
        SetBaseInfoRoot(hash_param);

        // One extra row for the free option: with 2 items the list has 3 rows, and row index 2
        // shows m_item_list[1].
        m_remove_item_list_panel_inst.SetLayerMaxIdx(m_item_list.Count + 1, true, false);
    }

    private void UpdateForgeRemoveCrystalPage()
    {
        // Stops its own repeated invoke once the page is hidden.
        if (!m_ui_container["forge_remove_crystal_page"].active)
        {
            CancelInvoke("UpdateForgeRemoveCrystalPage");
            return;
        }
    }

    public void view_back_btn(Hashtable hash_param)
    {
    }

    private void SetBaseInfoRoot(Hashtable hash_param)
    {
        Matter matter = m_svr_equip.m_crystal_list[m_slot_index];
        // Level and name are joined with "&" to fill the label's placeholders.
        m_ui_container["base_info_root"]["remove_crystal_desc"].text = DocmData.GetEscLabel(49258, matter.m_level + "&" + matter.m_name);
    }

    private void SetRemoveItemListItem(Transform trans, int index)
    {
        if (index == 0)
        {
            // Id 0 in the row name marks the free option; the controller parses this name back
            // from the button's ancestor.
            m_ui_container[trans].transform.name = Util.AddParam(0) + "remove_item_list_item";
            m_ui_container[trans]["title_desc"].text = DocmData.GetLabel(49259);
            m_ui_container[trans]["desc"].text = DocmData.GetLabel(49260);
            m_ui_container[trans]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 81);
            m_ui_container[trans]["free_status"].active = true;
            m_ui_container[trans]["use_status"].active = false;
            m_ui_container[trans]["buy_status"].active = false;
        }
        else
        {
            Item item = m_item_list[index-1];
            m_ui_container[trans].transform.name = Util.AddParam(item.m_id) + "remove_item_list_item";
            m_ui_container[trans]["title_desc"].text = item.m_name;
            m_ui_container[trans]["desc"].text = item.m_desc;
            m_ui_container[trans]["icon"].icon = item.m_icon_name;
            // Owned items show the use section with their count, and unowned ones show the buy
            // section with the price, so exactly one of the three status sections is active per
            // row.
            if (item.m_own > 0)
            {
                m_ui_container[trans]["use_status"]["own_num_desc"].text = DocmData.GetEscLabel(38, Util.LongValueToCommaString(item.m_own));
                m_ui_container[trans]["free_status"].active = false;
                m_ui_container[trans]["use_status"].active = true;
                m_ui_container[trans]["buy_status"].active = false;
            }
            else
            {
                m_ui_container[trans]["buy_status"]["gem_num"]["desc"].text = Util.LongValueToCommaString(item.m_price);
                m_ui_container[trans]["free_status"].active = false;
                m_ui_container[trans]["use_status"].active = false;
                m_ui_container[trans]["buy_status"].active = true;
            }
        }
    }

    public void view_use_item_btn(Hashtable hash_param)
    {
    }

    public void view_buy_use_item_btn(Hashtable hash_param)
    {
    }

    public void view_free_btn(Hashtable hash_param)
    {
    }
}
