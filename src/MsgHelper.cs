/// <summary>
/// Builds message names: "plugin:action".
/// </summary>
public class MsgHelper
{
    public const string RallyWar = "RallyWar";
    public const string action_open = "action_open";

    public static string Action(string plugin, string action)
    {
        return plugin + ":" + action;
    }
}
