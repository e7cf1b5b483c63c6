/// <summary>
/// Int constants naming REWARD_TYPE codes: soldiers are TROOP, chests OTHER, hero soldier stars
/// HERO_LV, and buff crystals EQUIP_SPECIAL_CRYSTAL.
/// </summary>
public static class RewardType
{
    public const int ITEM_REWARD_TYPE = (int)REWARD_TYPE.ITEM;
    public const int SOLDIER_REWARD_TYPE = (int)REWARD_TYPE.TROOP;
    public const int EQUIP_REWARD_TYPE = (int)REWARD_TYPE.EQUIP;
    public const int CRYSTAL = (int)REWARD_TYPE.EQUIP_CRYSTAL;
    public const int BUFF_CRYSTAL = (int)REWARD_TYPE.EQUIP_SPECIAL_CRYSTAL;
    public const int CHEST_REWARD_TYPE = (int)REWARD_TYPE.OTHER;
    public const int HERO_SOLDIER_STAR_TYPE = (int)REWARD_TYPE.HERO_LV;
}
