/*
 * Joins a SuitBrief with a list of EquipmentBrief1 entries.
 */
using System.Collections.Generic;
using UnityEngine;

// 套装详细信息
public struct SuitDetail
{
    public SuitBrief m_sb;                          // 套装概要
    public List<EquipmentBrief1> m_eb_list;         // 依赖层次
}
