/// <summary>
/// Builds the summary for one resource-producing building. Function types MINE, WOOD, FOOD and GOLD
/// map to resource ids 1 to 4, and any other type returns an empty brief. Totals come from
/// ResourceModel. The building's own output is read from its config for the given level, under the
/// resource's basic production key. That output is then scaled by the resource buff plus the
/// all-production buff, in units of 1/10000; for example, 1000 with 2500 total gives 1250. The
/// enhance buff is divided by 100 for the total bonus.
/// </summary>
public class ResourceBuildingModel
{
	#region 接口
	#region 资源建筑信息相关
	public static ResourceBuildingBrief GetResourceBuildingBrief (int function_type, int level)
	{
		ResourceBuildingBrief brief = new ResourceBuildingBrief();
		
		JSONObject base_json = UserData.GetBaseJson();
		JSONObject building_json = BuildingModel.GetBuildingByType(function_type);
		if (JSONObject.IsValid(base_json) && JSONObject.IsValid(building_json))
		{
			int resource_type = -1;
			
			switch (function_type)
			{
			case (int)FunctionType.MINE:
				resource_type = 1;
				break;
			case (int)FunctionType.WOOD:
				resource_type = 2;
				break;
			case (int)FunctionType.FOOD:
				resource_type = 3;
				break;
			case (int)FunctionType.GOLD:
				resource_type = 4;
				break;
			}
			
			if (resource_type > 0)
			{
				brief.m_id = resource_type;
				brief.m_total_production = ResourceModel.GetTotalProduction(resource_type);
				brief.m_upkeep = ResourceModel.GetTotalUpkeep(resource_type);
				brief.m_is_upkeep = (brief.m_id == 1);
				brief.m_total_capacity = ResourceModel.GetTotalCapacity(resource_type);
				
				int production_bonus_type = (int)BUFF_TYPE.MINE_BONUS;
				int production_basic = (int)CONFIG.MINE_PRODUCTION_BASIC;
				int production_enhence = (int)CONFIG.MINE_PRODUCTION_ENHENCE;
				switch (resource_type)
				{
				case 1:
					production_bonus_type = (int)BUFF_TYPE.MINE_BONUS;
					production_basic = (int)CONFIG.MINE_PRODUCTION_BASIC;
					production_enhence = (int)CONFIG.MINE_PRODUCTION_ENHENCE;
					break;
				case 2:
					production_bonus_type = (int)BUFF_TYPE.WOOD_BONUS;
					production_basic = (int)CONFIG.WOOD_PRODUCTION_BASIC;
					production_enhence = (int)CONFIG.WOOD_PRODUCTION_ENHENCE;
					break;
				case 3:
					production_bonus_type = (int)BUFF_TYPE.FOOD_BONUS;
					production_basic = (int)CONFIG.FOOD_PRODUCTION_BASIC;
					production_enhence = (int)CONFIG.FOOD_PRODUCTION_ENHENCE;
					break;
				case 4:
					production_bonus_type = (int)BUFF_TYPE.GOLD_BONUS;
					production_basic = (int)CONFIG.GOLD_PRODUCTION_BASIC;
					production_enhence = (int)CONFIG.GOLD_PRODUCTION_ENHENCE;
					break;
				case 0:
					production_bonus_type = (int)BUFF_TYPE.ELEC_BONUS;
					production_basic = (int)CONFIG.ELEC_PRODUCTION_BASIC;
					production_enhence = (int)CONFIG.ELEC_PRODUCTION_ENHENCE;
					break;
				}
				
				brief.m_self_production = 0;
				if (level > 0)
				{
					brief.m_self_production = (int)building_json["b"]["b0"][level - 1][production_basic.ToString()][1].l;
				}
				
				// 修正产量
				int basic_bonus = BuffModel.GetTotalBuff(production_bonus_type, true) + BuffModel.GetTotalBuff((int)BUFF_TYPE.ALL_PRODUCTION_BONUS, true);
				float temp_bonus = brief.m_self_production * (1 + basic_bonus / 10000.0f);
				brief.m_self_production = (int)temp_bonus;
				
				brief.m_total_bonus = BuffModel.GetTotalBuff(production_enhence, true) / 100.0f;
			}
		}
		
		return brief;
	}
	#endregion
	#endregion
}
