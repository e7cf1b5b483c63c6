/*
 * Builds building data for UI panels and server requests by joining three JSON sources: static
 * config from GameData (attributes under "a", per-level rows under "r", buffs and rewards under
 * "b"), display text from DocmData, and the player's placed buildings from UserData. In the player
 * data, each key is a position string and each value holds the building id at index 0 and the
 * level at index 1. Pending build, destroy and obstacle-clearing actions from ActionModel are
 * merged in to count buildings under construction and to decide status and queue use. Most lookups
 * go through GetBuildingAttribute, which parses a config entry once and memoizes it in a static
 * dictionary that Init empties.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuildingModel {

	public const int BUIIDING_TYPE_LABORATORY = (int)BUILDING_FUNCTION_TYPE.RESEARCH;
	public const int CACHE_LOCAL = 1;

	/// <summary>
	/// Parsed attributes keyed by building id. Entries are added lazily by GetBuildingAttribute and
	/// removed only by Init.
	/// </summary>
	static private Dictionary<int, BuildingAttribute> building_att_hash = new Dictionary<int, BuildingAttribute>();

	/// <summary>    
	/// Init
	/// </summary>
	public static void Init() {
		// After this, the next GetBuildingAttribute call for each id parses GameData again, so
		// changed config becomes visible.
		building_att_hash.Clear();
	}

	/// <summary>    
	/// GetBuildingBriefList
	/// </summary>
	public static List<BuildingBrief> GetBuildingBriefList(int area_type, bool include_creating = true) {
		// Walks every config id, drops those that fail the filters below, and fills a brief for
		// each one left. Area type 2 matches every area. The result is empty when either the
		// config or the display source is invalid.
		List<BuildingBrief> lst = new List<BuildingBrief>();
		JSONObject building_data = GameData.GetBuildingList();
		JSONObject docm_building_data = DocmData.GetBuildingList();
		// Both sources are required: config supplies attributes and requirements, and the display
		// data supplies name and short description.
		if (!JSONObject.IsValid(building_data) || !JSONObject.IsValid(docm_building_data)) {
			return lst;
		}
		// The player's age is read once and compared against each entry's m_age below.
		int age = PlayerModel.Age();
		JSONObject json = null;
		for (int i = 0, max = building_data.keys.Count; i < max; i++) {
			string key = building_data.keys[i];
			// int.Parse throws if a config key is not numeric, so every key of the building list
			// must be an integer id.
			int id = int.Parse(key);

			BuildingAttribute att = GetBuildingAttribute(id);
			// Entries with m_type 1 are never offered here. GetNearestObstaclePos treats m_type 1
			// with function type 105 as map obstacles.
			if (att.m_type == 1) {
				continue;
			}
			// Id 60 is listed only after FuncOpenModel requirement 2 is met.
			if (att.m_id == 60) {
				if (!FuncOpenModel.IsRequireMeeted(2)) {
					continue;
				}
			}
			//过滤建筑区域
			if (area_type != 2 && att.m_area_type != area_type) {
				continue;
			}
			//过滤无用建筑
			if (att.m_in_used != 1) {
				continue;
			}
			// Area 3 accepts any age up to the player's, while other areas need an exact match.
			// For example, at age 2, area 3 keeps ages 0 to 2, and area 1 keeps only age 2.
			if (area_type == 3) {
				if (att.m_age > age) {
					continue;
				}
			} else {
				if (att.m_age != age && att.m_type != 1) {
					continue;
				}
			}
			//收集工具过滤已有建筑
			int can_multiple_num = att.m_can_multiple;
			// Counts both a placed copy above level 0 and any pending BUILD_BUILDING action for
			// the same id.
			bool have_building = HasBuilding(id) || HasBuildingUpgrading(att.m_id);
			// A zero m_can_multiple allows a single copy, so a building that is owned or under way
			// is dropped.
			if (can_multiple_num == 0 && have_building) {
				continue;
			}
			// If the display data lacks this key, the brief keeps its default name and
			// description.
			json = docm_building_data[key];
			BuildingBrief brief = new BuildingBrief();
			brief.m_id = att.m_id;
			if (json != null) {
				brief.m_name = json["name"].str;
			}
			// Outside release builds, names carry the id prefix, e.g. id 12 shows as "12-"
			// followed by the name.
			if (!Const.IS_RELEASE) {
				brief.m_name = brief.m_id + "-" + brief.m_name;
			}
			if (json != null) {
				brief.m_short_desc = json["short_desc"].str;
			}
			brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, (int)att.m_icon_id);
			brief.m_display_order = att.m_display_order;
			// The requirement rows are checked at level 0, i.e. for building from scratch. Only
			// check result 3 marks the brief as not buildable; GetBuildingDetail maps the same
			// result to SOLD_OUT.
			int check_result = DataUtil.ParseRequireList(building_data[i]["r"], 0).m_check_result;
			brief.m_can_build = (check_result != 3);
			brief.m_recommend = false;
			brief.m_area_type = att.m_area_type;
			// When include_creating is true, the owned count includes new builds in progress.
			brief.m_own = BuildingModel.GetTotalCount(brief.m_id, include_creating);
			// IsBaseRecommendBuild returns false for every id, so as written each brief goes
			// through Add and m_recommend stays false.
			if (!HasBuilding(brief.m_id) && IsBaseRecommendBuild(brief.m_id)) {
				brief.m_recommend = true;
				lst.Insert(0, brief);
			} else {
				lst.Add(brief);
			}
		}
		// Sort order is: a recommended x goes first; then buildable before not buildable (y is
		// compared to x so true ranks first); then ascending display order. For example,
		// {buildable, order 5} precedes {not buildable, order 1}.
		lst.Sort((BuildingBrief x, BuildingBrief y) => {
			if (x.m_recommend) {
				return -1;
			}
			int can_build = y.m_can_build.CompareTo(x.m_can_build);
			if (can_build != 0) {
				return can_build;
			}
			return x.m_display_order.CompareTo(y.m_display_order);
		});
		return lst;
	}

	/// <summary>
	/// HasCanBuildMultiple(对多个领地建筑的判断)
	/// </summary>
	/// <returns><c>true</c>, if has can build multiple was ised, <c>false</c> otherwise.</returns>
	/// <param name="area_type">Area type.</param>
	/// <param name="include_creating">If set to <c>true</c> include creating.</param>
	public static bool HasCanBuildMultiple(int area_type, bool include_creating = true) {
		// Returns true if any building in the area allows multiple copies. The buildings checked
		// are the player's placed ones plus, with include_creating, new builds under way. An empty
		// list gives false.
		List<BuildingAttribute> param_list = GetUserBuildingAttributeList(area_type, include_creating);
		foreach (var att in param_list) {
			if (att.m_can_multiple != 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// GetBuildingAboutList
	/// </summary>
	public static List<BuildingAbout> GetBuildingAboutList(int area_type, bool inculde_building = true) {
		// Groups the player's buildings into one row per id and level, counting copies in m_own.
		// The key is id*100+level, so id 12 at level 5 becomes 1205. Keys stay distinct only while
		// levels are below 100.
		Dictionary<int, BuildingAbout> temp = new Dictionary<int, BuildingAbout>();

		// In this list m_top_level holds each copy's placed level, because
		// GetUserBuildingAttributeList overwrites it. New builds under way appear at level 1.
		List<BuildingAttribute> param_list = GetUserBuildingAttributeList(area_type, inculde_building);
		foreach (var att in param_list) {
			BuildingAbout about = new BuildingAbout();

			int id_level = att.m_id * 100 + att.m_top_level;
			// The row is removed and added again with the new count, which stores the update
			// whether BuildingAbout is a class or a struct.
			if (temp.ContainsKey(id_level)) {
				about = temp[id_level];
				about.m_own++;
				temp.Remove(id_level);
			} else {
				about.m_id = att.m_id;
				about.m_level = att.m_top_level;
				about.m_without_level = att.m_without_level;
				about.m_name = DocmData.GetBuildingName(att.m_id);
				if (!Const.IS_RELEASE) {
					about.m_name = about.m_id + "-" + about.m_name;
				}
				about.m_own = 1;
			}
			temp.Add(id_level, about);
		}

		List<BuildingAbout> lst = new List<BuildingAbout>();
		foreach (var item in temp) {
			lst.Add(item.Value);
		}

		// Rows are ordered by ascending id, and within one id by descending level.
		lst.Sort((BuildingAbout x, BuildingAbout y) => {
			int cmp = x.m_id.CompareTo(y.m_id);
			if (cmp == 0) {
				return y.m_level.CompareTo(x.m_level);
			} else {
				return cmp;
			}
		});
		return lst;
	}

    /// <summary>    
    /// GetBuildingBasic
    /// </summary>
    public static BuildingBasic GetBuildingBasic(int id, int level) {
		// Fills id, level, name and icon for an arbitrary id and level. A blank basic is returned
		// when either source is invalid. The name is read only if the display data has the id,
		// while the icon is read straight from the config entry's "a6".
		BuildingBasic basic = new BuildingBasic();
		JSONObject building_data = GameData.GetBuildingList();
		JSONObject docm_building_data = DocmData.GetBuildingList();
		if (JSONObject.IsValid(docm_building_data) && JSONObject.IsValid(building_data)) {
			basic.m_id = id;
			basic.m_level = level;
			if (docm_building_data.HasField(basic.m_id.ToString())) {
				basic.m_name = docm_building_data[basic.m_id.ToString()]["name"].str;
			}
			basic.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, (int)building_data[basic.m_id.ToString()]["a"]["a6"].l);
		}
		return basic;
	}

	/// <summary>    
	/// GetBuildingBasicByPos
	/// </summary>
	public static BuildingBasic GetBuildingBasicByPos(int position) {
		// Resolves what stands at a city position through CityModel. The name comes from the
		// display data, and the icon and top level come from the cached config attribute.
		BuildingBasic basic = new BuildingBasic();
		BasicSpaceInfo info = CityModel.GetBasicSpaceInfo(position);
		basic.m_id = info.m_building_id;
		basic.m_name = DocmData.GetBuildingName(basic.m_id);
		basic.m_level = info.m_building_level;
		basic.m_pos = position;
		var att = GetBuildingAttribute(basic.m_id);
		basic.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, att.m_icon_id);
        basic.m_top_level = att.m_top_level;
		return basic;
	}

	/// <summary>    
	/// GetPosByType
	/// </summary>
	public static int GetPosByType(int function_type) {
        // Finds the current-age building of this function type, then returns the position key of
        // the first placed copy in key order. Returns -1 when none is placed.
        var att = GetBuildingAttrByType(function_type);
        int building_id = att.m_id;

		JSONObject json = UserData.GetBuildingJson();
		for (int i = 0; i < json.keys.Count; i++) {
			JSONObject single = json[json.keys[i]];

			if (building_id == (int)single[0].n) {
				return int.Parse(json.keys[i]);
			}
		}
		return -1;
	}

	/// <summary>    
	/// GetPosById
	/// </summary>
	public static int GetPosById(int building_id) {
		// Returns the position of the first placed copy of this id in key order. Returns -1 when
		// there is none or the data is invalid.
		JSONObject data = UserData.GetBuildingJson();
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_building_id = (int)json[0].l;
				if (tmp_building_id == building_id) {
					return int.Parse(data.keys[i]);
				}
			}
		}
		return -1;
	}

	/// <summary>    
	/// GetIndexInBuildingBriefListByID
	/// </summary>
	public static int GetIndexInBuildingBriefListByID(int build_id) {
		// Rebuilds the full brief list for the building's area (GetAreaTypeById, which defaults to
		// 1) on every call. Returns -1 when the id was filtered out of that list.
		List<BuildingBrief> lst = GetBuildingBriefList(GetAreaTypeById(build_id));
		for (int i = 0; i < lst.Count; i++) {
			if (lst[i].m_id == build_id) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>    
	/// GetBuildingDetailByPosition
	/// </summary>
	public static BuildingDetail GetBuildingDetailByPos(int position) {
		// Looks up the id and level placed at the position, then delegates to GetBuildingDetail.
		BasicSpaceInfo space = CityModel.GetBasicSpaceInfo(position);
		BuildingDetail detail = GetBuildingDetail(space.m_building_id, space.m_building_level, position);
		return detail;
	}

	/// <summary>    
	/// GetBuildingDetail
	/// </summary>
	public static BuildingDetail GetBuildingDetail(int building_id, int level, int pos) {
		// Builds everything the build or upgrade panel needs for one building at one position.
		// This covers text, level bounds, the requirement check for the next level, time and gem
		// cost, status from pending actions and queue capacity, unblock counters, buff gains and
		// rewards. An empty detail is returned if either source is invalid.
		BuildingDetail detail = new BuildingDetail();
		JSONObject data = GameData.GetBuildingList();
		JSONObject docm_data = DocmData.GetBuildingList();
		if (!JSONObject.IsValid(data) || !JSONObject.IsValid(docm_data)) {
			return detail;
		}
		// The config entry is indexed without a HasField check, while the display entry is checked
		// for null before use.
		JSONObject json = data[building_id.ToString()];
		JSONObject docm = docm_data[building_id.ToString()];

		detail.m_id = building_id;
		detail.m_pos_id = pos;
		if (docm != null) {
			detail.m_name = docm["name"].str;
			detail.m_desc = docm["desc"].str;
		}
		// Outside release builds, the name becomes "pos: id: name" for debugging.
		if (!Const.IS_RELEASE) {
			detail.m_name = detail.m_pos_id + ": " + detail.m_id + ": " + detail.m_name;
		}
		detail.m_area_type = (int)json["a"]["a4"].l;
		detail.m_function_type = (int)json["a"]["a5"].l;
		if (json["a"].HasField("a12")) {
			detail.m_type = (int)json["a"]["a12"].l;
		}
		// Entries of m_type 1 are treated as level 0 whatever level the caller passed.
		if (detail.m_type == 1) {
			level = 0;
		}
		detail.m_level = level;
		// The top level is the number of rows in "r"/"r0". Next level is capped at top: with top
		// 10, level 3 gives 4 and level 10 gives 10.
		detail.m_top_level = json["r"]["r0"].list.Count;
		detail.m_next_level = detail.m_level == detail.m_top_level ? detail.m_top_level : detail.m_level + 1;

		// Requirements are checked at the current level. Their check result chooses the status
		// branch below when this building has no action in progress.
		CheckRequirement out_put = DataUtil.ParseRequireList(json["r"], detail.m_level);
		detail.m_requirement = out_put.m_require_list;

		// A building is removable only when config a3 is 1 and it is built (level above 0).
		detail.m_can_remove = json["a"]["a3"].l == 1 && detail.m_level > 0;
		detail.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, (int)json["a"]["a6"].l);
		detail.m_action_id = ActionDetail.INVALID_ACTION_ID;
		// Row next_level-1 is the row for the next level; at level 0 that is row 0. The stored
		// basic time is unbuffed, and m_build_time applies the speed buff through CalcBounsedTime.
		detail.m_basic_build_time = (int)json["r"]["r0"][detail.m_next_level - 1]["a0"].l;
		detail.m_build_time = CalcBounsedTime((int)json["r"]["r0"][detail.m_next_level - 1]["a0"].l);
		//新手动画*******************************
		if (detail.m_function_type == 105 && GuideModel.IsGuideing() && GuideModel.GetCurStageIndex() == 1) {
			detail.m_build_time = 8;
		}
		//*************************************
		detail.m_remove_time = (int)(detail.m_build_time / 2.0f);

		// Starts from the base's unlocked block count; the loop adds one per pending
		// CLEAR_OBSTACLE action.
		int unblock_num = UserData.GetBaseBasic().m_unlock_block;
		// Build, destroy and clear actions all occupy the build queue, and their total is compared
		// with GetBuildSlotNum below.
		List<ActionDetail> lst = ActionModel.GetActionDetailList(ACTION_TYPE.BUILD_BUILDING, 0);
		lst.AddRange(ActionModel.GetActionDetailList(ACTION_TYPE.DESTROY_BUILDING, 0));
		lst.AddRange(ActionModel.GetActionDetailList(ACTION_TYPE.CLEAR_OBSTACLE, 0));
		bool finded = false;
		for (int i = 0; i < lst.Count; i++) {
			ActionDetail action = lst[i];
			// m_end_time is overwritten on each pass. When no action matches, it holds the last
			// action's end time unless a busy-queue case below replaces it.
			detail.m_end_time = action.m_time_end;
			// The cast requires every action of these three types to carry an ActionParamBuild;
			// any other param type throws InvalidCastException.
			ActionParamBuild param = (ActionParamBuild)action.m_param;
			// An action matches only on both id and position, so copies of one building at
			// different positions get their own status. Clearing an obstacle reports as
			// IS_BUILDING.
			if (param.m_id == building_id && param.m_place_id == pos) {
				if (action.m_action_type == (int)ACTION_TYPE.BUILD_BUILDING) {
					detail.m_build_status = BuildingBuildStatus.IS_BUILDING;
				} else if (action.m_action_type == (int)ACTION_TYPE.DESTROY_BUILDING) {
					detail.m_build_status = BuildingBuildStatus.IS_DESTORYING;
				} else if (action.m_action_type == (int)ACTION_TYPE.CLEAR_OBSTACLE) {
					detail.m_build_status = BuildingBuildStatus.IS_BUILDING;
				}
				finded = true;
				detail.m_action_id = action.m_action_id;
			}
			if (action.m_action_type == (int)ACTION_TYPE.CLEAR_OBSTACLE) {
				unblock_num++;
			}
		}
		// With nothing in progress at this position, the requirement check decides the status.
		if (!finded) {
			switch (out_put.m_check_result) {
                // Result 3 means the building cannot be built; no gem cost is set.
                case 3:
					detail.m_build_status = BuildingBuildStatus.SOLD_OUT;
                    break;
                // Result 2: the gem price covers the resource shortfall plus time. Free instant
                // seconds are subtracted and the remainder is floored at 1. For example, build 300
                // with 180 free prices 120 seconds.
                case 2:
					detail.m_build_status = BuildingBuildStatus.CHANGE_TO_GEM;
					int real_time = detail.m_build_time - GameData.GetFreeInstantTime();
					if (real_time <= 0) {
						real_time = 1;
					}
					detail.m_building_gem_cost = DataUtil.ResourceToGem(detail.m_requirement) + DataUtil.TimeToGem(real_time);
					foreach(var res_req in detail.m_requirement) {
                        if (res_req.m_type == (int)Requirement.REQUIRE_TYPE.PROP) {
                            Item item = ItemModel.GetItemById(res_req.m_id);
                            // Each prop requirement adds its sale price times the missing count.
                            detail.m_building_gem_cost += (int)(item.m_sale_price * (res_req.m_require - res_req.m_own));
							//资源转金币道具不存在
							if (!item.m_is_sale) {
								detail.m_build_status = BuildingBuildStatus.SOLD_OUT;
								// This break leaves only the foreach; an unsellable prop turns the
								// status into SOLD_OUT.
								break;
							}
                        }
                    }
                    break;
                // Result 1, resources short: the same time pricing applies. If any action is
                // pending, regardless of slot count, the status points at the soonest-ending one.
                case 1:
					int rl_time = detail.m_build_time - GameData.GetFreeInstantTime();
					if (rl_time <= 0) {
						rl_time = 1;
					}
					detail.m_building_gem_cost = DataUtil.ResourceToGem(detail.m_requirement) + DataUtil.TimeToGem(rl_time);
					if (lst.Count > 0) {
						ActionDetail need_finish = lst[0];
						// Linear minimum search on m_time_end; on ties the earlier action in the
						// list is kept.
						for (int i = 0; i < lst.Count; i++) {
							ActionDetail action = lst[i];
							if (action.m_time_end < need_finish.m_time_end) {
								need_finish = action;
							}
						}
						detail.m_end_time = need_finish.m_time_end;
						detail.m_action_id = need_finish.m_action_id;
						detail.m_build_status = BuildingBuildStatus.RESOURCE_LACK_QUEUE_BUSY;
					} else {
						detail.m_build_status = BuildingBuildStatus.RESOURCE_LACK;
					}
                    break;
                // Result 0, requirements met: only time is priced. The queue counts as full when
                // pending actions reach the slot count. With 1 slot and 1 pending the status is
                // WORK_QUEUE_BUSY; with 2 slots and 1 pending it is UPGRADE_BUILDING. Any other
                // check value leaves the status at its default.
                case 0:
					int ck_time = detail.m_build_time - GameData.GetFreeInstantTime();
					if (ck_time <= 0) {
						ck_time = 1;
					}
					detail.m_building_gem_cost = DataUtil.TimeToGem(ck_time);
					if (lst.Count >= BuildingModel.GetBuildSlotNum()) {
						ActionDetail need_finish = lst[0];
						for (int i = 0; i < lst.Count; i++) {
							ActionDetail action = lst[i];
							if (action.m_time_end < need_finish.m_time_end) {
								need_finish = action;
							}
						}
						detail.m_end_time = need_finish.m_time_end;
						detail.m_action_id = need_finish.m_action_id;
						detail.m_build_status = BuildingBuildStatus.WORK_QUEUE_BUSY;
					} else {
						detail.m_build_status = BuildingBuildStatus.UPGRADE_BUILDING;
					}
                    break;
			}
		}

		//对于解锁建筑的特殊判断
		if (detail.m_function_type == 105) {
			detail.m_unblock_num = unblock_num;
			detail.m_unblock_limit = BuffModel.GetTotalBuff(BUFF_ID.FREE_MAP_UNLOCK_NUM, true);
			//新手动画*******************************
			if (GuideModel.IsGuideing() && GuideModel.GetCurStageIndex() == 1 && detail.m_unblock_limit <= 0) {
				detail.m_unblock_limit = detail.m_unblock_num + 1;
			}
			//**************************************
			if (detail.m_unblock_num >= detail.m_unblock_limit && detail.m_build_status != BuildingBuildStatus.IS_BUILDING) {
				detail.m_build_status = BuildingBuildStatus.UNBLOCK_MAX;
			}
		}

		//添加buffes
		detail.m_buff_list = new List<BuffReward>();
		if (detail.m_top_level != detail.m_level) {
			// 绝对数值的buff
			JSONObject buff1_json = json["b"]["b4"];
			if (JSONObject.IsValid(buff1_json)) {
				JSONObject back_json = null;
				if (detail.m_level > 0) {
					back_json = buff1_json[detail.m_level - 1];
				}
				JSONObject front_json = buff1_json[detail.m_level];
				if (JSONObject.IsValid(front_json)) {
					for (int i = 0, max = front_json.keys.Count; i < max; i++) {
						string key = front_json.keys[i];
						JSONObject tmp_json = front_json[key];
						BuffReward buff;
						buff = new BuffReward();
						buff.m_id = (int)tmp_json[0].l;
						buff.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, buff.m_id);
						buff.m_type = (int)tmp_json[3].l;
						long back_val = tmp_json[1].l;
						if (JSONObject.IsValid(back_json)) {
							JSONObject back_tmp = back_json[key];
							if (JSONObject.IsValid(back_tmp)) {
								back_val -= back_tmp[1].l;
							}
						}
						buff.m_val = (int)back_val;
						buff.m_is_display = ((int)tmp_json[4].l) > 0 ? true : false;
						// Only entries with a nonzero gain and a positive display flag are kept.
						if (buff.m_val != 0 && buff.m_is_display) {
							detail.m_buff_list.Add(buff);
						}
					}
				}
			}

			//百分比的buff
			buff1_json = json["b"]["b0"];
			if (JSONObject.IsValid(buff1_json)) {
				JSONObject back_json = null;
				if (detail.m_level > 0) {
					back_json = buff1_json[detail.m_level - 1];
				}
				JSONObject front_json = buff1_json[detail.m_level];

				for (int i = 0, max = front_json.keys.Count; i < max; i++) {
					string key = front_json.keys[i];
					JSONObject tmp_json = front_json[key];
					BuffReward buff;
					buff = new BuffReward();
					buff.m_id = (int)tmp_json[0].l;
					buff.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, buff.m_id);
					buff.m_type = (int)tmp_json[3].l;
					long back_val = tmp_json[1].l;
					if (JSONObject.IsValid(back_json)) {
						JSONObject back_tmp = back_json[key];
						if (JSONObject.IsValid(back_tmp)) {
							back_val -= back_tmp[1].l;
						}
					}
					buff.m_val = (int)back_val;
					buff.m_is_display = ((int)tmp_json[4].l) > 0 ? true : false;
					if (buff.m_val != 0 && buff.m_is_display) {
						detail.m_buff_list.Add(buff);
					}
				}
			}
		}

		// Rewards come from row m_level of "b"/"b1"; they are read even at top level.
		detail.m_reward_list = DataUtil.ParseRewardList(json["b"]["b1"][detail.m_level]);
		return detail;
	}
    
	/// <summary>    
	/// GetBuildingAttribute
	/// </summary>
	public static BuildingAttribute GetBuildingAttribute(int building_id) {
		// Parses the config "a" block into an attribute. The top level is the row count of
		// "r"/"r0".
		BuildingAttribute att = new BuildingAttribute();
		// Attributes are cached per id for as long as the process runs, until Init clears the
		// cache. BuildingAttribute is a struct, so each caller gets a copy, and the m_top_level
		// writes in GetUserBuildingAttributeList and GetCurBuildingNum leave the cached entry.
		if (building_att_hash.ContainsKey(building_id)) {
			return building_att_hash[building_id];
		}
		// An invalid config returns a default attribute without caching it, so a later call tries
		// again.
		JSONObject data = GameData.GetBuildingList();
		if (!JSONObject.IsValid(data)) {
			return att;
		}
		JSONObject json = data[building_id.ToString()];
		att.m_id = building_id;
		att.m_display_order = (int)json["a"]["a1"].l;
		att.m_can_multiple = (int)json["a"]["a2"].l;
		att.m_can_deconstruct = (int)json["a"]["a3"].l;
		att.m_area_type = (int)json["a"]["a4"].l;
		att.m_function_type = (int)json["a"]["a5"].l;
		att.m_icon_id = (int)json["a"]["a6"].l;
		att.m_in_used = (int)json["a"]["a7"].l;
		att.m_top_level = json["r"]["r0"].list.Count;
		att.m_icon_list = new List<string>();
		// The a10 field gates a10 to a14. Without it, m_changed_to, m_type, m_age and the icon
		// list keep their defaults, and m_size then falls back to 3.
		if (json["a"].HasField("a10")) {
			att.m_changed_to = (int)json["a"]["a10"].l;
			att.m_size = (int)json["a"]["a11"].l;
			att.m_type = (int)json["a"]["a12"].l;
			JSONObject icon_list = json["a"]["a13"];
			for (int i = 0; i < icon_list.list.Count; i++) {
				att.m_icon_list.Add(icon_list[i].str);
			}
			att.m_age = (int)json["a"]["a14"].l;
		}
		att.m_without_level = false;
		if (json["a"].HasField("a15")) {
			// m_without_level is true only when a15 exists and equals 0.
			att.m_without_level = (json["a"]["a15"].l == 0);
		}
		// A size of 0, whether absent or given as 0, becomes 3.
		if (att.m_size == 0) {
			att.m_size = 3;
		}
		building_att_hash.Add(building_id, att);
		return att;
	}

    /// <summary>    
    /// GetBuildingAttrByType
    /// </summary>
    public static BuildingAttribute GetBuildingAttrByType(int function_type) {
		// Takes the id from "a"/"a0" of the current-age entry with this function type. A default
		// attribute is returned when there is no match.
		BuildingAttribute att = new BuildingAttribute();
        JSONObject single = GetBuildingByType(function_type);
        if (JSONObject.IsValid(single)) {
			int building_id = (int)single["a"]["a0"].n;
			att = GetBuildingAttribute(building_id);
        }
		return att;
    }

	/// <summary>    
	/// GetBuildingByType
	/// </summary>
	public static JSONObject GetBuildingByType(int func_type) {
		// Returns the first config entry in key order whose function type (a5) and age (a14) match
		// the player's age, or null.
		JSONObject data = GameData.GetBuildingList();
		if (data == null) {
			return null;
		}
		for (int i = 0; i < data.keys.Count; i++) {
			JSONObject single = data[data.keys[i]];
            if (single["a"]["a5"].n == func_type
                && single["a"]["a14"].n == PlayerModel.Age()) {
                return single;
            }
		}
		return null;
	}

	/// <summary>    
	/// UpdateBuildingDetail
	/// </summary>
	public static BuildingDetail UpdateBuildingDetail(BuildingDetail bd) {
		// Only id and position are used from the given detail. The level is read again from player
		// data (0 for an empty position) and the detail is rebuilt.
		int level = GetLocationLevel(bd.m_pos_id);
		BuildingDetail detail = GetBuildingDetail(bd.m_id, level, bd.m_pos_id);
		return detail;
	}

	/// <summary>    
	/// IsMeetPrecondition
	/// </summary>
	public static bool IsMeetPrecondition(int building_id, int level) {
        // Returns false for levelless buildings, at top level, or when config lacks the id.
        // Otherwise it is the forced-requirement check for upgrading from the given level.
        BuildingAttribute att = GetBuildingAttribute(building_id);
		if (att.m_without_level || level == att.m_top_level) {
			return false;
		}
		JSONObject data = GameData.GetBuildingList();
		if (JSONObject.IsValid(data) && data.HasField(building_id.ToString())) {
			JSONObject json = data[building_id.ToString()];
			bool bl = DataUtil.CheckForceRequire(json["r"], level);
			return bl;
		}
		return false;
	}

	/// <summary>    
	/// GetBuildingAttributeByAge
	/// </summary>
	public static BuildingAttribute GetBuildingAttributeByAge(int function, int age) {
		// Returns the first attribute in key order with a matching age and function. When nothing
		// matches, att still holds the last id scanned, so that attribute is returned rather than
		// an empty one.
		BuildingAttribute att = new BuildingAttribute();
		JSONObject data = GameData.GetBuildingList();
		if (!JSONObject.IsValid(data)) {
			return att;
		}
		for (int i = 0, max = data.keys.Count; i < max; i++) {
			string key = data.keys[i];
			int id = int.Parse(key);
			att = GetBuildingAttribute(id);
			if (att.m_age == age && att.m_function_type == function) {
				return att;
			}
		}
		return att;
	}

	/// <summary>    
	/// IsBaseRecommendBuild
	/// </summary>
	private static bool IsBaseRecommendBuild(int building_id) {
		// Returns false for every id.
		bool res = false;
		return res;
	}

	/// <summary>    
	/// RequestBuild
	/// </summary>
	public static MdNetParam RequestBuild(BuildingDetail bd, int upgrade_type, int pos) {
		// Experience is derived from the unbuffed base time of the next level's row, and stays 0
		// when the config lacks the id.
		int exp_value = 0;
		JSONObject data = GameData.GetBuildingList();
		if (JSONObject.IsValid(data) && data.HasField(bd.m_id.ToString())) {
			JSONObject json = data[bd.m_id.ToString()];
			exp_value = (int)json["r"]["r0"][bd.m_next_level - 1]["a0"].l;
		}
		int exp = DataUtil.BuildingTimeToExp(exp_value);
		MdNetParam param = new MdNetParam(Const.s_server_url, "building_upgrade", 0, false, false);
		param.AddParam("key0", upgrade_type);
		param.AddParam("key1", pos);
		param.AddParam("key2", bd.m_id);
		param.AddParam("key3", bd.m_next_level);
		// Upgrade type 0 sends the buffed build time; any other value sends the gem cost.
		param.AddParam("key4", upgrade_type == 0? bd.m_build_time: bd.m_building_gem_cost);

        param.AddParam("key5", exp);
        param.AddParam("key6", 0);
		return param;
	}

	/// <summary>    
	/// RequestClearObstacle
	/// </summary>
	public static MdNetParam RequestClearObstacle(BuildingDetail bd, int clear_type, int pos) {
		int exp_value = 0;
		JSONObject data = GameData.GetBuildingList();
		if (JSONObject.IsValid(data) && data.HasField(bd.m_id.ToString())) {
			JSONObject json = data[bd.m_id.ToString()];
			exp_value = (int)json["r"]["r0"][bd.m_next_level - 1]["a0"].l;
		}
		int exp = DataUtil.BuildingTimeToExp(exp_value);
		// Sent as "remove_obstacle": key0 payment type, key1 position, key2 id, and key3 time for
		// type 0 or gem cost otherwise.
		MdNetParam param = new MdNetParam(Const.s_server_url, "remove_obstacle", 0, false, false);
		param.AddParam("key0", clear_type);
		param.AddParam("key1", pos);
		param.AddParam("key2", bd.m_id);
		param.AddParam("key3", clear_type == 0 ? bd.m_build_time : bd.m_building_gem_cost);
        param.AddParam("key4", 0);
		return param;
	}

	/// <summary>    
	/// RequestRemove
	/// </summary>
	public static MdNetParam RequestRemove(int id, int pos, int upgrade_type, int cost) {
		// Sent as "building_remove" with key0 payment type, key1 position and key2 cost.
		MdNetParam param = new MdNetParam(Const.s_server_url, "building_remove", 0, false, false);
		param.AddParam("key0", upgrade_type);
		param.AddParam("key1", pos);
		param.AddParam("key2", cost);
		// For type 1, key3 carries the GEM player-attribute value; otherwise it carries the
		// current price of item id 9 from ItemModel.
		if (upgrade_type == 1) {
			param.AddParam("key3", (int)PLAYER_ATTR.GEM);
		} else {
			int price = ItemModel.GetItemNowPrice(9);
			param.AddParam("key3", price);
		}
		return param;
	}

	/// <summary>    
	/// GetAreaTypeById
	/// </summary>
	public static int GetAreaTypeById(int id) {
		// Defaults to area 1 when the config or the id is missing.
		int res = 1;
		JSONObject data = GameData.GetBuildingList();
		if (JSONObject.IsValid(data) && data.HasField(id.ToString())) {
			JSONObject json = data[id.ToString()]["a"];
			res = (int)json["a4"].l;
		}
		return res;
	}

	/// <summary>    
	/// GetMaxLevelByFunction 该建筑类型的最高等级 全局的
	/// </summary>
	public static int GetMaxLevelByFunction(int function_type) {
		// Gives the highest placed level among all the player's buildings of this function type,
		// of any age. Returns 0 when there are none.
		JSONObject data = UserData.GetBuildingJson();
		int res = 0;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (function_type == att.m_function_type) {
					int tmp_level = (int)json[1].l;
					res = Mathf.Max(res, tmp_level);
				}
			}
		}
		return res;
	}

	/// <summary>    
	/// GetMinLevelByFunction 该建筑类型的最低等级 全局的
	/// </summary>
	public static int GetMinLevelByFunction(int function_type) {
		// The first match seeds the minimum; -1 means no building of this function type is placed.
		JSONObject data = UserData.GetBuildingJson();
		int res = -1;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (function_type == att.m_function_type) {
					int tmp_level = (int)json[1].l;
					if (res < 0) {
						res = tmp_level;
					} else {
						res = Mathf.Min(res, tmp_level);
					}
				}
			}
		}
		return res;
	}

	/// <summary>    
	/// GetGameMaxLvByFunction
	/// </summary>
	public static int GetGameMaxLvByFunction(int function_type) {
		// Returns the config level count of the current-age building with this function type, or 0
		// when none matches.
		JSONObject data = GameData.GetBuildingList();
		int res = 0;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				int tmp_id = int.Parse(data.keys[i]);
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (function_type == att.m_function_type && PlayerModel.Age() == att.m_age) {
					res = att.m_top_level;
					return res;
				}
			}
		}
		return res;
	}

	/// <summary>    
	/// GetMaxLevel
	/// </summary>
	public static int GetMaxLevel(int building_id) {
		// Gives the highest level among placed copies of this id; 0 when none is placed.
		// HasBuilding relies on this.
		JSONObject data = UserData.GetBuildingJson();
		int res = 0;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				if (building_id == tmp_id) {
					int tmp_level = (int)json[1].l;
					res = Mathf.Max(res, tmp_level);
				}
			}
		}
		return res;
	}

	/// <summary>    
	/// GetMinLevel
	/// </summary>
	public static int GetMinLevel(int building_id) {
		// The first copy seeds the minimum; -1 means the id is not placed.
		JSONObject data = UserData.GetBuildingJson();
		int res = -1;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				if (building_id == tmp_id) {
					int tmp_level = (int)json[1].l;
					if (res < 0) {
						res = tmp_level;
					} else {
						res = Mathf.Min(res, tmp_level);
					}
				}
			}
		}
		return res;
	}

	/// <summary>    
	/// GetLevelList
	/// </summary>
	public static List<int> GetLevelList(int building_id) {
		// Returns one level per placed copy, in key order; the list is empty when none is placed.
		List<int> lst = new List<int>();
		JSONObject data = UserData.GetBuildingJson();
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				if (building_id == tmp_id) {
					lst.Add((int)json[1].l);
				}
			}
		}
		return lst;
	}

	// 返回最高级别工厂地位
	public static int GetMaxLevelLocation(int funtion_type) {

		// Returns the position of the highest-level copy of this function type, or -1. Because pos
		// updates whenever a copy equals the running max, the last tied copy wins: levels 3, 5, 5
		// pick the third.
		JSONObject data = UserData.GetBuildingJson();
		int res = 0;
		int pos = -1;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (funtion_type == att.m_function_type) {
					int tmp_level = (int)json[1].l;
					res = Mathf.Max(res, tmp_level);
					if (res == tmp_level) {
						pos = int.Parse(data.keys[i]);
					}
				}
			}
		}
		return pos;
	}

	// 返回正在升级的工厂 其次最高级别工厂地位
	public static int GetMaxLevelCommonStatusLocation(int function_type) {
		// Only the first pending DESTROY_BUILDING action is examined. If it sits on the
		// highest-level position, the highest other copy is returned instead.
		List<ActionDetail> actions = ActionModel.GetActionDetailList(ACTION_TYPE.DESTROY_BUILDING, 0);
		// A placeholder with the invalid id stands in when no such action exists, so the check
		// below returns early.
		ActionDetail n_action = new ActionDetail();
		n_action.m_action_id = ActionDetail.INVALID_ACTION_ID;
		if (actions.Count > 0) {
			n_action = actions[0];
		}
		int max_level_pos = GetMaxLevelLocation(function_type);
		if (max_level_pos == -1 || n_action.m_action_id == ActionDetail.INVALID_ACTION_ID) {
			return max_level_pos;
		}
		ActionParamBuild buildParam = (ActionParamBuild)n_action.m_param;
		if (buildParam.m_place_id != max_level_pos) {
			return max_level_pos;
		}
		JSONObject data = UserData.GetBuildingJson();
		int res = 0;
		int lc = -1;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (function_type == att.m_function_type) {
					int tmp_loc = int.Parse(data.keys[i]);
					if (tmp_loc != max_level_pos) {
						int tmp_level = (int)json[1].l;
						// Strict comparison from 0: copies at level 0 are never chosen, and ties
						// keep the first in key order. If no other copy qualifies, the original
						// position is returned.
						if (res < tmp_level) {
							res = tmp_level;
							lc = tmp_loc;
						}
					}
				}
			}
		}
		if (lc == -1) {
			return max_level_pos;
		}
		return lc;
	}

	// 返回正在升级的工厂 其次最低级别工厂地位
	public static int GetMinLevelCommonStatusLocation(int function_type) {
		// Mirror of the max version. The search starts at int.MaxValue and uses strict less-than,
		// so ties keep the first copy in key order.
		List<ActionDetail> actions = ActionModel.GetActionDetailList(ACTION_TYPE.DESTROY_BUILDING, 0);
		ActionDetail n_action = new ActionDetail();
		n_action.m_action_id = ActionDetail.INVALID_ACTION_ID;
		if (actions.Count > 0) {
			n_action = actions[0];
		}
		int min_level_pos = GetMinLevelLocation(function_type);
		if (min_level_pos == -1 || n_action.m_action_id == ActionDetail.INVALID_ACTION_ID) {
			return min_level_pos;
		}
		ActionParamBuild buildParam = (ActionParamBuild)n_action.m_param;
		if (buildParam.m_place_id != min_level_pos) {
			return min_level_pos;
		}
		JSONObject data = UserData.GetBuildingJson();
		int res = int.MaxValue;
		int lc = -1;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (function_type == att.m_function_type) {
					int tmp_loc = int.Parse(data.keys[i]);
					if (tmp_loc != min_level_pos) {
						int tmp_level = (int)json[1].l;
						if (res > tmp_level) {
							res = tmp_level;
							lc = tmp_loc;
						}
					}
				}
			}
		}
		if (lc == -1) {
			return min_level_pos;
		}
		return lc;
	}

	/// <summary>
	/// Picks the copy of this id with the highest level strictly below target_level, skipping
	/// positions that have a pending DESTROY_BUILDING action. For example, target 5 with copies at
	/// 2, 4 and 6 picks the level-4 copy. Returns -1 when none fits.
	/// </summary>
	public static int GetMiddleLevelCommonStatusLocation(int building_id, int target_level) {
		if (target_level == 0) {
			// A target of 0 means no upper bound.
			target_level = int.MaxValue;
		}
		List<ActionDetail> actions = ActionModel.GetActionDetailList(ACTION_TYPE.DESTROY_BUILDING, 0);
		Dictionary<int, int> dic = new Dictionary<int, int>();
		for (int i = 0; i < actions.Count; i++) {
			ActionDetail tmp_action = actions[i];
			ActionParamBuild paramBuild = (ActionParamBuild)tmp_action.m_param;
			// Dictionary.Add throws if two destroy actions share one position.
			dic.Add(paramBuild.m_place_id, paramBuild.m_place_id);
		}
		JSONObject data = UserData.GetBuildingJson();
		int res = 0;
		int lc = -1;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_loc = int.Parse(data.keys[i]);
				int tmp_id = (int)json[0].l;
				int tmp_lv = (int)json[1].l;
				// Since res starts at 0 and the test is strict, copies at level 0 are never
				// picked.
				if (tmp_id == building_id && tmp_lv < target_level && tmp_lv > res && !dic.ContainsKey(tmp_loc)) {//找与目标建筑等级最低的
					lc = tmp_loc;
					res = tmp_lv;
				}
			}
		}
		return lc;
	}

	// 返回最低级别工厂地位
	public static int GetMinLevelLocation(int function_type) {
		// Returns the position of the lowest-level copy of this function type, or -1. A copy equal
		// to the running min replaces pos, so the last tied copy in key order wins.
		JSONObject data = UserData.GetBuildingJson();
		int res = -1;
		int pos = -1;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (function_type == att.m_function_type) {
					int tmp_level = (int)json[1].l;
					if (res < 0) {
						res = tmp_level;
					} else {
						res = Mathf.Min(res, tmp_level);
					}
					if (res == tmp_level) {
						pos = int.Parse(data.keys[i]);
					}
				}
			}
		}
		return pos;
	}

	/// <summary>    
	/// GetLocationLevel
	/// </summary>
	private static int GetLocationLevel(int position) {
		// Returns 0 for a position with nothing placed or when data is invalid.
		JSONObject data = UserData.GetBuildingJson();
		int res = 0;
		if (JSONObject.IsValid(data) && data.HasField(position.ToString())) {
			res = (int)data[position.ToString()][1].l;
		}
		return res;
	}

	/// <summary>    
	/// GetTotalCount
	/// </summary>
	public static int GetTotalCount(int building_id, bool include_creating) {
		// Counts placed copies, plus new builds with target level 1 when include_creating is true.
		// Upgrades in progress (target above 1) are already counted as placed copies.
		JSONObject data = UserData.GetBuildingJson();
		int res = 0;
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				if (building_id == tmp_id) {
					res++;
				}
			}
		}
        if (include_creating) {
            List<ActionDetail> alst = ActionModel.GetBuildList();
            for (int i = 0; i < alst.Count; i++) {
                ActionDetail action = alst[i];
                ActionParamBuild param = (ActionParamBuild)action.m_param;
                if (action.m_action_type != (int)ACTION_TYPE.BUILD_BUILDING || param.m_target_level != 1) {
                    continue;
                }
                if (param.m_id == building_id) {
                    res++;
                }
            }
        }
		return res;
	}

	/// <summary>    
	/// HasBuildingUpgrading 指定ID的建筑是否正在升级
	/// </summary>
	public static bool HasBuildingUpgrading(int building_id) {
		// Matches any BUILD_BUILDING action for the id, including a brand-new build at level 1.
		List<ActionDetail> lst = ActionModel.GetActionDetailList(ACTION_TYPE.BUILD_BUILDING, 0);
		foreach (var action in lst) {
			ActionParamBuild param = (ActionParamBuild)action.m_param;
			if (param.m_id == building_id) {
				return true;
			}
		}
		return false;
	}

	/// <summary>    
	/// GetUpgradingBuildingPos 正在升级地位
	/// </summary>
	public static int GetUpgradingBuildingPos(int building_id) {
		// Returns the position of the first pending build action for the id, or -1.
		List<ActionDetail> lst = ActionModel.GetActionDetailList(ACTION_TYPE.BUILD_BUILDING, 0);
		foreach (var action in lst) {
			ActionParamBuild param = (ActionParamBuild)action.m_param;
			if (param.m_id == building_id) {
				return param.m_place_id;
			}
		}
		return -1;
	}

	/// <summary>    
	/// HasBuildingUpgradingByFunction
	/// </summary>
	public static bool HasBuildingUpgradingByFunction(int func_type) {
		// True when any pending build action is for a building whose function type matches.
		List<ActionDetail> lst = ActionModel.GetActionDetailList(ACTION_TYPE.BUILD_BUILDING, 0);
		foreach (var action in lst) {
			ActionParamBuild param = (ActionParamBuild)action.m_param;
			BuildingAttribute att = GetBuildingAttribute(param.m_id);
			if (att.m_function_type == func_type) {
				return true;
			}
		}
		return false;
	}

	/// <summary>    
	/// HasBuildingAction
	/// </summary>
	public static bool HasBuildingAction() {
		// True if any build, destroy or obstacle-clearing action is pending.
		List<ActionDetail> build_action = ActionModel.GetActionDetailList(ACTION_TYPE.BUILD_BUILDING, 0);
		if (build_action.Count > 0) {
			return true;
		}
		build_action = ActionModel.GetActionDetailList(ACTION_TYPE.DESTROY_BUILDING, 0);
		if (build_action.Count > 0) {
			return true;
		}
		build_action = ActionModel.GetActionDetailList(ACTION_TYPE.CLEAR_OBSTACLE, 0);
		if (build_action.Count > 0) {
			return true;
		}
		return false;
	}

	/// <summary>    
	/// HasBuilding 指定ID的建筑是否已经盖完
	/// </summary>
	public static bool HasBuilding(int building_id) {
		// Requires a placed copy above level 0; a new build still under way does not count.
		return GetMaxLevel(building_id) > 0;
	}

	/// <summary>
	/// CalcBounsedTime
	/// </summary>
	private static int CalcBounsedTime(int time) {
		// The buff is in units of 1/10000, and the time is divided by 1 plus that fraction, then
		// rounded up. For example, 600 with 2000 gives 500, and 1000 with 5000 gives 666.67, which
		// rounds to 667.
		int speed_buff = BuffModel.GetTotalBuff(BUFF_ID.BUILDING_SPEED_UP, true);
		return Mathf.CeilToInt(time / (1.0f + speed_buff / 10000.0f));
	}

	/// <summary>    
	/// IsSecondQueueActive
	/// </summary>
	public static bool IsSecondQueueActive() {
		bool is_active = false;
		// Active only when a BUILD_QUEUE_2 item action exists and its end lies after the current
		// game time.
		ActionDetail action = ActionModel.GetItemActionByBuffId((int)BUFF_ID.BUILD_QUEUE_2);
		if (action.m_action_id != ActionDetail.INVALID_ACTION_ID && action.m_time_end > TimerManager.GameTime()) {
			is_active = true;
		}
		return is_active;
	}

	/// <summary>    
	/// GetBuildSlotNum
	/// </summary>
	public static int GetBuildSlotNum() {
		// One slot, or two while the second queue is active; GetBuildingDetail compares pending
		// actions against this.
		int cap = IsSecondQueueActive() ? 2 : 1;
		return cap;
	}

	// 找出当前用户的建筑，以及在我的领地上新建的建筑（action）
	private static List<BuildingAttribute> GetUserBuildingAttributeList(int type, bool include_building = true) {
		// Area type 2 matches every area, and m_type 1 entries are skipped. m_top_level is
		// overwritten with the placed level. With include_building, new builds with target level 1
		// are added at level 1.
		List<BuildingAttribute> lst = new List<BuildingAttribute>();
		JSONObject data = UserData.GetBuildingJson();
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (att.m_type == 1) {
					continue;
				}
				att.m_top_level = (int)json[1].l;
				if (type == 2) {
					lst.Add(att);
				} else if (att.m_area_type == type) {
					lst.Add(att);
				}
			}
		}
		if (include_building) {
            List<ActionDetail> alst = ActionModel.GetBuildList();
			for (int i = 0; i < alst.Count; i++) {
				ActionDetail action = alst[i];
				ActionParamBuild param = (ActionParamBuild)action.m_param;
                if (action.m_action_type != (int)ACTION_TYPE.BUILD_BUILDING || param.m_target_level != 1) {
                    continue;
                }
				BuildingAttribute att = GetBuildingAttribute(param.m_id);
				att.m_top_level = param.m_target_level;
				if (type == 2) {
					lst.Add(att);
				} else if (att.m_area_type == type) {
					lst.Add(att);
				}
			}
		}
		return lst;
	}
    
	/// <summary>    
	/// GetCurBuildingNum
	/// </summary>
	public static int GetCurBuildingNum(int type, bool include_building = true) {
		// Uses the same filters as GetUserBuildingAttributeList but returns only the count.
		int res = 0;
		JSONObject data = UserData.GetBuildingJson();
		if (JSONObject.IsValid(data)) {
			for (int i = 0, max = data.keys.Count; i < max; i++) {
				JSONObject json = data[data.keys[i]];
				int tmp_id = (int)json[0].l;
				BuildingAttribute att = GetBuildingAttribute(tmp_id);
				if (att.m_type == 1) {
					continue;
				}
				att.m_top_level = (int)json[1].l;
				if (type == 2) {
					res++;
				} else if (att.m_area_type == type) {
					res++;
				}
			}
		}
		if (include_building) {
            List<ActionDetail> alst = ActionModel.GetBuildList();
			for (int i = 0; i < alst.Count; i++) {
				ActionDetail action = alst[i];
				ActionParamBuild param = (ActionParamBuild)action.m_param;
                if (action.m_action_type != (int)ACTION_TYPE.BUILD_BUILDING || param.m_target_level != 1) {
                    continue;
                }
				BuildingAttribute att = GetBuildingAttribute(param.m_id);
				att.m_top_level = param.m_target_level;
				if (type == 2) {
					res++;
				} else if (att.m_area_type == type) {
					res++;
				}
			}
		}
        return res;
    }

	/// <summary>    
	/// GetMaxBuildingNum
	/// </summary>
	public static int GetMaxBuildingNum(int type) {
		// Caps come from buffs. Areas 0 and 1 have at least 2, and type 2 sums all three buffs
		// with a floor of 4. Area 3 has no floor, and any other type yields 0.
		int res = 0;
		switch (type) {
			case 1:
				res = BuffModel.GetTotalBuff(BUFF_ID.MAIN_BUILDING_NUM, true);
				res = Mathf.Max(res, 2);
				break;
			case 0:
				res = BuffModel.GetTotalBuff(BUFF_ID.ASSIST_BUILDING_NUM, true);
				res = Mathf.Max(res, 2);
				break;
			case 2:
				res = BuffModel.GetTotalBuff(BUFF_ID.ASSIST_BUILDING_NUM, true) + BuffModel.GetTotalBuff(BUFF_ID.MAIN_BUILDING_NUM, true) + BuffModel.GetTotalBuff(BUFF_ID.DECORATE_BUILDING_NUM, true);
				res = Mathf.Max(res, 4);
				break;
			case 3:
				res = BuffModel.GetTotalBuff(BUFF_ID.DECORATE_BUILDING_NUM, true);
				break;
		}
		return res;
	}

	/// <summary>    
	/// GetSecondBuildingEndTime
	/// </summary>
	public static long GetSecondBuildingEndTime() {
		// Returns 0 while the second queue is inactive.
		long time = 0;
		if (IsSecondQueueActive()) {
			time = ActionModel.GetItemActionByBuffId((int)BUFF_ID.BUILD_QUEUE_2).m_time_end;
		}
		return time;
	}

	/// <summary>    
	/// GetSecondBuildingBuffLastTime
	/// </summary>
	public static int GetSecondBuildingBuffLastTime() {
        // Reads the function duration of the first matching item, or of a default Item when none
        // is found.
        return GetSencondBuildItem().m_function_last_time;
	}

	/// <summary>    
	/// NeedPopDelayTimeWindow
	/// </summary>
	public static bool NeedPopDelayTimeWindow(int build_time) {
		// Returns true when the second queue is active, something is already queued, and this
		// build would end after the queue expires. For example, now 1000 plus build 600 is 1600,
		// which is past an expiry of 1500.
		bool need = false;
		if (IsSecondQueueActive()) {
			var preList = ActionModel.GetBuildList();
			if (preList.Count > 0 && (TimerManager.GameTime() + build_time) > GetSecondBuildingEndTime()) {
				need = true;
			}
		}
		return need;
	}

	/// <summary>    
	/// NeedPopBuyWorkersWindow
	/// </summary>
	public static bool NeedPopBuyWorkersWindow() {
		bool need = false;
		// Returns true when something is queued but no second queue is active.
		if (!IsSecondQueueActive() && ActionModel.GetBuildList().Count > 0) {
			need = true;
		}
		return need;
	}

    /// <summary>
    /// Returns the first item whose function is the BUILD_QUEUE_2 buff, or a new default Item when
    /// none is found.
    /// </summary>
    public static Item GetSencondBuildItem() {
		Item item = new Item();
        List<Item> citm = ItemModel.GetItemsByFunction((int)BUFF_ID.BUILD_QUEUE_2, false, true);
        if (citm.Count > 0) {
            item = citm[0];
        }
        return item;
    }

	/// <summary>    
	/// NeedShowWaringTitle
	/// </summary>
	public static bool NeedShowWaringTitle(int area_type) {
		bool need = false;
		// Returns true at or over the area cap, except at age 3.
		if (GetCurBuildingNum(area_type) >= GetMaxBuildingNum(area_type) && PlayerModel.Age() != 3) {
			need = true;
		}
		return need;
	}

	/// <summary>	    
	/// IsBuildingMaxInArea
	/// </summary>
	public static bool IsBuildingMaxInArea(int area_type) {
		// Uses the same count and cap as NeedShowWaringTitle, without the age exception.
		if (GetCurBuildingNum(area_type) >= GetMaxBuildingNum(area_type)) {
			return true;
		}
		return false;
	}

	/// <summary>	    
	/// GetNearestObstaclePos
	/// </summary>
	public static int GetNearestObstaclePos(Vector3 camera_pos) {
		// Collects obstacle positions (m_type 1, function 105), then scans square rings outward
		// until a ring holds an obstacle. Among that ring's obstacles, it returns the one nearest
		// the camera, or -1.
		JSONObject json = UserData.GetBuildingJson();
		int target_pos = -1;
        Hashtable obs_pos = new Hashtable();
		if (JSONObject.IsValid(json)) {
            for (int i = 0, max = json.keys.Count; i < max; i++) {
                JSONObject single = json[json.keys[i]];
                int pos = 0;
                // Keys that do not parse as integers are skipped.
                if (int.TryParse(json.keys[i], out pos)) {
                    //障碍物信息
                    int tmp_id = (int)single[0].l;
                    var att = GetBuildingAttribute(tmp_id);
                    if (att.m_type == 1 && att.m_function_type == 105) {
                        obs_pos.Add(pos, 1);
                    }
				}
			}
            int near_pos = 0;
            int range = 0;
            List<int> res = new List<int>();
            while (true) {
                // Ring radius grows 2, 4, 6, and so on from coordinate 0.
                range += 2;
                bool find = false;
                bool border = false;
                List<int> lst = FreeMapCreate.GetBorderCoords(0, range);
                for (int i = 0; i < lst.Count; i++) {
                    near_pos = lst[i];
                    // Coordinates absent from the city's node hash lie off the map and are
                    // ignored.
                    if (!CityModel.GetNodeHash().ContainsKey(near_pos)) {
                        continue;
                    }
                    if (obs_pos.ContainsKey(near_pos)) {
                        res.Add(near_pos);
                        find = true;
                    }
                    border = true;
                }
                // A ring with no coordinate on the map means the search has passed the map edge,
                // so it stops with res empty.
                if (!border) {
                    near_pos = -1;
                    break;
                }
                if (find) {
                    break;
                }
            }
            float distance = float.MaxValue;
            for (int i = 0; i < res.Count; i++) {
                Vector3 obs_vec = FreeMapCreate.IdToPos(res[i], Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
                // Squared distance in x and y is enough for comparison; z is ignored.
                float tmp_distance = (obs_vec.x - camera_pos.x) * (obs_vec.x - camera_pos.x) + (obs_vec.y - camera_pos.y) * (obs_vec.y - camera_pos.y);
                if (tmp_distance < distance) {
                    target_pos = res[i];
                    distance = tmp_distance;
                }
            }
		}
		return target_pos;
	}
}
