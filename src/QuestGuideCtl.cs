/*
 * Opens a quest guide window from a request hashtable by reading the guide type and target values,
 * checking whether the guide can start, and building a BaseGuideUtil that is passed to the view.
 * Opening turns the not-forced-guiding flag on, and action_close turns it off after rendering.
 * Each abort path shows an error or logs, then broadcasts a close action for QuestGuide. The other
 * actions only forward their parameters to RenderView.
 */
using UnityEngine;
using System;
using System.Collections;

public class QuestGuideCtl : WindowBaseCtl {
    private bool m_extend_base_type = false;
    private int m_level_up_type = 0;
    private int m_cur_base_id = 0;
    private int m_quest_guide_type = -1;
    private int m_target_id = -1;
    private int m_target_num = 0;
    private int m_target_level = 0;

    public QuestGuideCtl () {}

	override public IEnumerator action_open(Hashtable hash_param)
    {
		GuideModel.SetNotForceGuideing (true);
        yield return StartCoroutine(base.action_open (hash_param));
		// A guide that is already running takes priority, so this window asks to be closed instead
		// of starting.
		if (GuideModel.IsGuideing()) {
			MsgManager.Broadcast (MsgHelper.Action ("QuestGuide", "action_close"), null);
			yield break;	
		}
        if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
        // If the type is missing or -1, opening stops without rendering, and the not-forced flag
        // stays set.
        if (hash_param.ContainsKey("quest_guide_type")) {
			m_quest_guide_type = (int)hash_param["quest_guide_type"];
			if (m_quest_guide_type == -1) {
				yield break;
			}
		} else {
			yield break;
		}

        if (hash_param.ContainsKey ("id")) {
			m_target_id = (int)hash_param["id"];
		}

        // These three values are reset on every open so that values from an earlier request do not
        // carry over.
        m_level_up_type = 0;
        if (hash_param.ContainsKey ("level_up_type")) {
            m_level_up_type = (int)hash_param["level_up_type"];
        }

        m_target_num = 0;
        if (hash_param.ContainsKey ("target_num")) {
            m_target_num = (int)hash_param["target_num"];
        }

        m_target_level = 0;
        if (hash_param.ContainsKey ("target_level")) {
            m_target_level = (int)hash_param["target_level"];
        }

		m_extend_base_type = false;

		// Type 103 needs a building of type 2. If GetMaxLevelLocation(2) finds none, age 3
		// switches to a construction guide (type 100) for that building type's id. Any other age
		// shows error 10007 and closes.
		if (m_quest_guide_type == 103 && BuildingModel.GetMaxLevelLocation(2) == -1) {
            if (PlayerModel.Age() != 3) {
			    Hashtable hash = new Hashtable ();
			    hash.Add ("content", DocmData.GetErrorDesc (10007));
			    MsgManager.Broadcast (MsgHelper.Action ("Error", "action_open"), hash);
			    Debug.Log ("[research abort]");
			    MsgManager.Broadcast (MsgHelper.Action ("QuestGuide", "action_close"), null);
			    yield break;
            }
            m_quest_guide_type = 100;
            m_target_id = BuildingModel.GetBuildingAttrByType(2).m_id;
		}

        if (m_quest_guide_type == 100) {
            BuildingAttribute ba = BuildingModel.GetBuildingAttribute (m_target_id);
            // Construction needs a free spot of the building's size near the camera. A result of
            // -1 means there is none, so error 20054 is shown.
            if (CityModel.GetValidPosByCameraPos(ba.m_size, 0f, 0f) == -1) {
                Hashtable hash = new Hashtable ();
                hash.Add ("content", DocmData.GetErrorDesc (20054));
                MsgManager.Broadcast (MsgHelper.Action ("Error", "action_open"), hash);
                Debug.Log ("[construction abort]");
                MsgManager.Broadcast (MsgHelper.Action ("QuestGuide", "action_close"), null);
                yield break;
            }
        }

        GameObject scene_camera = GameObject.Find ("scene_camera");
        // If no scene_camera object exists, the guide gets the zero vector as the camera position.
        Vector3 pos = new Vector3();
        if (scene_camera != null) {
            pos = scene_camera.transform.localPosition;
        }
		BaseGuideUtil base_guide_util = new BaseGuideUtil (
                                            m_quest_guide_type, 
                                            m_target_id, 
                                            m_extend_base_type, 
                                            m_level_up_type, 
                                            pos,
                                            m_target_num,
                                            m_target_level
        );
		if (!base_guide_util.IsInvalidGuide()) {
			ResetWindow ();	
		} else {
			// m_cur_base_id is never assigned in this class, so this switches to base 0.
			CityModel.SwitchBase (m_cur_base_id);
			Debug.LogError("the invalid guide");
			MsgManager.Broadcast (MsgHelper.Action ("QuestGuide", "action_close"), null);
			yield break;
		}

		// The view receives only these three entries, because the incoming keys are cleared first.
		ClearParam (hash_param);
		AddParam (hash_param, "guide_util", base_guide_util);
		AddParam (hash_param, "id", m_target_id);
		AddParam (hash_param, "quest_type", m_quest_guide_type);
		RenderView (hash_param);
    }

	override public IEnumerator action_close(Hashtable hash_param) {
		RenderView (hash_param);
		GuideModel.SetNotForceGuideing (false);
        yield break;
    }

    public IEnumerator action_ui_mask_layer_hide(Hashtable hash_param) {
        RenderView (hash_param);
        yield break;
    }

    public IEnumerator action_drag_ui_mask_layer_hide(Hashtable hash_param) {
        RenderView (hash_param);
        yield break;
    }

    public IEnumerator action_fake_click_button(Hashtable hash_param) {
        RenderView (hash_param);
        yield break;
    }

    /// <summary>
    /// Tells the main scene plugin and the system that a guide is starting, then reopens QuestGuide
    /// with empty parameters if it is not active.
    /// </summary>
    private void ResetWindow() {
		MsgManager.Broadcast (MsgHelper.Action (Const.MAIN_SCENE_PLUGIN_NAME, "action_guide_begin"), null);
		MsgManager.Broadcast (MsgHelper.Action ("system", "guide_begin"), null);
		if (!WindowManager.GetAtive ("QuestGuide")) {
			MsgManager.Broadcast (MsgHelper.Action ("QuestGuide", "action_open"), new Hashtable ());
		}
    }
}
