/*
 * Visit entry: int end and total times, a crystal reward count, title, distance, icon, action id
 * and receive flag.
 */
using UnityEngine;

public struct VisitBrief
{
    public int m_end_time;
    public int m_total_time;
    public int m_reward_crystal_num;
    public string m_title;
    public float m_distance;
    public string m_icon_name;
    public long m_action_id;
    public bool m_can_recieve;
}
