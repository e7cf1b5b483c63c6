// Stand-in for NGUI: UIDraggableCamera, a scroll camera moved by drags and kept inside its content bounds.
// IsDraging, GetCameraOffset, CalculateBounds and onPress are this project's additions to it.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
    public Transform rootForBounds;
    public Vector2 scale = Vector2.one;
    public float scrollWheelFactor = 0f;
    public bool smoothDragStart = true;
    public float momentumAmount = 35f;
    public System.Action<bool> onPress;

    Bounds m_bounds;
    bool m_has_bounds = false;
    bool m_pressed = false;
    bool m_dragging = false;

    // true while pressed and moving
    public bool IsDraging
    {
        get { return m_dragging; }
    }

    public Bounds bounds
    {
        get { return m_bounds; }
    }

    // content bounds in the space the camera moves in (its parent)
    public void CalculateBounds()
    {
        m_has_bounds = rootForBounds != null;
        if (m_has_bounds)
        {
            Transform space = transform.parent;
            m_bounds = space != null ? NGUIMath.CalculateRelativeWidgetBounds(space, rootForBounds) : NGUIMath.CalculateAbsoluteWidgetBounds(rootForBounds);
        }
    }

    // half the size of what the camera shows: the viewport rectangle, in the camera's parent space
    Vector3 ViewExtents()
    {
        UIViewport vp = NGUITools.FindComponent<UIViewport>(gameObject);
        if (vp == null || vp.topLeft == null || vp.bottomRight == null)
        {
            return Vector3.zero;
        }
        Vector3 a = vp.topLeft.position;
        Vector3 b = vp.bottomRight.position;
        Transform space = transform.parent;
        if (space != null)
        {
            a = space.InverseTransformPoint(a);
            b = space.InverseTransformPoint(b);
        }
        return new Vector3(Mathf.Abs(b.x - a.x) * 0.5f, Mathf.Abs(b.y - a.y) * 0.5f, 0f);
    }

    // how far the camera is past the content bounds (zero inside them); negative y = below the content
    public Vector3 GetCameraOffset()
    {
        if (!m_has_bounds)
        {
            CalculateBounds();
        }
        if (!m_has_bounds)
        {
            return Vector3.zero;
        }
        Vector3 p = transform.localPosition;
        Vector3 h = ViewExtents();
        Vector3 off = Vector3.zero;
        if (scale.x != 0f)
        {
            float min = m_bounds.min.x + h.x;
            float max = m_bounds.max.x - h.x;
            off.x = p.x - (min > max ? min : Mathf.Clamp(p.x, min, max));
        }
        if (scale.y != 0f)
        {
            float min = m_bounds.min.y + h.y;
            float max = m_bounds.max.y - h.y;
            off.y = p.y - (min > max ? max : Mathf.Clamp(p.y, min, max));
        }
        return off;
    }

    public bool ConstrainToBounds(bool immediate)
    {
        Vector3 offset = GetCameraOffset();
        if (offset.sqrMagnitude <= 0f)
        {
            return false;
        }
        if (immediate)
        {
            transform.localPosition -= offset;
        }
        else
        {
            SpringPosition.Begin(gameObject, transform.localPosition - offset, 13f);
        }
        return true;
    }

    public void Press(bool isPressed)
    {
        if (isPressed)
        {
            SpringPosition sp = NGUITools.FindComponent<SpringPosition>(gameObject);
            if (sp != null)
            {
                sp.enabled = false;
            }
            CalculateBounds();
        }
        m_pressed = isPressed;
        m_dragging = false;
        if (onPress != null)
        {
            onPress(isPressed);
        }
        if (!isPressed)
        {
            ConstrainToBounds(false);
        }
    }

    // delta in screen pixels; the camera moves against the drag
    public void Drag(Vector2 delta)
    {
        if (!m_pressed)
        {
            return;
        }
        m_dragging = true;
        delta *= UIRoot.GetPixelSizeAdjustment(gameObject);
        transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
    }

    public void Scroll(float delta)
    {
        if (enabled && gameObject.activeInHierarchy && scrollWheelFactor != 0f)
        {
            CalculateBounds();
            transform.localPosition -= new Vector3(scale.x * delta * scrollWheelFactor, scale.y * delta * scrollWheelFactor, 0f);
            ConstrainToBounds(false);
        }
    }
}
