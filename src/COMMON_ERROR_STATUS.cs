/// <summary>
/// Common error states; NORMAL, zero, is the only value declared.
/// </summary>
public enum COMMON_ERROR_STATUS
{
    NORMAL = 0,
}
