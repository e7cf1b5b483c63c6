/*
 * Pairs a list of equipment type ids with a list of EquipBuffBrief entries.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 单件套装信息定义
 */
public struct SuitInfo {
    public List<int> m_equip_type_list;
    public List<EquipBuffBrief> m_ebb_list;
}
