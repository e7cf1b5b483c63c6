/// <summary>
/// Five matter kinds numbered 0 to 4 in declared order.
/// </summary>
public enum MatterType
{
    BUFF = 0,
    CHEST,
    SOLDIER,
    HERO,
    EQUIP,
}
