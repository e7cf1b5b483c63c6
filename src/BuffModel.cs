using System.Collections.Generic;

/// <summary>
/// The player's buffs: svr_buff is an array indexed by buff id; an entry is a number (the total)
/// or [total without the hero, the hero's part], the hero's part counting only where the hero
/// takes part. Values are in 1/10000 for percents.
/// </summary>
public class BuffModel
{
    private const int PROFILE_BUFF_CATEGORY_NUM = 7;

    public static int GetTotalBuff(int buff_id)
    {
        return GetTotalBuff(buff_id, true);
    }

    public static int GetTotalBuff(int buff_id, bool has_hero)
    {
        JSONObject buff_json = UserData.GetBuffEffectNumJson();
        if (buff_json == null || buff_json.type != JSONObject.Type.ARRAY || buff_id < 0 || buff_id >= buff_json.Count)
        {
            return 0;
        }
        JSONObject buff = buff_json[buff_id];
        if (buff == null)
        {
            return 0;
        }
        if (buff.type == JSONObject.Type.ARRAY)
        {
            long total = buff.Count > 0 ? buff[0].l : 0;
            if (has_hero && buff.Count > 1)
            {
                total += buff[1].l;
            }
            return (int)total;
        }
        return (int)buff.l;
    }

    /// <summary>
    /// The player's shown buffs by category (0-6), by display order: the profile's boost page.
    /// </summary>
    public static Dictionary<int, List<BuffReward>> GetProfileBuff()
    {
        Dictionary<int, List<BuffReward>> dic = new Dictionary<int, List<BuffReward>>();
        for (int i = 0; i < PROFILE_BUFF_CATEGORY_NUM; i++)
        {
            dic[i] = new List<BuffReward>();
        }
        JSONObject buff_json = UserData.GetBuffEffectNumJson();
        for (int buff_id = 0; buff_json != null && buff_id < buff_json.Count; buff_id++)
        {
            BuffReward buff = BuffInfoModel.GetBuffRewardInfo(buff_id, GetTotalBuff(buff_id));
            if (buff.m_val != 0 && buff.m_is_display && dic.ContainsKey(buff.m_category))
            {
                dic[buff.m_category].Add(buff);
            }
        }
        foreach (List<BuffReward> list in dic.Values)
        {
            list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        }
        return dic;
    }

    /// <summary>
    /// The troop's bonuses in percent: the sums of the buffs its design data lists under
    /// "ab" {attack, defense, life, speed, upkeep, load}.
    /// </summary>
    public static TroopBuff GetTotalTroopBuffById(int troop_id)
    {
        TroopBuff troop_buff = new TroopBuff();
        JSONObject data = GameData.GetTroopJson();
        if (!JSONObject.IsValid(data) || troop_id < 0 || troop_id >= data.Count || !JSONObject.IsValid(data[troop_id]))
        {
            return troop_buff;
        }
        JSONObject ab = data[troop_id]["ab"];
        troop_buff.m_troop_attack_buff = SumBuff(ab, "attack");
        troop_buff.m_troop_defense_buff = SumBuff(ab, "defense");
        troop_buff.m_troop_life_buff = SumBuff(ab, "life");
        troop_buff.m_troop_speed_buff = SumBuff(ab, "speed");
        troop_buff.m_troop_upkeep_buff = SumBuff(ab, "upkeep");
        troop_buff.m_troop_load_buff = SumBuff(ab, "load");
        return troop_buff;
    }

    private static float SumBuff(JSONObject ab, string field)
    {
        JSONObject ids = ab != null ? ab[field] : null;
        int sum = 0;
        for (int i = 0; ids != null && i < ids.Count; i++)
        {
            sum += GetTotalBuff((int)ids[i].l, true);
        }
        return sum * 100f / BuffTypeDefine.BUFF_10000;
    }
}
