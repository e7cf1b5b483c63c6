/// <summary>
/// Int code of a city heart kind; only CHT_MIDDLE, 1, is declared.
/// </summary>
public static class CITY_HEART_TYPE
{
    public const int CHT_MIDDLE = 1;
}
