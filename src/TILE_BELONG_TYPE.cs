/*
 * Tile ownership kinds; NEUTRAL and OTHERS are aliases for NORMAL (5) and OTHER (2).
 */
using UnityEngine;

public enum TILE_BELONG_TYPE
{
    SELF = 0,
    ALLIANCE,
    OTHER,
    HOSTILE,
    FRIENDLY,
    NORMAL,
    HOSTILE_KINGDOM,
    KVK_RELIVE_ZONE,
    NEUTRAL = NORMAL,
    OTHERS = OTHER,
}
