/// <summary>
/// Debug tables loaded at start in development builds; this build has none.
/// </summary>
public class DebugJson
{
    public static void Init()
    {
    }
}
