using UnityEngine;

/// <summary>
/// One action (build, research, train, march, heal, forge...) as the server lists it in
/// svr_action_list / svr_p_action_list / svr_al_action_list. A struct: lookups that find nothing
/// return one whose m_action_id is INVALID_ACTION_ID instead of null.
/// m_param holds the boxed ActionParamBuild / ActionParamResearch / ActionParamTroop /
/// ActionParamEquip / ActionParamItem / ActionParamMarch that matches m_action_type.
/// </summary>
public struct ActionDetail
{
    public const long INVALID_ACTION_ID = -1;

    // 集结的阶段 (m_action_status of a rally war action); 0 and 2 are the march's going and
    // returning statuses
    public const int ACTION_MARCH = 0;
    public const int ACTION_RETURNING = 2;
    public const int ACTION_FIGHTING = 5;
    public const int ACTION_PREPARING = 10;
    public const int ACTION_WAITING = 11;

    // m_action_type of a scout march and of a trade visit
    public const int ACTION_TYPE_SCOUT = 11;
    public const int ACTION_TYPE_VISIT = 26;

    public long m_action_id;
    public int m_action_type;
    public int m_action_status;
    public int m_second_class;
    public int m_march_type;
    public long m_time_begin;
    public long m_time_cost;
    public long m_time_end;

    public int m_source_user_id;
    public string m_source_user_name;
    public int m_source_alliance_id;
    public string m_source_alliance_nickname;

    public int m_target_user_id;
    public string m_target_user_name;
    public string m_target_alliance_nickname;
    public string m_target_base_name;
    public int m_target_city_id;
    public Coord m_target_crood;
    public int m_svr_id;

    public int m_cur_get_help;
    public int m_total_can_help;
    public long m_load_total_num;
    public bool m_can_recall;

    public object m_param;
}
