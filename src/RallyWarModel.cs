/*
 * Reads rally-war state for the client and builds the network requests for rally actions. The
 * attacker and defender rally lists come from ActionModel, filtered by the RALLY_WAR command type
 * and the march side. Most lookups scan those lists by action id and return a new ActionDetail
 * whose id is INVALID_ACTION_ID when nothing matches. Reinforcements are found through the slot
 * lists inside each main action's ActionParamMarch, where 0 selects the attacker slots and other
 * values select the defender slots. Detail, history and private-slot checks parse DataManager's
 * svr_rally_war_info and svr_rally_history tables, and they log an error and return an empty
 * result when the table is absent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class RallyWarModel. 集結戰相關
/// </summary>
public class RallyWarModel
{
    /// <summary>
    /// Page indices 0 to 2 for the war list, war detail and war history views.
    /// </summary>
    public const int WAR_PAGE = 0;
    public const int WAR_DETAIL_PAGE = 1;
    public const int WAR_HISTORY_PAGE = 2;
    public RallyWarModel()
    {
    }

    /******************/
    /* Static Methods */
    /******************/

    /// <summary>
    /// GetRallyWarAttack
    /// </summary>
    public static List<ActionDetail> GetRallyWarAttack()
    {
        // Asks ActionModel for RALLY_WAR actions on the attacking march side. GetRallyWarDefend
        // differs only in passing DEF_MARCH.
        List<ActionDetail> attack_list = ActionModel.GetActionDetailList((int)COMMAND_TYPE.RALLY_WAR, (int)BATTLE_SIDE_TYPE.ATK_MARCH);
        return attack_list;
    }

    /// <summary>
    /// GetRallyWarDefend
    /// </summary>
    public static List<ActionDetail> GetRallyWarDefend()
    {
        List<ActionDetail> deffend_list = ActionModel.GetActionDetailList((int)COMMAND_TYPE.RALLY_WAR, (int)BATTLE_SIDE_TYPE.DEF_MARCH);
        return deffend_list;
    }

    /// <summary>
    /// GetRallyStatus
    /// </summary>
    public static int GetRallyStatus(long main_action_id)
    {
        // The attack list is checked first, so an id found in both lists yields 0. An id found in
        // neither list also ends with 0.
        int status = 0;
        List<ActionDetail> attack_list = GetRallyWarAttack();
        for(int i = 0; i < attack_list.Count; ++i)
        {
            ActionDetail action = attack_list[i];
            if (action.m_action_id == main_action_id)
            {
                return 0;
            }
        }

        List<ActionDetail> deffend_list = GetRallyWarDefend();
        for (int i = 0; i < deffend_list.Count; ++i)
        {
            if (deffend_list[i].m_action_id == main_action_id)
            {
                return 1;
            }
        }

        return status;
    }

    /// <summary>
    /// GetRallyMainAction
    /// </summary>
    public static ActionDetail GetRallyMainAction(long main_action_id, int side)
    {
        // Side 0 selects attacker rallies; every other value, negative ones included, selects
        // defender rallies.
        List<ActionDetail> action_list = new List<ActionDetail>();
        if(side == 0)
        {
            action_list = GetRallyWarAttack();
        }
        else
        {
            action_list = GetRallyWarDefend();
        }

        ActionDetail action;
        action = new ActionDetail();
        // Callers detect a miss by comparing the returned id with INVALID_ACTION_ID, as
        // CanSpeedRallyWar does.
        action.m_action_id = ActionDetail.INVALID_ACTION_ID;
        // Only main-action ids are compared here. An id that exists only inside a slot list is not
        // found; GetRallyMainActionForReinforce handles those.
        for (int i = 0; i < action_list.Count; ++i)
        {
            ActionDetail item = action_list[i];
            if (item.m_action_id == main_action_id)
            {
                return item;
            }
        }

        return action;
    }

    /// <summary>
    /// GetRallyReinforceAction
    /// </summary>
    public static ActionDetail GetRallyReinforceAction(long reinforce_action_id)
    {
        ActionDetail action;
        action = new ActionDetail();
        action.m_action_id = ActionDetail.INVALID_ACTION_ID;

        // GetRallyWarDetail reparses the whole svr_rally_war_info table on every call. The lookup
        // then uses its slot dictionary, which is keyed by reinforcement action id.
        RallyWarDetail rally_detail = GetRallyWarDetail(reinforce_action_id);
        if (rally_detail.m_slot_action_hash.ContainsKey(reinforce_action_id))
        {
            return rally_detail.m_slot_action_hash[reinforce_action_id];
        }

        return action;
    }

    /// <summary>
    /// GetRallyMainActionForReinforce
    /// </summary>
    public static ActionDetail GetRallyMainActionForReinforce(long reinforce_action_id, int range_type = 0)
    {
        ActionDetail main_action;
        main_action = new ActionDetail();
        main_action.m_action_id = ActionDetail.INVALID_ACTION_ID;

        List<ActionDetail> action_list = new List<ActionDetail>();
        // Range type 0 searches attacker slots, 1 searches defender slots, and 2 searches attacker
        // slots and then defender slots. Any other value skips the switch, so the placeholder with
        // INVALID_ACTION_ID is returned.
        switch(range_type)
        {
            case 0:
            {
                //Attacker.
                action_list = GetRallyWarAttack();
                main_action = GetRallyReinforce(action_list, reinforce_action_id);
                break;
            }
            case 1:
            {
                //Defender.
                action_list = GetRallyWarDefend();
                main_action = GetRallyReinforce(action_list, reinforce_action_id, 1);
                break;
            }
            case 2:
            { 
                //searching both 0 & 1.
                action_list = GetRallyWarAttack();
                main_action = GetRallyReinforce(action_list, reinforce_action_id);
                // The defender search runs only when the attacker search found nothing, so an id
                // found on the attack side wins.
                if(main_action.m_action_id == ActionDetail.INVALID_ACTION_ID)
                {
                    action_list = GetRallyWarDefend();
                    main_action = GetRallyReinforce(action_list, reinforce_action_id, 1);
                }
                break;
            }
        }

        return main_action;
    }

    /// <summary>
    /// GetRallyReinforce
    /// </summary>
    public static ActionDetail GetRallyReinforce(List<ActionDetail> action_list, long reinforce_action_id, int status = 0)
    {
        ActionDetail main_action;
        main_action = new ActionDetail();
        main_action.m_action_id = ActionDetail.INVALID_ACTION_ID;
        for (int i = 0; i < action_list.Count; ++i)
        {
            // Every rally action's m_param must be an ActionParamMarch; any other type makes this
            // cast throw InvalidCastException.
            ActionParamMarch param = (ActionParamMarch)action_list[i].m_param;
            // Status 0 searches attacker slots and other values search defender slots. The first
            // main action whose slot list holds the id is returned.
            if (status == 0)
            {
                for(int j = 0; j < param.m_attacker.m_slot_list.Count; ++j)
                {
                    if(param.m_attacker.m_slot_list[j].m_action_id == reinforce_action_id)
                    {
                        return action_list[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < param.m_defender.m_slot_list.Count; ++j)
                {
                    if (param.m_defender.m_slot_list[j].m_action_id == reinforce_action_id)
                    {
                        return action_list[i];
                    }
                }
            }
        }

        return main_action;
    }

    /// <summary>
    /// CanSpeedRallyWar
    /// </summary>
    public static bool CanSpeedRallyWar(ActionDetail action)
    {
        bool flag = false;
        // Returns true only for a rally-war action with a positive id that is itself a main action
        // on the attacking side. Defence rallies and reinforcement ids give false.
        if (action.m_action_type == (int)COMMAND_TYPE.RALLY_WAR && action.m_action_id > 0)
        {
            ActionDetail main_action = GetRallyMainAction(action.m_action_id, 0);
            if (main_action.m_action_id != ActionDetail.INVALID_ACTION_ID)
            {
                return true;
            }
        }

        return flag;
    }

    /// <summary>
    /// IsAttackOrDefendReinforce
    /// </summary>
    public static int IsAttackOrDefendReinforce(ActionDetail reinforce_action)
    {
        // A result of -1 means the id belongs to no rally. The attack side is searched first, so
        // an id present on both sides gives 0.
        int status = -1;
        List<ActionDetail> action_list = new List<ActionDetail>();
        action_list = GetRallyWarAttack();
        for (int i = 0; i < action_list.Count; ++i)
        {
            if (HasAction(action_list[i], reinforce_action.m_action_id, 0) == true)
            {
                return 0;
            }
        }
        action_list = GetRallyWarDefend();
        for (int i = 0; i < action_list.Count; ++i)
        {
            if (HasAction(action_list[i], reinforce_action.m_action_id, 1) == true)
            {
                return 1;
            }
        }

        return status;
    }

    /// <summary>
    /// RallyWar action include reinforce
    /// </summary>
    public static bool HasAction(ActionDetail main_action, long action_id, int status)
    {
        ActionParamMarch param = (ActionParamMarch)main_action.m_param;
        // On the attack side, the main action's own id counts as included, so the rally owner
        // matches. On the defence side, only the slot entries are compared.
        if (status == 0)
        {
            if(main_action.m_action_id == action_id)
            {
                return true;
            }

            for (int j = 0; j < param.m_attacker.m_slot_list.Count; ++j)
            {
                if (param.m_attacker.m_slot_list[j].m_action_id == action_id)
                {
                    return true;
                }
            }
        }
        else
        {
            for (int j = 0; j < param.m_defender.m_slot_list.Count; ++j)
            {
                if (param.m_defender.m_slot_list[j].m_action_id == action_id)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// GetRallyReinforceLimit
    /// </summary>
    public static int GetRallyReinforceLimit(int side, long action_id)
    {
        int limit = 0;
        List<ActionDetail> action_list = new List<ActionDetail>();
        if(side == 0)
        {
            action_list = GetRallyWarAttack();
        }
        else
        {
            action_list = GetRallyWarDefend();
        }
        
        for (int i = 0; i < action_list.Count; ++i)
        {
            ActionDetail action = action_list[i];
            if (action.m_action_id == action_id)
            {
                ActionParamMarch param = (ActionParamMarch)action.m_param;
                if(side == 0)
                {
                    // The free reinforcement capacity is the limit minus the troops already sent.
                    // For example, a limit of 500000 with 320000 sent gives 180000. If no rally
                    // matches, the result stays 0.
                    limit = param.m_attacker.m_reinforce_troop_limit - param.m_attacker.m_reinforce_troop_num;
                }
                else
                {
                    limit = param.m_defender.m_reinforce_troop_limit - param.m_defender.m_reinforce_troop_num;
                }

                break;  
            }
        }

        return limit;
    }

	/// <summary>
	/// GetRallyWarDetail
	/// </summary>
	public static RallyWarDetail GetRallyWarDetail(long action_id)
    {
        // This empty RallyWarDetail is what comes back when the table is missing.
        RallyWarDetail data = new RallyWarDetail(false);
        DataTable table = DataManager.GetTable("svr_rally_war_info");
        if (table == null)
        {
            Debuger.LogError("GetRallyWarDetail no data.");
            return data;
        }
     
        JSONObject json = table.m_data;
        // The main action is parsed and also pushed into ActionModel, so later list lookups see
        // its latest state.
        data.m_main_action = ActionModel.ParseActionDetail(json["main_action"]);
        ActionModel.UpdateActionDetail(data.m_main_action);

        JSONObject reinforce_json = null;
        // If both reinforce_attacker and reinforce_defender are present, the defender list
        // replaces the attacker list because it is checked second. Only one side's reinforcements
        // end up in the slot hash.
        if (json.HasField("reinforce_attacker"))
        {
            reinforce_json = json["reinforce_attacker"];
        }
        if (json.HasField("reinforce_defender"))
        {
            reinforce_json = json["reinforce_defender"];
        }

        // m_defender_city is filled only when the table carries city_info; otherwise it keeps its
        // default.
        if(json.HasField("city_info"))
        {
            data.m_defender_city = ParseParamRallyCityInfo(json["city_info"]);
        }

		for (int i = 0; i < reinforce_json.list.Count; ++i)
		{
			JSONObject json1 = reinforce_json[i];
            ActionDetail action_data = ActionModel.ParseActionDetail(json1);
            // Only the current user's own reinforcements are pushed back into ActionModel.
            // Everyone else's are only stored in the slot hash.
            if (action_data.m_source_user_id == UserData.GetUserId())
            {
                Debuger.Log("Update self action: " + action_data.m_action_id);
                ActionModel.UpdateActionDetail(action_data);
            }

            // Keyed by reinforcement action id, which is the key GetRallyReinforceAction looks up.
            data.m_slot_action_hash.Add(action_data.m_action_id, action_data);
		}

        // The action list table is updated after the user's own actions have been refreshed above.
        DataManager.UpdateTable("svr_action_list");
		return data;
    }

	/// <summary>
	/// Get rally history
	/// </summary>
	public static List<RallyHistory> GetRallyHistoryList()
	{
		List<RallyHistory> rally_history_list = new List<RallyHistory>();

		DataTable table = DataManager.GetTable("svr_rally_history");
		if (table == null)
		{
			Debuger.LogError("GetRallyHistoryList no data.");
			return rally_history_list;
		}
	
		RallyHistory rally_history;
		rally_history = new RallyHistory();
		JSONObject json = table.m_data;

		// Each history row holds an attacker array and a defender array: [0] alliance id, [1]
		// alliance nickname, [2] user name, [3] result, and an optional [4] wild type.
		for (int i = 0; i < json.list.Count; ++i)
		{
            JSONObject history_brief = json[i];
			rally_history.m_source_aid = (int)history_brief["attacker"][0].l;
			rally_history.m_source_al_nick_name = (string)history_brief["attacker"][1].str;
			rally_history.m_source_user_name = (string)history_brief["attacker"][2].str;
            // Index 4 is read only when the array has more than four entries; otherwise the wild
            // type is set to -1. The defender side below follows the same rule.
            if(history_brief["attacker"].list.Count > 4)
            {
                rally_history.m_source_wild_type = (int)history_brief["attacker"][4].l;
            }
            else
            {
                rally_history.m_source_wild_type = -1;
            }

			rally_history.m_target_aid = (int)history_brief["defender"][0].l;
			rally_history.m_target_al_nick_name = (string)history_brief["defender"][1].str;
            rally_history.m_target_user_name = (string)history_brief["defender"][2].str;
            if (history_brief["defender"].list.Count > 4)
            {
                rally_history.m_target_wild_type = (int)history_brief["defender"][4].l;
            }
            else
            {
                rally_history.m_target_wild_type = -1;
            }
			
			rally_history.m_reprot_id = history_brief["report"].l;
			rally_history.m_time = history_brief["time"].l;
            // The result comes from the player's own side. The attacker's [3] is used when the
            // attacking alliance id equals the player's alliance id; otherwise the defender's [3]
            // is used.
            if (rally_history.m_source_aid == UserData.GetAllianceId())
            {
                rally_history.m_result = (int)history_brief["attacker"][3].l;
            }
            else
            {
                rally_history.m_result = (int)history_brief["defender"][3].l;
            }
			
			rally_history_list.Add(rally_history);
		}

		return rally_history_list;
	}

	/// <summary>
	/// parsed rally war city defender
	/// </summary>
	public static ParamRallyCityInfo ParseParamRallyCityInfo(JSONObject city_info)
	{
        ParamRallyCityInfo data;
		data = new ParamRallyCityInfo();
		// Invalid JSON returns a default ParamRallyCityInfo with no fields parsed.
		if (!JSONObject.IsValid(city_info))
		{
			return data;
		}
		data.m_alnick = city_info["alnick"].str;
		// ParseHero fills m_hero through the ref argument, and its return value is stored as
		// m_has_hero.
		data.m_has_hero = DataUtil.ParseHero(ref data.m_hero, city_info["hero"]);
		data.m_troop_list = DataUtil.ParseTroopList(city_info["troop"]);
		data.m_troop_force = (int)city_info["troop_force"].l;
		data.m_troop_num = (int)city_info["troop_num"].l;
		data.m_name = city_info["uname"].str;
        data.m_uid = (int)city_info["uid"].l;

		return data;
	}

    /// <summary>
	/// get current count of rally war:attck + defend
	/// </summary>
    public static int GetCurWarNum()
    {
        // Counts main actions in both side lists. For example, two rallies being led and one being
        // defended give 3.
        int w_num = GetRallyWarAttack().Count + GetRallyWarDefend().Count;
        return w_num;
    }
    
    /// <summary>
    /// Get private unlock item
    /// </summary>
    public static Item GetPrivateUnLockItem()
    {
		Item data = new Item();
		// The private and public unlock items are fixed item ids 303 and 304, looked up through
		// ItemModel.
		data = ItemModel.GetItemById(303);
		return data;
    }

    /// <summary>
	/// Get public unlock item
	/// </summary>
    public static Item GetPublicUnLockItem()
    {
		Item data = new Item();
		data = ItemModel.GetItemById(304);
		return data;
    }


    /// <summary>
	/// Verify alliance member for private action
	/// </summary>
    public static bool HasPrivateSlot(long main_action_id, int side)
    {
        // Membership is checked against the cached detail table, not the ActionModel lists.
        DataTable table = DataManager.GetTable("svr_rally_war_info");
        if (table == null)
        {
            Debuger.LogError("GetRallyWarDetail no data.");
            return false;
        }
        JSONObject json = table.m_data;
        ActionDetail rally = ActionModel.ParseActionDetail(json["main_action"]);
        List<RallyWarSlot> slots = new List<RallyWarSlot>();
        // On side 0 the rally's source user qualifies at once; on any other side the target user
        // does. After that, any slot whose uid equals the current user qualifies.
        if(side == 0)
        {
            if(rally.m_source_user_id == UserData.GetUserId())
            {
                return true;
            }
            ActionParamMarch param1 = (ActionParamMarch)rally.m_param;
            slots = param1.m_attacker.m_slot_list;
        }
        else
        {
            if (rally.m_target_user_id == UserData.GetUserId())
            {
                return true;
            }
            ActionParamMarch param2 = (ActionParamMarch)rally.m_param;
            slots = param2.m_defender.m_slot_list;
        }

        int count = slots.Count;
        RallyWarSlot slot;
        for (int i = 0; i < count;++i)
        {
            slot = slots[i];
            if(slot.m_uid == UserData.GetUserId())
            {
                return true;
            }
        }

        return false;
    }
    
    /************/
    /* Requests */
    /************/

    /// <summary>
    /// Request Detail
    /// </summary>
    public static MdNetParam RequestRallyDetail(long rally_war_id, int side)
    {
        // The arguments are sent as positional keys key0, key1 and so on. Detail and history
        // requests also pass a REQUEST_CID_TYPE and two false flags to the MdNetParam constructor,
        // which dismiss, recall, buy-slot and march-now do not.
        MdNetParam param = new MdNetParam(Const.s_server_url, "rally_war_info", (int)REQUEST_CID_TYPE.RALLY_WAR_INFO, false, false);
        //action_id
        param.AddParam("key0", rally_war_id);
        //side
        param.AddParam("key1", side);
        return param;
    }

    /// <summary>
    /// Request rally dismiss
    /// </summary>
    public static MdNetParam RequestRallyDismiss(long main_action_id, int item_id = -1, int price = 0)
    {
        // item_id -1 and price 0 are sent whenever the caller omits them.
        MdNetParam param = new MdNetParam(Const.s_server_url, "rally_dismiss");
        //rally_war_id
        param.AddParam("key0", main_action_id);
        //item_id
        param.AddParam("key1", item_id);
        //price
        param.AddParam("key2", price);

        return param;
    }

    /// <summary>
    /// Request rally recall
    /// </summary>
    public static MdNetParam RequestRallyRecall(long reinforce_aciont_id, long main_action_id, int item_id = -1, int price = 0)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "rally_recall");
        //action_id
        param.AddParam("key0", reinforce_aciont_id);
        //rally_war_id
        param.AddParam("key1", main_action_id);
        //item_id
        param.AddParam("key2", item_id);
        //price
        param.AddParam("key3", price);

        return param;
    }

    /// <summary>
    /// Request rally buy slot
    /// </summary>
    public static MdNetParam RequestRallyBuySlot(long main_action_id, int cost_type, long item_id, int gem_num, int is_private, int side)
    {
        // Six positional keys, key0 to key5, carry the rally id, cost type, item id, gem count,
        // private flag and side.
        MdNetParam param = new MdNetParam(Const.s_server_url, "rally_buy_slot");
        //rally_war_id(action_id)
        param.AddParam("key0", main_action_id);
        //cost_type
        param.AddParam("key1", cost_type);
        //item_id
        param.AddParam("key2", item_id);
        //gem_num
        param.AddParam("key3", gem_num);
        //is_private
        param.AddParam("key4", is_private);
        //side
        param.AddParam("key5", side);

        return param;
    }

    /// <summary>
    /// Request to get rally history
    /// </summary>
    public static MdNetParam RequestRallyHistory()
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "rally_history", (int)REQUEST_CID_TYPE.RALLY_WAR_HISTORY_LIST, false, false);
        return param;
    }

    /// <summary>
    /// Request to attack imediately
    /// </summary>
    public static MdNetParam RequestRallyAttackImd(long rally_id)
    {
        // Sends only the rally action id, as key0.
        MdNetParam param = new MdNetParam(Const.s_server_url, "rally_march_now");
        //rally_action_id
        param.AddParam("key0", rally_id);

        return param;
    }
}
