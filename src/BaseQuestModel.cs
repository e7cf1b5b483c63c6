/// <summary>
/// Directions of the quest guide arrow, tried in this order from the step's own (ARROW_DIRECTION,
/// so a step without one points right).
/// </summary>
public class BaseQuestModel
{
    public const int ARROW_RIGHT_DIRECTION = (int)ARROW_DIRECTION.RIGHT;
    public const int ARROW_BOTTOM_DIRECTION = (int)ARROW_DIRECTION.DOWN;
    public const int ARROW_LEFT_DIRECTION = (int)ARROW_DIRECTION.LEFT;
    public const int ARROW_UP_DIRECTION = (int)ARROW_DIRECTION.UP;
    public const int TOTAL_ARROW_DIRECTION = 4;
}
