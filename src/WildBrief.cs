/*
 * Short record of a wild tile: id, type code, level, name, coordinate and icon.
 */
using UnityEngine;

public struct WildBrief
{
    public long m_id;
    public int m_type;//WILD_NORMAL_TYPE
    public int m_level;
    public string m_name;
    public Coord m_wild_coord;
    public string m_icon_name;
}
