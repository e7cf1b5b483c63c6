/// <summary>
/// Int constants equal to two ITEM_FUNCTION members, for comparison with m_function_type.
/// </summary>
public static class ItemFunction
{
    public const int ADD_PLAYER_EXP = (int)ITEM_FUNCTION.ADD_HERO_EXP;
    public const int ADD_PLAYER_STAMINA = (int)ITEM_FUNCTION.ADD_HERO_ENERGY;
}
