using System.Collections;

/// <summary>
/// Downloads of asset bundles. This build ships every asset with the client: no key is remote and the
/// first update is finished at once.
/// </summary>
public class AssetUpdateManager
{
    public static void Init()
    {
    }

    public static void UnInit()
    {
    }

    public static void LoadMeta(Hashtable meta)
    {
    }

    public static bool HasAssetKey(string key)
    {
        return false;
    }

    public static bool IsAssetDownloaded(string pkg_name, string file_name, bool is_load = false)
    {
        return false;
    }

    public static void AdjustmentDownload(int count, float interval)
    {
    }

    public static bool IsFinishedInitUpdate()
    {
        return true;
    }

    public static void GetUpdateProgress(ref int loaded_size, ref int total_size)
    {
        loaded_size = total_size;
    }

    public static void HandleCacheAsset()
    {
    }
}
