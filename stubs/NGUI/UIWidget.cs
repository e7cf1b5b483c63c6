// Stand-in for NGUI: UIWidget, a rectangle with colour, depth, pivot and size (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public bool autoResizeBoxCollider = false;

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;

    public virtual Texture mainTexture { get; set; }
    public virtual Material material { get; set; }
    public virtual Vector4 border { get; set; }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }

    // changing the pivot keeps the rectangle where it is, as NGUI does
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value)
            {
                return;
            }
            Vector3 before = transform.TransformPoint(localCorners[0]);
            mPivot = value;
            Vector3 after = transform.TransformPoint(localCorners[0]);
            transform.position += before - after;
        }
    }

    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public Vector3 localCenter
    {
        get
        {
            Vector3[] c = localCorners;
            return Vector3.Lerp(c[0], c[2], 0.5f);
        }
    }

    // bottom-left, top-left, top-right, bottom-right in local space
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth;
            float y0 = -po.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i)
            {
                c[i] = transform.TransformPoint(c[i]);
            }
            return c;
        }
    }

    public bool isVisible
    {
        // No panel clipping or depth test applies here, so a widget outside its panel's clip area
        // still counts as visible.
        get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(w, minWidth);
        mHeight = Mathf.Max(h, minHeight);
        if (autoResizeBoxCollider)
        {
            ResizeCollider();
        }
    }

    // x, y: bottom-left corner in the parent's space
    public void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        float fx = Mathf.Lerp(x, x + width, po.x);
        float fy = Mathf.Lerp(y, y + height, po.y);
        SetDimensions(Mathf.FloorToInt(width + 0.5f), Mathf.FloorToInt(height + 0.5f));
        transform.localPosition = new Vector3(fx, fy, transform.localPosition.z);
    }

    public void ResizeCollider()
    {
        BoxCollider box = NGUITools.FindComponent<BoxCollider>(gameObject);
        if (box != null)
        {
            box.center = localCenter;
            box.size = new Vector3(mWidth, mHeight, box.size.z);
        }
    }

    public virtual void MakePixelPerfect()
    {
        // Only the position is rounded here, whereas NGUI also resets the local scale to one,
        // keeping each axis's sign.
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    /// <summary>
    /// This does nothing in this stub, since nothing is drawn, whereas NGUI flags the widget for a
    /// redraw.
    /// </summary>
    public virtual void MarkAsChanged()
    {
    }
}
