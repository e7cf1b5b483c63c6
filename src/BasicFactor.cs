using UnityEngine;

/// <summary>
/// Ids of basic factors (GameData.GetBasicFactor).
/// </summary>
public enum BasicFactor
{
    MAX_MARCH_DISTANCE = 81,
    MAX_PLAN_CNT = 115,
}
