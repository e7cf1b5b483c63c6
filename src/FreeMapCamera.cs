/*
 * Drives an orthographic map camera. On iOS and Android it reads touches, and elsewhere it reads
 * the mouse. A one-pointer drag either pans the camera or sends move messages for the hit
 * collider's grandparent when that grandparent's name contains "moving_block". A pinch or
 * right-button drag zooms, and a short tap sends OnClick to the hit collider. InitSceneCamera must
 * run first: it sets m_init (until then Update and LateUpdate return at once) and it builds the
 * bounds that CheckPosition clamps against. Update handles input, while LateUpdate adds the glide
 * after release, eases the size back into range and refreshes the bird and cloud items.
 */
using UnityEngine;
using System.Collections;
using System;
public class FreeMapCamera : MonoBehaviour
{
    /// <summary>
    /// A touch release counts as a click only if no drag was flagged, or if the accumulated pointer
    /// movement stays under this many pixels and the press lasted under touchClickTimehold seconds.
    /// </summary>
    public float touchClickThreshold = 32;         // 触碰不算拖动
    public float touchClickTimehold = 0.2f;        // 触碰不算拖动
    private static int MAIN_SCENE_LAYER = 8;
    /// <summary>
    /// Bit mask for layer 8, which by default becomes both the scene camera's culling mask and the
    /// raycast mask for map hits.
    /// </summary>
    private LayerMask eventReceiverMask = 1 << MAIN_SCENE_LAYER;

    private Vector2 totalDelta = new Vector2();
    private float totalTime = 0;
    /// <summary>
    /// Static, so the value is shared by every FreeMapCamera instance. When set, it marks the
    /// current press as a drag, so its release is not treated as a click.
    /// </summary>
    private static bool is_last_click_drag = false;
    /// <summary>
    /// Also static. While set, a release that passes the click test still skips the OnClick
    /// raycast; pinches and presses on the UI set it.
    /// </summary>
    private static bool is_last_zoom_drag = false;
    /// <summary>
    /// Once a press lands on a UI layer, every later map handling step is skipped until the press
    /// is over.
    /// </summary>
    private bool is_last_click_on_ui = false;

    private Camera m_ui_camera = null;
    private int m_camera_mask;
    private int m_ui_mask = 0;
    private Ray ray;
    private RaycastHit hit;
    private Transform m_hit_trans;
    //常量
    public static float m_camera_start_size = 1.5f;       //地图初始镜头高度
    public static float camera_min_size = 1.5f;          //最小摄像机高度
    public static float camera_scale_min_size = 0.7f;    //可缩放最小摄像机高度
    public static float camera_max_size = 2.5f;    //最大摄像机高度
	public static float camera_scale_max_size = 3f;    //可缩放最大摄像机高度
    /// <summary>
    /// Filled by CalBounds in world units scaled by 1/ScreenHeight, and read by CheckPosition,
    /// CheckCameraPosition and the zoom limits.
    /// </summary>
    private Bounds m_bound;

    private Vector2 cur_pos;    //当前触摸点屏幕位置
    private Vector2 last_pos;   //上一触摸点屏幕位置
    private Vector2 temPos;
    private Vector2 scale_screne_pos;            //缩放一下个位置
    private Vector2 scale_screne_pos_after;     //缩放后屏幕位置
    private Vector2 scale_screne_pos_before;   //缩放前屏幕位置
    private Vector2 scale_screne_pos_last;  //缩放移动后之前上一次屏幕位置
    private Vector2 scale_touch_pos1;   //缩放触摸点1屏幕位置

