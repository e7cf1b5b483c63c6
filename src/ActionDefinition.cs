/// <summary>
/// Nests ActionBtnType, whose Speedup carries ACTION_BUTTON_TYPE.SPEED_UP's integer value.
/// </summary>
public static class ActionDefinition
{
    public enum ActionBtnType
    {
        Speedup = (int)ACTION_BUTTON_TYPE.SPEED_UP,
    }
}
