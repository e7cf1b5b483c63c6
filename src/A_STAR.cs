/// <summary>
/// Two bounds held as enum values: MIN_NUM 1, MAX_NUM 5.
/// </summary>
public enum A_STAR
{
    MIN_NUM = 1,
    MAX_NUM = 5,
}
