using UnityEngine;

/// <summary>
/// Runs the game's Lua packages: the base one at start, the rest after login. A package is the
/// script "lua/&lt;name&gt;" among the resources; this build ships none.
/// </summary>
public class MainLua
{
    public static string s_lua_path = "lua/";

    public static void LoadBasePkg()
    {
        LoadPkg("base");
    }

    public static void LoadAllPkg()
    {
        LoadPkg("all");
    }

    private static void LoadPkg(string name)
    {
        TextAsset script = Resources.Load(s_lua_path + name) as TextAsset;
        if (script != null)
        {
            Manager.GameLua.DoString(script.text, name);
        }
    }
}