    private Vector3 hitWorldPos;         //触摸点世界坐标
    private Vector3 lastWordPos;        //上一个触摸点世界坐标
    private Vector3 scaleWordPos;        //缩放触摸点世界坐标
    private Vector3 lastDirection;      //上一次滑动方向
    private float lastSpeed = 0;        //上一次滑动速度
    private Transform cur_tran;         //当前物体上transform
    private Touch cur_touch;            //当前touch
    private Camera cur_camera;         //当前相机
    private bool stop_flag = false;       //停止标记
    private bool scale_flag = false;     //缩放标记
    private float scrollDelayTime = 0.3f;   //松开后滚动延迟时间
    private float scrollDistance;          //松开后滚动距离
    /// <summary>
    /// Both half-sizes must be refreshed through SetCameraSize() after any size change, or
    /// CheckPosition clamps with stale margins.
    /// </summary>
    private float camera_height_dis; //摄像机一半的高度 单位世界坐标
    private float camera_width_dis; //摄像机一半的宽度 单位世界坐标
    private float cur_max_length;   //当前分比率下最大长度
    private float scale_length_tmp;  //缩放后长度
    private float scale_temp_size;  //缩放后长度
    private float last_camera_size; //缩放之前的相机大小
    private float scale_size_multi; //缩放倍率
    private Vector2 get_new_camera_pos; //新相机世界坐标
    private Vector2 get_old_camera_pos; //旧相机世界坐标
    /// <summary>
    /// Fixed at 960 in InitSceneCamera and used as the pixels-per-world-unit factor in CalBounds
    /// and CheckCameraPosition.
    /// </summary>
    int ScreenHeight;//屏幕高度

    /// <summary>
    /// Snapshot used by LateUpdate to decide when the camera has moved or resized enough to
    /// regenerate the birds and clouds.
    /// </summary>
    private Vector2 m_last_camera_position = new Vector2(0, 0);
    private float m_last_camera_size = 1;
    private bool m_init = false;
    private string m_scene_plugin;
    private bool m_hit_building;
    /// <summary>
    /// Shifts 1 by the argument's integer value, so the argument acts as a layer index: 8 gives
    /// 256. It only takes effect if called before InitSceneCamera, which copies the mask into the
    /// camera.
    /// </summary>
    public void SetLayer(LayerMask layer)
    {
        eventReceiverMask = 1 << (int)layer;
    }

    /// <summary>
    /// Sets up the camera and its masks and, when root_plane is given, the map bounds. It enables
    /// input handling only if a scene plugin name is found among the ancestors.
    /// </summary>
    public void InitSceneCamera(GameObject root_plane)
    {
        cur_tran = transform;
        if (cur_camera == null)
        {
            cur_camera = GetComponent<Camera>();
        }
        ScreenHeight = 960;
        SetCameraSize();

        // Diagonal of a 960x640 reference screen, about 1153.8 pixels. ScaleAndMoveCamera divides
        // pinch length changes by it.
        cur_max_length = Mathf.Sqrt(960 * 960 + 640 * 640);
        if (root_plane != null)
        {
            CalBounds(root_plane);
        }

        cur_camera.cullingMask = (int)eventReceiverMask;
        // Because the culling mask was just set to eventReceiverMask, this AND leaves
        // m_camera_mask equal to that same mask.
        m_camera_mask = cur_camera.cullingMask & (int)eventReceiverMask;

        m_ui_camera = UICameraManeger.GetInstance().GetUICamera();
        // Collects every UI layer from CAMERA_BEGIN_LAYER up to, but not including,
        // CAMERA_END_LAYER. Presses whose ray hits these layers are treated as UI presses.
        for (int i = UICameraManeger.CAMERA_BEGIN_LAYER; i < UICameraManeger.CAMERA_END_LAYER; i++)
        {
            m_ui_mask = (1 << i) | m_ui_mask;
        }


        // Walks up from the camera itself to the first transform whose name ends with SCENE_END.
        // The name minus that suffix becomes the prefix of every broadcast action.
        for (Transform trans = cur_tran; trans != null; trans = trans.parent)
        {
            if (trans.name.EndsWith(SceneManager.SCENE_END))
            {
                m_scene_plugin = trans.name.Replace(SceneManager.SCENE_END, string.Empty);
                break;
            }
        }
        if (string.IsNullOrEmpty(m_scene_plugin))
        {
            Debuger.LogError("[InitSceneCamera error.] plugin empty.");
        }
        else
        {
            m_init = true;
        }
    }

