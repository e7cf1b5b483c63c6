/*
 * Displays the resource window: five resource tabs on a button bar and a scrolling list of items
 * for the selected resource. Each row offers either use or buy. view_open sets each tab clickable
 * or not from the unlocked ids, and lays the unlocked tabs out left to right from start_pos. It
 * fills the tab texts with owned amounts and then broadcasts the controller's tab action for the
 * selected status. The controller's tab handler then calls RenderView, and the view_*_tab methods
 * fetch that resource type's items and fill one row per item through SetResourceItemValue.
 * view_init must run first to prepare the nodes, the row list and the tab button group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceView : WindowBaseView
{
    UIPlayTween play_tween;
    InstantianObjList m_resource_item_list = new InstantianObjList();
    ButtonGroup resource_group_btn = new ButtonGroup();
    List<ResourceItemBrief> m_resource_list = new List<ResourceItemBrief>();
    List<Item> m_resource_item_info_list = new List<Item>();
    /// <summary>
    /// Overwritten from "status" on every view_open.
    /// </summary>
    int status = (int)eRecourceType.FOOD;
    private List<Item> m_boost_item_list = new List<Item>();
    ResourceItemBrief m_brief = new ResourceItemBrief();
    /// <summary>
    /// Filled by GopInstantiate with row transforms. Index i matches item i of
    /// m_resource_item_info_list.
    /// </summary>
    List<Transform> m_refresh_trans_list = new List<Transform>();

    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();
        m_ui_container.Prepare(new string[] {"food_tab", "iron_tab", "stone_tab",
            "wood_tab", "gold_tab", "resource_list_panel", "full_screen_window_frame"});
       

        GameObject item = (GameObject)ResourceManager.Load(m_item_path + "resource_list_item");
        // Rows come from the resource_list_item prefab and scroll vertically inside
        // resource_list_panel.
        m_resource_item_list.Init(m_ui_container["resource_list_panel"].transform, m_ui_container["resource_list_root"].transform, item, 166, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);

        Color normal_color = UiUtil.GetEnumColor(eColorType.NormalTab);
        // Both colour arguments are the normal tab colour.
        resource_group_btn.InitGroup(normal_color, normal_color);
        resource_group_btn.AddButtonInGroup(m_ui_container["food_tab"].transform);
        resource_group_btn.AddButtonInGroup(m_ui_container["iron_tab"].transform);
        resource_group_btn.AddButtonInGroup(m_ui_container["stone_tab"].transform);
        resource_group_btn.AddButtonInGroup(m_ui_container["wood_tab"].transform);
        resource_group_btn.AddButtonInGroup(m_ui_container["gold_tab"].transform);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        play_tween.Play(true);
        // Food is clicked first as a default. The broadcast at the end selects the tab actually
        // stored in "status".
        resource_group_btn.ClickOnObject(m_ui_container["food_tab"].transform);

        ResourceListBrief resource_list_brief = (ResourceListBrief)map["recource_list_brief"];
       
        List<int> unlock_resource_list = (List<int>)map["recource_id_list"];
        // Walks every id from GOLD through IRON inclusive. Unlocked ids get the clickable state,
        // and the rest get the non-clickable one.
        for (int i = (int)eRecourceType.GOLD; i <= (int)eRecourceType.IRON; i++)
        {
            string name = IdToString(i);
            if (unlock_resource_list.Contains(i))
            {
                m_ui_container[name]["can_click_status"].SetTab();
                m_ui_container[name].clickable = true;
            }
            else
            {
                m_ui_container[name]["not_click_status"].SetTab();
                m_ui_container[name].clickable = false;
            }
        }
        // The first unlocked id is placed at start_pos, so an empty unlocked list throws here.
        // Each later unlocked tab is placed right of the previous one with a gap of 3. For
        // example, unlocked [food, wood, iron] puts food at start, wood right of food and iron
        // right of wood.
        int id = unlock_resource_list[0];
        string resouce_tab_name = IdToString(id);
        Vector3 start_pos = m_ui_container["btn_group"]["start_pos"].transform.localPosition;
        m_ui_container["btn_group"][resouce_tab_name].transform.localPosition = start_pos;
        Transform last_trans = m_ui_container["btn_group"][resouce_tab_name].transform;
        for (int i = 0; i < unlock_resource_list.Count; i++)
        {
            resouce_tab_name = IdToString(unlock_resource_list[i]);
            UITransform re_trans = m_ui_container["btn_group"][resouce_tab_name];
            // The first tab is already at start_pos, so it is skipped here to keep it from being
            // positioned against itself.
            if (unlock_resource_list[i] == id)
            {
                continue;
            }
            UiUtil.SetWidgetLeftRight(last_trans, re_trans.transform, 3);
            last_trans=re_trans.transform;
        }
        for (int i = (int)eRecourceType.GOLD; i <= (int)eRecourceType.IRON; i++)
        {
            // Locked tabs are then hidden outright, after receiving the non-clickable state above.
            if(!unlock_resource_list.Contains(i))
            {
                resouce_tab_name = IdToString(i);
                UITransform re_trans = m_ui_container["btn_group"][resouce_tab_name];
                re_trans.active = false;
            }
        }
        
        // Amounts are read by fixed index as food, wood, stone, iron and gold. The summary list
        // needs at least five entries in that order.
        m_ui_container["food_tab"].text = Util.LongValueToString(resource_list_brief.m_resource_list[0].m_own);
        m_ui_container["wood_tab"].text = Util.LongValueToString(resource_list_brief.m_resource_list[1].m_own);
        m_ui_container["stone_tab"].text = Util.LongValueToString(resource_list_brief.m_resource_list[2].m_own);
        m_ui_container["iron_tab"].text = Util.LongValueToString(resource_list_brief.m_resource_list[3].m_own);
        m_ui_container["gold_tab"].text = Util.LongValueToString(resource_list_brief.m_resource_list[4].m_own);
        // Both values come from the controller's action_open and are unboxed without checks.
        bool re_pos = (bool)map["re_pos"];
        status = (int)map["status"];
        Hashtable param = new Hashtable();
        param.Add("re_pos", re_pos);
        // The list is not drawn here. The broadcast reaches the controller, whose tab handler
        // stores the selection and calls RenderView. A status matching no case broadcasts nothing.
        switch (status)
        {
            case (int)eRecourceType.GOLD:
                MsgManager.Broadcast(MsgHelper.Action("Resource", "action_gold_tab"), param);
                break;
            case (int)eRecourceType.FOOD:
                MsgManager.Broadcast(MsgHelper.Action("Resource", "action_food_tab"), param);
                break;
            case (int)eRecourceType.WOOD:
                MsgManager.Broadcast(MsgHelper.Action("Resource", "action_wood_tab"), param);
                break;
            case (int)eRecourceType.STONE:
                MsgManager.Broadcast(MsgHelper.Action("Resource", "action_stone_tab"), param);
                break;
            case (int)eRecourceType.IRON:
                MsgManager.Broadcast(MsgHelper.Action("Resource", "action_iron_tab"), param);
                break;
        }
        yield break;
    }

    private string IdToString(int id)
    {
        // Any id outside the five cases returns the empty string.
        string value = string.Empty;
        switch (id)
        {
            case (int)eRecourceType.GOLD:
                value = "gold_tab";
                break;
            case (int)eRecourceType.FOOD:
                value = "food_tab";
                break;
            case (int)eRecourceType.WOOD:
                value = "wood_tab";
                break;
            case (int)eRecourceType.STONE:
                value = "stone_tab";
                break;
            case (int)eRecourceType.IRON:
                value = "iron_tab";
                break;

        }
        return value;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            // Without a tween the object is deactivated directly here.
            Util.SetActive(m_trans, false);
        }
        yield break;
    }

    private void SetResourceItemValue(Transform trans, int idx)
    {
        // Prepends item id and price params to the row name. ResourceCtl's buy and use handlers
        // read them back as entries 0 and 1 of Util.GetParamList.
        trans.name = Util.AddParam(m_resource_item_info_list[idx].m_id) + Util.AddParam(m_resource_item_info_list[idx].m_price) + trans.name;
        this.m_ui_container[trans]["title_lb"].text = m_resource_item_info_list[idx].m_name;
        this.m_ui_container[trans]["icon_sp"].icon = m_resource_item_info_list[idx].m_icon_name;
        this.m_ui_container[trans]["resource_desc"].text = m_resource_item_info_list[idx].m_desc;
        this.m_ui_container[trans]["own_desc"].text = DocmData.GetEscLabel(11003, Util.LongValueToCommaString(m_resource_item_info_list[idx].m_own));
        // An owned count above zero shows the use state. Zero or less shows the buy state with its
        // gem price.
        if (m_resource_item_info_list[idx].m_own > 0)
        {
            this.m_ui_container[trans]["use_status"].active = true;
            this.m_ui_container[trans]["buy_status"].active = false;            
        }
        else
        {
            this.m_ui_container[trans]["buy_status"].active = true;
            this.m_ui_container[trans]["use_status"].active = false;
            this.m_ui_container[trans]["gem_num"].text = Util.LongValueToCommaString(m_resource_item_info_list[idx].m_price);
        }
    }

    IEnumerator view_food_tab(Hashtable map)
    {
        
        this.resource_group_btn.ClickOnObject(m_ui_container["food_tab"].transform);
        this.m_resource_item_info_list = ItemModel.GetItemsByFunction((int)eItemFunction.RESOURCE_FOOD);
        bool re_pos = (bool)map["re_pos"];
        // Cleared first so rows from the previous tab are not filled by index. The fill loop
        // expects GopInstantiate to return at least as many transforms as there are items.
        m_refresh_trans_list.Clear();
        m_resource_item_list.GopInstantiate(m_resource_item_info_list.Count, ref m_refresh_trans_list, re_pos);

        for (int i = 0, imax = m_resource_item_info_list.Count; i < imax; ++i)
        {
            SetResourceItemValue(m_refresh_trans_list[i], i);
        }
        yield break;
    }

    IEnumerator view_iron_tab(Hashtable map)
    {
        this.resource_group_btn.ClickOnObject(m_ui_container["iron_tab"].transform);
        // Same steps as the food tab, with iron items.
        this.m_resource_item_info_list = ItemModel.GetItemsByFunction((int)eItemFunction.RESOURCE_IRON);
        bool re_pos = (bool)map["re_pos"];
        m_refresh_trans_list.Clear();
        m_resource_item_list.GopInstantiate(m_resource_item_info_list.Count, ref m_refresh_trans_list, re_pos);

        for (int i = 0, imax = m_resource_item_info_list.Count; i < imax; ++i)
        {
            SetResourceItemValue(m_refresh_trans_list[i], i);
        }
        yield break;
    }

    IEnumerator view_stone_tab(Hashtable map)
    {
        this.resource_group_btn.ClickOnObject(m_ui_container["stone_tab"].transform);
        // Same steps as the food tab, with stone items.
        this.m_resource_item_info_list = ItemModel.GetItemsByFunction((int)eItemFunction.RESOURCE_STONE);
        bool re_pos = (bool)map["re_pos"];
        m_refresh_trans_list.Clear();
        m_resource_item_list.GopInstantiate(m_resource_item_info_list.Count, ref m_refresh_trans_list, re_pos);

        for (int i = 0, imax = m_resource_item_info_list.Count; i < imax; ++i)
        {
            SetResourceItemValue(m_refresh_trans_list[i], i);
        }
        yield break;
    }

    IEnumerator view_wood_tab(Hashtable map)
    {
        this.resource_group_btn.ClickOnObject(m_ui_container["wood_tab"].transform);
        // Same steps as the food tab, with wood items.
        this.m_resource_item_info_list = ItemModel.GetItemsByFunction((int)eItemFunction.RESOURCE_WOOD);
        bool re_pos = (bool)map["re_pos"];
        m_refresh_trans_list.Clear();
        m_resource_item_list.GopInstantiate(m_resource_item_info_list.Count, ref m_refresh_trans_list, re_pos);

        for (int i = 0, imax = m_resource_item_info_list.Count; i < imax; ++i)
        {
            SetResourceItemValue(m_refresh_trans_list[i], i);
        }
        yield break;
    }

    IEnumerator view_gold_tab(Hashtable map)
    {
        this.resource_group_btn.ClickOnObject(m_ui_container["gold_tab"].transform);
        // Same steps as the food tab, with gold items.
        this.m_resource_item_info_list = ItemModel.GetItemsByFunction((int)eItemFunction.RESOURCE_GOLD);
        bool re_pos = (bool)map["re_pos"];
        m_refresh_trans_list.Clear();
        m_resource_item_list.GopInstantiate(m_resource_item_info_list.Count, ref m_refresh_trans_list, re_pos);
        for (int i = 0, imax = m_resource_item_info_list.Count; i < imax; ++i)
        {
            SetResourceItemValue(m_refresh_trans_list[i], i);
        }
        yield break;
    }
}
