/*
 * Builds the game's runtime: ManagerInit creates a shared helper GameObject and a fresh
 * LuaScriptMgr, initializes the subsystem managers in a fixed order, hands the plugin names
 * gathered by RegistPlugin to PluginManager, then broadcasts "system:game_load". ManagerUnInit
 * shuts the subsystems down, destroys the helper and the Lua manager, empties the plugin table,
 * unloads unused assets and forces a garbage collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Manager : MonoBehaviour
{
    private static GameObject managerHelper;
    private static Dictionary<string, int> m_plugin_hash = new Dictionary<string, int>();

    protected static LuaScriptMgr m_game_lua;

    public static LuaScriptMgr GameLua
    {
        get
        {
            return m_game_lua;
        }
    }

    public static GameObject GetManagerObj()
    {
        return managerHelper;
    }

    public static void ManagerInit()
    {
        // The helper object survives repeated calls, but the Lua manager is replaced on every
        // call.
        if (null == managerHelper)
        {
            managerHelper = new GameObject("ManagerHelper");
        }

        m_game_lua = new LuaScriptMgr();
        m_game_lua.Start();

        DataManager.LoginOver = false;

        PluginManager.Init();
        MsgManager.Init();
        NetProtoBase.Init();
        TimerManager.Init();
        ResourceManager.Init();
        WindowManager.Init();
        SceneManager.Init();
        MusicManager.Init();
        DataManager.Init();
        AssetUpdateManager.Init();
        IapPurchase.AsyncInitIapUtil();
        MainLua.LoadBasePkg();


        // Runs after PluginManager.Init, so each collected name and type reaches an initialized
        // PluginManager.
        PluginRegister();

        DebugJson.Init();

        // Broadcast last, once every subsystem above has been initialized.
        MsgManager.Broadcast("system:game_load", new Hashtable());
    }

    public static void ManagerUnInit()
    {
        MsgManager.UnInit();
        NetProtoBase.UnInit();
        TimerManager.UnInit();

        WindowManager.UnInit();
        SceneManager.UnInit();
        ResourceManager.UnInit();
        DataManager.UnInit();
        AssetUpdateManager.UnInit();
        PluginManager.UnInit();

        GameObject.DestroyImmediate(managerHelper);
        managerHelper = null;

        // After this, plugins must be registered again before the next ManagerInit can forward
        // any.
        m_plugin_hash.Clear();

        m_game_lua.Destroy();
        m_game_lua = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // register plugin
    public static void RegistPlugin(string plugin, int type)
    {
        // A duplicate name logs an error, and the later type replaces the earlier one.
        if (m_plugin_hash.ContainsKey(plugin))
        {
            m_plugin_hash.Remove(plugin);
            Debug.LogError("[plugin: " + plugin + " is exist!!");
        }

        m_plugin_hash.Add(plugin, type);
    }

    // register collected plugins
    public static void PluginRegister()
    {
        foreach (KeyValuePair<string, int> kvp in m_plugin_hash)
        {
            PluginManager.RegistPlugin(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Needs m_game_lua as set by ManagerInit; after ManagerUnInit it is null.
    /// </summary>
    public static void ResetLua()
    {
        m_game_lua.Destroy();
        m_game_lua = new LuaScriptMgr();
        m_game_lua.Start();
    }

}

public struct LuaReturn
{
    public LuaReturn(bool handle, bool cut)
    {
        m_is_handled = handle;
        m_is_cut = cut;
        m_ret = null;
    }
    public bool m_is_handled;
    public bool m_is_cut;
    public object m_ret;
}
