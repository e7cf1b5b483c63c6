/*
 * Drives an orthographic world-map camera from touch input on iOS and Android and from the mouse
 * elsewhere. One finger or the left button drags the map, two fingers pinch-zoom and pan, and a
 * short release is raycast against the map layer and broadcast as a road, block or server-map
 * click. Update reads input and tells drags from taps, LateUpdate runs the inertial glide after a
 * release and springs an over-zoomed camera back, and FixedUpdate eases toward a follow target
 * until a drag cancels it. When the view moves far enough, it broadcasts its position relative to
 * the current city or server tile, requests the visible cell range and rebuilds the visible cells.
 * InitWorldMap must run before the first Update, because it caches the transform, camera and masks
 * everything else uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapCamera : MonoBehaviour
{

    /// <summary>
    /// Compared with the length of the accumulated drag vector in screen pixels; at release, the
    /// tap test also needs totalTime, in seconds, to be under touchClickTimehold.
    /// </summary>
    public float touchClickThreshold = 10f;         //手指拖拽超过这个范围才算移动，小于这个范围可以看成是点击
    public float touchClickTimehold = 0.2f;           //点击的时间条件
    [HideInInspector]
    private bool is_last_click_drag = false;//记录上一次是否是完整的移动操作
    [HideInInspector]
    private bool is_last_click_on_ui = false;//记录上一次点击是否在UI上
    /// <summary>
    /// Map size in cells and cell size in local units; CheckPosition limits the camera to (size -
    /// 1) * cell on each axis, and Update rebuilds cells after a move of one cell.
    /// </summary>
    private float WorldMapWidth = 800f;
    private float WorldMapHeight = 800f;
    private float MapCellWidth = 120f;
    private float MapCellHeight = 80f;


    /// <summary>
    /// Static, so every instance shares it: it caps the world-space step of one drag frame and the
    /// speed handed to the inertial glide.
    /// </summary>
    [HideInInspector]
    public static float m_drag_max_speed = 0.15f;


    private Camera ui_camera;                    //用于暂时存放uiCamera
    private static int WORLD_MAP_LAYER = 9;       //地图的sortingLayer，用于射线检测只处理Layer等于Define.WORLD_MAP_LAYER的结果

    /// <summary>
    /// Only bit 9 is set; InitWorldMap ANDs it with the camera's culling mask, so map taps hit
    /// layer 9 only when this camera renders that layer.
    /// </summary>
    private LayerMask eventReceiverMask = 1 << WORLD_MAP_LAYER; //只处理Layer等于Define.WORLD_MAP_LAYER的结果

    private int mask;                               //射线层数遮罩
    private int ui_mask;                            //ui的遮罩

    private Ray ray;                            //检测点击到的点
    private RaycastHit hit;                     //射线检测到的结果   
    private Vector2 scale_screne_pos;           //屏幕缩放后的坐标
    private Vector2 scale_screne_pos_after;     //缩放后的屏幕点击坐标
    private Vector2 scale_screne_pos_before;    //缩放前的屏幕点击坐标
    private Vector2 scale_screne_pos_last;      //缩放前的上一个屏幕坐标
    private Vector2 scale_touch_pos1;
    private Vector3 scaleWordPos;               //两个手指触控点的 中心点

    private bool stop_flag = false;                 //惯性拖动标志     
    private bool scale_flag = false;                //捏大缩小标志(移动时用到)

    /// <summary>
    /// Orthographic size at pinch start; ScaleAndMoveCamera scales from this value each frame, not
    /// from the previous frame's size.
    /// </summary>
    private float last_camera_size;
    private float scale_size_multi;                 //用来处理拉近和拉伸地图的效果（整体捏大缩小时使用）
    private float cur_max_length;             //当前触控点到屏幕中心的最大距离
    private float scale_length_tmp;                 //缩放时两间距的差值
    private float scale_temp_size;                  //缩放计算前的缓存值

    private Vector2 get_new_camera_pos;             //以左下角为0点的坐标系下摄像机应该处在的位置
    private Vector2 get_old_camera_pos;             //以左下角为0点的坐标系下摄像机原来的位置
    /// <summary>
    /// Gesture distance and time for the tap test; they are reset on each touch Began and after a
    /// single-finger release.
    /// </summary>
    private Vector2 totalDelta = new Vector2();
    /// <summary>
    /// World-space step of the last drag frame; the glide runs opposite to it, and a non-zero value
    /// marks that a drag really moved the camera.
    /// </summary>
    private Vector3 lastDirection = new Vector3();
    /// <summary>
    /// Drag speed in world units per second from DragCamera; zero means a release starts no glide.
    /// </summary>
    private float lastSpeed = 0f;
    private float totalTime = 0f;
    /// <summary>
    /// Pinch finger positions at start and in the current frame, in screen pixels; ScaleMoveToword
    /// pans by their displacements.
    /// </summary>
    private Vector3 begin_pos1;
    private Vector3 begin_pos2;
    private Vector3 end_pos1;
    private Vector3 end_pos2;
    private Vector2 cur_pos = new Vector2();
    private Vector2 last_pos = new Vector2();
    private Vector2 temPos = new Vector2();
    private Vector3 hitWorldPos = new Vector3();
    private Vector3 lastWordPos = new Vector3();

    private Vector3 lastLocalPos = new Vector3();

    private Transform cur_tran;
    private Touch cur_touch;
    private Camera cur_camera;
    private float scrollDistance;


    private Vector2 min_v;
    private Vector2 max_v;

    public MapBlockCreate m_world_map_under;
    public MapBlockCreate m_world_map_creat;

    private CloudBirdAniControl bird_ctl;
    private CloudBirdAniControl cloud_ctl;
    /// <summary>
    /// Seconds of travel at release speed that the glide covers: a speed of 4 units/s gives a
    /// 1.6-unit glide.
    /// </summary>
    private float scrollDelayTime = 0.4f;  //滑屏的宽限时间



    /// <summary>
    /// A pinch may reach 0.7 * camera_min_size (0.56); once it ends, LateUpdate eases the size back
    /// toward camera_min_size + 0.1.
    /// </summary>
    private float camera_min_size = 0.8f;
    private float camera_max_size = 1.5f;
    /// <summary>
    /// Camera-center cell at the last map fetch; CalculateNetGetDistance measures movement from
    /// here.
    /// </summary>
    private Coord last_net_get_center = new Coord();

    /// <summary>
    /// Static; it is created, and replaced, only when a type-0 map is initialised.
    /// </summary>
    public static GameObjectPool m_gameobject_pool;

    /// <summary>
    /// Local camera position at the last SetWorldMap, the reference for Update's one-cell test.
    /// </summary>
    private Vector3 m_last_camera_pos = new Vector3();
    /// <summary>
    /// The same instance is cleared, refilled and broadcast on each CalDistanceFromCity call, so
    /// listeners all receive this one object.
    /// </summary>
    private Hashtable m_pos_hash = new Hashtable();


    private int m_map_type;
    private float m_drag_speed;

    //重构
    private Transform m_follow_target_trans = null;
    private bool m_is_following;
    private Vector3 m_follow_offset = Vector3.zero;
    /// <summary>
    /// Lerp rate per second used by FixedUpdate while following.
    /// </summary>
    public float m_follow_smothing = 5f;
    //end

    public void InitWorldMap(int width, int height, int block_width, int block_height, int map_type = 0)
    {
        WorldMapWidth = width;
        WorldMapHeight = height;
        MapCellWidth = block_width;
        MapCellHeight = block_height;
        m_map_type = map_type;
        cur_tran = transform;
        if (cur_camera == null)
        {
            cur_camera = GetComponent<Camera>();
        }
        // Fixed divisor (about 1153.8) in the pinch zoom formula of ScaleAndMoveCamera.
        cur_max_length = Mathf.Sqrt(1331200f);

        mask = cur_camera.cullingMask & eventReceiverMask;
        ui_camera = UICameraManeger.GetInstance().GetUICamera();
        // Sets each layer bit from CAMERA_BEGIN_LAYER up to, but not including, CAMERA_END_LAYER;
        // ORing gives the same mask if this runs again.
        for (var i = UICameraManeger.CAMERA_BEGIN_LAYER; i < UICameraManeger.CAMERA_END_LAYER; i++)
        {
            ui_mask = (1 << i) | ui_mask;
        }

        m_last_camera_pos = cur_tran.localPosition;

        if (map_type == 0)
        {
            //农场
            m_gameobject_pool = new GameObjectPool();
            m_gameobject_pool.Init(Util.GetTrans(cur_tran.parent, "map_free_root"));
        }

        bird_ctl = new CloudBirdAniControl();
        cloud_ctl = new CloudBirdAniControl();
        // Bird and cloud spawners receive the view size scaled by the orthographic size at this
        // moment.
        Vector2 cam_size = new Vector2(960f * cur_camera.orthographicSize, 640f * cur_camera.orthographicSize);
        Transform ani_root = Util.GetTrans(cur_tran.parent, "BirdCloudAniRoot");


        bird_ctl.Init(ani_root, cam_size, 0, 10, 3, 0.6f);
        cloud_ctl.Init(ani_root, cam_size, 1, 10, 2, 2f);
    }

    public void SetMapSize(int width, int height)
    {
        // Only the bounds change; cell sizes stay, and the camera is clamped to the new bounds at
        // once.
        WorldMapWidth = width;
        WorldMapHeight = height;
        CheckPosition();
    }

    void Update()
    {
        // Fetched again each frame while it is still null.
        if (ui_camera == null)
        {
            ui_camera = UICameraManeger.GetInstance().GetUICamera();
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount != 0)
            {
                cur_touch = Input.GetTouch(0);
                if (cur_touch.phase == TouchPhase.Began)
                {
                    if (ui_camera != null)
                    {
                        ray = ui_camera.ScreenPointToRay(cur_touch.position);
                        // A finger landing on a UI collider belongs to the UI: drag state is reset
                        // and the frame ends, and is_last_click_on_ui keeps the map ignoring the
                        // gesture until every finger has lifted.
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ui_mask))
                        {
                            cur_pos = cur_touch.position;
                            scale_flag = false;
                            stop_flag = false;
                            lastSpeed = 0f;
                            is_last_click_drag = true;
                            is_last_click_on_ui = true;
                            return;
                        }
                    }
                }
            }
            else
            {
                // Only a frame with no touches clears the UI claim.
                is_last_click_on_ui = false;
            }

            if (is_last_click_on_ui)
            {
                //如果上一次点击在UI上，这次还没点击UI（即在操作地图）不处理任何事，这是为了避免点击UIHitTest失败时候被零散的各种碎片操作所干扰。
                return;
            }
            //拖动地图
            if (Input.touchCount == 1)
            {
                stop_flag = false;
                cur_touch = Input.GetTouch(0);

                if (cur_touch.phase == TouchPhase.Began)
                {
                    // Touch-down starts a new gesture; cur_pos is the reference for both the drag
                    // and the tap test.
                    cur_pos = cur_touch.position;
                    lastDirection = Vector3.zero;
                    lastSpeed = 0f;
                    totalTime = 0;
                    totalDelta = Vector2.zero;
                }
                else if (cur_touch.phase == TouchPhase.Moved)
                {
                    //累计移动距离
                    totalDelta += cur_touch.position - cur_pos;
                    // Each Moved frame adds the offset from cur_pos; cur_pos stays at the
                    // touch-down point until the first drag frame, after which DragCamera moves it
                    // along with each position.
                    totalTime += Time.deltaTime;

                    if (totalDelta.magnitude > touchClickThreshold)
                    {
                        // After a pinch, the remaining finger restarts from where it is, so the
                        // first drag does not jump from the old pinch reference.
                        if (scale_flag)
                        {
                            //类似Began
                            cur_pos = cur_touch.position;
                            scale_flag = false;
                            stop_flag = false;
                            lastSpeed = 0f;
                        }
                        is_last_click_drag = true;
                        last_pos = cur_touch.position;
                        DragCamera();
                        // The position is broadcast only when this frame's drag produced a
                        // non-zero step.
                        if (lastDirection != Vector3.zero)
                        {
                            CalDistanceFromCity();
                        }
                    }
                }
            }
            //-------------

            //放大缩小地图(整个地图的大小) 
            if (Input.touchCount == 2)
            {
                is_last_click_drag = true;
                stop_flag = false;
                scale_flag = true;

                //只是两个手都按下时才算是开始捏的操作，之前那样写只有一个会触发一次，然后两个还得在按下时会跳帧
                if (Input.GetTouch(1).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // Records both fingers, the starting size and the world point midway between
                    // them, given the camera's z; the screen position of that point at pinch start
                    // anchors ScaleMoveToword.
                    scale_touch_pos1 = Input.GetTouch(0).position;
                    begin_pos1 = scale_touch_pos1;
                    last_camera_size = cur_camera.orthographicSize;

                    scale_screne_pos = Input.GetTouch(1).position;
                    begin_pos2 = scale_screne_pos;

                    scaleWordPos = (cur_camera.ScreenToWorldPoint(scale_touch_pos1) + cur_camera.ScreenToWorldPoint(scale_screne_pos)) / 2;

                    scaleWordPos = new Vector3(scaleWordPos.x, scaleWordPos.y, cur_camera.transform.position.z);

                    scale_screne_pos_before = cur_camera.WorldToScreenPoint(scaleWordPos);

                    //以下解决一次拖动后没有移动是不能双击缩放的问题
                    cur_pos = scale_screne_pos_before;

                    //屏幕上两个触控点位置差
                    temPos = scale_screne_pos - scale_touch_pos1;
                    totalTime = 0f;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    end_pos1 = Input.GetTouch(0).position;
                    end_pos2 = Input.GetTouch(1).position;
                    Vector2 distence1 = end_pos1 - begin_pos1;
                    Vector2 distence2 = end_pos2 - begin_pos2;
                    // The larger of the two finger displacements serves as the gesture distance.
                    totalDelta = distence1.magnitude > distence2.magnitude ? distence1 : distence2;
                    last_pos = end_pos2 - end_pos1;
                    // Zoom runs first and pan second, because ScaleMoveToword measures how the new
                    // size moved the midpoint on screen.
                    ScaleAndMoveCamera();
                    ScaleMoveToword();
                }
            }

            if (Input.touchCount != 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    // A release counts as a tap if no drag happened, or if the gesture was not a
                    // pinch and stayed under both the distance and the time limits. The tap is then raycast against
                    // the map layer only.
                    if (!is_last_click_drag || (!scale_flag && totalDelta.magnitude < touchClickThreshold && totalTime < touchClickTimehold))
                    {
                        if (ui_camera != null)
                        {
                            // The tap ray goes through the map camera; ui_camera is only tested
                            // for null.
                            ray = cur_camera.ScreenPointToRay(Input.GetTouch(0).position);
                            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
                            {
                                HandleClickBlock(hit);
                            }
                        }
                    }
                    else if (Input.touchCount == 1)
                    {
                        // A finished drag clears the flag only when the last finger lifts, so
                        // lifting one finger of a pinch leaves it set.
                        is_last_click_drag = false;
                    }
                    // Lifting one finger of a pinch keeps the pinch distance, so the last finger's
                    // release is not read as a tap.
                    if (Input.touchCount == 1)
                    {
                        totalDelta = Vector2.zero;
                        totalTime = 0;
                    }
                }
            }
            else
            {
                is_last_click_drag = false;
            }

            // This also catches movement from the glide and following: once the center cell has
            // moved far enough since the last fetch, listeners get the new position and the
            // visible range is requested.
            if (CalculateNetGetDistance())
            {
                CalDistanceFromCity();
                LogicGetMapCell();
                last_net_get_center = m_world_map_creat.GetCurCameraCenter();
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButton(0))
            {
                // Any left-button state over the UI ends the frame, so a press, hold or release
                // there never reaches the map.
                ray = ui_camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, ui_mask))
                {
                    cur_pos = Input.mousePosition;
                    scale_flag = false;
                    stop_flag = false;
                    lastSpeed = 0f;
                    return;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                stop_flag = false;
                cur_pos = Input.mousePosition;
                // Here the flag marks a left press that began off the UI; it gates the drag below
                // and the click on release.
                is_last_click_on_ui = true;
            }
            else if (Input.GetMouseButton(0) && is_last_click_on_ui)
            {
                last_pos = Input.mousePosition;
                DragCamera();
                if (lastDirection != Vector3.zero)
                {
                    CalDistanceFromCity();
                    is_last_click_drag = true;
                }
            }

            if (Input.GetMouseButtonDown(1))
            {
                stop_flag = false;
                scale_touch_pos1 = Vector2.zero;
                last_camera_size = cur_camera.orthographicSize;

                // Stores a pinch reference with the first point at screen origin and the midpoint
                // halfway between the world origin and the mouse's world point.
                scale_screne_pos = Input.mousePosition;
                scaleWordPos = (Vector3.zero + cur_camera.ScreenToWorldPoint(scale_screne_pos)) / 2;
                scaleWordPos = new Vector3(scaleWordPos.x, scaleWordPos.y, cur_camera.transform.position.z);
                scale_screne_pos_before = cur_camera.WorldToScreenPoint(scaleWordPos);
                cur_pos = scale_screne_pos_before;

                temPos = scale_screne_pos - scale_touch_pos1;
            }
            if (Input.GetMouseButtonUp(0))
            {
                // A release is a click only if the press began off the UI and no drag moved the
                // camera.
                if (!this.is_last_click_drag && this.is_last_click_on_ui)
                {
                    ray = cur_camera.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
                    {
                        HandleClickBlock(hit);
                    }
                }
                else
                {
                    is_last_click_drag = false;
                }
                is_last_click_on_ui = false;
            }


            if (CalculateNetGetDistance())
            {
                CalDistanceFromCity();
                LogicGetMapCell();
                last_net_get_center = m_world_map_creat.GetCurCameraCenter();
            }
        }

        // Rebuilds the visible cells once the camera has moved more than one cell width or height
        // from the last rebuild; frames that returned early for the UI skip this.
        if (Mathf.Abs(cur_tran.localPosition.x - m_last_camera_pos.x) > MapCellWidth
              || Mathf.Abs(cur_tran.localPosition.y - m_last_camera_pos.y) > MapCellHeight
            )
        {
            SetWorldMap();
        }
    }

    private void HandleClickBlock(RaycastHit hit)
    {
        // Listeners get null under map_task or block when the hit object has no WorldMapArrow or
        // CellControl on itself or a parent.
        Hashtable hash = new Hashtable();

        if (m_map_type == 0)
        {
            // On the type-0 map, colliders whose name contains "road" raise a map-task click
            // instead of a block click.
            if (hit.collider.gameObject.name.Contains("road"))
            {
                WorldMapArrow map_task = hit.transform.GetComponentInParent<WorldMapArrow>();
                Transform tran = null;
                if (map_task != null)
                {
                    tran = map_task.transform;
                }
                hash.Add("map_task", tran);
                MsgManager.Broadcast(MsgHelper.Action("WorldMap", "action_map_task_click"), hash);

            }
            else
            {

                CellControl block = hit.transform.GetComponentInParent<CellControl>();

                GameObject go = null;
                if (block != null)
                {
                    go = block.gameObject;
                }

                hash.Add("block", go);
                MsgManager.Broadcast(MsgHelper.Action("WorldMap", "action_block_click"), hash);
            }
        }
        else
        {
            // Every other map type broadcasts under ServerMap instead of WorldMap.
            CellControl block = hit.transform.GetComponentInParent<CellControl>();

            GameObject go = null;
            if (block != null)
            {
                go = block.gameObject;
            }

            hash.Add("block", go);
            MsgManager.Broadcast(MsgHelper.Action("ServerMap", "action_block_click"), hash);
        }

    }

    //检测是否移动了两个区域，如果是则获取地图
    private bool CalculateNetGetDistance()
    {
        Coord CenterCoord = m_world_map_creat.GetCurCameraCenter();
        float cel_width = CenterCoord.m_x - last_net_get_center.m_x;
        float cel_height = CenterCoord.m_y - last_net_get_center.m_y;
        // Differences are signed, so the first two tests fire only for moves toward larger
        // coordinates, while the squared test catches both directions: +5 in x fires, -5 in x
        // gives 25 and does not, -6 gives 36 and does.
        if (cel_width > 4 || cel_height > 5 || (cel_width * cel_width + cel_height * cel_height) > 25)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetCameraLastPos()
    {
        // Resets the fetch reference to the current center without fetching, so the next fetch
        // waits for a fresh move past the thresholds.
        last_net_get_center = m_world_map_creat.GetCurCameraCenter();
    }

    public void CalDistanceFromCity()
    {
        m_pos_hash.Clear();
        if (m_pos_hash.Contains("cur_pos"))
        {
            m_pos_hash.Remove("cur_pos");
        }
        m_pos_hash.Add("cur_pos", m_world_map_creat.GetCurCameraCenter());

        // A map type other than 0 or 1 keeps this default Coord.
        Coord city_cell_pos = new Coord();


        if (m_map_type == 0)
        {
            city_cell_pos = CityModel.GetCurrCoord();
        }
        else if (m_map_type == 1)
        {
            city_cell_pos = ServerModel.GetCurrTile().m_tile_coord;
        }

        // The city cell is converted to a map-local position with z of 0.
        Vector3 localPos = m_world_map_creat.CoordToLocalPos(new Vector3(city_cell_pos.m_x, city_cell_pos.m_y, 0));

        if (m_pos_hash.Contains("cur_city_pos"))
        {
            m_pos_hash.Remove("cur_city_pos");
        }
        m_pos_hash.Add("cur_city_pos", city_cell_pos);
        m_pos_hash.Add("cur_city_local_pos", localPos);
        m_pos_hash.Add("cur_center_local_pos", cur_tran.localPosition);

        MsgManager.Broadcast(MsgHelper.Action("system", "action_camera_drag"), m_pos_hash);
    }

    void LateUpdate()
    {
       
        //如果不在拖动，并且拖动速度不为0，则开始停止拖动灭有完全结束，如果速度小于0（设备原因）或者在缩放中，则直接完全停止
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount == 1)
            {
                cur_touch = Input.GetTouch(0);
                // Releasing a single finger after a drag starts the glide: a lastSpeed of 4 gives
                // scrollDistance 1.6, and the target is the current position moved 1.6 units
                // against lastDirection, turned into parent space with InverseTransformVector.
                if (cur_touch.phase == TouchPhase.Ended && lastSpeed != 0)
                {
                    stop_flag = true;
                    scrollDistance = lastSpeed * scrollDelayTime;
                    lastWordPos = cur_tran.position - lastDirection.normalized * scrollDistance;
                    lastLocalPos = cur_tran.parent.InverseTransformVector(lastWordPos);
                }
                // With one finger left after a pinch, the drag restarts from that finger so no
                // glide or jump carries over.
                if (scale_flag)
                {
                    //类似Began
                    cur_pos = cur_touch.position;
                    scale_flag = false;
                    stop_flag = false;
                    lastSpeed = 0f;
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0) && lastSpeed != 0)
            {
                stop_flag = true;
                scrollDistance = lastSpeed * scrollDelayTime;
                lastWordPos = cur_tran.position - lastDirection.normalized * scrollDistance;
                lastLocalPos = cur_tran.parent.InverseTransformVector(lastWordPos);
            }
        }

        //慢下来,当低于0.1f时地图的惯性滚动将近似结束
        if (stop_flag)
        {
            // Each frame covers 5 * deltaTime of the remaining gap, about 8% at 60 fps, so the
            // glide slows as it nears the target.
            cur_tran.localPosition = Vector3.Lerp(cur_tran.localPosition, lastLocalPos, 5f * Time.deltaTime);
            // The position is broadcast only every fifth frame during the glide.
            if (Time.frameCount % 5 == 0)
            {
                CalDistanceFromCity();
            }
            // The glide ends when x and y are both within 0.01 of the target.
            if (CheckEqual(cur_tran.localPosition, lastLocalPos))
            {
                stop_flag = false;
            }
            CheckPosition();
        }



        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            //-------
            if (Input.touchCount < 2 && cur_camera.orthographicSize < camera_min_size)
            {
                cur_camera.orthographicSize = Mathf.Lerp(cur_camera.orthographicSize, camera_min_size + 0.1f, 4 * Time.deltaTime);
                CheckPosition();
            }
            //-------
        }
        else
        {
            // On desktop, a held right button holds off the spring-back.
            if (!Input.GetMouseButton(1))
            {
                if (cur_camera.orthographicSize < camera_min_size)
                {
                    cur_camera.orthographicSize = Mathf.Lerp(cur_camera.orthographicSize, camera_min_size + 0.1f, 4 * Time.deltaTime);
                    CheckPosition();
                }
            }
        }
    }


    /// <summary>
    /// 拖动事件响应.
    /// </summary>
    void DragCamera()
    {
        // Both points go through the same camera, so the difference is the world distance the
        // pointer moved since cur_pos.
        hitWorldPos = this.GetComponent<Camera>().ScreenToWorldPoint(last_pos);
        lastWordPos = this.GetComponent<Camera>().ScreenToWorldPoint(cur_pos);

        lastDirection = hitWorldPos - lastWordPos;
        m_drag_speed = lastDirection.magnitude;
        // Steps longer than m_drag_max_speed are scaled down to it: a 0.3-unit step becomes 0.15.
        if (m_drag_speed>m_drag_max_speed)
        {
            lastDirection *= m_drag_max_speed / m_drag_speed;
        }

        //保持速度不影响帧率
        lastSpeed = Mathf.Min(lastDirection.magnitude * 0.8f, m_drag_max_speed) / Time.deltaTime;


        //相机反方向位移
        cur_tran.position = cur_tran.position - lastDirection;

        //避免单次拖动（单次拖动只产生很小的移动点），不断拖动（每次都进入drag功能，不进入惯性滑动）
        cur_pos = last_pos;
        CheckPosition();
    }

    public void CheckPosition()
    {
        // The lower x bound tests world x, the upper bound local x: with default sizes, local x is
        // capped at 799 * 120 = 95880.
        if (cur_tran.position.x < 0)
        {
            cur_tran.localPosition = new Vector3(0, cur_tran.localPosition.y, cur_tran.localPosition.z);
        }
        else if (cur_tran.localPosition.x > (WorldMapWidth - 1) * MapCellWidth)
        {
            cur_tran.localPosition = new Vector3((WorldMapWidth - 1) * MapCellWidth, cur_tran.localPosition.y, cur_tran.localPosition.z);
        }
        // The map extends into negative y: with world y below 0, local y is kept at or above -(H -
        // 1) * cellH, and any world y of 0 or more snaps local y to 0.
        if (cur_tran.position.y < 0)
        {
            if (cur_tran.localPosition.y < -(WorldMapHeight - 1) * MapCellHeight)
            {
                cur_tran.localPosition = new Vector3(cur_tran.localPosition.x, -(WorldMapHeight - 1) * MapCellHeight, cur_tran.localPosition.z);
            }
        }
        else
        {
            cur_tran.localPosition = new Vector3(cur_tran.localPosition.x, 0, cur_tran.localPosition.z);
        }
    }

    private void ScaleAndMoveCamera()
    {
        // A positive difference means the fingers spread, which lowers the orthographic size and
        // zooms in.
        scale_length_tmp = last_pos.magnitude - temPos.magnitude;

        scale_size_multi = Mathf.Abs(scale_length_tmp / 30f);
        // The change grows with the square of the difference: a 60-pixel spread gives 2 * 60 /
        // 1153.8 ≈ 0.104, taking size 1.0 to about 0.896.
        scale_temp_size = last_camera_size - scale_size_multi * (scale_length_tmp / cur_max_length);

        // Clamped to [0.7 * camera_min_size, camera_max_size], that is [0.56, 1.5].
        if (scale_temp_size < camera_min_size * 0.7f)
        {
            cur_camera.orthographicSize = camera_min_size * 0.7f;
        }
        else if (scale_temp_size > camera_max_size)
        {
            cur_camera.orthographicSize = camera_max_size;
        }
        else
        {
            cur_camera.orthographicSize = scale_temp_size;
        }

        CheckPosition();
    }

    private void ScaleMoveToword()
    {
        get_new_camera_pos = this.GetComponent<Camera>().WorldToScreenPoint(this.transform.position);
        scale_screne_pos_after = cur_camera.WorldToScreenPoint(scaleWordPos);
        // Shifts the camera's screen point by how far the pinch midpoint has drifted on screen
        // since pinch start, which keeps that world point near the fingers as the size changes.
        get_new_camera_pos += scale_screne_pos_after - scale_screne_pos_before;

        float deltai_x = (begin_pos1 - end_pos1).x;
        float deltai_y = (begin_pos1 - end_pos1).y;
        float deltai2_x = (begin_pos2 - end_pos2).x;
        float deltai2_y = (begin_pos2 - end_pos2).y;

        float deltai = 0f;
        float deltai2 = 0f;

        // On each axis the camera pans only if both fingers moved the same way, and by the smaller
        // displacement: begin - end of 40 and 25 gives 25, while 30 and -20 gives no pan.
        if (deltai_x * deltai2_x > 0)
        {
            if (deltai_x > 0)
            {
                deltai = deltai_x > deltai2_x ? deltai2_x : deltai_x;
            }
            else
            {
                deltai = deltai_x > deltai2_x ? deltai_x : deltai2_x;
            }
        }

        if (deltai_y * deltai2_y > 0)
        {
            if (deltai_y > 0)
            {
                deltai2 = deltai_y > deltai2_y ? deltai2_y : deltai_y;
            }
            else
            {
                deltai2 = deltai_y > deltai2_y ? deltai_y : deltai2_y;
            }
        }

        get_new_camera_pos.x += deltai;
        get_new_camera_pos.y += deltai2;

        cur_camera.transform.position = cur_camera.ScreenToWorldPoint(get_new_camera_pos);

        CheckPosition();
    }

    private Vector2 ScreenPointToCellPos(Vector2 cur_screen_pos)
    {
        Vector3 WorldPosition = this.GetComponent<Camera>().ScreenToWorldPoint(cur_screen_pos);
        Vector3 hitPosition = cur_tran.parent.InverseTransformPoint(WorldPosition);
        // Rounds half-cell boundaries down: local x 300 with width 120 gives ceil(2.0) = 2, and x
        // 310 gives ceil(2.08) = 3; y is negated because rows grow downward.
        int x = Mathf.CeilToInt(hitPosition.x / m_world_map_creat.CellWidth - 0.5f);
        int y = Mathf.CeilToInt(-hitPosition.y / m_world_map_creat.CellHeight - 0.5f);
        Vector2 _new_pos = new Vector2(x, y);
        return _new_pos;
    }

    public void LogicGetMapCell()
    {
        // Bird and cloud spawns are refreshed on every fetch, for any map type.
        bird_ctl.GenerateItem(cur_tran.localPosition);
        cloud_ctl.GenerateItem(cur_tran.localPosition);
        if (m_map_type == 0)
        {
            // The top-left screen corner gives the smallest cell, the bottom-right the largest.
            min_v = ScreenPointToCellPos(new Vector3(0, Screen.height, 0));
            max_v = ScreenPointToCellPos(new Vector3(Screen.width, 0, 0));
            AdjustCoord(ref min_v);
            AdjustCoord(ref max_v);
            MapModel.Request((int)min_v.x, (int)max_v.x, (int)min_v.y, (int)max_v.y);
            int x, y;
            // The lake request caps both axes at 799.
            x = max_v.x > 799 ? 799 : (int)max_v.x;
            y = max_v.y > 799 ? 799 : (int)max_v.y;

            MapCreater.RequestLake(new Coord(x, y));

        }
    }

    private void AdjustCoord(ref Vector2 pos)
    {
        // The int cast truncates toward zero, so -3 becomes 1 but -0.5 stays; values above the map
        // size, such as 812 for width 800, become the size.
        pos.x = (int)pos.x < 0 ? 1 : pos.x;
        pos.x = (int)pos.x > WorldMapWidth ? WorldMapWidth : pos.x;
        pos.y = (int)pos.y < 0 ? 1 : pos.y;
        pos.y = (int)pos.y > WorldMapHeight ? WorldMapHeight : pos.y;
    }


    private void SetWorldMap()
    {
        m_world_map_creat.CalCellByCamera();
        SetWorldMapUnder();
        // Becomes the new reference for Update's one-cell test.
        m_last_camera_pos = cur_tran.localPosition;
    }

    private void SetWorldMapUnder()
    {
        if (m_world_map_under != null)
        {
            //先把UI 的相机设为地图相机的位置，给CalCellByCamera使用
            m_world_map_under.m_camera.localPosition = cur_tran.localPosition;
            //解决部分格子的问题
            m_world_map_under.CalCellByCamera();
        }
    }

    public void InitCameraPos(Coord camera_coordinate)
    {
        // Places the camera at column (m_x - 0.5) * CellWidth and row -(m_y - 1) * CellHeight:
        // coord (10, 4) with cells 120 by 80 gives (1140, -240).
        cur_tran.localPosition = new Vector3(camera_coordinate.m_x * m_world_map_creat.CellWidth - 0.5f * m_world_map_creat.CellWidth, -(camera_coordinate.m_y - 1) * m_world_map_creat.CellHeight, cur_tran.localPosition.z);

        if (m_world_map_creat != null)
        {
            m_world_map_creat.CalCellByCamera();
        }

        //解决部分格子的问题
        if (m_world_map_under != null)
        {
            m_world_map_under.CalCellByCamera();
        }
    }

    public void InitCameraOffPos(Coord camera_coordinate)
    {
        // Same column as InitCameraPos, but the -(m_y - 6) term puts the camera five cell heights
        // higher.
        cur_tran.localPosition = new Vector3(camera_coordinate.m_x * m_world_map_creat.CellWidth - 0.5f * m_world_map_creat.CellWidth, -(camera_coordinate.m_y - 6) * m_world_map_creat.CellHeight, cur_tran.localPosition.z);

        if (m_world_map_creat != null)
        {
            m_world_map_creat.CalCellByCamera();
        }

        //解决部分格子的问题
        if (m_world_map_under != null)
        {
            m_world_map_under.CalCellByCamera();
        }
    }

    private Vector3 SetIntVector3(Vector3 pos)
    {
        // Casts truncate toward zero: (-1.7, 2.9, 0) becomes (-1, 2, 0).
        pos = new Vector3((int)(pos.x), (int)(pos.y), (int)(pos.z));
        return pos;
    }

    private bool CheckEqual(Vector3 va, Vector3 vb)
    {
        // Compares x and y within 0.01 and ignores z.
        if (Mathf.Abs(va.x - vb.x) < 0.01f && Mathf.Abs(va.y - vb.y) < 0.01f)
        {
            return true;
        }
        return false;
    }

    public void SetCameraFollowing(Transform target, bool smothing_switch = true)
    {
        // A null target only stops following; the previous target reference is kept.
        if (target == null)
        {
            m_is_following = false;
            return;
        }
        m_follow_offset = Vector3.zero;
        m_follow_target_trans = target;
        m_is_following = true;
        // Without smoothing, the camera jumps to the target's full position, z included.
        if (!smothing_switch)
        {
            cur_tran.position = m_follow_target_trans.position;
        }
    }

    void FixedUpdate()
    {
        // Any drag cancels following, and it stays off until SetCameraFollowing is called again.
        if (is_last_click_drag)
        {
            m_is_following = false;
        }
        if (m_is_following)
        {
            // In FixedUpdate, Time.deltaTime gives the fixed step, so the approach rate depends on
            // the physics step rather than on the frame rate.
            cur_tran.position = Vector3.Lerp(cur_tran.position, m_follow_target_trans.position + m_follow_offset, m_follow_smothing * Time.deltaTime);
        }
    }
}
