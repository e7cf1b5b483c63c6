/// <summary>
/// T5 is one past TROOP_TIER.FOUTH_TIER, the tier after it.
/// </summary>
public enum TROOPS_TIER
{
    T5 = (int)TROOP_TIER.FOUTH_TIER + 1,
}
