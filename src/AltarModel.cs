/*
 * Turns the player's altar kill-buff and kill-history JSON into display models. GetAltarDetail
 * reads the buff window and hero from user data. It then takes the buff list for the current altar
 * level from static building 42 data and overwrites each buff's bonus with the value recorded in
 * the player's detail entries. IsExecuteActive rebuilds that detail on every call and checks its
 * end time against game time. The two history getters read the "kill" and "killed" arrays of one
 * history JSON and map each entry through a parser that differs only in the owner or killer key.
 */
using UnityEngine;
using System.Collections.Generic;

public class AltarModel
{
	public AltarModel ()
	{
	}
	public static AltarDetail GetAltarDetail()
	{
		AltarDetail altar_detail = new AltarDetail ();
		JSONObject altar_kill_json = UserData.GetAltarKillBuffJson ();
		if (JSONObject.IsValid (altar_kill_json)) {
			altar_detail.m_start_time = (int)altar_kill_json["begintime"].l;
			altar_detail.m_end_time = (int)altar_kill_json["endtime"].l;
			// Duration is end minus begin, so begin 1000 and end 4600 give 3600.
			altar_detail.m_cost_time = altar_detail.m_end_time - altar_detail.m_start_time;
			if(altar_kill_json.HasField("hero_lv") && altar_kill_json.HasField("hero_name"))
			{
				altar_detail.m_hero_level = (int)altar_kill_json["hero_lv"].l;
				altar_detail.m_hero_name = altar_kill_json["hero_name"].str;
			}
			JSONObject altar_json = GameData.GetBuilding(42);
			if(JSONObject.IsValid(altar_json))
			{
				// The row index is the highest level minus one, clamped at zero, so a max level of
				// 0 still reads row 0.
				int altar_level = BuildingModel.GetMaxLevel(42)-1;
				if(altar_level<0)
				{
					altar_level = 0;
				}
				JSONObject buff_json = altar_json["b"]["b3"][altar_level];

				altar_detail.buff_brief_list = new List<BuffInfoBrief>();
				for(int i=0;i<buff_json.list.Count;i++)
				{
					BuffInfoBrief buff_brief = ParseBuffInfoBrief(buff_json,i);
					altar_detail.buff_brief_list.Add(buff_brief);
				}

				// Each detail entry is an [id, value] pair; its value replaces the bonus of every
				// listed buff with the same id, and ids not in the list are skipped.
				JSONObject detail_info_json = altar_kill_json["detail"];

				for(int i=0;i<detail_info_json.list.Count;i++)
				{
					int buff_id = (int)detail_info_json[i][0].l;
					for(int j=0;j<altar_detail.buff_brief_list.Count;j++)
					{
						BuffInfoBrief t_buff_brief = altar_detail.buff_brief_list[j];
						if(t_buff_brief.m_id == buff_id)
						{
							// Integer division truncates, so a stored 2550 becomes 25.
							t_buff_brief.m_bonus = (int)detail_info_json[i][1].l / 100;
							// The changed entry is written back at the same index, which keeps the
							// list order.
							altar_detail.buff_brief_list.RemoveAt(j);
							altar_detail.buff_brief_list.Insert(j,t_buff_brief);
						}
					}
				}
			}
		}

		return altar_detail;
	}

	public static bool IsExecuteActive()
	{
		AltarDetail altar_detail = GetAltarDetail ();
		// Active only while the end time is strictly after the current game time; equal times
		// count as over.
		long cost_time = altar_detail.m_end_time - TimerManager.GameTime ();
		if (cost_time > 0) {
			return true;		
		}
		return false;
	}

	static BuffInfoBrief ParseBuffInfoBrief(JSONObject buff_json,int index)
	{
		BuffInfoBrief buff_info_brief = new BuffInfoBrief ();
		buff_info_brief.m_id = (int)buff_json [index][0].l;
		buff_info_brief.m_bonus = (int)buff_json [index][1].l;
		// Entries are read as id, bonus and bound type at positions 0, 1 and 3; position 2 is not
		// read here.
		buff_info_brief.m_bound_type = (int)buff_json [index][3].l;
		// Only bound type 1 scales the bonus, so 1500 becomes 15; other types keep the raw value.
		if (buff_info_brief.m_bound_type == 1) {
			buff_info_brief.m_bonus = buff_info_brief.m_bonus/100;
		}
		
		buff_info_brief.m_icon_name = DataUtil.GetIconName (ICON_TYPE.BUFF_INFO, buff_info_brief.m_id);
		buff_info_brief.m_name = BuffInfoModel.GetBuffName (buff_info_brief.m_id);
		return buff_info_brief;
	}

