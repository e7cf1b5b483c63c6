/*
 * Hands out UI cameras, rendering layers and camera depths for windows and for the scroll views
 * inside them, and takes them back. Window entries get a pooled camera from the prefab at a depth
 * 5 above the previous window camera. Scroll-view entries get no camera, only a free layer and a
 * free depth slot within their window's block of 5. Every entry handed out is tracked in
 * m_used_camera_queue, which the return methods use to free layers and give cameras back to the
 * pool. Init must run before GetCamera or any return call, since it creates the queue, the layer
 * table and the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraQueueObj
{
    public Transform m_uiwindow;                 // 所属窗口
    public Transform m_camera;                 // 记录的相机
    public Transform m_use_tran;

    public int m_camera_depth;
    public int m_layer;
    public bool m_is_static_layer = false;             // 是否是固定Layer,如果固定layer的话,不需要在UiWindow层级上增加depth

    public CameraQueueObj()
    {
        
    }

    /// <summary>
    /// Compares window, depth, layer and the static flag only; m_camera and m_use_tran are ignored.
    /// CopyFrom copies the same four fields and ignores a null source.
    /// </summary>
    public bool IsSame(CameraQueueObj obj)
    {
        if (obj != null && m_uiwindow == obj.m_uiwindow
            && m_camera_depth == obj.m_camera_depth
            && m_layer == obj.m_layer
            && m_is_static_layer == obj.m_is_static_layer)
        {
           return true;
        }
		return false;
    }

	public void CopyFrom(CameraQueueObj obj)
	{
		if(obj == null)
		{
			return;
		}
		
		this.m_uiwindow = obj.m_uiwindow;
		this.m_camera_depth = obj.m_camera_depth;
		this.m_layer = obj.m_layer;
		this.m_is_static_layer = obj.m_is_static_layer;
	}
}

public class UICameraManeger
{
    struct LayerStatus
    {
        public int m_layer;
        public bool m_is_used;
    };

    public static string m_camera_prefab_name = "prefab/ui/UICamera";
    private ObjInstantian m_ui_camera_pool;

    /// <summary>
    /// Layers run from CAMERA_BEGIN_LAYER up to but not including CAMERA_END_LAYER, that is 15
    /// layers, 17 through 31.
    /// </summary>
    public static int CAMERA_BEGIN_LAYER = 17;
    public static int CAMERA_END_LAYER = 32;

	/// <summary>
	/// Window cameras start at depth 5, and each block of WINDOW_DEPTH depths belongs to one
	/// window: the window camera takes the first depth and up to four scroll views take the rest.
	/// </summary>
	private static int CAMERA_BEGIN_DEPTH = 5;
	private static int WINDOW_DEPTH = 5;			// 窗口Camera的最大Depth数目

	public static int UI_TEMP_LAYER = 16;
    
    private static UICameraManeger s_instance = null;

    private CameraQueueObj m_last_return_camera_info = new CameraQueueObj();

    /// <summary>
    /// Scratch flags, one per depth slot of a window, rebuilt on each scroll-view request.
    /// </summary>
    private BetterList<bool> m_is_depth_use = new BetterList<bool>();

	private BetterList<CameraQueueObj> m_used_camera_queue;
	private BetterList<LayerStatus> m_layer_status_list;

    public UICameraManeger()
    {
    }

    public static UICameraManeger GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new UICameraManeger();
        }

        return s_instance;
    }

    public void Init(Transform root)
    {
        m_layer_status_list = new BetterList<LayerStatus>();
        for (int i = CAMERA_BEGIN_LAYER; i < CAMERA_END_LAYER; ++i)
        {
            LayerStatus status = new LayerStatus();
            status.m_layer = i;
            status.m_is_used = false;

            m_layer_status_list.Add(status);
        }

		m_used_camera_queue = new BetterList<CameraQueueObj> ();
		
        GameObject camera = (GameObject)ResourceManager.Load(m_camera_prefab_name);

        m_ui_camera_pool = new ObjInstantian();
        m_ui_camera_pool.Init(root, camera);
    }

    /// <summary>
    /// 获得一个Camera
    /// </summary>
    /// <param name="window_trans">Camera所在窗口的上级窗口Trans</param>
    /// <param name="is_window_camera">标记是否是绘制的Camera</param>
    /// <param name="depth">如果不为0,则为固定depth;多用于scrollview的camera</param>
    /// <returns></returns>
    public CameraQueueObj GetCamera(Transform window_trans, bool is_window_camera = false, int depth = 0)
    {
        CameraQueueObj ret = new CameraQueueObj();
		
		ret.m_use_tran = window_trans;

		// With nothing queued, a scroll-view request returns an entry holding only m_use_tran,
		// with no layer or depth, and does not queue it.
		if (this.m_used_camera_queue.size == 0 && is_window_camera == false)
		{
			return ret;
		}

		if (is_window_camera)
        {
            ret.m_uiwindow = window_trans;
            ret.m_camera_depth = CAMERA_BEGIN_DEPTH;
            if (depth == 0)
            {
                // Walks back from the newest entry to the latest non-static entry that holds a
                // camera, so window camera depths rise 5, 10, 15 as windows open. If none is found
                // the depth stays 5.
                for (int i = m_used_camera_queue.size; i > 0; --i)
                {
                    if (!m_used_camera_queue[i - 1].m_is_static_layer)
                    {
                        if (m_used_camera_queue[i - 1].m_camera != null)
                        {
                            ret.m_camera_depth = m_used_camera_queue[i - 1].m_camera_depth + WINDOW_DEPTH;
                            break;
                        }
                    }
                }   
            }
            else
            {
                // A fixed depth marks the entry static, so later windows skip it when they derive
                // their depth.
                ret.m_is_static_layer = true;
                ret.m_camera_depth = depth;
            }
            
        }
        else
        {
            // 查找所对应的窗口
            for (Transform parent = window_trans; parent != null; parent = parent.parent)
            {
                if (parent.name.Contains(WindowManager.WINDOW_END))
                {
                    ret.m_uiwindow = parent;
                    break;
                }
            }

            // The walk up stops at the first ancestor whose name contains WINDOW_END. Without one,
            // the request is refused with an empty entry that is not queued.
            if (ret.m_uiwindow == null || !ret.m_uiwindow.name.Contains(WindowManager.WINDOW_END))
            {
                Debuger.LogError("ERROR: find window not exist!");
                return new CameraQueueObj();
            }

			m_is_depth_use.Clear();
			for(int i=0; i<WINDOW_DEPTH; ++i)
			{
				m_is_depth_use.Add(false);
			}

            // 查询最大深度:
			int window_depth = 0;
            // Takes the depth of the last entry of this window that holds a camera, and marks the
            // slot of every entry of this window. Example: a window camera at depth 10 fills slot
            // (10 - 5) % 5 = 0, and scroll entries at depths 11 and 12 fill slots 1 and 2.
            for (int i = 0; i < m_used_camera_queue.size; ++i)
            {
                if (m_used_camera_queue[i].m_uiwindow == ret.m_uiwindow)
                {
                    if (m_used_camera_queue[i].m_camera != null)
                    {
                        window_depth = m_used_camera_queue[i].m_camera_depth;
                    }

					// 设置为被使用
					m_is_depth_use[(m_used_camera_queue[i].m_camera_depth - CAMERA_BEGIN_DEPTH) % WINDOW_DEPTH] = true;
                }
            }

            if (window_depth == 0)
            {
                Debuger.LogError("ERROR: find window not exist!");
                return new CameraQueueObj();
            }

			// 查找窗口中空闲的depth
			bool is_find_depth = false;
			// Slot 0 belongs to the window camera, so the search starts at 1. In the example above
			// the first free slot is 3, giving depth 13, and a fifth scroll view on one window
			// finds no slot.
			for (int i = 1; i < WINDOW_DEPTH; ++i)
			{
				if (m_is_depth_use[i] == false)
				{
					is_find_depth = true;
					ret.m_camera_depth = window_depth + i;
					break;
				}
			}


			if(false == is_find_depth)
			{
				Debuger.LogError("ERROR: Scroll view camera use over!");
				return new CameraQueueObj();
			}
        }

        // GetLayer returns -1 once all 15 layers are taken, and the entry is still queued with
        // that value.
        ret.m_layer = GetLayer();

        if (is_window_camera)
        {
            // 创建camera:
            ret.m_camera = m_ui_camera_pool.AddItem();
            ret.m_camera.name = "UICamera_" + ret.m_layer;
            ret.m_camera.GetComponent<Camera>().enabled = true;
            ret.m_camera.GetComponent<Camera>().depth = ret.m_camera_depth;

            UiUtil.SetUICameraLayer(ret.m_camera.gameObject, ret.m_layer);
            UICamera.ReSortCamera();
        }

        m_used_camera_queue.Add(ret);

        return ret;
    }

    /// <summary>
    /// 获得一个空闲Layer
    /// </summary>
    /// <returns></returns>
    private int GetLayer()
    {
        for (int i = 0; i < m_layer_status_list.size; ++i)
        {
            if (m_layer_status_list[i].m_is_used == false)
            {
                // LayerStatus is a value type, so the element is copied, changed and written back;
                // changing only the copy would leave the list as it was.
                LayerStatus status = m_layer_status_list[i];
                status.m_is_used = true;
                m_layer_status_list[i] = status;
                return status.m_layer;
            }
        }

        Debuger.LogError("no free layer.");
        return -1;
    }

    /// <summary>
    /// Frees the first entry with that layer; a layer that is not in the table, such as -1, matches
    /// nothing.
    /// </summary>
    private void ReuseLayer(int layer)
    {
        for (int i = 0; i < m_layer_status_list.size; ++i)
        {
            if (m_layer_status_list[i].m_layer == layer)
            {
                LayerStatus status = m_layer_status_list[i];
                status.m_is_used = false;
                m_layer_status_list[i] = status;
                break;
            }
        }
    }

    /// <summary>
    /// 回收Camera
    /// </summary>
    /// <param name="camera_obj"></param>
    public bool ReturnCamera(CameraQueueObj camera_obj)
    {
        // With an empty queue the call reports success without touching the entry.
        if (this.m_used_camera_queue.size == 0)
        {
            return true;
        }

        if (m_used_camera_queue.Contains(camera_obj))
        {
            // Keeps a copy of the window, depth, layer and flag of the last entry returned.
            if (m_last_return_camera_info.IsSame(camera_obj) == false)
            {
                m_last_return_camera_info.CopyFrom(camera_obj);
            }

            m_used_camera_queue.Remove(camera_obj);

            ReuseLayer(camera_obj.m_layer);

            // Entries without a camera, such as scroll-view entries, are removed and their layer
            // freed above, but they fall through to return false. Entries with a camera return
            // true after the camera is disabled, moved to UI_TEMP_LAYER and given back to the
            // pool.
            if(camera_obj.m_camera != null)
            {
				camera_obj.m_camera.GetComponent<Camera> ().enabled = false;

                UiUtil.SetUICameraLayer(camera_obj.m_camera.gameObject, UI_TEMP_LAYER);
                m_ui_camera_pool.ReturnItem(camera_obj.m_camera, true);

                return true;
            }
        }

        return false;
    }
    

    /// <summary>
    /// 回收一个窗口中所有Scroll View的Camera
    /// </summary>
	/// <param name="uiwindow"></param>
    public void ReturnScrollCamera(Transform uiwindow)
    {
        // 查找所对应的窗口
        if (uiwindow == null)
        {
            Debuger.LogError("uiwindow null.");
            return;
        }

        for (Transform parent = uiwindow; parent != null; parent = parent.parent)
        {
            if (parent.name.Contains(WindowManager.WINDOW_END))
            {
                uiwindow = parent;
                break;
            }
        }

        // If no ancestor matched, uiwindow is still the transform passed in, and this check
        // refuses it.
        if (!uiwindow.name.Contains(WindowManager.WINDOW_END))
        {
            Debuger.LogError("ERROR: find window not exist!");
            return;
        }

        // Only camera-less entries of this window whose m_use_tran is inactive are returned. i
        // stays put after a return because the removal shifts the next entry into place.
        for (int i = 0; i < m_used_camera_queue.size; )
        {
            if (m_used_camera_queue[i].m_uiwindow == uiwindow)
            {
                if (m_used_camera_queue[i].m_camera == null)
                {
                    if (m_used_camera_queue[i].m_use_tran != null && !m_used_camera_queue[i].m_use_tran.gameObject.activeSelf)
                    {
                        ReturnCamera(m_used_camera_queue[i]);
                    }
                    else
                    {
                        ++i;
                    }
                }
                else
                {
                    ++i;
                }
            }
            else
            {
                ++i;
            }

        }
    }

    /// <summary>
    /// 回收窗口camera以及窗口中所有Scroll View的Camera
    /// </summary>
    /// <param name="camera_obj"></param>
    public void ReturnWindowCamera(CameraQueueObj camera_obj)
    {
        // Returns the window camera and every scroll-view entry that shares its window. i does not
        // advance after a return, because the entry has been removed from the queue.
        for (int i = 0; i < m_used_camera_queue.size; )
        {
            if (m_used_camera_queue[i].m_uiwindow == camera_obj.m_uiwindow)
            {
                ReturnCamera(m_used_camera_queue[i]);
            }
            else
            {
                ++i;
            }
        }

    }

    /// <summary>
    /// 获取当前MainCamera
    /// </summary>
    /// <returns></returns>
    public Camera GetUICamera()
    {
        // Gives the Camera of the oldest queued entry that has one, or null before Init or when no
        // camera is held.
        if (m_used_camera_queue != null)
        {
            for (int i = 0; i < m_used_camera_queue.size; ++i)
            {
                if (m_used_camera_queue[i].m_camera != null)
                {
                    return m_used_camera_queue[i].m_camera.GetComponent<Camera>();
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 设置Root Layer
    /// </summary>
    /// <param name="root"></param>
    /// <param name="cur_camera"></param>
    /// <param name="m_last_queue_obj"></param>
    public static void SetUILayerDepth(Transform root, GameObject cur_camera, CameraQueueObj m_last_queue_obj)
    {
        Util.SetLayer(root.gameObject, m_last_queue_obj.m_layer);
        UiUtil.SetUICameraLayer(cur_camera, m_last_queue_obj.m_layer);
        cur_camera.GetComponent<Camera>().depth = m_last_queue_obj.m_camera_depth;

        UICamera.ReSortCamera();
    }

}
