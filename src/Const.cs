using System;

/// <summary>
/// Build settings and fixed numbers. The server addresses come from the environment variable
/// GAME_SERVER_URL (default http://127.0.0.1:8900/); tests may assign them.
/// </summary>
public class Const
{
    public static string s_server_url = GetServerUrl();
    public static string s_static_url = GetServerUrl();
    public static string s_chat_url = GetServerUrl();
    public static string m_rank_url = GetServerUrl();

    public const bool IS_RELEASE = false;
    public const bool ENABLE_CMD = true;
    public const bool WITH_ENCRYPT = false;
    public const bool WITH_GAME_CENTER = false;

    public const string APP_ID = "0";
    public const int CLIENT_VERSION = 1;

    public const string MAIN_SCENE_PLUGIN_NAME = "FreeMap";
    public const string WORLD_MAP_PLUGIN_NAME = "WorldMap";

    // City map cell size in world units
    public const int FREE_MAP_WIDTH = 100;
    public const int FREE_MAP_HEIGHT = 50;

    public const int MAIL_NUM_PER_PAGE = 20;
    public const int CHAT_NUM_MAX = 100;
    // Chat polling interval in seconds
    public const int CHAT_MIN_INTERVAL = 5;
    public const int CHAT_MAX_INTERVAL = 30;

    // Refresh intervals in seconds
    public const long REQUEST_BASE_INTERVAL = 60;
    public const long REQUEST_UPDATE_INTERVAL = 300;
    public const long REQUEST_EVENT_UPDATE_INTERVAL = 300;
    public const long REQUEST_ASSET_INTERVAL = 600;
    public const long MAIL_APPLICATION_VALID_TIME = 3 * 24 * 3600;

    public enum WARING_PAGE_STATE
    {
        WARNING_PAGE = 0,
    }

    private static string GetServerUrl()
    {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        return string.IsNullOrEmpty(url) ? "http://127.0.0.1:8900/" : url;
    }
}
