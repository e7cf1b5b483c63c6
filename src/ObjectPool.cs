using System.Collections.Generic;

/// <summary>
/// A keyed cache of at most m_capacity entries. When it is over capacity the least recently used
/// entry that CanRemove allows is taken out and handed to HandleRemove, which may put it back.
/// DeleteObject hands its entry to HandleRemove as well; Clear drops everything silently.
/// </summary>
public class ObjectPool<K, V>
{
    public delegate bool MatchFunc(K key, V value);
    public delegate void HandleFunc(K key, V value);

    public MatchFunc CanRemove;
    public HandleFunc HandleRemove;

    private int m_capacity;
    private Dictionary<K, V> m_object_dict = new Dictionary<K, V>();
    // Oldest first.
    private List<K> m_use_order = new List<K>();
    private bool m_is_removing = false;

    public ObjectPool(int capacity)
    {
        m_capacity = capacity;
    }

    public V this[K key]
    {
        get
        {
            V value;
            m_object_dict.TryGetValue(key, out value);
            return value;
        }
        set
        {
            AddObject(key, value);
        }
    }

    /// <summary>
    /// A miss leaves value untouched, so the caller can keep what it loaded itself.
    /// </summary>
    public bool GetObject(K key, ref V value)
    {
        V found;
        if (!m_object_dict.TryGetValue(key, out found))
        {
            return false;
        }
        value = found;
        Touch(key);
        return true;
    }

    public void AddObject(K key, V value)
    {
        m_object_dict[key] = value;
        Touch(key);
        CheckDel(key);
    }

    public bool ContainsKey(K key)
    {
        return m_object_dict.ContainsKey(key);
    }

    public void DeleteObject(K key)
    {
        V value;
        if (!m_object_dict.TryGetValue(key, out value))
        {
            return;
        }
        m_object_dict.Remove(key);
        m_use_order.Remove(key);
        if (HandleRemove != null)
        {
            HandleRemove(key, value);
        }
    }

    /// <summary>
    /// Runs the capacity check now; keep is never evicted by it.
    /// </summary>
    public void ForceCheckDel(K key)
    {
        CheckDel(key);
    }

    public void Clear()
    {
        m_object_dict.Clear();
        m_use_order.Clear();
    }

    /// <summary>
    /// A copy, so callers may change the pool while walking it.
    /// </summary>
    public List<KeyValuePair<K, V>> GetObjectHash()
    {
        List<KeyValuePair<K, V>> ret = new List<KeyValuePair<K, V>>();
        for (int i = 0; i < m_use_order.Count; i++)
        {
            ret.Add(new KeyValuePair<K, V>(m_use_order[i], m_object_dict[m_use_order[i]]));
        }
        return ret;
    }

    private void Touch(K key)
    {
        m_use_order.Remove(key);
        m_use_order.Add(key);
    }

    private void CheckDel(K keep)
    {
        // HandleRemove may add its entry back; that must not start another round.
        if (m_is_removing)
        {
            return;
        }
        m_is_removing = true;
        List<K> candidates = new List<K>(m_use_order);
        for (int i = 0; i < candidates.Count && m_object_dict.Count > m_capacity; i++)
        {
            K key = candidates[i];
            if (EqualityComparer<K>.Default.Equals(key, keep) || !m_object_dict.ContainsKey(key))
            {
                continue;
            }
            V value = m_object_dict[key];
            if (CanRemove != null && !CanRemove(key, value))
            {
                continue;
            }
            m_object_dict.Remove(key);
            m_use_order.Remove(key);
            if (HandleRemove != null)
            {
                HandleRemove(key, value);
            }
        }
        m_is_removing = false;
    }
}
