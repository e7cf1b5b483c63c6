/*
 * Renders the hospital building window from a hashtable filled by its controller: a capacity bar,
 * help text, an optional tab for the heal in progress, and a list of wounded troop types.
 * view_init caches widgets and the default positions of three containers. view_open then fills the
 * sections in order, and the healing section places those containers relative to the cached
 * defaults, offset by one tab height. While a heal is in progress, a repeating timer refreshes its
 * bar and remaining time each second and reopens Hospital once the time runs out. Clicking a
 * wounded item opens HospitalHeal for that troop.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

//医院
public class HospitalView : BuildingBaseView 
{
    public InstantianObjList m_heal_troops_item_list = new InstantianObjList();
    private InstantianObjList m_in_heal_list_item_list = new InstantianObjList();

    UIPlayTween play_tween;

    TabGroup tab_heal_group = new TabGroup();  //是否要医治
    TabGroup tab_heal_list_group = new TabGroup(); //是否有医治列表
    TabGroup tab_heal_item_group = new TabGroup(); //列表项是否上锁
    TabGroup tab_healing_item_group = new TabGroup();

    GameObject heal_list_obj;
    private string heal_item_name = "heal_list_item";
    private InstantianObjList m_heal_list_inst = new InstantianObjList();

    Vector3 m_heal_status_root_default_pos; //游戏默认的位置。
    Vector3 m_heal_list_bottom_right_default_pos;//游戏默认的位置。
    Vector3 m_empty_healing_help_info_default_pos;
    /// <summary>
    /// Vertical offset used when the healing tab is shown: two containers move down by it and the
    /// list's bottom_right corner moves up by it.
    /// </summary>
    private float m_healing_item_height = 70;  //一个治疗tab的高。

    bool m_is_healing;
    LevelHelpInfo m_help_info;
    List<TroopWoundedBrief> m_wounded_brief = new List<TroopWoundedBrief>();
    TroopHealBrief m_troop_healing;
    HospitalSpace m_heal = new HospitalSpace();
    TroopDetail m_troop_detail;
    Transform m_traning_trans;

    /// <summary>
    /// Widget names registered with m_ui_container.Prepare before view_init looks them up.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]{				
                "heal_list_tab",
                "no_wounded_status_root",
                "heal_status_root",
                "no_healing_status",
                "have_healing_status",
                "progress_bar",
                "heal_list_panel",
                "heal_list_root"
                };
    public override void view_init(Hashtable map)
    {
        base.view_init(map);

        play_tween = m_trans.GetComponent<UIPlayTween>();

        m_ui_container.Prepare(needAddWidgetObj);
        tab_heal_list_group.AddTab(m_ui_container["no_wounded_status_root"].transform);
        tab_heal_list_group.AddTab(m_ui_container["heal_status_root"].transform);
        tab_heal_item_group.AddTab(m_ui_container["lock_status"].transform);
        tab_heal_item_group.AddTab(m_ui_container["normal_status"].transform);

        heal_list_obj = (GameObject)ResourceManager.Load(m_item_path + heal_item_name);
        // List of wounded items built from the heal_list_item prefab, with 240, 200 and 3 passed
        // as given and vertical scrolling.
        m_heal_list_inst.Init(m_ui_container["heal_list_panel"].transform,
                             m_ui_container["heal_list_root"].transform,
                               heal_list_obj, 240, 200, 3, InstantianObjList.ScrollDirection.Vertical, false);

        // Defaults are captured once, so SetHealingInfo can set absolute positions from them and
        // repeated opens don't add up offsets.
        m_heal_status_root_default_pos = m_ui_container["heal_status_root"].transform.localPosition;

        m_heal_list_bottom_right_default_pos = m_ui_container["heal_status_root"]["heal_list_panel"]["bottom_right"].transform.localPosition;

        m_empty_healing_help_info_default_pos = m_ui_container["no_wounded_info_root"]["help_info_content_root"].transform.localPosition;
    }

    public override IEnumerator view_open(Hashtable map)
    {
        //生成建筑物个体建筑信息
        //help info
        UiUtil.SetClickable(transform, true);
        Util.SetActive(m_trans, true);
        play_tween.Play(true);

        // help_info must be read before SetHeaderItemValue, which writes its text.
        m_help_info = (LevelHelpInfo)map["help_info"];

        SetHeaderItemValue();

        SetBuildingInfo(map);

        // Healing info runs before wounded info and also sizes the frame from the chosen corner
        // markers.
        SetHealingInfo(map);

        SetWounededInfo(map);

        yield break;
    }

    private void SetHeaderItemValue()
    {
        Transform heal_header_item_trans;
        // The same help text goes into the list's header item and into the empty-state info root.
        heal_header_item_trans = m_heal_list_inst.GetHeaderItemTrans();
        SetHelpInfoText(heal_header_item_trans);

        heal_header_item_trans = m_ui_container["no_wounded_info_root"]["help_info_content_root"].transform;
        SetHelpInfoText(heal_header_item_trans);
    }

    private void SetHelpInfoText(Transform trans)
    {
        m_ui_container[trans].text = m_help_info.m_content;
        // After the text is set, the background height is fitted to the description.
        UiUtil.SetBackgroundHeight(m_ui_container[trans]["build_help_desc"].transform, m_ui_container[trans]["build_help_bg"].transform);
    }

    private void SetWounededInfo(Hashtable map)
    {
        // Read under the key wouneded_brief as given; the cast fails if a different type is stored
        // there.
        m_wounded_brief = (List<TroopWoundedBrief>)map["wouneded_brief"];

        // An empty list shows the no-wounded tab; otherwise one list item is instantiated per
        // brief, in list order.
        if (m_wounded_brief.Count <= 0)
        {
            //not ready heal
            m_ui_container["no_wounded_info_root"].active = true;
            tab_heal_list_group.SetTab(m_ui_container["no_wounded_status_root"].transform);
        }
        else
        {
            //ready heal
            m_ui_container["no_wounded_info_root"].active = false;
            tab_heal_list_group.SetTab(m_ui_container["heal_status_root"].transform);
            //set  heal troop
            List<Transform> wounded_troops_inst_list_item = new List<Transform>();
            m_heal_list_inst.GopInstantiate(m_wounded_brief.Count, ref wounded_troops_inst_list_item, true);
            for (int i = 0; i < m_wounded_brief.Count; i++)
            {
                SetHealItemValue(wounded_troops_inst_list_item[i], i);
            }
        }
    }

    private void SetHealingInfo(Hashtable map)
    {

        // is_healing must be present; it toggles the healing tab and picks the positions below.
        m_is_healing = (bool)map["is_healing"];

        if (m_is_healing)
        {
            m_ui_container["healing_item_tab"].active = true;
            SetHealingItemTabValue(map);
            m_ui_container["heal_status_root"].transform.localPosition = (m_heal_status_root_default_pos + new Vector3(0, -m_healing_item_height, 0));
            m_ui_container["heal_status_root"]["heal_list_panel"]["bottom_right"].transform.localPosition = m_heal_list_bottom_right_default_pos + new Vector3(0, m_healing_item_height, 0);
            m_ui_container["no_wounded_info_root"]["help_info_content_root"].transform.localPosition = m_empty_healing_help_info_default_pos + new Vector3(0, -m_healing_item_height, 0);

        }
        else
        {
            m_ui_container["healing_item_tab"].active = false;
            m_ui_container["heal_status_root"].transform.localPosition = m_heal_status_root_default_pos;
            m_ui_container["heal_status_root"]["heal_list_panel"]["bottom_right"].transform.localPosition = m_heal_list_bottom_right_default_pos;
            m_ui_container["no_wounded_info_root"]["help_info_content_root"].transform.localPosition = m_empty_healing_help_info_default_pos;
        }

        SetHealFrameSize(map);
    }

    private void SetHealFrameSize(Hashtable hash_param)
    {
        UISprite heal_frame_bg = m_ui_container["heal_frame_bg"].transform.GetComponent<UISprite>();

        if (heal_frame_bg != null)
        {
            // The bottom pivot keeps the frame's bottom edge fixed while the height changes.
            heal_frame_bg.pivot = UIWidget.Pivot.Bottom;

            Vector3 temp_pos1;
            if (m_is_healing)
            {
                temp_pos1 = m_ui_container["healing_top_left"].transform.localPosition + m_ui_container["header"].transform.localPosition;
            }
            else
            {
                temp_pos1 = m_ui_container["heal_top_left"].transform.localPosition + m_ui_container["header"].transform.localPosition;
            }

            Vector3 temp_pos2 = m_ui_container["heal_bottom_right"].transform.localPosition + m_ui_container["footer"].transform.localPosition;

            // Size comes from corner markers offset by the header and footer. For example,
            // top-left at (-300, 250) and bottom-right at (300, -250) give height 500 and width
            // 600; which top corner is used depends on whether the healing tab is shown.
            heal_frame_bg.height = (int)(temp_pos1.y - temp_pos2.y);

            heal_frame_bg.width = (int)(temp_pos2.x - temp_pos1.x);
        }
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Clicks on the window are turned off, but the box collider returned by SetClickable is
        // enabled again.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);

        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        // Plays the tween in reverse when present; otherwise the root is hidden directly.
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    IEnumerator view_back_btn(Hashtable map)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    IEnumerator view_item_cancel_btn(Hashtable map)
    {
        yield break;
    }

    private void SetBuildingInfo(System.Collections.Hashtable map)
    {
        // Asks the controller to update building info before hospital_space is read.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), new System.Collections.Hashtable());

        m_heal = (HospitalSpace)map["hospital_space"];

        // Zero capacity shows a full bar instead of dividing by zero, and the label is built the
        // same way in both branches. Example: 300 used of 1200 gives 0.25.
        if (m_heal.m_max == 0)
        {
            m_ui_container["progress_bar"].sliderValue = 1;
            m_ui_container["progress_bar"]["Label"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(m_heal.m_used) + "&" + Util.LongValueToCommaString(m_heal.m_max));
        }
        else
        {
            m_ui_container["progress_bar"].sliderValue = ((float)m_heal.m_used / (float)m_heal.m_max);
            m_ui_container["progress_bar"]["Label"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(m_heal.m_used) + "&" + Util.LongValueToCommaString(m_heal.m_max));
        }
    }

    private void SetHealItemValue(Transform trans, int idx)
    {
        // The troop id is prepended to the item's name through Util.AddParam, the form
        // Util.GetParamList reads back from button names.
        trans.name = Util.AddParam(m_wounded_brief[idx].m_id) + trans.name;
        m_ui_container[trans]["item_info_root"]["item_icon"].icon = m_wounded_brief[idx].m_icon_name;
        m_ui_container[trans]["item_info_root"]["item_name"].text = m_wounded_brief[idx].m_name;
        m_ui_container[trans]["item_info_root"]["item_own_lb"].text = Util.LongValueToCommaString(m_wounded_brief[idx].m_own);

        if (m_wounded_brief[idx].m_can_heal) //是否可以治疗
        {
           //将加锁状态设为解锁
            m_ui_container[trans]["item_status_root"]["lock_status"].active = false;

        }
        else
        {
           //将加锁状态设为加锁
            m_ui_container[trans]["item_status_root"]["lock_status"].active = true;

        }
    }

    private void SetHealingItemTabValue(System.Collections.Hashtable map)
    {
        m_troop_healing = (TroopHealBrief)map["troop_healing"];
        //wounded index
        if (m_troop_healing.m_id == -1)
        {
            // With id -1 no heal is shown, and returning here also leaves the timer unstarted.
            return;
        }
        m_ui_container["healing_item_tab"]["item_icon"].icon = m_troop_healing.m_icon_name;
        m_ui_container["healing_item_tab"]["num_desc"].text = DocmData.GetEscLabel(61,Util.LongValueToCommaString(m_troop_healing.m_num));
        // Type 1 shows the help button; any other value shows the speed-up button.
        if (m_troop_healing.action_btn_type == 1)
        {
            m_ui_container["healing_item_tab"]["item_help_btn"].SetTab();
        }
        else
        {
            m_ui_container["healing_item_tab"]["item_speed_up_btn"].SetTab();
        }

        ActionDetail action_detail = ActionModel.GetActionDetail(m_troop_healing.m_action_id, 4);
        long left_time = action_detail.m_time_end - (TimerManager.GameTime());

        // The bar shows the elapsed fraction. With time_cost 100 and 25 left, it reads 1 - 0.25 =
        // 0.75, and a zero cost shows it full. A negative remaining time leaves the bar and text
        // as they were.
        if (left_time >= 0)
        {
            if (action_detail.m_time_cost == 0)
            {
                m_ui_container["healing_item_tab"]["item_progress_bar"].sliderValue = 1;
            }
            else
            {
                m_ui_container["healing_item_tab"]["item_progress_bar"].sliderValue = (ConvertSliderValue((float)left_time / (float)action_detail.m_time_cost));
            }
            m_ui_container["healing_item_tab"]["time_desc"].text = Util.SecToDHMS(left_time);
        }
         
        // Cancelling first keeps a single repeating timer when the view reopens; it first fires
        // after 0.1 s and then every second.
        CancelInvoke("SetInHealing");
        InvokeRepeating("SetInHealing", 0.1f, 1f);
    }

    void view__d_heal_list_item(System.Collections.Hashtable map) //治疗项TAB按钮被点击
    {
        Hashtable param = new Hashtable();
        param.Add("troop_id", map["troop_id"]);
        MsgManager.Broadcast(MsgHelper.Action("HospitalHeal", "action_open"), param);
    }

    private void SetInHealing()
    {
        //set time
        if (m_troop_healing.m_id == -1 || !m_ui_container["healing_item_tab"].active)
        {
            // Stops itself when no heal is tracked or the healing tab is hidden.
            CancelInvoke("SetInHealing");
            return;
        }
        ActionDetail action_detail = ActionModel.GetActionDetail(m_troop_healing.m_action_id, 4);
        long left_time = action_detail.m_time_end - (TimerManager.GameTime());

        if (left_time >= 0)
        {
            if (action_detail.m_time_cost == 0)
            {
                m_ui_container["healing_item_tab"]["item_progress_bar"].sliderValue = 1;
            }
            else
            {
                m_ui_container["healing_item_tab"]["item_progress_bar"].sliderValue = (ConvertSliderValue((float)left_time / (float)action_detail.m_time_cost));
            }
            m_ui_container["healing_item_tab"]["time_desc"].text = Util.SecToDHMS(left_time);
        }
        else
        {
            // Once the time has run out, Hospital is reopened with empty params to refresh the
            // window.
            MsgManager.Broadcast(MsgHelper.Action("Hospital", "action_open"), new Hashtable());
        }
    }

    float ConvertSliderValue(float left)
    {
        // Turns the remaining fraction into the completed fraction; for example, 0.3 left gives
        // 0.7.
        return 1 - left;
    }
}
