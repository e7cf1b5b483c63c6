/// <summary>
/// Maps SUCCESS to ERR_CODE.SUCCESS as its only member.
/// </summary>
public enum NET_RESULT
{
    SUCCESS = (int)ERR_CODE.SUCCESS,
}
