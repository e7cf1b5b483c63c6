/*
 * Three quest timer kinds, valued 100, 101 and 102 in order.
 */
#region Namespaces

using UnityEngine;

#endregion

public enum QUEST_TIMER_TYPE
{
    DAILY = 100, 
    ALLIANCE, 
    VIP
}
