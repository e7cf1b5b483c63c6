using System.Collections.Generic;

/// <summary>
/// 称谓信息
/// </summary>
public struct Title
{
    public int m_id;                            // id
    public string m_name;                       // 名字
    /// <summary>
    /// Stored as int rather than TITLE_TYPE, so compare it with the enum through a cast.
    /// </summary>
    public int m_type;                          // 称谓类型
    public string m_icon_name;                  // 图标
    public List<BuffInfoBrief> m_buff_list;     // 加成列表
    /// <summary>
    /// The occupier and grant fields sit beside this flag; a default Title has the flag false and
    /// every id at 0.
    /// </summary>
    public bool m_has_occupy;                   // 是否已被占有
    public string m_occupy_player_name;         // 占有玩家名
    public string m_occupy_al_nick;             // 占有联盟简称
    public int m_oocupy_player_id;              // 占有玩家id
    public int m_oocupy_alliance_id;            // 占有联盟id
    public int m_grant_alliance_id;             // 授予联盟id
    public int m_grant_player_id;               // 授予玩家id
    public string m_desc;                       // 描述
}
