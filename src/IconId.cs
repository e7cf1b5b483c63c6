/// <summary>
/// Gives two ICON_TYPE members shorter names as constants of the same type.
/// </summary>
public static class IconId
{
    public const ICON_TYPE character = ICON_TYPE.MAIL_CHARACTER;
    public const ICON_TYPE common_bg = ICON_TYPE.ICON_BG;
}
