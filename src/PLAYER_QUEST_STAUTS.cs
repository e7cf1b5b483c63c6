/// <summary>
/// Quest status codes; only the removed state, 4, is named.
/// </summary>
public enum PLAYER_QUEST_STAUTS
{
    REMOVED = 4,
}
