/*
 * Runs the new-player guide window. Init registers static message listeners. A login data update
 * or the main scene finishing its open triggers CheckGuide, and three OnClick waiting messages are
 * relayed to this window's actions only while a guide is in progress. When a guide is active and
 * the guide window is not already showing, CheckGuide raises the mask, moves to the main scene,
 * announces the guide start, calls MdUtil.CloseAllWindow and then requests this window. Most
 * actions only pass their parameters on to the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NewHandGuideCtl : WindowBaseCtl
{
    /// <summary>
    /// Static so that the static CheckGuide can tell whether the guide window is showing; it is set
    /// on each open and never cleared here.
    /// </summary>
    private static GameObject m_guide_obj;

    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_login_update"), CheckGuide);
        MsgManager.AddListener(MsgHelper.Action("OnClick", "action_waiting_task_over"), handle_waiting_task_over);
        MsgManager.AddListener(MsgHelper.Action("OnClick", "action_waiting_march_over"), handle_waiting_march_over);
        MsgManager.AddListener(MsgHelper.Action("OnClick", "action_waiting_map_get_over"), handle_waiting_map_get_over);

        MsgManager.AddListener(Const.MAIN_SCENE_PLUGIN_NAME + ":" + "action_open:end", CheckGuide);
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        ClearParam(hash_param);
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // From here on, CheckGuide returns early for as long as this object stays active.
        m_guide_obj = gameObject;

        GuideModel.PrepareGuid();
        GuidUtil guide_util = new GuidUtil();
        AddParam(hash_param, "guide_util", guide_util);

        RenderView(hash_param);

        yield return false;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);

        yield break;
    }

    public static void CheckGuide(Hashtable map)
    {
        Debuger.LogWarning("[CheckGuide] : " + GuideModel.IsGuideing());
        // An active guide window means a guide is already on screen, so nothing is restarted.
        if (m_guide_obj != null && m_guide_obj.activeSelf)
        {
            Debuger.LogWarning("[Guiding return].");
            return;
        }

        if (GuideModel.IsGuideing())
        {
            Hashtable ui_mask_layer_open_map = new Hashtable();
            // The mask is opened with status 1 first, so it covers the scene switch and the window
            // closing that follow.
            ui_mask_layer_open_map.Add("status", 1);
            MsgManager.Broadcast(MsgHelper.Action("Mask", "action_open"), ui_mask_layer_open_map);

            if (SceneManager.GetCurScene() != Const.MAIN_SCENE_PLUGIN_NAME)
            {
                MdUtil.SwitchToMainScene();
            }


            MsgManager.Broadcast(MsgHelper.Action(Const.MAIN_SCENE_PLUGIN_NAME, "action_guide_begin"), null);
            MsgManager.Broadcast(MsgHelper.Action("system", "guide_begin"), null);

            List<string> exclude_plugin_List = new List<string>();
            // Runs after the guide-begin broadcasts and before the guide window is requested.
            MdUtil.CloseAllWindow("");

            int cur_guide_stage_index = GuideModel.GetCurStageIndex();
            Debug.Log("cur guide stage = " + cur_guide_stage_index);
            
            // Opens the window when the window manager reports it inactive or the cached object is
            // missing or inactive; otherwise only the mask is closed.
            if (!WindowManager.GetAtive("NewHandGuide") ||
                m_guide_obj == null ||
                (m_guide_obj != null && !m_guide_obj.activeSelf))
            {// not open form
                MsgManager.Broadcast(MsgHelper.Action("NewHandGuide", "action_open"), new Hashtable());
            }
            else
            {
                MsgManager.Broadcast(MsgHelper.Action("Mask", "action_close"), new Hashtable());
            }
        }
    }

    public IEnumerator action_ui_mask_layer_hide(Hashtable hash_param)
    {
        RenderView(hash_param);

        yield break;
    }

    public IEnumerator action_fake_click_button(Hashtable hash_param)
    {
        RenderView(hash_param);

        yield break;
    }

    public IEnumerator action_new_hand_caption_next_button(Hashtable hash_param)
    {
        RenderView(hash_param);

        yield break;
    }

    public IEnumerator action_continue_button(Hashtable hash_param)
    {
        RenderView(hash_param);

        yield break;
    }

    public IEnumerator action_new_hand_caption_ok_button(Hashtable hash_param)
    {
        RenderView(hash_param);

        yield break;
    }

    public IEnumerator action_guide_finish(Hashtable hash_param)
    {
        RenderView(hash_param);

        yield break;
    }

    public IEnumerator action_waiting_task_over(Hashtable hash_param)
    {
        // Renders only while a guide is in progress; otherwise the message is ignored.
        if (GuideModel.IsGuideing())
        {
            RenderView(hash_param);
        }

        yield break;
    }

    public IEnumerator action_waiting_march_over(Hashtable hash_param)
    {
        if (GuideModel.IsGuideing())
        {
            RenderView(hash_param);
        }

        yield break;

    }

    public IEnumerator action_waiting_map_get_over(Hashtable hash_param)
    {
        if (GuideModel.IsGuideing())
        {
            RenderView(hash_param);
        }

        yield break;
    }

    public static void handle_waiting_task_over(Hashtable hash_param)
    {
        // Relays the OnClick waiting message to the guide window only while a guide runs; the
        // incoming parameters are dropped and an empty table is sent instead.
        if (GuideModel.IsGuideing())
        {
            MsgManager.Broadcast(MsgHelper.Action("NewHandGuide", "action_waiting_task_over"), new Hashtable());
        }
    }

    public static void handle_waiting_march_over(Hashtable hash_param)
    {
        if (GuideModel.IsGuideing())
        {
            MsgManager.Broadcast(MsgHelper.Action("NewHandGuide", "action_waiting_march_over"), new Hashtable());
        }
    }

    public static void handle_waiting_map_get_over(Hashtable hash_param)
    {
        if (GuideModel.IsGuideing())
        {
            MsgManager.Broadcast(MsgHelper.Action("NewHandGuide", "action_waiting_map_get_over"), new Hashtable());
        }

    }
}
