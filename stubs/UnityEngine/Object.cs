// Stand-in for the Unity engine (UnityEngine): Object base class, Unity null semantics, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_next_id;
        private int m_instance_id = ++s_next_id;
        internal string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get { return this is Component c ? (c.m_game_object != null ? c.m_game_object.m_name : "") : m_name; }
            set
            {
                if (this is Component c) { if (c.m_game_object != null) c.m_game_object.m_name = value; }
                else m_name = value;
            }
        }

        public int GetInstanceID() { return m_instance_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
        public override int GetHashCode() { return m_instance_id; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return CloneObject(original, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return CloneObject(original, parent, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CloneObject(original, null, (position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneObject(original, parent, null); }

        private static Object CloneObject(Object original, Transform parent, (Vector3, Quaternion)? pose)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src_go = original as GameObject ?? (original as Component)?.m_game_object;
            if (src_go == null)
            {
                // Non-GameObject objects are copied with MemberwiseClone, so reference fields stay
                // shared with the original. Unity's Instantiate copies the serialized data
                // instead.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_instance_id = ++s_next_id;
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(src_go, map);
            RemapFields(map);
            clone.m_name = src_go.m_name + "(Clone)";
            Transform ct = clone.transform, st = src_go.transform;
            if (pose.HasValue)
            {
                ct.position = pose.Value.Item1;
                ct.rotation = pose.Value.Item2;
            }
            else if (parent != null)
            {
                ct.SetParent(parent, false);
            }
            else if (st.parent != null)
            {
                ct.localPosition = st.position;
                ct.localRotation = st.rotation;
                ct.localScale = st.lossyScale;
            }
            clone.m_is_asset = false;
            clone.m_loading = false;
            EngineLoop.RefreshActive(clone);
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_name, src);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and RemapFields later swaps in cloned references. Unity's Instantiate copies
                // only serialized fields and leaves the others at their initial values.
                Component cc = (Component)c.MemberwiseClone();
                cc.m_instance_id = ++s_next_id;
                cc.m_destroyed = false;
                cc.m_game_object = go;
                cc.ResetForClone();
                go.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.m_children)
            {
                if (child.m_destroyed) continue;
                GameObject cgo = CloneHierarchy(child.m_game_object, map);
                cgo.transform.SetParentRaw(go.transform);
                cgo.m_loading = false;
            }
            return go;
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_field_cache = new Dictionary<Type, FieldInfo[]>();

        private static FieldInfo[] CloneFields(Type t)
        {
            if (s_field_cache.TryGetValue(t, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.FieldType.IsValueType && f.FieldType != typeof(string)) list.Add(f);
                }
            }
            return s_field_cache[t] = list.ToArray();
        }

        // As Unity's Instantiate: references into the cloned hierarchy point at the clones; delegates are not copied.
        private static void RemapFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                if (!(pair.Value is Component comp) || comp is Transform) continue;
                foreach (FieldInfo f in CloneFields(comp.GetType()))
                {
                    object v = f.GetValue(comp);
                    if (v == null) continue;
                    if (v is Delegate) f.SetValue(comp, null);
                    else if (v is Object uo) { if (map.TryGetValue(uo, out var nv)) f.SetValue(comp, nv); }
                    else if (v is Array arr)
                    {
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++)
                        {
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) na.SetValue(ne, i);
                        }
                        f.SetValue(comp, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out var ne) ? ne : e);
                        f.SetValue(comp, nl);
                    }
                    else if (v is IDictionary dict && (v is Hashtable || (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))))
                    {
                        var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                        foreach (DictionaryEntry e in dict) nd[e.Key] = e.Value;
                        f.SetValue(comp, nd);
                    }
                }
            }
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c) c.m_game_object.RemoveComponent(c);
            else obj.m_destroyed = true;
        }

        /// <summary>
        /// The body is empty, so this stub does nothing. Unity keeps the target alive across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }
}
