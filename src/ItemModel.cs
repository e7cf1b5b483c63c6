using System.Collections.Generic;

/// <summary>
/// Items: design data from GameData.GetItemList() (one entry per item id, fields a0 type,
/// a1 category, a2 price, a3 sale price, a4 on sale, a5 shown in shop, a6 loyalty price,
/// a7 alliance store order, a8 function type, a9 function time, a10 icon id, a11 display order,
/// a12 rewards, a13 items that open it, a14 function params [[buff id, value, time]...],
/// a15 get type), owned counts from svr_bag.item_list {id: count}.
/// </summary>
public class ItemModel
{
    public enum FuncType
    {
        NoTypeReward = 0,
    }

    public class Category
    {
        public const int Chest = (int)ITEM_CATEGORY.CHEST;
        public const int Equip = 8;
    }

    // "Using this item replaces the [item] effect already running."
    private const int LABEL_BUFF_REPLACE = 30016;

    /// <summary>
    /// An item missing from the design data comes back blank (its id, name and count only).
    /// </summary>
    public static Item GetItemById(int item_id)
    {
        JSONObject json = GetItemJson(item_id);
        Item item = new Item();
        item.m_id = item_id;
        item.m_type = DataUtil.GetInt(json, "a0");
        item.m_category = DataUtil.GetInt(json, "a1");
        item.m_price = DataUtil.GetInt(json, "a2");
        item.m_sale_price = DataUtil.GetInt(json, "a3");
        item.m_is_sale = DataUtil.GetInt(json, "a4") == 1;
        item.m_is_show = DataUtil.GetInt(json, "a5") == 1;
        item.m_loyalty_price = DataUtil.GetInt(json, "a6");
        item.m_alliancestore_order = DataUtil.GetInt(json, "a7");
        item.m_function_type = DataUtil.GetInt(json, "a8");
        item.m_function_last_time = DataUtil.GetInt(json, "a9");
        item.m_display_order = DataUtil.GetInt(json, "a11");
        item.m_name = DocmData.GetItemName(item_id);
        item.m_desc = string.Empty;
        item.m_icon_name = DataUtil.GetIconName(ICON_TYPE.ITEM, DataUtil.GetInt(json, "a10"));
        item.m_own = GetItemOwn(item_id);
        item.m_reward_list = json != null && JSONObject.IsValid(json["a12"]) ? DataUtil.ParseRewardList(json["a12"]) : new List<Reward>();
        return item;
    }

    public static string GetItemIconName(int item_id)
    {
        JSONObject json = GetItemJson(item_id);
        return DataUtil.GetIconName(ICON_TYPE.ITEM, json != null ? DataUtil.GetInt(json, "a10") : item_id);
    }

    public static int GetItemOwn(int item_id)
    {
        DataTable table = DataManager.GetTable("svr_bag");
        JSONObject list = table != null && table.m_data != null ? table.m_data["item_list"] : null;
        JSONObject num = list != null ? list[item_id.ToString()] : null;
        return JSONObject.IsValid(num) ? (int)num.l : 0;
    }

    /// <summary>
    /// The sale price while the item is on sale, else the normal price.
    /// </summary>
    public static int GetItemNowPrice(int item_id)
    {
        Item item = GetItemById(item_id);
        return item.m_is_sale ? item.m_sale_price : item.m_price;
    }

    public static bool IsItemInShop(int item_id)
    {
        return GetItemById(item_id).m_is_show;
    }

    public static bool IsType(int item_type, int simple_type)
    {
        return item_type == simple_type;
    }

    public static List<Item> GetItemsByFunction(int function_type)
    {
        return GetItemsByFunction(function_type, false, false);
    }

    public static List<Item> GetItemsByFunction(List<int> function_list)
    {
        List<Item> list = new List<Item>();
        for (int i = 0; i < function_list.Count; i++)
        {
            list.AddRange(GetItemsByFunction(function_list[i], false, false));
        }
        return list;
    }

    /// <summary>
    /// Items of this function, by price: those shown in the shop and those owned, or only the
    /// owned ones, or (include_hidden) every one.
    /// </summary>
    public static List<Item> GetItemsByFunction(int function_type, bool only_own, bool include_hidden)
    {
        List<Item> list = new List<Item>();
        foreach (Item item in GetAllItems())
        {
            if (item.m_function_type != function_type)
            {
                continue;
            }
            if (only_own ? item.m_own > 0 : (include_hidden || item.m_is_show || item.m_own > 0))
            {
                list.Add(item);
            }
        }
        list.Sort((x, y) => x.m_price != y.m_price ? x.m_price.CompareTo(y.m_price) : x.m_id.CompareTo(y.m_id));
        return list;
    }

