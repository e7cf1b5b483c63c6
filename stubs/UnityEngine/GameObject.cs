// Stand-in for the Unity engine (UnityEngine): GameObject with components, activation, messages and placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active_self = true;
        internal bool m_is_asset;      // a prefab/template (Resources.Load): never active in the scene
        internal bool m_loading;       // being built by Instantiate: no life cycle yet
        internal bool m_placeholder;

        /// <summary>
        /// Any value is stored here. Unity reports an error for a layer outside 0 to 31 and does
        /// not take it.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here. Unity throws a UnityException when a tag is set that is not
        /// defined in the project's tag settings.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        // Stand-in only: true for the blank placeholder art objects (Resources.Load with no file) and all under them.
        internal bool IsPlaceholder { get { return m_placeholder; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_name = name;
            m_transform = new Transform();
            m_transform.m_game_object = this;
            m_components.Add(m_transform);
            EngineLoop.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, GameObject clone_of) : this(name)
        {
            m_loading = true;
            m_active_self = clone_of.m_active_self;
            m_placeholder = clone_of.m_placeholder;
            layer = clone_of.layer;
            tag = clone_of.tag;
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                for (GameObject g = this; ; g = g.m_transform.m_parent.m_game_object)
                {
                    if (!g.m_active_self || g.m_loading) return false;
                    if (g.m_transform.m_parent == null) return !g.m_is_asset;
                }
            }
        }

        // activeSelf of this object and its parents, whether or not in the scene (for GetComponentsInChildren).
        internal bool ActiveInOwnHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_game_object.m_active_self) return false;
                }
                return true;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_active_self == value) return;
            m_active_self = value;
            EngineLoop.RefreshActive(this);
        }

        /// <summary>
        /// This stub only compares the strings, so a tag name that is not defined just gives false.
        /// Unity also reports an error saying that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag_name) { return tag == tag_name; }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // A destroyed object quietly gives null here. In Unity, calling a member of a
            // destroyed GameObject throws a MissingReferenceException.
            if (m_destroyed) return null;
            if (type == typeof(Transform)) return null;
            Component.s_pending_owner = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            finally
            {
                Component.s_pending_owner = null;
            }
            c.m_game_object = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb) mb.RefreshState();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.OnRemoved();
            c.m_destroyed = true;
            m_components.Remove(c);
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        // Placeholder art: a component asked of a placeholder object is added on demand, as the missing
        // prefab would have carried it (engine, NGUI and game components alike; never a bare base class).
        internal Component FindOrAddPlaceholder(Type type)
        {
            Component c = FindComponent(type);
            if (c != null || !m_placeholder) return c;
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)
                || type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component)) return null;
            // One the layout put on a node below (an input's label) belongs to that node, not to this one.
            foreach (Component below in GetComponentsInChildren(type, true))
            {
                if (below.m_laid_out) return null;
            }
            return AddComponent(type);
        }

        public T GetComponent<T>() { return (T)(object)FindOrAddPlaceholder(typeof(T)); }
        public Component GetComponent(Type type) { return FindOrAddPlaceholder(type); }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component[] GetComponents(Type type)
        {
            return m_components.FindAll(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list, true);
            // A placeholder with none anywhere below carries it on itself.
            return list.Count > 0 ? list[0] : FindOrAddPlaceholder(type);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list, false);
            return list.ToArray();
        }

        private void CollectInChildren(Type type, bool include_inactive, List<Component> list, bool first_only)
        {
            if (!include_inactive && !ActiveInOwnHierarchy) return;
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                    if (first_only) return;
                }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.m_game_object.CollectInChildren(type, include_inactive, list, first_only);
                if (first_only && list.Count > 0) return;
            }
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            // This stub searches objects whether or not they are active, including each of their
            // parents. Unity's GetComponentInParent without includeInactive skips components on
            // inactive objects.
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_game_object.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                received |= t.m_game_object.Deliver(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        private bool Broadcast(string method, object value)
        {
            if (!activeInHierarchy) return false;
            bool received = Deliver(method, value);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                received |= child.m_game_object.Broadcast(method, value);
            }
            return received;
        }

        // As Unity: messages are not sent to inactive objects.
        private bool Deliver(string method, object value)
        {
            bool received = false;
            if (!activeInHierarchy) return false;
            foreach (Component c in m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_destroyed) continue;
                MethodInfo m = EngineLoop.FindMethod(c.GetType(), method, value);
                if (m == null) continue;
                received = true;
                EngineLoop.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return received;
        }

        // ---- lookup ----
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            bool root_only = name.StartsWith("/");
            foreach (GameObject root in EngineLoop.Roots)
            {
                GameObject found = FindIn(root, parts, root_only);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string[] parts, bool root_only)
        {
            if (!go.activeInHierarchy) return null;
            if (go.m_name == parts[0])
            {
                Transform t = go.m_transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    t = t.FindChild(parts[i], false);
                }
                if (t != null && t.m_game_object.activeInHierarchy) return t.m_game_object;
            }
            if (root_only) return null;
            foreach (Transform child in go.m_transform.m_children)
            {
                GameObject found = FindIn(child.m_game_object, parts, false);
                if (found != null) return found;
            }
            return null;
        }

        // Destroys this object, its children and its components now (OnDisable, OnDestroy).
        internal void DestroyNow()
        {
            if (m_destroyed) return;
            bool was_active = activeInHierarchy;
            m_active_self = false;
            if (was_active) EngineLoop.RefreshActive(this);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.m_game_object.DestroyNow();
            }
            for (int i = m_components.Count - 1; i >= 0; i--)
            {
                if (m_components[i] is MonoBehaviour mb) mb.OnRemoved();
            }
            foreach (Component c in m_components) c.m_destroyed = true;
            m_transform.SetParentRaw(null);
            m_destroyed = true;
            EngineLoop.Unregister(this);
        }
    }
}
