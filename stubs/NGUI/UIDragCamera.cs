// Stand-in for NGUI: UIDragCamera, forwards press/drag/scroll on a collider to a UIDraggableCamera.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;

    void Awake()
    {
        if (draggableCamera == null)
        {
            draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && gameObject.activeInHierarchy && draggableCamera != null)
        {
            draggableCamera.Press(isPressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.activeInHierarchy && draggableCamera != null)
        {
            draggableCamera.Drag(delta);
        }
    }

    void OnScroll(float delta)
    {
        if (enabled && gameObject.activeInHierarchy && draggableCamera != null)
        {
            draggableCamera.Scroll(delta);
        }
    }
}
