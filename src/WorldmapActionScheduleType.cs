/// <summary>
/// Kinds of scheduled world map action, numbered from 0 (none) to 4 (attack).
/// </summary>
public enum WorldmapActionScheduleType
{
    ACTION_NONE = 0,
    ACTION_OCCUPY,
    ACTION_RETURN,
    ACTION_RESPONSE,
    ACTION_ATTACK,
}
