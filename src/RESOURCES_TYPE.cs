/// <summary>
/// Resource type enum with a single member, KONWLEDGE, equal to 6.
/// </summary>
public enum RESOURCES_TYPE
{
    KONWLEDGE = 6,
}
