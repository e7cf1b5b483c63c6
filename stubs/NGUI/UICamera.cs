// Stand-in for NGUI: UICamera, the event camera; events arrive through Notify (the host's taps) instead of raycasts.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime = 0f;
        public float clickTime = 0f;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;
    }

    public static BetterList<UICamera> list = new BetterList<UICamera>();

    public static UICamera current = null;
    public static Camera currentCamera = null;
    public static MouseOrTouch currentTouch = null;
    public static int currentTouchID = -1;
    public static GameObject hoveredObject;
    public static GameObject genericEventHandler;

    static GameObject s_selected;
    static bool s_notifying = false;

    public LayerMask eventReceiverMask = -1;

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = eventHandler;
            return mouse != null ? mouse.cachedCamera : null;
        }
    }

    public static UICamera eventHandler
    {
        get
        {
            for (int i = 0; i < list.size; ++i)
            {
                UICamera cam = list.buffer[i];
                if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
                {
                    return cam;
                }
            }
            return null;
        }
    }

    public static bool isDragging
    {
        get { return currentTouch != null && currentTouch.dragStarted; }
    }

    public static GameObject selectedObject
    {
        get { return s_selected; }
        set
        {
            if (s_selected == value)
            {
                return;
            }
            GameObject old = s_selected;
            s_selected = value;
            // sent directly: selection often changes while a tap is being delivered
            if (old != null && old.activeInHierarchy)
            {
                old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            }
            if (value != null && value.activeInHierarchy)
            {
                value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // Sends funcName (with obj as its argument) to every MonoBehaviour on go, as NGUI delivers
    // OnClick/OnPress/OnDrag/OnSubmit... The camera that draws go's layer becomes current.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (s_notifying || go == null || !go.activeInHierarchy)
        {
            return;
        }
        s_notifying = true;
        UICamera old_current = current;
        Camera old_camera = currentCamera;
        MouseOrTouch old_touch = currentTouch;
        UICamera cam = FindCameraForLayer(go.layer);
        if (cam != null)
        {
            current = cam;
            currentCamera = cam.cachedCamera;
        }
        // A host tap arrives with no touch, so a one-off touch pressed on go is built for the
        // handlers and dropped afterwards; NGUI's Notify creates no touch.
        if (currentTouch == null)
        {
            currentTouch = new MouseOrTouch();
            currentTouch.current = go;
            currentTouch.pressed = go;
            currentTouch.pressTime = Time.time;
            currentTouch.clickTime = Time.time;
        }
        hoveredObject = go;
        try
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            if (genericEventHandler != null && genericEventHandler != go)
            {
                genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            }
        }
        finally
        {
            // Only the touch is always restored: when no camera was current before, current and
            // currentCamera stay on the found camera, and hoveredObject keeps go, none of which
            // NGUI's Notify changes.
            currentTouch = old_touch;
            if (old_current != null)
            {
                current = old_current;
                currentCamera = old_camera;
            }
            s_notifying = false;
        }
    }

    public static UICamera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        for (int i = 0; i < list.size; ++i)
        {
            UICamera cam = list.buffer[i];
            Camera uc = cam != null ? cam.cachedCamera : null;
            if (uc != null && (uc.cullingMask & mask) != 0)
            {
                return cam;
            }
        }
        return null;
    }

    static int CompareFunc(UICamera a, UICamera b)
    {
        float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f;
        float db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
        if (da < db)
        {
            return 1;
        }
        if (da > db)
        {
            return -1;
        }
        return 0;
    }

    // 按 depth 重排事件相机(深的在前), 相机 depth 改动后调用
    public static void ReSortCamera()
    {
        for (int i = list.size - 1; i >= 0; --i)
        {
            if (list.buffer[i] == null)
            {
                list.RemoveAt(i);
            }
        }
        list.Sort(CompareFunc);
    }

    void Awake()
    {
        list.Add(this);
        ReSortCamera();
    }

    void OnDestroy()
    {
        list.Remove(this);
        if (current == this)
        {
            current = null;
        }
    }
}
