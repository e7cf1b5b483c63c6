/*
 * Pairs a GameObject with a float time and a float interval.
 */
using UnityEngine;

public struct WaitAddPeople
{
    public GameObject m_gameoject;
    public float m_time;
    public float m_add_interval;
}
