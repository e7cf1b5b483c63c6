using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One tile of the world map as MapModel keeps it: what stands on it (city, wild, resource,
/// monster...), who owns it and what a march to it may carry.
/// </summary>
public class MapTileBase
{
    /// <summary>
    /// How many troops, heroes or knights a march to this tile may take; m_select_type 0 means
    /// the choice is required.
    /// </summary>
    public struct SelectLimit
    {
        public int m_select_type;
        public int m_lower_limit_num;
        public int m_upper_limit_num;
    }

    public int m_tile_id;
    public Coord m_tile_coord;
    public int m_server_id;
    public int m_server_type;
    public int m_tile_type;
    public int m_tile_level;
    public string m_tile_name;
    public string m_tile_desc;
    public int m_block_size;
    public int m_status;
    public bool m_is_valid;
    public int m_city_heart_type;
    public long m_city_tile_id;
    public int m_age;
    public int m_province;
    public int m_kid;

    public int m_owner_id;
    public string m_owner_name;
    public int m_owner_vip_level;
    public long m_owner_vip_end_time;
    public int m_owner_alliance_pos;
    public string m_player_icon_name;
    public long m_force;
    public int m_alliance_id;
    public string m_alliance_name;
    public string m_alliance_nick_name;
    public int m_alliance_flag_id;
    public int m_alliance_relation;
    public int m_belong_type;
    public bool m_has_capture_hero;
    public bool m_is_move_city;

    public int m_action_status;
    public long m_occupy_time;
    public long m_end_time;
    public long m_tile_end_time;
    public float m_draw_speed;
    public long m_supply_left_num;
    public long m_protect_end_time;
    public long m_war_fire_end_time;
    public long m_war_smoke_end_time;
    public int m_need_show_fire;
    public long m_monster_cur_hp;
    public long m_monster_total_hp;
    public List<int> m_depend_research_id_list = new List<int>();
    public WildBase m_wild_base;

    public SelectLimit m_troop_limit;
    public SelectLimit m_hero_limit;
    public SelectLimit m_knight_limit;

    /// <summary>
    /// A copy the march windows may change (limits) without touching MapModel's tile.
    /// </summary>
    public MapTileBase GetClone()
    {
        MapTileBase clone = (MapTileBase)MemberwiseClone();
        clone.m_depend_research_id_list = new List<int>(m_depend_research_id_list);
        return clone;
    }
}
