/// <summary>
/// Equip takes the value of EQUIP_CATEORY.NORMAL, and Monster is a literal 2.
/// </summary>
public enum EquipCategory
{
    Equip = (int)EQUIP_CATEORY.NORMAL,
    Monster = 2,
}
