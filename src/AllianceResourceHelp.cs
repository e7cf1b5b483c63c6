using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A member's request for resources from the alliance (m_id -1 when there is none).
/// </summary>
public struct AllianceResourceHelp
{
    public enum HELP_TYPE
    {
        PROVIDE_RESOURCE = 0,
        REQUEST_RESOURCE = 1,
    }

    public long m_id;
    public int m_type;
    public int m_user_id;
    public string m_name;
    public int m_sid;
    public int m_city_pos;
    public int m_distance;
    public long m_time;
    public List<int> m_need_resource_list;
    public List<int> m_lack_resource_list;
}
