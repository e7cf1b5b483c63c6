/*
 * Builds display records for the building spaces of the current city base and keeps the static
 * state they depend on. Init calls SwitchBase, which sets the base index and loads the
 * bubble-offset JSON once. GetSpaceInfo and the lookups built on it join the base's row of the
 * "svr_city_list" table with pending action lists in GetOneSpaceInfoByTask, which in turn calls
 * CheckExtraAnimation and CheckExtraBubble. Other helpers search m_node_hash for a free map
 * footprint, pack coordinates as x*1000+y, size resource collections from game factors, and build
 * server request objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityModel
{
    /// <summary>
    /// Row index into the "svr_city_list" table's m_data; every table lookup below reads
    /// m_data[m_curr_base], so SwitchBase must run before any of them.
    /// </summary>
    static int m_curr_base = 0;
    static int m_scene_base_id = -1;

    static string m_plugin_path = "prefab/scene/FreeMap/";
    /// <summary>
    /// Bubble offsets keyed by icon name, each holding "x" and "y"; CheckExtraBubble reads it and
    /// leaves the default offset in place while it is null or invalid.
    /// </summary>
    static JSONObject m_bubble_pos_data = null;

    /// <summary>
    /// Snapshot of space records keyed by space id; SetSpaceChanged replaces it and SwitchBase
    /// empties it.
    /// </summary>
    static Dictionary<int, SpaceInfo> m_last_space_hash = new Dictionary<int, SpaceInfo>();
    /// <summary>
    /// Free-map nodes keyed by position id: GetValidPosByCameraPos treats a missing key as off the
    /// map and m_used as occupied.
    /// </summary>
    static Dictionary<int, MapNode> m_node_hash = new Dictionary<int, MapNode>();
    static Dictionary<int, MapNode> m_node_hash_temp = new Dictionary<int, MapNode>();

    /// <summary>
    /// Resets to base 0 with empty node maps and always returns 0.
    /// </summary>
    public static int Init()
    {
        SwitchBase(0);
        m_scene_base_id = -1;
        m_node_hash.Clear();
        m_node_hash_temp.Clear();

        return 0;
    }

    /// <summary>
    /// Clears m_last_space_hash so that no snapshot taken under the previous base survives the
    /// switch.
    /// </summary>
    public static void SwitchBase(int city_no)
    {
        m_curr_base = city_no;
        ReadSceneSpacePos(m_curr_base);
        m_last_space_hash.Clear();
    }
    /// <summary>
    /// The asset is loaded only while the cache is null, so once it loads, later calls do nothing
    /// whatever the argument; a missing asset leaves the cache null and the next call retries.
    /// </summary>
    static void ReadSceneSpacePos(int city_count)
    {
        if (m_bubble_pos_data == null)
        {
            TextAsset text = (TextAsset)ResourceManager.Load(m_plugin_path + "BuildingBubblePos", string.Empty);
            if (text != null)
            {
                m_bubble_pos_data = new JSONObject(text.text);
            }
        }
    }

    /// <summary>
    /// Loads and parses the config on every call; an id without a matching key returns a
    /// FreeMapInfo whose fields keep their defaults. For id 12 the key looked up is "12".
    /// </summary>
    public static FreeMapInfo GetMapInfo(int id)
    {
        FreeMapInfo info = new FreeMapInfo();
        TextAsset text = (TextAsset)ResourceManager.Load("Config/free_map_config", string.Empty);
        JSONObject j_obj = new JSONObject(text.text);
        if (j_obj.HasField(id.ToString()))
        {
            info.m_id = id;
            info.m_size = (int)j_obj[id.ToString()]["size"].n;
            info.m_icon = j_obj[id.ToString()]["icon"].str;
        }

        return info;
    }
    /// <summary>
    /// Makes two passes. The first adds a record for each build action whose target level is 1. The
    /// second adds one record for each key in the base's "building" object. Both passes pass -1 as
    /// the recommended position.
    /// </summary>
    public static List<SpaceInfo> GetSpaceInfo()
    {
        List<SpaceInfo> list = new List<SpaceInfo>();

	    List<ActionDetail> constructs = ActionModel.GetActionDetailList(ActionType.BUILD, 0);
        int recommend_build_pos = -1;
        bool age_changing = IsAgeChanging();
        for (int i = 0; i < constructs.Count; i++)
        {
            ActionDetail ad = constructs[i];
            ActionParamBuild build = (ActionParamBuild)ad.m_param;
            if (build.m_target_level == 1)
            {
                SpaceInfo info = GetOneSpaceInfoByTask(build.m_place_id, constructs, recommend_build_pos, age_changing);
                list.Add(info);
            }
        }

        // Research and talent actions are appended only after the first loop, so the level-1 test
        // and its cast see build actions only; the second pass lets those extra actions mark a
        // space as busy.
        constructs.AddRange(ActionModel.GetActionDetailList(ActionType.RESEARCH, 0));
        constructs.AddRange(ActionModel.GetActionDetailList(ActionType.SELECT_TALENT, 0));
        DataTable city_list = DataManager.GetTable("svr_city_list");
        // With no table, the list holds only the first pass's records, and each of them has status
        // 0 because GetOneSpaceInfoByTask finds no table either.
        if(city_list == null)
        {
            return list;
        }
        JSONObject building = city_list.m_data[m_curr_base]["building"];
        for (int i = 0; i < building.keys.Count; i++)
        {
            // Keys are space ids held as strings; a non-numeric key makes int.Parse throw.
            int id = int.Parse(building.keys[i]);
            SpaceInfo info = GetOneSpaceInfoByTask(id, constructs, recommend_build_pos, age_changing);
            list.Add(info);
        }

        return list;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated m_id, so the list must not hold two records for the same
    /// space.
    /// </summary>
    public static void SetSpaceChanged(List<SpaceInfo> space_list)
    {
        m_last_space_hash.Clear();
        for (int i = 0; i < space_list.Count; i++)
        {
            SpaceInfo one_info = space_list[i];
            m_last_space_hash.Add(one_info.m_id, one_info);
        }
    }

    /// <summary>
    /// Builds the record for a building that has been chosen but not placed: status 5, level 1,
    /// attributes taken from the building's table. The current icon is set only when the icon list
    /// is non-empty.
    /// </summary>
    public static SpaceInfo GetOnePrepareBuildingSpace(int building_id)
    {
        SpaceInfo info = new SpaceInfo();
        info.m_building_id = building_id;
        info.m_status = 5;

        BuildingAttribute attr = BuildingModel.GetBuildingAttribute(info.m_building_id);
        info.m_building_level = 1;
        info.m_function_type = attr.m_function_type;
        info.m_without_level = attr.m_without_level;
        info.m_icon_id = attr.m_icon_id;
        info.m_size = attr.m_size;
        info.m_type = attr.m_type;
        info.m_icon_list = attr.m_icon_list;
        if (info.m_icon_list.Count > 0)
        {
            info.m_cur_icon = info.m_icon_list[0];
        }

        return info;
    }

    /// <summary>
    /// A built space is read as an array holding the building id and then the level. Otherwise the
    /// first build action at pos_id supplies the building id and the level stays 0. If neither
    /// matches, the building id keeps its default.
    /// </summary>
    public static BasicSpaceInfo GetBasicSpaceInfo(int pos_id)
    {
        BasicSpaceInfo info = new BasicSpaceInfo();
        info.m_id = pos_id;

        DataTable city_list = DataManager.GetTable("svr_city_list");
        JSONObject building = city_list.m_data[m_curr_base]["building"];
        info.m_building_level = 0;
        
        if (building.HasField(info.m_id.ToString()))
        {
            JSONObject one_building = building[info.m_id.ToString()];
            info.m_building_id = (int)one_building[0].n;
            info.m_building_level = (int)one_building[1].n;
        }
        else
        {
            List<ActionDetail> constructs = ActionModel.GetActionDetailList(ActionType.BUILD, 0);
            for (int i = 0; i < constructs.Count; i++)
            {
                ActionDetail ad = constructs[i];
                ActionParamBuild build = (ActionParamBuild)ad.m_param;
                if (build.m_place_id == pos_id)
                {
                    info.m_building_id = build.m_id;
                    break;
                }
            }
        }

        return info;
    }

    /// <summary>
    /// Reads the "space_info" object instead. Its arrays hold the building id at index 1 and the
    /// level at index 2, and index 0 is not read. A missing table returns a record with only the id
    /// set.
    /// </summary>
    public static BasicSpaceInfo GetBasicSpaceInfo2(int pos_id)
    {
        BasicSpaceInfo info = new BasicSpaceInfo();
        info.m_id = pos_id;

        DataTable city_list = DataManager.GetTable("svr_city_list");
        if(city_list == null)
        {
            return info;
        }
        JSONObject building = city_list.m_data[m_curr_base]["space_info"];
        if (building.HasField(pos_id.ToString()))
        {
            JSONObject one_building = building[pos_id.ToString()];
            info.m_building_id = (int)one_building[1].l;
            info.m_building_level = (int)one_building[2].l;
        }

        return info;
    }

    /// <summary>
    /// Single-space form of GetSpaceInfo: it gathers build, research and talent actions together
    /// and takes the recommended position from QuestModel.
    /// </summary>
    public static SpaceInfo GetOneSpaceInfo(int id)
    {
        List<ActionDetail> constructs = ActionModel.GetActionDetailList(ActionType.BUILD, 0);
        constructs.AddRange(ActionModel.GetActionDetailList(ActionType.RESEARCH, 0));
        constructs.AddRange(ActionModel.GetActionDetailList(ActionType.SELECT_TALENT, 0));

        int recommend_build_pos = QuestModel.GetRecommendedBuildingPos();
        bool age_changing = IsAgeChanging();
        return GetOneSpaceInfoByTask(id, constructs, recommend_build_pos, age_changing);
    }

    /// <summary>
    /// True when both records have the same function type and either y is exactly one level above x
    /// or x belongs to an earlier age. Example: levels 4 and 5 of the same function give true, and
    /// levels 4 and 6 give false unless the ages differ that way.
    /// </summary>
    public static bool CheckIsBuildingDone(SpaceInfo x, SpaceInfo y)
    {
        if (x.m_function_type == y.m_function_type && (x.m_building_level == y.m_building_level - 1 || x.m_age < y.m_age))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when any of these seven display fields differs; icon, time left, size and the
    /// remaining fields are ignored.
    /// </summary>
    public static bool CheckTwoSpaceInfo(SpaceInfo x, SpaceInfo y)
    {
        if (x.m_building_id != y.m_building_id || x.m_building_level != y.m_building_level || x.m_status != y.m_status
            || x.m_extra_anim_mask != y.m_extra_anim_mask || x.m_can_level_up != y.m_can_level_up || x.m_show_bubble != y.m_show_bubble ||
            x.m_is_recommend != y.m_is_recommend)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the player's age value is not 3 and the castle's level from GetMaxLevelByFunction
    /// has reached the game maximum. GetOneSpaceInfoByTask then forces every type-0 space to status
    /// 2.
    /// </summary>
    public static bool IsAgeChanging()
    {
        int max_level = BuildingModel.GetMaxLevelByFunction((int)FUNCTION_BUILDING_TYPE.CASTLE);
        int game_max_level = BuildingModel.GetGameMaxLvByFunction((int)FUNCTION_BUILDING_TYPE.CASTLE);
        if (PlayerModel.Age() != 3 && max_level >= game_max_level)
        {
            return true;
        }
        return false;
    }

    public static MdNetParam RequestUpdateAge()
    {
        MdNetParam req = new MdNetParam(Const.s_server_url, "age_upgrade", 0);
        return req;
    }
    /// <summary>
    /// Returns the shared dictionary itself, so changes made by a caller alter the state every
    /// other method sees.
    /// </summary>
    public static Dictionary<int, MapNode> GetNodeHash()
    {
        return m_node_hash;
    }

    /// <summary>
    /// Converts the camera point to a node id, then walks square rings of growing distance (2, 4,
    /// 6, …) around it. It returns the first border position whose whole size-wide footprint exists
    /// in m_node_hash and is unused, or -1 once a ring contains no known node.
    /// </summary>
    public static int GetValidPosByCameraPos(int size = 3, float c_x = 0, float c_y = 0)
    {
        int id = FreeMapCreate.PosToId(c_x, c_y, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
        int pos = id;
        int loop = 0;
        while (true)
        {
            loop += 2;
            bool pos_bool = false;
            bool map_check = false;
            // loop is raised before the first ring, so the smallest distance ever searched is 2.
            List<int> border_coord = FreeMapCreate.GetBorderCoords(id, loop);
            for (int i = 0; i < border_coord.Count; i++)
            {
                // pos is overwritten for every border coordinate, so after a successful inner
                // check it holds the position found.
                pos = border_coord[i];
                if(!GetNodeHash().ContainsKey(pos))
                {
                    // A ring made only of unknown positions keeps the search going only while its
                    // distance is below FREE_MAP_WIDTH. Beyond that, such a ring ends the search
                    // with -1.
                    if (loop < Const.FREE_MAP_WIDTH)
                    {
                        map_check = true;
                    }
                    continue;
                }
                map_check = true;
                pos_bool = true;
                List<int> all_coord = FreeMapCreate.GetAllCoords(pos, size);
                for (int j = 0; j < all_coord.Count; j++)
                {
                    int target_pos = all_coord[j];
                    if(!GetNodeHash().ContainsKey(target_pos))
                    {
                        pos_bool = false;
                        break;
                    }
                    if (GetNodeHash()[target_pos].m_used)
                    {
                        pos_bool = false;
                        break;
                    }
                }
                // Leaves the border loop; the check at the bottom of the while loop then leaves
                // that loop as well, keeping pos.
                if (pos_bool)
                    break;
            }
            if (!map_check)
            {
                pos = -1;
                break;
            }
            if (pos_bool)
                break;
        }
        return pos;
    }

    public static MdNetParam RequestEditorResult(List<string> change_list)
    {
        string change_space = string.Empty;
        // Joins the entries with commas, so ["a","b"] becomes "a,b" and an empty list sends an
        // empty key0.
        for(int i = 0; i < change_list.Count; i++)
        {
            if (change_space != string.Empty)
            {
                change_space += ",";
            }
            change_space += change_list[i];
        }
        Debuger.LogWarning("change_space: " + change_space);
        MdNetParam req = new MdNetParam(Const.s_server_url, "building_edit", 0);
        req.AddParam("key0", change_space);
        return req;
    }

    /// <summary>
    /// Status codes set here: 0 when there is no table, 3 when built, 2 when an action targets the
    /// space, and 6 when that action's type is 20. The first matching action wins and overrides the
    /// built status. Attributes are then looked up by whatever building id was found, which is the
    /// default when the space is neither built nor pending.
    /// </summary>
    static SpaceInfo GetOneSpaceInfoByTask(int id, List<ActionDetail> build_task_list, int recommend_pos, bool age_changing)
    {
        SpaceInfo info = new SpaceInfo();
        info.m_id = id;
        info.m_can_level_up = false;
        DataTable city_list = DataManager.GetTable("svr_city_list");
        if(city_list == null)
        {
            info.m_status = 0;
            return info;
        }
        JSONObject building = city_list.m_data[m_curr_base]["building"];
        info.m_building_level = 0;
        if (building.HasField(info.m_id.ToString()))
        {
            JSONObject one_building = building[info.m_id.ToString()];
            info.m_building_id = (int)one_building[0].n;
            info.m_building_level = (int)one_building[1].n;
            info.m_status = 3;
        }

        for (int i = 0; i < build_task_list.Count; i++)
        {
            ActionDetail ad = build_task_list[i];
            ActionParamBuild build = (ActionParamBuild)ad.m_param;
            if (build.m_place_id == id)
            {
		        if (ad.m_action_type == 20)
		        {
		            info.m_status = 6;
		        }
		        else 
		        {
			        info.m_status = 2;
		        }
                // Seconds remaining as the action's end time minus the current game time; this can
                // go negative once the end time has passed.
                info.m_timeleft = ad.m_time_end - TimerManager.GameTime();
                info.m_building_id = build.m_id;
                break;
            }
        }

        BuildingAttribute attr = BuildingModel.GetBuildingAttribute(info.m_building_id);
        info.m_function_type = attr.m_function_type;
        info.m_icon_id = attr.m_icon_id;
        info.m_size = attr.m_size;
        info.m_type = attr.m_type;
        info.m_icon_list = attr.m_icon_list;
        info.m_age = attr.m_age;
        info.m_without_level = attr.m_without_level;
        // Maps the level to an icon index, capped at the last icon and floored at 0. With 3 icons,
        // level 5 gives index 2, level 2 gives index 1, and level 0 gives -1, which the next check
        // raises to 0.
        int icon_level = info.m_building_level > info.m_icon_list.Count ? info.m_icon_list.Count - 1 : info.m_building_level - 1;
        if (icon_level < 0)
        {
            icon_level = 0;
        }
        if (icon_level >= 0)
        {
            info.m_cur_icon = info.m_icon_list[icon_level];
        }
        // Before the EURO age every space uses type_1. After it, only buildings of type 1 keep
        // type_1 and the rest use type_0.
        if (PlayerModel.Age() < (int)AGE_TYPE.EURO)
        {
            info.m_under_type = (int)UNDER_BUILDING_TYPE.type_1;
        }
        else if (attr.m_type == 1)
        {
            info.m_under_type = (int)UNDER_BUILDING_TYPE.type_1;
        }
        else
        {
            info.m_under_type = (int)UNDER_BUILDING_TYPE.type_0;
        }
        // Animations, bubbles and the level-up flag apply only to built spaces; spaces with status
        // 6 get a bubble only.
        if(info.m_status == 3)
        {
            info.m_extra_list = CheckExtraAnimation(info.m_function_type, ref info.m_is_mutex_extra, ref info.m_extra_anim_mask);
            info.m_show_bubble = CheckExtraBubble(ref info);
            if (BuildingModel.IsMeetPrecondition(info.m_building_id, info.m_building_level))
            {
                info.m_can_level_up = true;
            }
        }
        if(info.m_status == 6)
        {
            info.m_show_bubble = CheckExtraBubble(ref info);
        }
        // Runs after the bubble step, so a built type-0 space keeps the bubble computed for it
        // while its status is changed to 2.
        if(age_changing && info.m_type == 0)
        {
            info.m_status = 2;
        }
        
        return info;
    }

    /// <summary>
    /// Returns -1 when no bubble applies, 0 when a bubble is suppressed, and otherwise a
    /// BUBBLE_TYPE value. It also writes the bubble's offset into space_info, which is why the
    /// record is passed by ref.
    /// </summary>
    static int CheckExtraBubble(ref SpaceInfo space_info)
    {
        int bubble_type = -1;
        switch (space_info.m_function_type)
        {
            case (int)FUNCTION_BUILDING_TYPE.RESNEARCH:
                if (ResearchModel.HasResearching() == false && ResearchModel.HasCanResearch())
				{
                    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
				}
                break;
            case (int)FUNCTION_BUILDING_TYPE.FEETHOSPITAL:
                if (HospitalModel.HasWoundedTroop() && HospitalModel.HasHealingTroop() == false)
				{
                    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
				}
                break;
            case (int)FUNCTION_BUILDING_TYPE.COMMANDPLATFORM:
                List<ActionDetail> talent_doing = ActionModel.GetActionDetailList(ActionType.TRAIN, 0);
                if (talent_doing.Count > 0)
                {
                    ActionParamTroop param = (ActionParamTroop)talent_doing[0].m_param;
                    TrainModel.GetTroopTypeNum();
                }
                break;
            case (int)FUNCTION_BUILDING_TYPE.RANGEDARMYTRAIN:
            case (int)FUNCTION_BUILDING_TYPE.MELEEARMYTRAIN:
            case (int)FUNCTION_BUILDING_TYPE.CAVALRYTRAIN:
            case (int)FUNCTION_BUILDING_TYPE.CATAPULTTRAIN:
                // These training buildings show a bubble only while the space carries an action of
                // type 20.
                if(space_info.m_status == 6)
                {
                    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
                }
                break;
            case (int)FUNCTION_BUILDING_TYPE.CITY_WALL:
			{
                if (CityWallModel.IsTrainAvailable())
                {
				    if(CityWallModel.GetWoundedBriefCount() > 0)
				    {
                        bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
				    }
				    else
				    {
					    if(CityWallModel.GetSpace().m_left > 0)
					    {
						    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_2;
					    }
				    }
                }
				break;
			}
            case (int)FUNCTION_BUILDING_TYPE.INFANTRYTRAINNING:
            case (int)FUNCTION_BUILDING_TYPE.CAVALRYTRAINNING:
            case (int)FUNCTION_BUILDING_TYPE.ARTILLERYCAMP:
            case (int)FUNCTION_BUILDING_TYPE.ARCHERYRANGE:
			{
				bool hasTrain = TrainModel.HasTrainingTroop(space_info.m_function_type);
				if(hasTrain == false)
					bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
				
				break;
			}
            case (int)FUNCTION_BUILDING_TYPE.PRISON:
                if (JailModel.IsCaptureHero())
                {
                    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
                }
                break;
            case (int)FUNCTION_BUILDING_TYPE.MAIL:
                if (PlayerModel.HasHelpBubble())
                {
                    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
                }
                break;
            case (int)FUNCTION_BUILDING_TYPE.MARKET:
                int market_status = MarketplaceModel.GetMarketStatus();
                if (market_status == 2)
                {
                    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
                }
                else if(market_status == 1)
                {
                    bubble_type = (int)BUBBLE_TYPE.BB_TYPE_2;
                }
                break;
        }

		// This second switch overrides the first. The wall and the four training types are
		// recomputed with function 4 gating them. For every other type, a bubble is zeroed when
		// requirement 4 is unmet and left unchanged otherwise.
		switch (space_info.m_function_type) 
		{
		case (int)FUNCTION_BUILDING_TYPE.CITY_WALL:
		{
			bubble_type = 0;
			if(CityWallModel.IsTrainAvailable())
			{
				if(CityWallModel.GetWoundedBriefCount() > 0 && FuncOpenModel.IsRequireMeeted(4))
				{
					bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;
				}
				else
				{
					if(CityWallModel.GetSpace().m_left > 0 && FuncOpenModel.HasLocalFuncOpen(4))
					{
						bubble_type = (int)BUBBLE_TYPE.BB_TYPE_2;
					}
				}
			}
			break;
		}
		case (int)FUNCTION_BUILDING_TYPE.INFANTRYTRAINNING:
		case (int)FUNCTION_BUILDING_TYPE.CAVALRYTRAINNING:
		case (int)FUNCTION_BUILDING_TYPE.ARTILLERYCAMP:
		case (int)FUNCTION_BUILDING_TYPE.ARCHERYRANGE:
		{
			bubble_type = 0;
			bool hasTrain = TrainModel.HasTrainingTroop(space_info.m_function_type);
			if(hasTrain == false && FuncOpenModel.HasLocalFuncOpen(4))
				bubble_type = (int)BUBBLE_TYPE.BB_TYPE_1;

			break;
		}
		default:
		{
            if (FuncOpenModel.IsRequireMeeted(4) == false)
            {
                bubble_type = 0;
            }
			break;
		}
		}
        // Default offset is (0, 110). When the bubble value is positive and the cached JSON has an
        // entry for the current icon, that entry's x and y replace it.
        space_info.m_bubble_offset = new Vector2(0, 110);
        string cur_ico = space_info.m_cur_icon;
        if(bubble_type > 0 && JSONObject.IsValid(m_bubble_pos_data) && m_bubble_pos_data.HasField(cur_ico))
        {
            space_info.m_bubble_offset.x = m_bubble_pos_data[cur_ico]["x"].l;
            space_info.m_bubble_offset.y = m_bubble_pos_data[cur_ico]["y"].l;
        }

        return bubble_type;
    }

    /// <summary>
    /// Returns animation codes for a built space and sets the mask to 2 whenever a code is added.
    /// mutex_extra is always set to true. A market always adds exactly one code: 3 for status 2, 2
    /// for status 1, and 1 otherwise. Types without a case return an empty list and a mask of 0.
    /// </summary>
    static List<int> CheckExtraAnimation(int function_type, ref bool mutex_extra, ref int extra_mask)
    {
        List<int> extra_list = new List<int>();
        List<ActionDetail> constructs = new List<ActionDetail>();
        mutex_extra = true;
        extra_mask = 0;
        switch (function_type)
        {
            case (int)FUNCTION_BUILDING_TYPE.RESNEARCH:
				if(ResearchModel.HasResearching())
				{
                    extra_list.Add(1);
                    extra_mask += 2;
				}
                break;
		case (int)FUNCTION_BUILDING_TYPE.INFANTRYTRAINNING:
		case (int)FUNCTION_BUILDING_TYPE.CAVALRYTRAINNING:
		case (int)FUNCTION_BUILDING_TYPE.ARTILLERYCAMP:
		case (int)FUNCTION_BUILDING_TYPE.ARCHERYRANGE:
		{
			bool hasTrain = TrainModel.HasTrainingTroop(function_type);
			if(hasTrain)
			{
				extra_list.Add(1);
				extra_mask += 2;
			}
			break;
		}
            case (int)FUNCTION_BUILDING_TYPE.RALLYFLAG:
                break;
            case (int)FUNCTION_BUILDING_TYPE.FEETHOSPITAL:
                if(HospitalModel.HasHealingTroop())
                {
                    extra_list.Add(1);
                    extra_mask += 2;
                }
                break;
            case (int)FUNCTION_BUILDING_TYPE.ALTER:
                if(AltarModel.IsExecuteActive())
                {
                    extra_list.Add(1);
                    extra_mask += 2;
                }
                break;
            case (int)FUNCTION_BUILDING_TYPE.FURNACE:
                if(EquipmentModel.HasSmeltingEquip())
                {
                    extra_list.Add(1);
                    extra_mask += 2;
                }
                break;
            case (int)FUNCTION_BUILDING_TYPE.CITY_WALL:
            {
                if (CityWallModel.IsHealing() || CityWallModel.IsTraining())
                {
                    extra_list.Add(1);
                    extra_mask += 2;
                }
                break;
            }
            case (int)FUNCTION_BUILDING_TYPE.MARKET:
                int market_status = MarketplaceModel.GetMarketStatus();
                if (market_status == 2)
                {
                    extra_list.Add(3);
                    extra_mask += 2;
                }
                else if (market_status == 1)
                {
                    extra_list.Add(2);
                    extra_mask += 2;
                }
                else
                {
                    extra_list.Add(1);
                    extra_mask += 2;
                }
                break;
        }

        return extra_list;
    }

    /// <summary>
    /// Returns 1 whatever resource_id is passed.
    /// </summary>
    static int GetResourceExtraAnimation(int resource_id)
    {
        int extra_reward_flag = 1;
        int extra_mask = extra_reward_flag;
        return extra_mask;
    }
    /// <summary>
    /// Rebuilds the whole space list on each call and returns the first space holding this
    /// building, or -1. Level-1 build records come before built spaces in that list.
    /// </summary>
    public static int GetBuildSpaceId(int building_id)
    {
        int space_id = -1;
        List<SpaceInfo> space_list = GetSpaceInfo();
        for (int i = 0; i < space_list.Count; i++)
        {
            if (space_list[i].m_building_id == building_id)
            {
                space_id = space_list[i].m_id;
                break;
            }
        }
        return space_id;
    }
    /// <summary>
    /// Keeps the space with the highest level, and ties keep the earlier one: levels 3, 5 and 5
    /// return the first space at level 5.
    /// </summary>
    public static int GetTopLevelBuildingSpaceId(int building_id)
    {
        int space_id = -1;
        int last_level = -1;
        List<SpaceInfo> space_list = GetSpaceInfo();
        for (int i = 0; i < space_list.Count; i++)
        {
            if (space_list[i].m_building_id == building_id)
            {
                if (space_list[i].m_building_level > last_level)
                {
                    space_id = space_list[i].m_id;
                    last_level = space_list[i].m_building_level;
                }
            }
        }
        return space_id;
    }
    public static int GetBottomLevelBuildingSpaceId(int building_id)
    {
        int space_id = -1;
        // The search starts below 50, so a space at level 50 or above is never chosen. If every
        // match is that high, the result is -1.
        int last_level = 50;
        List<SpaceInfo> space_list = GetSpaceInfo();
        for (int i = 0; i < space_list.Count; i++)
        {
            if (space_list[i].m_building_id == building_id)
            {
                if (space_list[i].m_building_level < last_level)
                {
                    space_id = space_list[i].m_id;
                    last_level = space_list[i].m_building_level;
                }
            }
        }
        return space_id;
    }
    /// <summary>
    /// Without a match, the result is a fresh record whose m_id is -1.
    /// </summary>
    public static SpaceInfo GetBuildingSpaceInfo(int building_id)
    {
        SpaceInfo info = new SpaceInfo();
        info.m_id = -1;
        List<SpaceInfo> space_list = GetSpaceInfo();
        for (int i = 0; i < space_list.Count; i++)
        {
            if (space_list[i].m_building_id == building_id)
            {
                info = space_list[i];
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Knowledge uses factor 51 directly. Other resources take total production times factor 49
    /// divided by 10000, rounded up, with a floor of 100. Production 5000 with factor 300 gives
    /// 150, and production 1000 with factor 300 gives 30, which is raised to 100.
    /// </summary>
    public static int CollectNum(int resources_id)
    {
        int num = 0;
        if (resources_id == (int)RESOURCES_TYPE.KONWLEDGE)
        {
            num = GameData.GetBasicFactor(51);
        }
        else
        {
            int factor = GameData.GetBasicFactor(49);
            num = Mathf.CeilToInt(ResourceModel.GetTotalProduction(resources_id) * factor / 10000f);
            num = num > 100 ? num : 100;
        }
        return num;
    }

    /// <summary>
    /// Knowledge uses factor 50 and every other resource uses factor 48.
    /// </summary>
    public static int CollectInterval(int resources_id)
    {
        int interval = 0;
        if (resources_id == (int)RESOURCES_TYPE.KONWLEDGE)
        {
            interval = GameData.GetBasicFactor(50);
        }
        else
        {
            interval = GameData.GetBasicFactor(48);
        }
        return interval;
    }

    public static MdNetParam RequestCollect(Reward reward)
    {
        MdNetParam req = new MdNetParam(Const.s_server_url, "random_reward_get", 0);
        // Encodes one reward as a nested array, so type 1, id 2 and num 300 become "[[1,2,300]]".
        req.AddParam("key0", "[[" + reward.m_type + "," + reward.m_id + "," + reward.m_num + "]]");
        return req;
    }

    public static int GetCurrId()
    {
        return UserData.GetCityId();
    }

    public static Coord GetCurrCoord()
    {
        return IdToCoord(UserData.GetCityId());
    }
    /// <summary>
    /// City ids pack x in the thousands and above and y in the last three digits, so 123456 becomes
    /// x 123, y 456. Packing round-trips only for y from 0 to 999.
    /// </summary>
    public static Coord IdToCoord(long city_id)
    {
        return new Coord(){m_x = (int)(city_id / 1000), m_y = (int)(city_id % 1000)};
    }

    public static int CoordToId(Coord coord)
    {
        return coord.m_x * 1000 + coord.m_y;
    }

    public static int CoordToId(int x, int y)
    {
        return x * 1000 + y;
    }

    /// <summary>
    /// Clamps both axes to 1..800 and splits the map into 200-wide bands, four per row, giving
    /// provinces 0 to 15. Example: (250, 450) gives 249/200 = 1 plus (449/200)*4 = 8, which is
    /// province 9.
    /// </summary>
    public static int CoordToProvince(Coord coord)
    {
        coord.m_x = Mathf.Clamp(coord.m_x, 1, 800);
        coord.m_y = Mathf.Clamp(coord.m_y, 1, 800);
        return (((coord.m_x - 1) / 200) + ((coord.m_y - 1) / 200) * 4);
    }
}
