/*
 * Loads the UI root, then creates, caches and queries UI windows, each a child of the root named
 * plugin name plus WINDOW_END. GetPluginTrans instantiates a window on first request, choosing a
 * prefab folder by screen aspect ratio. It stretches the window's layout to the screen height
 * through AdjustWindowSize, stores it in a pool created with capacity MAX_WINDOW_NUM and
 * broadcasts the plugin's "action_init" message. The pool is handed WindowCanRemove and
 * WindowRemove as its removal checks. The query and close methods scan the root's direct children
 * by name suffix and active state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowManager : Manager
{

    public static int MAX_WINDOW_NUM = 12;
    public static string s_root_name = "prefab/ui/UI_root";
    public static string s_window_path = "prefab/ui/ui_window/";
	public static string s_window_ipad_path = "prefab/ui/ui_window_ipad/";
	public static string s_window_other_path = "prefab/ui/ui_window_other/";

    public static ObjectPool<string, Transform> s_window_pool;

    public static Transform s_root = null;

    public static string WINDOW_END = "_uiwindow";

    private struct WindowSize
    {
        public long height;
        public long width;
    }
    /// <summary>
    /// Holds, per plugin, the height and width that ReAdjustPluginTrans last adjusted the window
    /// to; it is the base for the next readjustment.
    /// </summary>
    private static Hashtable window_size = new Hashtable();

    public static void Init()
    {
        s_window_pool = new ObjectPool<string, Transform>(MAX_WINDOW_NUM);
        s_window_pool.CanRemove = new ObjectPool<string, Transform>.MatchFunc(WindowCanRemove);
        s_window_pool.HandleRemove = new ObjectPool<string, Transform>.HandleFunc(WindowRemove);

        s_root = ResourceManager.LoadInstantiate(s_root_name).transform;

        // 向上偏移10个单位，避免遮挡距离在任意距离的3D对象。
        s_root.localPosition = s_root.localPosition + Vector3.up * 10;

        // The camera manager's pool is set up under s_root, so this has to follow the root's
        // creation.
        UICameraManeger.GetInstance().Init(s_root);

    }

    public static void UnInit()
    {
        // Each pooled window gets "action_uninit" under its plugin name, with the suffix stripped,
        // before the pool is cleared and the root is destroyed along with every window under it.
        foreach (var window in s_window_pool.GetObjectHash())
        {
            MsgManager.Broadcast(MsgHelper.Action(window.Key.Replace(WINDOW_END, string.Empty), "action_uninit"), null);
        }

		s_window_pool.Clear();
        window_size.Clear();
        GameObject.DestroyImmediate(s_root.gameObject);
    }

    /// <summary>
    /// obj_name = plugin_name + WINDOW_END
    /// </summary>
    /// <param name="plugin_name"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public static Transform GetPluginTrans(string plugin_name, bool force, string obj_name = "")
    {
        Transform trans = null;

		// When obj_name is given, plugin_name is used only for the init broadcast and the error
		// message, so a plugin can load a prefab with another name.
		if(obj_name ==  string.Empty)
		{
	        obj_name = plugin_name + WINDOW_END;
		}

        // 从缓存中取
        if (!s_window_pool.GetObject(obj_name, ref trans) && force)
        {
            GameObject window = null;

			// Height over width: 1024 by 768 gives 1.33 and loads from the ipad folder, 1920 by
			// 1080 gives 1.78 and loads from the other folder, and 960 by 640 gives 1.5 and goes
			// straight to the default folder.
			double ratio = 1.0 * Screen.height / Screen.width;

            if (ratio < 1.45)
            {
				UnityEngine.Debug.LogError("Load ipad window:" + obj_name);
				window = ResourceManager.LoadInstantiate(WindowManager.s_window_ipad_path + obj_name);
            }
			else if(ratio > 1.55)
			{
				UnityEngine.Debug.LogError("Load other window" + obj_name);
				window = ResourceManager.LoadInstantiate(WindowManager.s_window_other_path + obj_name);
			}
			
			// If the variant load returned null, the default folder is tried.
			if(window == null)
			{
				window = ResourceManager.LoadInstantiate(WindowManager.s_window_path + obj_name);
			}

            if (window == null)
            {
                Debuger.LogError("[GetPluginTrans]: window not exist! : " + plugin_name);
                return null;
            }

            trans = window.transform;
            trans.parent = s_root;
            trans.localScale = Vector3.one;
            trans.localPosition = Vector3.zero;

            AdjustWindowSize(ref trans, Screen.height, Screen.width);
            
            s_window_pool.AddObject(obj_name, trans);
            // The window is cached and set inactive before "action_init" is broadcast with the
            // transform under the key "trans". When force is false and nothing is cached, null is
            // returned.
            Util.SetActive(trans, false);

            Hashtable param = new Hashtable();
            param.Add("trans", trans);
            MsgManager.Broadcast(MsgHelper.Action(plugin_name, "action_init"), param);
        }

        return trans;
    }

    /// <summary>
    /// Stretches a window laid out for baseWidth by baseHeight to the screen's aspect by spreading
    /// the extra height addHeight: headers move up half of it, footers and the pop-up root move
    /// down half, and content lists, scroll views and backgrounds grow by it. Example with the
    /// default base and a 1920 by 1080 screen: conHeight = 640 * 1920 / 1080 = 1137 in integer
    /// math, addHeight = 177, so headers rise 88.5. A wider screen gives a negative addHeight and
    /// reverses every move.
    /// </summary>
    private static void AdjustWindowSize(ref Transform uiwindow, long sHeight = 960, long sWidth = 640, long baseHeight = 960, long baseWidth = 640)
    {
        if (uiwindow.name == "Main_uiwindow")
        {
            return;
        }

        long dHeight = baseHeight;
        long dWidth = baseWidth;
        long conHeight = dWidth * sHeight / sWidth;
        long addHeight = conHeight - dHeight;
        
        for (int j = 0; j < uiwindow.childCount; j++)
        {
            Transform child = uiwindow.GetChild(j);
            // Only direct children whose name contains "_page" are searched, and within them only
            // their direct children are matched as header, footer or content.
            if (child.name.Contains("_page"))
            {
                for (int k = 0; k < child.childCount; k++)
                {
                    Transform grand_child = child.GetChild(k);
                    if (grand_child.name.Contains("header") || grand_child.name.Contains("Header"))
                    {
                        grand_child.localPosition += new Vector3(0, addHeight / 2f, 0);
                        Transform bg_trans = Util.GetTrans(grand_child.gameObject, "window_bg_root");
                        if (bg_trans != null)
                        {
                            TransContainer contain = new TransContainer(bg_trans);
                            Transform t = contain["background"].transform;
                            if( t == null)
                            {
                                t = contain["bg"].transform;
                            }
                            UISprite bg = t.GetComponent<UISprite>();
                            // The pivot becomes Top on the first pass, so on a later pass
                            // bg_first_adjust is false and the collider is not shifted again by
                            // half the base height. Without a sprite, the shift happens on every
                            // pass.
                            bool bg_first_adjust = bg == null || bg.pivot != UIWidget.Pivot.Top;
                            if (bg != null)
                            {
                                bg.pivot = UIWidget.Pivot.Top;
                                bg.height = 2200;
                            }
                            BoxCollider col = t.transform.GetComponent<BoxCollider>();
                            if (col != null && bg_first_adjust)
                            {
                                col.center -= new Vector3(0, dHeight / 2f, 0);
                            }
                        }

                    }
                    else if (grand_child.name.Contains("footer") || grand_child.name.Contains("Footer"))
                    {
                        grand_child.localPosition += new Vector3(0, -1 * addHeight / 2f, 0);
                    }
                    else if (grand_child.name.Contains("content") || grand_child.name.Contains("Content"))
                    {
                        //调整List的情况
                        List<Transform> list_panels = Util.GetAllTransContains(grand_child, "_list_panel");
                        foreach (Transform tran in list_panels)
                        {
                            BoxCollider col = tran.GetComponent<BoxCollider>();
                            if (col != null)
                            {
                                col.size += new Vector3(0, addHeight, 0);
                            }
                        }
                        // 调整 scroll view的情况
                        Hashtable used_viewport = new Hashtable();
                        List<Transform> scroll_views = Util.GetAllTransContains(grand_child, "_scroll_camera");
                        foreach (Transform tran in scroll_views)
                        {
                            UIViewport viewport = tran.GetComponent<UIViewport>();
                            Transform topLeft = viewport.topLeft;
                            if (!used_viewport.Contains(topLeft))
                            {
                                topLeft.localPosition += new Vector3(0, addHeight / 2f, 0);
                                used_viewport.Add(topLeft, string.Empty);
                            }

                            Transform bottomRight = viewport.bottomRight;
                            if (!used_viewport.Contains(bottomRight))
                            {
                                bottomRight.localPosition += new Vector3(0, -1 * addHeight / 2f, 0);
                                used_viewport.Add(bottomRight, string.Empty);
                            }

                            BoxCollider col = tran.GetComponent<BoxCollider>();
                            if (col)
                            {
                                col.size += new Vector3(0, addHeight, 0);
                            }
                        }

                        List<Transform> scroll_view = Util.GetAllTransContains(grand_child, "_scroll_view");
                        foreach (Transform tran in scroll_view) {
                            BoxCollider col = tran.GetComponent<BoxCollider>();
                            if (col)
                            {
                                col.size += new Vector3(0, addHeight, 0);
                                // With unit scale, growing the collider by addHeight, moving its
                                // center down by half and the transform up by half leaves the
                                // collider's center in place. The collider grows equally up and
                                // down while the transform's children rise by half.
                                col.center -= new Vector3(0, addHeight / 2f, 0);
                                tran.localPosition += new Vector3(0, addHeight / 2f, 0);
                            }
                        }

                        list_panels = Util.GetAllTransContains(grand_child, "_moving_panel");
                        foreach (Transform tran in list_panels)
                        {

                            tran.localPosition += new Vector3(0, addHeight / 2f, 0);

                        }
                        //调整背景图
                        List<Transform> trans = Util.GetAllTransContains(grand_child, "_content_bg");
                        for (int i = 0 ; i < trans.Count ; ++i)
                        {
                            Transform each = trans[i];
                            UIWidget wd = each.GetComponent<UIWidget>();

                            Vector2 size, center;
                            size = wd.localSize;
                            center = wd.localCenter;
                            Vector3 pos_temp = each.localPosition;
                            // The rect's bottom stays at center.y - size.y/2, because -(size.y +
                            // addHeight)/2 + addHeight/2 cancels the added part, and its top rises
                            // by addHeight. The position is restored afterwards so only the rect
                            // changes.
                            Vector2 size_new = new Vector2(size.x, size.y + addHeight);

                            wd.SetRect(center.x - size_new.x / 2, center.y - size_new.y / 2 + addHeight / 2f, size_new.x, size_new.y);
                            each.localPosition = pos_temp;

                        }
                    }
                }
            }

            if (child.name.Contains("pop_window_down_root"))
            {
                child.localPosition -= new Vector3(0, addHeight / 2f, 0);
                Transform mask_trans = Util.GetTrans(child,"ui_mask_layer");
                if (mask_trans != null)
                {
                    UISprite sp = mask_trans.GetComponent<UISprite>();
                    // Uses the same first-pass guard as the header background: the mask's pivot
                    // becomes Bottom, its height becomes the full converted height, and its
                    // collider moves up half the base height only while the pivot is not yet
                    // Bottom.
                    bool mask_first_adjust = sp == null || sp.pivot != UIWidget.Pivot.Bottom;
                    if (sp != null)
                    {
                        sp.pivot = UIWidget.Pivot.Bottom;
                        sp.height = (int)conHeight;
                    }
                    BoxCollider col = mask_trans.GetComponent<BoxCollider>();
                    if (col != null && mask_first_adjust)
                    {
                        col.center += new Vector3(0, dHeight / 2f, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Readjusts a cached window from its previous size to height by width. The first call takes
    /// the current screen as the previous size, and every call then records height and width as the
    /// next base. Example: a first call with 1600 by 1080 on a 1920 by 1080 screen gives conHeight
    /// = 1080 * 1600 / 1080 = 1600 and addHeight = 1600 - 1920 = -320, so headers move down 160. A
    /// window that is not cached is left alone and null is returned.
    /// </summary>
    public static Transform ReAdjustPluginTrans(string plugin_name, long height, long width)
    {
        Transform trans = null;

        string obj_name = plugin_name + WINDOW_END;

        if (s_window_pool.GetObject(obj_name, ref trans))
        {
            WindowSize size;
            if (window_size.ContainsKey(plugin_name))
            {
                size = (WindowSize)window_size[plugin_name];
                window_size.Remove(plugin_name);
            }
            else
            {
                size.height = Screen.height;
                size.width = Screen.width;
            }
            AdjustWindowSize(ref trans, height, width, size.height, size.width);
            // The entry was removed above, so this always stores the new size.
            if (!window_size.ContainsKey(plugin_name))
            {
                size.height = height;
                size.width = width;
                window_size.Add(plugin_name, size);
            }
            // Centres the window vertically for the new height: on a 1920-high screen with height
            // 1600, y = 960 - 800 = 160.
            trans.localPosition = new Vector3(trans.localPosition.x, Screen.height / 2 - height / 2, trans.localPosition.z);
            Debug.Log(Screen.height + " --- " + (Screen.height / 2 - height / 2));
            s_window_pool.AddObject(obj_name, trans);
        }
        return trans;
    }

    /// <summary>
    /// Returns false for any active window and for Chat_uiwindow, so only inactive windows off the
    /// whitelist count as removable.
    /// </summary>
    private static bool WindowCanRemove(string name, Transform trans)
    {
        if (trans.gameObject.activeSelf || IsWhiteListWindow(name))
        {
            return false;
        }

        return true;
    }

    private static bool IsWhiteListWindow(string name)
    {
        return name.Equals("Chat_uiwindow");
    }

    /// <summary>
    /// An active window is put back into the pool instead of being destroyed.
    /// </summary>
    private static void WindowRemove(string name, Transform trans)
    {
        if(trans.gameObject.activeSelf)
        {
            s_window_pool.AddObject(name, trans);
        }
        else
        {
            GameObject.DestroyImmediate(trans.gameObject);
        }
    }

    public static void RemoveWindow(string name)
    {
        if (s_window_pool.ContainsKey(name))
        {
            // Deactivating before DeleteObject means WindowRemove, if it is called for this
            // window, takes the destroy branch.
            s_window_pool[name].gameObject.SetActive(false);
            s_window_pool.DeleteObject(name);
        }
    }

    // 检查是否所有窗口均关闭
    public static bool CheckIsAllClose(List<string> not_close)
    {
		// Names in not_close are full object names that include the suffix. The result is true
		// when there is no root.
		bool is_close = true;
		if(s_root == null)
		{
			return is_close;
		}
		
        int childs = s_root.childCount;
        for (int i = 0; i < childs; ++i)
        {
			Transform trans = s_root.GetChild(i);
			if(trans.name.EndsWith(WINDOW_END) && !not_close.Contains(trans.name)
                    && trans.gameObject.activeSelf)
			{
				is_close = false;
				break;	
			}
        }

        return is_close;
    }

    public static void CloseAllWindow(List<string> not_close)
    {
		if(s_root == null)
		{
			return;
		}

        int childs = s_root.childCount;
        for (int i = 0; i < childs; ++i)
        {
            Transform trans = s_root.GetChild(i);
            // Closing is only requested: each open window gets its plugin's "action_close"
            // message, and no transform is changed here.
            if (trans.name.EndsWith(WINDOW_END)
                && !not_close.Contains(trans.name)
                && trans.gameObject.activeSelf)
            {
                //广播关闭已经打开着的UI的消息
                string msg = MsgHelper.Action(trans.name.Replace(WINDOW_END, string.Empty), "action_close");
                MsgManager.Broadcast(msg, null);
            }
        }
    }

    /// <summary>
    /// 获取plugin的active
    /// </summary>
    /// <param name="plugin"></param>
    /// <returns></returns>
    public static bool GetAtive(string plugin)
    {
        if(s_root == null)
        {
            return false;
        }

        string trans_name = plugin + WINDOW_END;

        int childs = s_root.childCount;
        for (int i = 0; i < childs; ++i)
        {
            Transform trans = s_root.GetChild(i);
            // Matches a direct child's exact object name; a window that is not there reports
            // false.
            if (trans.name == trans_name)
            {
                return trans.gameObject.activeSelf;
            }
        }

        return false;
    }

    // 只有主场景打开
	public static bool IsOnlyMainSceneOpen()
	{
		// Unlike CheckIsAllClose, a missing root gives false here.
		if(s_root == null)
		{
			return false;
		}
		
		// 表示不是这3个窗口外还有其他窗口
		List<string> others = new List<string>();
		others.Add("Effect_uiwindow");
		others.Add("Main_uiwindow");
		others.Add("Tip_uiwindow");
		
        int childs = s_root.childCount;
        for (int i = 0; i < childs; ++i)
        {
            Transform trans = s_root.GetChild(i);
            if (trans.name.EndsWith(WINDOW_END)
              && !others.Contains(trans.name)
              && trans.gameObject.activeSelf)
            {
                return false;
            }
        }

        return true;
	}

    public static bool IsNoFullWindowBeyondMain()
    {
        if (s_root == null)
        {
            return false;
        }

        int childs = s_root.childCount;
        for (int i = 0; i < childs; ++i)
        {
            Transform trans = s_root.GetChild(i);
            // Any active child of the root for which Util.GetTrans finds "window_bg_root" counts,
            // whatever its name, so Main_uiwindow also makes this false if it has one.
            if (trans.gameObject.activeSelf && Util.GetTrans(trans, "window_bg_root") != null)
            {
                return false;
            }
        }

        return true;
    }

    // 向上递归查找正确的窗口名
	public static string GetWindowName(Transform trans)
	{
		string ret = trans.name;
		
		// Climbs from trans itself until a name ends with WINDOW_END. Example: a button under
		// "Bag_page" under "Bag_uiwindow" gives "Bag"; with no such ancestor the result is the
		// empty string.
		while(!(ret.EndsWith(WINDOW_END))) 
		{
			trans = trans.parent;
			if(trans == null)
			{
				break;
			}
			ret = trans.name;
		}
		
		if(trans != null && ret.EndsWith(WINDOW_END))
		{
			// Replace removes every occurrence of the suffix, not only the trailing one.
			return ret.Replace(WINDOW_END, string.Empty);
		}
		else
		{
			return string.Empty;
		}
	}

    /// <summary>
    /// Collects only direct children of the root, whether active or not.
    /// </summary>
    public static List<Transform> GetAllWindow()
    {
        List<Transform> result = new List<Transform>();
        if (s_root == null)
        {
            return result;
        }

        int childs = s_root.childCount;
        for (int i = 0; i < childs; ++i)
        {
            Transform trans = s_root.GetChild(i);
            if (trans.name.EndsWith(WINDOW_END))
            {
                result.Add(trans);
            }
        }
        return result;
    }

}
