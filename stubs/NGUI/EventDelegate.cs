// Stand-in for NGUI: EventDelegate, a callback (delegate or MonoBehaviour + method name) kept in event lists.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;

    MonoBehaviour m_target;
    string m_method_name;
    Callback m_callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    public MonoBehaviour target
    {
        get { return m_target; }
        set { m_target = value; m_callback = null; }
    }

    public string methodName
    {
        get { return m_method_name; }
        set { m_method_name = value; m_callback = null; }
    }

    public bool isValid
    {
        get { return m_callback != null || (m_target != null && !string.IsNullOrEmpty(m_method_name)); }
    }

    public void Set(Callback call)
    {
        m_callback = call;
        m_target = call != null ? call.Target as MonoBehaviour : null;
        m_method_name = call != null ? call.Method.Name : null;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        m_callback = null;
        m_target = target;
        m_method_name = methodName;
    }

    public bool Execute()
    {
        if (m_callback != null)
        {
            // a delegate whose MonoBehaviour was destroyed is not called (Unity null)
            object t = m_callback.Target;
            if (t is Object && (Object)t == null)
            {
                return false;
            }
            m_callback();
            return true;
        }
        if (m_target == null || string.IsNullOrEmpty(m_method_name))
        {
            return false;
        }
        // Only a parameterless instance method is looked up, so a method that takes arguments is
        // logged as missing and never called; NGUI's EventDelegate can also call methods with
        // parameters, filling them from its own parameter list.
        MethodInfo mi = m_target.GetType().GetMethod(m_method_name,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (mi == null)
        {
            Debug.LogError("EventDelegate: " + m_target.GetType() + " has no method " + m_method_name + "()");
            return false;
        }
        mi.Invoke(m_target, null);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return !isValid;
        }
        Callback cb = obj as Callback;
        if (cb != null)
        {
            return cb.Equals(m_callback) || (m_callback == null && cb.Target == (object)m_target && cb.Method.Name == m_method_name);
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            if (m_callback != null || del.m_callback != null)
            {
                return Equals(m_callback, del.m_callback);
            }
            return (object)m_target == del.m_target && m_method_name == del.m_method_name;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return m_method_name != null ? m_method_name.GetHashCode() : 0;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                // the callback may have changed the list
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null)
        {
            foreach (EventDelegate del in list)
            {
                if (del != null && del.isValid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list != null)
        {
            list.Clear();
            list.Add(del);
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate d in list)
        {
            if (d != null && d.Equals(callback))
            {
                return d;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        Add(list, ev, ev.oneShot);
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null)
        {
            return;
        }
        foreach (EventDelegate d in list)
        {
            if (d != null && d.Equals(ev))
            {
                return;
            }
        }
        EventDelegate copy = ev.m_callback != null ? new EventDelegate(ev.m_callback) : new EventDelegate(ev.m_target, ev.m_method_name);
        copy.oneShot = oneShot;
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] != null && list[i].Equals(callback))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] != null && list[i].Equals(ev))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
        }
        return false;
    }
}
