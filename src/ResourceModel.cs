/*
 * Reads the player's city resource data from UserData and DataManager and builds the resource bar
 * list, per-resource details, unlock state and ordering. Production, capacity and upkeep are read
 * from the production object: [1] is output per hour, [2] is capacity and [3] is upkeep. Own
 * amounts are projected forward from the last server snapshot using the time stored in
 * s_last_resource_refresh_time. A resource is unlocked when the player's age appears in its config
 * list.
 */
using System.Collections.Generic;

public class ResourceModel
{
	#region 静态变量

	/// <summary>
	/// Game time of the last resource snapshot. GetTotalResourceById adds production for the time
	/// elapsed since this value.
	/// </summary>
	public static long s_last_resource_refresh_time = 0;
	#endregion
	
	#region 接口


	// 取得资源列表简报
	public static ResourceListBrief GetResourceListBrief ()
	{
		ResourceListBrief brief = new ResourceListBrief();
		
		brief.m_resource_list = new List<ResourceItemBrief>();
		
		JSONObject base_json = UserData.GetBaseJson();
		JSONObject res_desc = DocmData.GetResourceDescListJson();
		if (JSONObject.IsValid(base_json) && JSONObject.IsValid(res_desc))
		{
			// Slots 6, 7 and 8 of basic hold the population and protect-limit numbers.
			brief.m_all_population = (int)base_json["basic"][6].l;
			brief.m_idle_population = (int)base_json["basic"][7].l;
			brief.m_protect_limit = (int)base_json["basic"][8].l;
			JSONObject res_list = base_json["resource"];
			JSONObject production = base_json["production"];

			// Position i in the resource list is also the resource id and the production key (as a
			// string) for that resource.
			for (int i = 0, count = res_list.list.Count; i < count; ++i)
			{
				JSONObject json = res_list[i];
				JSONObject item = production[i.ToString()];
				ResourceItemBrief res_brief = new ResourceItemBrief();
				res_brief.m_id = i;
				res_brief.m_name = res_desc[i]["name"].str;
				res_brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, res_brief.m_id);
				res_brief.m_production = (int)item[1].l;
				res_brief.m_own = GetTotalResourceById(res_brief.m_id);
				res_brief.m_upkeep = (int)item[3].l; 
				res_brief.m_is_upkeep = (res_brief.m_id == 1); 
				res_brief.m_capacity = (int)item[2].l; 
				ActionDetail res_bonus = GetResourceAction(res_brief.m_id);
				// An item bonus counts only when an action exists and its end time is still in the
				// future.
				if (res_bonus.m_action_id != ActionDetail.INVALID_ACTION_ID && res_bonus.m_time_end > TimerManager.GameTime())
				{
					res_brief.m_in_bonus = true;
				}
				else
				{
					res_brief.m_in_bonus = false;
				}
				if (res_brief.m_in_bonus)
				{
					res_brief.m_bonus_begin_time = res_bonus.m_time_begin;
					res_brief.m_bonus_end_time = res_bonus.m_time_end;
				}
				res_brief.m_is_unlock = IsResourceUnlock(res_brief.m_id);
				brief.m_resource_list.Add(res_brief);
			}
			
			brief.m_resource_list.Sort(
				delegate (ResourceItemBrief x, ResourceItemBrief y) {
					// Puts resource 0 last; the other ids sort ascending.
					if (x.m_id == 0 || y.m_id == 0)
					{
						return y.m_id.CompareTo(x.m_id);
					}
					else
					{
						return x.m_id.CompareTo(y.m_id);
					}
				}
			);
		}
		
