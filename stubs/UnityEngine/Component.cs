// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, forwarding to their GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_pending_owner;
        internal GameObject m_game_object;
        internal bool m_laid_out;      // placed by the layout of placeholder art (Resources)

        public Component()
        {
            // A component built with new, rather than through AddComponent, takes whatever owner
            // is pending on this thread, or null when none is, whereas Unity does not let
            // components be constructed with new.
            m_game_object = s_pending_owner;
        }

        public GameObject gameObject { get { return m_game_object; } }
        public Transform transform { get { return m_game_object?.m_transform; } }
        public string tag { get { return m_game_object.tag; } set { m_game_object.tag = value; } }

        internal virtual void ResetForClone() { }

        public bool CompareTag(string tag_name) { return m_game_object.CompareTag(tag_name); }

        public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
        public Component GetComponent(string type) { return m_game_object.GetComponent(type); }
        public T[] GetComponents<T>() { return m_game_object.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_game_object.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_game_object.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_game_object.GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return m_game_object.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_game_object.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return m_game_object.GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_game_object.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_game_object.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return m_game_object.GetComponentInParent(type); }

        public void SendMessage(string methodName) { m_game_object.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_game_object.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_game_object.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_game_object.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { m_game_object.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { m_game_object.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_game_object.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_game_object.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_game_object.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_game_object.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) mb.RefreshState();
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_game_object != null && m_game_object.activeInHierarchy; } }
    }
}