    CloudBirdAniControl bird_ctl;
    CloudBirdAniControl cloud_ctl;
    /// <summary>
    /// Creates separate bird and cloud controllers under a new root beside the camera. The area
    /// handed to them is 960x640 scaled by the current orthographic size.
    /// </summary>
    public void InitBirdCloud()
    {
        bird_ctl = new CloudBirdAniControl();
        cloud_ctl = new CloudBirdAniControl();

        Vector2 size = new Vector2(960f * GetComponent<Camera>().orthographicSize,
            640f * GetComponent<Camera>().orthographicSize);
        Transform parent = AddEmptyRoot(transform.parent, "BirdCloudAniRoot");
        bird_ctl.Init(parent, size, ActorFactory.ActorType.Bird, 4, 1, 1);
        cloud_ctl.Init(parent, size, ActorFactory.ActorType.Cloud, 5, 2, 4);
    }

    /// <summary>
    /// Creates an active empty object at the parent's local origin on the parent's layer, so it
    /// shares the parent's culling and rendering.
    /// </summary>
    Transform AddEmptyRoot(Transform parent, string name)
    {
        GameObject retObj = new GameObject();
        retObj.name = name;
        Util.SetLayer(retObj, parent.gameObject.layer);
        retObj.transform.parent = parent;
        retObj.transform.localPosition = Vector3.zero;
        retObj.SetActive(true);
        return retObj.transform;
    }

    // 摄像机layer  
    public void AddCameraMask(int culling_mask)
    {
        // ORs extra layers into the UI mask, so presses on them also count as UI presses. Bits are
        // only ever added.
        m_ui_mask = culling_mask | m_ui_mask;
    }

    void Update()
    {
        if (!m_init)
        {
            return;
        }

        if (m_ui_camera == null)
        {
            m_ui_camera = UICameraManeger.GetInstance().GetUICamera();
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
        // Only touch 0 is tested against the UI camera. A UI hit sets both drag flags, so the
        // release cannot fire a map click.
        if (Input.touchCount != 0)
        {
			cur_touch = Input.GetTouch(0);
            if (cur_touch.phase == TouchPhase.Began)
            {
                if (m_ui_camera != null)
                {
                    ray = m_ui_camera.ScreenPointToRay(cur_touch.position);
                    if (Physics.Raycast(ray, out hit, float.PositiveInfinity, m_ui_mask))
                    {
                        cur_pos = cur_touch.position;
                        scale_flag = false;
                        stop_flag = false;
                        lastSpeed = 0;

                        is_last_click_drag = true;
                        is_last_zoom_drag = true;
                        is_last_click_on_ui = true;
                    }
                }
            }
        }else
		{
			// The UI lock ends only when every finger is lifted, not when a later touch misses the
			// UI.
			is_last_click_on_ui = false;
		}

        if(is_last_click_on_ui)
        {
            return;
        }

        if (Input.touchCount == 1)     //单点拖模型或拖动相机    : 
        {
            stop_flag = false;
            cur_touch = Input.GetTouch(0);
            // A new press resets the drag accumulators and decides, through a map raycast, whether
            // this gesture moves an object or the camera.
            if (cur_touch.phase == TouchPhase.Began)
            {
                cur_pos = cur_touch.position;
                lastDirection = Vector3.zero;
                lastSpeed = 0;
                totalTime = 0;
                totalDelta = Vector2.zero;

                ray = cur_camera.ScreenPointToRay(cur_touch.position);
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, m_camera_mask))
                {
                    if (hit.collider.transform.parent.parent.name.Contains("moving_block"))
                    {
                        m_hit_trans = hit.collider.transform.parent.parent;
                        Debug.Log("Begin Drag obj: " + m_hit_trans.name);
                    }
                    else {
                        m_hit_trans = null;
                    }
                }else
                {
                    m_hit_trans = null;
                }
            }
            else if (cur_touch.phase == TouchPhase.Moved)
            {
                // During a camera drag, DragCamera advances cur_pos each frame, so this sums the
                // path. During an object drag, cur_pos stays at the press point, so each frame
                // adds the whole offset: frames at 10 and 20 pixels from the start give 30.
                totalDelta += cur_touch.position - cur_pos;
                totalTime += Time.deltaTime;
                // When a pinch drops to one finger, cur_pos still holds the pinch midpoint.
                // Rebasing it here stops the camera from jumping on the first single-finger move.
                if (scale_flag)
                {
                    cur_pos = cur_touch.position;
                    scale_flag = false;
                    stop_flag = false;
                    lastSpeed = 0;
                }

                last_pos = cur_touch.position;
                is_last_click_drag = true;
                is_last_zoom_drag = false;
                if (m_hit_trans == null)
                    DragCamera();
                else
                    DragObject();
            }
        }

