/*
 * Lays out pooled copies of UI items under a parent transform and shows them through a draggable
 * camera whose viewport comes from the root panel's BoxCollider. Either Init overload must run
 * first: it creates the camera and its two corner markers, and it records the item templates.
 * After that, GopInstantiate (or LuaInstantiate) places the requested number of items and reuses
 * earlier copies, hiding any extras; the list-based overload stacks runs of different item kinds
 * using a running y cursor. SetDynamic followed by SetLayerMaxIdx switches to a fixed recycled
 * pool, which ReOrderByCamera remaps to data indices from the camera position and fills through
 * the SetItemValue callback. PreviewIndex, LookAtVertical and AdjustCameraToBottom move the
 * camera, and the last two then clamp it to the content bounds one frame later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class InstantianObjList 
{
    /// <summary>
    /// Corner markers of the visible area, created in CreateCamera or replaced by
    /// ChangeCameraViewPort; CenterLocalPos and ViewSize read their local positions, so every
    /// layout and camera placement depends on them being set.
    /// </summary>
    public GameObject m_top_left;
    public GameObject m_button_right;
    private string dragable_camera_prefab = "prefab/ui/scroll_view_camera_tmp";
    private UIPanel cur_panel;
    private ScrollDirection m_direction;

    /// <summary>
    /// Transform of the instantiated camera, parented under the root panel; its localPosition is
    /// the scroll position that ReOrderByCamera, PreviewIndex and the visibility helpers read.
    /// </summary>
    private Transform cur_dragable_camera;
    public UIDraggableCamera cur_dragable_camera_sp;
    public Transform cur_parent;
    public Transform m_cur_root;


    private GameObject instantiate_obj;
    private string instantiate_obj_name;

    /// <summary>
    /// Pool for single-template mode. Slot 0 is the parent's first child, which also serves as the
    /// template; copies past the requested count are hidden rather than destroyed.
    /// </summary>
    private List<Transform> create_item_list = new List<Transform>();

    //create must init
    private float create_item_height;
    /// <summary>
    /// Cell width, either measured from the template or passed in with force_bounds; when it is 0,
    /// GetIndexByLocalPos ignores x.
    /// </summary>
    private float create_item_width;
    private int create_item_line_num;
    /// <summary>
    /// Guards the one-time parent placement in GopInstantiate and SetLayerMaxIdx;
    /// ChangeCameraViewPort clears it so the next call recomputes the placement.
    /// </summary>
    private bool has_pos_init = false;
    /// <summary>
    /// Camera slot held from UICameraManeger; UpdateCamera gives it back before requesting a new
    /// one whenever its m_layer is nonzero.
    /// </summary>
    private CameraQueueObj m_cur_queue_obj;
    /// <summary>
    /// Count from the last GopInstantiate call; PreviewIndex uses it as the upper index bound when
    /// not in dynamic mode.
    /// </summary>
    private int m_item_num;

    /// <summary>
    /// Scratch list that is refilled by GetAllDragContents; it is cleared before each fill so that
    /// each item only links its own colliders.
    /// </summary>
    private List<UIDragCamera> m_drag_contents = new List<UIDragCamera>();
    private List<List<Transform>> m_have_used_trans = new List<List<Transform>>();
    #region dynamic_instantian
    /// <summary>
    /// The parent child named m_other_item_name, if any; the non-dynamic layout places it one row
    /// below the last item.
    /// </summary>
    private Transform m_other_item_trans;
    public Transform GetOtherItemTrans()
    {
        return m_other_item_trans;
    }
    /// <summary>
    /// Every child of the parent after the first, recorded by the single-template Init; dynamic
    /// mode shows these after the last data index, with footer indices starting at
    /// m_max_dynamic_idx.
    /// </summary>
    private List<Transform> other_item_list = new List<Transform>();
    private string m_other_item_name = "instantian_list_other_item";
    /// <summary>
    /// The parent child named m_header_item_name; when it is present, GopInstantiate pushes every
    /// row down by its measured height.
    /// </summary>
    private Transform m_header_item_trans;
    public Transform GetHeaderItemTrans()
    {
        return m_header_item_trans;
    }

    private string m_header_item_name = "instantian_list_header_item";
    /// <summary>
    /// One item kind in multi-template mode: m_name matches a parent child's name, and the size and
    /// column count drive its placement.
    /// </summary>
    public struct Item
    {
        public string m_name;
        public int m_height;
        public int m_width;
        public int m_line_num;
       
    }
    /// <summary>
    /// Maps one pool slot (m_list_idx into create_item_list) to the data index it currently shows
    /// (m_idx); -1 means the slot shows nothing.
    /// </summary>
    private struct IdxToList
    {
        public int m_idx;
        public int m_list_idx;
    }
    private Vector3 parent_pos;
    /// <summary>
    /// Running downward distance (positive, negated when applied) from the parent origin to the
    /// center of the last row placed in multi-template mode.
    /// </summary>
    private float m_insert_position_y;
    /// <summary>
    /// Height of the last item placed, used to space the next run so its rows do not overlap the
    /// previous one.
    /// </summary>
    private float m_last_trans_height;
    private List<Item> m_item_list = new List<Item>();
    /// <summary>
    /// Per item-kind index, every transform that belongs to that kind: the matching original
    /// children first, then any clones.
    /// </summary>
    private Dictionary<int, List<Transform>> m_has_create_trans_dict = new Dictionary<int, List<Transform>>();
    /// <summary>
    /// Per item-kind index, the copies handed out since the last first-line call; it is always a
    /// prefix of the matching m_has_create_trans_dict list, because both lists grow in step and
    /// this one is only cleared as a whole.
    /// </summary>
    private Dictionary<int, List<Transform>> m_has_used_trans_dict = new Dictionary<int, List<Transform>>();
    #endregion
    #region dynamic_init_trans
    /// <summary>
    /// Set by SetDynamic; it gates OnUpdate and makes PreviewIndex bound by m_max_dynamic_idx and
    /// refill the pool afterwards.
    /// </summary>
    private bool m_is_dynamic = false;
    /// <summary>
    /// Pool size for dynamic mode, computed by SetDyItemSize from the view size and cell size.
    /// </summary>
    private int m_dy_item_size;
    /// <summary>
    /// Number of data entries in dynamic mode; indices at or above it either map to footer items or
    /// leave slots hidden.
    /// </summary>
    private int m_max_dynamic_idx;
    private BetterList<IdxToList> m_idx_list = new BetterList<IdxToList>();
    /// <summary>
    /// Data indices inside the current window that no slot shows yet; filled and consumed within
    /// ReOrderByCamera.
    /// </summary>
    private BetterList<int> m_need_idx_list = new BetterList<int>();
    public delegate void OnInitializeItem(Transform go, int realIndex);
    public OnInitializeItem SetItemValue;
    /// <summary>
    /// Guards the one-time pool build in SetLayerMaxIdx; ChangeCameraViewPort clears it.
    /// </summary>
    private bool m_has_item_init = false;
    private bool is_draging = false;
    #endregion
    /// <summary>
    /// Center of the corner markers; UpdateCamera and PreviewIndex snap the camera here to show the
    /// list from its start.
    /// </summary>
    private Vector3 StartPos
    {
        get
        {
            //当ui缩放不为一化，中心点会有偏差， 需要参考unity camera摄像机的坐标系方向
            return CenterLocalPos();
        }
    }

    private Vector3 m_size_bc
    {
        get
        {
            Vector3 size = ViewSize();
            return size;
        }
    }

    /// <summary>
    /// Midpoint of the two markers with z dropped. For example, top-left (-200, 150) and
    /// bottom-right (200, -150) give (0, 0, 0).
    /// </summary>
    public Vector3 CenterLocalPos()
    {
        Vector3 center = (m_top_left.transform.localPosition + m_button_right.transform.localPosition) / 2.0f;
        return new Vector3(center.x, center.y, 0);
    }

    /// <summary>
    /// Width is bottom-right x minus top-left x, and height is top-left y minus bottom-right y;
    /// with the markers above, the result is (400, 300, 0). Both values are positive only while the
    /// markers sit in those corners.
    /// </summary>
    public Vector3 ViewSize()
    {
        Vector3 top_left = m_top_left.transform.localPosition;
        Vector3 bot_right = m_button_right.transform.localPosition;
        Vector3 size = new Vector3(bot_right.x - top_left.x, top_left.y - bot_right.y, 0);
        return size;
    }

    /// <summary>
    /// Single-template setup: the parent's first child becomes both the template and pool slot 0,
    /// and the cell size is measured from it unless force_bounds is set. The call also creates the
    /// drag camera and finds the header and footer children by name.
    /// </summary>
    public void Init(Transform panel, Transform parent, GameObject instantiate, float height, float weight = 0f, int line_num = 1, ScrollDirection cur_direction = ScrollDirection.Vertical, bool force_bounds = false)
    {
        // Cleared first so that, if the parent has no such children, a repeated Init does not keep
        // the markers from an earlier parent.
        m_other_item_trans = null;
        m_header_item_trans = null;
        m_cur_root = panel;
        cur_parent = parent;
        // 从parent最底下一级的node计算，与其他子节点无关
        if (parent.childCount > 0)
        {
            Transform child_trans = parent.GetChild(0);
            create_item_list.Add(child_trans);
            instantiate_obj = child_trans.gameObject;
            // With force_bounds the caller's height and weight become the cell size, and the
            // template is not measured.
            if (force_bounds)
            {
                create_item_height = height;
                create_item_width = weight;
            }
            else
            {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child_trans, true);
                create_item_height = bounds.size.y;
                create_item_width = bounds.size.x;
            }
        }
        else
        {
            Debug.LogError("Init Error! " + parent.name + " has no child!");
        }
        //创建所有其他位置不变的Item
       
        for (int i = 1, count = parent.childCount; i < count; ++i)
        {
            // Collects children by position alone; the name search below is separate and can match
            // any child, including the first one.
            other_item_list.Add(parent.GetChild(i));
        }

        for (int i = 0, count = parent.childCount; i < count; ++i)
        {
            Transform child = parent.GetChild(i);
            if (child.name == m_other_item_name)
            {
                m_other_item_trans = child;
            }
            else if (child.name == m_header_item_name)
            {
                m_header_item_trans = child;
            }

        }
        // Kept so that clones, which Unity names with a "(Clone)" suffix, can be renamed to match
        // the template.
        this.instantiate_obj_name = instantiate_obj.name;
        // Column count per row; it is used as a divisor in every layout formula, so it has to be
        // at least 1.
        create_item_line_num = line_num;
        this.m_direction = cur_direction;
        cur_dragable_camera = CreateCamera(panel, cur_direction);

        if (cur_dragable_camera == null)
        {
            Debug.Log("[init scroll_view_camera err].");
        }

        // Makes the draggable camera measure its drag limits from the parent's content.
        cur_dragable_camera_sp.rootForBounds = parent;

        // New slot entry; the first UpdateCamera call checks its m_layer before handing it back.
        m_cur_queue_obj = new CameraQueueObj();
    }

    /// <summary>
    /// Loads and instantiates the scroll camera prefab under the root and locks its drag axis. When
    /// the root has a BoxCollider, the method moves the camera to the collider center, gives it a
    /// matching collider, builds the corner markers from the collider's extents, and removes the
    /// root's collider. It returns null when the UI manager supplies no source camera.
    /// </summary>
    private Transform CreateCamera(Transform root, ScrollDirection cur_direction = ScrollDirection.Vertical)
    {
        UnityEngine.Object prefab = ResourceManager.Load(dragable_camera_prefab, string.Empty);
        GameObject instantiate_go = (GameObject)GameObject.Instantiate(prefab);
        cur_dragable_camera = instantiate_go.transform;

        if (cur_dragable_camera == null)
        {
            Debug.Log("[scroll_view_camera load fail].");
            return null;
        }
        cur_dragable_camera.name = root.name + "_scroll_camera";
        cur_dragable_camera_sp = cur_dragable_camera.GetComponent<UIDraggableCamera>();
        UiUtil.SetUICameraLayer(cur_dragable_camera.gameObject, root.gameObject.layer);

        //根据方向设置Scala
        if (cur_direction == ScrollDirection.Vertical)
        {
            // The scale (0, 1) limits drag movement to the y axis; (1, 0) below limits it to x,
            // and zero stops drag movement along both axes.
            cur_dragable_camera_sp.scale = new Vector2(0f, 1f);
        }
        else if (cur_direction == ScrollDirection.Horizontal)
        {
            cur_dragable_camera_sp.scale = new Vector2(1f, 0f);
        }
        else
        {
            cur_dragable_camera_sp.scale = Vector2.zero;
        }
        
        // Parented with unit scale and left inactive until items are requested, so the camera
        // renders nothing meanwhile.
        cur_dragable_camera.transform.parent = root;
        cur_dragable_camera.transform.localScale = Vector3.one;
        cur_dragable_camera.gameObject.SetActive(false);
        UIViewport viewport = cur_dragable_camera.GetComponent<UIViewport>();
        BoxCollider bc = root.GetComponent<BoxCollider>();
        if (bc != null)
        {
            // Centers the camera on the collider in the root's local space, so StartPos and the
            // camera's first position match.
            cur_dragable_camera.transform.localPosition = new Vector3(bc.center.x, bc.center.y, 0f);
            BoxCollider dragable_bc = cur_dragable_camera.gameObject.AddComponent<BoxCollider>();
            dragable_bc.center = Vector3.forward * 10; // CARAMA将向前移动至10，所以碰撞器也需要对应移动
            // Copies the original collider size so that the drag area stays the same after the
            // root collider is removed.
            dragable_bc.size = bc.size;
            // UIViewport projects the two corner transforms through this camera to set the drag
            // camera's screen rectangle.
            viewport.sourceCamera = UICameraManeger.GetInstance().GetUICamera();
            if (viewport.sourceCamera == null)
            {
                Debug.Log("[important err.view port camera null]");
                return null;
            }
            //需要缩放
            bc.size = new Vector2(Mathf.Abs(bc.size.x), Mathf.Abs(bc.size.y));
            // Markers sit at the collider corners in root space. For example, center (0, 0) and
            // size (400, 300) give top_left (-200, 150) and bottom_right (200, -150), so ViewSize
            // returns (400, 300).
            m_top_left = new GameObject("top_left");
            m_top_left.transform.parent = root;
            m_top_left.transform.localScale = Vector3.one;
            //这一步拿的是 局部为1时的 世界位置
            m_top_left.transform.position =
                    root.TransformPoint(bc.center + new Vector3(-bc.size.x / 2f, bc.size.y / 2f, 0f));
            viewport.topLeft = m_top_left.transform;
            m_button_right = new GameObject("bottom_right");
            m_button_right.transform.parent = root;
            m_button_right.transform.localScale = Vector3.one;
            m_button_right.transform.position =
                    root.TransformPoint(bc.center + new Vector3(bc.size.x / 2f, -bc.size.y / 2f, 0f));
            viewport.bottomRight = m_button_right.transform;
            // The root's collider is no longer needed once its shape is copied, and drag input
            // then goes through the camera's collider.
            GameObject.Destroy(bc);
        }

        UICamera.ReSortCamera();

        return cur_dragable_camera.transform;
    }

    /// <summary>
    /// Swaps in caller-supplied corner markers and clears both init flags, so the next layout call
    /// recomputes the parent position and SetLayerMaxIdx runs its pool build again, reusing
    /// existing slots.
    /// </summary>
    public void ChangeCameraViewPort(Transform topLeft, Transform bottomRight)
    {
         UIViewport viewport = cur_dragable_camera.GetComponent<UIViewport>();
         m_top_left = topLeft.gameObject;
         m_button_right = bottomRight.gameObject;
         viewport.topLeft = topLeft;
         viewport.bottomRight = bottomRight;
         this.has_pos_init = false;
         m_has_item_init = false;
    }
    #region non_dynamic
    /// <summary>
    /// Parent position stored by the first layout after Init or after ChangeCameraViewPort.
    /// </summary>
    public Vector3 GetParentPos()
    {
        return this.parent_pos;
    }

    [NoToLua]
    public void GopInstantiate(int need_num, ref List<Transform> need_list, bool re_position = true, bool is_muti_camera = false)
    {
        //根据位置确定摄像机的Layer
        UpdateCamera(re_position,is_muti_camera);
        need_list.Clear();
        //隐藏摄像机 防止摄像机看多余ui
        if (need_num > 0)
        {
            // The camera is switched on only when there is something to show; with zero items it
            // stays off.
            cur_dragable_camera.gameObject.SetActive(true);
        }
        else
        {
            cur_dragable_camera.gameObject.SetActive(false);
        }

        //动态更新表头
        float header_height = 0f;
        if (m_header_item_trans != null)
        {
            Bounds header_bounds = NGUIMath.CalculateRelativeWidgetBounds(m_header_item_trans);
            header_height = header_bounds.size.y;
            Util.SetActive(m_header_item_trans, true);
            Util.SetLayer(m_header_item_trans.gameObject, cur_parent.gameObject.layer);
            m_header_item_trans.parent = cur_parent;
            m_header_item_trans.localScale = Vector3.one;
            // The header is placed at the first row's center height, whatever its own height, and
            // the rows below are shifted down by the header's measured height.
            m_header_item_trans.localPosition = new Vector3(0, -0.5f * create_item_height, 0);
            m_header_item_trans.localEulerAngles = Vector3.zero;
        }


        Transform cur_trans = null;
        for ( int i = 0; i< need_num; i++)
        {
            if (i < create_item_list.Count)
            {
                cur_trans = create_item_list[i];
            }
            else
            {
                cur_trans = GameObject.Instantiate(instantiate_obj).transform;
                create_item_list.Add(cur_trans);
            }
            
            Util.SetLayer(cur_trans.gameObject, cur_parent.gameObject.layer);
            cur_trans.parent = cur_parent;
            cur_trans.name = instantiate_obj_name;
            cur_trans.localScale = Vector3.one;
            //多行在这里发生改变
            cur_trans.localPosition = new Vector3((float)(i % create_item_line_num * create_item_width), -(i/create_item_line_num + 0.5f) * create_item_height - header_height, 0f);
            cur_trans.localEulerAngles = Vector3.zero;
            m_drag_contents.Clear();
            GetAllDragContents(cur_trans, ref m_drag_contents);
            int m_drag_count = m_drag_contents.Count;
            for (int idx = 0; idx < m_drag_count; idx++)
            {
                m_drag_contents[idx].draggableCamera = cur_dragable_camera_sp;
            }
            
            Util.SetActive(cur_trans, true);
            need_list.Add(cur_trans);
        }

        if (m_other_item_trans != null)
        {
            Util.SetActive(m_other_item_trans, true);
            Util.SetLayer(m_other_item_trans.gameObject, cur_parent.gameObject.layer);
            m_other_item_trans.parent = cur_parent;
            m_other_item_trans.localScale = Vector3.one;
            // The footer goes one full row below the last row. With need_num 3, 2 columns and
            // height 50: (3-1)/2 = 1, so y = -(1 + 0.5 + 1) * 50 = -125. With need_num 0, C#
            // truncates -1/2 to 0, which gives -75.
            m_other_item_trans.localPosition = new Vector3(0, -(((need_num - 1) / create_item_line_num + 0.5f + 1f) * create_item_height) - header_height, 0);
            m_other_item_trans.localEulerAngles = Vector3.zero;
        }
        for (int i = need_num;i< create_item_list.Count; ++i)
        {
            // Pool entries past need_num are renamed and hidden, but they stay under the parent
            // for later reuse.
            create_item_list[i].name = instantiate_obj_name;
            Util.SetActive(create_item_list[i], false);
        }
        m_item_num = need_num;
        this.m_drag_contents.Clear();  
        if (!has_pos_init)
        {
            has_pos_init = true;
            Vector3 parent_pos = cur_parent.localPosition;
            // Puts the parent origin at the view's top edge, corrected by the template's bounds
            // center. For example, camera y 0, view height 300 and bounds center 0 give parent y
            // 150, so a 50-high first row is centered at 125.
            parent_pos.y = -NGUIMath.CalculateRelativeWidgetBounds(this.instantiate_obj.transform).center.y;
            parent_pos.y += cur_dragable_camera.transform.localPosition.y + m_size_bc.y / 2f;
            cur_parent.localPosition = parent_pos;
            this.parent_pos = parent_pos;
        }
    }

    /// <summary>
    /// Returns a fresh list instead of filling a ref argument; the ref overloads are marked
    /// NoToLua.
    /// </summary>
    public List<Transform> LuaInstantiate(int need_num, bool re_position = true, bool is_muti_camera = false)
    {

        List<Transform> need_list = new List<Transform>();
        GopInstantiate(need_num, ref need_list, re_position, is_muti_camera);
        return need_list;
    }

    /// <summary>
    /// Depth-first walk that attaches a UIDragCamera to every node that has a BoxCollider and adds
    /// it to res_list when it is missing. Children are visited even when their parent has no
    /// collider.
    /// </summary>
    private static void GetAllDragContents(Transform go, ref List<UIDragCamera> res_list)
    {
        BoxCollider bc = go.GetComponent<BoxCollider>();
        if (bc)
        {
            UIDragCamera dragcamera = go.GetComponent<UIDragCamera>();
            if (dragcamera == null)
            {
                dragcamera = go.gameObject.AddComponent<UIDragCamera>();
            }
            res_list.Add(dragcamera);
        }
        int child_num = go.childCount;
        for (int i = 0; i < child_num; ++i)
        {
            GetAllDragContents(go.GetChild(i), ref res_list);
        }
    }
    #endregion

    #region dynamic_instantiate
    /// <summary>
    /// item list意指数据list的进度
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="parent"></param>
    /// <param name="item_list"></param>
    /// <param name="cur_direction"></param>
    public void Init(Transform panel, Transform parent, List<Item> item_list, ScrollDirection cur_direction = ScrollDirection.Vertical)
    {
        m_cur_root = panel;
        cur_parent = parent;
        cur_dragable_camera = CreateCamera(panel, cur_direction);

        if (cur_dragable_camera == null)
        {
            Debug.Log("[init scroll_view_camera err].");
        }

        cur_dragable_camera_sp.rootForBounds = parent;

        m_item_list = item_list;
        for (int i = parent.childCount - 1; i >= 0; --i)
        {
            Transform child = parent.GetChild(i);
            UIWidget widget = child.gameObject.AddComponent<UIWidget>();
            for (int j = item_list.Count - 1; j >= 0; --j)
            {
                if (item_list[j].m_name == child.name)
                {
                    // Giving the widget the declared rect lets NGUI bounds, and so the camera's
                    // drag limits, see the item's intended size.
                    widget.SetRect(0, 0, item_list[j].m_width, item_list[j].m_height);
                    List<Transform> tran_list = new List<Transform>();
                    if (m_has_create_trans_dict.ContainsKey(j))
                    {
                        tran_list = m_has_create_trans_dict[j];
                    }
                    else
                    {
                        m_has_create_trans_dict.Add(j, tran_list);
                    }
                    tran_list.Add(child);
                    Util.SetActive(child, false);
                }
            }
        }
        m_cur_queue_obj = new CameraQueueObj();
    }

    [NoToLua]
    public void GopInstantiate(int need_num, ref List<Transform> need_list, int obj_index, bool is_first_line = true, bool re_position = true, bool is_muti_camera = false)
    {
        // The camera is snapped back only on the first run; later runs keep the current scroll
        // position.
        UpdateCamera(is_first_line && re_position, is_muti_camera);

        // Unknown kind indices return before need_list is cleared, so the caller's list keeps its
        // old contents.
        if (m_item_list.Count <= obj_index)
        {
            Debug.LogError("ERROR, NO THIS OBJECT");
            return;
        }
        if (is_first_line)
        {
            m_has_used_trans_dict.Clear();

            //设置所有隐藏
            foreach (KeyValuePair<int, List<Transform>> it in m_has_create_trans_dict)
            {
                foreach (Transform cur in it.Value)
                {
                    Util.SetActive(cur, false);
                }
            }

            m_insert_position_y = 0;
            Vector3 parent_pos = cur_parent.localPosition;
            // Parent origin at the view's top edge: StartPos y 0 and view height 300 give 150.
            parent_pos.y = StartPos.y + m_size_bc.y / 2f;
            cur_parent.localPosition = parent_pos;
          
        }
        need_list.Clear();
        // Unlike the single-template overload, zero still activates the camera; only a negative
        // count hides it.
        if (need_num >= 0)
        {
            cur_dragable_camera.gameObject.SetActive(true);
        }
        else
        {
            cur_dragable_camera.gameObject.SetActive(false);
        }

        Transform cur_trans = null;
        List<Transform> has_create_list = new List<Transform>();
        List<Transform> has_used_list = new List<Transform>();

        if (m_has_create_trans_dict.ContainsKey(obj_index))
        {
            has_create_list = m_has_create_trans_dict[obj_index];
        }
        else
        {
            // Kinds with no matching child at Init have no entry and cannot be cloned, so the call
            // stops here.
            Debug.LogError("ERROR, NO THIS OBJECT");
            return;
        }

        if (m_has_used_trans_dict.ContainsKey(obj_index))
        {
            has_used_list = m_has_used_trans_dict[obj_index];
        }
        else
        {
            m_has_used_trans_dict.Add(obj_index, has_used_list);
        }

        float cur_height = m_item_list[obj_index].m_height;
        float cur_width = m_item_list[obj_index].m_width;
        int cur_line_num = m_item_list[obj_index].m_line_num;

        // Centers the row horizontally. With 3 columns of width 100, this is -(3-1)/2 * 100 =
        // -100, which puts the columns at -100, 0 and 100.
        Vector3 base_pos = new Vector3(-1 * (cur_line_num - 1) / 2f * cur_width, 0, 0);

        // 只会实例化新的对象，其他对象都只是更改属性和active而已
        int create_left = has_create_list.Count - has_used_list.Count;
        // The first create_left iterations reuse unused copies of this kind; beyond that, the
        // first copy is cloned and added to both lists.
        for (int i = 0; i < need_num; i++)
        {
            if (i < create_left)
            {
                // Because the used list is a prefix of the created list, index has_used_list.Count
                // is always the next unused copy.
                cur_trans = has_create_list[has_used_list.Count];
                has_used_list.Add(cur_trans);
            }
            else
            {
                cur_trans = GameObject.Instantiate(has_create_list[0].gameObject).transform;
                
                has_create_list.Add(cur_trans);
                has_used_list.Add(cur_trans);
            }
            Util.SetActive(cur_trans, true);
            Util.SetLayer(cur_trans.gameObject, cur_parent.gameObject.layer);
            cur_trans.parent = cur_parent;
            cur_trans.name = m_item_list[obj_index].m_name;
            cur_trans.localScale = Vector3.one;

            //edit pos
            if (i == 0)
            {
                // The first run starts half a row below the origin. A later run adds a gap of one
                // twentieth of its own height plus both half heights; for example, previous height
                // 80 and new height 40 advance the cursor by 2 + 20 + 40 = 62.
                if (is_first_line)
                {
                    m_insert_position_y = cur_height / 2f;
                }
                else
                {
                    m_insert_position_y += cur_height / 20f;
                    m_insert_position_y += cur_height / 2f;
                    m_insert_position_y += m_last_trans_height / 2f;
                }
            }
            else if (i % cur_line_num == 0)
            {
                // Each new row within the run moves down one full cell height.
                m_insert_position_y += cur_height;
            }
            cur_trans.localPosition = base_pos + new Vector3((float)(i % cur_line_num * cur_width), -m_insert_position_y, 0f);
            cur_trans.localEulerAngles = Vector3.zero;

            m_drag_contents.Clear();
            GetAllDragContents(cur_trans, ref m_drag_contents);
            int m_drag_count = m_drag_contents.Count;
            for (int idx = 0; idx < m_drag_count; idx++)
            {
                m_drag_contents[idx].draggableCamera = cur_dragable_camera_sp;
            }
            // Recorded after every item, so the next run uses this kind's height even when this
            // run added no new row.
            m_last_trans_height = cur_height;
            need_list.Add(cur_trans);
        }
        //隐藏多余的 第一阶段保险起见
        for (int i = has_used_list.Count; i < has_create_list.Count; ++i)
        {
            // Copies of this kind beyond those used in the current layout are hidden.
            has_create_list[i].name = m_item_list[obj_index].m_name;
            Util.SetActive(has_create_list[i], false);
        }
        // Holds only this run's count, not the total across all runs.
        m_item_num = need_num;
        this.m_drag_contents.Clear();
    }

    /// <summary>
    /// Switches to recycled mode: it sizes the pool, stores the fill callback, and attaches a
    /// DynamicInstantList component to the root that points back here. It needs the cell size and
    /// markers from Init, and it must come before SetLayerMaxIdx, which builds the pool.
    /// </summary>
    public void SetDynamic(OnInitializeItem init)
    {
        SetDyItemSize();
        SetItemValue = init;
        m_is_dynamic = true;
        DynamicInstantList list = m_cur_root.gameObject.GetComponent<DynamicInstantList>();
        if (list == null)
        {
            list = m_cur_root.gameObject.AddComponent<DynamicInstantList>();
        }
        list.m_cur_dynamic = this;
    }

    /// <summary>
    /// Pool size is the number of cells that fit in the view plus 3. For example, vertical with
    /// view height 300, height 50 and 2 columns gives (6 + 3) * 2 = 18; the horizontal count is not
    /// multiplied by the column count.
    /// </summary>
    public void SetDyItemSize()
    {
        if (m_direction == ScrollDirection.Horizontal)
        {
            m_dy_item_size = (int)(m_size_bc.x / create_item_width + 3);
        }
        else
        {
            m_dy_item_size = ((int)(m_size_bc.y / create_item_height + 3)) * create_item_line_num;
        }
    }

    /// <summary>
    /// Replaces the camera's onPress handler, so only one of this and SetDragTopCallback is active
    /// at a time. On release, the callback fires when the camera offset's y is below -distance; for
    /// example, with distance 50 an offset of -60 triggers it.
    /// </summary>
    public void SetDragBottomCallback(Callback callback, int distance = 50)
    {
        cur_dragable_camera_sp.onPress = (press) =>
        {
            if (!press)
            {
                // 差了多少像素
                if (cur_dragable_camera_sp.GetCameraOffset().y + distance < 0 && callback != null)
                {
                    callback();
                }
            }
        };
    }

    /// <summary>
    /// Attaches the release helper to the first non-template child only; it does nothing when the
    /// parent had no other children.
    /// </summary>
    public void SetDragReleaseBottom(Callback callback, Callback callback2, int distance = 50)
    {
        if (other_item_list.Count > 0)
        {
            DragReleaseHelper helper = other_item_list[0].GetComponent<DragReleaseHelper>();
            if (helper == null)
            {
                helper = other_item_list[0].gameObject.AddComponent<DragReleaseHelper>();
            }
            helper.Init(cur_dragable_camera_sp, callback, callback2, distance);
        }
    }

    /// <summary>
    /// Mirror of SetDragBottomCallback: on release, fires when the offset's y exceeds distance, and
    /// it overwrites the same onPress handler.
    /// </summary>
    public void SetDragTopCallback(Callback callback, int distance = 50)
    {
        cur_dragable_camera_sp.onPress = (press) =>
        {
            if (!press)
            {
                // 差了多少像素
                if (cur_dragable_camera_sp.GetCameraOffset().y - distance > 0 && callback != null)
                {
                    callback();
                }
            }
        };
    }

    /// <summary>
    /// Sets the data count and refreshes the recycled pool. On the first call it grows the pool to
    /// m_dy_item_size (new clones are placed at their own index slot) and hides everything, footers
    /// included. Each call then reacquires the camera, remaps slots to the camera position, relinks
    /// colliders and refills every mapped slot, so changed data shows even in slots whose index did
    /// not move.
    /// </summary>
    public void SetLayerMaxIdx(int max_index, bool re_position = true, bool is_muti_camera = false)
    {
        if (!m_has_item_init)
        {
            m_has_item_init = true;
            for (int i = 0; i < m_dy_item_size; ++i)
            {
                Transform cur_trans = null;
                if ( i < create_item_list.Count)
                {
                    cur_trans = create_item_list[i];
                }
                else
                {
                    cur_trans = GameObject.Instantiate(instantiate_obj).transform;
                    create_item_list.Add(cur_trans);
                    Util.SetLayer(cur_trans.gameObject, cur_parent.gameObject.layer);
                    cur_trans.parent = cur_parent;
                    cur_trans.name = instantiate_obj_name;
                    cur_trans.localScale = Vector3.one;
                    cur_trans.localPosition = GetLocalPosByIndex(i);
                    cur_trans.localEulerAngles = Vector3.zero;
                }
                Util.SetActive(cur_trans, false);
            }

            int cur_count = other_item_list.Count;
            for (int i = 0; i < cur_count; ++i)
            {
                Transform cur_trans = other_item_list[i];
                Util.SetActive(cur_trans, false);
                m_drag_contents.Clear();
                GetAllDragContents(cur_trans, ref m_drag_contents);
                int m_drag_count = m_drag_contents.Count;
                for (int idx = 0; idx < m_drag_count; idx++)
                {
                    m_drag_contents[idx].draggableCamera = cur_dragable_camera_sp;
                }
            }
            
        }
        // Has to be set before ReOrderByCamera, which uses it to limit which indices get slots.
        m_max_dynamic_idx = max_index;
        UpdateCamera(re_position, is_muti_camera);
        this.ReOrderByCamera();
        m_drag_contents.Clear();
        // One pass over the whole parent covers the new clones and the footer items together.
        GetAllDragContents(cur_parent, ref m_drag_contents);
        int m_drag_count2 = m_drag_contents.Count;
        for (int idx = 0; idx < m_drag_count2; idx++)
        {
            m_drag_contents[idx].draggableCamera = cur_dragable_camera_sp;
        }
        int cur_count2 = m_idx_list.size;
        for (int i = 0; i < cur_count2; ++i)
        {
            IdxToList idx_list = m_idx_list[i];
            if (idx_list.m_idx == -1)
            {
                // Slots with no index, or with an index at or past the new count, are hidden; the
                // others are refilled through ReUseItem.
                Util.SetActive(create_item_list[idx_list.m_list_idx], false);
            }
            else if (idx_list.m_idx < m_max_dynamic_idx)
            {
                ReUseItem(create_item_list[idx_list.m_list_idx], idx_list.m_idx);
            }
            else
            {
                Util.SetActive(create_item_list[idx_list.m_list_idx], false);
            }
        }
        if (!has_pos_init)
        {
            has_pos_init = true;
            Vector3 parent_pos = cur_parent.localPosition;
            parent_pos.y = -NGUIMath.CalculateRelativeWidgetBounds(this.instantiate_obj.transform).center.y;
            parent_pos.y += cur_dragable_camera.transform.localPosition.y + m_size_bc.y / 2f;
            cur_parent.localPosition = parent_pos;
            this.parent_pos = parent_pos;
        }

    }
    /// <summary>
    /// 获得实际item对象， null为非实际创建
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    private Transform GetTransfromByIdx(int idx)
    {
        int cur_count = m_idx_list.size;
        for (int i = 0; i < cur_count; ++i)
        {
            IdxToList idx_list = m_idx_list[i];
            if (idx_list.m_idx == idx)
            {
                return create_item_list[idx_list.m_list_idx];
            }

            
        }
        return null;
    }

    /// <summary>
    /// Returns the live pool list itself, including hidden entries; changes to it affect the
    /// layout.
    /// </summary>
    public List<Transform> GetTransfromList()
    {
        return create_item_list;
    }
    
    /// <summary>
    /// Works only in dynamic mode, and remaps the pool only while the camera is being dragged.
    /// </summary>
    public void OnUpdate()
    {

        if (!m_is_dynamic)
        {
            return;
        }
        if (cur_dragable_camera_sp.IsDraging)
        {
            //要根据摄像机相对偏移排序
            ResetCreateItem();
        }
    }

    private void ResetCreateItem()
    {
        ReOrderByCamera();
    }

    /// <summary>
    /// Remaps the recycled pool to the window of data indices around the camera. The window starts
    /// at the index under the camera minus half a row and half the pool, rounded up to a whole row
    /// and clamped at 0. Indices that already have slots keep them, while the freed slots take the
    /// missing indices in order. The mapping is then rebuilt from the slots' actual positions.
    /// </summary>
    private void ReOrderByCamera()
    {
        
        float camera_relative_pos = 0;
        if (m_direction == ScrollDirection.Horizontal)
        {
            camera_relative_pos = cur_dragable_camera.localPosition.x;
        }
        else
        {
            camera_relative_pos = cur_dragable_camera.localPosition.y;
        }
        
        //重新创建Idx， 初始为不可见
        if (m_idx_list.size == 0)
        {
            for (int i = 0; i < create_item_list.Count; ++i)
            {
                IdxToList idx_list = new IdxToList();
                idx_list.m_idx = -1;
                idx_list.m_list_idx = i;
                m_idx_list.Add(idx_list);
            }
            for (int i = 0; i < other_item_list.Count; ++i)
            {
                IdxToList idx_list = new IdxToList();
                idx_list.m_idx = -1;
                idx_list.m_list_idx = i + create_item_list.Count - 1;
                m_idx_list.Add(idx_list);
            }
        }
        // Half a cell is subtracted before the lookup. With height 50, one column, a pool of 9,
        // and the camera 500 below the parent: -525 gives row 10, then 10 - 0 - 4 = 6, so the
        // window covers indices 6 to 14.
        int new_idx = GetIndexByLocalPos(Vector3.up * (camera_relative_pos - cur_parent.localPosition.y - create_item_height / 2.0f));
        new_idx = new_idx - create_item_line_num / 2 - m_dy_item_size / 2;
        // Rounds up to a multiple of the column count; for example, with 2 columns, 9 becomes 10.
        // Negative values truncate toward zero and are then clamped to 0.
        new_idx = (new_idx + create_item_line_num - 1) / create_item_line_num * create_item_line_num;
        if (new_idx < 0)
        {
            new_idx = 0;
        }

        m_need_idx_list.Clear();
        for (int i = 0; i < create_item_list.Count; ++i)
        {
            // Once the window passes the data count, the footer indices that follow it are queued
            // instead, and the scan stops.
            if (new_idx + i >= m_max_dynamic_idx)
            {
                for (int j = 0; j < other_item_list.Count; ++j)
                {
                    this.m_need_idx_list.Add(new_idx + i + j);
                }
                break;
            }
            int tar_index = ContainsIndex(m_idx_list, new_idx + i);
            if (tar_index != -1)
            {
                // An index that is already shown keeps its slot, and is removed here so that only
                // the reassignable slots remain in m_idx_list.
                m_idx_list.RemoveAt(tar_index);
            }
            else
            {
                this.m_need_idx_list.Add(new_idx + i);
            }
        }
        int cur_count = other_item_list.Count;
        for (int j = 0; j < cur_count; ++j)
        {
            Util.SetActive(other_item_list[j], false);
        }
        int cur_count2 = m_need_idx_list.size;
        for (int i = 0; i < cur_count2; ++i)
        {
            // The i-th missing index takes the i-th reassignable slot; needed indices beyond the
            // remaining slots are left unassigned.
            if (i < m_idx_list.size && m_need_idx_list[i] < m_max_dynamic_idx)
            {
                Transform cur_item = create_item_list[m_idx_list[i].m_list_idx];
                ReUseItem(cur_item, m_need_idx_list[i]);
            }
            else if (other_item_list.Count > 0 && m_need_idx_list[i] >= m_max_dynamic_idx && (m_need_idx_list[i] - m_max_dynamic_idx) < other_item_list.Count)
            {
                Transform cur_item = other_item_list[m_need_idx_list[i] - m_max_dynamic_idx];
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cur_item, true);
                // A footer goes to the first column of the next full row, and is then raised so
                // its top edge meets the row's top. With count 7, 2 columns, height 50 and footer
                // height 30: slot 8 gives y -225, which is raised by 10 to -215.
                cur_item.localPosition = GetLocalPosByIndex((m_need_idx_list[i] + create_item_line_num - 1) / create_item_line_num * create_item_line_num);
                cur_item.localPosition = new Vector3(cur_item.localPosition.x, cur_item.localPosition.y + (System.Math.Abs(create_item_height / 2 - bounds.size.y / 2f)), cur_item.localPosition.z);
                Util.SetActive(cur_item, true);
                if (SetItemValue != null)
                {
                    SetItemValue(cur_item, m_need_idx_list[i]);
                }
            }
        }
        //如果m_need_idx_list 与 m_idx_list size相同，不会报错 且能通过逻辑，但容易混淆这里，需要对其最大索引值进行判断
        m_idx_list.Clear();
        for (int i = 0; i < create_item_list.Count; ++i)
        {
            IdxToList idx_list = new IdxToList();
            // GetIndexByLocalPos inverts GetLocalPosByIndex, so each slot's index can be read back
            // from where it now sits; slots at or past the count are hidden.
            int pos_idx = GetIndexByLocalPos(create_item_list[i].localPosition);
            if (pos_idx >= m_max_dynamic_idx)
            {
                idx_list.m_idx = -1;
                Util.SetActive(create_item_list[i], false);
            }
            else
            {
                idx_list.m_idx = pos_idx;
            }
            idx_list.m_list_idx = i;
            m_idx_list.Add(idx_list);
        }
    }
    private void SpringTweenCallback()
    {
        is_draging = false;
    }


    /// <summary>
    /// Returns false for null or inactive items, and for items above the topmost or below the
    /// bottommost item that overlaps the view; it returns true when no such bounding items exist.
    /// </summary>
    private bool CheckIsVisible(Transform cur_trans)
    {
        if (cur_trans == null || !Util.GetActive(cur_trans.gameObject))
        {
            return false;
        }
        Transform top_trans = GetTopVisibleTrans();
        Transform bot_trans = GetBottomVisibleTrans();
        if (top_trans != null && cur_trans.localPosition.y > top_trans.localPosition.y ||
            bot_trans != null && cur_trans.localPosition.y < bot_trans.localPosition.y)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 包含不可见的trans
    /// </summary>
    /// <returns></returns>
    private Transform GetBottomActiveTrans()
    {
        // The sentinel 10000 means only items below y 10000 can be picked; the method returns null
        // when no pool item is active.
        float min_bot = 10000f;
        Transform tar_transform = null;

        int cur_count = create_item_list.Count;
        for (int i = 0; i < cur_count; ++i)
        {
            if (Util.GetActive(create_item_list[i].gameObject))
            {
                if (create_item_list[i].localPosition.y < min_bot)
                {
                    min_bot = create_item_list[i].localPosition.y;
                    tar_transform = create_item_list[i];
                }
            }
        }
        return tar_transform;
    }
    /// <summary>
    /// 包含不可见的trans
    /// </summary>
    /// <returns></returns>
    private Transform GetTopActiveTrans()
    {
        float top_max = -10000f;
        Transform tar_transform = null;

        int cur_count = create_item_list.Count;
        for (int i = 0; i < cur_count; ++i)
        {
            if (Util.GetActive(create_item_list[i].gameObject))
            {
                if (create_item_list[i].localPosition.y > top_max)
                {
                    top_max = create_item_list[i].localPosition.y;
                    tar_transform = create_item_list[i];
                }
            }
        }
        return tar_transform;
    }

    /// <summary>
    /// 包含不可见的trans
    /// </summary>
    /// <returns></returns>
    private Transform GetTopVisibleTrans()
    {
        // The sentinel -10000 means only items above y -10000 can be picked; the method returns
        // null when no pool item is active.
        float top_max = -10000f;
        Transform tar_transform = null;
        // Top edge of the view in root space; an item qualifies when its bottom edge (y - height/2
        // + parent y) is at or below it, and the highest qualifying item wins.
        float inside_pos = cur_dragable_camera.localPosition.y + m_size_bc.y / 2f;
        int cur_count = create_item_list.Count;
        for (int i = 0; i < cur_count; ++i)
        {
            // 效率低
            if (Util.GetActive(create_item_list[i].gameObject))
            {
                if (create_item_list[i].localPosition.y - create_item_height / 2f + cur_parent.localPosition.y <= inside_pos)
                {
                    if (create_item_list[i].localPosition.y > top_max)
                    {
                        top_max = create_item_list[i].localPosition.y;
                        tar_transform = create_item_list[i];
                    }
                }
            }
        }
        return tar_transform;
    }
    /// <summary>
    /// 包含不可见的trans
    /// </summary>
    /// <returns></returns>
    private Transform GetBottomVisibleTrans()
    {
        float bot_min = 10000f;
        Transform tar_transform = null;
        // Bottom edge of the view; an item qualifies when its top edge is at or above it, and the
        // lowest qualifying item wins.
        float inside_pos = cur_dragable_camera.localPosition.y - m_size_bc.y / 2f;
        int cur_count = create_item_list.Count;
        for (int i = 0; i < cur_count; ++i)
        {
            // 效率低
            if (Util.GetActive(create_item_list[i].gameObject))
            {
                if (create_item_list[i].localPosition.y + create_item_height / 2f + cur_parent.localPosition.y >= inside_pos)
                {
                    if (create_item_list[i].localPosition.y < bot_min)
                    {
                        bot_min = create_item_list[i].localPosition.y;
                        tar_transform = create_item_list[i];
                    }
                }
            }
        }
        return tar_transform;
    }
    /// <summary>
    /// Moves a slot to the data index's grid position, shows it, and lets the callback fill in its
    /// content.
    /// </summary>
    private void ReUseItem(Transform item, int idx)
    {
        item.name = this.instantiate_obj_name;
        item.localPosition = GetLocalPosByIndex(idx);
        Util.SetActive(item, true);
        if (SetItemValue != null)
        {
            SetItemValue(item, idx);
        }
    }

    /// <summary>
    /// 存在的话 返回下标 不存在 返回-1
    /// </summary>
    /// <param name="list"></param>
    /// <param name="idx"></param>
    /// <returns></returns>
    private int ContainsIndex(BetterList<IdxToList> list, int idx)
    {
        int cur_count = list.size;
        for (int i = 0; i < cur_count; ++i)
        {
            if (list[i].m_idx == idx)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Row is the truncation of -y / height, times the column count, plus the rounded column. For
    /// example, (100, -75) with height 50, width 100 and 2 columns gives 1 * 2 + 1 = 3. When the
    /// width is 0, only the row's first index is returned.
    /// </summary>
    private int GetIndexByLocalPos(Vector3 local_pos)
    {
        int final_index =
        (int)(-local_pos.y / create_item_height) * create_item_line_num;
        if (create_item_width != 0f)
        {
            final_index += Mathf.RoundToInt(local_pos.x / create_item_width);
        }
        return final_index;
    }

    /// <summary>
    /// Inverse of GetIndexByLocalPos: index 3 with 2 columns, width 100 and height 50 gives (100,
    /// -75), the center of row 1, column 1.
    /// </summary>
    private Vector3 GetLocalPosByIndex(int idx)
    {
            //idx与create_item_line_num的差决定了多行
            Vector3 local_pos =
            new Vector3((float)(idx % create_item_line_num * create_item_width),
                    -((float)(idx / create_item_line_num) + 0.5f) * create_item_height, 0f);
            return local_pos;
    }

    /// <summary>
    /// Ascending x; a null argument returns -1, and equal positions return 1.
    /// </summary>
    private int SortByX(Transform a, Transform b)
    {
        if (a == null || b == null)
        {
            return -1;
        }
        if (a.localPosition.x < b.localPosition.x)
            return -1;
        else
            return 1;

    }

    /// <summary>
    /// Descending y, with the same null and tie handling as SortByX.
    /// </summary>
    private int SortByY(Transform a, Transform b)
    {
        if (a == null || b == null)
        {
            return -1;
        }

        if (a.localPosition.y > b.localPosition.y)
            return -1;
        else
            return 1;
    }

    /// <summary>
    /// Moves the camera so that item idx is in view. The index is clamped to 0 through max_idx
    /// inclusive. When the content fits the view, the camera snaps to StartPos; otherwise it
    /// centers on the item and is pulled back inside the content edges. In dynamic mode the pool is
    /// then remapped to the new position.
    /// </summary>
    public void PreviewIndex(int idx)
    {
        int max_idx = m_item_num; 

        if (m_is_dynamic)
        {
            max_idx = m_max_dynamic_idx;
        }
        idx = Mathf.Clamp(idx, 0, max_idx); // 确保所选择Item在循环列表中存在
        float constrain_offset = 0;
        if (m_direction == ScrollDirection.Vertical)
        {
            float pos_y = GetLocalPosByIndex(idx).y + cur_parent.localPosition.y;
            float max_top = cur_parent.localPosition.y;
            // Bottom edge of the last item. With parent y 150, height 50 and 20 items, this is
            // -975 - 25 + 150 = -850.
            float bot_pos = GetLocalPosByIndex(max_idx - 1).y - create_item_height * 0.5f + cur_parent.localPosition.y;
            if (max_top - bot_pos <= m_size_bc.y)
            {
                cur_dragable_camera.localPosition = this.StartPos;
            }
            else
            {
                Vector3 local_pos = cur_dragable_camera.localPosition;
                local_pos.y = pos_y;
                // How far the view top would extend past the content top. For idx 0 in the example
                // above with view height 300: 125 + 150 - 150 = 125, so the camera drops to y 0
                // and the view top meets the content top.
                constrain_offset = pos_y + m_size_bc.y / 2 - max_top;
                if (constrain_offset > 0)
                {
                    local_pos.y -= constrain_offset;
                }
                else
                {
                    constrain_offset = pos_y - m_size_bc.y / 2 - bot_pos;
                    if (constrain_offset < 0)
                    {
                        local_pos.y -= constrain_offset;
                    }
                }
                cur_dragable_camera.localPosition = local_pos;
            }
        }
        else
        {
            float pos_x = GetLocalPosByIndex(idx).x + cur_parent.localPosition.x;
            float max_start = cur_parent.localPosition.x;
            float max_end = 0;
            if (max_idx >= create_item_line_num)
            {
                // Horizontal extent is taken from the first row only, ending at the last column's
                // right edge.
                max_end = GetLocalPosByIndex(create_item_line_num - 1).x + 0.5f * create_item_width + cur_parent.localPosition.x;
            }
            else
            {
                max_end = GetLocalPosByIndex(max_idx - 1).x + 0.5f * create_item_width + cur_parent.localPosition.x;
            }
            if (max_end - max_start <= m_size_bc.x)
            {
                cur_dragable_camera.localPosition = this.StartPos;
            }
            else
            {
                Vector3 local_pos = cur_dragable_camera.localPosition;
                local_pos.x = pos_x;
                constrain_offset = pos_x + 0.5f * create_item_width - m_size_bc.x / 2 - max_start;
                if (constrain_offset < 0)
                {
                    local_pos.x -= constrain_offset;
                }
                else
                {
                    constrain_offset = pos_x + m_size_bc.x / 2 - max_end;
                    if (constrain_offset > 0)
                    {
                        local_pos.x -= constrain_offset;
                    }
                }
                cur_dragable_camera.localPosition = local_pos;
            }
        }
        if (m_is_dynamic)
        {
            ReOrderByCamera();
        }
    }
    #endregion
   
    /// <summary>
    /// Gives back the held camera slot, then requests a new one for the root and applies its depth
    /// and layer to the drag camera. It also turns the camera on and disables its SpringPosition.
    /// Finally it either snaps the camera to StartPos or clamps it one frame later. It depends on
    /// the camera created in Init.
    /// </summary>
    private void UpdateCamera(bool re_position, bool is_muti_camera)
    {

        if (m_cur_queue_obj.m_layer != 0)
        {
            UICameraManeger.GetInstance().ReturnCamera(m_cur_queue_obj);
        }
        UICameraManeger.GetInstance().ReturnScrollCamera(m_cur_root);
        //total_num 是改变了，但是scroll中取不到cur_parent的值！, 所以要用传进来的， 并且只有第一个map_obj才需要传!
        m_cur_queue_obj = UICameraManeger.GetInstance().GetCamera(m_cur_root, false);
        UICameraManeger.SetUILayerDepth(m_cur_root, cur_dragable_camera.gameObject, m_cur_queue_obj);
        //根据位置确定摄像机的Layer
        if (cur_dragable_camera != null)
        {
            cur_dragable_camera.gameObject.SetActive(true);
        }
        SpringPosition sprint = cur_dragable_camera.GetComponent<SpringPosition>();
        if (sprint != null)
        {
            //原先camera带有这个组件，用以滑动 ，修改后这里失效
            sprint.enabled = false;
        }
        
        
        if (re_position)
        {
            cur_dragable_camera.localPosition = this.StartPos;
        }
        else
        {
            cur_dragable_camera_sp.StartCoroutine(Constrain());
        }
    }
    /// <summary>
    /// 将摄像机约束在orignal.y和scroll.y之间 否则会围绕 scroll.y轴旋转
    /// </summary>
    /// <returns></returns>
    IEnumerator Constrain()
    {
        yield return new WaitForEndOfFrame();
        
        //roatefor_bounds -》cal_bounds -》constrain_to_bounds(true) 会让摄像机的y轴direction向下一定
        this.cur_dragable_camera_sp.CalculateBounds();
        this.cur_dragable_camera_sp.ConstrainToBounds(false);
    }

    /// <summary>
    /// Centers the camera vertically on the item's center in root space, then clamps it to the
    /// content one frame later.
    /// </summary>
    public void LookAtVertical(Transform trans)
    {
        Vector3 parent_camera = cur_dragable_camera.transform.localPosition;
        cur_dragable_camera.transform.localPosition = new Vector3(parent_camera.x, trans.localPosition.y + cur_parent.localPosition.y, parent_camera.z);
        //通过下面的语句，可以强制摄像机更新 这样才能满足获得bounds计算偏差值
        cur_dragable_camera_sp.StartCoroutine(DelayLookAtVertical());
    }

    /// <summary>
    /// Clamps the camera to the content bounds at the end of the current frame.
    /// </summary>
    public void ConstrainToBounds()
    {
        cur_dragable_camera_sp.StartCoroutine(DelayLookAtVertical());
    }

    IEnumerator DelayLookAtVertical()
    {
        yield return new WaitForEndOfFrame();
        this.cur_dragable_camera_sp.CalculateBounds();
        this.cur_dragable_camera_sp.ConstrainToBounds(true);
    }

    /// <summary>
    /// 滑动到底部，并给以两个偏移位置
    /// </summary>
    /// <param name="top_offset"></param>
    /// <param name="bottom_offest"></param>
    public void AdjustCameraToBottom(float top_offset = 0, float bottom_offest = 0)
    {
        List<Transform> cur_item_list = GetTransfromList();
        Transform top_trans = null;
        Transform bottom_trans = null;
        float min_dis = 10000f;
        float max_dis = -10000f;
        int cur_count = cur_item_list.Count;
        for (int i = 0; i < cur_count; ++i)
        {
            if (cur_item_list[i].localPosition.y > max_dis)
            {
                top_trans = cur_item_list[i];
                max_dis = top_trans.localPosition.y;
            }
            if (cur_item_list[i].localPosition.y < min_dis)
            {
                bottom_trans = cur_item_list[i];
                min_dis = bottom_trans.localPosition.y;
            }
        }

        Bounds pre_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.cur_parent);
        Vector3 parent_pos = cur_dragable_camera.localPosition;
        //判断摄像头是否有滑动空间
        if (pre_bounds.size.y < m_size_bc.y)
        {
            Bounds bottom_bounds = NGUIMath.CalculateRelativeWidgetBounds(top_trans);
            parent_pos.y = top_trans.localPosition.y + bottom_bounds.size.y / 2.0f - m_size_bc.y / 2f
                                        + this.cur_parent.localPosition.y + top_offset + bottom_bounds.center.y;

        }
        else
        {
            Bounds top_bounds = NGUIMath.CalculateRelativeWidgetBounds(bottom_trans);
            parent_pos.y = bottom_trans.localPosition.y - top_bounds.size.y / 2.0f + m_size_bc.y / 2f
                                        + this.cur_parent.localPosition.y - bottom_offest + top_bounds.center.y;
        }
        cur_dragable_camera.localPosition = parent_pos;
        ConstrainToBounds();
    }

    /// <summary>
    /// none gives a zero drag scale in CreateCamera; SetDyItemSize and ReOrderByCamera treat it
    /// like Vertical, while PreviewIndex takes its horizontal branch.
    /// </summary>
    public enum ScrollDirection
    {
        Horizontal = 0,  // 暂时未支持,但设置后不会报错
        Vertical = 1, // 垂直方向暂时做了多行排序, 暂时必须手动设置摄像机
        none = 2,
    }
}
