/// <summary>
/// Colour kinds; NormalTab reuses the number of EnumColor.TabUnselected.
/// </summary>
public enum eColorType
{
    NormalTab = (int)EnumColor.TabUnselected,
}
