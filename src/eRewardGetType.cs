/// <summary>
/// Ways of getting a reward; getting material has the value 1.
/// </summary>
public enum eRewardGetType
{
    GET_MATERIAL = 1,
}
