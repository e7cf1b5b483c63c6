using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the player picked in the march select window: type, target, troops, hero, knight and
/// resources to carry.
/// </summary>
public struct MarchSelectParam
{
    public int m_march_type;
    public Coord m_target_coord;
    public int m_cost_time;
    public int m_prepare_time;
    public bool m_has_hero;
    public int m_knight_id;
    public List<TroopSize> m_troop_list;
    public List<Resource> m_resource_list;
    public float m_buff;
    public long m_occupy_load_value;
    public long m_rally_action_id;
    public int m_side;
    public bool m_is_max_attack;
    public bool m_is_instant;

    /// <summary>
    /// The flag is ignored; it gives the struct a constructor that fills every field.
    /// </summary>
    public MarchSelectParam(bool init)
    {
        m_march_type = 0;
        m_target_coord = new Coord(0, 0);
        m_cost_time = 0;
        m_prepare_time = 0;
        m_has_hero = false;
        m_knight_id = 0;
        m_troop_list = new List<TroopSize>();
        m_resource_list = new List<Resource>();
        m_buff = 0;
        m_occupy_load_value = 0;
        m_rally_action_id = 0;
        m_side = 0;
        m_is_max_attack = false;
        m_is_instant = false;
    }
}
