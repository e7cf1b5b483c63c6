/*
 * Loads the guide steps for one stage from the guide configuration JSON into a list, then hands
 * them out one at a time in order. Both constructors set the stage and then call GetGuid to build
 * the list. NextStep is the only call that moves the shared step index forward. Before it returns
 * the next step, it applies the task and quest completions of the step it returned last time.
 * GetNextStep and IsFinish only read the index.
 */
using System;
using System.Collections.Generic;
public class GuidUtil
{
    /// <summary>
    /// Index of the next step to hand out, which is also the count of steps NextStep has already
    /// returned. It runs from 0 up to m_step_list.Count.
    /// </summary>
    private int m_cur_step;
    /// <summary>
    /// Key into the guide configuration. Its decimal string selects which step array GetGuid loads.
    /// </summary>
    private int m_cur_stage;
    private List<GuideStep> m_step_list;

    #region public function
    public GuidUtil()
    {
        m_cur_step = 0;
        // The stage must be set before GetGuid runs, because GetGuid uses it as the lookup key.
        m_cur_stage = GuideModel.GetCurStageIndex();
        GetGuid();
    }
    /// <summary>
    /// The argument is stored as the stage, not as a starting step. Reading always begins at step
    /// 0.
    /// </summary>
    public GuidUtil(int step)
    {
        m_cur_step = 0;
        m_cur_stage = step;
        GetGuid();
    }

    // 引导是否完成
    public bool IsFinish()
    {
        // This becomes true as soon as the last step has been returned, not when that step's
        // actions finish. With no config for the stage the list is empty, so it is true right
        // after construction.
        return m_cur_step >= m_step_list.Count;
    }

    // 取得当前步骤
    public int GetCurStep()
    {
        return m_cur_step;
    }

    // 取得下一步骤
    public GuideStep NextStep()
    {
        // Returns a default-constructed GuideStep once the list is exhausted. Callers should check
        // IsFinish rather than rely on its fields.
        GuideStep next_step = new GuideStep();
        if (m_cur_step < m_step_list.Count)
        {
            // m_cur_step - 1 is the step returned by the previous call, so its completions fire
            // only when the caller asks for the following step. With 3 steps: call 1 returns step
            // 0; call 2 finishes step 0 and returns step 1; call 3 finishes step 1 and returns
            // step 2; call 4 returns an empty step and finishes nothing.
            if (m_cur_step > 0)
            {
                GuideStep cur_step = m_step_list[m_cur_step - 1];
                // -1 is the "none" value GetGuid assigns when finish_task is absent.
                if (cur_step.m_finish_task != -1)
                {
                    GuideModel.FinishTask(cur_step.m_finish_task, cur_step.m_show_task_reward, 0);
                }
                if (cur_step.m_finish_quest_id != -1)
                {
                    GuideModel.FinishQuestId(cur_step.m_finish_quest_id);
                }
            }

            next_step = m_step_list[m_cur_step];
            // The advance happens only after the step is read, so the index always points at the
            // next unreturned step.
            ++ m_cur_step;
        }
        return next_step;
    }
    public GuideStep GetNextStep()
    {
        // Peeks at the step NextStep would return, without advancing or triggering completions.
        GuideStep next_step = new GuideStep();
        if (m_cur_step < m_step_list.Count)
        {
            next_step = m_step_list[m_cur_step];
        }
        return next_step;
    }

    public int GetCurStage()
    {
        return m_cur_stage;
    }
    #endregion

