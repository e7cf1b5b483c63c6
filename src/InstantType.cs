/// <summary>
/// Exposes one ItemStatus member as an int constant.
/// </summary>
public static class InstantType
{
    public const int Remove_Goldnot = (int)ItemStatus.ITEM_STATUS_INSTATNT_ACTION;
}
