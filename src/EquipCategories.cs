/// <summary>
/// SOUL is cast from EQUIP_CATEORY.SOUL, so it has the same int as EQUIP_CATE.SOUL.
/// </summary>
public enum EquipCategories
{
    SOUL = (int)EQUIP_CATEORY.SOUL,
}
