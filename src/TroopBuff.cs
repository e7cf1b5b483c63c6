/*
 * Six float troop buff values: attack, defense, life, speed, upkeep and load.
 */
using UnityEngine;

/// <summary>
/// 兵种加成
/// </summary>
public struct TroopBuff
{
    public float m_troop_attack_buff;
    public float m_troop_defense_buff;
    public float m_troop_life_buff;
    public float m_troop_speed_buff;
    public float m_troop_upkeep_buff;
    public float m_troop_load_buff;
}
