using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start scene's component: registers every plugin and brings the managers up. On
/// "system:reload" it tears them down and brings them up again on the next frame.
/// </summary>
public class GameMain : MonoBehaviour
{
    private bool m_reload = false;

    void Start()
    {
        // The on-screen test buttons, where the test tools are enabled (as TestUtil in LoginCtl).
        if (!Const.IS_RELEASE && Const.ENABLE_CMD)
        {
            gameObject.AddComponent<TestMethod>();
        }
        Init();
    }

    void Update()
    {
        if (m_reload)
        {
            m_reload = false;
            Manager.ManagerUnInit();
            Init();
        }
    }

    private void Init()
    {
        RegistPlugins();
        Manager.ManagerInit();
        MsgManager.AddListener("system:reload", OnReload);
    }

    private void OnReload()
    {
        m_reload = true;
    }

    /// <summary>
    /// A plugin is a XCtl/XView pair; a XCtl that is no window but has a static Init is a logic plugin.
    /// </summary>
    private static void RegistPlugins()
    {
        List<string> scenes = new List<string> { Const.MAIN_SCENE_PLUGIN_NAME, Const.WORLD_MAP_PLUGIN_NAME, "ServerMap" };
        Dictionary<string, int> plugin_hash = new Dictionary<string, int>();
        foreach (Type type in typeof(GameMain).Assembly.GetTypes())
        {
            string name = type.Name;
            string plugin = null;
            int plugin_type = (int)PLUGIN_TYPE.WINDOW;
            if (typeof(WindowBaseCtl).IsAssignableFrom(type) && name.EndsWith("Ctl"))
            {
                plugin = name.Substring(0, name.Length - 3);
            }
            else if (typeof(WindowBaseView).IsAssignableFrom(type) && name.EndsWith("View"))
            {
                plugin = name.Substring(0, name.Length - 4);
            }
            else if (name.EndsWith("Ctl") && type.GetMethod("Init", BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                plugin = name.Substring(0, name.Length - 3);
                plugin_type = (int)PLUGIN_TYPE.LOGIC;
            }

            if (plugin == null || plugin == "WindowBase" || plugin == "BuildingBase")
            {
                continue;
            }
            if (scenes.Contains(plugin))
            {
                plugin_type = (int)PLUGIN_TYPE.SCENE;
            }
            plugin_hash[plugin] = plugin_type;
        }
        foreach (KeyValuePair<string, int> pair in plugin_hash)
        {
            Manager.RegistPlugin(pair.Key, pair.Value);
        }
    }
}
