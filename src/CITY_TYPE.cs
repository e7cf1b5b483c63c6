/// <summary>
/// City kinds; LAKE takes its value from WILD_NORMAL_TYPE.LAKE, so the two match.
/// </summary>
public enum CITY_TYPE
{
    LAKE = (int)WILD_NORMAL_TYPE.LAKE,
}
