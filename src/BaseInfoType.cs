/// <summary>
/// Help-source id of the alliance assistance help page, as an int.
/// </summary>
public static class BaseInfoType
{
    public const int AllianceAssistanceHelp = (int)HELP_INFO_SRC_TYPE.ALLIANCE_ASSISTANCE;
}
