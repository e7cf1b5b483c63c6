/// <summary>
/// Gives ActionModel's action-type codes the names other code uses; the gather entries take the
/// march and camp types, so every value follows ActionModel.
/// </summary>
public static class ACTION_TYPE
{
    public const int BUILD_BUILDING = ActionModel.ACTION_TYPE_BUILD;
    public const int DESTROY_BUILDING = ActionModel.ACTION_TYPE_DESTROY;
    public const int RESEARCH = ActionModel.ACTION_TYPE_RESEARCH;
    public const int EQUIPMENT_FORGE = ActionModel.ACTION_TYPE_FORGE;
    public const int CLEAR_OBSTACLE = ActionModel.ACTION_TYPE_CLEAR_OBSTACLE;
    public const int GATHER_RESOURCE = ActionModel.ACTION_TYPE_MARCH;
    public const int GATHER_RESOURCE_GUIDE = ActionModel.ACTION_TYPE_CAMP;
}
