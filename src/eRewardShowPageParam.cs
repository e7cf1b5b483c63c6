/// <summary>
/// Parameter choosing a reward page to show; EQUIP has the value 1.
/// </summary>
public enum eRewardShowPageParam
{
    EQUIP = 1,
}
