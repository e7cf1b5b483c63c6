/// <summary>
/// A hero slot's status as HeroModel.GetHeroEquipPosInfo gives it (0 gear on, 1 empty, 2 locked).
/// </summary>
public enum EquipmentHeroPosStatus
{
    EQIP = 0,
    EMPTY = 1,
}
