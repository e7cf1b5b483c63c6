// Stand-in for NGUI: UIRect, the base of widgets and panels (alpha, cached transform).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            while (t != null)
            {
                UIRect r = FindRect(t.gameObject);
                if (r != null)
                {
                    return r;
                }
                t = t.parent;
            }
            return null;
        }
    }

    // the alpha with every parent rect applied
    public virtual float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? alpha * p.finalAlpha : alpha;
        }
    }

    // looks for a rect without adding one to a placeholder
    internal static UIRect FindRect(GameObject go)
    {
        foreach (UIRect r in go.GetComponents<UIRect>())
        {
            return r;
        }
        return null;
    }
}
