/*
 * Energy cost modes: none, a fixed amount, or a percentage.
 */
using UnityEngine;

public enum TILE_COST_ENERGY_WAY
{
    NO_COST = 0,
    COST_ABSOLUTE_VAULE,
    COST_PERCENT,
}
