/// <summary>
/// Which side of a battle a march takes; 0 means none.
/// </summary>
public enum BATTLE_SIDE_TYPE
{
    BATTLE_SIDE_NULL = 0,
    ATK_MARCH = 1,
    DEF_MARCH = 2,
}
