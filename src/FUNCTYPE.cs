/// <summary>
/// Holds a single member, PAST, with the fixed integer value seven.
/// </summary>
public enum FUNCTYPE
{
    PAST = 7,
}
