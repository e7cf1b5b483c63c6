/// <summary>
/// Named UI colors, each taken from an EnumColor value.
/// </summary>
public enum UiColor
{
    GreenBorder = (int)EnumColor.Color_GT_Green1,
    RedBorder = (int)EnumColor.Color_GT_Red1,
    ButtonBlue = (int)EnumColor.Color_GT_Blue1,
}
