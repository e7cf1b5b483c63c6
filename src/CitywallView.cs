/*
 * Drives a city wall panel with two tabs, one for training defenses and one for healing. Each tab
 * fills a list from brief records passed in a hashtable and shows a space-usage bar. While a train
 * or heal action runs, an extra row shows a countdown that refreshes every second. view_init must
 * run first: it prepares widgets, sets up both list instantiators and caches default widget
 * positions. view_open then sets help text, building info, the in-progress row, frame size, tab
 * choice and space bars, in that order. Both tab handlers write the same brief list, which the
 * item setters read by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CitywallView : BuildingBaseView
{
	/// <summary>
	/// Tween on the view root; the closing paths fall back to deactivating the root when this is
	/// null.
	/// </summary>
	UIPlayTween play_tween;
    /// <summary>
    /// Prefab name appended to m_item_path when view_init loads the training list item.
    /// </summary>
    private string train_item_name = "train_list_item";
    public InstantianObjList m_train_list_inst = new InstantianObjList();
    private GameObject train_list_obj;
    /// <summary>
    /// Prefab name appended to m_item_path when view_init loads the healing list item.
    /// </summary>
    private string heal_item_name = "heal_list_item";
    private InstantianObjList m_heal_list_inst = new InstantianObjList();
    private GameObject heal_list_obj;

    /// <summary>
    /// Default local positions captured once in view_init. SetIsTraining offsets from them and
    /// SetIsNotTraining restores them, so repeated opens never pile up shifts.
    /// </summary>
    private Vector3 m_train_status_root_default_pos;
    private Vector3 m_train_list_bottom_right_default_pos;
    private Vector3 m_heal_status_root_default_pos;
    private Vector3 m_heal_list_bottom_right_default_pos;
    private Vector3 m_wall_btn_group_default_pos;
    private Vector3 m_citywall_btn_group_default_pos;
    private Vector3 m_empty_healing_help_info_default_pos;
    private Vector3 m_empty_healing_help_btn_default_pos;
    private LevelHelpInfo m_help_info;
    /// <summary>
    /// Tab selector read from the incoming map; view_open and both tab handlers overwrite it.
    /// </summary>
    private int m_citywall_status;
    private int m_can_heal_count;
    private CityWallSpace m_defense_space;
    private CityWallSpace m_heal_space;
    /// <summary>
    /// Flags from the map. m_is_display_training is true when either a training or a healing action
    /// is in progress.
    /// </summary>
    private bool m_is_training;
    private bool m_is_healing;
    private bool m_is_display_training;
    /// <summary>
    /// Holds whichever record is in progress, either training or healing. An m_id of -1 means there
    /// is nothing to show or tick.
    /// </summary>
    private CityWallTrain m_defense_train;
    /// <summary>
    /// Shared by both tabs: it holds the train_brief or heal_brief list of whichever tab was opened
    /// last, and the item setters index into it.
    /// </summary>
    private List<CityWallBrief> m_train_brief;
    private TroopDetail m_troop_detail;
    private Transform m_traning_trans;
    /// <summary>
    /// Vertical offset used to make room for the in-progress row whenever that row is shown.
    /// </summary>
    private float m_healing_item_height = 70f;

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init before any of them is looked up
    /// by name.
    /// </summary>
    private static string[] needAddWidgetObj = 
    {
        "train_list_tab",
        "training_list_tab",
        "train_tab_btn",
        "in_training_tab_btn",
        "no_training_tab",
        "in_training_tab",
        "train_list_panel",
        "train_list_root",
        "training_list_panel",
        "training_list_root",
        "wall_basic_root",
    };

    /// <summary>
    /// base.view_init runs first and Prepare runs second, because every later line looks widgets up
    /// through m_ui_container. The default positions taken at the end are the reference the layout
    /// methods work from on each open.
    /// </summary>
    public override void view_init(Hashtable map)
    {
		base.view_init(map);
		play_tween = m_trans.GetComponent<UIPlayTween>();

        m_ui_container.Prepare(needAddWidgetObj);

        // Loads the item prefab and gives it to the instantiator along with the list's panel and
        // root transforms.
        train_list_obj = (GameObject)ResourceManager.Load(m_item_path + train_item_name, string.Empty);
        m_train_list_inst.Init(m_ui_container["train_list_panel"].transform, m_ui_container["train_list_root"].transform, train_list_obj, 190, 180, 3);
        heal_list_obj = (GameObject)ResourceManager.Load(m_item_path + heal_item_name, string.Empty);
        m_heal_list_inst.Init(m_ui_container["heal_list_panel"].transform, m_ui_container["heal_list_root"].transform, heal_list_obj, 190, 180, 3);

        m_train_status_root_default_pos = m_ui_container["train_status_root"].transform.localPosition;
        m_train_list_bottom_right_default_pos = m_ui_container["train_status_root"]["train_list_panel"]["bottom_right"].transform.localPosition;
        m_heal_status_root_default_pos = m_ui_container["heal_status_root"].transform.localPosition;
        m_heal_list_bottom_right_default_pos = m_ui_container["heal_status_root"]["heal_list_panel"]["bottom_right"].transform.localPosition;

        m_citywall_btn_group_default_pos = m_ui_container["citywall_btn_group"].transform.localPosition;

        m_empty_healing_help_info_default_pos = m_ui_container["has_not_heal_info_root"]["help_info_content_root"].transform.localPosition;
        m_empty_healing_help_btn_default_pos = m_ui_container["has_not_heal_tab"]["help_info_btn_root"].transform.localPosition;
    }

    /// <summary>
    /// m_help_info must be assigned before SetHeaderItemValue reads its content. SetTrainingInfo
    /// runs before the tab broadcast, so the layout is already shifted when the tab contents are
    /// built.
    /// </summary>
    public override IEnumerator view_open(Hashtable map)
    {
        UiUtil.SetClickable(this.transform, true);
        Util.SetActive(m_trans, true);
		play_tween.Play(true);
        m_help_info = (LevelHelpInfo)map["help_info"];
        SetHeaderItemValue();
        SetBuildingInfo(map);
        SetTrainingInfo(map);
        m_citywall_status = (int)map["citywall_status"];

        // Only TrainTab and HealTab trigger a tab action; any other status leaves the tabs as they
        // were.
        switch(m_citywall_status)
        {
            case(int)CitywallStatus.TrainTab:
                MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin,"action_train_tab_btn"),new Hashtable() );
                break;
            case(int)CitywallStatus.HealTab:
                MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin,"action_heal_tab_btn"),new Hashtable() );
                break;
        }

        SetSpaceInfo(map);
        yield break;
    }

    /// <summary>
    /// Applies the same help text to the header item of both lists and to the help block shown when
    /// nothing needs healing.
    /// </summary>
    void SetHeaderItemValue()
    {
        Transform item_trans;
        item_trans = m_train_list_inst.GetHeaderItemTrans();
        SetHelpInfoText(item_trans);
        
        item_trans = m_heal_list_inst.GetHeaderItemTrans();
        SetHelpInfoText(item_trans);

        item_trans = m_ui_container["has_not_heal_info_root"]["help_info_content_root"].transform;
        SetHelpInfoText(item_trans);
    }

    /// <summary>
    /// Sets the text on the given transform's widget, then resizes build_help_bg against
    /// build_help_desc so the background fits the text.
    /// </summary>
    void SetHelpInfoText(Transform trans)
    {
        m_ui_container[trans].text = m_help_info.m_content;
        UiUtil.SetBackgroundHeight(m_ui_container[trans]["build_help_desc"].transform,m_ui_container[trans]["build_help_bg"].transform, 20, 0);
    }

    /// <summary>
    /// A positive count shows has_heal_status with the number. Zero or a negative count shows
    /// has_not_heal_status instead.
    /// </summary>
    void SetBuildingInfo(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin,"action_set_building_info"),new Hashtable() );
        m_can_heal_count = (int)map["can_heal_count"];
        if (m_can_heal_count > 0)
        {
            m_ui_container["has_heal_status"].SetTab();
            m_ui_container["has_heal_status"]["num_desc"].text = m_can_heal_count.ToString();
        }
        else
        {
            m_ui_container["has_not_heal_status"].SetTab();
        }
    }

    /// <summary>
    /// Both the selected and unselected versions of each tab button are updated, so the bar is
    /// current whichever state is visible. Example: used 1500 with max 6000 gives a slider value of
    /// 0.25, and the label gets both counts joined by '&amp;'.
    /// </summary>
    void SetSpaceInfo(Hashtable map)
    {
        m_defense_space = (CityWallSpace)map["defense_space"];

        // A max of 0 shows a full bar instead of dividing, which would give NaN or infinity.
        if (m_defense_space.m_max == 0)
        {
            m_ui_container["train_tab_btn"]["tab_selected_bg"]["progress_bar"].sliderValue = 1f;
            m_ui_container["train_tab_btn"]["tab_selected_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_defense_space.m_used) + "&" + Util.LongValueToCommaString(m_defense_space.m_max));
            m_ui_container["train_tab_btn"]["tab_unselect_bg"]["progress_bar"].sliderValue = 1f;
            m_ui_container["train_tab_btn"]["tab_unselect_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_defense_space.m_used) + "&" + Util.LongValueToCommaString(m_defense_space.m_max));
        }
        else
        {
            m_ui_container["train_tab_btn"]["tab_selected_bg"]["progress_bar"].sliderValue = (float)m_defense_space.m_used / m_defense_space.m_max;
            m_ui_container["train_tab_btn"]["tab_selected_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_defense_space.m_used) + "&" + Util.LongValueToCommaString(m_defense_space.m_max));
            m_ui_container["train_tab_btn"]["tab_unselect_bg"]["progress_bar"].sliderValue = (float)m_defense_space.m_used / m_defense_space.m_max;
            m_ui_container["train_tab_btn"]["tab_unselect_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_defense_space.m_used) + "&" + Util.LongValueToCommaString(m_defense_space.m_max));
        }

        m_heal_space = (CityWallSpace)map["heal_space"]; 

        // Same zero guard as the defense bar, applied to the heal space.
        if (m_heal_space.m_max == 0)
        {
            m_ui_container["heal_tab_btn"]["tab_selected_bg"]["progress_bar"].sliderValue = 1f;
            m_ui_container["heal_tab_btn"]["tab_selected_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_heal_space.m_used) + "&" + Util.LongValueToCommaString(m_heal_space.m_max));
            m_ui_container["heal_tab_btn"]["tab_unselect_bg"]["progress_bar"].sliderValue = 1f;
            m_ui_container["heal_tab_btn"]["tab_unselect_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_heal_space.m_used) + "&" + Util.LongValueToCommaString(m_heal_space.m_max));
        }
        else
        {
            m_ui_container["heal_tab_btn"]["tab_selected_bg"]["progress_bar"].sliderValue = (float)m_heal_space.m_used / m_heal_space.m_max;
            m_ui_container["heal_tab_btn"]["tab_selected_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_heal_space.m_used) + "&" + Util.LongValueToCommaString(m_heal_space.m_max));
            m_ui_container["heal_tab_btn"]["tab_unselect_bg"]["progress_bar"].sliderValue = (float)m_heal_space.m_used / m_heal_space.m_max;
            m_ui_container["heal_tab_btn"]["tab_unselect_bg"]["progress_bar"]["desc"].text = DocmData.GetEscLabel((int)EscLabelId.Ratio, Util.LongValueToCommaString(m_heal_space.m_used) + "&" + Util.LongValueToCommaString(m_heal_space.m_max));
        }
    }

    /// <summary>
    /// Training takes precedence: if both flags are set, the defense_train record is shown and
    /// defense_heal is ignored. When neither is set, m_defense_train keeps its earlier value, but
    /// the row is hidden.
    /// </summary>
    void SetTrainingInfo(Hashtable map)
    {
        m_is_training = (bool)map["is_training"];
        m_is_healing = (bool)map["is_healing"];
        m_is_display_training = false;
        if (m_is_training == true)
        {
            m_is_display_training = true;
            m_defense_train = (CityWallTrain)map["defense_train"];
        }
        else if (m_is_healing == true)
        {
            m_is_display_training = true;
            m_defense_train = (CityWallTrain)map["defense_heal"];
        }

        if (m_is_display_training == true)
        {
            SetIsTraining(map);
        }
        else
        {
            SetIsNotTraining(map);
        }

        SetTrainFrameSize(map);
    }

    /// <summary>
    /// Runs only if the bg sprite exists. It sets the pivot to Top and sizes the sprite from two
    /// corners. The top corner uses the training variant when the in-progress row shows, which also
    /// lowers the button group by 70. Example: a top at y 300 and a bottom at y -250 give a height
    /// of 550.
    /// </summary>
    void SetTrainFrameSize(Hashtable hash_param)
    {
        UISprite train_bg_glass = m_ui_container["citywall_btn_group"]["bg"].transform.GetComponent<UISprite>();
        if (train_bg_glass != null)
        {
            train_bg_glass.pivot = UIWidget.Pivot.Top;
            Vector3 top_trans;
            Vector3 bottom_trans;
            if (m_is_display_training == true)
            {
                m_ui_container["citywall_btn_group"].transform.localPosition = m_citywall_btn_group_default_pos - new Vector3(0, m_healing_item_height, 0);
                top_trans = m_ui_container["citywall_training_top_left"].transform.localPosition + m_ui_container["header"].transform.localPosition;
            }
            else
            {
                m_ui_container["citywall_btn_group"].transform.localPosition = m_citywall_btn_group_default_pos;
                top_trans = m_ui_container["citywall_train_top_left"].transform.localPosition + m_ui_container["header"].transform.localPosition;
            }                
            bottom_trans = m_ui_container["citywall_train_bottom_right"].transform.localPosition + m_ui_container["footer"].transform.localPosition;
            // Each corner combines a marker's local position with its header or footer offset
            // before the difference is taken.
            train_bg_glass.height = (int)(top_trans.y - bottom_trans.y);
            train_bg_glass.width = (int)(bottom_trans.x - top_trans.x);
        }
    }

    /// <summary>
    /// Each status root moves down by the row height while its list's bottom_right marker moves up
    /// by the same amount. The lower edge keeps its place and the list loses 70 from the top.
    /// </summary>
    void SetIsTraining(Hashtable map)
    {
        m_ui_container["training_item_tab"].active = true;
        SetTrainingItemTabValue(map);
        m_ui_container["heal_status_root"].transform.localPosition = m_heal_status_root_default_pos + new Vector3(0, -m_healing_item_height, 0);
        m_ui_container["heal_status_root"]["heal_list_panel"]["bottom_right"].transform.localPosition = m_heal_list_bottom_right_default_pos + new Vector3(0, m_healing_item_height, 0);
        m_ui_container["train_status_root"].transform.localPosition = m_train_status_root_default_pos + new Vector3(0, -m_healing_item_height, 0);
        m_ui_container["train_status_root"]["train_list_panel"]["bottom_right"].transform.localPosition = m_train_list_bottom_right_default_pos + new Vector3(0, m_healing_item_height, 0);
        m_ui_container["has_not_heal_info_root"]["help_info_content_root"].transform.localPosition = m_empty_healing_help_info_default_pos + new Vector3(0,-m_healing_item_height,0);
        m_ui_container["has_not_heal_tab"]["help_info_btn_root"].transform.localPosition = m_empty_healing_help_btn_default_pos + new Vector3(0,m_healing_item_height,0); 
    }

    /// <summary>
    /// Hides the in-progress row and puts every shifted widget back at the position cached in
    /// view_init.
    /// </summary>
    void SetIsNotTraining(Hashtable map)
    {
        m_ui_container["training_item_tab"].active = false;
        m_ui_container["heal_status_root"].transform.localPosition = m_heal_status_root_default_pos;
        m_ui_container["heal_status_root"]["heal_list_panel"]["bottom_right"].transform.localPosition = m_heal_list_bottom_right_default_pos;
        m_ui_container["train_status_root"].transform.localPosition = m_train_status_root_default_pos;
        m_ui_container["train_status_root"]["train_list_panel"]["bottom_right"].transform.localPosition = m_train_list_bottom_right_default_pos;

        m_ui_container["has_not_heal_info_root"]["help_info_content_root"].transform.localPosition = m_empty_healing_help_info_default_pos;
        m_ui_container["has_not_heal_tab"]["help_info_btn_root"].transform.localPosition = m_empty_healing_help_btn_default_pos;
    }

    /// <summary>
    /// An m_id of -1 returns early, so nothing is filled and no timer starts. Example: a cost of
    /// 600 with end minus now at 150 gives 150/600 = 0.25 remaining and a bar value of 0.75.
    /// </summary>
    void SetTrainingItemTabValue(Hashtable map)
    {
        if (m_defense_train.m_id == -1)
        {
            return;
        }
        m_ui_container["training_item_tab"]["item_icon"].icon = m_defense_train.m_icon_name;

        m_ui_container["training_item_tab"]["num_desc"].text = DocmData.GetEscLabel((int)EscLabelId.SoldierCntInNeedItem, Util.LongValueToCommaString(m_defense_train.m_num));
        // A Speedup action type shows the speed-up button; any other type shows the help button.
        if (m_defense_train.action_btn_type == (int)ActionDefinition.ActionBtnType.Speedup)
        {
            m_ui_container["training_item_tab"]["item_speed_up_btn"].SetTab();
        }
        else
        {
            m_ui_container["training_item_tab"]["item_help_btn"].SetTab();
        }

        ActionDetail action_detail = ActionModel.GetActionDetail(m_defense_train.m_action_id, 4);

        long display_time = action_detail.m_time_end - TimerManager.GameTime();
        if (display_time >= 0)
        {
            m_ui_container["training_item_tab"]["item_progress_bar"].sliderValue = ConvertSliderValue((float)display_time / action_detail.m_time_cost);
            m_ui_container["training_item_tab"]["time_desc"].text = Util.SecToDHMS(display_time);
        }
        
        // Cancelling first keeps a reopen from stacking a second timer. The first tick comes after
        // 0.1s, then one follows every second.
        CancelInvoke("SetInTraining");
        InvokeRepeating("SetInTraining", 0.1f, 1f);
    }

    /// <summary>
    /// Turns off clicking on the view, then re-enables the box collider that call returns, if any.
    /// After that it plays the tween in reverse or deactivates the root.
    /// </summary>
    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider =  UiUtil.SetClickable(this.transform, false);
        if(max_box_collider!=null){
            max_box_collider.enabled = true;
        }

        if (play_tween != null)
            play_tween.Play(false);
        else
            m_ui_container[m_trans].active = false;

        yield break;
    }

    /// <summary>
    /// Hides the view the same way as view_close but leaves clickability unchanged.
    /// </summary>
    IEnumerator view_back_btn(Hashtable map)
    {        
        if (play_tween != null) 
	       play_tween.Play(false);
        else
            m_ui_container[m_trans].active = false;
        yield break;
    }

    IEnumerator view_item_cancel_btn(Hashtable map)
    {
        yield break;
    }

    /// <summary>
    /// idx must be within m_train_brief. Util.AddParam of the record id is prefixed onto the item's
    /// name. When the entry cannot train, the lock overlay is shown using the entry's icon.
    /// </summary>
    void SetTrainItemValue(Transform trans,int idx)
    {
        trans.name = Util.AddParam(m_train_brief[idx].m_id) + trans.name;
        m_ui_container[trans]["item_info_root"]["item_icon"].icon = m_train_brief[idx].m_icon_name;
        m_ui_container[trans]["item_info_root"]["item_name"].text = m_train_brief[idx].m_name;
        m_ui_container[trans]["item_info_root"]["item_own_lb"].text = Util.LongValueToCommaString(m_train_brief[idx].m_own);
        if(m_train_brief[idx].m_can_train)
        {
            m_ui_container[trans]["lock_status"].active = false;
        }
        else
        {
            m_ui_container[trans]["lock_status"].active = true;
            m_ui_container[trans]["lock_status"]["lock_bg"].icon = m_train_brief[idx].m_icon_name;
        }
    }

    /// <summary>
    /// Same fill as the training item, but the lock overlay is always hidden.
    /// </summary>
    void SetHealItemValue(Transform trans,int idx)
    {
        trans.name = Util.AddParam(m_train_brief[idx].m_id) + trans.name;
        m_ui_container[trans]["item_info_root"]["item_icon"].icon = m_train_brief[idx].m_icon_name;
        m_ui_container[trans]["item_info_root"]["item_name"].text = m_train_brief[idx].m_name;
        m_ui_container[trans]["item_info_root"]["item_own_lb"].text = Util.LongValueToCommaString(m_train_brief[idx].m_own);
        m_ui_container[trans]["lock_status"].active = false;
    }

    /// <summary>
    /// Hides the empty-heal info that the heal tab may have shown. Then it creates one item per
    /// brief entry; the loop expects tran_list to hold at least that many transforms.
    /// </summary>
    IEnumerator view_train_tab_btn(Hashtable map)
    {    
        m_citywall_status = (int)map["citywall_status"];
        m_ui_container["train_tab_btn"].SetButton();
        m_ui_container["train_status_root"].SetTab();
        m_ui_container["has_not_heal_info_root"].active = false;

        m_train_brief = (List<CityWallBrief>)map["train_brief"];

        List<Transform> tran_list = new List<Transform>();
        m_train_list_inst.GopInstantiate(m_train_brief.Count, ref tran_list, true, false);
        
        for(int i=0;i<m_train_brief.Count;i++)
        {
            SetTrainItemValue(tran_list[i],i);   
        }
       
        yield break;
    }

    /// <summary>
    /// An empty heal list shows has_not_heal_tab and its help info instead of building items.
    /// </summary>
    IEnumerator view_heal_tab_btn(Hashtable map)
    {
        m_citywall_status = (int)map["citywall_status"];
        m_ui_container["heal_tab_btn"].SetButton();
        m_ui_container["heal_status_root"].SetTab();
        m_train_brief = (List<CityWallBrief>)map["heal_brief"];

        if (m_train_brief.Count <= 0)
        {
            m_ui_container["has_not_heal_tab"].SetTab();
            m_ui_container["has_not_heal_info_root"].active = true;

        }
        else
        {
            m_ui_container["has_not_heal_info_root"].active = false;
            m_ui_container["has_heal_tab"].SetTab();
            List<Transform> tran_list = new List<Transform>();            
            m_heal_list_inst.GopInstantiate(m_train_brief.Count, ref tran_list, true, false);
        
            for(int i=0;i<m_train_brief.Count;i++)
            {
                SetHealItemValue(tran_list[i],i);   
            }
        }
        yield break;
    }

    /// <summary>
    /// Forwards troop_id and building_name from the click to the CitywallTrain plugin's
    /// action_open.
    /// </summary>
    void view__d_train_list_item(Hashtable map)
    {
        Hashtable result_map = new Hashtable();
        result_map.Add("troop_id",map["troop_id"]);
        result_map.Add("building_name",map["building_name"]);
        MsgManager.Broadcast(MsgHelper.Action("CitywallTrain", "action_open"), result_map);
    }

     /// <summary>
     /// Forwards troop_id and building_name to the CitywallHeal plugin's action_open.
     /// </summary>
     void view__d_heal_list_item(Hashtable map)
    {
        Hashtable result_map = new Hashtable();
        result_map.Add("troop_id",map["troop_id"]);
        result_map.Add("building_name",map["building_name"]);
        MsgManager.Broadcast(MsgHelper.Action("CitywallHeal", "action_open"), result_map);
    }

    /// <summary>
    /// The per-second tick stops itself when there is no record or the row is hidden. Once the end
    /// time has passed, it broadcasts action_open to the current plugin instead of updating. It
    /// does not cancel itself in that branch.
    /// </summary>
    void SetInTraining()
    {
        if (m_defense_train.m_id == -1 || !m_ui_container["training_item_tab"].active)
        {
            CancelInvoke("SetInTraining");
            return;
        }

        ActionDetail action_detail = ActionModel.GetActionDetail(m_defense_train.m_action_id, 4);

        long display_time = action_detail.m_time_end - TimerManager.GameTime();
        if (display_time >= 0)
        {
            // A cost of 0 shows a full bar rather than dividing by zero.
            if(action_detail.m_time_cost == 0)
            {
                m_ui_container["training_item_tab"]["item_progress_bar"].sliderValue = 1;
            }
            else
            {
                m_ui_container["training_item_tab"]["item_progress_bar"].sliderValue = ConvertSliderValue((float)display_time / action_detail.m_time_cost);
            }
            m_ui_container["training_item_tab"]["time_desc"].text = Util.SecToDHMS(display_time);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), new Hashtable());
        }
    }

    /// <summary>
    /// Turns a remaining fraction into an elapsed fraction: 0.25 remaining becomes 0.75 filled.
    /// </summary>
    float ConvertSliderValue(float left)
    {
        return 1f - left;
    }
}
