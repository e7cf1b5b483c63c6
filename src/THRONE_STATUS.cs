/// <summary>
/// Throne status codes: RESURRECTION is 1 and INVALID is 2.
/// </summary>
public enum THRONE_STATUS
{
    RESURRECTION = 1,
    INVALID = 2,
}
