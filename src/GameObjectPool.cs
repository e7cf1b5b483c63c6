using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of world map assets by name: Add registers a loaded prefab, Get hands out an instance
/// (a returned one when there is one), Return parks an instance inactive under the pool root.
/// </summary>
public class GameObjectPool
{
    private Transform m_root;
    private Dictionary<string, GameObject> m_prefab_hash = new Dictionary<string, GameObject>();
    private Dictionary<string, Stack<Transform>> m_idle_hash = new Dictionary<string, Stack<Transform>>();

    public void Init(Transform root)
    {
        m_root = root;
        m_prefab_hash.Clear();
        m_idle_hash.Clear();
    }

    public bool Check(string asset_name)
    {
        return m_prefab_hash.ContainsKey(asset_name);
    }

    /// <summary>
    /// The asset name is the last part of the prefab's path, which is the loaded object's name.
    /// </summary>
    public void Add(GameObject prefab)
    {
        m_prefab_hash[prefab.name] = prefab;
    }

    public Transform Get(string asset_name)
    {
        Stack<Transform> idle;
        if (m_idle_hash.TryGetValue(asset_name, out idle) && idle.Count > 0)
        {
            Transform pooled = idle.Pop();
            pooled.gameObject.SetActive(true);
            return pooled;
        }
        GameObject prefab;
        if (!m_prefab_hash.TryGetValue(asset_name, out prefab))
        {
            return null;
        }
        GameObject obj = (GameObject)Object.Instantiate(prefab);
        obj.name = asset_name;
        obj.SetActive(true);
        return obj.transform;
    }

    public void Return(Transform trans)
    {
        Stack<Transform> idle;
        if (!m_idle_hash.TryGetValue(trans.name, out idle))
        {
            idle = new Stack<Transform>();
            m_idle_hash.Add(trans.name, idle);
        }
        trans.gameObject.SetActive(false);
        trans.parent = m_root;
        idle.Push(trans);
    }
}