	/// <summary>
	/// Returns an empty list when the history or its "kill" array is invalid.
	/// </summary>
	public static List<AltarExecuteHistory> GetAltarExecuteHistoryList()
	{
		List<AltarExecuteHistory> execute_history_list = new List<AltarExecuteHistory> ();

		JSONObject altar_kill_json = UserData.GetAltarKillHistoryJson ();
		if(JSONObject.IsValid(altar_kill_json))
		{
			JSONObject  kill_json = altar_kill_json["kill"];
			if(JSONObject.IsValid(kill_json))
			{
				for(int i=0;i<kill_json.list.Count;i++)
				{
					AltarExecuteHistory execute_history = ParseAltarExecuteHistory(kill_json[i]);
					execute_history_list.Add(execute_history);
				}
			}
		}

		return execute_history_list;
	}

	public static List<AltarExecuteHistory> GetAltarBeExecuteHistoryList()
	{
		List<AltarExecuteHistory> execute_history_list = new List<AltarExecuteHistory> ();
		
		JSONObject altar_kill_json = UserData.GetAltarKillHistoryJson ();
		if(JSONObject.IsValid(altar_kill_json))
		{
			JSONObject  kill_json = altar_kill_json["killed"];
			if(JSONObject.IsValid(kill_json))
			{
				for(int i=0;i<kill_json.list.Count;i++)
				{
					AltarExecuteHistory execute_history = ParseAltarBeExecuteHistory(kill_json[i]);
					execute_history_list.Add(execute_history);
				}
			}
		}
		
		return execute_history_list;
	}

	/// <summary>
	/// The owner array holds uid, alliance nickname and player name in that order. The hero array
	/// holds hero id, name and level, and the id picks both icon sizes.
	/// </summary>
	public static AltarExecuteHistory ParseAltarExecuteHistory(JSONObject kill_json)
	{
		AltarExecuteHistory execute_history = new AltarExecuteHistory ();

		JSONObject owner_json = kill_json["owner"];
		execute_history.m_uid = owner_json[0].l;
		execute_history.m_alliance_nickname = owner_json[1].str;
		execute_history.m_player_name = owner_json[2].str;

		JSONObject hero_json = kill_json["bekilled_hero"];
		execute_history.m_hero_icon_name = DataUtil.GetIconName (ICON_TYPE.HERO_BIG, (int)hero_json [0].l);
		execute_history.m_hero_small_icon_name = DataUtil.GetIconName (ICON_TYPE.HERO_SMALL, (int)hero_json [0].l);
		execute_history.m_hero_name = hero_json [1].str;
		execute_history.m_hero_level = (int)hero_json [2].l;
		execute_history.m_execute_time = (int)kill_json ["kill_time"].l;
		return execute_history;
	}

	/// <summary>
	/// Same layout as ParseAltarExecuteHistory, except the player comes from the "killer" key.
	/// </summary>
	public static AltarExecuteHistory ParseAltarBeExecuteHistory(JSONObject kill_json)
	{
		AltarExecuteHistory execute_history = new AltarExecuteHistory ();
		
		JSONObject owner_json = kill_json["killer"];
		execute_history.m_uid = owner_json[0].l;
		execute_history.m_alliance_nickname = owner_json[1].str;
		execute_history.m_player_name = owner_json[2].str;
		
		JSONObject hero_json = kill_json["bekilled_hero"];
		execute_history.m_hero_icon_name = DataUtil.GetIconName (ICON_TYPE.HERO_BIG, (int)hero_json [0].l);
		execute_history.m_hero_small_icon_name = DataUtil.GetIconName (ICON_TYPE.HERO_SMALL, (int)hero_json [0].l);
		execute_history.m_hero_name = hero_json [1].str;
		execute_history.m_hero_level = (int)hero_json [2].l;
		execute_history.m_execute_time = (int)kill_json ["kill_time"].l;
		return execute_history;
	}
}
