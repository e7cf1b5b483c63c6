/// <summary>
/// Which page a window shows: base (0) or upgrade (1).
/// </summary>
public enum PageStatus
{
    PAGE_STATUS_BASE = 0,
    PAGE_STATUS_UPGRADE = 1,
}
