// Stand-in for the MAT (Mobile App Tracking) SDK: calls are accepted and do nothing.
public static class MATStat
{
    public static void InitMATStat(string user_id)
    {
    }

    public static void TrackDailyFirstOpen()
    {
    }
}
