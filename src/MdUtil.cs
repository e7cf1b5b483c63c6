using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Window and scene helpers shared by the plugins.
/// </summary>
public class MdUtil
{
    // Windows that stay open when the others are closed: the HUD, and the guide windows, which
    // close the others when they open.
    private static string[] s_main_windows = { "Main", "Effect", "Tip", "GuideWarning", "QuestGuide", "NewHandGuide" };
    // Windows that pop up over the world map.
    private static string[] s_map_windows = { "WorldmapTile", "MapMonster", "ThroneMap" };

    /// <summary>
    /// Asks before spending gems: a two-button dialog whose right button sends call_back with param.
    /// </summary>
    public static void ConsumeRemind(string call_back, string content, Hashtable param, string title = null)
    {
        Hashtable map = new Hashtable();
        map.Add("status", 0);
        map.Add("button_num", 2);
        map.Add("content", content);
        map.Add("right_callback", call_back);
        map.Add("right_callback_param", param ?? new Hashtable());
        if (!string.IsNullOrEmpty(title))
        {
            map.Add("title", title);
        }
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
    }

    /// <summary>
    /// Closes every open window except the main ones and not_close.
    /// </summary>
    public static void CloseAllWindow(string not_close = "")
    {
        List<string> keep = new List<string>();
        foreach (string name in s_main_windows)
        {
            keep.Add(name + WindowManager.WINDOW_END);
        }
        if (!string.IsNullOrEmpty(not_close))
        {
            keep.Add(not_close + WindowManager.WINDOW_END);
        }
        WindowManager.CloseAllWindow(keep);
    }

    public static void CloseOtherMapWindow(string plugin)
    {
        foreach (string name in s_map_windows)
        {
            if (name != plugin && WindowManager.GetAtive(name))
            {
                MsgManager.Broadcast(MsgHelper.Action(name, "action_close"), new Hashtable());
            }
        }
    }

    public static void SwitchToMainScene()
    {
        MsgManager.Broadcast(MsgHelper.Action(Const.WORLD_MAP_PLUGIN_NAME, "action_close"), new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action(Const.MAIN_SCENE_PLUGIN_NAME, "action_open"), new Hashtable());
    }

    /// <summary>
    /// Opens the world map of server sid at (x, y).
    /// </summary>
    public static void SwitchToWorldMap(int sid, int x, int y, bool select = false, bool is_default = false)
    {
        MapModel.SetMapSvrId(sid);
        SwitchToWorldMap(x, y, select, is_default);
    }

    /// <summary>
    /// Opens the world map at (x, y); with is_default it opens where it was.
    /// </summary>
    public static void SwitchToWorldMap(int x, int y, bool select, bool is_default)
    {
        MsgManager.Broadcast(MsgHelper.Action(Const.MAIN_SCENE_PLUGIN_NAME, "action_close"), new Hashtable());
        Hashtable map = new Hashtable();
        map.Add("x", x);
        map.Add("y", y);
        map.Add("select", select);
        map.Add("default", is_default);
        MsgManager.Broadcast(MsgHelper.Action(Const.WORLD_MAP_PLUGIN_NAME, "action_open"), map);
    }

    public static void SelectCenterChild(Coord coord)
    {
        Hashtable map = new Hashtable();
        map.Add("x", coord.m_x);
        map.Add("y", coord.m_y);
        MsgManager.Broadcast(MsgHelper.Action(Const.WORLD_MAP_PLUGIN_NAME, "action_select_center"), map);
    }

    public static bool IsOnlyMainSceneOpen()
    {
        return SceneManager.GetCurScene() == Const.MAIN_SCENE_PLUGIN_NAME && WindowManager.IsOnlyMainSceneOpen();
    }

    /// <summary>
    /// A popup may show after login, outside the guide, when no other window is open.
    /// </summary>
    public static bool CanPopWindow()
    {
        return DataManager.LoginOver && !GuideModel.IsGuideing() && WindowManager.IsOnlyMainSceneOpen();
    }

    public static void RequestUpdate()
    {
        MdNetParam param = new MdNetParam(Const.s_static_url, "update", 6, false, false);
        NetProtocol.AsyncRequest(param);
    }

    /// <summary>
    /// Opens a mail to support holding the last purchases.
    /// </summary>
    public static void IapMail()
    {
        string val = "mailto:" + DocmData.GetSupportMailAddress(UserData.GetServerId()) + "?&subject=IAP&body=";
        val += "\n\n\nUID:" + UserData.GetUserId() + ", SID:" + UserData.GetServerId() + ", DID:" + Util.GetDeviceId() + "\n";
        val += IapModel.GetIapBoughtBrief(5);
        Application.OpenURL(System.Uri.EscapeUriString(val));
    }
}
