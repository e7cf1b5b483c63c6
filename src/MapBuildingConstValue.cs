/// <summary>
/// Fixed world-map building type numbers for the workshop and abyss.
/// </summary>
public static class MapBuildingConstValue
{
    public const int WORK_SHOP = 61;
    public const int ABYSS = 62;
}
