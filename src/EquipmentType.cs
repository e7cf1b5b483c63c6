/// <summary>
/// Slot filter values, each cast from the matching EQUIP_POS value, so both enums share integers.
/// </summary>
public enum EquipmentType
{
    Default = (int)EQUIP_POS.ALL,
    Helmet = (int)EQUIP_POS.HEAD,
    Uniform = (int)EQUIP_POS.CHEST,
    Pants = (int)EQUIP_POS.LEG,
    Weapon = (int)EQUIP_POS.WEAPON,
    Widget = (int)EQUIP_POS.WIDGET1,
}
