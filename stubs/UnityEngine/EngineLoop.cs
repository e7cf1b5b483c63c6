// Stand-in for the Unity engine (UnityEngine): the player loop (frames, life cycle calls, coroutines, invokes,
// deferred destroys) and the registry of live GameObjects. Stand-in only: the host calls Frame in place of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private const int WAIT_FRAME = 1, WAIT_SECONDS = 2, WAIT_END_OF_FRAME = 3, WAIT_COROUTINE = 4, WAIT_UNTIL = 5;

        private class InvokeEntry
        {
            public MonoBehaviour m_owner;
            public string m_name;
            public float m_time;
            public float m_rate;
            public int m_frame;
            public bool m_cancelled;
        }

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static int s_dead_objects;
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_start_queue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool s_in_end_of_frame;

        // ---- frame ----
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunStarts();
            // FixedUpdate runs exactly once per frame here, with the frame's own delta, where
            // Unity runs it on a fixed timestep that can be zero or several times in one frame.
            CallAll("FixedUpdate");
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(false);
            CallAll("LateUpdate");
            // OnGUI is called once per frame here, where Unity may call it several times in a
            // frame, once per GUI event.
            CallAll("OnGUI");
            s_in_end_of_frame = true;
            ResumeCoroutines(true);
            s_in_end_of_frame = false;
            RunDestroys();
        }

        // True while a coroutine waits, a Start is due or a Destroy is pending (InvokeRepeating timers do not count).
        public static bool Busy
        {
            get
            {
                if (s_coroutines.Count > 0 || s_start_queue.Count > 0) return true;
                foreach (var d in s_destroys)
                {
                    if (d.Value <= Time.time) return true;
                }
                return false;
            }
        }

        // Game time at which the earliest waiting coroutine can go on (Time.time if one waits for a frame),
        // PositiveInfinity if none waits.
        public static float NextWakeTime
        {
            get
            {
                float t = float.PositiveInfinity;
                foreach (Coroutine c in s_coroutines)
                {
                    if (c.m_wait == WAIT_SECONDS) t = Math.Min(t, c.m_wake);
                    else if (c.m_wait != WAIT_COROUTINE) t = Math.Min(t, Time.time);
                }
                return t;
            }
        }

        public static int CoroutineCount { get { return s_coroutines.Count; } }

        // The scene's root objects (no parent, not a Resources template), in creation order.
        public static List<GameObject> Roots
        {
            get
            {
                var list = new List<GameObject>();
                foreach (GameObject go in AllObjects())
                {
                    if (go.m_transform.m_parent == null && !go.m_is_asset && !go.m_loading) list.Add(go);
                }
                return list;
            }
        }

        // Destroys every object and starts time again (tests that start the game twice in one process).
        public static void Reset()
        {
            foreach (GameObject go in AllObjects())
            {
                if (go.m_transform.m_parent == null) go.DestroyNow();
            }
            s_objects.Clear();
            s_dead_objects = 0;
            s_behaviours.Clear();
            s_start_queue.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            Resources.ClearCache();
            Time.Reset();
        }

        // ---- registry ----
        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static void Unregister(GameObject go)
        {
            if (++s_dead_objects > 64 && s_dead_objects > s_objects.Count / 2)
            {
                s_objects.RemoveAll(o => o.m_destroyed);
                s_dead_objects = 0;
            }
        }

        internal static List<GameObject> AllObjects()
        {
            return s_objects.FindAll(o => !o.m_destroyed);
        }

        internal static void AddBehaviour(MonoBehaviour mb) { s_behaviours.Add(mb); }
        internal static void RemoveBehaviour(MonoBehaviour mb) { s_behaviours.Remove(mb); s_start_queue.Remove(mb); }
        internal static void QueueStart(MonoBehaviour mb) { s_start_queue.Add(mb); }

        // Calls Awake/OnEnable/OnDisable on the behaviours of go and its children after an activity change.
        internal static void RefreshActive(GameObject go)
        {
            if (go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.RefreshState();
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                RefreshActive(child.m_game_object);
            }
        }

        // ---- reflection ----
        // Method by name on t or a base type, any visibility; arity 0 or 1 (1 preferred when value is given).
        internal static MethodInfo FindMethod(Type t, string name, object value)
        {
            int want = value != null ? 1 : 0;
            var key = (t, name, want);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo other = null;
            for (Type k = t; k != null && found == null; k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == want) { found = m; break; }
                    if (n <= 1 && other == null) other = m;
                }
            }
            return s_methods[key] = found ?? other;
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }

        internal static void CallLife(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindLife(mb.GetType(), name);
            if (m != null) Call(mb, m, null);
        }

        private static MethodInfo FindLife(Type t, string name)
        {
            var key = (t, name, -1);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && found == null; k = k.BaseType)
            {
                MethodInfo m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) found = m;
            }
            return s_methods[key] = found;
        }

        private static void RunStarts()
        {
            for (int round = 0; round < 100 && s_start_queue.Count > 0; round++)
            {
                MonoBehaviour[] list = s_start_queue.ToArray();
                s_start_queue.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    mb.m_start_queued = false;
                    if (mb.m_destroyed || !mb.m_live || mb.m_started) continue;
                    mb.m_started = true;
                    // Start is invoked as a plain method: if it returns an IEnumerator the result
                    // is discarded and its body after the first line never runs, where Unity runs
                    // such a Start as a coroutine.
                    CallLife(mb, "Start");
                }
            }
        }

        private static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_live || !mb.m_started || mb.m_destroyed) continue;
                MethodInfo m = FindLife(mb.GetType(), name);
                if (m != null) Call(mb, m, null);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var co = new Coroutine { m_owner = owner, m_routine = routine, m_method = method };
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until it waits or ends.
        private static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                object current;
                try
                {
                    if (!co.m_routine.MoveNext())
                    {
                        Finish(new List<Coroutine> { co });
                        return;
                    }
                    current = co.m_routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(new List<Coroutine> { co });
                    return;
                }
                if (co.m_done || Wait(co, current)) return;
            }
        }

        // Sets what co waits for; false if it can go on at once.
        private static bool Wait(Coroutine co, object y)
        {
            co.m_frame = Time.frameCount + 1;
            switch (y)
            {
                case WaitForSeconds w:
                    co.m_wait = WAIT_SECONDS;
                    co.m_wake = Time.time + w.m_seconds;
                    return true;
                case WaitForSecondsRealtime r:
                    float wake = Time.realtimeSinceStartup + r.m_seconds;
                    co.m_wait = WAIT_UNTIL;
                    co.m_until = () => Time.realtimeSinceStartup >= wake;
                    return true;
                case WaitForEndOfFrame _:
                    co.m_wait = WAIT_END_OF_FRAME;
                    co.m_frame = s_in_end_of_frame ? Time.frameCount + 1 : Time.frameCount;
                    return true;
                case Coroutine c:
                    return WaitFor(co, c);
                case WWW www:
                    co.m_wait = WAIT_UNTIL;
                    co.m_until = () => www.isDone;
                    return true;
                case IEnumerator e:
                    return WaitFor(co, StartRoutine(co.m_owner, e, null));
                default:
                    co.m_wait = WAIT_FRAME;
                    return true;
            }
        }

        private static bool WaitFor(Coroutine co, Coroutine other)
        {
            if (other.m_done) return false;
            co.m_wait = WAIT_COROUTINE;
            co.m_wait_for = other;
            (other.m_waiters ?? (other.m_waiters = new List<Coroutine>())).Add(co);
            return true;
        }

        // Ends the coroutines, then lets those that waited for them go on.
        private static void Finish(List<Coroutine> ended)
        {
            foreach (Coroutine c in ended)
            {
                c.m_done = true;
                s_coroutines.Remove(c);
            }
            foreach (Coroutine c in ended)
            {
                if (c.m_waiters == null) continue;
                foreach (Coroutine w in c.m_waiters.ToArray())
                {
                    if (w.m_done || w.m_wait_for != c) continue;
                    w.m_wait = 0;
                    w.m_wait_for = null;
                    Step(w);
                }
            }
        }

        private static void ResumeCoroutines(bool end_of_frame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                bool due;
                switch (co.m_wait)
                {
                    case WAIT_FRAME: due = !end_of_frame && Time.frameCount >= co.m_frame; break;
                    case WAIT_SECONDS: due = !end_of_frame && Time.frameCount >= co.m_frame && Time.time >= co.m_wake; break;
                    case WAIT_END_OF_FRAME: due = end_of_frame && Time.frameCount >= co.m_frame; break;
                    case WAIT_UNTIL: due = !end_of_frame && Time.frameCount >= co.m_frame && co.m_until(); break;
                    default: due = false; break;
                }
                if (!due) continue;
                co.m_wait = 0;
                co.m_until = null;
                Step(co);
            }
        }

        // Stops owner's coroutines that match (all if match is null).
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            List<Coroutine> list = s_coroutines.FindAll(c => c.m_owner == (object)owner && (match == null || match(c)));
            if (list.Count > 0) Finish(list);
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            if (owner.m_destroyed) return;
            s_invokes.Add(new InvokeEntry { m_owner = owner, m_name = name, m_time = Time.time + delay, m_rate = rate, m_frame = Time.frameCount + 1 });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_invokes)
            {
                if (e.m_owner == (object)owner && (name == null || e.m_name == name)) e.m_cancelled = true;
            }
            s_invokes.RemoveAll(e => e.m_cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_invokes.Exists(e => !e.m_cancelled && e.m_owner == (object)owner && (name == null || e.m_name == name));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                for (int n = 0; n < 1000 && !e.m_cancelled && Time.frameCount >= e.m_frame && e.m_time <= Time.time; n++)
                {
                    if (e.m_owner.m_destroyed)
                    {
                        e.m_cancelled = true;
                        break;
                    }
                    if (e.m_rate > 0f) e.m_time += e.m_rate;
                    else e.m_cancelled = true;
                    MethodInfo m = FindLife(e.m_owner.GetType(), e.m_name);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.m_owner.GetType().Name + "." + e.m_name + " couldn't be called.");
                        e.m_cancelled = true;
                        break;
                    }
                    Call(e.m_owner, m, null);
                }
            }
            s_invokes.RemoveAll(e => e.m_cancelled);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        private static void RunDestroys()
        {
            var due = s_destroys.FindAll(d => d.Value <= Time.time);
            s_destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) Object.DestroyImmediate(d.Key);
        }
    }

    public static class Time
    {
        private static float s_time_scale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_time_scale; } set { s_time_scale = Math.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * s_time_scale;
            time += deltaTime;
            unscaledTime += dt;
            // Real time here is only the sum of the deltas passed to Frame, so
            // WaitForSecondsRealtime follows the host's steps and not the clock, where Unity reads
            // the system clock.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            s_time_scale = 1f;
        }
    }
}
