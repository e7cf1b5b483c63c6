/// <summary>
/// Item use kinds: using only, or buying and then using.
/// </summary>
public enum USE_TYPE
{
    USE_KIND = 0,
    BUY_AND_USE_KIND = 1,
}
