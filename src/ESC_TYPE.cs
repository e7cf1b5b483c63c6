/// <summary>
/// Holds the int constant LABEL, fixed at 0 and compiled into callers.
/// </summary>
public static class ESC_TYPE
{
    public const int LABEL = 0;
}
