using UnityEngine;

public enum TIP_TYPE
{
    /// <summary>
    /// Starts at 1, so a zero value matches no tip type.
    /// </summary>
    NORMAL = 1,     // 普通飘字提示
    WAR = 2,        // 战报
    ATTACKING = 3,  // 进攻 敌方来袭
    REWARD = 4,     // 奖励完成
}
