/// <summary>
/// Tile subtypes; the reserved one reuses the number of WILD_NORMAL_TYPE.NONE.
/// </summary>
public enum WorldmapTileSubType
{
    WORLDMAP_TILE_RESERVED = (int)WILD_NORMAL_TYPE.NONE,
}
