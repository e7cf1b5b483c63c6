// Stand-in for the Umeng analytics SDK: calls are accepted and do nothing.
public static class UmengStat
{
    public static void Init()
    {
    }
}