        if (Input.touchCount == 2)     //双点缩放
        {             
            m_hit_trans = null;
            is_last_click_drag = true;
			is_last_zoom_drag = true;

            stop_flag = false;
            scale_flag = true;
            // When either finger begins, the code records the start positions, the camera size and
            // the world midpoint at the camera's z, plus that midpoint's screen position as the
            // zoom pivot.
            if (Input.GetTouch(1).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Began)  //初始化需要的数据
            {
                totalDelta = Vector2.zero;
                scale_touch_pos1 = Input.GetTouch(0).position;
                begin_pos1 = scale_touch_pos1;
                last_camera_size = cur_camera.orthographicSize;
                scale_screne_pos = Input.GetTouch(1).position;
                begin_pos2 = scale_screne_pos;
                scaleWordPos = (cur_camera.ScreenToWorldPoint(scale_touch_pos1) + cur_camera.ScreenToWorldPoint(scale_screne_pos)) / 2;
                scaleWordPos = new Vector3(scaleWordPos.x, scaleWordPos.y, cur_camera.transform.position.z);
                scale_screne_pos_before = cur_camera.WorldToScreenPoint(scaleWordPos);
                cur_pos = scale_screne_pos_before;
                // The starting separation vector between the fingers; its length is the reference
                // the zoom compares against.
                temPos = scale_screne_pos - scale_touch_pos1;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)   //两点任一点按下移动
            {
                scale_touch_pos1 = Input.GetTouch(0).position;
                scale_screne_pos = Input.GetTouch(1).position;

                end_pos1 = scale_touch_pos1;
                end_pos2 = scale_screne_pos;
                Vector2 distence1 = end_pos1 - begin_pos1;
                Vector2 distence2 = end_pos2 - begin_pos2;
                // The larger finger displacement since the pinch began stands in as the gesture's
                // movement for the release test.
                totalDelta = distence1.magnitude > distence2.magnitude ? distence1 : distence2;
                // last_pos is reused here as the current separation vector between the fingers,
                // not as a screen point.
                last_pos = scale_screne_pos - scale_touch_pos1;
                ScaleAndMoveCamera();
            }
        }

        if (Input.touchCount != 0)
        {
            // Only touch 0's phase is checked, so lifting the second finger of a pinch does not
            // end the gesture here.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if (!is_last_click_drag ||
                    (totalDelta.magnitude < touchClickThreshold
                    && totalTime < touchClickTimehold ) )
                {
                    if (!is_last_zoom_drag)
                    {
                        ray = cur_camera.ScreenPointToRay(Input.GetTouch(0).position);
                        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, m_camera_mask))
                        {
                            hit.collider.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    // reset flag
                    is_last_zoom_drag = false;
                }
                else
                {
                    // Drag flags are cleared only when the last finger lifts. In edit mode, the
                    // end of an object drag is announced with action_move_place_over.
                    if (Input.touchCount == 1)
                    {
                        // reset flag
                        is_last_click_drag = false;
                        is_last_zoom_drag = false;


                        if (m_hit_trans != null && EditModel.isEdit)
                        {
                            MsgManager.Broadcast(MsgHelper.Action(m_scene_plugin, "action_move_place_over"), new Hashtable());
                        }
                        m_hit_trans = null;
                    }
                }

