public enum EquipmentHeroPosStatus
{
    EMPTY = (int)EQUIPMENT_STATUS.EMPTY,
    EQIP = (int)EQUIPMENT_STATUS.ON_HERO,
}
