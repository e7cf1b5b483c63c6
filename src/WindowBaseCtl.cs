/*
 * Keeps one context per running action, tying the action's parameter table to its name and to the
 * view parameters gathered for it. PushContext must come before AddParam, ClearParam or RenderView
 * for the same table. Those methods find the context by reference, newest first, and without one
 * they log a warning and do nothing. Render hands the view a copy of the gathered parameters, plus
 * the table under "action_param", and calls the method named like the action with "action_"
 * swapped for the prefix. The default open and close play sounds, and they render only when no
 * subclass declares its own version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller half of a plugin, on the plugin root. Each action_x(map) collects view parameters with
/// AddParam and draws with RenderView, which calls the view's view_x with them and "action_param".
/// </summary>
public class WindowBaseCtl : MonoBehaviour
{
    private class ActionContext
    {
        public string m_method;
        public Hashtable m_map;
        public Hashtable m_view_param = new Hashtable();
    }

    public string m_cur_plugin;
    public Transform m_trans;
    public WindowBaseView m_view;

    /// <summary>
    /// Searched from the end, so if one table is pushed twice, lookups and PopContext reach the
    /// newest push first.
    /// </summary>
    private List<ActionContext> m_context_list = new List<ActionContext>();

    public void PushContext(string method, Hashtable map)
    {
        ActionContext context = new ActionContext();
        context.m_method = method;
        context.m_map = map;
        m_context_list.Add(context);
    }

    public void PopContext(Hashtable map)
    {
        int index = m_context_list.FindLastIndex(c => ReferenceEquals(c.m_map, map));
        if (index >= 0)
        {
            m_context_list.RemoveAt(index);
        }
    }

    private ActionContext GetContext(Hashtable map)
    {
        ActionContext context = m_context_list.FindLast(c => ReferenceEquals(c.m_map, map));
        if (context == null)
        {
            Debug.LogWarning("[" + m_cur_plugin + "]: no action for this param");
        }
        return context;
    }

    /// <summary>
    /// Runs on the plugin runner, so it works while the window is inactive and outlives a close.
    /// </summary>
    public new Coroutine StartCoroutine(IEnumerator routine)
    {
        return PluginManager.GetRunner().StartCoroutine(PluginManager.Guard(routine));
    }

    public void AddParam(Hashtable map, string key, object value)
    {
        ActionContext context = GetContext(map);
        if (context != null)
        {
            context.m_view_param[key] = value;
        }
    }

    public void ClearParam(Hashtable map)
    {
        ActionContext context = GetContext(map);
        if (context != null)
        {
            context.m_view_param.Clear();
        }
    }

    public void RenderView(Hashtable map)
    {
        Render(map, "view_");
    }

    public void PreRenderView(Hashtable map)
    {
        Render(map, "preview_");
    }

    private void Render(Hashtable map, string prefix)
    {
        ActionContext context = GetContext(map);
        if (context == null || m_view == null)
        {
            return;
        }
        // A copy, so the added "action_param" stays out of the context and later AddParam calls
        // leave a table the view already holds unchanged.
        Hashtable view_param = new Hashtable(context.m_view_param);
        view_param["action_param"] = map;
        // Assumes the name starts with "action_": "action_open" with "preview_" calls
        // "preview_open", and a view method that does not exist is skipped.
        m_view.CallView(prefix + context.m_method.Substring("action_".Length), view_param);
    }

    public virtual IEnumerator action_init(Hashtable map)
    {
        m_trans = (Transform)map["trans"];
        if (m_view != null)
        {
            // Comes before view_init, since lists built there need a UI camera.
            m_view.HoldCamera();
            m_view.view_init(map);
        }
        yield break;
    }

    public virtual IEnumerator action_open(Hashtable map)
    {
        if (!map.ContainsKey("close_sound"))
        {
            MusicManager.Play(Enum_Music.a_normal_click.ToString());
        }
        // An override that calls base must call RenderView itself to get view_open.
        if (!IsOverridden("action_open"))
        {
            RenderView(map);
        }
        yield break;
    }

    /// <summary>
    /// An int under "close_sound" is the sound to play on close; true means silent.
    /// </summary>
    public virtual IEnumerator action_close(Hashtable map)
    {
        // Only an int plays a sound; true fails the type test, so the close stays silent.
        if (map.ContainsKey("close_sound") && map["close_sound"] is int)
        {
            MusicManager.Play(((Enum_Music)(int)map["close_sound"]).ToString());
        }
        if (!IsOverridden("action_close"))
        {
            RenderView(map);
        }
        yield break;
    }

    public virtual IEnumerator action_uninit(Hashtable map)
    {
        if (m_view != null)
        {
            m_view.view_uninit(map);
        }
        yield break;
    }

    private bool IsOverridden(string method)
    {
        Type type = PluginManager.FindMethod(GetType(), method).DeclaringType;
        // A declaration in BuildingBaseCtl also counts as the inherited default.
        return type != typeof(WindowBaseCtl) && type != typeof(BuildingBaseCtl);
    }
}
