/// <summary>
/// Test tooling of non-release builds; its command tool comes later.
/// </summary>
public class TestUtil
{
    public static bool s_inited;

    public static void Init()
    {
        s_inited = true;
    }
}