    /// <summary>
    /// The item of this function giving the most (first function value).
    /// </summary>
    public static Item GetMaxBuffItemByItemFunc(int function_type)
    {
        Item best = new Item();
        long best_value = long.MinValue;
        List<Item> list = GetItemsByFunction(function_type, false, true);
        for (int i = 0; i < list.Count; i++)
        {
            long value = GetFunctionValue(list[i].m_id, 1);
            if (value > best_value)
            {
                best_value = value;
                best = list[i];
            }
        }
        return best;
    }

    public static List<Item> GetItemListByType(int item_type)
    {
        List<Item> list = new List<Item>();
        foreach (Item item in GetAllItems())
        {
            if (item.m_type == item_type)
            {
                list.Add(item);
            }
        }
        return list;
    }

    public static List<Item> GetShopItemList(int category)
    {
        List<Item> list = new List<Item>();
        foreach (Item item in GetAllItems())
        {
            if (item.m_category == category && item.m_is_show)
            {
                list.Add(item);
            }
        }
        list.Sort((x, y) => GetDisplayOrder(x.m_id).CompareTo(GetDisplayOrder(y.m_id)));
        return list;
    }

    public static List<PlayerItem> GetMyItemList(int category)
    {
        List<PlayerItem> list = new List<PlayerItem>();
        foreach (Item item in GetAllItems())
        {
            if (item.m_own > 0 && item.m_category == category)
            {
                list.Add(ToPlayerItem(item));
            }
        }
        list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        return list;
    }

    public static PlayerItem GetPlayerItemById(int item_id)
    {
        return ToPlayerItem(GetItemById(item_id));
    }

    /// <summary>
    /// Position of the item in the player's list of its category, or -1.
    /// </summary>
    public static int GetIndexInMyItemListById(int item_id)
    {
        Item item = GetItemById(item_id);
        List<PlayerItem> list = GetMyItemList(item.m_category);
        return list.FindIndex(x => x.m_id == item_id);
    }

    /// <summary>
    /// Kinds of chest the player owns.
    /// </summary>
    public static int GetChestNum()
    {
        return GetMyItemList(Category.Chest).Count;
    }

    public static Chest GetChestById(int chest_id)
    {
        Chest chest = new Chest();
        chest.m_open_item_list = new List<int>();
        chest.m_reward_list = new List<Reward>();
        JSONObject json = GetItemJson(chest_id);
        if (json == null)
        {
            return chest;
        }
        Item item = GetItemById(chest_id);
        chest.m_id = chest_id;
        chest.m_type = item.m_type;
        chest.m_name = item.m_name;
        chest.m_desc = item.m_desc;
        chest.m_get_type = DataUtil.GetInt(json, "a15");
        chest.m_price = item.m_price;
        chest.m_sale_price = item.m_sale_price;
        chest.m_is_sale = item.m_is_sale;
        chest.m_own = item.m_own;
        chest.m_can_buy = item.m_is_show;
        chest.m_icon_name = item.m_icon_name;
        chest.m_reward_list = item.m_reward_list;
        chest.m_function_type = item.m_function_type;
        chest.m_display_order = GetDisplayOrder(chest_id);
        JSONObject open = json["a13"];
        for (int i = 0; open != null && i < open.Count; i++)
        {
            chest.m_open_item_list.Add((int)open[i].l);
        }
        return chest;
    }

