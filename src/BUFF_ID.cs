/// <summary>
/// Gives buff type values client names: building speed-up, the outer, main and decorative building
/// block counts, free map unlocks and the second build queue.
/// </summary>
public static class BUFF_ID
{
    public const int BUILDING_SPEED_UP = (int)BUFF_TYPE.BUILDING_SPEED_UP_PERCENT;
    public const int ASSIST_BUILDING_NUM = (int)BUFF_TYPE.OUT_CITY_BLOCK;
    public const int MAIN_BUILDING_NUM = (int)BUFF_TYPE.IN_CITY_BLOCK;
    public const int DECORATE_BUILDING_NUM = (int)BUFF_TYPE.CITY_OTHER_BLOCK;
    public const int FREE_MAP_UNLOCK_NUM = (int)BUFF_TYPE.UNLOCK_BLOCK_LIMIT;
    public const int BUILD_QUEUE_2 = (int)BUFF_TYPE.SECOND_BUILD;
}
