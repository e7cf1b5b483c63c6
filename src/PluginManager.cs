/*
 * Keeps a static map from plugin name to its PLUGIN_TYPE code and routes action messages to the
 * plugin's Ctl component by reflection. Init clears the map and adds the PluginManager component
 * that runs every coroutine Dispatch starts. RegistPlugin must run before Dispatch or IsOpen will
 * see a plugin. Dispatch gets the plugin's root transform: on action_init it comes in the param,
 * otherwise SceneManager or WindowManager supplies it. It then finds the named method up the Ctl's
 * class chain, pushes a context and invokes it. When the call or its coroutine ends, it pops the
 * context and broadcasts "plugin:method:end".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Stored as an int in s_plugin_hash; LOGIC plugins are registered, but Dispatch refuses them.
/// </summary>
public enum PLUGIN_TYPE
{
    WINDOW = 0,
    SCENE = 1,
    LOGIC = 2,
}

/// <summary>
/// Knows the registered plugins, creates their Ctl and View on the plugin root, and calls the Ctl
/// method a message names. Also the persistent runner of plugin and network coroutines.
/// </summary>
public class PluginManager : MonoBehaviour
{
    /// <summary>
    /// Plugin name to PLUGIN_TYPE as an int; registering the same name again overwrites its type.
    /// </summary>
    private static Dictionary<string, int> s_plugin_hash = new Dictionary<string, int>();
    /// <summary>
    /// Set by Init and cleared by UnInit; the action coroutines Dispatch starts run on this
    /// component.
    /// </summary>
    private static PluginManager s_runner;

    /// <summary>
    /// DeclaredOnly makes each GetMethods call return only the members of that one class, so
    /// FindMethod walks the base classes itself.
    /// </summary>
    private const BindingFlags FIND_FLAGS = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Init()
    {
        s_plugin_hash.Clear();
        // AddComponent adds a new component on each Init call; s_runner keeps the newest.
        s_runner = Manager.GetManagerObj().AddComponent<PluginManager>();
        ClickRouter.Init(Manager.GetManagerObj());
    }

    public static void UnInit()
    {
        s_plugin_hash.Clear();
        s_runner = null;
    }

    public static MonoBehaviour GetRunner()
    {
        return s_runner;
    }

    /// <summary>
    /// Registers the plugin and runs its Ctl's own static Init, which adds its listeners.
    /// </summary>
    public static void RegistPlugin(string plugin, int type)
    {
        // Indexer assignment, so a second registration replaces the type instead of throwing.
        s_plugin_hash[plugin] = type;

        Type ctl_type = GetPluginType(plugin, "Ctl");
        if (ctl_type != null)
        {
            // Only a parameterless static Init declared on the Ctl class itself is found; an
            // inherited Init is not run.
            MethodInfo init = ctl_type.GetMethod("Init", BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (init != null)
            {
                init.Invoke(null, null);
            }
        }
    }

    public static bool IsRegistered(string plugin)
    {
        return s_plugin_hash.ContainsKey(plugin);
    }

    public static bool IsOpen(string plugin)
    {
        int type;
        if (!s_plugin_hash.TryGetValue(plugin, out type))
        {
            return false;
        }
        // A scene plugin counts as open when its root exists and is active; the false flag is the
        // one Dispatch clears for close calls, so this check does not load the root.
        if (type == (int)PLUGIN_TYPE.SCENE)
        {
            Transform trans = SceneManager.GetPluginTrans(plugin, false);
            return trans != null && trans.gameObject.activeSelf;
        }
        // Window and logic plugins both ask WindowManager.
        return WindowManager.GetAtive(plugin);
    }

    public static Type GetPluginType(string plugin, string suffix)
    {
        // The type is looked up by name in this class's assembly only, so plugin "RallyWar" with
        // suffix "Ctl" gives RallyWarCtl; an unknown name gives null.
        return typeof(PluginManager).Assembly.GetType(plugin + suffix);
    }

    /// <summary>
    /// Calls Ctl.method(param) of the plugin, loading its root first unless the call only closes it.
    /// </summary>
    public static bool Dispatch(string plugin, string method, Hashtable param)
    {
        int type;
        // Unregistered and LOGIC plugins return false before any reflection is done.
        if (!s_plugin_hash.TryGetValue(plugin, out type) || type == (int)PLUGIN_TYPE.LOGIC)
        {
            return false;
        }

        Type ctl_type = GetPluginType(plugin, "Ctl");
        if (ctl_type == null)
        {
            return false;
        }

        Transform root;
        // action_init carries the root itself in param["trans"], and SetupPlugin attaches the Ctl
        // and View to it before the call.
        if (method == "action_init")
        {
            root = param["trans"] as Transform;
            SetupPlugin(plugin, root, ctl_type);
        }
        else
        {
            // Close and uninit do not force the root into existence, so closing a plugin that was
            // never loaded finds no Ctl and returns false.
            bool force = method != "action_close" && method != "action_uninit";
            root = type == (int)PLUGIN_TYPE.SCENE ? SceneManager.GetPluginTrans(plugin, force) : WindowManager.GetPluginTrans(plugin, force);
        }

        // The Ctl must derive from WindowBaseCtl; otherwise the as-cast yields null and Dispatch
        // returns false.
        WindowBaseCtl ctl = root == null ? null : root.GetComponent(ctl_type) as WindowBaseCtl;
        if (ctl == null)
        {
            return false;
        }

        MethodInfo info = FindMethod(ctl_type, method);
        if (info == null)
        {
            Debug.LogWarning("[Dispatch]: " + plugin + " has no " + method);
            return false;
        }

        // The context pushed here is popped on every exit after it: on an exception, after a plain
        // return, or in RunAction when a coroutine ends.
        ctl.PushContext(method, param);
        object ret;
        try
        {
            // A static method is called without a target; a method with no parameter gets no
            // arguments, otherwise it gets the Hashtable.
            ret = info.Invoke(info.IsStatic ? null : ctl, info.GetParameters().Length == 0 ? null : new object[] { param });
        }
        catch (TargetInvocationException e)
        {
            // The exception thrown inside the action is logged unwrapped. True is still returned
            // because the method was found and called, and no end broadcast goes out.
            ctl.PopContext(param);
            Debug.LogException(e.InnerException);
            return true;
        }

        // An action that returns an IEnumerator, such as action_open, runs as a coroutine on
        // s_runner, and Dispatch returns before it ends.
        IEnumerator routine = ret as IEnumerator;
        if (routine != null)
        {
            s_runner.StartCoroutine(RunAction(ctl, plugin, method, param, routine));
        }
        else
        {
            ctl.PopContext(param);
            BroadcastEnd(plugin, method, param);
        }
        return true;
    }

    /// <summary>
    /// Walks from the given class up to, but not including, MonoBehaviour and returns the first
    /// method with that name and at most one parameter. A subclass's method therefore hides a base
    /// one, and the parameter's type is not checked.
    /// </summary>
    public static MethodInfo FindMethod(Type type, string name)
    {
        for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (MethodInfo info in type.GetMethods(FIND_FLAGS))
            {
                if (info.Name == name && info.GetParameters().Length <= 1)
                {
                    return info;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Steps a coroutine by hand so an exception ends it like Unity does and the end still goes out.
    /// </summary>
    public static IEnumerator Guard(IEnumerator routine)
    {
        // MoveNext and Current run inside the try, while the yield sits outside because C# forbids
        // yield return in a try block that has a catch clause. An exception is logged and ends the
        // loop like a normal finish.
        while (true)
        {
            object current;
            try
            {
                if (!routine.MoveNext())
                {
                    break;
                }
                current = routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                break;
            }
            yield return current;
        }
    }

    /// <summary>
    /// Passes on each value the guarded routine yields so Unity waits on it, then pops the context
    /// and broadcasts the end once the routine finishes or throws.
    /// </summary>
    private static IEnumerator RunAction(WindowBaseCtl ctl, string plugin, string method, Hashtable param, IEnumerator routine)
    {
        IEnumerator guarded = Guard(routine);
        while (guarded.MoveNext())
        {
            yield return guarded.Current;
        }
        // ctl is a Unity object, so this test is also false once its component has been destroyed
        // while the coroutine ran.
        if (ctl != null)
        {
            ctl.PopContext(param);
        }
        BroadcastEnd(plugin, method, param);
    }

    private static void BroadcastEnd(string plugin, string method, Hashtable param)
    {
        Hashtable end_param = new Hashtable();
        end_param.Add("plugin", plugin);
        end_param.Add("action", method);
        end_param.Add("param", param);
        // Example: plugin RallyWar and method action_open broadcast "RallyWar:action_open:end"
        // carrying the plugin, the action and the original param.
        MsgManager.Broadcast(plugin + ":" + method + ":end", end_param);
    }

    /// <summary>
    /// Reuses components already on the root or adds them, so a repeated action_init does not
    /// duplicate them. The View is optional, and each call gives it a new TransContainer over the
    /// root.
    /// </summary>
    private static void SetupPlugin(string plugin, Transform root, Type ctl_type)
    {
        WindowBaseCtl ctl = root.GetComponent(ctl_type) as WindowBaseCtl;
        if (ctl == null)
        {
            ctl = root.gameObject.AddComponent(ctl_type) as WindowBaseCtl;
        }
        ctl.m_cur_plugin = plugin;
        ctl.m_trans = root;

        Type view_type = GetPluginType(plugin, "View");
        if (view_type != null)
        {
            WindowBaseView view = root.GetComponent(view_type) as WindowBaseView;
            if (view == null)
            {
                view = root.gameObject.AddComponent(view_type) as WindowBaseView;
            }
            view.m_cur_plugin = plugin;
            view.m_trans = root;
            view.m_ui_container = new TransContainer(root);
            ctl.m_view = view;
        }
    }
}
