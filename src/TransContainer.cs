/*
 * Maps each Transform of a window to a single UITransform, so every lookup of the same node
 * returns the same wrapper and shares its cache of children found by name. Name lookups go through
 * the root wrapper.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A window's (or scene object's) nodes by name: m_ui_container["name"], m_ui_container[trans].
/// Names are found on first use and kept; Prepare only finds them early.
/// </summary>
public class TransContainer
{
    private UITransform m_root;
    private Dictionary<Transform, UITransform> m_trans_dict = new Dictionary<Transform, UITransform>();

    public TransContainer(Transform root)
    {
        // Goes through the Transform indexer, so the root is registered in m_trans_dict like any
        // other node.
        m_root = this[root];
    }

    public UITransform root
    {
        get { return m_root; }
    }

    public UITransform this[string name]
    {
        // Returns an empty wrapper if the name is not found, never null.
        get { return m_root[name]; }
    }

    public UITransform this[Transform trans]
    {
        get
        {
            if (trans == null)
            {
                // A null or destroyed Transform gets a fresh empty wrapper that is not cached; it
                // cannot be a dictionary key.
                return new UITransform(null, this);
            }
            UITransform ret;
            if (!m_trans_dict.TryGetValue(trans, out ret))
            {
                ret = new UITransform(trans, this);
                m_trans_dict.Add(trans, ret);
            }
            return ret;
        }
    }

    public UITransform this[GameObject go]
    {
        get { return this[go == null ? null : go.transform]; }
    }

    public void Prepare(params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            if (!string.IsNullOrEmpty(names[i]))
            {
                // The result is discarded; the lookup only fills the root's name cache.
                UITransform trans = m_root[names[i]];
            }
        }
    }
}
