/*
 * Uses the same ALL, RANDOM and ONE values as TILE_CONTENT_GET_WAY, here for the lottery.
 */
using UnityEngine;

public enum TILE_LOTTERY_GET_WAY
{
    ALL = 0,
    RANDOM,
    ONE,
}
