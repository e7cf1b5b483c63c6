// Stand-in for the Unity engine (UnityEngine): MonoBehaviour life cycle, coroutines and Invoke by method name.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_live;      // OnEnable called and no OnDisable since
        internal bool m_started;
        internal bool m_start_queued;

        internal override void ResetForClone()
        {
            m_awoken = m_live = m_started = m_start_queued = false;
        }

        // Brings the behaviour's state in line with its object's activity and its enabled flag.
        internal void RefreshState()
        {
            if (m_destroyed || m_game_object == null) return;
            bool go_active = m_game_object.activeInHierarchy;
            if (go_active && !m_awoken)
            {
                m_awoken = true;
                EngineLoop.AddBehaviour(this);
                EngineLoop.CallLife(this, "Awake");
                if (m_destroyed) return;
                go_active = m_game_object.activeInHierarchy;
            }
            bool want = go_active && m_enabled;
            if (want && !m_live)
            {
                m_live = true;
                EngineLoop.CallLife(this, "OnEnable");
                if (!m_started && !m_start_queued && !m_destroyed)
                {
                    m_start_queued = true;
                    EngineLoop.QueueStart(this);
                }
            }
            else if (!want && m_live)
            {
                m_live = false;
                EngineLoop.CallLife(this, "OnDisable");
            }
            if (!go_active) EngineLoop.StopCoroutines(this, null);
        }

        internal void OnRemoved()
        {
            if (m_destroyed) return;
            if (m_live)
            {
                m_live = false;
                EngineLoop.CallLife(this, "OnDisable");
            }
            EngineLoop.StopCoroutines(this, null);
            EngineLoop.CancelInvokes(this, null);
            if (m_awoken) EngineLoop.CallLife(this, "OnDestroy");
            m_destroyed = true;
            EngineLoop.RemoveBehaviour(this);
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!CanStart()) return null;
            return EngineLoop.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!CanStart()) return null;
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            return routine == null ? null : EngineLoop.StartRoutine(this, routine, methodName);
        }

        private bool CanStart()
        {
            if (m_destroyed) return false;
            if (m_game_object.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + m_game_object.name + "' is inactive!");
            return false;
        }

        public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c.m_routine == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_method == methodName); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName ?? ""); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName ?? ""); }

        public static void print(object message) { Debug.Log(message); }
    }
}
