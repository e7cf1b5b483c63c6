/// <summary>
/// Static holder for a project name and a certification id that any code can read or set.
/// </summary>
public static class XCodePostProcess
{
    public static string projectName;
    public static string certificationId;
}
