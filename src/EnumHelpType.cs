/// <summary>
/// Eight int constants, each cast from one HELP_INFO_SRC_TYPE member, so each equals that enum's
/// value and can be used where a plain int is needed, such as int switch cases.
/// </summary>
public static class EnumHelpType
{
    public const int TYPE_BUILDING = (int)HELP_INFO_SRC_TYPE.BUILDING;
    public const int TYPE_RESEARCH = (int)HELP_INFO_SRC_TYPE.RESEARCH;
    public const int TYPE_SKILL = (int)HELP_INFO_SRC_TYPE.SKILL;
    public const int TYPE_CRYSTAL = (int)HELP_INFO_SRC_TYPE.CRYSTAL;
    public const int TYPE_EQUIPMENT = (int)HELP_INFO_SRC_TYPE.EQUIPMENT;
    public const int TYPE_RESOURCE_WILD = (int)HELP_INFO_SRC_TYPE.RESOURCE_WILD;
    public const int TYPE_MONSTER_SKILL = (int)HELP_INFO_SRC_TYPE.MONSTER_SKILL;
    public const int TYPE_THEME_EVENT = (int)HELP_INFO_SRC_TYPE.THEME_EVENT;
}
