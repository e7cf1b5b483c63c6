using System;

/// <summary>
/// The label lookup handed in by the login (DocmData.GetLabel).
/// </summary>
public class BaseLocalize
{
    public static Func<int, string> s_get;

    public static void SetGet(Func<int, string> get)
    {
        s_get = get;
    }
}
