using UnityEngine;

public enum UPKEEP_ENTRY_TYPE
{
    /// <summary>
    /// HOUSE is 0 and FARM 1; a default value reads as HOUSE.
    /// </summary>
    HOUSE,// 房屋
    FARM,// 农场
}
