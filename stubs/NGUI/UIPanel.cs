// Stand-in for NGUI: UIPanel, a widget group with alpha, depth and an optional clip region (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public static List<UIPanel> list = new List<UIPanel>();

    float mAlpha = 1f;
    int mDepth = 0;
    Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    Vector2 mClipOffset = Vector2.zero;

    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public int sortingOrder = 0;
    public int startingRenderQueue = 3000;
    public bool widgetsAreStatic = false;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public bool hasClipping
    {
        get { return clipping == UIDrawCall.Clipping.SoftClip || clipping == UIDrawCall.Clipping.TextureMask; }
    }

    // x, y: centre; z, w: size
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector4 finalClipRegion
    {
        get
        {
            if (clipping == UIDrawCall.Clipping.None)
            {
                Vector2 size = GetViewSize();
                return new Vector4(0f, 0f, size.x, size.y);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    public float width
    {
        get { return GetViewSize().x; }
    }

    public float height
    {
        get { return GetViewSize().y; }
    }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None)
        {
            return new Vector2(mClipRange.z, mClipRange.w);
        }
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        float h = root != null ? root.activeHeight : Screen.height;
        return new Vector2(h * Screen.width / Screen.height, h);
    }

    // true when the widget's rectangle touches the panel's visible area
    public bool IsVisible(UIWidget w)
    {
        if (!hasClipping)
        {
            return true;
        }
        Vector4 cr = finalClipRegion;
        Vector3 min = new Vector3(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f, 0f);
        Vector3 max = new Vector3(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f, 0f);
        // This stub tests only the corners, so a widget that covers the whole clip area with all
        // four corners outside it counts as not visible; NGUI tests whether the two rectangles
        // overlap.
        foreach (Vector3 corner in w.worldCorners)
        {
            Vector3 p = transform.InverseTransformPoint(corner);
            if (p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y)
            {
                return true;
            }
        }
        return false;
    }

    // nothing is rendered, so there is no geometry to rebuild
    public void Refresh()
    {
    }

    public void SetDirty()
    {
    }

    void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }
}
