/*
 * Equipment record as sent by the server. It combines the server id and the config id, the basic
 * data, the slot position, the end time and status, the inlaid Matter list, the standard and
 * mystery buff lists, the GameEquipment data, a resolve flag, and a plan flag with a plan
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 装备信息的基本结构
 */
public struct SvrEquipment
{
    public long m_svr_equip_id;     // 服务器装备id

    public int m_id;                // 装备id

    public EquipmentBasic m_baisc;  // 装备基础信息

    public int m_pos;               // 位置，0-7有效，-1无效。有效放下，无效放入背包

    public long m_end_time;         // 结束时间，0表示不满24小时。有24小时制锻造时，装备在24小时后转为一阶符印。

    public int m_status;            // 状态，目前可以作为过期的判断依据

    public List<Matter> m_crystal_list; // 镶嵌符印列表

    public List<EquipBuffBrief> m_buff_list;        // 装备标准属性列表
    public List<EquipBuffBrief> m_mystery_buff_list; // 神秘属性列表

    public GameEquipment m_ge;      // 装备基本信息

    public bool m_can_reslove;    // 是否可以分解

    public bool m_is_plan_equip;

    public int m_plan_pos;
}
