/// <summary>
/// Kinds of army: the four troop categories and the mixed one.
/// </summary>
public class ArmyModel
{
    public enum ArmyTypeEnum
    {
        INFANTRY = TROOP_CATEGORY.INFANTRY,
        REMOTE = TROOP_CATEGORY.REMOTE,
        CAVALRY = TROOP_CATEGORY.CAVALRY,
        SIEGE = TROOP_CATEGORY.SIEGE,
        COMPLEX,
    }
}
