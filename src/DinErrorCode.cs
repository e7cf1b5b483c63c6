/// <summary>
/// Exposes the success member of ERR_CODE as a plain int constant.
/// </summary>
public static class DinErrorCode
{
    public const int SUCCESS = (int)ERR_CODE.SUCCESS;
}
