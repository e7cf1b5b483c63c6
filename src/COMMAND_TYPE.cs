/// <summary>
/// Command type ids; only RALLY_WAR, fixed at 30, is declared.
/// </summary>
public enum COMMAND_TYPE
{
    RALLY_WAR = 30,
}
