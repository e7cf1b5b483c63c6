/// <summary>
/// Two button label codes: OK is 1 and CANCEL is 2.
/// </summary>
public static class LABEL
{
    public const int OK = 1;
    public const int CANCEL = 2;
}
