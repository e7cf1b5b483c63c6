// Stand-in for the Flurry analytics / Facebook SDK wrapper: calls are accepted and do nothing.
public static class FlurryStat
{
    public static void InitFacebook()
    {
    }
}
