/*
 * Suit series summary; four SuitBuffRewardList fields hold the reward tiers named 3, 5 and 7, plus
 * a special tier.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 套装系列的简要信息。
 */
public struct SuitSeriesBrief
{
    public int m_id;

    public int m_type;

    public List<int> m_equip_type_list;

    public SuitBuffRewardList m_buff3;
    public SuitBuffRewardList m_buff5;
    public SuitBuffRewardList m_buff7;
    public SuitBuffRewardList m_special_buff;
}
