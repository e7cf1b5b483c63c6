using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bounty of the day: its goals, the stars earned and the reward of each star stage.
/// </summary>
public struct BountyDetail
{
    public long m_end_time;
    public int m_cur_star;
    public int m_total_star;
    public int m_cur_stage;
    public bool m_finish;
    public List<int> m_star_list;
    public List<int> m_status_list;
    public List<List<Reward>> m_reward_list;
    public List<GoalBrief> m_goals_list;

    public void Init()
    {
        m_end_time = 0;
        m_cur_star = 0;
        m_total_star = 0;
        m_cur_stage = 0;
        m_finish = false;
        m_star_list = new List<int>();
        m_status_list = new List<int>();
        m_reward_list = new List<List<Reward>>();
        m_goals_list = new List<GoalBrief>();
    }
}
