/// <summary>
/// Window status values; the one member shown, SHOW, has the value 1.
/// </summary>
public enum WINDWOW_STATUS
{
    SHOW = 1,
}