                totalDelta = Vector2.zero;
                totalTime = 0;
            }
        }
        else
        {
            // reset flag
            is_last_click_drag = false;
            is_last_zoom_drag = false;
        }
        }
        else
        {
        // Unlike the touch path, the UI lock is re-evaluated on every mouse press and cleared by a
        // press that misses the UI.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if (m_ui_camera != null)
            {
                ray = m_ui_camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, m_ui_mask))
                {
                    cur_pos = Input.mousePosition;
                    scale_flag = false;
                    stop_flag = false;
                    lastSpeed = 0;
                    is_last_click_on_ui = true;
                }
                else
                {
                    is_last_click_on_ui = false;
                }
            }
        }

        if (is_last_click_on_ui)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))     //单点拖模型或拖动相机    
        {
            stop_flag = false;
            cur_pos = Input.mousePosition;

            ray = cur_camera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, m_camera_mask))
            {
				if (hit.collider.transform.parent.parent.name.Contains("moving_block"))
				{
					m_hit_trans = hit.collider.transform.parent.parent;
					Debug.Log("Begin Drag obj: " + m_hit_trans.name);
				}
				else
				{
					m_hit_trans = null;	
				}
            }else
			{
				m_hit_trans = null;
			}
        }
        else if (Input.GetMouseButton(0))
        {
            last_pos = Input.mousePosition;
            // Any pixel of movement marks a drag, so a mouse click must be released exactly where
            // it was pressed.
            if (last_pos != cur_pos)
            {
                is_last_click_drag = true;
            }

            if (m_hit_trans == null)
                DragCamera();
            else
                DragObject();
        }

        // A right-button press emulates a pinch whose first finger sits fixed at the world
        // origin's screen point. The zoom pivot is halfway between the origin and the cursor.
        if (Input.GetMouseButtonDown(1))             //双点缩放
        {
            stop_flag = false;
            scale_touch_pos1 = cur_camera.WorldToScreenPoint(Vector3.zero);         //缩放原点
            last_camera_size = cur_camera.orthographicSize;
            scale_screne_pos = Input.mousePosition;
            scaleWordPos = (Vector3.zero + cur_camera.ScreenToWorldPoint(scale_screne_pos)) / 2;
            scaleWordPos = new Vector3(scaleWordPos.x, scaleWordPos.y, cur_camera.transform.position.z);      
            scale_screne_pos_before = cur_camera.WorldToScreenPoint(scaleWordPos);
            cur_pos = scale_screne_pos_before;
            temPos = scale_screne_pos - scale_touch_pos1;
        }
        else if (Input.GetMouseButton(1))   //一点变两点
        {
            is_last_click_drag = true;
            scale_screne_pos = Input.mousePosition;
            last_pos = scale_screne_pos - scale_touch_pos1;
            ScaleAndMoveCamera();
        }

        // A left release without movement sends OnClick to the hit collider. Otherwise it ends the
        // drag, announcing the end of an object move in edit mode.
        if (Input.GetMouseButtonUp(0))
        {
            if (!is_last_click_drag)
            { 
                ray = cur_camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, m_camera_mask))
                {
                    hit.collider.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
            }
            else{
                is_last_click_drag = false;

                if (m_hit_trans != null && EditModel.isEdit)
                {
                    MsgManager.Broadcast(MsgHelper.Action(m_scene_plugin, "action_move_place_over"), new Hashtable());
                }
                m_hit_trans = null;
            }
        }
        }
    }

    /// <summary>
    /// Runs after Update's input handling, so the glide and the size easing see that frame's drag
    /// results.
    /// </summary>
    void LateUpdate()
    {
        if (!m_init)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
        if (Input.touchCount == 1)
        {
            cur_touch = Input.GetTouch(0);
            // Starts the glide. The target lies scrollDistance (speed times 0.3 s) further along
            // the last drag step: a speed of 2 units/s carries the camera 0.6 units beyond its
            // position.
            if (cur_touch.phase == TouchPhase.Ended)
            {
                stop_flag = true;
                scrollDistance = lastSpeed * scrollDelayTime;
                lastWordPos = cur_tran.position - lastDirection.normalized * scrollDistance;
            }

            // Repeats Update's rebasing after a pinch, clearing scale_flag once a single finger
            // remains.
            if (scale_flag)
            {
                cur_pos = cur_touch.position;
                scale_flag = false;
                stop_flag = false;
                lastSpeed = 0;
            }
        }
        }
        else
        {
        if (Input.GetMouseButtonUp(0))
        {
            stop_flag = true;
            scrollDistance = lastSpeed * scrollDelayTime;
            lastWordPos = cur_tran.position - lastDirection.normalized * scrollDistance;
        }
        }

        if (stop_flag)
        {
            // Each frame covers 5*deltaTime of the remaining gap, about 8% at 60 fps. Unity's
            // approximate Vector3 equality eventually ends the glide.
            cur_tran.position = Vector3.Lerp(cur_tran.position, lastWordPos, 5 * Time.deltaTime);
            if (cur_tran.position == lastWordPos)
                stop_flag = false;
            CheckPosition();
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
		// While no pinch is held, a size outside [camera_min_size, camera_max_size] eases toward
		// 0.1 inside that range; 0.7 heads for 1.6. ScaleMoveToword keeps the pivot fixed on
		// screen meanwhile.
		if (Input.touchCount < 2)
		{
      		if (cur_camera.orthographicSize < camera_min_size)
        	{
            	cur_camera.orthographicSize = Mathf.Lerp(cur_camera.orthographicSize, camera_min_size + 0.1f, 4 * Time.deltaTime);
            	ScaleMoveToword();
        	}
        	else if (cur_camera.orthographicSize > camera_max_size)
			{
            	cur_camera.orthographicSize = Mathf.Lerp(cur_camera.orthographicSize, camera_max_size - 0.1f, 4 * Time.deltaTime);
            	ScaleMoveToword();
        	}
		}
        }
        else
        {
        if (!Input.GetMouseButton(1))
        {
            if (cur_camera.orthographicSize < camera_min_size)
            {
                cur_camera.orthographicSize = Mathf.Lerp(cur_camera.orthographicSize, camera_min_size + 0.1f, 4 * Time.deltaTime);
                ScaleMoveToword();
            }
            else if (cur_camera.orthographicSize > camera_max_size)
            {
                cur_camera.orthographicSize = Mathf.Lerp(cur_camera.orthographicSize, camera_max_size - 0.1f, 4 * Time.deltaTime);
                ScaleMoveToword();
            }
        }
        }

        // The birds and clouds regenerate only after the size changes by at least 0.1 or the local
        // x or y moves by at least 5 units.
        if (Mathf.Abs(m_last_camera_size - cur_camera.orthographicSize) >= 0.1f ||
            Mathf.Abs(m_last_camera_position.x - cur_tran.localPosition.x) >= 5 ||
            Mathf.Abs(m_last_camera_position.y - cur_tran.localPosition.y) >= 5)
        {
            m_last_camera_position = cur_tran.localPosition;
            m_last_camera_size = cur_camera.orthographicSize; 

            UpdateAnimStatus();

            if (bird_ctl!= null)
            {
                bird_ctl.GenerateItem(cur_tran.localPosition);
            }
            if (cloud_ctl!= null)
            {
                cloud_ctl.GenerateItem(cur_tran.localPosition);
            }
        }
    }

    /// <summary>
    /// Moves the camera against the pointer's world movement so the point under the finger stays
    /// under it. Because the camera is orthographic, the zero z from the Vector2 does not change x
    /// or y.
    /// </summary>
    private void DragCamera()                     //拖动相机
    {
        hitWorldPos = GetComponent<Camera>().ScreenToWorldPoint(last_pos);
        lastWordPos = GetComponent<Camera>().ScreenToWorldPoint(cur_pos);
        lastDirection = hitWorldPos - lastWordPos;
        // The world distance per second of this step, stored for the glide LateUpdate starts on
        // release.
        lastSpeed = lastDirection.magnitude / Time.deltaTime;
        cur_tran.position = cur_tran.position - lastDirection;
        cur_pos = last_pos;

        CheckPosition();
    }

    Vector3 m_object_last_pos;
    /// <summary>
    /// Converts the pointer into the dragged object's parent space and broadcasts
    /// action_move_&lt;object name&gt; with the button and position. It does so only after the
    /// pointer moves more than half a FREE_MAP cell from the last broadcast point.
    /// </summary>
    private void DragObject()
    {

        hitWorldPos = GetComponent<Camera>().ScreenToWorldPoint(last_pos);
        hitWorldPos = m_hit_trans.parent.InverseTransformPoint(hitWorldPos);
       
        if (Mathf.Abs(hitWorldPos.x - m_object_last_pos.x) > Const.FREE_MAP_WIDTH/2 ||
            Mathf.Abs(hitWorldPos.y - m_object_last_pos.y) > Const.FREE_MAP_HEIGHT/2)
        {
            Hashtable hash = new Hashtable();
            hash.Add("button", m_hit_trans);
            hash.Add("pos", hitWorldPos);
            MsgManager.Broadcast(MsgHelper.Action(m_scene_plugin, "action_move_" + m_hit_trans.name), hash);
            m_object_last_pos = hitWorldPos;
        }
    }

	void UpdateAnimStatus()
	{

	}

    /// <summary>
    /// Scales the first BoxCollider under root by 1/960: a box of 1920x1280 gives extents (2,
    /// 1.33). Its center is doubled before scaling.
    /// </summary>
    void CalBounds(GameObject root)
    {
        BoxCollider box = Util.GetOneWidget<BoxCollider>(root.transform);
        m_bound.extents = box.size / ScreenHeight;
        print("[bound.extents]:" + m_bound.extents + "," + ScreenHeight);
        m_bound.center = (box.center * 2) / ScreenHeight;
    }
    /// <summary>
    /// The sign of each axis picks which edge to test. With extents.x 3, center 0 and a half-width
    /// of 2, x stays within [-1, 1].
    /// </summary>
    private void CheckPosition()                              //检查相机位置，防止出范围意外
    {
        if (cur_tran.position.x < 0)
        {
            if (cur_tran.position.x < camera_width_dis - m_bound.extents.x + m_bound.center.x)
            {
                cur_tran.position = new Vector3(camera_width_dis - m_bound.extents.x + m_bound.center.x, cur_tran.position.y, cur_tran.position.z);
            }
        }
        else
        {
            if (cur_tran.position.x > m_bound.extents.x + m_bound.center.x - camera_width_dis)
            {
                cur_tran.position = new Vector3(m_bound.extents.x + m_bound.center.x - camera_width_dis, cur_tran.position.y, cur_tran.position.z);
            }
        }

        if (cur_tran.position.y < 0)
        {
            if (cur_tran.position.y < camera_height_dis - m_bound.extents.y + m_bound.center.y)
            {
                cur_tran.position = new Vector3(cur_tran.position.x, camera_height_dis - m_bound.extents.y + m_bound.center.y, cur_tran.position.z);
            }
        }
        else
        {
            if (cur_tran.position.y > m_bound.extents.y + m_bound.center.y - camera_height_dis)
            {
                cur_tran.position = new Vector3(cur_tran.position.x, m_bound.extents.y + m_bound.center.y - camera_height_dis, cur_tran.position.z);
            }
        }
    }

    /// <summary>
    /// Clamps a position in pixel units, meaning world units times 960. With extents.y 2 and size
    /// 1.5, boundHeight is 1920 and cameraHei is 1440, so y is limited to ±240.
    /// </summary>
    public Vector3 CheckCameraPosition(Vector3 pos)
    {
        //相机高度和宽度  非世界坐标 像素坐标  
        float cameraMaxX = 0;
        float cameraMinX = 0;
        float cameraMaxY = 0;
        float cameraMinY = 0;

        float cameraHei = cur_camera.orthographicSize * ScreenHeight;
        float cameraWid = cur_camera.aspect * cameraHei;

        float boundWidth = m_bound.extents.x * ScreenHeight;
        float boundHeight = m_bound.extents.y * ScreenHeight;

        cameraMaxX = boundWidth / 2 - cameraWid / 2;
        cameraMinX = -cameraMaxX;
        cameraMaxY = boundHeight / 2 - cameraHei / 2;
        cameraMinY = -cameraMaxY;

        if (pos.x < cameraMinX)
        {
            pos.x = cameraMinX;
        }
        else if (pos.x > cameraMaxX)
        {
            pos.x = cameraMaxX;
         
        }
        if (pos.y < cameraMinY)
        {
            pos.y = cameraMinY;
        }else if (pos.y > cameraMaxY)
        {
            pos.y = cameraMaxY;
        }
        return pos;
    }
    /// <summary>
    /// Caches the camera's half-height and half-width in world units from its size and aspect
    /// ratio.
    /// </summary>
    private void SetCameraSize()
    {
        camera_height_dis = cur_camera.orthographicSize;
        camera_width_dis = cur_camera.aspect * camera_height_dis;
    }

    public void SetCameraSize(float size)
    {
        cur_camera.orthographicSize = size;
        SetCameraSize();
    }

    /// <summary>
    /// These are set only by the touch pinch. ScaleMoveToword reads them to add the pan the two
    /// fingers share.
    /// </summary>
    Vector3 begin_pos1;
    Vector3 begin_pos2;
    Vector3 end_pos1;
    Vector3 end_pos2;

    /// <summary>
    /// Spreading the fingers shrinks the size, which zooms in. A 60-pixel gain gives a multiplier
    /// of 2 and a drop of 2*60/1153.8 ≈ 0.104, so size 2 becomes 1.896. Results below 0.7 clamp to
    /// 0.7. A result above camera_scale_max_size or wider than the bounds leaves the size
    /// unchanged.
    /// </summary>
    private void ScaleAndMoveCamera()                  //双点触碰缩放
    {
        scale_length_tmp = last_pos.magnitude - temPos.magnitude;                                                                                   
        scale_size_multi = Mathf.Abs(scale_length_tmp / 30);               //用于增大changeMultiple出现的缩放
        scale_temp_size = last_camera_size - scale_size_multi * (scale_length_tmp / cur_max_length);
        if (scale_temp_size < camera_scale_min_size)
        {
            cur_camera.orthographicSize = camera_scale_min_size;
        }
        else if (scale_temp_size <= camera_scale_max_size
            && scale_temp_size <= m_bound.extents.y
            && cur_camera.aspect * scale_temp_size <= m_bound.extents.x)
        {
            cur_camera.orthographicSize = scale_temp_size;
        }
        ScaleMoveToword();
    }

    /// <summary>
    /// Shifts the camera's screen position by the pivot's screen drift after zooming, so the pivot
    /// stays put.
    /// </summary>
    private void ScaleMoveToword()
    {
        get_new_camera_pos = cur_camera.WorldToScreenPoint(cur_camera.transform.position);
        scale_screne_pos_after = cur_camera.WorldToScreenPoint(scaleWordPos);
        get_new_camera_pos += scale_screne_pos_after - scale_screne_pos_before;

        Vector2 change1 = begin_pos1 - end_pos1;
        Vector2 change2 = begin_pos2 - end_pos2;
        float tmpx_r = change1.x;
        float tmpy_r = change1.y;
        float tmpx_l = change2.x;
        float tmpy_l = change2.y;

        // Each axis pans only when both fingers moved the same way, and by the smaller amount:
        // changes of 30 and 10 give 10, while 30 and -10 give 0. Since change is begin minus end,
        // the view follows the fingers.
        float tmpx = 0;
        if(tmpx_r * tmpx_l > 0)
        { 
            if(tmpx_r > 0)
            {
                tmpx = tmpx_r > tmpx_l ? tmpx_l : tmpx_r;
            }else{
                tmpx = tmpx_r > tmpx_l ? tmpx_r : tmpx_l;
            }
        }
         
        float tmpy = 0;
        if(tmpy_r * tmpy_l > 0)
        { 
            if(tmpy_r > 0)
            {
                tmpy = tmpy_r > tmpy_l ? tmpy_l : tmpy_r;
            }else{
                tmpy = tmpy_r > tmpy_l ? tmpy_r : tmpy_l;
            }
        }
        get_new_camera_pos.x += tmpx;
        get_new_camera_pos.y += tmpy;
        // Converts back to world space, then refreshes the half-sizes before clamping so the
        // bounds match the new zoom.
        cur_camera.transform.position = cur_camera.ScreenToWorldPoint(get_new_camera_pos);
        SetCameraSize();
        CheckPosition();
    }

}
