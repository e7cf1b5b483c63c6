// Stand-in for the AppsFlyer attribution SDK: calls are accepted and do nothing.
public static class AppsFlyer
{
    public static void AppLaunch()
    {
    }
}
