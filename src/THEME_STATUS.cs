using UnityEngine;

public enum THEME_STATUS
{
    /// <summary>
    /// INVALID is -1, so a default field reads as FORCAST (0), not as invalid.
    /// </summary>
    INVALID = -1,
    FORCAST = 0,       //预告
    GOING = 1,         //进行中
    END = 2,           //已结束
}
