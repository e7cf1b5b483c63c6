/*
 * Runs an alliance store window with a supply shop (basic and alliance-item tabs), a catalog
 * (combat, speed, resource and misc tabs), a member funds view and a purchase history view. Each
 * tab handler records the selected tab, loads its list from AllianceModel, rebuilds the shared map
 * with ClearParam and AddParam, and passes it to RenderView. The two refresh handlers read the
 * stored selection and re-broadcast the matching tab action with re_pos set to false. Buy, star,
 * unstar and clear handlers find their row by parsing a transform name, then index into the list
 * that the last tab handler stored, so a tab must be loaded before they run. Star, unstar and
 * clear send a network request and broadcast action_refresh_window to m_cur_plugin only when it
 * succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllianceStoreCtl:WindowBaseCtl
{
    //当前物资商店页面选择
    private int m_selected_shop_type = 2;
    //当前目录页面选择
    private int m_selected_catalog_type = 2;
    //联盟商店商品列表
    private List<AllianceStoreItem> m_alliance_store_list = new List<AllianceStoreItem>();
    //联盟商店大厅&商店当前显示物品
    private List<AllianceStoreItem> m_item_list = new List<AllianceStoreItem>();

    public AllianceStoreCtl()
    {
       
    }

    public override IEnumerator action_open(Hashtable map)
    {
        // The base open runs to completion first, and only then are both selections reset, so
        // every reopen starts from the basic and combat defaults whatever was chosen before.
        yield return StartCoroutine(base.action_open(map));
        m_selected_shop_type = 2;
        m_selected_catalog_type = 2;
        ClearParam(map);
        // A fresh open or tab switch always sends re_pos true; only the refresh handlers send
        // false.
        AddParam(map, "re_pos", true);
        RenderView(map);
        yield break;
    }

    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);
        yield break;
    }
   
    /// <summary>
    /// 返回按钮，关闭联盟商店
    /// </summary>
    IEnumerator action_alliance_store_back_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_close"), map);
        yield break;
    }

    IEnumerator action_store_tab_btn(Hashtable map)
    {
        // Only the selection is reset here; no list is loaded, so m_item_list keeps whatever the
        // last shop tab stored.
        m_selected_shop_type = 2;
        ClearParam(map);
        AddParam(map, "re_pos", true);
        RenderView(map);
        yield break;
    }

    IEnumerator action_catalog_tab_btn(Hashtable map)
    {
        m_selected_catalog_type = 2;
        ClearParam(map);
        AddParam(map, "re_pos", true);
        RenderView(map);
        yield break;
    }

    IEnumerator action_history_tab_btn(Hashtable map)
    {
        ClearParam(map);
        AddParam(map, "re_pos", true);
        RenderView(map);
        yield break;
    }
    IEnumerator action_basic_tab_btn(Hashtable map)
    {
        m_selected_shop_type = 2;
        m_item_list.Clear();
        m_item_list = AllianceModel.GetStoreBasicItemList();
        // re_pos is read before ClearParam wipes the map, defaulting to true when the caller gave
        // none, as with a plain button press.
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        ClearParam(map);
        // Each tab puts its list under its own key, here basic_item_list.
        AddParam(map, "basic_item_list", m_item_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
        yield break;
    }
    IEnumerator action_alliance_items_tab_btn(Hashtable map)
    {
        m_selected_shop_type = 4;
        m_item_list.Clear();
        m_item_list = AllianceModel.GetStoreAllianceItemList();
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        ClearParam(map);
        AddParam(map, "alliance_item_list", m_item_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
        yield break;
    }
    /*物资购买*/
    IEnumerator action_loyalty_buy_btn(Hashtable map)
    {
        Transform trans = (Transform)map["button"];
        // The row is named after the button's fourth ancestor, and its second parsed element is
        // the row index; if parsing fails, TryParse leaves idx at 0, so the first item is chosen.
        List<string> param = Util.GetParamList(trans.parent.parent.parent.parent.name);
        int idx = -1;
        int.TryParse(param[1], out idx);

        AllianceStoreItem asi = m_item_list[idx];
        Hashtable hash = new Hashtable();
        // page_state 1 marks purchases from the supply shop, while action_chancellor_buy_btn sends
        // 0 for catalog items.
        hash.Add("page_state", 1);
        hash.Add("asi", asi);
        MsgManager.Broadcast(MsgHelper.Action("AllianceStoreBuy", "action_open"), hash);
       yield break;
    }
    /*物资商店帮助*/
    public IEnumerator action_store_help_btn(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", 1);            //商城
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }
    /*目录帮助*/
    public IEnumerator action_catalog_help_btn(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", 2);             //目录
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }
   
    IEnumerator action_combat_tab_btn(Hashtable map)
    {
        m_selected_catalog_type = 2;
        m_alliance_store_list.Clear();
        // The argument 2 matches the value stored in m_selected_catalog_type, which lets
        // action_refresh_window reload this same tab.
        m_alliance_store_list = AllianceModel.GetStoreCatalogList(2);
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        ClearParam(map);
        AddParam(map, "combat_item_list", m_alliance_store_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
        yield break;
    }

    IEnumerator action_speed_tab_btn(Hashtable map)
    {
        m_selected_catalog_type = 1;
        m_alliance_store_list.Clear();
        m_alliance_store_list = AllianceModel.GetStoreCatalogList(1);
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        ClearParam(map);
        AddParam(map, "speed_item_list", m_alliance_store_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
        yield break;
    }

    IEnumerator action_resource_tab_btn(Hashtable map)
    {
        m_selected_catalog_type = 3;
        m_alliance_store_list.Clear();
        m_alliance_store_list = AllianceModel.GetStoreCatalogList(3);
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        ClearParam(map);
        AddParam(map, "resource_item_list", m_alliance_store_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
        yield break;
    }

    IEnumerator action_misc_tab_btn(Hashtable map)
    {
        m_selected_catalog_type = 0;
        m_alliance_store_list.Clear();
        m_alliance_store_list = AllianceModel.GetStoreCatalogList(0);
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        ClearParam(map);
        AddParam(map, "misc_item_list", m_alliance_store_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
        yield break;
    }
    IEnumerator action_member_star_tab_btn(Hashtable map)
    {
        Transform trans = (Transform)map["button"];
        // Unlike the buy handlers, this one uses the first parsed element, an item id sent to the
        // server, not a row index.
        List<string> param = Util.GetParamList(trans.parent.parent.parent.parent.name);
        int item_id = -1;
        int.TryParse(param[0], out item_id);

      
        MdNetParam mdnp =AllianceModel.RequestShopCatalogItemMark(item_id);
        // The coroutine waits for the request, then checks its error code; on failure nothing is
        // refreshed and the view keeps its old marks.
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        bool has_net_error = (NetProtocol.ErrCode.EC_OK !=NetProtocol.GetErrCode(mdnp, true));
        if (!has_net_error)
        {
            // The refresh goes through m_cur_plugin, not a fixed window name, and with a null map.
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"),null);
        }
        yield break;
    }
    IEnumerator action_member_unstar_tab_btn(Hashtable map)
    {
        Transform trans = (Transform)map["button"];
        List<string> param = Util.GetParamList(trans.parent.parent.parent.parent.name);
        int item_id = -1;
        int.TryParse(param[0], out item_id);


        MdNetParam mdnp = AllianceModel.RequestShopCatalogItemUnmark(item_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        bool has_net_error = (NetProtocol.ErrCode.EC_OK != NetProtocol.GetErrCode(mdnp, true));
        if (!has_net_error)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), null);
        }
        yield break;
    }
    
    IEnumerator action_refresh_store_window(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("re_pos", false);
        // The refresh map carries re_pos false, which each tab handler reads before clearing the
        // map.
        if (m_selected_shop_type == 2)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_basic_tab_btn"), hash_table);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_alliance_items_tab_btn"), hash_table);
        }
        
       yield break;
    }
    IEnumerator action_refresh_window(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("re_pos", false);
        // Any catalog value other than 2, 3 or 1, including 0, reloads the misc tab.
        if (m_selected_catalog_type == 2)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_combat_tab_btn"), hash_table);
        }
        else if (m_selected_catalog_type == 3)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_resource_tab_btn"), hash_table);
        }
        else if (m_selected_catalog_type == 1)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_speed_tab_btn"), hash_table);
        }
        else 
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceStore", "action_misc_tab_btn"), hash_table);
        }
        yield break;
    }
    /*购买*/
    IEnumerator action_chancellor_buy_btn(Hashtable map)
    {
       
        Transform trans = (Transform)map["button"];
        // This row is also the fourth ancestor's name with the index second, but here it indexes
        // m_alliance_store_list, so a catalog tab must have been loaded.
        List<string> param = Util.GetParamList(trans.parent.parent.parent.parent.name);
        int idx = -1;
        int.TryParse(param[1], out idx);

        AllianceStoreItem asi = m_alliance_store_list[idx];
        Hashtable hash = new Hashtable();
        hash.Add("page_state", 0);
        hash.Add("asi", asi);
        MsgManager.Broadcast(MsgHelper.Action("AllianceStoreBuy", "action_open"), hash);
        yield break;
    }
    /*清空标记*/
    IEnumerator action_clear_btn(Hashtable map)
    {
        Transform trans = (Transform)map["button"];
        // Here the row name comes from the button's direct parent, not the fourth ancestor as in
        // the buy handlers.
        List<string> param = Util.GetParamList(trans.parent.name);
        int idx = -1;
        int.TryParse(param[1], out idx);

        AllianceStoreItem asi = m_alliance_store_list[idx];
        // An item with no marks sends no request and triggers no refresh.
        if (0 == asi.m_star_num)
        {
            yield break;
        }
        MdNetParam mdnp = AllianceModel.RequestShopCatalogItemClearMark(asi.m_id);
		
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        bool has_net_error = (NetProtocol.ErrCode.EC_OK != NetProtocol.GetErrCode(mdnp, true));
        if (!has_net_error)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_window"), null);
        }
        yield break;
    }
    IEnumerator action_funds_tab_btn(Hashtable map)
    {
        // PreRenderView is called before the member request; RenderView runs only if the request
        // succeeds, so on error the map is neither cleared nor rendered.
        PreRenderView(map);
        MdNetParam mdnp = AllianceModel.RequestMembers(-1);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        bool has_net_error = (NetProtocol.ErrCode.EC_OK != NetProtocol.GetErrCode(mdnp, true));
        if (!has_net_error)
        {
            List<PlayerBrief> m_member_list = AllianceModel.GetAllianceMemberList(0, string.Empty);
            bool re_pos = true;
            if (map.ContainsKey("re_pos"))
            {
                re_pos = (bool)map["re_pos"];
            }
            ClearParam(map);
            // Members are sorted by total loyalty, highest first; ties go to the larger value of
            // total minus current. Example: A (total 500, current 100, difference 400) and B
            // (total 500, current 300, difference 200) tie on total, so A comes first.
            m_member_list.Sort((PlayerBrief x, PlayerBrief y) =>
                {
                    int retval = y.m_total_loyalty.CompareTo(x.m_total_loyalty);
                    if (0 != retval)
                    {
                        return retval;
                    }
                    retval = (y.m_total_loyalty - y.m_cur_loyalty).CompareTo(x.m_total_loyalty - x.m_cur_loyalty);
                    return retval;
                });
            AddParam(map, "member_list", m_member_list);
            AddParam(map, "re_pos", re_pos);
            RenderView(map);
        }
        yield break;
    }
    IEnumerator action_purchase_tab_btn(Hashtable map)
    {
        // The new empty list is replaced at once by the model's history list.
        List<AllianceShopPurchaseHistory> m_purchase_history_list = new List<AllianceShopPurchaseHistory>();
        m_purchase_history_list = AllianceModel.GetPurchaseHistoryList();
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        // Unlike the funds tab, history is rendered from data the model already holds, with no
        // network request.
        ClearParam(map);
        AddParam(map, "purchase_history_list", m_purchase_history_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);
        yield break;
    }
}
