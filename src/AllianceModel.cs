/*
 * Turns the cached alliance JSON held by UserData and GameData into the structs the UI shows
 * (alliance detail and briefs, member and invite briefs, wall messages, gifts, store items,
 * assistance requests). It also builds MdNetParam objects that name a server command and fill its
 * positional "key0", "key1"… arguments. The class keeps no state of its own: every getter re-reads
 * the current cached JSON, so its result follows whatever response was last stored. Until the
 * needed data is cached, getters fall back to defaults such as an id of -1, 0 or an empty list.
 * Request builders only construct and return the parameter object; none of them sends it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllianceModel
{
    /// <summary>
    /// Only APPLY_BTN has an explicit value, so the members count up from 1 and REQUEST_ICON ends
    /// as 8. No member of this class reads these values.
    /// </summary>
    public enum AllianceFunctionIconEnum
    {
        APPLY_BTN = 1,
        STORE_BTN,
        REPORT_BTN,
        HELP_BTN,
        ALLANDNOTICE_BTN,
        RALLYWAR_BTN,
        MEMBER_ICON,
        REQUEST_ICON,
    }

	/// <summary>
	/// Does no setup work and always reports 0.
	/// </summary>
	public static int Initialize()
	{
		return 0;
	}

	/// <summary>
	/// Any positive alliance id counts as membership, and 0 or a negative id means none. This is
	/// the same rule IsValidId applies to an arbitrary id.
	/// </summary>
	public static bool HasJoin()
	{
		return UserData.GetAllianceId() > 0;
	}

	public static bool IsValidId(int id)
	{
		return id > 0;
	}
	
	public static int AllianceId()
	{
		return UserData.GetAllianceId();
	}

	public static bool IsFirstJoin()
	{
		return UserData.IsFirstJoinAlliance();
	}

	/// <summary>
	/// Of the manor types, only 112 and 111 are remapped, to 1 and 0. Every other value passes
	/// through unchanged, including the -1 that GetAllianceManorType returns when no alliance JSON
	/// is cached.
	/// </summary>
	public static int GetAllianceTitleType()
	{
		int alliance_manor_type = GetAllianceManorType();
		
		switch (alliance_manor_type)
		{
		case 112:
			alliance_manor_type = 1;
			break;
			
		case 111:
			alliance_manor_type = 0;
			break;
		}
		
		return alliance_manor_type;
	}

	public static int GetAllianceManorType()
	{
		// -1 is the result whenever the alliance JSON is invalid; otherwise the throne position is
		// handed to MapModel.PosToManorType.
		int alliance_manor_type = -1;
		JSONObject json = UserData.GetAllianceJson();

		if (JSONObject.IsValid(json))
		{
			int throne_pos = (int)json["throne_pos"].l;
			alliance_manor_type = MapModel.PosToManorType(throne_pos);
		}
		
		return alliance_manor_type;
	}

	/// <summary>
	/// Finds which of four quadrant centres, at (200,200), (600,200), (200,600) and (600,600), has
	/// province_pos within radius 2 of its coordinates. It returns the display names of that
	/// quadrant's four provinces joined by commas, or an empty string when no quadrant matches.
	/// </summary>
	public static string GetAllianceOccupyProvince(int province_pos)
	{
		string province_str = string.Empty;
		
		List<int> province_list = new List<int>();
		List<int> coord_list = new List<int>();
		
		for(int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				// With i and j each 0 or 1, the centre coordinates are 200 or 600 on each axis, so
				// the four checks cover one centre per quadrant.
				Coord coord = new Coord(i * 400 + 200, j * 400 + 200);
				
				int province_center_id = CityModel.CoordToId(coord);
				
				// coord_list is not cleared between centres, so it keeps growing. A position near
				// an earlier centre would already have matched at that centre, though, so the
				// accumulation never changes which centre is chosen.
				coord_list.AddRange(MapModel.GetAllCoords(province_center_id, 2));
				
				if(coord_list.Contains(province_pos))
				{
					province_list = GetProvinceIdList(province_center_id);
					// Setting i to 2 ends the outer loop as well, since break only leaves the
					// inner one.
					i = 2;
					break;
				}
			}
		}
		
		// Joins the names with "," and no trailing separator. For the 200200 centre this yields
		// the names of provinces 0, 1, 4 and 5 in that order.
		for(int i = 0; i < province_list.Count; i ++)
		{
			if(i == 0)
			{
				province_str += DocmData.Province(province_list[i]);
			}
			else
			{
				province_str = province_str + "," + DocmData.Province(province_list[i]);
			}
		}
		return province_str;
	}
	
	/// <summary>
	/// Maps a quadrant-centre id to its four province indices. The four cases together cover 0
	/// through 15, each exactly once. Any other id yields an empty list, which leaves
	/// GetAllianceOccupyProvince returning an empty string.
	/// </summary>
	static List<int> GetProvinceIdList(int province_pos)
	{
		List<int> prov_list = new List<int>();
		
		switch (province_pos)
		{
		case 200200:
			prov_list.Add(0);
			prov_list.Add(1);
			prov_list.Add(4);
			prov_list.Add(5);
			break;
			
		case 200600:
			prov_list.Add(8);
			prov_list.Add(9);
			prov_list.Add(12);
			prov_list.Add(13);
			break;
			
		case 600200:
			prov_list.Add(2);
			prov_list.Add(3);
			prov_list.Add(6);
			prov_list.Add(7);
			break;
			
		case 600600:
			prov_list.Add(10);
			prov_list.Add(11);
			prov_list.Add(14);
			prov_list.Add(15);
			break;
		}
		
		return prov_list;
	}
	
	/// <summary>
	/// Maps positions 6, 5, 4, 3 and 1 to basic factor ids 72 to 76 in that order. Position 1
	/// switches to factor 93 when the limit is asked for a newhand alliance. Every other position,
	/// such as 2, passes -1 to GameData.GetBasicFactor.
	/// </summary>
	public static int GetAlliancePosNumLimit(int pos, bool for_newhand = false)
	{
		int factor_id;
		switch (pos)
		{
		case 6:
			factor_id = 72;
			break;
			
		case 5:
			factor_id = 73;
			break;
			
		case 4:
			factor_id = 74;
			break;
			
		case 3:
			factor_id = 75;
			break;
			
		case 1:
			factor_id = 76;

            if (for_newhand)
            {
                factor_id = 93;
            }

			break;
			
		default:
			factor_id = -1;
			break;
		}
		
		return GameData.GetBasicFactor(factor_id);
	}
	
	/// <summary>
	/// Counts cached members whose "alpos" equals pos. The result is 0 when the member list is
	/// invalid or nobody holds that position.
	/// </summary>
	public static int GetAlliancePosNum(int pos)
	{
		int num = 0;
		JSONObject json = UserData.GetAllianceMemberList();
		
		if (JSONObject.IsValid(json))
		{
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				JSONObject json_item = json[i];
				
				if ((int)json_item["alpos"].l == pos)
				{
					num++;
				}
			}
		}
		
		return num;
	}

	/// <summary>
	/// Builds the full detail of the player's own alliance. It needs both the alliance JSON and the
	/// gift-point thresholds; if either is invalid, only m_id is set, to -1, and callers can test
	/// that to detect "no data".
	/// </summary>
	public static AllianceDetail GetSelfAlliance()
	{
		AllianceDetail brief = new AllianceDetail();
		brief.m_id = -1;
		JSONObject json = UserData.GetAllianceJson();
		JSONObject gift_point_json = GameData.GetAllianceGiftPoint();

		if (JSONObject.IsValid(json) && JSONObject.IsValid(gift_point_json))
		{
			// "base" is a positional array. Indexes 0 to 9 hold id, name, owner id, owner name,
			// description, notice, member count, force, join policy and language. Index 11 is gift
			// points, 12 loyalty, 13 flag id, 14 nickname and 15 the newhand marker; index 10 is
			// not read.
			brief.m_id = (int)json["base"][0].l;
			brief.m_name = json["base"][1].str;
			brief.m_owner_id = (int)json["base"][2].l;
			brief.m_owner_name = json["base"][3].str;
			brief.m_desc = DataUtil.ReFormatString(json["base"][4].str);
			brief.m_notice = DataUtil.ReFormatString(json["base"][5].str);
			brief.m_member_num = (int)json["base"][6].l;
			brief.m_force = json["base"][7].l;
            // A policy value of 0 means applications need approval. RequestChangeJoinPolicy sends
            // the same encoding back, 0 for need_verify.
            brief.m_need_verify = (json["base"][8].l == 0);
			brief.m_language_id = (int)json["base"][9].l;
			brief.m_apply_num = (int)json["al_join_req_num"].l;
			brief.m_can_help_num = (int)json["can_help_action_num"].l;
			brief.m_msg_wall_num = (int)json["wall_msg_num"].l;
			brief.m_assistance_num = (int)json["can_assist_num"].l;
			brief.m_throne_pos = (int)json["throne_pos"].l;
            brief.m_throne_status = (int)json["throne_status"].l;
            brief.m_al_star = 0;
            if(json.HasField("al_star"))
            {
                brief.m_al_star = (int)json["al_star"].l;
            }
            // A missing "hive_pos" and a stored 0 both end as 400400, so callers always get a
            // nonzero hive position.
            brief.m_hive_pos = json.HasField("hive_pos") ? (int)json["hive_pos"].l : 0;
            if(brief.m_hive_pos == 0)
            {
                brief.m_hive_pos = 400400;
            }
            // Without a "hive_svr" field the hive is assumed to be on the player's current server.
            brief.m_hive_svr = json.HasField("hive_svr") ? (int)json["hive_svr"].l : UserData.GetServerId();
            // Only a "hive_status" of exactly 1 allows setting the hive; a missing field or any
            // other value gives false.
            brief.m_can_set_hive = json.HasField("hive_status") ? (int)json["hive_status"].l == 1 : false;
			brief.m_cur_loyalty = json["base"][12].l;
			long gift_point = json["base"][11].l;
			// Starts as top level and is cleared only when the threshold loop below finds a higher
			// threshold still to reach.
			brief.m_is_top_gift_level = true;

            //for newhand alliance
            brief.m_for_newhand = false;
            // The newhand marker is read only when "base" has at least 16 entries, so shorter
            // arrays count as a normal alliance.
            if (json["base"].list.Count > 15)
            {
                brief.m_for_newhand = json["base"][15].l == 1;
            }

            // A newhand alliance gets no language (-1) and its member limit from factor 93; other
            // alliances use factor 7.
            if (brief.m_for_newhand)
            {
                brief.m_language_id = -1;
                brief.m_member_limit = GameData.GetBasicFactor(93);
            }
            else
            {
                brief.m_member_limit = GameData.GetBasicFactor(7);
            }

			// The flag id sits at index 13, so it needs at least 14 entries; the nickname check
			// below needs at least 15.
			if (json["base"].list.Count >= 14)
			{
				brief.m_flag_id = (int)json["base"][13].l;
				brief.m_flag_small_icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FLAG_SMALL, brief.m_flag_id);
				brief.m_flag_big_icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FLAG_BIG, brief.m_flag_id);
			}

			if (json["base"].list.Count > 14)
			{
				brief.m_nick_name = json["base"][14].str;
			}

			// The level defaults to the number of thresholds, which is the result when the points
			// reach every threshold. In that case the level-up and current-level point fields are
			// not set here.
			brief.m_gift_level = gift_point_json.list.Count;
			for (int i = 0, max = gift_point_json.list.Count; i < max; ++i)
			{
				// The first threshold still above the points fixes the level. With thresholds
				// [100, 300, 600] and 250 points, i is 1, giving a level-up span of 300-100=200
				// and current progress of 250-100=150. With 50 points, the level is 0 with 50 of
				// 100 and nothing is subtracted.
				if(gift_point < gift_point_json[i].l)
				{
					brief.m_gift_level = i;
					brief.m_gift_level_up_point = gift_point_json[i].l;
					brief.m_gift_cur_level_point = gift_point;

					//need minus last level gift point
					if(i > 0)
					{
						brief.m_gift_cur_level_point -= gift_point_json[i-1].l;
						brief.m_gift_level_up_point -= gift_point_json[i-1].l;
					}
					brief.m_is_top_gift_level = false;
					break;
				}
			}

			//gift number
			brief.m_gift_num = (int)json["al_gift_can_open_num"].l;
		}

		return brief;
	}
    /// <summary>
    /// A lighter version of GetSelfAlliance that leaves out the notice, the throne, the hive, help
    /// counters and gift progression. It uses the same -1 id when the alliance JSON or the gift
    /// thresholds are invalid.
    /// </summary>
    public static AllianceBrief GetSelfAllianceBrief()
    {
        AllianceBrief brief = new AllianceBrief();
        brief.m_id = -1;
        JSONObject json = UserData.GetAllianceJson();
        JSONObject gift_point_json = GameData.GetAllianceGiftPoint();

        if (JSONObject.IsValid(json) && JSONObject.IsValid(gift_point_json))
        {
            brief.m_id = (int)json["base"][0].l;
            brief.m_name = json["base"][1].str;
            brief.m_owner_id = (int)json["base"][2].l;
            brief.m_owner_name = json["base"][3].str;
            brief.m_desc = DataUtil.ReFormatString(json["base"][4].str);
            brief.m_member_num = (int)json["base"][6].l;
            brief.m_force = json["base"][7].l;
            brief.m_need_verify = (json["base"][8].l == 0);
            brief.m_language_id = (int)json["base"][9].l;
            brief.m_al_star = 0;
            if (json.HasField("al_star"))
            {
                brief.m_al_star = (int)json["al_star"].l;
            }
            
            long gift_point = json["base"][11].l;
           

            //for newhand alliance
            brief.m_for_newhand = false;
            if (json["base"].list.Count > 15)
            {
                brief.m_for_newhand = json["base"][15].l == 1;
            }

            // The second assignment replaces the factor 93 value, so a newhand alliance reports a
            // member limit of 999 here.
            if (brief.m_for_newhand)
            {
                brief.m_language_id = -1;
                brief.m_member_limit = GameData.GetBasicFactor(93);
                brief.m_member_limit = 999;
            }
            else
            {
                brief.m_member_limit = GameData.GetBasicFactor(7);
            }

            if (json["base"].list.Count >= 14)
            {
                brief.m_flag_id = (int)json["base"][13].l;
                brief.m_flag_small_icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FLAG_SMALL, brief.m_flag_id);
                brief.m_flag_big_icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FLAG_BIG, brief.m_flag_id);
            }

            if (json["base"].list.Count > 14)
            {
                brief.m_nick_name = json["base"][14].str;
            }

            // Unlike GetSelfAlliance, the gift level here is just the number of thresholds,
            // whatever the alliance's points.
            brief.m_gift_level = gift_point_json.list.Count;
            
        }
        return brief;
    }

	/// <summary>
	/// Only positions 6 and 5 count as able to manage; IsAllianceChampions below accepts position 6
	/// alone.
	/// </summary>
	public static bool CanManageAlliance()
	{
		int position = PlayerModel.GetSelfPlayerDetail().m_alliance_position_id;
		return position == 6 || position == 5;
	}

	public static bool IsAllianceChampions()
	{
		int position = PlayerModel.GetSelfPlayerDetail().m_alliance_position_id;
		return position == 6;
	}

	/// <summary>
	/// Scans the diplomacy list and returns the "type" of the first entry whose "alid" matches. It
	/// returns 0 when the alliance is not listed or the JSON is invalid.
	/// </summary>
	public static int GetAllianceRelation(int aid)
	{
		int relation = 0;
		JSONObject json = UserData.GetAllianceRelationJson();
		if (JSONObject.IsValid(json))
		{
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				if (json[i]["alid"].l == aid)
				{
					return (int)json[i]["type"].l;
				}
			}
		}

		return relation;
	}

	/// <summary>
	/// Filters the hostile list by a case-insensitive substring test, done by lower-casing both
	/// sides. An empty match keeps every entry, and match must not be null because ToLower is
	/// called on it. The result is sorted by force, highest first.
	/// </summary>
	public static List<AllianceBrief> GetAllianceBriefHostiliyList(string match = "")
	{
		List<AllianceBrief> list = new List<AllianceBrief>();
		JSONObject json = UserData.GetAllianceHostiliyJson();
		match = match.ToLower();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				string name = json[i]["alname"].str.ToLower();
				if (name.Contains(match))
				{
					AllianceBrief brief = ParseAllianceBrief(json[i]);
					// The rank is the entry's position in the server list, taken before filtering
					// and sorting. Ranks can therefore skip numbers and need not follow the final
					// order.
					brief.m_rank = i + 1;
					list.Add(brief);
				}
			}
		}

		list.Sort((AllianceBrief x, AllianceBrief y) =>
			{
				return y.m_force.CompareTo(x.m_force);
			});

		return list;
	}

	/// <summary>
	/// Works exactly as GetAllianceBriefHostiliyList, but on the friendly-alliance JSON.
	/// </summary>
	public static List<AllianceBrief> GetAllianceBriefFriendlyList(string match = "")
	{
		List<AllianceBrief> list = new List<AllianceBrief>();
		JSONObject json = UserData.GetAllianceFriendlyJson();
		match = match.ToLower();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				string name = json[i]["alname"].str.ToLower();
				if (name.Contains(match))
				{
					AllianceBrief brief = ParseAllianceBrief(json[i]);
					brief.m_rank = i + 1;
					list.Add(brief);
				}
			}
		}

		list.Sort((AllianceBrief x, AllianceBrief y) =>
			{
				return y.m_force.CompareTo(x.m_force);
			});

		return list;
	}

	/// <summary>
	/// key0 is the target alliance, key1 the relation value and key2 the owner id.
	/// </summary>
	public static MdNetParam RequestSetRelation(int aid, int relation, int owner_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_diplomacy_set", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", aid);
		param.AddParam("key1", relation);
		param.AddParam("key2", owner_id);

		return param;
	}

	public static MdNetParam RequestGetRelation(int relation)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_diplomacy_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", relation);

		return param;
	}

	/// <summary>
	/// Resolves each id in "can_help_action_list" through ActionModel and drops ids that come back
	/// with the invalid action id.
	/// </summary>
	public static List<ActionDetail> GetAcitonDetailHelpList()
	{
		List<ActionDetail> list = new List<ActionDetail>();
		JSONObject json = UserData.GetAllianceJson();
		if (JSONObject.IsValid(json) && json.HasField("can_help_action_list"))
		{
			JSONObject ids_json = json["can_help_action_list"];
			for (int i = 0, max = ids_json.list.Count; i < max; ++i)
			{
				long id = ids_json[i].l;
				ActionDetail detail = ActionModel.GetActionDetail(id, (int)ActionModel.ACTION_MODEL_TYPE.ALLIANCE);
				if(detail.m_action_id != ActionDetail.INVALID_ACTION_ID)
				{
					list.Add(detail);
				}
			}
		}
		int user_id = UserData.GetUserId();
		// Puts the player's own actions first. Within each group, the earlier m_time_begin comes
		// first.
		list.Sort((ActionDetail x, ActionDetail y) =>
		{
			if(x.m_source_user_id == UserData.GetUserId())
			{
				if(y.m_source_user_id == UserData.GetUserId())
				{
					if(x.m_time_begin < y.m_time_begin)
					{
						return -1;
					}
					return 1;
				}
				return -1;
			}
			else if(y.m_source_user_id == UserData.GetUserId())
				{
					return 1;
				}
			if (x.m_time_begin < y.m_time_begin)
			{
				return -1;
			}
			else if (x.m_time_begin > y.m_time_begin)
					{
						return 1;
					}
			return 0;

		});

		return list;
	}

	public static MdNetParam RequestHelpSelf(long action_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_help_request", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
	
		param.AddParam("key0", action_id);
		return param;
	}

	public static MdNetParam RequestHelpFriend(long action_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_help", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
	
		param.AddParam("key0", action_id);
		return param;
	}
	
	public static MdNetParam RequestHelpAllFriend()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_help_all", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
	
		return param;
	}


	/// <summary>
	/// Keeps the server's order and sets no rank, unlike the hostile, friendly and search lists.
	/// </summary>
	public static List<AllianceBrief> GetAllianceBriefRecommendedList()
	{
		List<AllianceBrief> list = new List<AllianceBrief>();
		JSONObject json = UserData.GetAllianceRecommendJson();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				AllianceBrief brief = ParseAllianceBrief(json[i]);
				list.Add(brief);
			}
		}

		return list;
	}

	/// <summary>
	/// The loop does not stop at a match, so the last entry with that "aid" wins. With no match, a
	/// default AllianceBrief is returned.
	/// </summary>
	public static AllianceBrief GetAllianceBriefRecommended(int alliance_id)
	{
		AllianceBrief brief = new AllianceBrief();

		JSONObject json = UserData.GetAllianceRecommendJson();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				if (json[i]["aid"].l == alliance_id)
				{
					brief = ParseAllianceBrief(json[i]);
				}
			}
		}

		return brief;
	}

	public static MdNetParam RequestRecommend()
	{
        // Newhand status 2 switches to the newhand recommendation command. Both commands go to the
        // rank URL, not the main server URL.
        bool new_hand_player = PlayerModel.GetSelfPlayerDetail().m_newhand_alliance_status == 2;

        string request_type = new_hand_player ? "new_al_recommend_get" : "al_recommend_get";
		MdNetParam param = new MdNetParam(Const.m_rank_url, request_type, (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		return param;
	}

	/// <summary>
	/// The key order differs from the parameter order: the description goes in key1, the language
	/// in key2 and the nickname in key3.
	/// </summary>
	public static MdNetParam RequestCreate(string name, string nickname, string desc, int language_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_create", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", name);
		param.AddParam("key1", desc);
		param.AddParam("key2", language_id);
		param.AddParam("key3", nickname);
		return param;
	}

	public static MdNetParam RequestJoin(int alliance_id, bool invited)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_join", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", alliance_id);
		param.AddParam("key1", invited ? 1 : 0);
		return param;
	}

	/// <summary>
	/// Mask 28 is used only when inviting from the recommended-player list, and key1 repeats that
	/// choice as 1 or 0.
	/// </summary>
	public static MdNetParam RequestInvite(int uid, bool is_invite_list = false)
	{
		//use NO_MASK when invite
		int mask = 0;
		if(is_invite_list)
		{
			mask = 28;
		}
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_invite", mask, false, false);
		param.AddParam("key0", uid);
		param.AddParam("key1", is_invite_list ? 1 : 0);
		return param;
	}

	/// <summary>
	/// Joins the uids of all not-yet-invited players with ":". Entries 11, 12 (already invited) and
	/// 13 give "11:13". When everyone is already invited, key0 is an empty string.
	/// </summary>
	public static MdNetParam RequestAllInvite()
	{
		List<AllianceInviteBrief> list = GetAllianceInviteBriefList();

		string uids = string.Empty;
		
		bool b_first = true;
		for(int i = 0; i < list.Count; i ++)
		{
			if(false == list[i].m_invited)
			{
				if(b_first)
				{
					uids = list[i].m_uid.ToString();
				}
				else
				{
					uids = uids + ":" + list[i].m_uid.ToString();
				}
				
				b_first = false;
			}
		}
		
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_invite", 28, false, false);

		param.AddParam("key0", uids);
		param.AddParam("key1", 1);

		return param;
	}

	public static MdNetParam RequestInviteRecommend()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "recommend_player_get", 28, false, false);
		return param;
	}
	
	/// <summary>
	/// Calls GetSelfAlliance, which rebuilds the whole detail, just to compare its star count with
	/// basic factor 92.
	/// </summary>
	public static bool CanAllianceInvite()
	{
		if (GetSelfAlliance().m_al_star >= GameData.GetBasicFactor(92))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the cached "updt_time" of the invite list, or 0 when the JSON or that field is
	/// missing.
	/// </summary>
	public static long GetAllianceInviteRefreshTime()
	{
		JSONObject json = UserData.GetAllianceInviteJson();
		if (JSONObject.IsValid(json) && json.HasField("updt_time"))
		{
			long server_time = json["updt_time"].l;
			return server_time;
		}
		
		return 0;
	}

	/// <summary>
	/// Gives an empty list when the invite JSON is invalid or has no "list"; otherwise it parses
	/// one brief per entry, in order.
	/// </summary>
	public static List<AllianceInviteBrief> GetAllianceInviteBriefList()
	{
		List<AllianceInviteBrief> list = new List<AllianceInviteBrief>();
		JSONObject json = UserData.GetAllianceInviteJson();
		if(JSONObject.IsValid(json) && json.HasField("list"))
		{
			JSONObject invite_json = json["list"];
			for(int i = 0; i < invite_json.list.Count; i ++)
			{
				list.Add (ParseAllianceInviteBrief(invite_json.list[i]));
			}
			
			return list;
		}
		return list;
	}

	/// <summary>
	/// Re-parses the whole invite list on each call. It returns the first brief with a matching
	/// uid, or a default one when none matches.
	/// </summary>
	public static AllianceInviteBrief GetAllianceInviteBrief(int uid)
	{
		List<AllianceInviteBrief> list = GetAllianceInviteBriefList();
		for(int i = 0 ; i < list.Count; i ++)
		{
			if(list[i].m_uid == uid)
			{
				return list[i];
			}
		}
		
		return new AllianceInviteBrief();
	}
	
	static AllianceInviteBrief ParseAllianceInviteBrief(JSONObject data)
	{
		AllianceInviteBrief brief = new AllianceInviteBrief();

		brief.m_sid = (int)data["sid"].l;
		brief.m_uid = (int)data["uid"].l;
		brief.m_player_name = data["uname"].str;
		brief.m_force = (int)data["force"].l;
		brief.m_player_icon_name = DataUtil.GetIconName(ICON_TYPE.PLAYER, (int)data["avatar"].l);
		brief.m_hero_level = (int)data["hero_lv"].l;
		brief.m_city_level = (int)data["castle_lv"].l;
		// Without braces, the "if" guards only the next line, so m_invited is set only when the
		// field exists, and only a value of 1 makes it true.
		if(data.HasField("invited"))
		brief.m_invited = (int)data["invited"].l == 1 ? true : false;
		return brief;
	}

	/// <summary>
	/// Reads "recommend_player_num" from the "svr_stat" table. A missing table, invalid JSON or a
	/// missing field all give 0.
	/// </summary>
	public static int GetInviteNum()
	{
		DataTable table = DataManager.GetTable("svr_stat");
		JSONObject json = table != null ? table.m_data : null;
		
		if (table != null && JSONObject.IsValid(json) && json.HasField("recommend_player_num"))
		{
			return (int)json["recommend_player_num"].l;
		}

		return 0;
	}

	/// <summary>
	/// Counts the invite entries whose m_invited is false; these are the players RequestAllInvite
	/// would include.
	/// </summary>
	public static int GetCanInviteCount()
	{
		List<AllianceInviteBrief> list = GetAllianceInviteBriefList();
		int count = 0;
		for(int i = 0; i < list.Count; i ++)
		{
			if(false == list[i].m_invited)
			{
				count ++;
			}
		}
		
		return count;
	}

	/// <summary>
	/// Ranks continue across pages and use the mail page-size constant as the page length. If that
	/// constant were 10, page 3 would number its entries 21, 22 and so on.
	/// </summary>
	public static List<AllianceBrief> GetAllianceBrieSearchfList(int page_no)
	{
		List<AllianceBrief> list = new List<AllianceBrief>();
		JSONObject json = UserData.GetAllianceSearchJson();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];

			int rank = (page_no - 1) * Const.MAIL_NUM_PER_PAGE;
	
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				AllianceBrief brief = ParseAllianceBrief(json[i]);
				brief.m_rank = rank + i + 1;
				list.Add(brief);
			}
		}

		return list;
	}

	/// <summary>
	/// Defaults to 1 page when no search result is cached.
	/// </summary>
	public static int GetSearchListTotalPage()
	{
		int total_page = 1;
		JSONObject json = UserData.GetAllianceSearchJson();
		if (JSONObject.IsValid(json))
		{
			total_page = (int)json["total_page_num"].l;
		}

		return total_page;
	}

	/// <summary>
	/// As in GetAllianceBriefRecommended, the last entry with the matching "aid" wins, and a
	/// default brief is returned when none matches.
	/// </summary>
	public static AllianceBrief GetAllianceBriefSearch(int alliance_id)
	{
		AllianceBrief brief = new AllianceBrief();
		JSONObject json = UserData.GetAllianceSearchJson();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				if (json[i]["aid"].l == alliance_id)
				{
					brief = ParseAllianceBrief(json[i]);
				}
			}
		}
		
		return brief;
	}

	/// <summary>
	/// The search text is sent as key1 only when non-empty. The page number goes in m_cur_page
	/// rather than a key, and the request uses the rank URL.
	/// </summary>
	public static MdNetParam RequestSearch(int fliter_type = 2, int page = 1, string match = "")
	{
		MdNetParam param = new MdNetParam(Const.m_rank_url, "al_list_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", fliter_type);
		if (!string.IsNullOrEmpty(match))
		{
			param.AddParam("key1", match);
		}
		param.m_cur_page = page;
		
		return param;
	}

	public static int GetFirstJoinFreeGems()
	{
		return GameData.GetBasicFactor(5);
	}

	// member list
	public static PlayerBrief GetAllianceMemberById(int user_id)
	{
		PlayerBrief brief = new PlayerBrief();

		JSONObject json = UserData.GetAllianceMemberList();
		if (JSONObject.IsValid(json))
		{
			for (int i = 0; i < json.list.Count; ++i)
			{
				JSONObject item = json[i];
				int id = (int)item["uid"].l;
				if (id == user_id )
				{
					brief = ParsePlayerBrief(item);
					break;
				}
			}
		}

		return brief;
	}

	/// <summary>
	/// Copies only the fields PlayerBrief carries; every other PlayerDetail field keeps its default
	/// value.
	/// </summary>
	public static PlayerDetail PbToPd(PlayerBrief pb)
	{
		PlayerDetail pd = new PlayerDetail();
		
		pd.m_user_id = pb.m_user_id;
		pd.m_alliance_id = pb.m_alliance_id;
		pd.m_alliance_position_id = pb.m_alliance_position_id;
		pd.m_user_name = pb.m_user_name;
		pd.m_city_pos = pb.m_city_pos;
		pd.m_force = pb.m_force;
		pd.m_force_kill = pb.m_force_kill;
		pd.m_level = pb.m_level;
		pd.m_svr_id = pb.m_svr_id;
		pd.m_last_online_time = pb.m_last_online_time;
		pd.m_player_icon_id = pb.m_player_icon_id;
		pd.m_player_icon_name = pb.m_player_icon_name;
		pd.m_is_on_line = pb.m_is_on_line;
		pd.m_beg_alliance_id = pb.m_beg_alliance_id;
		pd.m_cur_loyalty = pb.m_cur_loyalty;
		pd.m_total_loyalty = pb.m_total_loyalty;

		return pd;
	}
	
	static PlayerBrief ParsePlayerBrief(JSONObject data)
	{
		PlayerBrief brief = new PlayerBrief();
		if (JSONObject.IsValid(data))
		{
			//0:sid(服id):number
			//1:uid(玩家id):number
			//2:uname(玩家名字):string
			//3:aid(联盟id):number
			//4:alpos(职位):number
			//5:utime(离线时间):number
			//6:level(级别):number
			//7:force
			//8:force_kill
			//9:req_al
			//10:avatar
			//11:city_pos
			brief.m_svr_id = (int)data["sid"].l;
			brief.m_user_id = (int)data["uid"].l;
			brief.m_user_name = data["uname"].str;
			brief.m_alliance_id = (int)data["aid"].l;
			brief.m_alliance_position_id = (int)data["alpos"].l;
			brief.m_last_online_time = data["utime"].l;
			// A member counts as online if last seen less than 300 time units before the current
			// game time. With utime 1000, a game time of 1200 is online and 1400 is not.
			brief.m_is_on_line = brief.m_last_online_time + 300 > TimerManager.GameTime();
			brief.m_level = (int)data["level"].l;
			brief.m_force = data["force"].l;
			brief.m_force_kill = data["force_kill"].l;
			brief.m_beg_alliance_id = (int)data["req_al"].l;
			brief.m_player_icon_id = (int)data["avatar"].l;
			brief.m_player_icon_name = DataUtil.GetIconName(ICON_TYPE.PLAYER, brief.m_player_icon_id);
			brief.m_city_pos = (int)data["city_pos"].l;
			// Current and total loyalty come from indexes 2 and 3 of the "al_stat" array.
			brief.m_cur_loyalty = (int)data["al_stat"][2].l;
			brief.m_total_loyalty = (int)data["al_stat"][3].l;
		}

		return brief;
	}

	/// <summary>
	/// Filters members by name with Util.CompareStringCaseInsensitive, then sorts them. Every
	/// ordering is descending and falls back on the other two keys.
	/// </summary>
	public static List<PlayerBrief> GetAllianceMemberList(int fliter_type = 0, string match = "")
	{
		List<PlayerBrief> list = new List<PlayerBrief>();
		//fliter name
		JSONObject json = UserData.GetAllianceMemberList();
		if (JSONObject.IsValid(json))
		{
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				JSONObject item = json[i];
				string name = item["uname"].str;
				if (Util.CompareStringCaseInsensitive(name, match))
				{
					PlayerBrief brief = ParsePlayerBrief(item);
					list.Add(brief);
				}
			}
		}
		
		// fliter_type 0 sorts by position, then force, then loyalty; 1 by loyalty first; 2 by
		// force first. Any other value keeps the server's order.
		switch (fliter_type)
		{
		case 0: // by position
			list.Sort((PlayerBrief x, PlayerBrief y) =>
			{
				int ret = y.m_alliance_position_id.CompareTo(x.m_alliance_position_id);
				if (ret != 0)
					return ret;
				
				ret = y.m_force.CompareTo(x.m_force);
				if (ret != 0)
					return ret;
				
				return y.m_cur_loyalty.CompareTo(x.m_cur_loyalty);
			});
			break;
			
		case 1: // by loyalty
			list.Sort((PlayerBrief x, PlayerBrief y) =>
			{
				int ret = y.m_cur_loyalty.CompareTo(x.m_cur_loyalty);
				if (ret != 0)
					return ret;
				
				ret = y.m_alliance_position_id.CompareTo(x.m_alliance_position_id);
				if (ret != 0)
					return ret;
				
				return y.m_force.CompareTo(x.m_force);
			});
			break;
			
		case 2: // by force
			list.Sort((PlayerBrief x, PlayerBrief y) =>
			{
				int ret = y.m_force.CompareTo(x.m_force);
				if (ret != 0)
					return ret;
				
				ret = y.m_alliance_position_id.CompareTo(x.m_alliance_position_id);
				if (ret != 0)
					return ret;
				
				return y.m_cur_loyalty.CompareTo(x.m_cur_loyalty);
			});
			break;
		}

		return list;
	}

	/// <summary>
	/// Starts from the empty buckets of GetAllianceMemberPosDicNull, so positions with no members
	/// still appear. A member whose position was not seeded, such as RECON or any non-leader
	/// position in a newhand alliance, gets a new bucket added on the fly.
	/// </summary>
	public static Dictionary<int, List<PlayerBrief>> GetAllianceMemberPosDic(bool for_newhand_alliance)
	{
		Dictionary<int, List<PlayerBrief>> dic = GetAllianceMemberPosDicNull(for_newhand_alliance);
		List<PlayerBrief> member_list = GetAllianceMemberList();
		foreach (PlayerBrief pb in member_list)
		{
			if (!dic.ContainsKey(pb.m_alliance_position_id))
			{
				List<PlayerBrief> list = new List<PlayerBrief>();
				dic.Add(pb.m_alliance_position_id, list);
			}

			dic[pb.m_alliance_position_id].Add(pb);
		}

		return dic;
	}

	public static Dictionary<int, List<PlayerBrief>> GetAllianceMemberPosDicNull(bool for_newhand_alliance)
	{
		Dictionary<int, List<PlayerBrief>> dic = new Dictionary<int, List<PlayerBrief>>();

		// Walks the positions from ALLIANCE_POSITION.NUM down to 1, skipping RECON. For a newhand
		// alliance it keeps only TAMIN and LEADER.
		for (int i = (int)ALLIANCE_POSITION.NUM; i > 0; --i)
		{
			if (i == (int)ALLIANCE_POSITION.RECON)
				continue;

            if (for_newhand_alliance)
            {
                if (i != (int)ALLIANCE_POSITION.TAMIN && i != (int)ALLIANCE_POSITION.LEADER)
                {
                    continue;
                }
            }
            
			List<PlayerBrief> list = new List<PlayerBrief>();
			dic.Add(i, list);
		}

		return dic;
	}

	public static MdNetParam RequestMembers(int aid = -1)
	{
		// The default of -1 means the player's own alliance.
		if (aid == -1)
		{
			aid = AllianceId();
		}
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_member_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", aid);

		return param;
	}

	public static MdNetParam RequestKick(int user_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_kick", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", user_id);

		return param;
	}

	public static MdNetParam RequestMemberPosition(int user_id, int form_position, int target_position)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_pos_change", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", user_id);
		param.AddParam("key1", form_position);
        // Target position 2 is never sent as such. It becomes 3 when moving up from a lower
        // position and 1 otherwise: from 1 to 2 sends 3, while from 4 to 2, or from 2 to 2, sends
        // 1.
        if (target_position == 2)
        {
            target_position = target_position > form_position ? target_position + 1 : target_position - 1;
        }
        
		param.AddParam("key2", target_position);

		return param;
	}

	// message wall list

	public static List<AllianceWallMsg> GetWallMsgList()
	{
		List<AllianceWallMsg> list = new List<AllianceWallMsg>();
		JSONObject json = UserData.GetAllianceWallMsgList();
		if (JSONObject.IsValid(json))
		{
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				JSONObject data = json[i];
				AllianceWallMsg brief = new AllianceWallMsg();

                //1391485258, 1391485258, 1, 17, 开心, 10036, 1
                //0:msg_id
                //1:time
                //2:显示方式
                //3:user position
                //4:user id
                //5:name
                //6:content
                //7:icon_id

				brief.m_msg_id = data[0].l;
				brief.m_time = data[1].l;
				brief.m_position = (int)data[3].l;
				brief.m_user_id = (int)data[4].l;
				brief.m_name = data[5].str;
				brief.m_content = data[6].str;
				brief.m_player_icon_name = DataUtil.GetIconName(ICON_TYPE.PLAYER, (int)data[7].l);
				// Starts empty, so a message without a translation for the player's language shows
				// no translated text.
				brief.m_translate_content = string.Empty;
				brief.m_is_top = false;
				if(data.list.Count > 8)
				{
					brief.m_is_top = (int)data[8].l == 1;
				}
				// The translation object holds "raw_lang" plus one entry per language id, keyed by
				// the id as a string. Only the entry for the player's current language is copied.
				if(data.list.Count > 9)
				{
					JSONObject translate_json = data[9];
					brief.m_raw_language = (int)translate_json["raw_lang"].l;
					int lan = (int)UserData.GetLanguageId();
					if(translate_json.HasField(lan.ToString()))
					brief.m_translate_content = translate_json[((int)lan).ToString()].str;
				}
				list.Add(brief);
			}
		}

		return list;
	}
	
	public static int GetWallMsgTopNum()
	{
		int num = 0;
		JSONObject json = UserData.GetAllianceWallMsgList();
		if (JSONObject.IsValid(json))
		{
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				JSONObject data = json[i];

                // Counts the messages with an index-8 top flag of 1; messages too short to carry
                // the flag count as not pinned.
                if (data.list.Count > 8 && (int)data[8].l == 1)
                {
                    num++;
                }
			}
		}
		return num;
	}

	public static MdNetParam RequestMessageWallAdd(string content)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_wall_msg_add", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", content);
		return param;
	}

    public static MdNetParam RequestMessageWallGet()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_wall_msg_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		return param;
	}

	public static MdNetParam RequestMessageWallDelete(long message_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_wall_msg_del", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", message_id);
		return param;
	}

	/// <summary>
	/// Pinning and unpinning share one command and differ only in key1: 1 here, 0 in
	/// RequestMessageWallUntop.
	/// </summary>
	public static MdNetParam RequestMessageWallTop(long message_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_wall_msg_top", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", message_id);//message id
		param.AddParam("key1", 1);//isTop
		return param;
	}

	public static MdNetParam RequestMessageWallUntop(long message_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_wall_msg_top", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", message_id);//message id
		param.AddParam("key1", 0);//isTop
		return param;
	}

	/// <summary>
	/// Parses every applicant with ParsePlayerBrief, keeping the server's order and applying no
	/// filter.
	/// </summary>
	public static List<PlayerBrief> GetAllianceApplyList()
	{
		//data brief
		List<PlayerBrief> list = new List<PlayerBrief>();
		JSONObject json = UserData.GetAllianceApplyList();

		if (JSONObject.IsValid(json))
		{
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				JSONObject item = json[i];

				PlayerBrief brief = ParsePlayerBrief(item);
				
				list.Add(brief);
			}
		}
		
		return list;
	}

	public static MdNetParam RequestGetApply()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_request_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		
		return param;
	}
	
	/// <summary>
	/// Joins the ids as ":5:9" for [5, 9], then drops the leading colon to give "5:9". The list
	/// must hold at least one id, because Substring(1) on an empty string throws.
	/// </summary>
	public static MdNetParam RequestAcceptJoin(List<int> user_id_list)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_allow_join", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);

		string list = string.Empty;
		foreach(int user_id in user_id_list)
		{
			list = list + (":" + user_id);
		}
		
		list = list.Substring(1);
		
		param.AddParam("key0", list);
		
		return param;
	}

	/// <summary>
	/// Uses the same joining as RequestAcceptJoin and the same non-empty requirement, for the
	/// reject command.
	/// </summary>
	public static MdNetParam RequestRejectJoin(List<int> user_id_list)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_reject_join", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		
		string list = string.Empty;
		foreach(int user_id in user_id_list)
		{
			list = list + (":" + user_id);
		}
		
		list = list.Substring(1);
		
		param.AddParam("key0", list);
		
		return param;
	}


	/// <summary>
	/// Defaults to 1 page when no report list is cached.
	/// </summary>
	public static int GetReportDetailListTotalPage()
	{
		int total_page = 1;
		JSONObject json = UserData.GetAllianceReportList();
		if (JSONObject.IsValid(json))
		{
			total_page = (int)json["total_page_num"].l;
		}
		
		return total_page;
	}

	public static List<ReportDetail> GetReportDetailList()
	{
		List<ReportDetail> list = new List<ReportDetail>();
		JSONObject json = UserData.GetAllianceReportList();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				JSONObject item = json[i];
				// Index 2 of "base" is the report type; only defend, scout-defend and the two
				// collect results are kept, and they are parsed with the extra true flag.
				int report_type = (int)item["base"][2].l;
				if(report_type == (int)REPORT_TYPE.DEFEND ||
				   report_type == (int)REPORT_TYPE.SCOUT_DEFEND ||
				   report_type == (int)REPORT_TYPE.COLLECT_FAIL ||
				   report_type == (int)REPORT_TYPE.COLLECT_SUCCESS)
				{
					ReportDetail detail = new ReportDetail();
					ReportModel.ParseReportDetail(json[i],ref detail, true);
					list.Add(detail);
				}
				
			}
		}

		return list;
	}
	
	/// <summary>
	/// Parses every report whose base[0] equals the id, so the last match is returned. A failed
	/// parse is only logged.
	/// </summary>
	public static ReportDetail GetReportDetail(long id)
	{
		ReportDetail detail = new ReportDetail();
		JSONObject json = UserData.GetAllianceReportList();
		if (JSONObject.IsValid(json))
		{
			json = json["list"];
			for (int i = 0, max = json.list.Count; i < max; ++i)
			{
				JSONObject item = json[i];
				if(item["base"][0].l == id)
				{
					bool ret = ReportModel.ParseReportDetail(item,ref detail);
					if(!ret)
					{
                        Debug.LogError("Report id error!");
					}
				}
			}
		}
		
		return detail;
	}
	
	/// <summary>
	/// The page number travels in m_cur_page while key0 carries the report type.
	/// </summary>
	public static MdNetParam RequestReport(int type = (int)ReportModel.REPORT_TYPE.ALLIANCE_DEFENSE, int page_no = 1)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_report_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", type);
		param.m_cur_page = page_no;
		return param;
	}

	/// <summary>
	/// Each gift is an array of id, package id, end time, status, points and rewards. Expired and
	/// opened flags both come from the one status value.
	/// </summary>
	public static List<AllianceGift> GetAllianceGiftList()
	{
		List<AllianceGift> gift_list = new List<AllianceGift>();

		JSONObject json = UserData.GetAllianceJson();

		if (JSONObject.IsValid(json))
		{
			JSONObject gifts_json = json["al_gift_list"];

            for (int i = 0, max = gifts_json.list.Count; i < max; ++i)
            {
            	JSONObject item = gifts_json[i];
            	AllianceGift gift_base = new AllianceGift();
            	gift_base.m_gift_id = item[0].l;
            	gift_base.m_pkg_id = (int)item[1].l;
            	gift_base.m_end_time = item[2].l;
            	gift_base.m_al_status = (int)item[3].l;
            	gift_base.m_is_expire = gift_base.m_al_status == (int)AllianceGift.GIFT_STATUS.EXPIRE;
            	gift_base.m_opened = gift_base.m_al_status == (int)AllianceGift.GIFT_STATUS.OPENED;
            	gift_base.m_point = (int)item[4].l;
            	gift_base.m_reward_list = DataUtil.ParseRewardList(item[5]);
            	// An empty reward list is padded with one default Reward, so the gift never has
            	// zero rewards.
            	if (gift_base.m_reward_list.Count == 0)
            	{
            		gift_base.m_reward_list.Add(new Reward());
            	}
            	
            	int icon_item_id = GameData.GetAllianceGiftIconId(gift_base.m_pkg_id);
            	gift_base.m_icon_name = DataUtil.GetIconName(ICON_TYPE.ITEM, icon_item_id);
            	
            	//get title desc
            	gift_base.m_desc = DocmData.GetAllianceGiftDesc(gift_base.m_pkg_id);
            	gift_base.m_type_desc = DocmData.GetAllianceGiftType(gift_base.m_pkg_id);
	
            	gift_list.Add(gift_base);
            }
		}
		
		// Gifts that can still be used come before expired or opened ones, and within each group
		// the earliest end time comes first.
		gift_list.Sort((AllianceGift x, AllianceGift y) =>
		{
			bool x_invalid = x.m_is_expire || x.m_opened;
			bool y_invalid = y.m_is_expire || y.m_opened;
			if(x_invalid && false == y_invalid)
			{
				return 1;
			}
			
			if(false == x_invalid && y_invalid)
			{
				return -1;
			}
			
			return x.m_end_time.CompareTo(y.m_end_time);
		});

		return gift_list;
	}
		
	public static MdNetParam RequestClearGift(long gift_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_gift_clear", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", gift_id);
		return param;
	}
	
	public static MdNetParam RequestClearAllGift()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_gift_clear_all", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		return param;
	}
	
	public static MdNetParam RequestCollectGift(long gift_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_gift_open", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", gift_id);
		return param;
	}
	
	public static MdNetParam RequestGetAlGift()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_gift_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		
		return param;
	}

	/// <summary>
	/// Parses a keyed alliance entry, as opposed to the positional "base" array used for the
	/// player's own alliance. The relation is looked up in the diplomacy JSON and the gift level is
	/// derived from the "gift_point" total. Invalid JSON returns a default brief.
	/// </summary>
	public static AllianceBrief ParseAllianceBrief(JSONObject json)
	{
		AllianceBrief alliance = new AllianceBrief();

		if (JSONObject.IsValid(json))
		{
			alliance.m_sid = (int)json["sid"].l;
			alliance.m_id = (int)json["aid"].l;
			alliance.m_name = json["alname"].str;
			alliance.m_owner_id = (int)json["oid"].l;
			alliance.m_owner_name = json["oname"].str;
			alliance.m_member_num = (int)json["member"].l;
			alliance.m_need_verify = (int)json["policy"].l == 0;
			alliance.m_force = json["force"].l;
			alliance.m_force_kill = json["force_kill"].l;
			alliance.m_desc =  DataUtil.ReFormatString(json["desc"].str);
			alliance.m_language_id = (int)json["lang"].l;
			alliance.m_gift_level = GetGiftLevelByPoint(json["gift_point"].l);
			alliance.m_relation = GetAllianceRelation(alliance.m_id);
			alliance.m_nick_name = json["al_nick"].str;
            alliance.m_al_star = 0;
            if (json.HasField("al_star"))
            {
                alliance.m_al_star = (int)json["al_star"].l;
            }
            
            alliance.m_for_newhand = false;

            //for newhand alliance
            if (json.HasField("new_player_al"))
            {
                alliance.m_for_newhand = json["new_player_al"].l == 1;
            }

            // Uses the same newhand rule as GetSelfAlliance: no language, factor 93 as limit,
            // otherwise factor 7.
            if (alliance.m_for_newhand)
            {
                alliance.m_language_id = -1;
                alliance.m_member_limit = GameData.GetBasicFactor(93);
            }
            else
            {
                alliance.m_member_limit = GameData.GetBasicFactor(7);
            }
		
			// Flag id and icon names stay at their defaults when the entry has no "flag" field.
			if (json.HasField("flag"))
			{
				alliance.m_flag_id = (int)json["flag"].l;
				alliance.m_flag_small_icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FLAG_SMALL, alliance.m_flag_id);
				alliance.m_flag_big_icon_name = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FLAG_BIG, alliance.m_flag_id);
			}

		}
		
		return alliance;
	}

	/// <summary>
	/// Returns the index of the first threshold still above the points, or the threshold count when
	/// every threshold is reached. With [100, 300, 600], 0 gives 0, 150 gives 1, 599 gives 2 and
	/// 600 gives 3. When no thresholds are cached, the result is 1.
	/// </summary>
	public static int GetGiftLevelByPoint(long total_point)
	{
		JSONObject gift_point_json = GameData.GetAllianceGiftPoint();
		if (JSONObject.IsValid(gift_point_json))
		{
			for (int i = 0, max = gift_point_json.list.Count; i < max; ++i)
			{
				if(total_point < gift_point_json[i].l)
				{
					return i;
				}
			}
			return gift_point_json.list.Count;
		}
		
		return 1;
	}


	/// <summary>
	/// Builds the basic store list: every basic item, with no supply limit, sorted by display
	/// order. After that, limited items still in stock are placed in front.
	/// </summary>
	public static List<AllianceStoreItem> GetStoreBasicItemList()
	{
		List<AllianceStoreItem> list = new List<AllianceStoreItem>();

		List<Item> itemlist = ItemModel.GetItemListByType((int)ITEM_SIMPLE_TYPE.ALLIANCE_BASIC);
		for (int i = 0, max = itemlist.Count; i < max; ++i)
		{
			Item item = itemlist[i];
			AllianceStoreItem new_item = new AllianceStoreItem();
			new_item.m_id = item.m_id;
			new_item.m_name = item.m_name;
			new_item.m_desc = item.m_desc;
			new_item.m_is_limit = false;
			new_item.m_price = (int)item.m_loyalty_price;
			new_item.m_display_order = item.m_alliancestore_order;
			new_item.m_icon_name = item.m_icon_name;

			list.Add(new_item);
		}

		list.Sort((AllianceStoreItem x, AllianceStoreItem y) =>
		{
			return x.m_display_order.CompareTo(y.m_display_order);
		});


		JSONObject json = UserData.GetAllianceStoreJson();

		if (JSONObject.IsValid(json))
		{
			JSONObject limit_json = json["limit_item"];

			for (int i = 0, count = limit_json.list.Count; i< count; i++)
			{
				// A limited entry is an array of item id, remaining count, an unread index 2 and
				// end time; entries with a count of 0 or less are skipped.
				int nr = (int)limit_json[i][1].l;

				if (nr > 0)
				{
					int item_id = (int)limit_json[i][0].l;
					Item item = ItemModel.GetItemById(item_id);
					AllianceStoreItem new_item = new AllianceStoreItem();
					new_item.m_id = item_id;
					new_item.m_is_limit = true;
					new_item.m_total_supply = nr;
					new_item.m_end_time = limit_json[i][3].l;
					new_item.m_name = item.m_name;
					new_item.m_desc = item.m_desc;
					new_item.m_price = (int)item.m_loyalty_price;
					new_item.m_icon_name = item.m_icon_name;

					// Inserting each entry at index 0 reverses their JSON order: entries A then B
					// come out as B, A, and then the basic items.
					list.Insert(0, new_item);
				}
			}
		}

		return list;
	}
	
	public static List<AllianceStoreItem> GetStoreAllianceItemList()
	{
		return GetStoreItemList((int)ITEM_SIMPLE_TYPE.ALLIANCE_LUXURY);
	}

	/// <summary>
	/// Lists the store's stocked items of the given type. An item must appear both in ItemModel's
	/// list for that type and in "store_item" with a count above 0. The result is empty when the
	/// store JSON is invalid.
	/// </summary>
	static List<AllianceStoreItem> GetStoreItemList(int item_type)
	{
		List<AllianceStoreItem> list = new List<AllianceStoreItem>();

		JSONObject json = UserData.GetAllianceStoreJson();

		if (JSONObject.IsValid(json))
		{
			List<Item> item_list = ItemModel.GetItemListByType(item_type);
			Dictionary<int, Item> dic_item = new Dictionary<int, Item>();
			foreach(Item item in item_list)
			{
				// Dictionary.Add throws on a repeated key, so ItemModel must not return the same
				// id twice for this type.
				dic_item.Add(item.m_id, item);
			}

			JSONObject item_json = json["store_item"];

			for (int i = 0, count = item_json.list.Count; i< count; i++)
			{
				int item_id = (int)item_json[i][0].l;
				int nr = (int)item_json[i][1].l;

				if (dic_item.ContainsKey(item_id) && nr > 0)
				{
					Item item = dic_item[item_id];
					AllianceStoreItem new_item = new AllianceStoreItem();
					new_item.m_id = item_id;
					new_item.m_is_limit = true;
					new_item.m_total_supply = nr;
					new_item.m_name = item.m_name;
					new_item.m_desc = item.m_desc;
					new_item.m_price = (int)item.m_loyalty_price;
					new_item.m_display_order = item.m_alliancestore_order;
					new_item.m_icon_name = item.m_icon_name;

					list.Add(new_item);
				}
			}

			list.Sort((AllianceStoreItem x, AllianceStoreItem y) =>
			{
				return x.m_display_order.CompareTo(y.m_display_order);
			});
		}

		return list;
	}

	/// <summary>
	/// Builds the catalog from the luxury-type shop items, then overlays supply, star counts and
	/// the player's own marks from the store JSON. Items with no store entry keep a star count of
	/// 0, no own mark and their default supply.
	/// </summary>
	public static List<AllianceStoreItem> GetStoreCatalogList(int category)
	{
		List<AllianceStoreItem> list = new List<AllianceStoreItem>();
		
		List<Item> item_list = ItemModel.GetShopItemList(category);
		Dictionary<int, int> id_index_map_list = new Dictionary<int, int>();

		for (int i = 0, count = item_list.Count; i < count; i++)
		{
			if(ItemModel.IsType(item_list[i].m_type, (int)ITEM_SIMPLE_TYPE.ALLIANCE_LUXURY))
			{
				Item item = item_list[i];
				AllianceStoreItem new_item = new AllianceStoreItem();

				new_item.m_id = item.m_id;
				new_item.m_name = item.m_name;
				new_item.m_desc = item.m_desc;
				new_item.m_price = (int)item.m_loyalty_price;
				new_item.m_display_order = item.m_alliancestore_order;
				new_item.m_icon_name = item.m_icon_name;
				new_item.m_star_num = 0;
				new_item.m_self_star = false;
				
				// Records each item's index in the list so the overlay below can find it without a
				// search. Each item id may appear only once, since Dictionary.Add throws on a
				// duplicate.
				id_index_map_list.Add(new_item.m_id, list.Count);
				list.Add(new_item);
			}
		}

		JSONObject json = UserData.GetAllianceStoreJson();

		if (JSONObject.IsValid(json))
		{
			JSONObject item_mark_json = json["marked_item"];
			HashSet<int> mark_set_list = new HashSet<int>();
			for (int i = 0, count = item_mark_json.list.Count; i < count; ++i)
			{
				mark_set_list.Add((int)item_mark_json[i].l);
			}

			JSONObject data_json = json["store_item"];
			for (int i = 0, count = data_json.list.Count; i < count; ++i)
			{
                int item_id = (int)data_json[i][0].l;

                if (id_index_map_list.ContainsKey(item_id))
                {
                    int temporal_array_index = id_index_map_list[item_id];

				    AllianceStoreItem targeted_item = list[temporal_array_index];
				
				    targeted_item.m_total_supply = (int)data_json[i][1].l;
				    targeted_item.m_star_num = (int)data_json[i][2].l;
				    targeted_item.m_self_star = mark_set_list.Contains(targeted_item.m_id);

				    // Writing the item back keeps the update whether AllianceStoreItem is a value
				    // type or a reference type.
				    list[temporal_array_index] = targeted_item;
				}
			}
		}

        // Sorting happens only after the overlay, because sorting earlier would make the stored
        // indexes point at the wrong items.
        list.Sort((AllianceStoreItem x, AllianceStoreItem y) =>
		{
			return x.m_display_order.CompareTo(y.m_display_order);
		});

		return list;
	}

	/// <summary>
	/// Each purchase is an array whose index 1 is the item id, 2 the count, 3 the buyer's name and
	/// 4 the time; index 0 is not read. The list is sorted newest first.
	/// </summary>
	public static List<AllianceShopPurchaseHistory> GetPurchaseHistoryList()
	{
		List<AllianceShopPurchaseHistory> list = new List<AllianceShopPurchaseHistory>();
		
		JSONObject json = UserData.GetAllianceStoreJson();
		
		if (JSONObject.IsValid(json))
		{
			JSONObject history_json = json["purchase_list"];
			for (int i = 0, count = history_json.list.Count; i < count; ++i)
			{
				AllianceShopPurchaseHistory item = new AllianceShopPurchaseHistory();
				item.m_user_name = history_json[i][3].str;
				item.m_item_name = DocmData.GetItemName((int)history_json[i][1].l);
				item.m_time = history_json[i][4].l;
				item.m_num = (int)history_json[i][2].l;
				
				list.Add(item);
			}
		}

		list.Sort((AllianceShopPurchaseHistory x, AllianceShopPurchaseHistory y) =>
		{
			return y.m_time.CompareTo(x.m_time);
		});

		return list;
	}


	public static MdNetParam RequestShopCatalogItemExchange(int item_id, int num)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_item_exchange", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		
		param.AddParam("key0", item_id);
		param.AddParam("key1", num);

		return param;
	}

	public static MdNetParam RequestShopCatalogItemBuy(int item_id, int num)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_item_buy", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		
		param.AddParam("key0", item_id);
		param.AddParam("key1", num);
		
		return param;
	}

	public static MdNetParam RequestShopCatalogItemMark(int item_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_item_mark", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", item_id);
		return param;
	}

	public static MdNetParam RequestShopCatalogItemUnmark(int item_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_item_unmark", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", item_id);
		return param;
	}

	public static MdNetParam RequestShopCatalogItemClearMark(int item_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_item_mark_clear", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", item_id);
		return param;
	}

	/// <summary>
	/// Each assistance entry is an array: 0 id, 1 type, 2 user id, 3 name, 5 city position, 7 time
	/// and 8 the lacking resources. Index 9, the needed resources, falls back to index 8, and index
	/// 10, the server id, falls back to the player's server. The list is sorted newest first.
	/// </summary>
	public static List<AllianceResourceHelp> GetAssistResource()
	{
		List<AllianceResourceHelp> list = new List<AllianceResourceHelp>();
		
		JSONObject json = UserData.GetAllianceAssistanceJson();
		
		if (JSONObject.IsValid(json))
		{
			int user_id = UserData.GetUserId();
			Coord sCoord = CityModel.IdToCoord(UserData.GetCityId());
			
			//valid time period
			long time_invalid = GameData.GetBasicFactor(104);
			
			for (int i = 0, count = json.list.Count; i < count; ++i)
			{
				JSONObject item = json[i];
				
				AllianceResourceHelp help = new AllianceResourceHelp();
				help.m_id = item[0].l;
				help.m_type = (int)item[1].l;
				help.m_user_id = (int)item[2].l;
				help.m_name = item[3].str;
				help.m_city_pos = (int)item[5].l;
				help.m_time = item[7].l;
				
				// Only the player's own requests expire. With factor 104 at 3600, an own request
				// made at 1000 is skipped at game time 5000, since 4000 > 3600, while other
				// players' requests are kept at any age.
				if (help.m_user_id == user_id && TimerManager.GameTime() - help.m_time > time_invalid)
				{
					//it is time_outed, no need to display.
					continue;
				}
				
				help.m_lack_resource_list = new List<int>();
				// The distance from the player's city is rounded up to a whole number.
				help.m_distance = (int)Mathf.Ceil(MarchSelectModel.GetDistance(sCoord, CityModel.IdToCoord(help.m_city_pos)));
				for (int j = 0, count_l = item[8].list.Count; j < count_l; ++j)
				{
					help.m_lack_resource_list.Add((int)item[8][j].l);
				}

				help.m_need_resource_list = new List<int>();
				JSONObject arrJson;
				if(item.list.Count > 9)
				{
					arrJson = item[9];
				}
				else
				{
					arrJson = item[8];
				}
				if(item.list.Count > 10)
				{
					help.m_sid = item[10].n1;
				}
				else
				{
					help.m_sid = UserData.GetServerId();
				}
				for (int j = 0, count_l = arrJson.list.Count; j < count_l; ++j)
				{
					help.m_need_resource_list.Add((int)arrJson[j].l);
				}
				
				list.Add(help);
			}
			
			list.Sort((AllianceResourceHelp x, AllianceResourceHelp y) =>
			          {
				return y.m_time.CompareTo(x.m_time);
			});
		}
		
		return list;
	}

	/// <summary>
	/// Returns the first assistance entry owned by the player, or one with m_id -1 when there is
	/// none. Unlike GetAssistResource, it applies no expiry check and leaves m_sid unset.
	/// </summary>
	public static AllianceResourceHelp GetSelfAssistResource()
	{
		AllianceResourceHelp self_resource = new AllianceResourceHelp();
		self_resource.m_id = -1;

		JSONObject json = UserData.GetAllianceAssistanceJson();
		
		if (JSONObject.IsValid(json))
		{
			int user_id = UserData.GetUserId();
			Coord sCoord = CityModel.IdToCoord(UserData.GetCityId());
			
			for (int i = 0, count = json.list.Count; i < count; ++i)
			{
				JSONObject item = json[i];
				if ((int)item[2].l == user_id)
				{
					self_resource.m_id = (int)item[0].l;
					self_resource.m_type = (int)item[1].l;
					self_resource.m_user_id = (int)item[2].l;
					self_resource.m_name = item[3].str;
					self_resource.m_city_pos = (int)item[5].l;
					self_resource.m_time = item[7].l;
					
					self_resource.m_lack_resource_list = new List<int>();
					self_resource.m_distance = (int)Mathf.Ceil(MarchSelectModel.GetDistance(sCoord, CityModel.IdToCoord(self_resource.m_city_pos)));
					for (int j = 0, count_l = item[8].list.Count; j < count_l; ++j)
					{
						self_resource.m_lack_resource_list.Add((int)item[8][j].l);
					}

					self_resource.m_need_resource_list = new List<int>();
					JSONObject arrJson;
					if(item.list.Count > 9)
					{
						arrJson = item[9];
					}
					else
					{
						arrJson = item[8];
					}
					for (int j = 0, count_l = arrJson.list.Count; j < count_l; ++j)
					{
						self_resource.m_need_resource_list.Add((int)arrJson[j].l);
					}
					
					break;
				}
			}
		}
		
		return self_resource;
	}


	public static MdNetParam RequestAssistGet()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_assist_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		return param;
	}
	
	public static MdNetParam RequestAssistDelete(long id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_assist_del", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", id);
		return param;
	}

	public static MdNetParam RequestResourceShare(int food, int wood, int stone, int ore, int gold)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_assist_send", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", (int)AllianceResourceHelp.HELP_TYPE.PROVIDE_RESOURCE);
		// The order sent is gold, food, wood, stone, ore, not the parameter order. food 1, wood 2,
		// stone 3, ore 4 and gold 5 are sent as "5:1:2:3:4".
		param.AddParam("key1", gold + ":" + food + ":" + wood + ":" + stone + ":" + ore);
		param.AddParam("key2", CityModel.GetCurrId());
		param.AddParam("key3", string.Empty);
		return param;
	}

	public static MdNetParam RequestResourceNeed(List<int> res_list)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_assist_send", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", (int)AllianceResourceHelp.HELP_TYPE.REQUEST_RESOURCE);
		// Joins the values with ":" and no leading separator; an empty list sends an empty string.
		string cost_json = string.Empty;
		for (int i = 0; i < res_list.Count; i ++)
		{
			if (i == 0)
			{
				cost_json += res_list[i];
			}
			else
			{
				cost_json = cost_json + ":" + res_list[i];
			}
		}
		param.AddParam("key1", cost_json);
		param.AddParam("key2", CityModel.GetCurrId());
		param.AddParam("key3", string.Empty);
		return param;
	}

	public static MdNetParam RequestChangeJoinPolicy(bool need_verify)
	{
        MdNetParam param = new MdNetParam(Const.s_server_url, "al_policy_change", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
        // true is sent as 0, matching how GetSelfAlliance and ParseAllianceBrief read a policy of
        // 0 as needing verification.
        param.AddParam("key0", need_verify ? 0 : 1);
        return param;
	}

    public static MdNetParam RequestChangeDescription(string brief)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_desc_change", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		// The text goes through DataUtil.FormatString before sending, and DataUtil.ReFormatString
		// is applied when the description is read back.
		param.AddParam("key0", DataUtil.FormatString(brief));
		return param;
	}

    public static MdNetParam RequestChangeNotice(string notice)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_notice_change", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", DataUtil.FormatString(notice));
		return param;
	}

	public static MdNetParam RequestChangeLanguage(int language_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_lang_change", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", language_id);
		return param;
	}

	public static MdNetParam RequestChangeAlNickName(string al_nick_name)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_nick_change", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", al_nick_name);
		// The price sent alongside the new name is computed on the client by GetChangeNamePrice
		// for the nickname type.
		param.AddParam("key1", GetChangeNamePrice((int)ALLIANCE_NAME_TYPE.ALLIANCE_NICK));
		return param;
	}

	public static MdNetParam RequestChangeAlName(string al_name)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_name_change", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		param.AddParam("key0", al_name);
        param.AddParam("key1", GetChangeNamePrice((int)ALLIANCE_NAME_TYPE.ALLIANCE));
        return param;
    }
    public static MdNetParam RequestLeave()
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_leave", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		return param;
	}


	/// <summary>
	/// Returns a default AllianceBrief unless valid JSON for another alliance is cached.
	/// </summary>
	public static AllianceBrief GetOtherAllianceBrief()
	{
		AllianceBrief brief = new AllianceBrief();
		
		JSONObject json = UserData.GetOtherAllianceBriefJson();
		if (JSONObject.IsValid(json))
		{
			brief = ParseAllianceBrief(json);
		}
		
		return brief;
	}
	
	public static MdNetParam RequestAllianceInfo(int alliance_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_info_get", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
		
		param.AddParam("key0", alliance_id);
		
		return param;
	}

	public static List<SelectIconItem> GetAllianceFlagIconList()
	{
		int target_min = GameData.GetAllianceFlagIdMin();
		int target_max = GameData.GetAllianceFlagIdMax();
		return DataUtil.GetIconListByType((int)ICON_TYPE.ALLIANCE_FLAG_SMALL, target_min, target_max);
	}

	/// <summary>
	/// Scans the whole flag icon list and keeps the last match, or a default item when no icon has
	/// that id.
	/// </summary>
	public static SelectIconItem GetAllianceFlagIconById(int id)
	{
		SelectIconItem item = new SelectIconItem();
		List<SelectIconItem> list = GetAllianceFlagIconList();
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].m_id == id)
			{
				item = list[i];
			}
		}
		return item;
	}

	public static MdNetParam RequestChangeAllianceFlagIcon(int new_icon_id, int type, int gem_cost, int item_id)
	{
		// Unlike the other requests here, this one passes cache type NONE.
		MdNetParam param = new MdNetParam(Const.s_server_url, "al_avatar_change", (int)CacheManager.CACHE_TYPE.NONE, false, false);
		param.AddParam("key0", new_icon_id);
		param.AddParam("key1", type);
		param.AddParam("key2", gem_cost);
		param.AddParam("key3", item_id);
		return param;
	}

	/// <summary>
	/// Builds an alliance chat message from the player's own detail and sends it through ChatModel.
	/// It then broadcasts the current world and alliance tick times so listeners can update.
	/// </summary>
	public static void ShareResource(int type)
	{
		Chat chat = new Chat();
		chat.Init();
		
		chat.m_type = (int)ChatModel.SHOW_CHAT_TYPE.SHOW_CHAT_MEG;
		PlayerDetail player = PlayerModel.GetSelfPlayerDetail();
		chat.m_user_name = player.m_user_name;
		chat.m_user_id = player.m_user_id;
		chat.m_alliance_name = player.m_alliance_name;
		chat.m_player_icon_id = player.m_player_icon_id;
		chat.m_vip_level = player.m_vip_level;
		chat.m_is_vip_active = VipModel.IsVipActive(player);
		chat.m_is_self = true;
		chat.m_is_wispher = false;
		chat.m_wispher_name = string.Empty;
		// Only types 1 and 3 set a label as content; any other type keeps whatever content
		// Chat.Init set.
		if (type == 1)
		{
			chat.m_content = DocmData.GetLabel(31025);
		}
		else if (type == 3)
		{
			chat.m_content = DocmData.GetLabel(31024);
		}
		chat.m_time = TimerManager.GameTime();
		// Uses one more than the current alliance tick time.
		chat.m_tick_time = ChatModel.GetAllianceTickTime() + 1;
		chat.m_is_share_report = false;
		chat.m_report_id = 0;
		chat.m_share_assistance_type = type;

		ChatModel.SendMessage(chat);
		
		Hashtable chat_data = new Hashtable();
		chat_data.Add("world_time", ChatModel.GetWorldTickTime());
		chat_data.Add("alliance_time", ChatModel.GetAllianceTickTime());
		MsgManager.Broadcast("data:action_chat_time_update", chat_data);
	}
	
	public static int GetChangeNamePrice(int type)
	{
		// The factor id is the name type added to a base factor id, so each ALLIANCE_NAME_TYPE
		// value selects its own price factor.
		int price_id = type + (int)(FACTOR.FACTOR_ALCHANGE_NEWHAND_OR_NICKNAME);
		return GameData.GetBasicFactor(price_id);
	}
    public static void SetAllianceStar(Transform trans, int star)
    {
        // A star count outside MIN_NUM..MAX_NUM hides the whole root and logs an error instead of
        // drawing.
        if(star > (int)A_STAR.MAX_NUM || star < (int)A_STAR.MIN_NUM)
        {
            Util.SetActive(trans, false);
            Debug.LogError("star level error! can not be : " + star);
            return;
        }
        Util.SetActive(trans, true);
        // Each slot is found under a child named "[n]star_root", numbered from MIN_NUM-1, and
        // exactly one of its two children is hidden. Filled slots (n < star) hide "no_star", and
        // the rest hide "star". With star 2 and MIN_NUM 1, slots 0 and 1 hide "no_star".
        for (int n = (int)A_STAR.MIN_NUM - 1; n <= (int)A_STAR.MAX_NUM - 1; n++)
        {
            Transform star_root = Util.GetTrans(trans, "[" + n + "]star_root");
            Transform star_tras;
            if (n <= star - 1)
            {
                star_tras = Util.GetTrans(star_root, "no_star");
            }
            else
            {
                star_tras = Util.GetTrans(star_root, "star");
            }
            Util.SetActive(star_tras, false);
           
        }
    }

    public static MdNetParam RequestSetHivePos(int k, int x, int y)
    {
        // Converts the x, y coordinate to a position id with CityModel.CoordToId and delegates; k
        // goes through unchanged as key0.
        return RequestSetHivePos(k, CityModel.CoordToId(new Coord(x, y)));
    }
    public static MdNetParam RequestSetHivePos(int k, int hive_pos)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "al_set_hive_pos", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
        param.AddParam("key0", k);
        param.AddParam("key1", hive_pos);
        return param;
    }

    public static MdNetParam RequestShowHivePos(bool show = true)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "al_hive_pos_show", (int)CacheManager.CACHE_TYPE.ALLIANCE, false, false);
        // Sends 1 to show the hive position and 0 to hide it.
        param.AddParam("key0", show ? 1 : 0);
        return param;
    }
}
