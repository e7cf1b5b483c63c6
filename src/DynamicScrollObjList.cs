/*
 * Lays out a long list along one scroll axis, taking item transforms from a DynamicItemPool by
 * index and handing those past the visible window back to it. Init stores the callbacks and
 * creates a draggable camera whose view corners come from the panel's BoxCollider. It also
 * attaches DynamicListHelper, so OnUpdate runs each LateUpdate. SetItemListByMaxIdx or
 * SetLayerMaxIdx must follow Init: it resets the caches, places the camera and calls
 * SetItemListByCameraPos. That method walks items from index 0, adding up positions, until one
 * falls wholly past the window. Bounds are cached per index in m_item_bounds_list, and
 * m_lower_boundary tracks the content's far edge so the camera can be clamped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DynamicScrollObjList
{

    /// <summary>
    /// Parent of the item transforms. SetItemListByMaxIdx hands its children to the pool, and its
    /// localPosition is subtracted to turn camera positions into content space.
    /// </summary>
    public Transform m_content_root;
    /// <summary>
    /// Hosts the scroll camera and the view corners; CreateCamera reads its BoxCollider for the
    /// view rectangle and its layer for the camera.
    /// </summary>
    public Transform m_scrollview_panel;

    public enum ScrollDirection
    {
        Horizontal,
        Vertical
    }
    public enum OffsetDirection
    {
        Down,
        Up,
        none,
    }

    /*******    请阅读以下说明  *********
     * 因为使用NGUI的ScrollView自动会将预设复制10遍（性能非常也差，约200ms以上）
     * 所以此类为优化操作，目前实现的是纵向向下滚，横向向右移动的滚动
     ********************************/


    //阅读说明：请在这里调试预设的样子，一般来说逻辑和表现有严格的分割线的话，应该用idx来判定ui数据，但是有时候UI的表现方式需要
    //判断这个数据属于不属于showing列表块，所以比如朋友列表UI初始化时多给点数据给每个ui固定显示为 “(显示)你是你好友 ‘名字’”

    //PS 建议和ui保持良好关系，模块化组建好每一个模块，这样代码清晰，从MO到UI相比flash使用AS3编写容易得多，效率也能保证

    public delegate void SetItemValueDelegate(Transform trans, int item_idx);
    /// <summary>
    /// Fills an item for an index; it is called only when an index first gets a transform in
    /// InitItem.
    /// </summary>
    private SetItemValueDelegate SetItemValue;
    private Callback m_cb_in_offset;
    private Callback m_cb_out_offset;
    private Callback m_cb_refresh;
    /// <summary>
    /// Holds an OffsetDirection value as an int: 0 is Down and 1 is Up; any other value disables
    /// the refresh, in and out callbacks.
    /// </summary>
    private int m_offset_direction;
    /// <summary>
    /// Drag offset threshold along y for the refresh, in and out callbacks; it is 50 by default.
    /// </summary>
    private int m_offset_distance;
    /// <summary>
    /// Sign applied to the half window to reach its start side: +1 for vertical, where the list
    /// starts at high y, and -1 for horizontal, where it starts at low x. LOWER_DIRECTION is always
    /// the opposite sign.
    /// </summary>
    private int UPPER_DIRECTION;
    private int LOWER_DIRECTION;

    public bool m_is_debug = false;

    private string dragable_camera_prefab = "prefab/ui/scroll_view_camera_tmp";
    private List<Transform> m_debug_transform_list = new List<Transform>();
    private DynamicItemPool m_item_pool = new DynamicItemPool();
    /// <summary>
    /// Widget bounds per item index, measured on the first layout and reused until
    /// SetItemListByMaxIdx clears them.
    /// </summary>
    private List<Bounds> m_item_bounds_list = new List<Bounds>();
    private List<Vector3> m_item_pos_list = new List<Vector3>();
    /// <summary>
    /// Items per row in the vertical grid layout, where an index divisible by it starts a new row;
    /// it is used as a modulus, so it must not be 0.
    /// </summary>
    public int m_column_num = 1;
    public int m_row_num = 1;
    /// <summary>
    /// Maps an index to its live transform while that transform is out of the pool; InitItem adds
    /// entries, and ReCycleItem and the tail recycle remove them.
    /// </summary>
    private Dictionary<int, Transform> m_item_idx_trans_map = new Dictionary<int, Transform>();
    /// <summary>
    /// Camera position in content space at the last layout; OnUpdate lays out again only after the
    /// camera has moved more than 0.1 from it.
    /// </summary>
    private Vector3 m_last_camera_pos = Vector3.zero;
    /// <summary>
    /// Top-left view corner relative to the content root. Layout starts at its y (vertical) or its
    /// x (horizontal), and block rows wrap against its x.
    /// </summary>
    private Vector3 m_start_up_bound = Vector3.zero;
    public ScrollDirection m_scrollview_direction = ScrollDirection.Vertical;
    private int m_max_item_num;

    private Transform m_draggable_camera_tran;
    private UIDraggableCamera m_draggable_camera;
    private GameObject m_top_left;
    private GameObject m_button_right;
    private Vector3 m_view_size;
    /// <summary>
    /// Number of items, equal to the count of the name list.
    /// </summary>
    private int m_max_dynamic_idx;
    private CameraQueueObj m_cur_queue_obj;

    private List<BlockParam> m_block_param_list = null;
    /// <summary>
    /// Pool key for each item index, passed to GetItem when an index first gets a transform.
    /// </summary>
    private List<string> m_trans_name_list;
    /// <summary>
    /// Start edge of the content along the scroll axis, recorded on each layout.
    /// </summary>
    private float m_upper_boundary;
    /// <summary>
    /// Far edge of the laid-out content: the largest right edge for horizontal lists, the lowest
    /// bottom y for vertical ones. It is reset to the opposite extreme before each relayout.
    /// </summary>
    private float m_lower_boundary;

    public DynamicScrollObjList()
    {

    }

    /// <summary>
    /// Must run before the list methods. When either transform is null it logs an error and
    /// returns, leaving the camera and pool unset.
    /// </summary>
    public void Init(Transform panel, Transform content_root, SetItemValueDelegate set_item_value, ScrollDirection direction = ScrollDirection.Vertical
        , Callback cb_in_offset = null, Callback cb_out_offset = null, Callback cb_refresh = null, int offset_dir = 0, int offset = 50)
    {
        m_scrollview_panel = panel;
        m_content_root = content_root;
        if (null == m_content_root || null == m_scrollview_panel)
        {
            Debug.LogError("init sroll view error: parent or panel is null, Please set them in Editor Inspector");
            return;
        }

        SetItemValue = set_item_value;
        m_cb_in_offset = cb_in_offset;
        m_cb_out_offset = cb_out_offset;
        m_cb_refresh = cb_refresh;
        m_offset_direction = offset_dir;
        m_offset_distance = offset;

        m_scrollview_direction = direction;
        // The helper component drives OnUpdate from LateUpdate; an existing helper is reused and
        // pointed at this instance.
        var mono_helper = m_content_root.gameObject.GetComponent<DynamicListHelper>();
        if (mono_helper == null)
        {
        	mono_helper = m_content_root.gameObject.AddComponent<DynamicListHelper>();
        }
        mono_helper.m_cur_dynamic = this;

        // Horizontal lists run left to right, so the start side of the window is negative x;
        // vertical lists run downward from positive y.
        if (m_scrollview_direction == ScrollDirection.Horizontal)
        {
            SetItemValueInCameraViewport = SetItemValueInCameraViewportHorizontal;
            UPPER_DIRECTION = -1;
            LOWER_DIRECTION = 1;
        }
        else
        {
            SetItemValueInCameraViewport = SetItemValueInCameraViewportVertical;
            UPPER_DIRECTION = 1;
            LOWER_DIRECTION = -1;
        }

        // The pool gets the content root first, then CreateCamera builds the camera and corners
        // that layout reads later. If camera creation fails, the press handler is never attached.
        m_item_pool.Init(m_content_root);

        if (!CreateCamera())
        {
            return;
        }

        // On release, fires the refresh callback when the drag offset has passed the threshold.
        // With an offset of 50, Down fires at offset.y -60 (-60 + 50 < 0), and Up fires at
        // offset.y 60 (60 - 50 > 0).
        m_draggable_camera.onPress = delegate (bool press)
        {
            if (!press)
            {
                Vector3 offset = m_draggable_camera.GetCameraOffset();
                if (m_offset_direction == (int)OffsetDirection.Down)
                {
                    if (offset.y + m_offset_distance < 0)
                    {
                        if (m_cb_refresh != null)
                        {
                            m_cb_refresh();
                        }
                    }
                }
                else if (m_offset_direction == (int)OffsetDirection.Up)
                {
                    if (offset.y - m_offset_distance > 0)
                    {
                        if (m_cb_refresh != null)
                        {
                            m_cb_refresh();
                        }
                    }
                }
            }
        };
    }

    /// <summary>
    /// Builds count copies of one pool name and forwards them to SetItemListByMaxIdx, so every item
    /// uses the same prefab. The name defaults to that of the first child under the content root.
    /// </summary>
    public void SetLayerMaxIdx(int count, bool re_position = true, bool is_muti_camera = false, string name = null)
    {
        List<string> name_list = new List<string>();
        if(name == null)
        {
            Transform tran = m_content_root.GetChild(0);
            if(tran!=null)
            {
                name = tran.gameObject.name;
            }
            else
            {
                Debug.LogError("list root has no item to instance.");
                return;
            }
                
        }
        for (int i = 0; i < count; i++)
            name_list.Add(name);
        SetItemListByMaxIdx(name_list, re_position, is_muti_camera);
    }

    /// <summary>
    /// Resets the list to name_list.Count items, each taking its pool key from the list, then lays
    /// out the view. A block_param_list switches vertical lists to flowing block layout; null keeps
    /// the column grid.
    /// </summary>
    public void SetItemListByMaxIdx(List<string> name_list, bool re_position = true, bool is_muti_camera = false, List<BlockParam> block_param_list = null)
    {
        m_trans_name_list = name_list;
        m_max_dynamic_idx = name_list.Count;

        // Without repositioning, the pool is cleared first. Then the active transforms still
        // mapped to indices below the new count are handed back to it, from the highest index
        // down, for reuse at the kept scroll position.
        if (re_position == false)
        {

            m_item_pool.Clear();
            for (int i = m_max_dynamic_idx - 1; i >= 0; i--)
            {
                if (m_item_idx_trans_map.ContainsKey(i))
                {
                    Transform tran = m_item_idx_trans_map[i];
                    if (tran.gameObject.activeSelf)
                        m_item_pool.AddItem(tran, false);
                }
            }
        }

        // The caches are dropped so every item is measured and positioned again; m_lower_boundary
        // restarts at an extreme that any real edge will replace.
        m_item_bounds_list.Clear();
        m_item_idx_trans_map.Clear();
        m_item_pos_list.Clear();
        m_block_param_list = block_param_list;

        if (m_scrollview_direction == ScrollDirection.Horizontal)
            m_lower_boundary = float.MinValue;
        else
            m_lower_boundary = float.MaxValue;

        ///从content目录下取到自身的子节点预设（必须这么做），加入到对象池。
        for (int i = 0; i < m_content_root.childCount; ++i)
        {
            // Every child now under the content root, mapped ones included, goes to the pool with
            // the flag true, unlike the recycle paths, which pass false.
            Transform child_tran = m_content_root.GetChild(i);
            m_item_pool.AddItem(child_tran, true);
        }

        UpdateCamera(re_position, is_muti_camera);
        // The top-left corner in content space: a corner at (-200, 300) with the content root at
        // (0, 50) gives (-200, 250).
        m_start_up_bound = m_top_left.transform.localPosition - m_content_root.localPosition;

        SetItemListByCameraPos();
    }

    /// <summary>
    /// Moves the camera to centre on an item, clamped so the view stays within the content. It then
    /// lays out the items again and constrains the camera at the end of the frame.
    /// </summary>
    public void LookAtItemByIdx(int idx)
    {
        // GetItemPosByIdx may take and recycle every item up to idx, so the layout after the
        // camera move re-creates the visible items.
        Vector3 dest_pos = GetItemPosByIdx(idx);
        // ori_pos is the view centre at the list start, the closest the camera may come to the
        // first item.
        Vector3 ori_pos = (m_top_left.transform.localPosition + m_button_right.transform.localPosition) / 2;
        Vector3 cur_camera_pos = m_draggable_camera_tran.localPosition;
        if (m_scrollview_direction == ScrollDirection.Horizontal)
        {
            // end_x is the furthest centre that keeps the view's right edge on the content's right
            // edge: a boundary of 1000 and a view width of 400 give 800. Adding the content root's
            // offset turns content-space values into camera space.
            float end_x = m_lower_boundary - ViewSize().x * 0.5f;
            if (dest_pos.x < ori_pos.x)
                cur_camera_pos.x = ori_pos.x + m_content_root.localPosition.x;
            else if (dest_pos.x > end_x)
                cur_camera_pos.x = end_x + m_content_root.localPosition.x;
            else
                cur_camera_pos.x = dest_pos.x + m_content_root.localPosition.x;
        }
        else
        {
            // With m_lower_boundary at -1000 and a view height of 400, end_y is -800, so the
            // view's bottom never goes below the content's bottom.
            float end_y = m_lower_boundary + ViewSize().y * 0.5f;
            if (dest_pos.y > ori_pos.y)
                cur_camera_pos.y = ori_pos.y + m_content_root.localPosition.y;
            else if (dest_pos.y < end_y)
                cur_camera_pos.y = end_y + m_content_root.localPosition.y;
            else
                cur_camera_pos.y = dest_pos.y + m_content_root.localPosition.y;
        }

        m_draggable_camera_tran.localPosition = cur_camera_pos;
        SetItemListByCameraPos();
        // Runs on the camera component, since this class is not a MonoBehaviour.
        m_draggable_camera.StartCoroutine(Constrain(true));
    }

    #region 计算并记录位置
    /// <summary>
    /// Returns an item's local position in content space. The cached list is used when it holds
    /// idx; otherwise the layout is walked from index 0 up to idx. An idx past the last item gives
    /// the last computed position, and an empty list gives zero.
    /// </summary>
    public Vector3 GetItemPosByIdx(int idx)
    {
        Vector3 item_pos;
        if (m_item_pos_list.Count > idx)
            item_pos = m_item_pos_list[idx];
        else
            item_pos = (m_scrollview_direction == ScrollDirection.Horizontal) ? GetItemPosByIdxHorizon(idx) : GetItemPosByIdxVertical(idx);

        return item_pos;
    }
    #endregion

    /// <summary>
    /// Returns the active mapped transforms in dictionary enumeration order, which need not follow
    /// item index.
    /// </summary>
    public List<Transform> GetTransfromList()
    {
        var res = new List<Transform>();
        foreach (var one in m_item_idx_trans_map.Values)
        {
            if (one.gameObject.activeSelf)
            {
                res.Add(one);
            }
        }
        return res;
    }

    /// <summary>
    /// Moves the given transforms under the content root at unit scale and hands them to the pool;
    /// an empty list only logs an error.
    /// </summary>
    public void AddItemToPool(List<Transform> item_list)
    {
        if(item_list.Count > 0)
        {
            for(int i = 0;i < item_list.Count;++i)
            {
                Transform item = item_list[i];
                item.parent = m_content_root;
                item.localScale = Vector3.one;
                m_item_pool.AddItem(item, false);
            }
        }
        else
        {
            Debug.LogError("Init Error!  has no child!");
        }
    }

    /// <summary>
    /// Called each LateUpdate through DynamicListHelper.
    /// </summary>
    public void OnUpdate()
    {
        // Every fifth frame during a drag, reports where the offset stands against the threshold.
        // It uses the same tests as the release handler in Init, calling the out callback past the
        // threshold and the in callback otherwise.
        if (Time.frameCount % 5 == 0 && m_draggable_camera != null && m_draggable_camera.IsDraging)
        {
            Vector3 offset = m_draggable_camera.GetCameraOffset();
            if (m_offset_direction == (int)OffsetDirection.Down)
            {
                if (offset.y + m_offset_distance < 0)
                {
                    if (m_cb_out_offset != null)
                    {
                        m_cb_out_offset();
                    }
                }
                else if (offset.y + m_offset_distance >= 0 && m_cb_in_offset != null)
                {
                    m_cb_in_offset();
                }
            }
            else if (m_offset_direction == (int)OffsetDirection.Up)
            {
                if (offset.y - m_offset_distance > 0)
                {
                    if (m_cb_out_offset != null)
                    {
                        m_cb_out_offset();
                    }
                }
                else if (offset.y - m_offset_distance <= 0 && m_cb_in_offset != null)
                {
                    m_cb_in_offset();
                }
            }
        }

        // Lays out again only while dragging, and only after the camera has moved more than 0.1 in
        // content space since the last layout, so the list is not rebuilt every frame.
        if (m_draggable_camera.IsDraging)
        {
            Vector3 local_pos = m_draggable_camera_tran.localPosition - m_content_root.localPosition;
            if ((m_last_camera_pos - local_pos).magnitude > 0.1f)
            {
                SetItemListByCameraPos();
            }
        }
    }

    //for debug method -!!
    private Transform DebugSetItemValue(int item_idx, DynamicItemPool item_pool)
    {
        // Takes a pool item keyed by the name of the debug transform at item_idx and activates it;
        // returns null when the index is beyond the debug list.
        if (m_debug_transform_list.Count > item_idx)
        {
            Transform item_tran = item_pool.GetItem(m_debug_transform_list[item_idx].name);
            NGUITools.SetActive(item_tran.gameObject, true);
            return item_tran;
        }
        return null;
    }


    #region 方向细节实现

    /// <summary>
    /// Width is right x minus left x, and height is top y minus bottom y; both are positive when
    /// the corners sit as CreateCamera places them.
    /// </summary>
    private Vector3 ViewSize()
    {
        Vector3 wp1 = m_top_left.transform.localPosition;
        Vector3 wp2 = m_button_right.transform.localPosition;

        Vector3 size = new Vector3(wp2.x - wp1.x, wp1.y - wp2.y, 0);
        return size;
    }

    /// <summary>
    /// Component along the scroll axis: x for horizontal and y for vertical. GetVerticalComp
    /// returns the cross axis.
    /// </summary>
    private float GetParalComp(Vector3 vec)
    {
        return m_scrollview_direction == ScrollDirection.Horizontal ? vec.x : vec.y;
    }

    private float GetVerticalComp(Vector3 vec)
    {
        return m_scrollview_direction == ScrollDirection.Horizontal ? vec.y : vec.x;
    }

    /// <summary>
    /// Writes the scroll-axis component through ref, so the caller's vector changes;
    /// SetVerticalComp writes the cross axis.
    /// </summary>
    private void SetParalComp(ref Vector3 vec, float value)
    {
        if (m_scrollview_direction == ScrollDirection.Horizontal)
            vec.x = value;
        else
            vec.y = value;
    }

    private void SetVerticalComp(ref Vector3 vec, float value)
    {
        if (m_scrollview_direction == ScrollDirection.Horizontal)
            vec.y = value;
        else
            vec.x = value;
    }

    /// <summary>
    /// Searches linearly from block_idx for the block whose range [start, start + item_num)
    /// contains idx. With blocks (0, 3) and (3, 5), idx 4 gives 1. When no block matches, the
    /// result is the block count.
    /// </summary>
    private int GetBlockIdxByItemIdx(int idx, int block_idx = 0)
    {
        int count = m_block_param_list.Count;
        for (; block_idx < count; ++block_idx)
        {
            BlockParam param = m_block_param_list[block_idx];
            if (idx >= param.m_start_item_idx && idx < param.m_start_item_idx + param.m_item_num)
            {
                break;
            }
        }
        return block_idx;
    }

    /// <summary>
    /// Lays out one item and advances the running edge and position. Returns true when the item
    /// lies wholly beyond the far side of the window, which stops the walk.
    /// </summary>
    public delegate bool SetItemValueInCameraViewportDelegate(int idx, ref float last_item_lower_boundary,
                                                              ref Vector3 last_pos, float upper_boundary, float lower_boundary);
    private SetItemValueInCameraViewportDelegate SetItemValueInCameraViewport;

    //使用在确认摄像机当前可观察区域，并且SetItem
    private void SetItemListByCameraPos()
    {
        // Lays out and fills items from index 0 up to the first one past the window, then recycles
        // every mapped index after it. If no item passes the window, empty_start_idx stays at the
        // item count and nothing is recycled.
        float last_item_lower_boundary = 0;
        Vector3 last_pos = Vector3.zero;
        int empty_start_idx = m_max_dynamic_idx;
        Vector3 cur_local_pos = m_draggable_camera_tran.localPosition - m_content_root.localPosition;
        m_view_size = ViewSize();
        // The window reaches a quarter of a view length beyond each side of the view. For a
        // vertical list with view height 400 and camera y -100, upper is 200 and lower is -400.
        // Horizontal lists use a negative UPPER_DIRECTION, so upper is the left side.
        float extra = GetParalComp(m_view_size) / 4;
        float upper_boundary = GetParalComp(cur_local_pos)
                               + (GetParalComp(m_view_size) / 2
                                  + extra) * UPPER_DIRECTION;
        float lower_boundary = GetParalComp(cur_local_pos)
                               + (GetParalComp(m_view_size) / 2
                                  + extra) * LOWER_DIRECTION;
        // Layout starts at the view's start edge in content space.
        last_item_lower_boundary = GetParalComp(m_start_up_bound);

        m_upper_boundary = last_item_lower_boundary;
        ///--从第一项开始显示（必须这么做），计算ui块是否需要显示出来，一旦发现下一个ui块需要但是不再屏幕中就行终止。
        for (int i = 0; i < m_max_dynamic_idx; ++i)
        {
            // Items before the window are still created and positioned, because positions
            // accumulate from index 0. Only the tail after the stopping item is freed.
            if (SetItemValueInCameraViewport(i, ref last_item_lower_boundary,
                                             ref last_pos, upper_boundary, lower_boundary))
            {
                empty_start_idx = i + 1;
                break;
            }
        }

        //空白区域透支回收
        for (int i = empty_start_idx; i < m_max_dynamic_idx; i++)
        {
            if (m_item_idx_trans_map.ContainsKey(i))
            {
                m_item_pool.AddItem(m_item_idx_trans_map[i], false);
                m_item_idx_trans_map.Remove(i);
            }
        }

        m_item_pool.SetActive();
        // Stored for the movement check in OnUpdate.
        m_last_camera_pos = cur_local_pos;
    }

    //水平布局
    private bool SetItemValueInCameraViewportHorizontal(int idx, ref float last_item_lower_boundary,
                                                        ref Vector3 last_pos, float upper_boundary, float lower_boundary)
    {
        Bounds item_bounds;
        item_bounds = new Bounds();
        Transform tran;

        // InitItem fills the item before it is measured, so the bounds reflect its content. Items
        // are visited from 0 upward, so Insert appends to the cache.
        tran = InitItem(idx);
        if (m_item_bounds_list.Count > idx)
        {
            item_bounds = m_item_bounds_list[idx];
        }
        else
        {
            item_bounds = NGUIMath.CalculateRelativeWidgetBounds(tran);
            m_item_bounds_list.Insert(idx, item_bounds);
        }

        // Item 0 is placed with its left edge on the start edge by offsetting its bounds centre:
        // start -300, width 100 and centre 0 give x -250 and edge -200. A next item of width 120
        // abuts it at x -250 + 50 + 60 = -140, with edge -80.
        if (idx == 0)
        {
            last_pos = new Vector3(last_item_lower_boundary + item_bounds.size.x / 2 - item_bounds.center.x, 0, 0);
            last_item_lower_boundary += item_bounds.size.x;
        }
        else
        {
            Bounds last_bounds = m_item_bounds_list[idx - 1];
            var new_x = last_pos.x + (last_bounds.size.x / 2 + item_bounds.size.x / 2);
            var new_y = item_bounds.size.x + last_item_lower_boundary;
            // The y stays the previous item's y, which is 0 from item 0.
            var new_z = last_pos.y;
            last_pos = new Vector3(new_x, new_z, 0);
            last_item_lower_boundary = new_y;
            // Tracks the rightmost edge that LookAtItemByIdx clamps to; item 0 does not update it.
            if (last_item_lower_boundary > m_lower_boundary)
            {
                m_lower_boundary = last_item_lower_boundary;
            }
        }

        if (tran != null)
        {
            tran.localPosition = last_pos;
        }
        SetAllDragContents(tran);

        // Only an item whose left edge lies beyond the window's right side returns true. Items
        // left of or inside the window return false, and the walk goes on.
        float cur_x = GetParalComp(last_pos);
        if (cur_x < upper_boundary)
        {
            if (cur_x + item_bounds.size.x / 2 < upper_boundary) return false;
        }
        else if (cur_x > lower_boundary)
        {
            ///显示 & 更新值
            if (cur_x - item_bounds.size.x / 2 > lower_boundary) return true;
        }
        return false;
    }


    /// <summary>
    /// Repeats the horizontal layout from the start edge, recycling each item right after measuring
    /// it, and returns the position reached at target_idx.
    /// </summary>
    private UnityEngine.Vector3 GetItemPosByIdxHorizon(int target_idx)
    {
        float last_item_lower_boundary = m_start_up_bound.x;
        Vector3 last_pos = Vector3.zero;
        Bounds item_bounds;
        item_bounds = new Bounds();
        Transform tran = null;

        for (int idx = 0; idx < m_max_dynamic_idx; ++idx)
        {
            tran = InitItem(idx);
            if (m_item_bounds_list.Count > idx)
            {
                item_bounds = m_item_bounds_list[idx];
            }
            else
            {
                item_bounds = NGUIMath.CalculateRelativeWidgetBounds(tran);
                m_item_bounds_list.Insert(idx, item_bounds);
            }

            // Recycled here, so mapped items up to target_idx lose their transforms until the next
            // SetItemListByCameraPos.
            ReCycleItem(idx);

            //calculate position
            if (idx == 0)
            {
                last_pos = new Vector3(last_item_lower_boundary + item_bounds.size.x / 2 - item_bounds.center.x, 0, 0);
                last_item_lower_boundary += item_bounds.size.x;
            }
            else
            {
                Bounds last_bounds = m_item_bounds_list[idx - 1];
                var new_x = last_pos.x + (last_bounds.size.x / 2 + item_bounds.size.x / 2);
                var new_y = item_bounds.size.x + last_item_lower_boundary;
                var new_z = last_pos.y;
                last_pos = new Vector3(new_x, new_z, 0);
                last_item_lower_boundary = new_y;
                // 更新水平滑动条的右边界
                if (last_item_lower_boundary > m_lower_boundary)
                {
                    m_lower_boundary = last_item_lower_boundary;
                }
            }
            if (idx == target_idx)
            {
                break;
            }
        }
        return last_pos;
    }


    /// <summary>
    /// Vertical layout in two modes: a column grid when no blocks are set, and otherwise whole
    /// blocks laid out as wrapping rows.
    /// </summary>
    private bool SetItemValueInCameraViewportVertical(int idx, ref float last_item_lower_boundary,
                                                      ref Vector3 last_pos, float upper_boundary, float lower_boundary)
    {
        Bounds item_bounds;
        item_bounds = new Bounds();
        Transform tran = null;

        tran = InitItem(idx);
        if (m_item_bounds_list.Count > idx)
        {
            item_bounds = m_item_bounds_list[idx];
        }
        else
        {
            item_bounds = NGUIMath.CalculateRelativeWidgetBounds(tran);
            m_item_bounds_list.Insert(idx, item_bounds);
        }

        // In grid mode, an index divisible by m_column_num starts a row at x 0, half a height step
        // below the previous item; other items sit right of the previous one at the same y. With 2
        // columns and height 80, items 0 and 1 share a row and item 2 moves down 80.
        if (m_block_param_list == null)
        {
            if (idx == 0)
            {
                last_pos = new Vector3(0, last_item_lower_boundary - item_bounds.size.y / 2 - item_bounds.center.y, 0);
                last_item_lower_boundary -= item_bounds.size.y;
            }
            else
            {
                Bounds last_bounds = m_item_bounds_list[idx - 1];
                var new_x = (idx % m_column_num == 0) ? 0 : (last_pos.x + (last_bounds.size.x / 2 + item_bounds.size.x / 2));
                var new_y = (idx % m_column_num == 0) ? (last_pos.y - (last_bounds.size.y / 2 + item_bounds.size.y / 2)) : last_pos.y;
                // The running edge drops by the height of a row's first item only, so that item
                // measures the row.
                last_item_lower_boundary = (idx % m_column_num == 0) ? last_item_lower_boundary - item_bounds.size.y : last_item_lower_boundary;
                last_pos = new Vector3(new_x, new_y, 0);

            }
            // m_lower_boundary keeps the lowest bottom edge reached.
            if (last_item_lower_boundary < m_lower_boundary)
            {
                m_lower_boundary = last_item_lower_boundary;
            }
            if (tran != null)
            {
                tran.localPosition = last_pos;
            }
            SetAllDragContents(tran);

            // Only an item whose top edge lies below the window's lower side returns true.
            float cur_y = GetParalComp(last_pos);
            if (cur_y > upper_boundary)
            {
                if (cur_y - item_bounds.size.y / 2 > upper_boundary) return false;
            }
            else if (cur_y < lower_boundary)
            {
                ///显示 & 更新值
                if (cur_y + item_bounds.size.y / 2 < lower_boundary) return true;
            }
        }
        else
        {
            // Block mode positions nothing until a block's last item is reached, then places the
            // whole block. It never returns true, so every index is taken from the pool and none
            // is recycled.
            int block_idx = GetBlockIdxByItemIdx(idx);
            BlockParam param = m_block_param_list[block_idx];
            if (idx == param.m_start_item_idx + param.m_item_num - 1)
            {
                ///--处理每一行
                // 这里需要记录当前要显示的item所占的最大高度来之后加载下一行的y的信息
                float last_row_boundariy_x = m_start_up_bound.x;
                Vector3 cur_pos = Vector3.zero;
                // m_size is the minimum height of a line. A line grows to its tallest item, which
                // is checked after wrapping, so the item that causes a wrap only raises the
                // height of the new line.
                float current_row_y = param.m_size;
                for (int i = param.m_start_item_idx; i < param.m_start_item_idx + param.m_item_num; ++i)
                {
                    // Every item of the block is measured already, because this runs at the
                    // block's last index. With view width 400, start x -200, interval 10 and
                    // widths of 150, items land at x -115 and 45; the third wraps because 120 +
                    // 150 exceeds 200.
                    var size = m_item_bounds_list[i];
                    //这个判定要记得在超出的时候将size高度设置为允许的最小值
                    if (last_row_boundariy_x + size.size.x > m_view_size.x + m_start_up_bound.x)
                    {
                        // A wrap lowers the running edge by the finished row's height and resets
                        // that height to m_size.
                        last_row_boundariy_x = m_start_up_bound.x;
                        last_item_lower_boundary -= current_row_y;
                        current_row_y = param.m_size;
                    }
                    if (current_row_y < size.size.y)
                    {
                        current_row_y = size.size.y;
                    }
                    // m_interval is added before each item's centre and again after its width, so
                    // the first item is indented by it and neighbours are separated by it.
                    cur_pos.x = last_row_boundariy_x + size.size.x / 2 + param.m_interval - size.center.x;
                    last_row_boundariy_x += size.size.x + param.m_interval;
                    // Alignment uses the row height reached so far. CENTER centres the item on it,
                    // UPPER hangs the item from the row top and LOWER rests it on the row bottom.
                    // Items placed before a taller one in the same row are aligned to the smaller
                    // height.
                    switch (param.m_allignment)
                    {
                        case ScrollBlockAllignment.CENTER:
                            cur_pos.y = last_item_lower_boundary - current_row_y / 2;
                            break;
                        case ScrollBlockAllignment.UPPER:
                            cur_pos.y = last_item_lower_boundary - size.size.y / 2;
                            break;
                        case ScrollBlockAllignment.LOWER:
                            cur_pos.y = last_item_lower_boundary - current_row_y + size.size.y / 2;
                            break;
                    }
                    //可能存在cell坐标系采用中心轴而不是左上角，所以需要进行一次Compensation
                    cur_pos.y -= size.center.y;
                    // Only items that currently have transforms are moved; the rest keep just
                    // their cached bounds.
                    if (m_item_idx_trans_map.ContainsKey(i))
                    {
                        Transform item_tran = m_item_idx_trans_map[i];
                        item_tran.localPosition = cur_pos;
                        SetAllDragContents(item_tran);
                    }
                }
                // last_pos becomes the block's final item position, and the edge drops past the
                // last row, so the next block starts below it.
                last_pos = cur_pos;
                last_item_lower_boundary -= current_row_y;
                if (last_item_lower_boundary < m_lower_boundary)
                {
                    m_lower_boundary = last_item_lower_boundary;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Vertical counterpart of GetItemPosByIdxHorizon, with both grid and block modes. Block mode
    /// computes positions without moving any transform and relies on m_view_size from the last
    /// SetItemListByCameraPos.
    /// </summary>
    private Vector3 GetItemPosByIdxVertical(int target_idx)
    {
        float last_item_lower_boundary = m_start_up_bound.y;
        Vector3 last_pos = Vector3.zero;
        Bounds item_bounds;
        item_bounds = new Bounds();
        Transform tran = null;

        for (int idx = 0; idx < m_max_dynamic_idx; ++idx)
        {
            tran = InitItem(idx);
            if (m_item_bounds_list.Count > idx)
            {
                item_bounds = m_item_bounds_list[idx];
            }
            else
            {
                item_bounds = NGUIMath.CalculateRelativeWidgetBounds(tran);
                m_item_bounds_list.Insert(idx, item_bounds);
            }

            // As in the horizontal walk, each item goes back to the pool right after it is
            // measured.
            ReCycleItem(idx);

            if (m_block_param_list == null)
            {
                if (idx == 0)
                {
                    last_pos = new Vector3(0, last_item_lower_boundary - item_bounds.size.y / 2 - item_bounds.center.y, 0);
                    last_item_lower_boundary -= item_bounds.size.y;
                }
                else
                {
                    Bounds last_bounds = m_item_bounds_list[idx - 1];
                    var new_x = (idx % m_column_num == 0) ? 0 : (last_pos.x + (last_bounds.size.x / 2 + item_bounds.size.x / 2));
                    var new_y = (idx % m_column_num == 0) ? (last_pos.y - (last_bounds.size.y / 2 + item_bounds.size.y / 2)) : last_pos.y;
                    last_item_lower_boundary = (idx % m_column_num == 0) ? last_item_lower_boundary - item_bounds.size.y : last_item_lower_boundary;
                    last_pos = new Vector3(new_x, new_y, 0);
                }

                if (tran != null)
                {
                    tran.localPosition = last_pos;
                }
                SetAllDragContents(tran);
            }
            else
            {
                int block_idx = GetBlockIdxByItemIdx(idx);
                BlockParam param = m_block_param_list[block_idx];
                // For an idx inside a block other than its last, the returned position is the one
                // computed before that block, since a block is placed only at its last item.
                if (idx == param.m_start_item_idx + param.m_item_num - 1)
                {
                    ///--处理每一行
                    // 这里需要记录当前要显示的item所占的最大高度来之后加载下一行的y的信息
                    float last_row_boundariy_x = m_start_up_bound.x;
                    Vector3 cur_pos = Vector3.zero;
                    float current_row_y = param.m_size;
                    for (int i = param.m_start_item_idx; i < param.m_start_item_idx + param.m_item_num; ++i)
                    {
                        var size = m_item_bounds_list[i];
                        //这个判定要记得在超出的时候将size高度设置为允许的最小值
                        if (last_row_boundariy_x + size.size.x > m_view_size.x + m_start_up_bound.x)
                        {
                            last_row_boundariy_x = m_start_up_bound.x;
                            last_item_lower_boundary -= current_row_y;
                            current_row_y = param.m_size;
                        }
                        if (current_row_y < size.size.y)
                        {
                            current_row_y = size.size.y;
                        }
                        cur_pos.x = last_row_boundariy_x + size.size.x / 2 + param.m_interval - size.center.x;
                        last_row_boundariy_x += size.size.x + param.m_interval;
                        switch (param.m_allignment)
                        {
                            case ScrollBlockAllignment.CENTER:
                                cur_pos.y = last_item_lower_boundary - current_row_y / 2;
                                break;
                            case ScrollBlockAllignment.UPPER:
                                cur_pos.y = last_item_lower_boundary - size.size.y / 2;
                                break;
                            case ScrollBlockAllignment.LOWER:
                                cur_pos.y = last_item_lower_boundary - current_row_y + size.size.y / 2;
                                break;
                        }
                        //可能存在cell坐标系采用中心轴而不是左上角，所以需要进行一次Compensation
                        cur_pos.y -= size.center.y;
                    }
                    last_pos = cur_pos;
                    last_item_lower_boundary -= current_row_y;
                    if (last_item_lower_boundary < m_lower_boundary)
                    {
                        m_lower_boundary = last_item_lower_boundary;
                    }
                }
            }
            if (idx == target_idx)
            {
                break;
            }
        }
        return last_pos;
    }


    #endregion

    /// <summary>
    /// Returns an index's transform to the pool and unmaps it; an unmapped index is left alone.
    /// </summary>
    void ReCycleItem(int idx)
    {
        if (m_item_idx_trans_map.ContainsKey(idx))
        {
            m_item_pool.AddItem(m_item_idx_trans_map[idx], false);
            m_item_idx_trans_map.Remove(idx);
        }
    }

    //加载配置，如果对象池没有，会在这里创建出来
    Transform InitItem(int idx)
    {
        // A mapped transform is reused without calling SetItemValue again, so an item's content
        // refreshes only after it is recycled or SetItemListByMaxIdx clears the map.
        Transform tran = null;
        //check if has
        if (m_item_idx_trans_map.ContainsKey(idx))
        {
            tran = m_item_idx_trans_map[idx];
        }
        else
        {
            tran = m_item_pool.GetItem(m_trans_name_list[idx]);
            SetItemValue(tran, idx);
            m_item_idx_trans_map.Add(idx, tran);
        }
        return tran;
    }

    /// <summary>
    /// Instantiates the scroll camera prefab under the panel and limits dragging to the scroll axis
    /// by zeroing the cross component of its scale. It takes the view rectangle from the panel's
    /// BoxCollider and returns false on each logged failure.
    /// </summary>
    bool CreateCamera()
    {
        var obj = Object.Instantiate((GameObject)ResourceManager.Load(dragable_camera_prefab));
        m_draggable_camera_tran = obj.transform;
        if (m_draggable_camera_tran == null)
        {
            Debug.LogError("[scroll view] cant find scroll view camera, Please Check you scroll view");
            return false;
        }
        m_draggable_camera_tran.name = m_content_root.name + "_scroll_camera";
        m_draggable_camera_tran.transform.parent = m_scrollview_panel;
        m_draggable_camera_tran.transform.localScale = Vector3.one;
        m_draggable_camera = m_draggable_camera_tran.GetComponent<UIDraggableCamera>();

        if (m_draggable_camera == null)
        {
            Debug.LogError("[scroll view] cant find uidraggable camera");
            return false;
        }

        // HACK set dynamic list child camera to scroll camera
        UiUtil.SetUICameraLayer(m_draggable_camera_tran.gameObject, m_scrollview_panel.gameObject.layer);

        //if this is vertical scrollview
        if (m_scrollview_direction == ScrollDirection.Vertical)
            m_draggable_camera.scale = new Vector2(0, 1);
        else if (m_scrollview_direction == ScrollDirection.Horizontal)
            m_draggable_camera.scale = new Vector2(1, 0);
        else
            m_draggable_camera.scale = Vector2.zero;

        UIViewport view_port = m_draggable_camera_tran.GetComponent<UIViewport>();

        BoxCollider collider = m_scrollview_panel.GetComponent<BoxCollider>();


        // With a collider present, the camera is centred on it and given its own collider of the
        // same size, pushed 10 units forward, so drags on empty areas reach the camera. The
        // panel's collider is destroyed once the corners are built.
        if (collider != null)
        {
            m_draggable_camera_tran.localPosition = new Vector3(collider.center.x, collider.center.y, 0);

            BoxCollider camera_box = m_draggable_camera_tran.gameObject.AddComponent<BoxCollider>();
            camera_box.center = Vector3.forward * 10f;
            camera_box.size = collider.size;
            view_port.sourceCamera = UICameraManeger.GetInstance().GetUICamera();
            if (view_port.sourceCamera == null)
            {
                Debug.Log("[important err.view port camera null]");
                return false;
            }

            // Taking absolute sizes keeps the corners at top-left and bottom-right even when a
            // collider size was negative.
            collider.size = new Vector2(Mathf.Abs(collider.size.x), Mathf.Abs(collider.size.y));

            m_top_left = new GameObject("top_left");
            m_top_left.transform.parent = m_scrollview_panel;
            m_top_left.transform.localScale = Vector3.one;
            // Corners are placed in world space from collider-local points, so they follow the
            // panel's transform.
            m_top_left.transform.position = m_scrollview_panel.TransformPoint(collider.center + new Vector3(-collider.size.x / 2f, collider.size.y / 2f));
            view_port.topLeft = m_top_left.transform;

            m_button_right = new GameObject("bottom_right");
            m_button_right.transform.parent = m_scrollview_panel;
            m_button_right.transform.localScale = Vector3.one;
            m_button_right.transform.position = m_scrollview_panel.TransformPoint(collider.center + new Vector3(collider.size.x / 2f, -collider.size.y / 2f));
            view_port.bottomRight = m_button_right.transform;

            Object.Destroy(collider);
        }
        // The drag bounds are computed from the content root.
        m_draggable_camera.rootForBounds = m_content_root;

        m_cur_queue_obj = new CameraQueueObj();

        UICamera.ReSortCamera();

        m_draggable_camera_tran.gameObject.SetActive(true);
        return true;
    }

    /// <summary>
    /// Releases the held camera queue object when its layer is nonzero, and also the panel's scroll
    /// camera unless is_muti_camera is set. It then acquires a new object and applies its depth.
    /// </summary>
    void UpdateCamera(bool re_position, bool is_muti_camera)
    {
        if (m_cur_queue_obj.m_layer != 0)
        {
            UICameraManeger.GetInstance().ReturnCamera(m_cur_queue_obj);
        }
        if (!is_muti_camera)
            UICameraManeger.GetInstance().ReturnScrollCamera(m_scrollview_panel);
        m_cur_queue_obj = UICameraManeger.GetInstance().GetCamera(m_scrollview_panel, false, 0);
        UICameraManeger.SetUILayerDepth(m_scrollview_panel, m_draggable_camera_tran.gameObject, m_cur_queue_obj);

        if (m_draggable_camera_tran != null)
        {
            m_draggable_camera_tran.gameObject.SetActive(true);
        }
        // A running spring would keep moving the camera after it is placed, so it is disabled.
        SpringPosition spring = m_draggable_camera_tran.GetComponent<SpringPosition>();
        if (spring != null)
            spring.enabled = false;

        // re_position puts the camera back at the view centre, the list start; otherwise the
        // camera stays and is constrained to the new content bounds after the frame ends.
        if (re_position)
        {
            m_draggable_camera_tran.localPosition = CenterLocalPos();
        }
        else
        {
            m_draggable_camera.StartCoroutine(Constrain());
        }
    }

    /// <summary>
    /// Midpoint of the corners with z forced to 0: corners (-200, 300) and (200, -100) give (0,
    /// 100).
    /// </summary>
    Vector3 CenterLocalPos()
    {
        Vector3 center = (m_top_left.transform.localPosition + m_button_right.transform.localPosition) / 2;
        return new Vector3(center.x, center.y, 0);
    }

    /// <summary>
    /// Waits for the end of the frame so item moves made this frame count when the bounds are
    /// recalculated; immediate is passed on to ConstrainToBounds.
    /// </summary>
    IEnumerator Constrain(bool immediate = false)
    {
        yield return new WaitForEndOfFrame();
        m_draggable_camera.CalculateBounds();
        m_draggable_camera.ConstrainToBounds(immediate);
    }

    /// <summary>
    /// Recursively gives every descendant with a BoxCollider a UIDragCamera bound to this list's
    /// camera, so dragging on an item scrolls the list.
    /// </summary>
    private void SetAllDragContents(Transform go)
    {
        if (go == null) return;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box)
        {
            var drag_camera = go.GetComponent<UIDragCamera>();
            if (drag_camera == null)
            {
                drag_camera = go.gameObject.AddComponent<UIDragCamera>();
            }
            drag_camera.draggableCamera = m_draggable_camera;
        }
        //这里唯一做藐视的漏洞是，print confirm上按钮的文字也要滑动，可能不需要或者会导致其他错误
        for (int i = 0, count = go.childCount; i < count; ++i)
        {
            SetAllDragContents(go.GetChild(i));
        }
    }
}
