/// <summary>
/// Values run from 0 to 5 in the listed order. Reordering the names changes them.
/// </summary>
public enum HELP_QUIPMENT_QUALITY
{
    GREY = 0,
    WHITE,
    BLUE,
    PURPLE,
    GOLD,
    ORANGE,
}
