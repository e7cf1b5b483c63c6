/*
 * Resource codes 101 to 105, in the same numbers and order as the station members of
 * WILD_NORMAL_TYPE.
 */
using UnityEngine;

public enum TILE_RESOURCE_TYPE
{
    TILE_GOLD = 101,
    TILE_FOOD,
    TILE_WOOD,
    TILE_STONE,
    TILE_IRON,
}
