/*
 * Short troop record with the owned count, category and tier, separate orders for display, attack
 * and occupation, and icons. m_is_mercenary is an int here, as it is in TroopAttribute.
 */
using UnityEngine;

/// <summary>
/// 兵种简要信息
/// </summary>
public struct TroopBrief
{
    public int m_id;
    public string m_name;
    public string m_desc;
    public int m_own;
    public int m_load;
    public bool m_can_train;
    public int m_category;
    public int m_display_order;
    public string m_icon_name;
    public string m_category_icon_name;
    public int m_tier;
    public int m_function_type;
    public int m_attack_order;
    public int m_occupy_order;
    public int m_purple_price;
    public int m_is_mercenary;
}
