/// <summary>
/// Action-type names over ACTION_TYPE and ActionModel; RESEARCH and AT_RESEARCH hold the same
/// value.
/// </summary>
public static class ActionType
{
    public const int BUILD = ACTION_TYPE.BUILD_BUILDING;
    public const int RESEARCH = ACTION_TYPE.RESEARCH;
    public const int AT_RESEARCH = ACTION_TYPE.RESEARCH;
    public const int TRAIN = ActionModel.ACTION_TYPE_TRAIN;
    public const int SELECT_TALENT = 17;
}
