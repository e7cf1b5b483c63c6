/// <summary>
/// Two colour names whose int values equal the matching EnumColor members.
/// </summary>
public enum ColorType
{
    Red1 = (int)EnumColor.Color_GT_Red1,
    Purple1 = (int)EnumColor.Color_GT_Violet,
}
