// Stand-in for NGUI: NGUITools, hierarchy helpers (activation, children, parents, layers).
using UnityEngine;

public static class NGUITools
{
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    // no audio output here
    public static AudioSource PlaySound(AudioClip clip)
    {
        // Each overload ignores its arguments and returns null, so callers never get an
        // AudioSource. NGUI's PlaySound plays the clip through an AudioSource on the scene's
        // AudioListener object and returns that source.
        return null;
    }

    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        return null;
    }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        return null;
    }

    // inclusive of max, as NGUI's
    public static int RandomRange(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        return Random.Range(min, max + 1);
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void SetActive(GameObject go, bool state)
    {
        SetActive(go, state, true);
    }

    // activating also activates the children when none of them is active (older nested scheme)
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null)
        {
            return;
        }
        if (state)
        {
            Activate(go.transform, compatibilityMode);
        }
        else
        {
            go.SetActive(false);
        }
    }

    static void Activate(Transform t, bool compatibilityMode)
    {
        t.gameObject.SetActive(true);
        if (!compatibilityMode)
        {
            return;
        }
        int count = t.childCount;
        for (int i = 0; i < count; ++i)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }
        for (int i = 0; i < count; ++i)
        {
            Activate(t.GetChild(i), true);
        }
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, count = t.childCount; i < count; ++i)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.depth = depth;
        return widget;
    }

    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            depth = Mathf.Max(depth, w.depth);
        }
        return depth + 1;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        Transform top = null;
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = FindComponent<T>(t.gameObject);
            if (comp != null)
            {
                return comp;
            }
            top = t;
        }
        // Placeholder art carries it at the top of its hierarchy, as a UI root prefab carries UIRoot.
        return top != null && top.gameObject.IsPlaceholder ? top.gameObject.AddComponent<T>() : null;
    }

    // the component if present; never adds one to a placeholder
    internal static T FindComponent<T>(GameObject go) where T : Component
    {
        T[] comps = go.GetComponents<T>();
        return comps.Length > 0 ? comps[0] : null;
    }

    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }

    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.SetParent(null, true);
        }
        // Every object goes to Object.Destroy, even outside play mode and even when it is a
        // Transform. NGUI's Destroy destroys a Transform's GameObject instead and uses
        // DestroyImmediate when the application is not playing.
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null)
        {
            Object.DestroyImmediate(obj);
        }
    }

    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            w.MarkAsChanged();
        }
    }
}
