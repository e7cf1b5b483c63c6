/*
 * Gathers castle-screen data from other models and reshapes it. It filters trained troops and
 * walls down to those the player owns, copies one resource's production and bonus figures out of
 * the production JSON, reads totals and buff values, builds occupied-wild entries, and picks which
 * troops defend. Every method is static and keeps no state, so each call reads fresh data from the
 * model it wraps. GetDefendTroopList is the one involved path: it takes a capacity from
 * GetDefendTroopNum and fills it tier by tier, starting at tier 4.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CastleModel
{				
		
	public CastleModel()
	{
	}
		
	public static List<TroopBrief> GetToopList ()
	{
		List<TroopBrief> troop_list = new List<TroopBrief> ();
	
		troop_list = TrainModel.GetAliveTroopBriefList ();
		// Walks backwards so RemoveAt never shifts an entry that has not been visited yet; troops
		// with m_own of 0 are dropped, so the list is empty when nothing is owned.
		for (int i = troop_list.Count -1; i >= 0; i--) {
			if (troop_list [i].m_own == 0)
				troop_list.RemoveAt (i);
		}
				
		return troop_list;
	}
	
	public static List<CityWallBrief> GetFortList ()
	{
		List<CityWallBrief> fort_list = new List<CityWallBrief> ();
		fort_list = CityWallModel.GetCityWallBriefList ();
		// Same backward filter as GetToopList: walls with m_own of 0 are removed.
		for (int i = fort_list.Count -1; i >= 0; i--) {
			if (fort_list [i].m_own == 0)
				fort_list.RemoveAt (i);
		}
		
		return fort_list;
	}
	
	public static ResourceListBrief GetResourceBrief ()
	{
		ResourceListBrief brief = new ResourceListBrief ();
		brief = ResourceModel.GetResourceListBrief ();
		
		return brief;
	}
	
	public static ResourceBonusDetail GetResourceBonusDetailById (int resource_id, int base_id = -1)
	{
		// When the production JSON is invalid or has no key for resource_id, the caller gets this
		// detail with a blank Resource and default numbers.
		ResourceBonusDetail detail = new ResourceBonusDetail ();		
		detail.m_resource_base = new Resource ();
		JSONObject json_production = UserData.GetProductionJson ();
		if (JSONObject.IsValid (json_production)) {
			if (json_production.HasField (resource_id.ToString ())) {
				JSONObject sub_json = json_production [resource_id.ToString ()];
				detail.m_resource_base.m_id = resource_id;
				detail.m_resource_base.m_icon_name = DataUtil.GetIconName (ICON_TYPE.RESOURCE, resource_id);
				detail.m_resource_base.m_name = DocmData.GetResourceName (resource_id);
				
				// Entries are read by position; slots 2 and 3 are not read.
				detail.m_base_production = (int)(sub_json [0].l);
				detail.m_final_production = (int)(sub_json [1].l);
				
				detail.m_total_bonus_amount = sub_json [4].l;
				// Bonus slots hold ten-thousandths, so a raw 2500 becomes 0.25.
				detail.m_total_bonus = sub_json [5].l / 10000.0f;
				detail.m_knight_bonus = sub_json [6].l / 10000.0f;
				detail.m_research_bonus = sub_json [7].l / 10000.0f;
				detail.m_item_bonus = sub_json [8].l / 10000.0f;
				ResourceTypeDetail resource_type_detail = ResourceModel.GetResourceTypeDetail (resource_id);
				// The item bonus end time comes from ResourceModel, not from the production entry.
				detail.m_item_bonus_end_time = resource_type_detail.m_brief.m_bonus_end_time;
				detail.m_hero_bonus = sub_json [9].l / 10000.0f;
				detail.m_vip_bonus = sub_json [10].l / 10000.0f;
				detail.m_other_bonus = sub_json [11].l / 10000.0f;
			}
		}
		return detail;
	}
	
	private static long GetItemFunctionLeftTime (int function_type)
	{
		// Casts each param of the (11, 0) actions to ActionParamItem and returns the effect time
		// of the first whose m_id equals function_type, or 0 when none match.
		List<ActionDetail> action_list = ActionModel.GetActionDetailList (11, 0);
		for (int i = 0; i < action_list.Count; i++) {
			ActionParamItem item = (ActionParamItem)action_list [i].m_param;
			if (item.m_id == function_type)
				return item.m_effect_time;

		}
		return 0;
	}
	
	public static long GetTotalTroopNum ()
	{
		long total_troop_num = UserData.GetTotalTroopNum ();
		
		return total_troop_num;
	}
	
	public static long GetTotalFortNum ()
	{
		long total_troop_num = UserData.GetTotalFortNum ();
		
		return total_troop_num;
	}
	
	public static int GetDefendTroopNum ()
	{
		// The defend capacity is the buff total for id 108.
		int total_num = BuffModel.GetTotalBuff (108, true);
		return total_num;
	}
	
	public static List<TroopBrief> GetDefendTroopList ()
	{
		List<TroopBrief> return_list = new List<TroopBrief> ();
		List<TroopBrief> all_list = new List<TroopBrief> ();
		
		long defend_troops_num = GetDefendTroopNum ();
		
		int tier_count = 4;
		// j is never advanced by the loop header; it accumulates owned troops across tiers, so the
		// loop stops after the first tier that reaches the capacity, or after tier 1.
		for (long j = 0; j < defend_troops_num &&tier_count >= 1; tier_count--) {			
			all_list = TrainModel.GetTroopBriefListByTroopsTier (tier_count);
			// Ascending by m_own, so smaller stacks are taken whole before the cap is reached.
			all_list.Sort ((TroopBrief x, TroopBrief y) => {
				return x.m_own.CompareTo (y.m_own);
			});		
			int count = 0;
			long total_num = 0;
			long sub_total_num = 0;
			bool trim_flag = false;
			TroopBrief node;
			node = new TroopBrief ();
			List<TroopBrief> troop_list = new List<TroopBrief> ();
			foreach (TroopBrief troop in all_list) {
				if (troop.m_own > 0) {
					// count covers every owned troop in the tier, including those after the cap,
					// because the redistribution below spreads the remainder over all of them.
					count++;
					if (trim_flag == false) {
					
						node = troop;
						j += troop.m_own;
						total_num += troop.m_own;
						
						// On overflow total_num is cut back to exactly what this tier may still
						// add.
						if (j > defend_troops_num) {
							total_num -= j - defend_troops_num;
							trim_flag = true;
		
						} else
							troop_list.Add (node);
					}
				}
			}
			
			// Hands out total_num in ascending order, each troop getting at most ceil(remaining /
			// troops left). Capacity 100 with stacks 30, 50, 80: ceil(100/3)=34 keeps 30,
			// ceil(70/2)=35 gives 35, ceil(35/1)=35 gives 35, total 100.
			if (trim_flag == true) {
				troop_list.Clear ();
				foreach (TroopBrief troop in all_list) {
					if (troop.m_own > 0 && count > 0) {
					
						sub_total_num = (int)Mathf.CeilToInt ((float)total_num / (float)count);
						node = troop;
							
						if (troop.m_own >= sub_total_num)
							node.m_own = (int)sub_total_num;
						
						total_num -= node.m_own;
						count--;
						troop_list.Add (node);
					}
				}
			}
			
			return_list.AddRange (troop_list);
		}
		
		// Merged tiers are re-sorted by m_display_order for display.
		return_list.Sort ((TroopBrief x, TroopBrief y) => {
			return x.m_display_order.CompareTo (y.m_display_order);
		});
		return return_list;
	}
		
	public static int GetTotalMarches ()
	{
		// Total marches is the buff total for id 44.
		int total_num = BuffModel.GetTotalBuff (44, true);
		return total_num;
	}
	
	public static List<WildBrief> GetOccupiedWildList ()
	{
		JSONObject wild_json = UserData.GetWildJson ();
		List<WildBrief> wild_list = new List<WildBrief> ();
		for (int i = 0, max = wild_json.keys.Count; i < max; i++) {
			JSONObject sub_json = wild_json [wild_json.keys [i]];
			WildBrief brief = new WildBrief ();
			brief.m_type = (int)(sub_json [(int)WildData.IDX.TILE_TYPE].l);
			brief.m_id = (long)(sub_json [(int)WildData.IDX.TILE_ID].l);
			brief.m_level = (int)(sub_json [(int)WildData.IDX.WILD_LEVEL].l);
			string icon_name = sub_json [(int)WildData.IDX.WILD_ICON].str;
			// An empty icon name in the wild entry falls back to the default icon for the tile
			// type.
			if (String.IsNullOrEmpty (icon_name))
				brief.m_icon_name = DataUtil.GetIconName (ICON_TYPE.WILD, brief.m_type);
			else
				brief.m_icon_name = icon_name;
			brief.m_name = DocmData.TileName (brief.m_type);
			// The map coordinate is derived from the tile id.
			brief.m_wild_coord = CityModel.IdToCoord (brief.m_id);
			wild_list.Add (brief);
		}			
		
		
		
		return wild_list;
	}
}
