using UnityEngine;

// 套装奖励结构
public struct SuitBuffReward
{
    public BuffReward m_reward;         // 奖励
    /// <summary>
    /// Holds only the id of the research, not the research record itself.
    /// </summary>
    public int m_relay_research;        // 依赖的研究
}
