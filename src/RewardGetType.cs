/// <summary>
/// Int constants aliasing REWARD_TYPE values; CHARACTER is the TROOP code.
/// </summary>
public static class RewardGetType
{
    public const int ITEM = (int)REWARD_TYPE.ITEM;
    public const int MATERIAL = (int)REWARD_TYPE.EQUIP_MATERIAL;
    public const int CRYSTAL = (int)REWARD_TYPE.EQUIP_CRYSTAL;
    public const int CHARACTER = (int)REWARD_TYPE.TROOP;
}
