/// <summary>
/// A single member, SUCCESS, taking its value from ERR_CODE.SUCCESS.
/// </summary>
public enum NetErrorCode
{
    SUCCESS = (int)ERR_CODE.SUCCESS,
}
