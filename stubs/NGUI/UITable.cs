// Stand-in for NGUI: UITable, lays its active children out in rows and columns sized by their widget bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public enum Direction
    {
        Down,
        Up,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;

    protected bool mReposition = false;

    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf)
            {
                list.Add(c);
            }
        }
        return list;
    }

    // columns == 0: one row; each column as wide as its widest child, each row as high as its highest
    public virtual void Reposition()
    {
        mReposition = false;
        // Children keep their transform order, because this stub has no sorting options and raises
        // no onReposition callback, unlike NGUI's table.
        List<Transform> children = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        int rows = (children.Count + cols - 1) / cols;
        Bounds[] bounds = new Bounds[children.Count];
        float[] col_w = new float[cols];
        float[] row_h = new float[rows];
        for (int i = 0; i < children.Count; ++i)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i], !hideInactive);
            Vector3 scale = children[i].localScale;
            b = new Bounds(Vector3.Scale(b.center, scale), Vector3.Scale(b.size, scale));
            bounds[i] = b;
            col_w[i % cols] = Mathf.Max(col_w[i % cols], b.size.x);
            row_h[i / cols] = Mathf.Max(row_h[i / cols], b.size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < children.Count; ++c)
            {
                int i = r * cols + c;
                Bounds b = bounds[i];
                Transform t = children[i];
                float px = x + padding.x - b.min.x;
                float py = direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y;
                t.localPosition = new Vector3(px, py, t.localPosition.z);
                x += col_w[c] + padding.x * 2f;
            }
            y += row_h[r] + padding.y * 2f;
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void LateUpdate()
    {
        if (mReposition)
        {
            Reposition();
        }
    }
}
