/*
 * Bundles the base speed-up data with a list of Item entries.
 */
using System.Collections.Generic;
using UnityEngine;

// 加速结构
public struct SpeedUp
{
    public SpeedUpBase m_speedup_base;      // 基础加速
    public List<Item> m_item_list;          // 加速道具列表
}
