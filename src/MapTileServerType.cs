public enum MapTileServerType
{
    CITY = (int)SVR_WILD_TYPE.CITY,
    THRONE = (int)SVR_WILD_TYPE.THRONE,
}
