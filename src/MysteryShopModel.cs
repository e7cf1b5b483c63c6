using System.Collections.Generic;

/// <summary>
/// Mercenaries of the mystery shop: troops bought with purple coins instead of trained.
/// </summary>
public class MysteryShopModel
{
    // Counts offered by the buy buttons of the mercenary page, one per button.
    private static readonly int[] s_mercenary_num_list = { 1, 10, 100 };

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
}
