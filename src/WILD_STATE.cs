/*
 * Tile state flags: each member from PEACETIME to BEEN_REMOVE is a single bit, and END is 257, one
 * above BEEN_REMOVE.
 */
using UnityEngine;

public enum WILD_STATE
{
    NORMAL = 0,
    PEACETIME = 1,
    AVOID_SCOUT = 2,
    NEW_PROTECT = 4,
    NEW_PROTECTION_CANCEL = 8,
    FIRST_ALLIANCE_REWARD = 16,
    NEW_USER_MISTERY = 32,
    ON_FIGHT = 64,
    BEEN_ATTACK = 128,
    BEEN_REMOVE = 256,
    END = 257,
}
