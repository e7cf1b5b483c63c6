/*
 * Runs a shop and inventory window that keeps two pieces of state, the selected tab (shop listing
 * or owned items) and the selected item category, and rebuilds the view parameters from them
 * before each RenderView call. Handlers are coroutines reached by message names of the form
 * Shop/action_x. Tab and category buttons change one field and reload the matching list from
 * ItemModel. Buy and use handlers wait on a NetProtocol.SyncRequest and, when the error code is 0,
 * broadcast Shop/action_refresh so the listing redraws. Chest handlers remember the last chest id
 * in a field, so later open, buy and refresh actions act on that same chest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopCtl : WindowBaseCtl {

    /// <summary>
    /// Category filter, cast to int for the ItemModel list queries; it starts as NONE and becomes
    /// MISC whenever the window opens.
    /// </summary>
    ITEM_CATEGORY cur_button = ITEM_CATEGORY.NONE;
    /// <summary>
    /// Selects which list is built: SHOP adds "shop_item" from the shop list, any other value adds
    /// "my_item" from the player's items.
    /// </summary>
    ItemButton.TAB_TYPE cur_tab = ItemButton.TAB_TYPE.NONE;
    /// <summary>
    /// Static, so it is registered once rather than per window; afterwards a system
    /// purchase-success message also triggers this controller's action_refresh.
    /// </summary>
    public static void Init() {
        MsgManager.AddListener(MsgHelper.Action("system", "action_iap_purchase_success"), MsgHelper.Action("Shop", "action_refresh"), false);
    }

    public override IEnumerator action_init(Hashtable map)
    {
        // Set before the base init runs, so the tab is already SHOP while the base class
        // initialises.
        cur_tab = ItemButton.TAB_TYPE.SHOP;
        yield return StartCoroutine(base.action_init(map));
    }

    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));

        // The base open has already run, so parameters are cleared only afterwards and then
        // rebuilt from scratch below.
        ClearParam(map);

        // Each open resets to the shop tab and MISC category unless the caller overrides them; for
        // example, a map holding only "Tab" = MY_ITEM opens the owned items in MISC.
        cur_tab = ItemButton.TAB_TYPE.SHOP;
        cur_button = ITEM_CATEGORY.MISC;

        // The casts expect boxed values of these exact enum types; a value of any other type
        // throws an InvalidCastException.
        if( map.ContainsKey("Tab") ) {
            cur_tab = (ItemButton.TAB_TYPE)map["Tab"];
        }
        if( map.ContainsKey("Button") ) {
            cur_button = (ITEM_CATEGORY)map["Button"];
        }
        AddParam(map, "Tab", cur_tab);
        AddParam(map, "Button", cur_button);
        AddParam(map, "chest_num", ItemModel.GetChestNum());
        // Only one list is added per render, so the view shows either shop entries or owned
        // entries, never both.
        if( cur_tab == ItemButton.TAB_TYPE.SHOP ) {
            List<Item> need_items = ItemModel.GetShopItemList((int)cur_button);
            AddParam(map, "shop_item", need_items);
        } else {
            List<PlayerItem> need_user_items = ItemModel.GetMyItemList((int)cur_button);
            AddParam(map, "my_item", need_user_items);
        }

        RenderView(map);

        yield return false;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // The incoming parameters go to RenderView unchanged, with no clearing or list rebuilding.
        RenderView(hash_param);
        yield break;
    }


    /// <summary>
    /// Clicking the tab that is already active changes nothing; otherwise the tab switches while
    /// the category stays, and the list is reloaded for that category.
    /// </summary>
    IEnumerator action_shop_group_btn(Hashtable map) {

        if( cur_tab == ItemButton.TAB_TYPE.SHOP ) {
            yield return false;
        } else {
            cur_tab = ItemButton.TAB_TYPE.SHOP;
            ClearParam(map);
            List<Item> m_shop_items = ItemModel.GetShopItemList((int)cur_button);
            AddParam(map, "shop_item", m_shop_items);
            AddParam(map, "Tab", cur_tab);
            AddParam(map, "Button", cur_button);
            AddParam(map, "chest_num", ItemModel.GetChestNum());

            RenderView(map);
        }
        yield return false;
    }

    IEnumerator action_my_item_group_btn(Hashtable map) {
        if( cur_tab == ItemButton.TAB_TYPE.MY_ITEM ) {
            yield return false;
        } else {
            cur_tab = ItemButton.TAB_TYPE.MY_ITEM;
            ClearParam(map);
            List<PlayerItem> m_my_items = ItemModel.GetMyItemList((int)cur_button);
            AddParam(map, "my_item", m_my_items);
            AddParam(map, "Tab", cur_tab);
            AddParam(map, "Button", cur_button);
            AddParam(map, "chest_num", ItemModel.GetChestNum());

            RenderView(map);
        }
        yield return false;
    }

    /// <summary>
    /// Category handlers share one pattern: re-selecting the active category does nothing,
    /// otherwise AddButtonParam rebuilds the list for the current tab under the new category.
    /// </summary>
    IEnumerator action_misc_group_btn(Hashtable map) {

        if( cur_button == ITEM_CATEGORY.MISC ) {
            yield return false;
        } else {
            cur_button = ITEM_CATEGORY.MISC;
            ClearParam(map);
            AddButtonParam(map);
            RenderView(map);
            yield return false;
        }
    }

    IEnumerator action_speedup_group_btn(Hashtable map) {

        if( cur_button == ITEM_CATEGORY.SPEED_UP ) {
            yield return false;
        } else {
            cur_button = ITEM_CATEGORY.SPEED_UP;
            ClearParam(map);
            AddButtonParam(map);
            RenderView(map);
            yield return false;
        }
    }

    IEnumerator action_combat_group_btn(Hashtable map) {

        if( cur_button == ITEM_CATEGORY.COMBAT ) {
            yield return false;
        } else {
            cur_button = ITEM_CATEGORY.COMBAT;
            ClearParam(map);
            AddButtonParam(map);
            RenderView(map);
            yield return false;
        }
    }

    IEnumerator action_resource_group_btn(Hashtable map) {

        if( cur_button == ITEM_CATEGORY.RESOURCE ) {
            yield return false;
        } else {
            cur_button = ITEM_CATEGORY.RESOURCE;
            ClearParam(map);
            AddButtonParam(map);
            RenderView(map);
            yield return false;
        }
    }

    IEnumerator action_chest_group_btn(Hashtable map) {

        if( cur_button == ITEM_CATEGORY.CHEST ) {
            yield return false;
        } else {
            cur_button = ITEM_CATEGORY.CHEST;
            ClearParam(map);
            AddButtonParam(map);
            RenderView(map);
            yield return false;
        }
    }

    //开奖页面
    IEnumerator action__d_chest_item(Hashtable map) {

        // The clicked button's name carries the chest parameters; the first element from
        // Util.GetParamList must parse as an int, or int.Parse throws.
        Transform m_item = (Transform)map["button"];
        List<string> param = Util.GetParamList(m_item.name);

        int id = int.Parse(param[0]);

        // Remembered so that the open, buy and refresh chest handlers later work on this same
        // chest.
        m_last_chest_id = id;

        Chest chest = ItemModel.GetChestById(id);

        // Unlike the tab handlers, ClearParam is not called here, so only the tab and chest
        // entries are added before rendering.
        AddParam(map, "Tab", cur_tab);
        AddParam(map, "Chest", chest);
        RenderView(map);

        yield return false;



    }

    IEnumerator action_refresh_chest_item(Hashtable map) {
        // Re-reads the remembered chest so the detail shows current counts; m_last_chest_id is
        // still -1 if no chest was selected before.
        Chest chest = ItemModel.GetChestById(m_last_chest_id);

        AddParam(map, "Tab", cur_tab);
        AddParam(map, "Chest", chest);
        RenderView(map);

        yield break;
    }

    //买
    IEnumerator action_buy_btn(Hashtable map) {

        Transform button = (Transform) map["button"];
        // The buy button sits two levels below the item root, whose name carries the item id.
        Transform m_item_root = button.parent.parent;

        List<string> param = Util.GetParamList(m_item_root.name);
        int id = int.Parse(param[0]);

        // Cheap purchases skip the prompt and broadcast the callback directly; for example, a
        // price of 50 against a threshold of 100 buys at once, while a price of 100 or more shows
        // MdUtil.ConsumeRemind with label 16022, which is given the same callback name and
        // item_id.
        if (ItemModel.GetItemNowPrice(id) < GameData.GetConsumeRemind())
        {
            Hashtable hash_param = new Hashtable();
            hash_param.Add("item_id", id);
            MsgManager.Broadcast(MsgHelper.Action("Shop", "action_buy_btn_callback"), hash_param);
            yield break;
        }

        string call_back = MsgHelper.Action("Shop", "action_buy_btn_callback");
        Hashtable call_back_param = new Hashtable();
        call_back_param.Add("item_id", id);
        
        string content = DocmData.GetLabel(16022);

        MdUtil.ConsumeRemind(call_back, content, call_back_param);

        yield break;
    }

    IEnumerator action_buy_btn_callback(Hashtable map)
    {
        // item_id must be a boxed int, as the buy handlers put it.
        int id = (int)map["item_id"];

        MdNetParam net_param = ItemModel.ItemBuy(id);
        // The coroutine waits for the server reply; the listing refreshes only when the error code
        // is 0.
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

        int err_code = NetProtocol.GetErrCode(net_param);
        if (err_code == 0) {
            MsgManager.Broadcast(MsgHelper.Action("Shop", "action_refresh"), new Hashtable());
        }

        yield break;

    }

    //使用
    IEnumerator action_use_btn(Hashtable map) {

        //使用
        Transform button = (Transform) map["button"];
        // The use button sits three levels below the item root, one level deeper than the buy
        // button.
        Transform m_item_root = button.parent.parent.parent;

        List<string> param = Util.GetParamList(m_item_root.name);
        int id = int.Parse(param[0]);

        string notice_str = string.Empty;


        // Certain ids open another window instead of being used at once; each passes
        // Shop/action_refresh as its callback and a need_re_pos flag inside callback_param.
        if (id == 1)
        {
            
            Hashtable rparam = new Hashtable();
            rparam.Add("callback", MsgHelper.Action("Shop", "action_refresh"));
            rparam.Add("item_id", id);

            Hashtable cparam = new Hashtable();
            cparam.Add("need_re_pos", false);

            rparam.Add("callback_param", cparam);

            
            MsgManager.Broadcast(MsgHelper.Action("Itemlocationshift", "action_open"), rparam);

        }
        else if (id == 333 || id == 296)
        {
            Hashtable rparam = new Hashtable();
            rparam.Add("callback", MsgHelper.Action("Shop", "action_refresh"));
            rparam.Add("item_id", id);

            Hashtable cparam = new Hashtable();
            // The flag is true when the player owns at most one of the item: owning 1 gives true,
            // owning 3 gives false.
            cparam.Add("need_re_pos", ItemModel.GetItemOwn( id ) <= 1);

            rparam.Add("callback_param", cparam);
            
            MsgManager.Broadcast(MsgHelper.Action("Itemlocationshift", "action_open"), rparam);

        }
        else if ( id == 0 )
        {
            //次元门
            Hashtable rparam = new Hashtable();
            rparam.Add("callback", MsgHelper.Action("Shop", "action_refresh"));

            Hashtable cparam = new Hashtable();
            cparam.Add("need_re_pos", false);
            
            rparam.Add("callback_param", cparam);

            // Unlike the other branches, no item_id is passed to this window.
            MsgManager.Broadcast(MsgHelper.Action("ItemDimensionDoor", "action_open"), rparam);

        }
        else if( id == 6 ) 
        {
            Hashtable rparam = new Hashtable();
            rparam.Add("callback", MsgHelper.Action("Shop", "action_refresh"));

            Hashtable cparam = new Hashtable();
            cparam.Add("need_re_pos", false);
            
            rparam.Add("callback_param", cparam);
            //道具
            rparam.Add("status", 0);

            // Ids 6 and 8 open the same EditName window and differ only in the status value, 0
            // here and 1 below.
            MsgManager.Broadcast(MsgHelper.Action("EditName", "action_open"), rparam);

        }
        else if (id == 8)
        {
            Hashtable rparam = new Hashtable();
            rparam.Add("callback", MsgHelper.Action("Shop", "action_refresh"));

            Hashtable cparam = new Hashtable();
            cparam.Add("need_re_pos", false);

            rparam.Add("callback_param", cparam);
            //道具
            rparam.Add("status", 1);

            MsgManager.Broadcast(MsgHelper.Action("EditName", "action_open"), rparam);
        }
        else if (id == 208)
        {
            Hashtable rparam = new Hashtable();
            rparam.Add("callback", MsgHelper.Action("Shop", "action_refresh"));

            Hashtable cparam = new Hashtable();
            cparam.Add("need_re_pos", false);

            rparam.Add("callback_param", cparam);

            MsgManager.Broadcast(MsgHelper.Action("HeroChangeName", "action_open"), rparam);
        }
        else if (ItemModel.NeedConfirm(id, ref notice_str))
        {
            // NeedConfirm fills notice_str through ref; the id is stored so that the Error
            // window's confirm action, Shop/action_confirm_use, can use it later.
            m_last_use_id = id;

            Hashtable err_param = new Hashtable();
            err_param.Add("status", 1);
            err_param.Add("content", notice_str);
            err_param.Add("confirm", MsgHelper.Action("Shop", "action_confirm_use"));

            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {


            // Starts as a fresh Chest so the function-type check after the request always has an
            // object, even for items that are not chests.
            Chest cur_chest = new Chest();
            Hashtable pop_param = new Hashtable();
            // Chest entries are recognised by the "chest_item" text in their root object's name.
            if (m_item_root.name.Contains("chest_item"))
            {
                cur_chest = ItemModel.GetChestById(id);

                pop_param.Add("chest_id", id);
                pop_param.Add("call_back", MsgHelper.Action("Shop", "action_refresh"));
                
                
                // When more than one chest is owned, open-all items exist and the function type is
                // neither 4 nor 1, the OpenItem window takes over and no request is sent; for
                // example, owning 3 of a type-2 chest goes there, while owning 1 uses it directly.
                if (cur_chest.m_own > 1 && ItemModel.HasChestOpenAllItem(cur_chest.m_open_item_list) && cur_chest.m_function_type != 4 && cur_chest.m_function_type != 1 )
                {
                    MsgManager.Broadcast(
                        MsgHelper.Action("OpenItem", "action_open"),
                        pop_param);

                    yield break;
                }
            }
            
            // All remaining items are used once through a single server request.
            MdNetParam net_param = ItemModel.ItemUse(id);
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

            int err_code = NetProtocol.GetErrCode(net_param);
            if (err_code == 0){

                Hashtable rparam = new Hashtable();
                rparam.Add("need_re_pos", false);

                MsgManager.Broadcast(MsgHelper.Action("Shop", "action_refresh"), rparam);
                // After a successful use, chests of function type 1 additionally open
                // ItemChestDetail with the same chest_id and callback.
                if (m_item_root.name.Contains("chest_item") && cur_chest.m_function_type == 1)
                {
                    MsgManager.Broadcast(MsgHelper.Action("ItemChestDetail", "action_open"), pop_param);
                }
            }
        }

        yield return false;
    }

    /// <summary>
    /// Returns from the chest detail by rebuilding the current tab and category list; ClearParam is
    /// not called first.
    /// </summary>
    IEnumerator action_items_chest_detail_back_btn(Hashtable map) {

        AddButtonParam(map);
        RenderView(map);
        yield return false;
    }

    /// <summary>
    /// Clears the parameters and renders without adding any tab, category or list entries.
    /// </summary>
    IEnumerator action_item_list_back_btn(Hashtable map) {

        ClearParam(map);
        RenderView(map);
        yield return false;

    }

    /// <summary>
    /// The shared target for the purchase, buy, use and window callbacks; it rebuilds the full
    /// parameter set from cur_tab and cur_button.
    /// </summary>
    IEnumerator action_refresh(Hashtable map) {

        ClearParam(map);
        AddParam(map, "Tab", cur_tab);
        AddParam(map, "Button", cur_button);
        AddParam(map, "chest_num", ItemModel.GetChestNum());
        if( map.ContainsKey("need_re_pos") ) {
            // need_re_pos comes from the broadcast's hashtable, where the use and chest handlers
            // send false; it must be a boxed bool.
            AddParam(map, "need_re_pos", (bool)map["need_re_pos"]);
        }

        if( cur_tab == ItemButton.TAB_TYPE.SHOP ) {
            List<Item> m_shop_items = ItemModel.GetShopItemList((int)cur_button);
            AddParam(map, "shop_item", m_shop_items);
        } else if( cur_tab == ItemButton.TAB_TYPE.MY_ITEM ) {
            List<PlayerItem> m_my_items = ItemModel.GetMyItemList((int)cur_button);
            AddParam(map, "my_item", m_my_items);
        } else {
            // A NONE tab only logs this error; the view still renders without any item list.
            Debug.LogError("[shop]cur_tab error!");
        }

        RenderView(map);
        yield return false;
    }

    /// <summary>
    /// Same list-building as action_open, where any tab other than SHOP falls back to the
    /// owned-items list.
    /// </summary>
    void AddButtonParam(Hashtable map) {

        AddParam(map, "Tab", cur_tab);
        AddParam(map, "Button", cur_button);
        AddParam(map, "chest_num", ItemModel.GetChestNum());

        if( cur_tab == ItemButton.TAB_TYPE.SHOP ) {
            List<Item> need_items = ItemModel.GetShopItemList((int)cur_button);
            AddParam(map, "shop_item", need_items);
        } else {
            List<PlayerItem> need_user_items = ItemModel.GetMyItemList((int)cur_button);
            AddParam(map, "my_item", need_user_items);
        }

    }


    /// <summary>
    /// Uses the remembered chest. After success it reads the chest again, since the owned count has
    /// changed: going from 1 owned to 0 returns to the listing, while a nonzero count refreshes the
    /// detail.
    /// </summary>
    IEnumerator action_chest_open_btn(Hashtable map) {

        Chest detail = ItemModel.GetChestById(m_last_chest_id);

        MdNetParam net_param = ItemModel.ItemUse(m_last_chest_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

        int err_code = NetProtocol.GetErrCode(net_param);
        if (err_code == 0){

            Hashtable rparam = new Hashtable();
            rparam.Add("need_re_pos", false);


            MsgManager.Broadcast(MsgHelper.Action("Shop", "action_refresh"), rparam);

            detail =  ItemModel.GetChestById(m_last_chest_id);
            if( detail.m_own <= 0 ) {
                MsgManager.Broadcast(MsgHelper.Action("Shop", "action_items_chest_detail_back_btn"), new Hashtable());
            } else {
                MsgManager.Broadcast(MsgHelper.Action("Shop", "action_refresh_chest_item"), new Hashtable());
            }

            TipModel.AddTips(null);
        }

        yield return false;

    }

    /// <summary>
    /// Handler for the not-open button; it does nothing.
    /// </summary>
    IEnumerator action_chest_not_open_btn(Hashtable map) {
        yield return false;
    }

    IEnumerator action_chest_buy_btn(Hashtable map) {
        Chest detail = ItemModel.GetChestById(m_last_chest_id);

        // Buys the remembered chest; on success both the listing and the chest detail refresh.
        MdNetParam net_param = ItemModel.ItemBuy(m_last_chest_id);;
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

        int err_code = NetProtocol.GetErrCode(net_param);
        if (err_code == 0) {
            MsgManager.Broadcast(MsgHelper.Action("Shop", "action_refresh"), new Hashtable());
            MsgManager.Broadcast(MsgHelper.Action("Shop", "action_refresh_chest_item"), new Hashtable());
        }

        yield return false;
    }

    /// <summary>
    /// Sends one use request for id and triggers a refresh on success; action_confirm_use starts
    /// it.
    /// </summary>
    IEnumerator UserItem(int id) {
        MdNetParam net_param = ItemModel.ItemUse(id);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

        int err_code = NetProtocol.GetErrCode(net_param);

        if (err_code == 0){

            Hashtable rparam = new Hashtable();
            rparam.Add("need_re_pos", false);
            
            MsgManager.Broadcast(MsgHelper.Action("Shop", "action_refresh"), rparam);

        }
        yield return false;
    }

    /// <summary>
    /// A value of -1 means no chest or pending item is remembered.
    /// </summary>
    int m_last_chest_id = -1;
    int m_last_use_id = -1;


    IEnumerator action_confirm_use(Hashtable param)
    {
        // Only a stored id starts a use; it is reset right away, so a repeated confirm does
        // nothing. The id was already passed by value to the coroutine, so the reset does not
        // affect the running request.
        if (m_last_use_id >= 0)
        {
            StartCoroutine(UserItem(m_last_use_id));
        }

        m_last_use_id = -1;

        yield return false;

    }
}
