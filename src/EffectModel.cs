using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parameters of the collect effect ("Effect:action_collect_effect"): where the rewards fly from
/// and what they are. Building positions are city map cells placed as the city scene places them.
/// </summary>
public class EffectModel
{
    /// <summary>
    /// The model keeps no state between logins.
    /// </summary>
    public static void Init()
    {
    }

    public static CollectEffectParam GetBuildingCollectParam(int pos_id)
    {
        return GetBuildingCollectParam(BuildingModel.GetBuildingDetailByPos(pos_id));
    }

    public static CollectEffectParam GetBuildingCollectParam(BuildingDetail building_detail)
    {
        return GetSimpleCollectParam(GetCellPos(building_detail.m_pos_id), building_detail.m_reward_list, building_detail.m_buff_list);
    }

    /// <summary>
    /// Rewards of the research's level entry, flying from the building at pos_id.
    /// </summary>
    public static CollectEffectParam GetResearchCollectParam(int pos_id, int research_id, int level)
    {
        return GetSimpleCollectParam(GetCellPos(pos_id),
            ResearchModel.GetResearchReward(research_id, level),
            ResearchModel.GetResearchBuffReward(research_id, level));
    }

    /// <summary>
    /// Rewards of a finished research action: the entry of the level it started from.
    /// </summary>
    public static CollectEffectParam GetResearchCollectParam(int pos_id, ActionParamResearch research)
    {
        return GetResearchCollectParam(pos_id, research.m_id, Mathf.Max(0, research.m_target_level - 1));
    }

    public static CollectEffectParam GetSimpleCollectParam(Vector3 world_pos, List<Reward> reward_list, List<BuffReward> buff_list)
    {
        CollectEffectParam param = new CollectEffectParam();
        param.wrold_pos_start = world_pos;
        param.reward_list = reward_list;
        param.buff_list = buff_list;
        return param;
    }

    private static Vector3 GetCellPos(int pos_id)
    {
        return FreeMapCreate.IdToPos(pos_id, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
    }
}
