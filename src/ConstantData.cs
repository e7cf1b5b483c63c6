/// <summary>
/// Nests one equip status constant equal to EQUIPMENT_STATUS.ON_HERO as an int.
/// </summary>
public static class ConstantData
{
    public static class EquipStatus
    {
        public const int EquipStatus_HEROIC_TEST = (int)EQUIPMENT_STATUS.ON_HERO;
    }
}
