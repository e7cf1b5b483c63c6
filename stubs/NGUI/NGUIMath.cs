// Stand-in for NGUI: NGUIMath, widget bounds and small maths helpers.
using UnityEngine;

public static class NGUIMath
{
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
        {
            v.x = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
        {
            v.x = 1f;
        }
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
        {
            v.y = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
        {
            v.y = 1f;
        }
        return v;
    }

    // fraction to move towards a spring target this frame
    public static float SpringLerp(float strength, float deltaTime)
    {
        // This is a closed form with no cap on deltaTime. For example, strength 10 over 0.1 s
        // gives 1 - e^-1, about 0.63, and a very long frame moves almost all the way. NGUI's
        // SpringLerp clamps deltaTime to one second and steps through it in milliseconds.
        return 1f - (float)System.Math.Exp(-strength * deltaTime);
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    static bool Usable(UIWidget w, bool considerInactive)
    {
        return considerInactive || (w.enabled && w.gameObject.activeInHierarchy);
    }

    // world-space bounds of the widgets under trans
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        if (trans == null)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        bool any = false;
        Bounds b = new Bounds(trans.position, Vector3.zero);
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>(false))
        {
            if (!Usable(w, false))
            {
                continue;
            }
            foreach (Vector3 c in w.worldCorners)
            {
                if (!any)
                {
                    b = new Bounds(c, Vector3.zero);
                    any = true;
                }
                else
                {
                    b.Encapsulate(c);
                }
            }
        }
        return b;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
    {
        return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return CalculateRelativeWidgetBounds(relativeTo, content, false);
    }

    // bounds of the widgets under content, in relativeTo's local space; empty when there are none
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null || relativeTo == null)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!Usable(w, considerInactive))
            {
                continue;
            }
            foreach (Vector3 c in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(c);
                if (!any)
                {
                    b = new Bounds(p, Vector3.zero);
                    any = true;
                }
                else
                {
                    b.Encapsulate(p);
                }
            }
        }
        // Placeholder art: a blank node measures as one widget of NGUI's default size (100 x 100),
        // so lists laid out by their template's size get a size to lay out by.
        if (!any && content.gameObject.IsPlaceholder)
        {
            b = new Bounds(relativeTo.InverseTransformPoint(content.position), new Vector3(100f, 100f, 0f));
        }
        return b;
    }
}
