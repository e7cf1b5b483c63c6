/// <summary>
/// Plain int codes, 0 to 8, for the state of building or upgrading a building and what blocks it.
/// </summary>
public static class BuildingBuildStatus
{
    public const int UPGRADE_BUILDING = 0;
    public const int IS_BUILDING = 1;
    public const int IS_DESTORYING = 2;
    public const int RESOURCE_LACK = 3;
    public const int WORK_QUEUE_BUSY = 4;
    public const int RESOURCE_LACK_QUEUE_BUSY = 5;
    public const int CHANGE_TO_GEM = 6;
    public const int SOLD_OUT = 7;
    public const int UNBLOCK_MAX = 8;
}
