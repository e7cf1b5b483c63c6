/*
 * Troop tiers start at 1, so FOUTH_TIER is 4.
 */
using UnityEngine;

public enum TROOP_TIER
{
    FIRST_TIER = 1,
    SECOND_TIER,
    THIRD_TIER,
    FOUTH_TIER
}
