/*
 * Builds a quest guide: an ordered list of tutorial steps read from the quest guide config for one
 * guide type, each step resolved to a concrete object in the player's city or dialogs. The
 * constructor stores the guide type, id, level-up mode and target values, then immediately calls
 * GetQuestGuide. GetQuestGuide turns each config entry into a BaseGuideStep, and for some action
 * types it calls GetClickObjByGuideType or GetTargetbjByGuideType to work out the click target
 * from live model state. Any failed lookup sets a shared invalid flag, which stops parsing and
 * makes NextStep return an ERROR step. The three structs at the top are quest and timed-quest
 * containers whose lists stay null until NewList or Init is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Quests grouped into category lists, plus an optional recommended quest and its flag. Because
/// this is a struct, a default instance has null lists until NewList runs.
/// </summary>
public struct QuestList
{
    /// <summary>
    /// Tells whether m_recommended holds a real quest; m_recommended is never cleared here, so read
    /// this flag first.
    /// </summary>
    public bool m_has_recommend;
    public Quest m_recommended;
    public List<Quest> m_economy_list;
    public List<Quest> m_research_list;
    public List<Quest> m_army_list;
    public List<Quest> m_war_list;
    public List<Quest> m_other_list;
    public List<Quest> m_finish_list;
    /// <summary>
    /// Replaces all six lists with new empty ones. Calling it again drops every quest gathered so
    /// far.
    /// </summary>
    public void NewList()
    {
        m_economy_list = new List<Quest>();
        m_research_list = new List<Quest>();
        m_army_list = new List<Quest>();
        m_war_list = new List<Quest>();
        m_other_list = new List<Quest>();
        m_finish_list = new List<Quest>();
    }
}

/// <summary>
/// A timed quest snapshot made of a refresh timestamp and the briefs grouped by state.
/// </summary>
public struct TimeQuest
{
    public long m_refresh_time;
    public TimeQuestList m_time_quest_list;
    /// <summary>
    /// Zeroes the refresh time and builds empty state lists. The nested struct is a field, so
    /// calling Init on it changes the stored copy in place.
    /// </summary>
    public void Init()
    {
        m_refresh_time = 0;
        // The struct is assigned first and then Init fills its lists; if Init were skipped, all
        // four lists would stay null.
        m_time_quest_list = new TimeQuestList();
        m_time_quest_list.Init();
    }
}

/// <summary>
/// Timed quest briefs split into four lists, one per state named by the fields.
/// </summary>
public struct TimeQuestList
{
    public List<TimeQuestBrief> m_unknow_list;
    public List<TimeQuestBrief> m_waitstart_list;
    public List<TimeQuestBrief> m_running_list;
    public List<TimeQuestBrief> m_finish_list;
    /// <summary>
    /// Allocates all four lists empty; any briefs held before are dropped.
    /// </summary>
    public void Init()
    {
        m_unknow_list = new List<TimeQuestBrief>();
        m_waitstart_list = new List<TimeQuestBrief>();
        m_running_list = new List<TimeQuestBrief>();
        m_finish_list = new List<TimeQuestBrief>();
    }
}

/// <summary>
/// Turns one quest guide type into a sequence of steps and hands them out one at a time. The object
/// is built with all its steps at construction, so it reflects the city and research state at that
/// moment.
/// </summary>
class BaseGuideUtil
{
    /// <summary>
    /// Index of the next step NextStep will return; it runs from zero up to m_step_list.Count.
    /// </summary>
    private int m_cur_index;
    /// <summary>
    /// Key into the quest guide config and selector for the target lookup switches; -1 until the
    /// constructor sets it.
    /// </summary>
    private int m_guide_type = -1;
    /// <summary>
    /// The id the guide is about. Depending on guide type it is used as a building attribute id,
    /// troop id, research id, knight position id or item id.
    /// </summary>
    private int m_id = -1;
    /// <summary>
    /// Steps in config order; filled only by GetQuestGuide and emptied by NextStep once the guide
    /// is invalid.
    /// </summary>
    private List<BaseGuideStep> m_step_list;
    /// <summary>
    /// When true, every step's base id is forced to the local city instead of the config's baseid.
    /// </summary>
    private bool m_extend_base_type;
    /// <summary>
    /// Any lookup that returns -1 sets this flag to true. Once it is true, parsing stops and
    /// NextStep only yields ERROR steps.
    /// </summary>
    private bool m_invalid_guide;  // 无效引导
    /// <summary>
    /// Picks the MAX, MIN or YELLOW location lookup for building upgrade guides; any other value
    /// leaves the target unset.
    /// </summary>
    private int m_level_up_type;
    public int m_target_num;
    /// <summary>
    /// Read only by the YELLOW level-up lookup, where it is passed along with m_id.
    /// </summary>
    public int m_target_level;
    /// <summary>
    /// Counts the steps appended while parsing, so after a full parse it equals m_step_list.Count.
    /// </summary>
    private int m_step_idx;

    /// <summary>
    /// Every field that GetQuestGuide reads is set before it is called, because step targets are
    /// resolved inside the constructor. Building the object can therefore log errors and broadcast
    /// error messages.
    /// </summary>
    public BaseGuideUtil(int quest_guide_type, int id, bool extend_base_type, int level_up_type, Vector3 camera_pos, int target_num = 0, int target_level = 0)
    {
        m_id = id;
        m_guide_type = quest_guide_type;
        m_extend_base_type = extend_base_type;
        m_level_up_type = level_up_type;
        m_cur_index = 0;
        m_target_num = target_num;
        m_target_level = target_level;
        // Must stay last: the target lookups read m_id, m_guide_type, m_level_up_type and
        // m_target_level.
        GetQuestGuide(camera_pos);
    }

    /// <summary>
    /// True once every step has been handed out. It is also true at once when the config had no
    /// valid steps, or after NextStep has cleared an invalid guide, because 0 &gt;= 0.
    /// </summary>
    public bool IsFinish()
    {
        return m_cur_index >= m_step_list.Count;
    }

    public bool IsInvalidGuide()
    {
        return m_invalid_guide;
    }

    /// <summary>
    /// Returns the next step and advances the cursor. Past the end it returns a freshly made
    /// default step and the cursor stays where it is.
    /// </summary>
    public BaseGuideStep NextStep()
    {
        BaseGuideStep step = new BaseGuideStep();
        // The invalid check comes before the bounds check, so an invalid guide never hands out any
        // of the steps it managed to parse.
        if (m_invalid_guide)
        {
            // Resetting the index and clearing the list makes IsFinish true, so a caller that
            // loops until finished stops after this ERROR step.
            m_cur_index = 0;
            m_step_list.Clear();
            step.m_action_type = (int)GuideConst.ACTION_TYPE.ERROR;
            return step;
        }
        else if (m_cur_index < m_step_list.Count)
        {
            // The list holds the same struct values as the config parse produced; the cursor moves
            // only when a real step is returned.
            step = m_step_list[m_cur_index];
            m_cur_index++;
        }

        return step;
    }

    /// <summary>
    /// Parses the step array for m_guide_type into m_step_list. Most step fields are copied
    /// straight from the config; only the click target is computed for some action types.
    /// </summary>
    private void GetQuestGuide(Vector3 camera_pos)
    {
        // The list is created before the config check, so IsFinish and NextStep work even when the
        // config entry is missing.
        m_step_list = new List<BaseGuideStep>();
        JSONObject cfg = OpData.GetQuestGuideConfig();
        // Config keys are guide types written as strings, so guide type 5 reads the entry "5".
        JSONObject guide_steps = cfg[m_guide_type.ToString()];
        // When the entry is missing or invalid, no steps are added and the guide finishes
        // immediately without being marked invalid.
        if (JSONObject.IsValid(guide_steps))
        {

            int icon_id = -1;
            m_step_idx = 0;
            // The loop stops as soon as a lookup marks the guide invalid. The failing step is
            // still appended, and later steps are not parsed.
            for (int i = 0; i < guide_steps.list.Count && !m_invalid_guide; ++i)
            {
                JSONObject json_step = guide_steps[i];
                BaseGuideStep step = new BaseGuideStep();
                step.m_action_type = (int)json_step["actiontype"].l;
                step.m_scene_type = (int)json_step["scenetype"].l;
                // Here the base id is the local city constant instead of the config's baseid
                // field.
                if (m_extend_base_type)
                {
                    step.m_base_id = (int)GuideConst.GUIDE_LOCAL_USER.CITY;
                }
                else
                {
                    step.m_base_id = (int)json_step["baseid"].l;
                }
                step.m_click_button_type = (int)json_step["click_button_type"].l;
				// The action type decides where the click target comes from: straight from config,
				// from a building lookup using the config's clickobj, or from the guide-type
				// lookups that depend on m_id.
				switch (step.m_action_type)
				{
					case (int)GuideConst.ACTION_TYPE.CLICK_CITY_MAIN_UI:
					case (int)GuideConst.ACTION_TYPE.DRAG:
					case (int)GuideConst.ACTION_TYPE.ZOOM:
					case (int)GuideConst.ACTION_TYPE.CLICK_SCREEN:
						// These actions use the config's clickobj string unchanged as the target
						// name.
						step.m_target_click_obj = json_step["clickobj"].str;
						break;
					case (int)GuideConst.ACTION_TYPE.BUILDING_LEVEL_UP:
					case (int)GuideConst.ACTION_TYPE.FUNCTION_BUILDING_LEVEL_UP:
						// The icon id is parsed from this step's configured clickobj; when parsing
						// fails TryParse leaves icon_id at 0.
						int.TryParse(json_step["clickobj"].str, out icon_id);
						// Unlike the guide-type lookups, this path uses the building id taken from
						// the step's clickobj rather than m_id.
						BuildingAttribute building = BuildingModel.GetBuildingAttribute(icon_id);
						// Finds the location of the max-level common-status building with the same
						// function type as that building; -1 means none was found.
						int pos = BuildingModel.GetMaxLevelCommonStatusLocation(building.m_function_type);
						if (pos != -1)
						{
							// The target name is the location in brackets followed by place, so
							// location 12 gives "[12]place".
							step.m_target_click_obj = "[" + pos.ToString() + "]place";
						}
						else
						{
							Debug.LogError("invalid guide here");
							// Setting the flag ends the parse loop after this step is appended.
							m_invalid_guide = true;
						}
						break;
					case (int)GuideConst.ACTION_TYPE.CLICK_DIALOG_BUTTON:
						// The target is passed by ref into the step's field, so the lookup writes
						// the target straight into this step.
						GetClickObjByGuideType(ref step.m_target_click_obj, step.m_click_button_type, camera_pos);
						break;
					case (int)GuideConst.ACTION_TYPE.AUTO_MOVE_CAMERA:
						// Auto camera moves use the second lookup, which ignores the click button
						// type and may broadcast an error message on failure.
						GetTargetbjByGuideType(ref step.m_target_click_obj, camera_pos);
						break;
					default:
						break;
				}
                
                // These fields are read unconditionally, so every step entry in the config is
                // expected to carry them.
                step.m_sub_target_click_obj = json_step["subclickobj"].str;
                step.m_force_check = json_step["forcecheck"].b;
                step.m_camera = json_step["camera"].str;
                step.m_scroll_camera_name = json_step["scrollcamera"].str;
                step.m_scroll_camera_pos = (float)json_step["scrollcamerapos"].n;
                step.m_srcoll_camera_direction = (int)json_step["scrollcameradirection"].l;
                step.m_black_layer = json_step["blacklayer"].b;
                step.m_label_id = (int)json_step["labelid"].l;
                step.m_people_icon_name = json_step["people"].str;
                step.m_caption_status = (int)json_step["captionstatus"].l;
                step.m_param = json_step["param"].str;

                // msg_recev_obj is optional; when it is absent the field becomes an empty string
                // rather than staying null.
                if (json_step.HasField("msg_recev_obj"))
                {
                    step.m_msg_recev_obj = json_step["msg_recev_obj"].str;
                }
                else
                {
                    step.m_msg_recev_obj = string.Empty;
                }

                // arrow_direction is optional and defaults to 0.
                if (json_step.HasField("arrow_direction"))
                {
                    step.m_arrow_direction = (int)json_step["arrow_direction"].l;
                }
                else
                {
                    step.m_arrow_direction = 0;
                }

                // The arrow is shown unless the config explicitly sets show_arrow.
                step.m_show_arrow = true;
                if (json_step.HasField("show_arrow"))
                {
                    step.m_show_arrow = json_step["show_arrow"].b;
                }

                // The step is appended even when a lookup above has just marked the guide invalid.
                m_step_list.Add(step);
                m_step_idx++;
            }
        }
        else
        {
            // Logs the guide type whose config entry failed validation, then leaves the step list
            // empty.
            Debug.LogError("invalid gartatia, guide_type =[" + m_guide_type.ToString() + "]");
        }
    }

    /// <summary>
    /// Resolves the target of a dialog-button click from m_guide_type and the step's button type. A
    /// guide type or button type that matches no branch leaves the target as it was.
    /// </summary>
    private void GetClickObjByGuideType(ref string target_click_obj, int click_btn_type, Vector3 camera_pos)
    {
        int pos = -1;
        int index = -1;
        // Each branch that calls a location or index lookup assigns m_invalid_guide from that
        // result. Parsing has already stopped if the flag was true, so in practice these
        // assignments only ever set it.
        switch (m_guide_type)
        {
            // Building upgrade guides choose the max-level, min-level or middle-level location for
            // the function type of building m_id, based on m_level_up_type.
            case (int)GuideConst.QUEST_GUIDE_TPPE.UPGRADE_BUILDING_MAX_LEVEL:
                if (m_level_up_type == (int)GuideConst.LEVEL_UP_TYPE.MAX)
                {
                    BuildingAttribute building_max = BuildingModel.GetBuildingAttribute(m_id);
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation(building_max.m_function_type);
                    // A failed lookup still builds a target name ("[-1]place"), but NextStep never
                    // returns it because the invalid flag takes priority.
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if(m_level_up_type == (int)GuideConst.LEVEL_UP_TYPE.MIN)
                {
                    BuildingAttribute building_min = BuildingModel.GetBuildingAttribute(m_id);
                    pos = BuildingModel.GetMinLevelCommonStatusLocation(building_min.m_function_type);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (m_level_up_type == (int)GuideConst.LEVEL_UP_TYPE.YELLOW)
                {
                    // YELLOW mode looks up a location by m_id and m_target_level directly, without
                    // going through the building's function type.
                    pos = BuildingModel.GetMiddleLevelCommonStatusLocation(m_id, m_target_level);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }

                break;
			// Diamond quest: SCREEN finds a free spot near the camera, and LIST targets the
			// building's entry in the build list.
			case (int)GuideConst.QUEST_GUIDE_TPPE.DIAMOND_QUEST:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    BuildingAttribute building_diamond = BuildingModel.GetBuildingAttribute(m_id);
                    // Uses the building's size and the camera's x and y to pick a valid position;
                    // -1 means no spot fits.
                    pos = CityModel.GetValidPosByCameraPos(building_diamond.m_size, camera_pos.x, camera_pos.y);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                        // Beyond logging, a failure broadcasts the CANT_BUILD error text under the
                        // content key on the Error action_open message.
                        Hashtable ht = new Hashtable();
                        ht.Add("content", DocmData.GetErrorDesc((int)GuideConst.ERROR_CODE.CANT_BUILD));
                        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), ht);
                    }
                    // Unlike the other targets, this one is the bare position, so position 37
                    // gives "37".
                    target_click_obj = pos.ToString();
                }
                else if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    // For example, m_id 1001 gives "[1001]building_list_item".
                    target_click_obj = "[" + m_id + "]building_list_item";
                }
                break;
			// Targets the location of the building currently being upgraded for m_id, regardless
			// of button type.
			case (int)GuideConst.QUEST_GUIDE_TPPE.BUY_RESOURCE_BOSS:
                BuildingAttribute uprising_building = BuildingModel.GetBuildingAttribute(m_id);
                pos = BuildingModel.GetUpgradingBuildingPos(m_id);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
			// Only the SCREEN button is handled: it targets the obstacle nearest to the camera
			// position.
			case (int)GuideConst.QUEST_GUIDE_TPPE.EXPLORE_X_TIMES:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetNearestObstaclePos(camera_pos);
                    m_invalid_guide = (pos == -1) ? true : false;
                    // This name is formed with Util.AddParam rather than literal brackets, and the
                    // branch sets the flag without logging.
                    target_click_obj = Util.AddParam(pos) + "place";
                }
                break;
			// Research guides: SCREEN targets the max-level technology building, BOTTOM targets
			// the category of research m_id, and LIST targets the research's index in the brief
			// list.
			case (int)GuideConst.QUEST_GUIDE_TPPE.UNLOCK_RESEARCH:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.TECHNOLOGY);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.BOTTOM)
                {
                    // 每个一级分类上的研究
                    target_click_obj = "[" + ResearchModel.GetResearchCategory(m_id) + "]research_list_item";
                }
                else if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    // 每个研究内容
                    index = ResearchModel.GetIndexInResearchBriefListByID(m_id);
                    m_invalid_guide = (index == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + index.ToString() + "]tech_item";
                }
                break;
			// Troop training targets the max-level building of the function type that trains troop
			// m_id, or the troop's entry in the train list.
			case (int)GuideConst.QUEST_GUIDE_TPPE.CULTIVATE_TROOP:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation(TrainModel.GetTroopBrief(m_id).m_function_type);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    target_click_obj = Util.AddParam(m_id) + "train_list_item";
                }
                break;
            // Trap troops always use the trap trainer building for SCREEN and the same train list
            // target as regular troops for LIST.
            case (int)GuideConst.QUEST_GUIDE_TPPE.CULTIVATE_TRAP_TROOP:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.TRAP_TRAINER);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    target_click_obj = Util.AddParam(m_id) + "train_list_item";
                }
                break;
            // Only the SCREEN button is handled, and it targets the trap trainer building just
            // like trap troop training.
            case (int)GuideConst.QUEST_GUIDE_TPPE.TROOP_BASE_ON_X:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.TRAP_TRAINER);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                break;
            // This literal guide type targets the max-level hero altar building for SCREEN, the
            // same as the hero guides below.
            case 141:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.HERO_ALTAR);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                break;
            // All five of these guide types share one target: the max-level storage building.
            case (int)GuideConst.QUEST_GUIDE_TPPE.AIRPORT:
            case (int)GuideConst.QUEST_GUIDE_TPPE.GRAIN_STORAGE:
            case (int)GuideConst.QUEST_GUIDE_TPPE.IRON_STORAGE:
            case (int)GuideConst.QUEST_GUIDE_TPPE.OIL_STORAGE:
            case (int)GuideConst.QUEST_GUIDE_TPPE.ORE_STORAGE:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.STORAGE);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                break;
			// Hero guides target the hero altar for SCREEN; for LIST this one targets the hero
			// item with id m_id.
			case (int)GuideConst.QUEST_GUIDE_TPPE.HERO_OPERATE:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.HERO_ALTAR);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    target_click_obj = "[" + m_id.ToString() + "]hero_item";
                }
                break;
			case (int)GuideConst.QUEST_GUIDE_TPPE.HERO_SETUP:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.HERO_ALTAR);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    // The position item name combines the knight position's status and id, each
                    // wrapped by Util.AddParam.
                    KnightPosition kp = KnightModel.GetKnightPosition(m_id);
                    target_click_obj = Util.AddParam(kp.m_status) + Util.AddParam(kp.m_id) + "position_item";
                }
                break;
			case (int)GuideConst.QUEST_GUIDE_TPPE.MARCH_QUEUE:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.BUILDER_HUT);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                break;
			// Equipment guides handle only a single button type and name the item through
			// Util.AddParam.
			case (int)GuideConst.QUEST_GUIDE_TPPE.EQUIP:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    target_click_obj = Util.AddParam(m_id) + "normal_item";
                }
                break;
			case (int)GuideConst.QUEST_GUIDE_TPPE.EQUIP_STRENGTH_STAGE:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.BOTTOM)
                {
                    target_click_obj = Util.AddParam(m_id) + "equipment_item";
                }
                break;
			// Shares the research index lookup with UNLOCK_RESEARCH, so the target is a tech_item
			// name.
			case (int)GuideConst.QUEST_GUIDE_TPPE.LEARN_SKILL:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.LIST)
                {
                    // 技能书直接升级
                    index = ResearchModel.GetIndexInResearchBriefListByID(m_id);
                    m_invalid_guide = (index == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + index.ToString() + "]tech_item";
                }
                break;
			// Targets the max-level watchtower building.
			case (int)GuideConst.QUEST_GUIDE_TPPE.ATK_ENEMY_TEMPLE:
                if (click_btn_type == (int)GuideConst.DIALOG_BUTTON_TYPE.SCREEN)
                {
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.WATCHTOWER);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                break;
			default:
                break;
        }
    }

    /// <summary>
    /// Resolves the target for an automatic camera move from m_guide_type alone. Compared with the
    /// click lookup, every handled type uses its screen-side target, and several broadcast an error
    /// naming the missing building.
    /// </summary>
    private void GetTargetbjByGuideType(ref string target_click_obj, Vector3 camera_pos)
    {
        int pos = -1;
        switch (m_guide_type)
        {
			// Same lookup and CANT_BUILD broadcast as the diamond SCREEN click, with the same
			// bare-position target.
			case (int)GuideConst.QUEST_GUIDE_TPPE.DIAMOND_QUEST:
                BuildingAttribute building_diamond = BuildingModel.GetBuildingAttribute(m_id);
                pos = CityModel.GetValidPosByCameraPos(building_diamond.m_size, camera_pos.x, camera_pos.y);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                    Hashtable ht = new Hashtable();
                    ht.Add("content", DocmData.GetErrorDesc((int)GuideConst.ERROR_CODE.CANT_BUILD));
                    MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), ht);
                }
                target_click_obj = pos.ToString();
                break;
			case (int)GuideConst.QUEST_GUIDE_TPPE.BUY_RESOURCE_BOSS:
                BuildingAttribute uprising_building = BuildingModel.GetBuildingAttribute(m_id);
                pos = BuildingModel.GetUpgradingBuildingPos(m_id);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
            // Same MAX, MIN and YELLOW selection as in the click lookup; any other level-up type
            // leaves the target unchanged.
            case (int)GuideConst.QUEST_GUIDE_TPPE.UPGRADE_BUILDING_MAX_LEVEL:
                if (m_level_up_type == (int)GuideConst.LEVEL_UP_TYPE.MAX)
                {
                    BuildingAttribute building_max = BuildingModel.GetBuildingAttribute(m_id);
                    pos = BuildingModel.GetMaxLevelCommonStatusLocation(building_max.m_function_type);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (m_level_up_type == (int)GuideConst.LEVEL_UP_TYPE.MIN)
                {
                    BuildingAttribute building_min = BuildingModel.GetBuildingAttribute(m_id);
                    pos = BuildingModel.GetMinLevelCommonStatusLocation(building_min.m_function_type);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                else if (m_level_up_type == (int)GuideConst.LEVEL_UP_TYPE.YELLOW)
                {
					// 系统的需要的特别引导
					pos = BuildingModel.GetMiddleLevelCommonStatusLocation(m_id, m_target_level);
                    m_invalid_guide = (pos == -1) ? true : false;
                    if (m_invalid_guide)
                    {
                        Debug.LogError("invalid guide here");
                    }
                    target_click_obj = "[" + pos.ToString() + "]place";
                }
                break;
            case (int)GuideConst.QUEST_GUIDE_TPPE.EXPLORE_X_TIMES:
                pos = BuildingModel.GetNearestObstaclePos(camera_pos);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                }
                target_click_obj = Util.AddParam(pos) + "place";
                break;
            // This uses the common-status max-level lookup for the technology building, while the
            // click lookup uses GetMaxLevelLocation.
            case (int)GuideConst.QUEST_GUIDE_TPPE.UNLOCK_RESEARCH:
                pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.TECHNOLOGY);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
            // On failure, the broadcast names the building that trains this troop; the troop brief
            // is looked up a second time to get its function type.
            case (int)GuideConst.QUEST_GUIDE_TPPE.CULTIVATE_TROOP:
                pos = BuildingModel.GetMaxLevelCommonStatusLocation(TrainModel.GetTroopBrief(m_id).m_function_type);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                    Hashtable ht = new Hashtable();
                    // Takes the building attribute for the function type and turns its id into a
                    // display name. GetEscLabel combines that name with the
                    // BUILDING_LEVEL_NOT_EXIST text.
                    int building_id = BuildingModel.GetBuildingAttrByType(TrainModel.GetTroopBrief(m_id).m_function_type).m_id;
                    string name = DocmData.GetBuildingName(building_id);
                    ht.Add("content", DocmData.GetEscLabel(DocmData.GetErrorDesc((int)GuideConst.ERROR_CODE.BUILDING_LEVEL_NOT_EXIST), name));
                    MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), ht);
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
            case (int)GuideConst.QUEST_GUIDE_TPPE.CULTIVATE_TRAP_TROOP:
                pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.TRAP_TRAINER);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                    Hashtable ht = new Hashtable();
                    int building_id = BuildingModel.GetBuildingAttrByType((int)GuideConst.BUILDING_FUNCTION_TYPE.TRAP_TRAINER).m_id;
                    string name = DocmData.GetBuildingName(building_id);
                    ht.Add("content", DocmData.GetEscLabel(DocmData.GetErrorDesc((int)GuideConst.ERROR_CODE.BUILDING_LEVEL_NOT_EXIST), name));
                    MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), ht);
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
            // The two hero guides and the literal-valued guide type all move the camera to the
            // max-level hero altar.
            case (int)GuideConst.QUEST_GUIDE_TPPE.HERO_OPERATE:
            case 141:
            case (int)GuideConst.QUEST_GUIDE_TPPE.HERO_SETUP:
                pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.HERO_ALTAR);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                    Hashtable ht = new Hashtable();
                    int building_id = BuildingModel.GetBuildingAttrByType((int)GuideConst.BUILDING_FUNCTION_TYPE.HERO_ALTAR).m_id;
                    string name = DocmData.GetBuildingName(building_id);
                    ht.Add("content", DocmData.GetEscLabel(DocmData.GetErrorDesc((int)GuideConst.ERROR_CODE.BUILDING_LEVEL_NOT_EXIST), name));
                    MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), ht);
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
			// These storage guide types fail without broadcasting, only logging.
			case (int)GuideConst.QUEST_GUIDE_TPPE.AIRPORT:
			case (int)GuideConst.QUEST_GUIDE_TPPE.GRAIN_STORAGE:
			case (int)GuideConst.QUEST_GUIDE_TPPE.IRON_STORAGE:
			case (int)GuideConst.QUEST_GUIDE_TPPE.OIL_STORAGE:
			case (int)GuideConst.QUEST_GUIDE_TPPE.ORE_STORAGE:
				pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.STORAGE);
				m_invalid_guide = (pos == -1) ? true : false;
				if (m_invalid_guide)
				{
					Debug.LogError("invalid guide here");
				}
				target_click_obj = "[" + pos.ToString() + "]place";
                break;
			// Same trap trainer target as the trap troop guide, including the error broadcast.
			case (int)GuideConst.QUEST_GUIDE_TPPE.TROOP_BASE_ON_X:
				pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.TRAP_TRAINER);
				m_invalid_guide = (pos == -1) ? true : false;
				if (m_invalid_guide)
				{
					Debug.LogError("invalid guide here");
					Hashtable ht = new Hashtable();
					int building_id = BuildingModel.GetBuildingAttrByType((int)GuideConst.BUILDING_FUNCTION_TYPE.TRAP_TRAINER).m_id;
					string name = DocmData.GetBuildingName(building_id);
					ht.Add("content", DocmData.GetEscLabel(DocmData.GetErrorDesc((int)GuideConst.ERROR_CODE.BUILDING_LEVEL_NOT_EXIST), name));
					MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), ht);
				}
				target_click_obj = "[" + pos.ToString() + "]place";
				break;
            // The march queue guide targets the max-level builder hut and names it in the error
            // message if none exists.
            case (int)GuideConst.QUEST_GUIDE_TPPE.MARCH_QUEUE:
                pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.BUILDER_HUT);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                    Hashtable ht = new Hashtable();
                    int building_id = BuildingModel.GetBuildingAttrByType((int)GuideConst.BUILDING_FUNCTION_TYPE.BUILDER_HUT).m_id;
                    string name = DocmData.GetBuildingName(building_id);
                    ht.Add("content", DocmData.GetEscLabel(DocmData.GetErrorDesc((int)GuideConst.ERROR_CODE.BUILDING_LEVEL_NOT_EXIST), name));
                    MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), ht);
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
            case (int)GuideConst.QUEST_GUIDE_TPPE.ATK_ENEMY_TEMPLE:
                pos = BuildingModel.GetMaxLevelCommonStatusLocation((int)GuideConst.BUILDING_FUNCTION_TYPE.WATCHTOWER);
                m_invalid_guide = (pos == -1) ? true : false;
                if (m_invalid_guide)
                {
                    Debug.LogError("invalid guide here");
                }
                target_click_obj = "[" + pos.ToString() + "]place";
                break;
        
            // Guide types not listed leave the target as it was, and the guide stays valid.
            default:
                break;
        }
    }
}
