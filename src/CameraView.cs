using UnityEngine;

/// <summary>
/// A scroll view over content that is already in place (no items are made): a draggable camera
/// under the scroll root, its viewport between the root's "top_left" and "bottom_right" markers.
/// The camera takes a scroll camera slot of its window in UpdateView, so the window must be open.
/// </summary>
public class CameraView
{
    public enum ScrollDirection
    {
        Vertical,
        Horizontal,
    }

    private static string s_camera_prefab = "prefab/ui/scroll_view_camera_tmp";

    private Transform m_root;
    private Transform m_camera;
    private UIDraggableCamera m_draggable_camera;
    private Transform m_top_left;
    private Transform m_bottom_right;
    private CameraQueueObj m_queue_obj = new CameraQueueObj();

    public void Init(Transform root, ScrollDirection direction)
    {
        m_root = root;
        GameObject camera_obj = (GameObject)GameObject.Instantiate(ResourceManager.Load(s_camera_prefab));
        m_camera = camera_obj.transform;
        m_camera.name = root.name + "_scroll_camera";
        m_camera.parent = root;
        m_camera.localScale = Vector3.one;
        UiUtil.SetUICameraLayer(camera_obj, root.gameObject.layer);

        m_draggable_camera = camera_obj.GetComponent<UIDraggableCamera>();
        m_draggable_camera.rootForBounds = root;
        m_draggable_camera.scale = direction == ScrollDirection.Vertical ? new Vector2(0f, 1f) : new Vector2(1f, 0f);

        m_top_left = Util.GetTrans(root, "top_left");
        m_bottom_right = Util.GetTrans(root, "bottom_right");
        UIViewport viewport = camera_obj.GetComponent<UIViewport>();
        if (viewport != null)
        {
            viewport.topLeft = m_top_left;
            viewport.bottomRight = m_bottom_right;
            viewport.sourceCamera = UICameraManeger.GetInstance().GetUICamera();
        }
        m_camera.localPosition = StartPos();
        camera_obj.SetActive(false);
    }

    /// <summary>
    /// Call after the content changed. re_position puts the view back at the top; otherwise the
    /// current scroll is kept inside the new bounds.
    /// </summary>
    public void UpdateView(bool re_position = true, bool is_muti_camera = false, bool force_bounds = false)
    {
        if (m_queue_obj.m_layer != 0)
        {
            UICameraManeger.GetInstance().ReturnCamera(m_queue_obj);
        }
        UICameraManeger.GetInstance().ReturnScrollCamera(m_root);
        m_queue_obj = UICameraManeger.GetInstance().GetCamera(m_root, false);
        UICameraManeger.SetUILayerDepth(m_root, m_camera.gameObject, m_queue_obj);
        m_camera.gameObject.SetActive(true);

        if (force_bounds || !re_position)
        {
            m_draggable_camera.CalculateBounds();
        }
        if (re_position)
        {
            m_camera.localPosition = StartPos();
        }
        else
        {
            m_draggable_camera.ConstrainToBounds(true);
        }
    }

    /// <summary>
    /// Scrolls vertically so target is in the middle of the view, within the content bounds.
    /// </summary>
    public void LookAtVertical(Transform target)
    {
        Vector3 pos = m_camera.localPosition;
        pos.y = m_root.InverseTransformPoint(target.position).y;
        m_camera.localPosition = pos;
        m_draggable_camera.CalculateBounds();
        m_draggable_camera.ConstrainToBounds(true);
    }

    private Vector3 StartPos()
    {
        if (m_top_left == null || m_bottom_right == null)
        {
            return Vector3.zero;
        }
        Vector3 center = (m_root.InverseTransformPoint(m_top_left.position) + m_root.InverseTransformPoint(m_bottom_right.position)) / 2f;
        return new Vector3(center.x, center.y, 0f);
    }
}
