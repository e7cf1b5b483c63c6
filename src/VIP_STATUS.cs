using UnityEngine;

public enum VIP_STATUS
{
    /// <summary>
    /// BEYOND is 0, so a default status reads as a level already passed.
    /// </summary>
    BEYOND = 0,		//已经过去的等级
    CURRENT,		//当前的等级
    LOCK,			// 尚未开启的最小等级
}
