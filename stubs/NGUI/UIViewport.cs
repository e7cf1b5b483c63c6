// Stand-in for NGUI: UIViewport, fits a camera's screen rectangle between two corner transforms.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    void LateUpdate()
    {
        Camera cam = NGUITools.FindComponent<Camera>(gameObject);
        if (cam == null || sourceCamera == null || topLeft == null || bottomRight == null)
        {
            return;
        }
        Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
        Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
        float w = Screen.width;
        float h = Screen.height;
        Rect rect = new Rect(tl.x / w, br.y / h, (br.x - tl.x) / w, (tl.y - br.y) / h);
        // fullSize is never read in this stub, whereas NGUI also sets the camera's orthographic
        // size to fullSize times the rect height.
        if (rect.width > 0f && rect.height > 0f && cam.rect != rect)
        {
            cam.rect = rect;
        }
    }
}
