/*
 * Ways to take tile content: ALL is 0, RANDOM is 1 and ONE is 2.
 */
using UnityEngine;

public enum TILE_CONTENT_GET_WAY
{
    ALL = 0,
    RANDOM,
    ONE,
}
