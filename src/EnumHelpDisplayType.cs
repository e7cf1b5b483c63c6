/// <summary>
/// Int constants: four are cast from HELP_INTO_DISPLAY_TYPE members, so each keeps that enum's
/// value, while DOWN_BASE_BENEFIT is a literal 4.
/// </summary>
public static class EnumHelpDisplayType
{
    public const int NOT_LEVEL = (int)HELP_INTO_DISPLAY_TYPE.TXT_ONLY;
    public const int SINGLE_ITEM_LEVEL = (int)HELP_INTO_DISPLAY_TYPE.LEVEL_SINGLE;
    public const int MULTI_ITEM_LEVEL = (int)HELP_INTO_DISPLAY_TYPE.LEVEL_MUTI;
    public const int EQUIP_PROTERTY = (int)HELP_INTO_DISPLAY_TYPE.LEVEL_EQUIPMENT;
    public const int DOWN_BASE_BENEFIT = 4;
}
