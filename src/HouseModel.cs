

/// <summary>
/// Describes houses for a given level. The per-house people bonus and train speed come from the
/// government hall config row at level - 1, and level 0 leaves the bonus at 0, while the totals
/// come from summed buffs. Both bonuses are scaled by the one-house bonus and capacity buffs in
/// 1/10000 units and then truncated, so 100 with a 2500 buff becomes 125. Train speeds are divided
/// by 100.
/// </summary>
public class HouseModel {
    public HouseModel() {

    }
    public static HouseBrief GetHouseBrief(int level) {
        HouseBrief brief = new HouseBrief();
        JSONObject building = BuildingModel.GetBuildingByType((int)BUILDING_FUNCTION_TYPE.GOVERNMENT_HALL);
        int bouns_key = (int)BUFF_TYPE.ADD_PEOPLE_BONUS_FOR_ALL_HOUSES;
        int train_speed = (int)BUFF_TYPE.ALL_TROOPS_TRAIN_SPEED;
        brief.m_self_bouns = 0;
        if(level > 0) {
            if(building["b"]["b0"][level - 1].HasField(bouns_key.ToString())) {
                brief.m_self_bouns = (int)building["b"]["b0"][level - 1][bouns_key.ToString()][1].l;
            }
            if(building["b"]["b0"][level - 1].HasField(train_speed.ToString())) {
                brief.m_self_train_speed = (int)building["b"]["b0"][level - 1][train_speed.ToString()][1].l / 100.0f;
            }
        }
        int residence_buff = BuffModel.GetTotalBuff((int)BUFF_TYPE.ADD_PEOPLE_BONUS_FOR_ONE_HOUSE)
            + BuffModel.GetTotalBuff((int)BUFF_TYPE.ADD_PEOPLE_CAPACITY_FOR_ONE_HOUSE);
        float result = brief.m_self_bouns * (1.0f + residence_buff / 10000.0f);
        brief.m_self_bouns = (int)result;

        brief.m_total_bouns = BuffModel.GetTotalBuff(bouns_key);
        float total = brief.m_total_bouns * (1.0f + residence_buff / 10000.0f);
        brief.m_total_bouns = (int)total;

        brief.m_total_capacity = BuffModel.GetTotalBuff((int)BUFF_TYPE.ADD_ALL_PEOPLE_CAPACITY);
        brief.m_total_train_speed = BuffModel.GetTotalBuff(train_speed) / 100.0f;
        return brief;
    }
}
