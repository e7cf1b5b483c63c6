/// <summary>
/// Alliance name kinds: ALLIANCE is 0, ALLIANCE_NICK is 1.
/// </summary>
public enum ALLIANCE_NAME_TYPE
{
    ALLIANCE = 0,
    ALLIANCE_NICK = 1,
}
