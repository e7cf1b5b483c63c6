/// <summary>
/// MAX_GEM_CNT carries the value of EQUIP_CRYSTAL.MAX_CRYSTAL_NUM as an enum member.
/// </summary>
public enum EquipmentGrade
{
    MAX_GEM_CNT = (int)EQUIP_CRYSTAL.MAX_CRYSTAL_NUM,
}
