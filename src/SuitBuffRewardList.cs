using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 套装奖励列表
/// </summary>
public struct SuitBuffRewardList {
    /// <summary>
    /// These two fields carry no m_ prefix, unlike the fields in the sibling structs.
    /// </summary>
    public List<SuitBuffReward> buff_list;                  // 奖励列表
    public List<int> bonus_buff_list;                       // 效果
}
