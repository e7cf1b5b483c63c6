using System.Collections.Generic;

/// <summary>
/// The mystery shop of svr_mystery_shop: {"index": step, "max": steps, "refresh_time": end of the step,
/// "pass": 1 when the step may be skipped, "pass_price": purple coins to skip it, "goods": [[reward type,
/// id, num, purple price]...], "mercenary": [troop ids], "mercenary_open": 1}; and its mercenaries:
/// troops bought with purple coins instead of trained. Purple coins are the player's.
/// </summary>
public class MysteryShopModel
{
    // Counts offered by the buy buttons of the mercenary page, one per button.
    private static readonly int[] s_mercenary_num_list = { 1, 10, 100 };

    public static MysteryShopDetail GetMysteryShopDetail(int tab)
    {
        JSONObject json = GetShopJson();
        MysteryShopDetail detail = new MysteryShopDetail();
        detail.m_tab = tab;
        detail.m_index_num = DataUtil.GetInt(json, "index");
        detail.m_max_num = DataUtil.GetInt(json, "max");
        detail.m_refresh_time = json != null && JSONObject.IsValid(json["refresh_time"]) ? json["refresh_time"].l : 0;
        detail.m_refresh_price = DataUtil.GetInt(json, "pass_price");
        detail.m_is_pass_btn_vaild = DataUtil.GetInt(json, "pass") == 1;
        detail.m_own_purple_coin = PlayerModel.GetSelfPlayerDetail().m_purple_coin_num;
        detail.m_need_list = new List<Reward>();
        JSONObject goods = json != null ? json["goods"] : null;
        for (int i = 0; goods != null && i < goods.Count; i++)
        {
            Reward reward = DataUtil.ParseReward(goods[i]);
            reward.m_purple_price = goods[i].Count > 3 ? (int)goods[i][3].l : 0;
            detail.m_need_list.Add(reward);
        }
        detail.m_is_curpage_vaild = detail.m_need_list.Count > 0;
        return detail;
    }

    public static MercenaryDetail GetMercenaryDetail()
    {
        JSONObject json = GetShopJson();
        MercenaryDetail detail = new MercenaryDetail();
        detail.m_is_mercenary_open = DataUtil.GetInt(json, "mercenary_open") == 1;
        detail.m_own_purple_coin = PlayerModel.GetSelfPlayerDetail().m_purple_coin_num;
        detail.m_need_list = new List<TroopBrief>();
        JSONObject troops = json != null ? json["mercenary"] : null;
        for (int i = 0; troops != null && i < troops.Count; i++)
        {
            detail.m_need_list.Add(TrainModel.GetTroopBrief((int)troops[i].l));
        }
        return detail;
    }

    /// <summary>
    /// Buys the goods at index (key0) of the current step for price (key1) purple coins.
    /// </summary>
    public static MdNetParam RequestBuy(int index, int price)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "mystery_shop_buy");
        param.AddParam("key0", index);
        param.AddParam("key1", price);
        return param;
    }

    /// <summary>
    /// Skips the current step for price (key0) purple coins; also the new step when its time is up (price 0).
    /// </summary>
    public static MdNetParam RequestPass(int price)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "mystery_shop_pass");
        param.AddParam("key0", price);
        return param;
    }

    public static SelectedMercenaryNeedData GetSelectedMercenaryNeedData(int troop_id)
    {
        SelectedMercenaryNeedData data = new SelectedMercenaryNeedData();
        data.m_troop_detail = TrainModel.GetTroopDetail(troop_id);
        data.m_own_purple_coin = PlayerModel.GetSelfPlayerDetail().m_purple_coin_num;
        data.m_train_num_list = new List<int>(s_mercenary_num_list);
        return data;
    }

    /// <summary>
    /// Buys mercenaries: key0 troop id, key1 count, key2 total purple price.
    /// </summary>
    public static MdNetParam RequestTrainMercenary(int troop_id, int num, int price)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "train_mercenary");
        param.AddParam("key0", troop_id);
        param.AddParam("key1", num);
        param.AddParam("key2", price);
        return param;
    }

    private static JSONObject GetShopJson()
    {
        DataTable table = DataManager.GetTable("svr_mystery_shop");
        return table != null && JSONObject.IsValid(table.m_data) ? table.m_data : null;
    }
}
