/// <summary>
/// Bookmark types; NONE, value 0, means the tile is not bookmarked.
/// </summary>
public enum TileMarkType
{
    TILE_MARK_TYPE_NONE = 0,
}
