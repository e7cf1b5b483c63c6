/*
 * Wraps one list of EquipBuffBrief values, which is null in a default instance.
 */
using System.Collections.Generic; 
public struct NormalEquip {
	public List<EquipBuffBrief> m_normal_buff_list;
}
