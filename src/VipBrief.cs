/*
 * One VIP level with the points it needs, its status, and a list of BuffReward bonuses that is
 * null until it is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public struct VipBrief
{
    public int m_level;                         // vip等级
    public int m_need_point;                    // 所需点数
    public int m_status;                        // 状态
    public List<BuffReward> m_vip_bonus;        // vip加成
}
