/*
 * Per-troop attributes: star ratings, load and tier, the training and strategy flags, force and
 * upkeep, matchup text and display order. m_is_mercenary is an int here, not a bool.
 */
using UnityEngine;

/// <summary>
/// 兵种属性
/// </summary>
public struct TroopAttribute
{
    public int m_category;
    public int m_star_health;
    public int m_star_attack;
    public int m_star_denfense;
    public int m_star_speed;
    public int m_load;
    public int m_tier;
    public bool m_can_train;
    public int m_force;
    public int m_upkeep;
    public string m_weak_vs;
    public string m_strong_vs;
    public string m_category_desc;
    public int m_display_order;
    public int m_function_type;
    public bool m_is_strategy;
    public int m_purple_price;
    public int m_is_mercenary;
}
