using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Delivers messages: "Plugin:action" reaches the plugin's Ctl method, and every message reaches the
/// listeners added for exactly that name, in the order they were added.
/// </summary>
public class MsgManager
{
    private class Listener
    {
        public Callback<Hashtable> m_callback;
        public Callback m_void_callback;
        public string m_msg;
        public bool m_force;
    }

    private static Dictionary<string, List<Listener>> s_listener_hash = new Dictionary<string, List<Listener>>();

    public static void Init()
    {
        s_listener_hash.Clear();
    }

    /// <summary>
    /// Clears the listeners only; plugin delivery still works for the managers torn down after it.
    /// </summary>
    public static void UnInit()
    {
        s_listener_hash.Clear();
    }

    /// <summary>
    /// Forwards msg to msg2. With force false, msg2 is sent only while its plugin is open.
    /// </summary>
    public static void AddListener(string msg, string msg2, bool force = false)
    {
        Listener listener = new Listener();
        listener.m_msg = msg2;
        listener.m_force = force;
        Add(msg, listener);
    }

    public static void AddListener(string msg, Callback<Hashtable> callback)
    {
        Listener listener = new Listener();
        listener.m_callback = callback;
        Add(msg, listener);
    }

    public static void AddListener(string msg, Callback callback)
    {
        Listener listener = new Listener();
        listener.m_void_callback = callback;
        Add(msg, listener);
    }

    /// <summary>
    /// A Lua script's listener (TestLuaUtil's sample).
    /// </summary>
    public static void AddListener(string msg, LuaFunction func)
    {
        AddListener(msg, (Hashtable map) => func.Call(map));
    }

    public static void RemoveListener(string msg, Callback<Hashtable> callback)
    {
        List<Listener> list;
        if (s_listener_hash.TryGetValue(msg, out list))
        {
            list.RemoveAll(l => l.m_callback != null && l.m_callback.Equals(callback));
        }
    }

    private static void Add(string msg, Listener listener)
    {
        List<Listener> list;
        if (!s_listener_hash.TryGetValue(msg, out list))
        {
            list = new List<Listener>();
            s_listener_hash.Add(msg, list);
        }
        list.Add(listener);
    }

    /// <summary>
    /// True when a plugin method or a listener took the message. A null map becomes an empty one.
    /// </summary>
    public static bool Broadcast(string msg, Hashtable param = null)
    {
        if (param == null)
        {
            param = new Hashtable();
        }

        bool handled = false;
        string[] parts = msg.Split(':');
        if (parts.Length == 2)
        {
            handled = PluginManager.Dispatch(parts[0], parts[1], param);
        }

        List<Listener> list;
        if (s_listener_hash.TryGetValue(msg, out list))
        {
            foreach (Listener listener in list.ToArray())
            {
                if (listener.m_callback != null)
                {
                    listener.m_callback(param);
                }
                else if (listener.m_void_callback != null)
                {
                    listener.m_void_callback();
                }
                else if (listener.m_force || PluginManager.IsOpen(listener.m_msg.Split(':')[0]))
                {
                    Broadcast(listener.m_msg, param);
                }
                handled = true;
            }
        }
        return handled;
    }

    /// <summary>
    /// The script hook channel; with no script layer nothing cuts the C# default.
    /// </summary>
    public static LuaReturn BroadcastWithReturn(string msg, Hashtable param)
    {
        Broadcast(msg, param);
        return new LuaReturn(false, false);
    }
}
