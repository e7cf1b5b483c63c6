/// <summary>
/// Two int constants whose values equal the numbers in their names.
/// </summary>
public static class EnumHelpNums
{
    public const int HELP_16034 = 16034;
    public const int HELP_16035 = 16035;
}
