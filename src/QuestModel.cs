/*
 * Turns quest records from user data and static game data into list and detail objects, and builds
 * the network requests that act on quests. Top quests come from UserData.GetTopQuestListToClaim
 * and pass a prerequisite filter into a sorted, capped list. CalcStatus ranks a single quest as
 * unavailable, claimed, ready to claim or unfinished. Claimed ids are cached in static fields
 * shared by every call and rebuilt whenever the "svr_quest" table's sequence number grows. Time
 * quests of types 1, 2 and 6 are read from per-type briefs, grouped by status and indexed by their
 * position in the server list, and the start and collect requests send that position back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All members used from outside are static, so the empty instance constructor creates no state.
/// </summary>
public class QuestModel
{
	public QuestModel()
	{
	}

	/// <summary>
	/// Sequence number of the svr_quest table that m_claimed_hash was last built from. Starting at
	/// -1 means the first table seen with a higher number fills the cache.
	/// </summary>
	private static float m_claimed_quest_seq = -1;
	/// <summary>
	/// Set of claimed quest ids, each stored with the value true and shared by all IsClaimed calls;
	/// only membership is ever read.
	/// </summary>
	private static Hashtable m_claimed_hash = new Hashtable();

	/// <summary>
	/// Builds a QuestList whose m_finish_list holds the ready-to-claim top quests, each marked
	/// TO_CLAIM and given its name, recommend order and icon. The list is then sorted and capped by
	/// GetTop5Items.
	/// </summary>
	public static QuestList GetQuestList()
	{
		QuestList list = new QuestList();
		list.NewList();

		JSONObject quest_db = GameData.GetQuestList ();
		JSONObject top_quest = UserData.GetTopQuestListToClaim();
		if (JSONObject.IsValid(top_quest))
		{
			for (int i = 0; i < top_quest.list.Count; i++)
			{
				Quest quest = new Quest();
				int quest_id = top_quest[i].n1;

                JSONObject quest_obj = quest_db[quest_id.ToString()];
                // A user quest id with no static entry is logged and skipped, so one bad id does
                // not stop the rest of the list.
                if (!JSONObject.IsValid(quest_obj))
                {
                    Debug.LogError("finish quest not valid: " + quest_id);
                    continue;
                }

                quest.m_id = quest_id;
                int goal_id = (int)quest_obj["a"]["a3"].n;
                quest.m_name = DocmData.GetQuestName(quest.m_id);
                quest.m_status = (int)QUEST_UI_STATE.TO_CLAIM;
                quest.m_recommend_order = (int)quest_obj["a"]["a0"].n;
                quest.m_icon_name = GetIconName((int)quest_obj["o"]["a0"].l, (int)quest_obj["o"]["a1"].l);
				
				// A quest is kept only when its prerequisite has been claimed and its recommend
				// order is not -1; HasClaimQuest applies the same test.
				if(IsClaimedPreQuest(quest.m_id) && quest.m_recommend_order != -1)
					list.m_finish_list.Add(quest);
			}			
		}

		list.m_finish_list = GetTop5Items(list.m_finish_list);

		return list;
	}

	/// <summary>
	/// Sorts the given list in place by ascending recommend order and returns at most its first 8
	/// entries. With 8 or fewer, the same list instance comes back. Example: orders 5, 1, 9 return
	/// as 1, 5, 9; with 10 quests the two largest orders are dropped. List.Sort is unstable, so
	/// quests with equal orders may swap places.
	/// </summary>
	private static List<Quest> GetTop5Items(List<Quest> quest_list)
	{
		List<Quest> temp_list = new List<Quest>();
		int maxItem = 8;

		quest_list.Sort((Quest x, Quest y) => {
			return x.m_recommend_order.CompareTo(y.m_recommend_order);
		});

		if(quest_list.Count <= maxItem)
		{
			temp_list = quest_list;
		}
		else
		{
			for (int i=0; i<maxItem; i++)
			{
				temp_list.Add(quest_list[i]);
			}
		}

		return temp_list;
	}

	//check by UI logic
	public static bool HasClaimQuest()
	{
		// Returns true at the first top quest that GetQuestList would keep, so it signals a
		// non-empty finish list without building Quest objects or sorting.
		JSONObject quest_db = GameData.GetQuestList ();
		JSONObject top_quest = UserData.GetTopQuestListToClaim();
		if (JSONObject.IsValid(top_quest))
		{
			for (int i = 0; i < top_quest.list.Count; i++)
			{
				int quest_id = top_quest[i].n1;
				JSONObject quest_obj = quest_db[quest_id.ToString()];
				if (!JSONObject.IsValid(quest_obj))
				{
					Debug.LogError("finish quest not valid: " + quest_id);
					continue;
				}

				if(IsClaimedPreQuest(quest_id) && (int)quest_obj ["a"] ["a0"].n != -1)
					return true;
			}			
		}
		return false;
	}

	/// <summary>
	/// Picks the quest with the lowest recommend order across the five category lists. It stores
	/// that quest in m_recommended and removes it from its list.
	/// </summary>
	static bool SelectRecommend(ref QuestList quest_list)
	{
		int min = int.MaxValue;
		Quest temp;
		Quest item = new Quest();
		int type = 0;//1army,2economy,3research,4war,5other

		// find the smallest index of recommend_order
		for (int i = 0 ; i < quest_list.m_army_list.Count ; i++)
		{
			temp = quest_list.m_army_list[i];
			// Strict < keeps the first quest found on a tie, so scan order decides (army, economy,
			// research, war, other). A quest whose order is int.MaxValue is never picked.
			if (temp.m_recommend_order < min)
			{
				min = temp.m_recommend_order;
				item = temp;
				type = 1;
			}
		}
		for (int i = 0 ; i < quest_list.m_economy_list.Count ; i++)
		{
			temp = quest_list.m_economy_list[i];
			if (temp.m_recommend_order < min)
			{
				min = temp.m_recommend_order;
				item = temp;
				type = 2;
			}
		}
		for (int i = 0 ; i < quest_list.m_research_list.Count ; i++)
		{
			temp = quest_list.m_research_list[i];
			if (temp.m_recommend_order < min)
			{
				min = temp.m_recommend_order;
				item = temp;
				type = 3;
			}
		}
		for (int i = 0 ; i < quest_list.m_war_list.Count ; i++)
		{
			temp = quest_list.m_war_list[i];
			if (temp.m_recommend_order < min)
			{
				min = temp.m_recommend_order;
				item = temp;
				type = 4;
			}
		}
		for (int i = 0 ; i < quest_list.m_other_list.Count ; i++)
		{
			temp = quest_list.m_other_list[i];
			if (temp.m_recommend_order < min)
			{
				min = temp.m_recommend_order;
				item = temp;
				type = 5;
			}
		}

		// If min is still int.MaxValue, no list held a pickable quest; the lists stay unchanged
		// and false is returned.
		if (min != int.MaxValue)
		{
			quest_list.m_recommended = item;
			// The type recorded during the scan tells which list owns the chosen quest, so only
			// that list has it removed.
			switch (type)
			{
			case 1:
				quest_list.m_army_list.Remove(item);
				break;
			case 2:
				quest_list.m_economy_list.Remove(item);
				break;
			case 3:
				quest_list.m_research_list.Remove(item);
				break;
			case 4:
				quest_list.m_war_list.Remove(item);
				break;
			case 5:
				quest_list.m_other_list.Remove(item);
				break;
			default:
				break;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// The order of the checks matters: a quest whose prerequisite is neither claimed nor finished
	/// is UNAVAILABLE even if it appears elsewhere. Next, claimed beats finished. Example: a quest
	/// with its prerequisite claimed and itself in the to-claim list gives TO_CLAIM.
	/// </summary>
	private static int CalcStatus(int id)
	{
		if (!IsAvailable(id))
		{
			return (int)QUEST_UI_STATE.UNAVAILABLE;
		}
		if (IsClaimed(id))
		{
			return (int)QUEST_UI_STATE.CLAIMED;
		}
		if (IsFinish(id))
		{
			return (int)QUEST_UI_STATE.TO_CLAIM;
		}
		return (int)QUEST_UI_STATE.UNFINISH;
	}

	/// <summary>
	/// A quest counts as finished when its id appears in the user's top-quest-to-claim list. The
	/// check is a linear scan, and a missing or invalid list gives false.
	/// </summary>
	public static bool IsFinish(int quest_id)
	{
		JSONObject top_quest = UserData.GetTopQuestListToClaim();
		if (JSONObject.IsValid(top_quest))
		{
			for (int i = 0; i < top_quest.list.Count; i++)
			{
				if ((int)top_quest[i].l == quest_id)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Available when the prerequisite stored under ["a"]["a1"] is claimed or finished. A
	/// prerequisite of -1 counts as claimed in IsClaimed, so such a quest is always available.
	/// </summary>
	private static bool IsAvailable(int quest_id)
	{
		JSONObject quest_obj = GameData.GetQuestById(quest_id);
		int pre_quest_id = (int)quest_obj ["a"] ["a1"].n;
		if (IsClaimed(pre_quest_id) || IsFinish(pre_quest_id)) // is pre quest finished?
		{
			return true;
		}
		return false;
	}

	private static bool IsClaimedPreQuest(int quest_id)
	{
		JSONObject quest_obj = GameData.GetQuestById(quest_id);
		int pre_quest_id = (int)quest_obj ["a"] ["a1"].n;

		return IsClaimed(pre_quest_id);
	}

	/// <summary>
	/// Checks membership in the cached claimed set, rebuilding the cache from svr_quest's
	/// top_quest_list only when the table's sequence number has grown since the last build.
	/// </summary>
	public static bool IsClaimed(int id)
	{
		// -1 is the no-prerequisite value and counts as claimed without touching the table.
		if (id == -1)
		{
			return true;
		}
		DataTable dt = DataManager.GetTable("svr_quest");
		if (dt != null && dt.m_data.HasField("top_quest_list"))
		{
			if(m_claimed_quest_seq < dt.m_seq_num)
			{
				m_claimed_hash.Clear();
				JSONObject top_quest = dt.m_data["top_quest_list"];
				for (int i = 0; i < top_quest.list.Count; i++)
				{
					m_claimed_hash.Add(top_quest[i].n1, true);
				}
				m_claimed_quest_seq = dt.m_seq_num;
			}			
		}
		else
		{
			// With no table or no top_quest_list field, the cache is emptied and nothing counts as
			// claimed. m_claimed_quest_seq is left unchanged.
			m_claimed_hash.Clear();
			return false;
		}

		if (m_claimed_hash.Contains(id))
			return true;
		
		return false;
	}

	/// <summary>
	/// Returns the text entry for the quest id, or null when the description list is invalid or has
	/// no such key.
	/// </summary>
	public static JSONObject GetQuestDesc(int quest_id)
	{
		JSONObject quest_list = DocmData.GetQuestDescList ();
		if (JSONObject.IsValid(quest_list) && quest_list.HasField(quest_id.ToString()))
		{
			return quest_list[quest_id.ToString()];
		}
		return null;
	}

	/// <summary>
	/// On an unknown quest id, the returned detail has only an empty reward list and default
	/// values. Otherwise, text comes from GetQuestDesc, objective and icon come from ["o"], status
	/// comes from CalcStatus, and rewards come from ["r"].
	/// </summary>
	public static QuestDetail GetQuestDetailById(int quest_id)
	{
		QuestDetail retObj;
		retObj = new QuestDetail();
		retObj.m_reward_list = new List<Reward>();
		JSONObject quest_obj = GameData.GetQuestById(quest_id);
		if(quest_obj == null)
			return retObj;

		retObj.m_id = quest_id;
		int goal_id = (int)quest_obj ["a"] ["a3"].n;

		JSONObject quest_desc = GetQuestDesc (quest_id);
		if (JSONObject.IsValid(quest_desc))
		{
			retObj.m_short_desc = quest_desc ["short_desc"].str;
			retObj.m_desc = quest_desc ["desc"].str;
			retObj.m_name = quest_desc["name"].str;
			// When "character" is not a number, TryParse sets m_character_id to 0.
			int.TryParse(quest_desc["character"].str, out retObj.m_character_id);
		}

		int relate_type = (int)quest_obj ["o"] ["a0"].n;
		retObj.m_relate_type = relate_type;
		retObj.m_relate_id = (int)quest_obj ["o"] ["a1"].n;
		retObj.m_icon_name = GetIconName(retObj.m_relate_type, retObj.m_relate_id);
		retObj.m_objective_value = (int)quest_obj ["o"] ["a2"].n;
		retObj.m_status = CalcStatus(retObj.m_id);

		retObj.m_reward_get_type = (int)quest_obj ["r"] ["a0"].l;
		
		retObj.m_reward_list = DataUtil.ParseRewardList (quest_obj["r"]["a1"]);

		
		return retObj;
	}
	/// <summary>
	/// Same as GetQuestDetailById but reads the level-up quest. The level is used as the id for the
	/// description, for m_id and for CalcStatus.
	/// </summary>
	public static QuestDetail GetLevelUpQuestDetail(int level)
	{
		QuestDetail retObj;
		retObj = new QuestDetail();
		retObj.m_reward_list = new List<Reward>();
		JSONObject quest_obj = GameData.GetLevelUpQuest(level);
		if(quest_obj == null)
			return retObj;
		
		retObj.m_id = level;
		int goal_id = (int)quest_obj ["a"] ["a3"].n;
		
		JSONObject quest_desc = GetQuestDesc (level);
		if (JSONObject.IsValid(quest_desc))
		{
			retObj.m_short_desc = quest_desc ["short_desc"].str;
			retObj.m_desc = quest_desc ["desc"].str;
			retObj.m_name = quest_desc["name"].str;
			int.TryParse(quest_desc["character"].str, out retObj.m_character_id);
		}
		
		int relate_type = (int)quest_obj ["o"] ["a0"].n;
		retObj.m_relate_type = relate_type;
		retObj.m_relate_id = (int)quest_obj ["o"] ["a1"].n;
		retObj.m_icon_name = GetIconName(retObj.m_relate_type, retObj.m_relate_id);
		retObj.m_objective_value = (int)quest_obj ["o"] ["a2"].n;
		retObj.m_status = CalcStatus(retObj.m_id);
		
		retObj.m_reward_get_type = (int)quest_obj ["r"] ["a0"].l;		
		retObj.m_reward_list = DataUtil.ParseRewardList (quest_obj["r"]["a1"]);	
		
		return retObj;
	}

	/// <summary>
	/// Maps a relate type to an icon category and index. Types 0 and 1 share the building icon, and
	/// the index is relate_id for the mapped types.
	/// </summary>
	private static string GetIconName(int relate_type, int relate_id)
	{
		ICON_TYPE iconType = ICON_TYPE.ICON_MISSING;
		int iconIndex = relate_id;
		switch (relate_type)
		{
			case 0:
			case 1: //building
				iconType = ICON_TYPE.BUILDING;
				break;
			case 2: // tech
				iconType = ICON_TYPE.RESEARCH;
				break;
			case 3: // resource
				iconType = ICON_TYPE.RESOURCE;
				break;
			case 5: // Troop
				iconType = ICON_TYPE.TROOP;
				break;
			case 15:
				iconType = ICON_TYPE.CITY_WALL;
				break;
			// Type 8 always uses default icon index 4 regardless of relate_id.
			case 8: //dragon treasure
				iconType = ICON_TYPE.QUEST_DEFAULT;
				iconIndex = 4;
				break;
			default:
				iconType = ICON_TYPE.QUEST_DEFAULT;
				// Unmapped types cycle through three default icons: relate_id 7 gives index 1. C#
				// % keeps the sign, so a negative id gives a negative index.
				iconIndex = relate_id % 3;
				break;		
		}		
		
		return DataUtil.GetIconName(iconType, iconIndex);
	}

	/// <summary>
	/// Returns the short description of m_recommended when the list's m_has_recommend flag is set,
	/// otherwise an empty string.
	/// </summary>
	public static string GetRecommendDesc()
	{
		string retStr = string.Empty;
		QuestList quest = GetQuestList();
		if (quest.m_has_recommend)
		{
			JSONObject quest_desc = GetQuestDesc (quest.m_recommended.m_id);
			if (JSONObject.IsValid(quest_desc))
			{
				return quest_desc ["short_desc"].str;
			}
		}
		return retStr;
	}

	public static int GetRecommendedBuildingPos()
	{
		return -1;
	}

	/// <summary>
	/// Returns long.MaxValue when nothing is running; otherwise returns the first running quest's
	/// begin time plus its cost. Example: begin 1000 and cost 300 give 1300.
	/// </summary>
	public static long GetTimeQuestRunningEndTime(int time_quest_type)
	{
		long end_time = long.MaxValue;
		TimeQuest info = QuestModel.GetTimeQuest(time_quest_type);
		if(info.m_time_quest_list.m_running_list.Count > 0)
		{
			TimeQuestBrief brief = info.m_time_quest_list.m_running_list[0];
			end_time = brief.m_begin_time + brief.m_cost;
		}

		return end_time;
	}


	/// <summary>
	/// Builds a TimeQuest for type 1, 2 or 6 from the matching user brief. Any other type yields
	/// the initialised, empty TimeQuest.
	/// </summary>
	public static TimeQuest GetTimeQuest(int time_quest_type)
	{
		JSONObject quest_brief = new JSONObject();
		TimeQuest quest = new TimeQuest();
		quest.Init();
		
		if (time_quest_type == 1)
		{
			quest_brief = UserData.GetDailyQuestBrief();
		}
		else if(time_quest_type == 2)
		{
			quest_brief = UserData.GetAllianceQuestBrief();
		}
        else if (time_quest_type == 6)
        {
            quest_brief = UserData.GetVipQuestBrief();
        }
		else
		{
			quest_brief = null;
		}
		
		// A brief without refresh_time is treated as empty; no entries are read.
		if (quest_brief != null && quest_brief.HasField("refresh_time"))
		{
			quest.m_refresh_time = quest_brief["refresh_time"].l;
			
			JSONObject quest_list = quest_brief["quest_list"];
			
			if (JSONObject.IsValid(quest_list))
			{
				// One brief is filled for every entry; TimeQuestBrief is a struct, so each list
				// slot gets a copy of the entry's values.
				TimeQuestBrief brief = new TimeQuestBrief();
				
				for (int i = 0; i < quest_list.list.Count; i++)
				{
					JSONObject time_quest_obj = quest_list[i];
					
					// m_idx is the entry's position in quest_list, the index that StartTimeQuest,
					// CollectTimeQuest and GetTimeQuestDetailByIdx take.
					brief.m_idx = i;
					brief.m_cost = (int)time_quest_obj["cost_time"].l;
					brief.m_status = (int)time_quest_obj["status"].l;
					brief.m_level = (int)time_quest_obj["lv"].l;
					
					
					if (time_quest_type == 1)
					{
						brief.m_name = DocmData.GetDailyQuestName(brief.m_level);
						brief.m_short_desc = DocmData.GetDailyQuestShortDesc(brief.m_level);
					}
					else if(time_quest_type == 2)
					{
						brief.m_name = DocmData.GetAllianceQuestName(brief.m_level);
						brief.m_short_desc = DocmData.GetAllianceQuestShortDesc(brief.m_level);
					}
                    else if (time_quest_type == 6)
                    {
                        brief.m_name = DocmData.GetVipQuestName(brief.m_level);
                        brief.m_short_desc = DocmData.GetVipQuestShortDesc(brief.m_level);
                    }
					
					brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.DAILY, brief.m_level - 1);
					brief.m_begin_time = time_quest_obj["begin_time"].l;
					
					// Statuses 0 to 3 go to their own lists. Status 5 is shown as waiting to start
					// with the auto-finish flag. Any other status is added to no list.
					switch(brief.m_status)
					{
                        case 0://unknown
                            {
								brief.m_is_auto_finish = false;
                                quest.m_time_quest_list.m_unknow_list.Add(brief);
                                break;
                            }

                        case 1://waitstart
                            {
								brief.m_is_auto_finish = false;
                                quest.m_time_quest_list.m_waitstart_list.Add(brief);
                                break;
                            }
							
                        case 2://running
                            {
								brief.m_is_auto_finish = false;
                                quest.m_time_quest_list.m_running_list.Add(brief);
                                break;
                            }
							
                        case 3://finish
                            {
								brief.m_is_auto_finish = false;
                                quest.m_time_quest_list.m_finish_list.Add(brief);
                                break;
                            }
						case 5://auto-finish
						{
							brief.m_status = (int)QUEST_STATUS.WAIT_START;
							brief.m_is_auto_finish = true;
							quest.m_time_quest_list.m_waitstart_list.Add(brief);
							break;
						}
					}
				}
			}
		}

		// Puts auto-finish entries ahead of the rest in the wait-start list.
		if(quest.m_time_quest_list.m_waitstart_list.Count > 0)
		{
			quest.m_time_quest_list.m_waitstart_list.Sort(SortFunc);
		}
		return quest;
	}

	/// <summary>
	/// Compares y to x so true sorts before false, giving auto-finish entries first. Entries with
	/// equal flags keep no guaranteed order.
	/// </summary>
	public static int SortFunc(TimeQuestBrief x, TimeQuestBrief y)
	{
		return y.m_is_auto_finish.CompareTo(x.m_is_auto_finish);
	}

	/// <summary>
	/// Reads one entry by list position, using the same per-type sources as GetTimeQuest, and also
	/// adds the full description and rewards. Unlike GetTimeQuest, it does not require
	/// refresh_time.
	/// </summary>
	public static TimeQuestDetail GetTimeQuestDetailByIdx(int time_quest_type, int idx)
	{
		JSONObject quest_brief = new JSONObject();
		TimeQuestDetail detail = new TimeQuestDetail();
		detail.m_is_auto_finish = false;
		
		if (time_quest_type == 1)
		{
			quest_brief = UserData.GetDailyQuestBrief();
		}
		else if(time_quest_type == 2)
		{
			quest_brief = UserData.GetAllianceQuestBrief();
		}
        else if (time_quest_type == 6)
        {
            quest_brief = UserData.GetVipQuestBrief();
        }

        if (quest_brief != null && quest_brief["quest_list"] != null)
		{
			JSONObject time_quest_obj = quest_brief["quest_list"][idx];

			detail.m_idx = idx;
			detail.m_cost = (int)time_quest_obj["cost_time"].l;
			detail.m_status = (int)time_quest_obj["status"].l;
			detail.m_level = (int)time_quest_obj["lv"].l;
			
			if (time_quest_type == 1)
			{
				detail.m_name = DocmData.GetDailyQuestName(detail.m_level);
				detail.m_short_desc = DocmData.GetDailyQuestShortDesc(detail.m_level);
				detail.m_desc = DocmData.GetDailyQuestDesc(detail.m_level);
			}
			else if(time_quest_type == 2)
			{
				detail.m_name = DocmData.GetAllianceQuestName(detail.m_level);
				detail.m_short_desc = DocmData.GetAllianceQuestShortDesc(detail.m_level);
				detail.m_desc = DocmData.GetAllianceQuestDesc(detail.m_level);
			}
            else if (time_quest_type == 6)
            {
                detail.m_name = DocmData.GetVipQuestName(detail.m_level);
                detail.m_short_desc = DocmData.GetVipQuestShortDesc(detail.m_level);
                detail.m_desc = DocmData.GetVipQuestDesc(detail.m_level);
            }
			
			detail.m_icon_name = DataUtil.GetIconName(ICON_TYPE.DAILY, detail.m_level - 1);
			detail.m_begin_time = time_quest_obj["begin_time"].l;
			
			detail.m_reward_list = DataUtil.ParseRewardList(time_quest_obj["reward"]);
		}
		else
		{
			// m_idx of -1 tells the caller no entry was read.
			detail.m_idx = -1;	//invalid
		}

		// An entry with REMOVED status is reported as waiting to start with the auto-finish flag,
		// the same pair GetTimeQuest sets for status 5.
		if(detail.m_status == (int)PLAYER_QUEST_STAUTS.REMOVED)
		{
			detail.m_status = (int)QUEST_STATUS.WAIT_START;
			detail.m_is_auto_finish = true;
		}
		return detail;
	}

	/// <summary>
	/// Adds the wait-start counts of each time-quest type that has nothing running. Example: daily
	/// has 2 waiting and none running, alliance has 3 waiting and 1 running, VIP has 1 waiting; the
	/// result is 3. Each GetTimeQuest call re-reads the user data.
	/// </summary>
	public static int GetCanStartQuestCount()
	{
		int count = 0;

        TimeQuestList dquest_list = GetTimeQuest(1).m_time_quest_list;
        TimeQuestList aquest_list = GetTimeQuest(2).m_time_quest_list;
        TimeQuestList vquest_list = GetTimeQuest(6).m_time_quest_list;

		bool flag = true;
		if(dquest_list.m_running_list.Count > 0)
		{
			flag = false;
		}

		if(flag)
		{
			count += dquest_list.m_waitstart_list.Count;
		}

		flag = true;
		if(aquest_list.m_running_list.Count > 0)
		{
			flag = false;
		}
		if(flag)
		{
			count += aquest_list.m_waitstart_list.Count;
		}

		flag = true;
		if(vquest_list.m_running_list.Count > 0)
		{
			flag = false;
		}
		if (flag)
		{
			count += vquest_list.m_waitstart_list.Count;
		}

		return count;
	}

	/// <summary>
	/// True when any of the three time-quest types has an entry in its finish list.
	/// </summary>
	public static bool HasCollectQuest()
	{
		bool ret = false;

        TimeQuestList dquest_list = GetTimeQuest(1).m_time_quest_list;
        TimeQuestList aquest_list = GetTimeQuest(2).m_time_quest_list;
        TimeQuestList  vquest_list = GetTimeQuest(6).m_time_quest_list;

        if(dquest_list.m_finish_list.Count > 0 || aquest_list.m_finish_list.Count > 0 || vquest_list.m_finish_list.Count > 0)
		{
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// Only builds the request; key0 is the time-quest type and key1 is the entry position from
	/// m_idx. Sending it is left to the caller.
	/// </summary>
	public static MdNetParam StartTimeQuest(int time_quest_type, int idx)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "quest_start", 0, false, false );
		param.AddParam("key0", time_quest_type);
		param.AddParam("key1", idx);
		
		return param;
	}

	public static MdNetParam CollectTimeQuest(int time_quest_type, int idx)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "quest_reward_collect" , 0, false, false );
		param.AddParam("key0", time_quest_type);
		param.AddParam("key1", idx);
		
		return param;
	}
	
	public static MdNetParam RefreshTimeQuest(int time_quest_type, int gems, int item_id)
	{
		MdNetParam param = new MdNetParam(Const.s_server_url, "refresh_time_quest", 0, false, false );
		param.AddParam("key0", time_quest_type);
		param.AddParam("key1", gems);
		param.AddParam("key2", item_id);
		
		return param;
	}

    /// <summary>
    /// Builds the claim request for a top quest id; like the other builders, it does not send it.
    /// </summary>
    public static MdNetParam TopQuestToClaim(int id)
    {
        MdNetParam param = new MdNetParam (Const.s_server_url, "quest_claim", 0, false, false);
		param.AddParam ("key0", id);

        return param;
    }
	
	/// <summary>
	/// The guide is shown whenever the basic factor is non-zero.
	/// </summary>
	public static bool ShowQuestGuide()
	{
		if (GameData.GetBasicFactor(32) != 0)
		{
			return true;
		}
		return false;
	}
	
	public static bool ShowGuideBtn()
	{
		if (GameData.GetBasicFactor(31) != 0)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Auto-finish needs both the buff total to equal AUTO_FINISH and an active VIP status. A
    /// lapsed VIP turns it off even with the buff present.
    /// </summary>
    public static bool IsAutoFinishDailyQuest()
    {
        int buff = BuffModel.GetTotalBuff(96, true);
        return buff == (int)QUEST_AUTO_FINISH_STATUS.AUTO_FINISH && VipModel.IsSelfVipActive();
    }

    public static bool IsAutoFinishAllianceQuest()
    {
        int buff = BuffModel.GetTotalBuff(97, true);
		return buff == (int)QUEST_AUTO_FINISH_STATUS.AUTO_FINISH && VipModel.IsSelfVipActive();
    }
}
