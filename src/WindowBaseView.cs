using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// View half of a plugin, on the plugin root. Its view_x methods draw what the Ctl passed.
/// </summary>
public class WindowBaseView : MonoBehaviour
{
    public static string ITEM_PATH = "prefab/ui/ui_item/";

    public string m_cur_plugin;
    public Transform m_trans;
    public TransContainer m_ui_container;
    public int window_depth = 0;
    public CameraQueueObj m_camera_obj;
    public string m_item_path = ITEM_PATH;

    private class Running
    {
        public Coroutine m_routine;
        public bool m_done;
    }

    private Dictionary<string, List<Running>> m_running_hash = new Dictionary<string, List<Running>>();

    public virtual void view_init(Hashtable map)
    {
    }

    public virtual void view_uninit(Hashtable map)
    {
    }

    public virtual IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        yield break;
    }

    public virtual IEnumerator view_close(Hashtable map)
    {
        Util.SetActive(m_trans, false);
        yield break;
    }

    /// <summary>
    /// Views keep no parameters of their own between calls.
    /// </summary>
    public void ClearParam()
    {
    }

    public new Coroutine StartCoroutine(IEnumerator routine)
    {
        return PluginManager.GetRunner().StartCoroutine(PluginManager.Guard(routine));
    }

    /// <summary>
    /// Runs the view's coroutine method of that name on the runner too, so a window still hidden can
    /// start it; StopCoroutine(name) stops it.
    /// </summary>
    public new void StartCoroutine(string name)
    {
        CallView(name, null);
    }

    /// <summary>
    /// Also stops view methods still running under that name.
    /// </summary>
    public new void StopCoroutine(string name)
    {
        List<Running> list;
        if (m_running_hash.TryGetValue(name, out list))
        {
            foreach (Running running in list)
            {
                PluginManager.GetRunner().StopCoroutine(running.m_routine);
            }
            list.Clear();
        }
        base.StopCoroutine(name);
    }

    /// <summary>
    /// Calls a view method if the view has it; when it ends, "root name:view_x:end" goes out.
    /// </summary>
    public void CallView(string name, Hashtable param)
    {
        MethodInfo info = PluginManager.FindMethod(GetType(), name);
        if (info == null)
        {
            return;
        }
        object ret;
        try
        {
            ret = info.Invoke(this, info.GetParameters().Length == 0 ? null : new object[] { param });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
            return;
        }
        IEnumerator routine = ret as IEnumerator;
        if (routine != null)
        {
            List<Running> list;
            if (!m_running_hash.TryGetValue(name, out list))
            {
                list = new List<Running>();
                m_running_hash.Add(name, list);
            }
            Running running = new Running();
            running.m_routine = PluginManager.GetRunner().StartCoroutine(RunView(name, param, routine, running));
            if (!running.m_done)
            {
                list.Add(running);
            }
        }
        else if (!name.StartsWith("preview_"))
        {
            MsgManager.Broadcast(m_trans.name + ":" + name + ":end", param);
        }
    }

    private IEnumerator RunView(string name, Hashtable param, IEnumerator routine, Running running)
    {
        IEnumerator guarded = PluginManager.Guard(routine);
        while (guarded.MoveNext())
        {
            yield return guarded.Current;
        }
        running.m_done = true;
        m_running_hash[name].Remove(running);
        if (name.StartsWith("view_") && m_trans != null)
        {
            MsgManager.Broadcast(m_trans.name + ":" + name + ":end", param);
        }
    }

    /// <summary>
    /// A window holds a UI camera exactly while it is shown.
    /// </summary>
    protected void OnEnable()
    {
        if (m_trans != null && m_trans.name.EndsWith(WindowManager.WINDOW_END) && m_camera_obj == null)
        {
            m_camera_obj = UICameraManeger.GetInstance().GetCamera(m_trans, true, window_depth);
            UICameraManeger.SetUILayerDepth(m_trans, m_camera_obj.m_camera.gameObject, m_camera_obj);
        }
    }

    /// <summary>
    /// Scroll lists set up in view_init need some window's camera; with no window shown, this
    /// window takes its own early and keeps it until it is first closed.
    /// </summary>
    public void HoldCamera()
    {
        if (UICameraManeger.GetInstance().GetUICamera() == null)
        {
            OnEnable();
        }
    }

    protected void OnDisable()
    {
        if (m_camera_obj != null)
        {
            UICameraManeger.GetInstance().ReturnWindowCamera(m_camera_obj);
            m_camera_obj = null;
        }
    }
}
