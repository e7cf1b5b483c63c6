/*
 * Plain data structs with public fields and no methods, carrying equipment, event, goal, guide,
 * help and hero records. Each is a value type, so assignment copies the fields, but a field
 * holding a List, Dictionary, string, JSONObject or object copies only the reference, and both
 * copies then share one list. A default instance has every reference field null and every number
 * zero. Several nest: EquipmentBrief1 holds a GameEquipment, which holds an EquipmentBasic, and
 * HeroEquip pairs a HeroEquipPos with a HeroSvrEquipment.
 */
using System.Collections.Generic;

public struct EditBuildingBasic
{
    public BuildingBasic m_building_basic;
    /// <summary>
    /// Null until assigned; copying the struct shares this one list between both copies.
    /// </summary>
    public List<int> m_pos_list;
}

public struct EquipBuffBrief
{
    public int m_id;
    public string m_name;
    public int m_min_num;
    public int m_max_num;
    public long m_time;
    public int m_type;
}

public struct EquipmentBasic
{
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    public string m_quality_icon;
}

public struct EquipmentBrief1
{
    public GameEquipment m_ge;
    public EquipCost m_equip_cost;
    public List<Matter> m_mat_list;
    public List<Matter> m_mystery_mat_list;
    public List<float> m_forge_chance_list;
    public int m_max_chance_index;
    /// <summary>
    /// Maps an int key to lists of buff briefs; a default instance holds null here, so the
    /// dictionary has to be created before any lookup.
    /// </summary>
    public Dictionary<int, List<EquipBuffBrief>> m_buff_dic;
}

public struct EventDetail
{
    public EventBrief m_basic;
    public SelfResult m_result;
    public List<EventScoreRule> m_score_rule;
    public List<EventReward> m_goal_reward;
    public List<EventReward> m_rank_reward;
    public List<AlMemberInfo> m_al_member;
    public int m_order;
}

public struct EventScoreRule
{
    public int m_type;
    public string m_desc;
    public float m_score;
}

public struct ExampleContentBiref
{
    public string m_title;
    public string m_content;
    public string m_link_page;
    public int m_content_type;
}

public struct FreeMapInfo
{
    public int m_id;
    public int m_size;
    public string m_icon;
}

/// <summary>
/// Stored by value inside other structs and lists, so assigning list[i].m_level on a
/// List&lt;GameEquipment&gt; does not compile, because the indexer returns a copy; the element has
/// to be read, changed and written back.
/// </summary>
public struct GameEquipment
{
    public int m_id;
    public EquipmentBasic m_baisc;
    public int m_category;
    public int m_pos;
    public int m_level;
    public int m_type;
    public int m_suit_id;
    public int m_require_level;
    public int m_series_id;
    public int m_cost_gold;
    public long m_base_time;
    public int m_display_order;
    public bool m_is_meeted;
    public List<Requirement> m_require_list;
    /// <summary>
    /// Typed object, so a value-type argument stored here is boxed and has to be cast back to its
    /// exact type.
    /// </summary>
    public object m_param;
}

/// <summary>
/// Large struct: each pass by value copies every field, while the nested
/// List&lt;List&lt;Reward&gt;&gt; and other lists are shared between copies, not duplicated.
/// </summary>
public struct GoalBrief
{
    public int m_id;
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    public int m_cur_star;
    public int m_total_star;
    public int m_cur_value;
    public int m_start_value;
    public int m_total_value;
    public int m_cur_progress;
    public int m_cur_total_progress;
    public int m_cur_stage_idx;
    public int m_cur_finish_stage;
    public bool m_finish;
    public int m_target_type;
    public int m_target_id;
    public int m_target_value;
    public List<int> m_star_list;
    public List<int> m_stage_num_list;
    public int m_goal_type;
    public List<List<Reward>> m_reward_list;
    public int m_display_order;
    public int m_finish_stage_idx;
    public int m_finish_stage_star;
    public string m_finish_stage_desc;
}

public struct GoalStarBrief
{
    public int m_id;
    public int m_num;
}

public struct GuideStep
{
    public string m_click_object;
    public int m_black_layer;
    public int m_caption_status;
    public int m_show_arrow;
    public bool m_show_caption_button;
    public string m_icon_name;
    public int m_label_id;
    public string m_target;
    public bool m_force_check;
    public string m_camera;
    public int m_action;
    public string m_param;
    public string m_sub_click_object;
    public string m_msg_recev_obj;
    public int m_show_fake_click;
    public int m_show_mask_layer;
    public bool m_encourage_flag;
    public string m_encourage_ani;
    public float m_encourage_ani_time;
    public string m_end_encourage_ani;
    public int m_finish_task;
    public int m_show_task_reward;
    public JSONObject hide_trans;
    public JSONObject display_trans;
    public int m_finish_quest_id;
    public int m_arrow_direction;
    public int m_target_border;
    public int m_caption_pos_y;
    public string m_target_go_param;
    public bool m_get_action_time;
    public long m_wait_next_time;
}

public struct HelpItem
{
    public string m_title;
    public string m_content;
}

public struct HeroAttackInfo
{
    public int m_normal_attack_num;
    public int m_crit_attack_num;
    public int m_combo_level;
    public int m_combo_attack_percent;
    public bool m_is_crit;
    public int m_max_num;
}

public struct HeroBrief
{
    public int m_id;
    public string m_name;
    public int m_level;
    public int m_icon_id;
    public string m_icon_name;
    public string m_icon_big;
}

public struct HeroCaptorBrief
{
    public long m_uid;
    public string m_alliance_nickname;
    public string m_playr_name;
    public int m_can_kill;
    public long m_join_time;
    public long m_can_kill_time;
    public long m_auto_release_time;
    public int m_pos_id;
    public int m_sid;
}

public struct HeroEquip
{
    public HeroEquipPos m_equip_pos;
    public HeroSvrEquipment m_svr_equip;
}
