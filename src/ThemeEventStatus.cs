using UnityEngine;

public enum ThemeEventStatus
{
    /// <summary>
    /// Same numbers as THEME_STATUS but a separate type; a default value is PREVIEW, not INVAILD.
    /// </summary>
    INVAILD = -1,
    PREVIEW = 0,       //预览
    GOING = 1,         //进行中   
    END = 2,           //已结束
}
