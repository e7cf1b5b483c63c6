using UnityEngine;

// 本服服务器最小排行榜
// 用与显示在各个排行版块中的前N 位
public struct UserResult
{
    /// <summary>
    /// Ids here are int while m_score is long.
    /// </summary>
    public int m_uid;                   // 玩家的唯一标识
    public int m_aid;                   // 玩家的联盟id
    public string m_uname;              // 玩家的名称

    public int m_rank;                  // 玩家的排名
    /// <summary>
    /// An int rather than a bool; test it against zero.
    /// </summary>
    public int m_is_accurate;           // 是否精确
   
    public long m_score;                // 显示数据值
   
    public int m_sid;                   // 服务器唯一标示
    public string m_al_name;            // 联盟全名
    public string m_al_short_name;      // 联盟简称
}
