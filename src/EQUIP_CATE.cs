/// <summary>
/// Single member SOUL, cast from EQUIP_CATEORY.SOUL so both share one int.
/// </summary>
public enum EQUIP_CATE
{
    SOUL = (int)EQUIP_CATEORY.SOUL,
}