    /// <summary>
    /// True when the player owns one of the items that open the chest.
    /// </summary>
    public static bool HasChestOpenAllItem(List<int> open_item_list)
    {
        for (int i = 0; open_item_list != null && i < open_item_list.Count; i++)
        {
            if (GetItemOwn(open_item_list[i]) > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An item whose buff is already running from another item asks before replacing it.
    /// </summary>
    public static bool NeedConfirm(int item_id, ref string notice_str)
    {
        Item item = GetItemById(item_id);
        if (item.m_function_type == (int)FuncType.NoTypeReward)
        {
            return false;
        }
        ActionDetail action = ActionModel.GetItemActionByItemFunc(item.m_function_type);
        if (action.m_action_id == ActionDetail.INVALID_ACTION_ID)
        {
            return false;
        }
        int running_id = ((ActionParamItem)action.m_param).m_id;
        notice_str = DocmData.GetEscLabel(LABEL_BUFF_REPLACE, DocmData.GetItemName(running_id));
        return true;
    }

    public static MdNetParam ItemBuy(int item_id)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "item_buy");
        net_param.AddParam("key0", item_id);
        net_param.AddParam("key1", 1);
        net_param.AddParam("key2", GetItemNowPrice(item_id));
        return net_param;
    }

    public static MdNetParam ItemUse(int item_id)
    {
        return ItemUse(item_id, -1, -1, 0, 0);
    }

    /// <summary>
    /// key1: the target (action, hero...), key2: its class, key3: the rally war action, key4: the side.
    /// </summary>
    public static MdNetParam ItemUse(int item_id, long target_id, int target_class, long rally_action, int side = 0)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "item_use");
        AddUseParams(net_param, item_id, target_id, target_class, rally_action, side);
        return net_param;
    }

    private static void AddUseParams(MdNetParam net_param, int item_id, long target_id, int target_class, long rally_action, int side)
    {
        net_param.AddParam("key0", item_id);
        net_param.AddParam("key1", target_id);
        net_param.AddParam("key2", target_class);
        net_param.AddParam("key3", rally_action);
        net_param.AddParam("key4", side);
    }

    public static MdNetParam ItemBuyUse(int item_id, int price)
    {
        return ItemBuyUse(item_id, price, -1, -1, 0, 0);
    }

    /// <summary>
    /// As ItemUse, buying the item first: key5 the price.
    /// </summary>
    public static MdNetParam ItemBuyUse(int item_id, int price, long target_id, int target_class, long rally_action, int side = 0)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "item_buy_and_use");
        AddUseParams(net_param, item_id, target_id, target_class, rally_action, side);
        net_param.AddParam("key5", price);
        return net_param;
    }

    /// <summary>
    /// Buys the second build queue for the given gems and seconds.
    /// </summary>
    public static MdNetParam ActiveSecondBuild(int price, int time)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "second_build_active");
        net_param.AddParam("key0", price);
        net_param.AddParam("key1", time);
        return net_param;
    }

    private static PlayerItem ToPlayerItem(Item item)
    {
        JSONObject json = GetItemJson(item.m_id);
        PlayerItem player_item = new PlayerItem();
        player_item.m_id = item.m_id;
        player_item.m_category = item.m_category;
        player_item.m_name = item.m_name;
        player_item.m_desc = item.m_desc;
        player_item.m_own = item.m_own;
        player_item.m_icon_name = item.m_icon_name;
        player_item.m_icon_id = DataUtil.GetInt(json, "a10");
        player_item.m_icon_type = (int)ICON_TYPE.ITEM;
        player_item.m_display_order = DataUtil.GetInt(json, "a11");
        JSONObject open = json != null ? json["a13"] : null;
        bool need_key = open != null && open.Count > 0;
        List<int> keys = new List<int>();
        for (int i = 0; need_key && i < open.Count; i++)
        {
            keys.Add((int)open[i].l);
        }
        player_item.m_can_use_direct = need_key ? HasChestOpenAllItem(keys) : item.m_function_type != (int)FuncType.NoTypeReward || item.m_category == Category.Chest;
        return player_item;
    }

    private static int GetDisplayOrder(int item_id)
    {
        return DataUtil.GetInt(GetItemJson(item_id), "a11");
    }

    /// <summary>
    /// Value at this position of the first function param [buff id, value, time].
    /// </summary>
    private static long GetFunctionValue(int item_id, int index)
    {
        JSONObject json = GetItemJson(item_id);
        JSONObject param = json != null ? json["a14"] : null;
        if (param == null || param.Count == 0 || param[0].Count <= index)
        {
            return 0;
        }
        return param[0][index].l;
    }

    private static List<Item> GetAllItems()
    {
        List<Item> list = new List<Item>();
        JSONObject item_list = GameData.GetItemList();
        if (!JSONObject.IsValid(item_list))
        {
            return list;
        }
        for (int i = 0; i < item_list.Count; i++)
        {
            int id = item_list.type == JSONObject.Type.OBJECT ? int.Parse(item_list.keys[i]) : i;
            if (JSONObject.IsValid(item_list[i]))
            {
                list.Add(GetItemById(id));
            }
        }
        return list;
    }

    private static JSONObject GetItemJson(int item_id)
    {
        JSONObject item_list = GameData.GetItemList();
        if (!JSONObject.IsValid(item_list))
        {
            return null;
        }
        JSONObject json = null;
        if (item_list.type == JSONObject.Type.OBJECT)
        {
            json = item_list[item_id.ToString()];
        }
        else if (item_id >= 0 && item_id < item_list.Count)
        {
            json = item_list[item_id];
        }
        return JSONObject.IsValid(json) ? json : null;
    }
}
