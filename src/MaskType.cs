/// <summary>
/// Holds the single mask-type constant, MASK_TYPE_ALL_CAN_CLICK.
/// </summary>
public static class MaskType
{
    public const int MASK_TYPE_ALL_CAN_CLICK = 1;
}
