/// <summary>
/// Request types of cached alliance queries. The values stay clear of the request types that
/// DataRefreshCtl retries (0, 6, 7, 8, 10, 16).
/// </summary>
public class CacheManager
{
    public enum CACHE_TYPE
    {
        NONE = 100,
        ALLIANCE = 101,
    }
}
