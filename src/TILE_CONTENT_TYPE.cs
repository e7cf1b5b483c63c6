/*
 * Tile content is either resources (0) or items (1).
 */
using UnityEngine;

public enum TILE_CONTENT_TYPE
{
    RESOURCE = 0,
    ITEMS,
}
