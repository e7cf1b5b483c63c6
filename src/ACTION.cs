/// <summary>
/// Action names of the plugin messages ("Plugin:" + ACTION.OPEN).
/// </summary>
public static class ACTION
{
    public const string OPEN = "action_open";
    public const string CLOSE = "action_close";
    public const string SET_BUILDING_INFO = "action_set_building_info";
}
