/// <summary>
/// Enum with TITLE fixed at 0 and EQUIP at 1.
/// </summary>
public enum EQUIP_BUFF_LIST
{
    TITLE = 0,
    EQUIP = 1,
}
