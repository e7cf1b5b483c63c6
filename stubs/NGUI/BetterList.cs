// Stand-in for NGUI: BetterList<T>, NGUI's growable list with a public buffer and size.
using System.Collections.Generic;

public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);

    public T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
        {
            yield return buffer[i];
        }
    }

    void AllocateMore()
    {
        T[] next = new T[buffer == null ? 32 : System.Math.Max(buffer.Length << 1, 32)];
        if (buffer != null && size > 0)
        {
            System.Array.Copy(buffer, next, size);
        }
        buffer = next;
    }

    /// <summary>
    /// Zeroes the whole buffer, while NGUI's Clear only sets size to 0 and leaves the old items in
    /// the buffer.
    /// </summary>
    public void Clear()
    {
        if (buffer != null)
        {
            System.Array.Clear(buffer, 0, buffer.Length);
        }
        size = 0;
    }

    public void Release()
    {
        size = 0;
        buffer = null;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            AllocateMore();
        }
        buffer[size++] = item;
    }

    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            AllocateMore();
        }
        if (index < 0 || index >= size)
        {
            Add(item);
            return;
        }
        System.Array.Copy(buffer, index, buffer, index + 1, size - index);
        buffer[index] = item;
        ++size;
    }

    public int IndexOf(T item)
    {
        if (buffer == null)
        {
            return -1;
        }
        EqualityComparer<T> comp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (comp.Equals(buffer[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    public bool Contains(T item)
    {
        return IndexOf(item) >= 0;
    }

    public bool Remove(T item)
    {
        int idx = IndexOf(item);
        if (idx < 0)
        {
            return false;
        }
        RemoveAt(idx);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size)
        {
            return;
        }
        --size;
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    public T Pop()
    {
        if (buffer == null || size == 0)
        {
            return default(T);
        }
        T val = buffer[--size];
        buffer[size] = default(T);
        return val;
    }

    /// <summary>
    /// Returns a new copy of the first size items. NGUI's ToArray trims its buffer to size and
    /// returns that buffer itself, so writes to its result change the list.
    /// </summary>
    public T[] ToArray()
    {
        T[] ret = new T[size];
        if (size > 0)
        {
            System.Array.Copy(buffer, ret, size);
        }
        return ret;
    }

    public void Sort(CompareFunc comparer)
    {
        // insertion sort: stable, like NGUI's
        for (int i = 1; i < size; ++i)
        {
            T item = buffer[i];
            int j = i - 1;
            while (j >= 0 && comparer(buffer[j], item) > 0)
            {
                buffer[j + 1] = buffer[j];
                --j;
            }
            buffer[j + 1] = item;
        }
    }
}
