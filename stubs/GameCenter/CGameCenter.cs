// Stand-in for the Game Center sign-in plugin: sign-in finishes at once without a player; nothing is reported anywhere.
public static class CGameCenter
{
    private static bool s_login_done;

    public static void LogIn()
    {
        s_login_done = true;
    }

    public static bool IsLogInDone()
    {
        return s_login_done;
    }

    public static void SetLastUser()
    {
    }

    /// <summary>
    /// The signed-in player's id: empty, as nobody is signed in.
    /// </summary>
    public static string GetLocalUser()
    {
        return string.Empty;
    }

    public static void ReportScore(long score)
    {
    }
}
