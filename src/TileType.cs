/// <summary>
/// Tile kinds, each matching a SVR_WILD_TYPE value from the server.
/// </summary>
public enum TileType
{
    City = (int)SVR_WILD_TYPE.CITY,
    Toplevel = (int)SVR_WILD_TYPE.PROVINCE,
    Throne = (int)SVR_WILD_TYPE.THRONE,
}
