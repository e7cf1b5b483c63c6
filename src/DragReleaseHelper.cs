/*
 * While the given draggable camera is being dragged, every fifth frame compares its vertical
 * offset with a threshold and fires one of two callbacks, repeating on each check.
 */
using UnityEngine;

public class DragReleaseHelper : MonoBehaviour {
    UIDraggableCamera m_cur_camera;
    int m_distance;
    Callback m_callback;
    Callback m_callback2;

    /// <summary>
    /// Until Init supplies a camera, Update returns without checking anything.
    /// </summary>
    public void Init(UIDraggableCamera drag_camera, Callback callback = null, Callback callback2 = null, int distance = 50) {
        m_cur_camera = drag_camera;
        m_callback = callback;
        m_callback2 = callback2;
        m_distance = distance;
    }
    int i;
    void Update() {
        if (Time.frameCount % 5 == 0) {
            if (m_cur_camera == null) {
                return;
            }
            if (m_cur_camera .IsDraging) {
                Vector3 offset = m_cur_camera.GetCameraOffset();
                // With distance 50, an offset.y of -60 gives -10 and fires callback2, while -40
                // gives 10 and fires callback.
                if (offset.y + m_distance < 0) {
                    if (m_callback2 != null) {
                        m_callback2();
                    }
                }else if (offset.y + m_distance >= 0) {
                    if (m_callback != null) {
                        m_callback();
                    }
                }
            }
        }
    }
}
