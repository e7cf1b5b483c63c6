/// <summary>
/// Third-party SDKs set up when the login window is made. Sign-in itself (Game Center) is run by
/// LoginCtl; this build links no other SDK, so Init has nothing to start.
/// </summary>
public class ThreePartModel
{
    private static ThreePartModel s_instance = null;

    public static ThreePartModel Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new ThreePartModel();
            }
            return s_instance;
        }
    }

    public void Init()
    {
    }
}
