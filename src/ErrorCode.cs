/// <summary>
/// Holds ERROR_SUCCESS, which takes its integer value from ERR_CODE.SUCCESS through a cast.
/// </summary>
public enum ErrorCode
{
    ERROR_SUCCESS = (int)ERR_CODE.SUCCESS,
}
