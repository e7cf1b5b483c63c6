/// <summary>
/// Values shown by the debug window.
/// </summary>
public class DebugModel
{
    /// <summary>
    /// Id of this device as the analytics test console knows it.
    /// </summary>
    public static string GetUMengTsetId()
    {
        return Util.GetDeviceId();
    }
}
