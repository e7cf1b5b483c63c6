/// <summary>
/// Exposes the city server tile type under a separate enum name.
/// </summary>
public enum MapTileServerType
{
    CITY = (int)SVR_WILD_TYPE.CITY,
}
