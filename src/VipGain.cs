using UnityEngine;

public struct VipGain
{
    /// <summary>
    /// All four counts are int; a default VipGain has zero points.
    /// </summary>
    public int m_today_point;       // 今日点数
    public int m_tomorrow_point;    // 明日点数
    public int m_login_days;        // 登录天数
    public int m_total_point;       // 总点数
}
