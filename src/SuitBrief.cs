/*
 * Summary of a suit: its id, name, kind and type, plus SuitInfo entries keyed by int in
 * m_suit_dic, which is null until it is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

// 套装概要
public struct SuitBrief
{
    public int m_id;                                // 套装id
    public string m_name;                           // 套装名
    public int m_cateory;                           // 种类
    public int m_suit_type;                         // 套装类型
    public Dictionary<int, SuitInfo> m_suit_dic;    // 套装信息字典
}