    #region private function
    public void GetGuid()
    {
        // Rebuilds the list from scratch, so a second call discards previously loaded steps but
        // leaves m_cur_step unchanged.
        m_step_list = new List<GuideStep>();
        JSONObject guid_config = OpData.GetGuidConfig();
        // If the config is invalid or has no entry for this stage, the list stays empty and the
        // guide counts as finished at once.
        if (JSONObject.IsValid(guid_config) && guid_config.HasField(m_cur_stage.ToString()))
        {
            JSONObject guid_data = guid_config[m_cur_stage.ToString()];
            // Steps keep the order of the config array, and that order is the order NextStep
            // returns them.
            for (int i = 0; i < guid_data.list.Count; ++ i)
            {
                JSONObject step_object = guid_data[i];
                GuideStep step_info = new GuideStep();
                // These fields are read without a HasField check, so every step entry is expected
                // to carry them.
                step_info.m_click_object = step_object["click_object"].str;
                step_info.m_black_layer = (int)step_object["black_layer"].l;
                step_info.m_caption_status = (int)step_object["caption_status"].l;
                step_info.m_show_arrow = (int)step_object["arrow"].l;
                step_info.m_label_id = (int)step_object["caption"].l;
                step_info.m_target = step_object["target"].str;
                // Only an exact value of 1 enables the check; any other number gives false.
                step_info.m_force_check = (step_object["force_check"].l == 1);
                step_info.m_camera = step_object["camera"].str;
                step_info.m_action = (int)step_object["action"].l;
                step_info.m_param = step_object["param"].str;
                step_info.m_sub_click_object = step_object["sub_click_obj"].str;
                step_info.m_icon_name = step_object["icon_name"].str;

                step_info.m_msg_recev_obj = string.Empty;
                if(step_object.HasField("msg_recev_obj"))
                {
                    step_info.m_msg_recev_obj = step_object["msg_recev_obj"].str;
                }
                // When show_fake_click is absent it follows the arrow setting, so a step that
                // shows an arrow also shows the fake click by default.
                step_info.m_show_fake_click = step_info.m_show_arrow;
                if (step_object.HasField("show_fake_click"))
                {
                    step_info.m_show_fake_click = (int)step_object["show_fake_click"].l;
                }

                if (step_object.HasField("show_mask_layer"))
                {
                    step_info.m_show_mask_layer = (int)step_object["show_mask_layer"].l;
                }
                else
                {
                    // The mask layer is on (1) unless the step turns it off explicitly.
                    step_info.m_show_mask_layer = 1;
                }
                
                if (step_object.HasField("finish_task"))
                {
                    step_info.m_finish_task = (int)step_object["finish_task"].l;
                }
                else
                {
                    // -1 marks "no task". NextStep skips FinishTask for this value.
                    step_info.m_finish_task = -1;
                }

                if (step_object.HasField("show_task_reward"))
                {
                    step_info.m_show_task_reward = (int)step_object["show_task_reward"].l;
                }
                else
                {
                    // Passed as the second argument to FinishTask in NextStep.
                    step_info.m_show_task_reward = 0;
                }

                if (step_object.HasField("encourage"))
                {
                    step_info.m_encourage_flag = step_object["encourage"].b;
                }
                else
                {
                    step_info.m_encourage_flag = false;
                }

                step_info.m_encourage_ani = null;
                if (step_object.HasField("encourage_ani"))
                {
                    step_info.m_encourage_ani = step_object["encourage_ani"].str;
                }
                
                step_info.m_encourage_ani_time = 0;
                if (step_object.HasField("encourage_ani_time"))
                {
                    step_info.m_encourage_ani_time = (float)step_object["encourage_ani_time"].n;
                }
                
                step_info.m_end_encourage_ani = null;
                if (step_object.HasField("end_encourage_ani"))
                {
                    step_info.m_end_encourage_ani = step_object["end_encourage_ani"].str;
                }

                if(step_object.HasField("hide_trans"))
                {
                    // The raw JSONObject is stored rather than a parsed value; null means the key
                    // was absent.
                    step_info.hide_trans = step_object["hide_trans"];
                }
                else
                {
                    step_info.hide_trans = null;
                }

                if(step_object.HasField("display_trans"))
                {
                    step_info.display_trans = step_object["display_trans"];
                }
                else
                {
                    step_info.display_trans = null;
                }
                
                if (step_object.HasField("finish_quest_id"))
                {
                    step_info.m_finish_quest_id = (int)step_object["finish_quest_id"].l;
                }
                else
                {
                    // -1 marks "no quest". NextStep skips FinishQuestId for this value.
                    step_info.m_finish_quest_id = -1;
                }

                if(step_object.HasField("arrow_direction"))
                {
                    step_info.m_arrow_direction = (int)step_object["arrow_direction"].l;
                }
                else
                {
                    step_info.m_arrow_direction = 0;
                }

                if(step_object.HasField("target_border"))
                {
                    step_info.m_target_border = (int)step_object["target_border"].l;
                }
                else
                {
                    step_info.m_target_border = 0;
                }

                // Defaults to true, unlike most optional flags here, which default to false or 0.
                step_info.m_show_caption_button = true;
                if(step_object.HasField("show_caption_button"))
                {
                    step_info.m_show_caption_button = step_object["show_caption_button"].b;
                }

                step_info.m_caption_pos_y = 0;
                if(step_object.HasField("caption_pos_y"))
                {
                    step_info.m_caption_pos_y = (int)step_object["caption_pos_y"].l;
                }

                step_info.m_target_go_param = null;
                if(step_object.HasField("target_go_param"))
                {
                    step_info.m_target_go_param = step_object["target_go_param"].str;
                }

                // Also defaults to true when the key is missing.
                step_info.m_get_action_time = true;
                if(step_object.HasField("get_action_time"))
                {
                    step_info.m_get_action_time = step_object["get_action_time"].b;
                }

                step_info.m_wait_next_time = 0;
                if(step_object.HasField("wait_next_time"))
                {
                    // The value is assigned straight from the JSON integer, with no int or float
                    // cast as the other numeric fields use.
                    step_info.m_wait_next_time = step_object["wait_next_time"].l;
                }

                m_step_list.Add(step_info);
            }
        }
    }
    #endregion
};