		return brief;
	}

	private static ActionDetail GetResourceAction (int resource_id)
	{
		ActionDetail action = new ActionDetail();
		action.m_action_id = ActionDetail.INVALID_ACTION_ID;
		switch (resource_id)
		{
		case 0:
			action = ActionModel.GetItemActionByBuffId((int)ResourceBuffType.STEEL);
			break;
		case 1:
			action = ActionModel.GetItemActionByBuffId((int)ResourceBuffType.WOOD);
			break;
		case 2:
			action = ActionModel.GetItemActionByBuffId((int)ResourceBuffType.FOOD);
			break;
		case 3:
			action = ActionModel.GetItemActionByBuffId((int)ResourceBuffType.GOLD);
			break;
		case 4:
			action = ActionModel.GetItemActionByBuffId((int)ResourceBuffType.ELEC);
			break;
		}
		return action;
	}
	
	// 计算总人口的上限
	public static int GetTotalPopulationLimit ()
	{
		int all_population = 0;
		
		JSONObject base_json = UserData.GetBaseJson();
		if (JSONObject.IsValid(base_json))
		{
			// Reads the same basic slot 8 that GetResourceListBrief stores as m_protect_limit.
			// Returns 0 when the base data is invalid.
			all_population += (int)base_json["basic"][8].l;
		}
		return all_population;
	}
	
	// 通过资源种类取得总资源拥有量
	public static long GetTotalResourceById (int resource_id)
	{
		// 当前城市拥有的资源量
		long resource_own = 0;
		
		DataTable va_table = DataManager.GetTable("svr_city_list");
		if (va_table != null && resource_id >= 0)
		{
			JSONObject va_json = va_table.m_data;
			// Client端秒为单位的时间间隔，向下取整到最近的10秒
			float time_sub = (int)((TimerManager.GameTime() - s_last_resource_refresh_time) / 10) * 10.0f;

			// 资源量 包括上限之上的（至无主资源量）
			if (va_json[0].HasField("resource") && va_json[0]["resource"].list.Count > resource_id)
			{
				resource_own += va_json[0]["resource"][resource_id].l;
			}
			
			// 取得计算后总的资源拥有量
			JSONObject production = va_json[0]["production"];
			// Rates are per hour. For example, 360 per hour over 30 s adds 3, and the cast
			// truncates.
			long resource_get = (long)(production[resource_id][1].n * time_sub / 3600.0d);
			long resource_consume = (long)(production[resource_id][3].n * time_sub / 3600.0d);
			long resource_limit = production[resource_id][2].l;
			// 已经满资源了（当前为上限之上不变）
			if (resource_own + resource_get - resource_consume < resource_limit)
			{
				resource_own += resource_get - resource_consume;
			}
			else if (resource_own < resource_limit)
			{
				resource_own = resource_limit;
			}
		}
		// A negative result, or a missing table or negative id, ends as 0.
		if (resource_own < 0)
		{
			resource_own = 0;
		}
		return resource_own;
	}
	
	// 取得物资详情
	public static ResourceTypeDetail GetResourceTypeDetail (int resource_id)
	{
		ResourceTypeDetail item_detail = new ResourceTypeDetail();
		item_detail.m_item_list = new List<Item>();

		JSONObject base_json = UserData.GetBaseJson();
		JSONObject res_desc = DocmData.GetResourceDescListJson();
		if (JSONObject.IsValid(base_json) && JSONObject.IsValid(res_desc))
		{
			item_detail.m_brief.m_id = resource_id;
			item_detail.m_brief.m_name = res_desc[item_detail.m_brief.m_id]["name"].str;
			item_detail.m_brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, item_detail.m_brief.m_id);
			item_detail.m_brief.m_production = GetTotalProduction(item_detail.m_brief.m_id);
			item_detail.m_brief.m_own = GetTotalResourceById(item_detail.m_brief.m_id);
			item_detail.m_brief.m_upkeep = GetTotalUpkeep(item_detail.m_brief.m_id); 
			item_detail.m_brief.m_is_upkeep = (item_detail.m_brief.m_id == 1); 
			item_detail.m_brief.m_capacity = GetTotalCapacity(item_detail.m_brief.m_id); 
			ActionDetail res_bonus = GetResourceAction(resource_id);
			if (res_bonus.m_action_id != ActionDetail.INVALID_ACTION_ID && res_bonus.m_time_end > TimerManager.GameTime())
			{
				item_detail.m_brief.m_in_bonus = true;
			}
			else
			{
				item_detail.m_brief.m_in_bonus = false;
			}
			if (item_detail.m_brief.m_in_bonus)
			{
				item_detail.m_brief.m_bonus_begin_time = res_bonus.m_time_begin;
				item_detail.m_brief.m_bonus_end_time = res_bonus.m_time_end;
			}
			item_detail.m_brief.m_is_unlock = IsResourceUnlock(item_detail.m_brief.m_id);

			int item_catg = -1;

			// Maps resource ids 0 to 4 to the item categories whose items are listed for that
			// resource; other ids leave the list empty.
			switch (resource_id)
			{
			case 0:
				item_catg = (int)ItemCategory.MINE;
				break;
			case 1:
				item_catg = (int)ItemCategory.WOOD;
				break;
			case 2:
				item_catg = (int)ItemCategory.FOOD;
				break;
			case 3:
				item_catg = (int)ItemCategory.GOLD;
				break;
			case 4:
				item_catg = (int)ItemCategory.ELEC;
				break;
			}
			if (item_catg >= 0)
			{
				item_detail.m_item_list = ItemModel.GetItemsByFunction(item_catg, true, false);
			}
		}
		return item_detail;
	}
	
	// 取得总产量
	public static int GetTotalProduction (int resource_id)
	{
		// 总产量
		int total_production = 0;
		
		// 城市产出
		JSONObject base_json = UserData.GetBaseJson();
		if (JSONObject.IsValid(base_json))
		{
			total_production += (int)base_json["production"][resource_id.ToString()][1].l;
		}
		return total_production;
	}
	
	// 取得总容量
	public static int GetTotalCapacity (int resource_id)
	{
		// 总容量
		int total_capacity = 0;
		
		// 城市容量
		JSONObject base_json = UserData.GetBaseJson();
		if (JSONObject.IsValid(base_json))
		{
			total_capacity += (int)base_json["production"][resource_id.ToString()][2].l;
		}
		return total_capacity;
	}
	
	// 取得总耗损
	public static int GetTotalUpkeep (int resource_id)
	{
		// 总耗损
		int total_upkeep = 0;

		JSONObject base_json = UserData.GetBaseJson();
		if (JSONObject.IsValid(base_json))
		{
			total_upkeep += (int)base_json["production"][resource_id.ToString()][3].l;
		}
		
		return total_upkeep;
	}

	// 取得资源是否解锁
	public static bool IsResourceUnlock (int resource_id)
	{
		bool result = false;
		
		JSONObject resource_data = GameData.GetResourceData(resource_id);
		if (JSONObject.IsValid(resource_data))
		{
			int age = PlayerModel.Age();
			for (int i = 0; i < resource_data.list.Count; ++i)
			{
				// Stops at the first age entry that matches the player's current age.
				if (age == (int)resource_data[i].l)
				{
					result = true;
				}
				if (result)
				{
					break;
				}
			}
		}
		
		return result;
	}

	// 获得解锁资源列表
	public static List<int> GetUnlockResouceIdList ()
	{
		List<int> resourceids_list = new List<int>();
		// Checks the fixed resource ids 0 to 4.
		for (int i = 0; i <= 4; ++i)
		{
			if (IsResourceUnlock(i))
			{
				resourceids_list.Add(i);
			}
		}
		
		resourceids_list.Sort(
			delegate (int x, int y) {
				// Sorts by ResourceType in descending order, so unlocked ids come out as 1, 2, 3,
				// 4 and then 0.
				return ResourceType(y).CompareTo(ResourceType(x));
			}
		);
		
		return resourceids_list;
	}

	// 资源优先级
	public static int ResourceType (int resource_id)
	{
		// Gives the sort weight for each resource id; ids outside 0 to 4 get 0 and sort last.
		int type = 0;
		switch (resource_id)
		{
		case 1:
			type += 100;
				break;
		case 2:
			type += 90;
				break;
		case 3:
			type += 80;
				break;
		case 4:
			type += 70;
				break;
		case 0:
			type += 60;
				break;
		}
		return type;
	}
	#endregion
}
