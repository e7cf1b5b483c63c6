// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_local_position = Vector3.zero;
        private Quaternion m_local_rotation = Quaternion.identity;
        private Vector3 m_local_scale = Vector3.one;

        internal Transform()
        {
        }

        internal void CopyLocal(Transform t)
        {
            m_local_position = t.m_local_position;
            m_local_rotation = t.m_local_rotation;
            m_local_scale = t.m_local_scale;
        }

        // ---- local and world values ----
        public Vector3 localPosition { get { return m_local_position; } set { m_local_position = value; } }
        public Quaternion localRotation { get { return m_local_rotation; } set { m_local_rotation = value; } }
        public Vector3 localScale { get { return m_local_scale; } set { m_local_scale = value; } }
        public Vector3 localEulerAngles { get { return m_local_rotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_local_position : m_parent.TransformPoint(m_local_position); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_local_rotation : m_parent.rotation * m_local_rotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_parent == null ? m_local_scale : Vector3.Scale(m_parent.lossyScale, m_local_scale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_local_position + m_local_rotation * Vector3.Scale(m_local_scale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null) p = m_parent.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(m_local_rotation) * (p - m_local_position), m_local_scale);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_local_rotation * q;
            else rotation = q * rotation;
        }

        // ---- hierarchy ----
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        // A blank placeholder asked for its children holds one, once: the row template a list root has
        // in its prefab. That template itself starts empty.
        private bool m_template_made;

        /// <summary>
        /// Unlike Unity, whose childCount only reports, reading it on a blank placeholder that has
        /// a parent and no children adds one hidden child named child0. This happens only once,
        /// since both objects are then flagged, so the count returned is 1.
        /// </summary>
        public int childCount
        {
            get
            {
                if (m_children.Count == 0 && !m_template_made && m_game_object.m_placeholder && m_parent != null)
                {
                    m_template_made = true;
                    // Kept hidden, as a prefab keeps its row template.
                    Transform template = AddPlaceholderChild("child0");
                    template.m_template_made = true;
                    template.m_game_object.SetActive(false);
                }
                return m_children.Count;
            }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == (object)m_parent) return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of its own descendant " + p.name + ".");
                return;
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            EngineLoop.RefreshActive(m_game_object);
        }

        internal void SetParentRaw(Transform p)
        {
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
        }

        /// <summary>
        /// Unity throws for any index at or past childCount. Here a placeholder first fills the gap
        /// with blank children named child plus their index, so index 2 on an empty one adds child0
        /// to child2. Only a negative index, or a non-placeholder, still throws.
        /// </summary>
        public Transform GetChild(int index)
        {
            if (index >= m_children.Count && index >= 0 && m_game_object.m_placeholder)
            {
                while (m_children.Count <= index) AddPlaceholderChild("child" + m_children.Count);
            }
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }

        /// <summary>
        /// Unity's Find returns null for a missing level. Through FindChild with create set, a
        /// placeholder instead makes a blank child for each missing name.
        /// </summary>
        public Transform Find(string n) { return FindChild(n, true); }

        // Child by name or by path "a/b/c"; in a placeholder hierarchy missing levels are made blank.
        internal Transform FindChild(string path, bool create)
        {
            if (path == null) return null;
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_children)
                {
                    if (c.m_game_object.m_name == part && !c.m_destroyed)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null && create && t.m_game_object.m_placeholder) next = t.AddPlaceholderChild(part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        private Transform AddPlaceholderChild(string child_name)
        {
            var go = new GameObject(child_name) { m_placeholder = true, layer = m_game_object.layer };
            go.m_transform.SetParent(this, false);
            return go.m_transform;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_parent)
            {
                if (t == (object)p) return true;
            }
            return false;
        }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public int GetSiblingIndex() { return m_parent == null ? EngineLoop.Roots.IndexOf(m_game_object) : m_parent.m_children.IndexOf(this); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>
        /// A root object keeps its place here, while Unity reorders it among the scene's roots.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void DetachChildren()
        {
            foreach (Transform c in m_children.ToArray()) c.SetParent(null, true);
        }
    }
}
