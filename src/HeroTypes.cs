/*
 * Declares value-type records and enumerations for heroes, equipment, items, icons, jail, knights,
 * lottery, marches and shops, with no methods and no checks. Every field is public, and no struct
 * keeps related fields consistent. List fields are null in a default value, and copying a struct
 * copies only the list reference, so the copies share entries. Enum values mix explicit numbers
 * with implicit counting, and several enums hold aliases that reuse an earlier value.
 */
using System.Collections.Generic;

/// <summary>
/// m_plan_brief_list is null in default(HeroPlanDetail) and in new HeroPlanDetail(), so it must be
/// assigned before it is iterated.
/// </summary>
public struct HeroPlanDetail
{
    public int m_cur_plan_id;
    public string m_cur_plan_name;
    public List<HeroPlanBrief> m_plan_brief_list;
}
        
/// <summary>
/// m_svr_equip_id has the same name and long type as the field in HeroSvrEquipment, but nothing
/// here checks that the two match.
/// </summary>
public struct HeroEquipPos
{
    public int m_pos;
    public int m_status;
    public long m_svr_equip_id;
}

/// <summary>
/// Flat value record with no rule between m_cur_point, m_next_point, m_top_point and
/// m_remain_point, so any limits on them must be kept by the code that fills it.
/// </summary>
public struct HeroSkillBrief
{
    public int m_id;
    public int m_cur_point;
    public int m_top_point;
    public string m_name;
    public string m_desc;
    public int m_status;
    public string m_icon_name;
    public float m_cur_point_buff_value;
    public float m_next_point_buff_value;
    public int m_next_point;
    public int m_remain_point;
    public int m_buff_id;
    public string m_buff_name;
    public int m_display_type;
    public int m_show_id;
}

/// <summary>
/// m_brief is embedded by value, so changing a copy's brief leaves the original untouched, while
/// m_buff_list is a shared reference that starts null.
/// </summary>
public struct HeroSkillDetail
{
    public HeroSkillBrief m_brief;
    public CheckRequirement m_requirement;
    public List<BuffReward> m_buff_list;
}
/// <summary>
/// m_crystal_list, m_buff_list and m_mystery_buff_list all start null, so readers must allow for
/// that before iterating.
/// </summary>
public struct HeroSvrEquipment
{
    public long m_svr_equip_id;
    public int m_id;
    public long m_end_time;
    public List<Matter> m_crystal_list;
    public List<EquipBuffBrief> m_buff_list;
    public List<EquipBuffBrief> m_mystery_buff_list;
    public GameEquipment m_ge;
}

/// <summary>
/// Times are stored both as long values and as the strings m_start_str and m_end_str, and the
/// struct does not derive one from the other.
/// </summary>
public struct HistoryDetail
{
    public int m_event_type;
    public int m_content_type;
    public long m_start_time;
    public long m_end_time;
    public string m_start_str;
    public string m_end_str;
    public List<SelfResult> m_result;
    public List<EventReward> m_even_reward;
};

/// <summary>
/// m_left is a stored field, not computed from m_max and m_used, so any relation between the three
/// holds only if the filler keeps it.
/// </summary>
public struct HospitalSpace
{
    public int m_max;
    public int m_used;
    public int m_left;
}

public struct HotelBrief
{
    public float m_march_speed_rate;
}

public struct HouseBrief
{
    public int m_self_bouns;
    public int m_total_bouns;
    public int m_total_capacity;
    public float m_self_train_speed;
    public float m_total_train_speed;
}
/// <summary>
/// m_price is kept as a string, unlike the integer m_gems, so it carries text rather than a value
/// that can be summed.
/// </summary>
public struct IapBrief
{
    public string m_key;
    public string m_price;
    public float m_more_free;
    public string m_icon_name;
    public int m_gems;
    public bool m_is_most_popular;
    public bool m_is_best_value;
    public bool m_is_limited_offer;
}
/// <summary>
/// m_is_available is a separate flag, not computed from m_begin_time and m_end_time, and
/// m_bonus_list starts null.
/// </summary>
public struct IapPromoteBrief
{
    public long m_instant_id;
    public long m_project_id;
    public string m_ui_style;
    public int m_gems;
    public int m_flag;
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    public long m_begin_time;
    public long m_end_time;
    public bool m_is_available;
    public List<Reward> m_bonus_list;
    public string m_price;
    public string m_product_id;
    public int m_get_gems;
    public int m_present_gems;
    public int m_present_item_value;
}
/// <summary>
/// In a default value m_valid is false, the times are 0 and every string is null.
/// </summary>
public struct IdfaAd
{
    public bool m_valid;
    public string m_icon_name;
    public int m_stay_time;
    public string m_target_url;
    public long m_start_time;
    public long m_end_time;
}

/// <summary>
/// All three times are int, while most time fields elsewhere in these structs are long.
/// </summary>
public struct JailActionTime
{
    public int m_start_time;
    public int m_end_time;
    public int m_cost_time;
}

/// <summary>
/// JailActionTime and JailTimeStamp are embedded by value, so each copy of JailBrief carries its
/// own copies of both.
/// </summary>
public struct JailBrief
{
    public long m_uid;
    public string m_alliance_nickname;
    public string m_playr_name;
    public string m_hero_icon_name;
    public string m_hero_small_icon_name;
    public string m_hero_name;
    public int m_hero_level;
    public int m_hero_icon_id;
    public int m_hero_status;
    public JailActionTime m_jail_action_time;
    public JailTimeStamp m_jail_time_stamp;
}

/// <summary>
/// Repeats every JailBrief field and adds m_execute_status, but the two are unrelated types, so
/// converting between them means copying field by field.
/// </summary>
public struct JailDetail
{
    public int m_execute_status;
    public long m_uid;
    public string m_alliance_nickname;
    public string m_playr_name;
    public string m_hero_icon_name;
    public string m_hero_small_icon_name;
    public string m_hero_name;
    public int m_hero_level;
    public int m_hero_icon_id;
    public int m_hero_status;
    public JailActionTime m_jail_action_time;
    public JailTimeStamp m_jail_time_stamp;
}

public struct JailTimeStamp
{
    public int m_join_time;
    public int m_can_kill_time;
    public int m_auto_release_time;
    public long m_action_id;
}


public struct KindomReward
{
    public int m_wild_id;
    public string m_icon_name;
}

public struct KnightBrief
{
    public int m_id;
    public string m_name;
    public int m_level;
    public string m_icon_name;
}

public struct KnightPosition
{
    public int m_id;
    public int m_status;
    public string m_name;
    public string m_desc;
    public string m_incumbent;
    public bool m_is_assigned;
    public int m_salary;
    public int m_salary_per_level;
    public string m_icon_name;
    public string m_pos_icon;
}

/// <summary>
/// m_can_level_up and m_is_reviving are stored flags, not derived from the experience fields or
/// from m_killed_time.
/// </summary>
public struct KnightDetail
{
    public int m_id;
    public string m_name;
    public int m_level;
    public int m_total_exp;
    public int m_exp;
    public int m_level_up_exp;
    public bool m_can_level_up;
    public int m_status;
    public bool m_is_assigned;
    public int m_salary;
    public string m_icon_name;
    public string m_pos_icon;
    public long m_killed_time;
    public bool m_is_reviving;
}

/// <summary>
/// m_result is null until assigned, and copies of this struct share the same list.
/// </summary>
public struct KVKHistoryDetail
{
    public ThemeBasicEventBrief m_history_brief;
    public List<KindomResult> m_result;
}

/// <summary>
/// Values are explicit, so reordering lines keeps them, and the POS_ members fill the contiguous
/// block 4 to 7.
/// </summary>
public enum KNIGHT_STATUS//knight status.
{
    NORMAL          = 0,
    MARCHING        = 1,
    DEAD            = 2,
    REVIVING        = 3,
    POS_RESOURCE    = 4,  //assigned to occupy resorce.
    POS_WAR         = 5,   //assigned to a poition.
    POS_RESEARCH    = 6,
    POS_BUILDING    = 7
}

public enum KINDOMS_STATUS
{
    SINGLE,
    KINDOMS,
}

/// <summary>
/// Counts implicitly from BLUE = 0 to HOSTLE_RED = 4.
/// </summary>
public enum MAP_ARROW
{
    BLUE                = 0,
    LIGHT_YELLOW,
    DEEP_YELLOW,
    BULE_PURPLE,
    HOSTLE_RED,
}
public enum MARCH_PAGE
{
    /// <summary>
    /// NONE_PAGE is -1, so default(MARCH_PAGE) is 0, which is MARCH_LIST_PAGE, and
    /// MARCH_DETAIL_PAGE follows as 1.
    /// </summary>
    NONE_PAGE           = -1,
    MARCH_LIST_PAGE     =  0,
    MARCH_DETAIL_PAGE       ,
}

public enum NOTIFICATION_STATUS
{
    CLOSE               = 0,
    OPEN_TEXT           = 1,
    OPEN_SOUND_TEXT     = 2
}

public enum MARCH_TYPE
{
    ATTACK              = 0,	// attact
    SCOUT               = 1,	// scout
    TRANSPORT           = 2,	// transport resource
    REINFORCE           = 3,	// reinforce
    OCCUPY              = 4,    // occupy wild

    HERO_ATTACK         = 5,	// hero attact
    HERO_OCCUPY         = 6,    // hero occupy wild
    RALLY_WAR           = 7,	// ally rally.
    RALLY_REINFORCE     = 8,	// ally rally.
    HERO_ASSIGN         = 9,

    TRADE               = 10,
    /// <summary>
    /// NONE is 11, so default(MARCH_TYPE) is 0, which is ATTACK, not NONE.
    /// </summary>
    NONE                = 11,
    /// <summary>
    /// Shares value 7 with RALLY_WAR, so converting 7 to text may give either name, and one switch
    /// cannot have case labels for both.
    /// </summary>
    RALLY_ATTACK = RALLY_WAR,
}

/*
 * Item and Buff sutff.
*/
public enum ITEM_TYPE
{
    /// <summary>
    /// Values are powers of two, so they can be combined with bitwise OR even though the enum has
    /// no Flags attribute, and 0 has no name.
    /// </summary>
    NORMAL_ITEM             = 1,
    ALLIANCE_BASIC_ITEM     = 2,
    ALLIANCE_STORE_ITEM     = 4,
}

public enum ITEM_CATEGORY
{
    MISC = 0,  //misc
    SPEED_UP,    //time speed up
    COMBAT,    //combat speed up
    RESOURCE,    //resource speed up
    CHEST,    //chest(Lottery)
    MATERIAL,  //Material
    CRYSTAL,    //crystal
    NONE,    //item effect none
}

/// <summary>
/// After each explicit value the following members count up by one, e.g. REFREASH_DAILY_QUEST =
/// 10007 makes REFREASH_ALLIANCE_QUEST 10008 and DISMISS_CRYSTAL 10033.
/// </summary>
public enum ITEM_FUNCTION
{
    NOTHINT                             = 0, 

    // production buff --build
    EN_BUFFER_INFO_GOLD_PRODUCTION_PERCENT	        = 1,
    EN_BUFFER_INFO_FOOD_PRODUCTION_PERCENT	        =	2,
    EN_BUFFER_INFO_WOOD_PRODUCTION_PERCENT	        =	3,
    EN_BUFFER_INFO_STON_PRODUCTION_PERCENT	        =	4,
    EN_BUFFER_INFO_ORE_PRODUCTION_PERCENT			=	5,
	EN_BUFFER_INFO_ALL_RESOURCE_PRODUCTION_PERCENT	= 36,

    //increase attack and life.
    ALL_TROOP_ATTACK = 41,
    ALL_TROOP_LIFE = 42,

    //VIP & Queue
    ADD_QUEUE_MARCH = 44,
    EN_BUFFER_INFO_PEACE_TIME =	45,
    ACTIVATE_VIP = 47,

    //resource --moving
    ADD_TROOP_SIZE = 48,
    EN_BUFFER_INFO_GOLD_PRODUCTION	=  86,
    EN_BUFFER_INFO_FOOD_PRODUCTION	=	87,
    EN_BUFFER_INFO_WOOD_PRODUCTION	=	88,
    EN_BUFFER_INFO_STRON_PRODUCTION	=	89,
    EN_BUFFER_INFO_ORE_PRODUCTION	 =	90,

    //resource --shot.
    EN_BUFFER_INFO_SECOND_BUILD = 106,

    ADD_MARCH_QUEUE_SIZE = 110,

    /// <summary>
    /// This is 10001, so the next two members are 10002 and 10003, and no member uses 10004 to
    /// 10006.
    /// </summary>
    SPEED_UP_ACTION_TIME_NUM = 10001,    
    SPEED_UP_ACTION_TIME_PERCENT,
    SPEED_UP_MARCHSPEED_TIME_PERCENT ,
    REFREASH_DAILY_QUEST = 10007,
    REFREASH_ALLIANCE_QUEST,
    RESOURCE_ADD_GOLD,
    RESOURCE_ADD_FOOD,
    RESOURCE_ADD_WOOOD,
    RESOURCE_ADD_STONE,
    RESOURCE_ADD_IRON,
    ADD_KNIGHT_EXP,
    ADD_KNIGHT_TO_LEVEL,
    MOVE_CITY_RANDOM,
    MOVE_CITY_SPECIFIC,
    CHANGE_PLAYER_NAME,
    CHANGE_CITY_NAME, 
    ADD_POPULATION, 
    ADD_HAPPINESS, 
    BUILDING_DECONSTRUCT, 
	AVOID_SCOUT, 
	ADD_VIP_POINT, 
    CHANGE_HERO_NAME,
    RESET_HERO_SKILL,
    CHANGE_HERO_ICON,
    ADD_HERO_EXP,
    CHANGE_PALYER_ICON,
    ADD_EQUIP_CRYSTAL,
    ADD_EQUIP_MATERIAL,
    ADD_EQUIPMENT,
    DISMISS_CRYSTAL,
    /// <summary>
    /// Set explicitly to 10035, which leaves 10034 with no name, and the next two members become
    /// 10036 and 10037.
    /// </summary>
    ADD_LUCK_STONE = 10035,
    ADD_HERO_ENERGY,
    SPEED_UP_RALLY_WAR_SPEED_TIME_PERCENT,
    /// <summary>
    /// These four reuse 10001, 10002, 10003 and 10037, so they add no new values and cannot appear
    /// beside their targets as case labels in one switch.
    /// </summary>
    SPEED_UP_REDUCE = SPEED_UP_ACTION_TIME_NUM,
    SPEED_UP_INSTANT = SPEED_UP_ACTION_TIME_PERCENT,
    PROTECT_SCROLL = SPEED_UP_MARCHSPEED_TIME_PERCENT,
    RALLY_WAR_SPEED_UP = SPEED_UP_RALLY_WAR_SPEED_TIME_PERCENT,
}

/// <summary>
/// Every value after BASE_EXACT_MOVE (1) is explicit, so the declaration order has no effect on the
/// numbers, even where it is not numeric (9 before 8, 333 before 296).
/// </summary>
public enum ITEM_ID
{
    BASE_RANDOM_MOVE                    = 0,
    BASE_EXACT_MOVE,
    MATERIAL_LOTTERY_TOKEN              = 4,
    CHANGE_PLAYER_NAME                  = 6,
    REMOVE_BUIILING                     = 9,
    CHANGE_BASE_NAME                    =  8,
    /// <summary>
    /// Only the two ends of this span are named, so ids 87 to 118 fail Enum.IsDefined and must be
    /// matched by numeric comparison against these bounds.
    /// </summary>
    CHEST_LEVEL_UP_START                = 86,
    CHEST_LEVEL_UP_END                  = 119,
    REFRESH_DAILY_QUEST                 = 126,  //daily quest refresh
    REFRESH_ALLIANCE_QUEST              = 156,
    KNIGHT_215                          = 197,
    KNIGHT_230                          = 198,
    KNIGHT_250                          = 199,

    CHANGE_HERO_NAME                    = 208,
    RESET_SKILL                         = 213,
    CHANGE_HERO_ICON                    = 214,
    CHANGE_PLAYER_ICON                  = 216,
    UNLOCK_EQUIP_BAG					= 217,
    CRYSTAL_REMOVE_LV3                  = 218,
    CRYSTAL_REMOVE_LV4                  = 219,
    CRYSTAL_REMOVE_LV5                  = 220,
    CRYSTAL_REMOVE_LV6                  = 221,

    REFRESH_VIP_QUEST                   = 240,
    LOTTERY_STONE_CHEST_START           = 247,
    LOTTERY_STONE                       = 252,
    SECOND_BUILD                        = 278,
    PRIVATE_QUEUE_UNLOCK                = 303,
    PUBLIC_QUEUE_UNLOCK                 = 304,

    CHEST_OPEN_ALL                      = 332,
    NEW_HAND_MOVE_CITY_ON_SVR           = 333,
    MOVE_CITY_ON_SVR                    = 296,
    RESET_MONSTER_SKILL                 = 297,

    EXEXUTE_HERO                        = 305,
    RECALL_TROOPS                       = 306,
    TIME_LIMIT_MOVE_CITY                = 901,
};

public struct GetHotelReq
{
    public int m_id;
    public int m_num;
};

/// <summary>
/// Starts at 1, so default value 0 matches no member.
/// </summary>
public enum LOTTERY_TYPE
{
    NORMAL = 1,
    ACTIVE = 2
}

/// <summary>
/// Holds six list fields, each null until assigned, and a copy of the struct shares all six lists
/// with the original.
/// </summary>
public struct LotteryInfo
{
    // this time
    public int m_type;
    public List<Reward> m_show_list;
    public List<Reward> m_result_list;
    public int m_result;
    public bool m_need_show;
    public List<LotteryNormalBigItem> m_big_list;

    // chest
    public List<Reward> m_chest_show_list;
    public List<int> m_chest_big_list;
    public int m_chest_result;

    // global
    public REQUIRE_STATUS m_normal_is_enough;
    public long m_start_time;
    public long m_end_time;

    // event info
    public List<LotteryEventGoal> m_goal_list;
    public int m_user_score;
    public int m_max_score;
    public int m_prize_count;

    // ACTIVITY SHOP
    public REQUIRE_STATUS m_activity_is_once_enough;
    public REQUIRE_STATUS m_activity_is_crazy_enough;

}
/// <summary>
/// m_reward_list is null in a default value.
/// </summary>
public struct LotteryEventGoal
{
    public int m_id;
    public int m_score;
    public List<Reward> m_reward_list;
    public int m_claim_status;
};

public struct LotteryNormalBigItem
{
    public Reward m_reward;
    public int m_collect_status;
    public int m_sid;
    public int m_uid;
    public string m_uname;
};

/// <summary>
/// rank is the only field without the m_ prefix, and code that reads it must use that exact name.
/// </summary>
public struct HistoryThemeEventPlayerInfo
{
    public string m_al_short_name;
    public string m_name;
    public long m_uid;
    public long m_sid;
    public int rank;
    public bool m_is_accurate;
    public long m_aid;
    public string m_al_name;
}

/// <summary>
/// Counts implicitly from 0, so END is 3, equal to the number of members before it.
/// </summary>
public enum IAP_PROMOTE_TYPE
{
    NONE                = 0,
    THEME_PROMOTE,
    NORMAL_PROMOTE,
    END,
}

/// <summary>
/// Counts from MANOR_BG = 1 to MYSTERY_SHOP_ID = 15, and 0 has no name.
/// </summary>
public enum ICON_BG_ID
{
    MANOR_BG                    = 1,
    HERO_MAIN_BG,
    FORGE_NORMAL_DETAIL_TITLE,
    FORGE_SOUL_DETAIL_TITLE,
    FORGE_COMPOSE_TITLE,
    JAIL_BG,
    FORGE_MAIN_BG,
    EVENT_BACKLIGHT,
    TASK_BACKLIGHT,
    BROADCAST_LIGHT,
    THRONE_GUIDE_BG,
    PROVINCE_GUIDE_BG,
    BOUNTY_MAIN_BG,
    TROOPS_QUEUE_BG,
    MYSTERY_SHOP_ID,
}

/// <summary>
/// Declared internal, so it cannot appear in the signature of a public member. Its values are
/// explicit and sparse, and its FORGE_MAIN_BG is 40 while ICON_BG_ID.FORGE_MAIN_BG is 7.
/// </summary>
internal enum ICON_MISSING_ID
{
    CROSS                       = 1,
    BUILDING_MIN_ICON           = 16,
    RESEARCH_MIN_ICON           = 17,
    WARING_ICON                 = 18,
    REQUIRE_ITEM_ICON           = 19,
    REQUIRE_POPULATION_ICON     = 20,
    IDFA_AD                     = 23,
    CAN_LEVEL_UP                = 29,
    WALL_TROOP_TYPE             = 30,
    MARCH_SEL_TROOP             = 31,
    MARCH_SEL_LOAD              = 32,
    AL_REPORT_SCOUT             = 34,
    AL_REPORT_ATTACK            = 35,
    FORGE_MAIN_BG               = 40,
    CASTLE_TROOP                = 42,
    ALLIANCE                    = 44,
    HERO_BG                     = 46,
    CASTLE_BUILDING             = 47,
    LOCK_STATUS                 = 49,
    GIRL                        = 52,
    TASK_NEW                    = 53,
    TASK_LIMIT                  = 54,
    TASK_RECOMMEND              = 55,
    MAIL                        = 56,
    WORLD_MAP                   = 61,
    MAIN_ALLIANCE               = 62,
    EQUIPMENT                   = 63,
    FORGE                       = 64,
    ABSORB                      = 65,
    MERGE                       = 66,
    FORCE                       = 67,
    KILL                        = 68,
    WORLD_CITY                  = 69,
    ON_LINE                     = 70,
    OFF_LINE                    = 71,
    OBSTACLE                    = 73,
    HERO_ENERGY                 = 77,
    HERO_COST_ENERGY            = 78,
    MAIN_GEM                    = 79,
    MYSTERY_GIFT                = 80,
    FREE_DISMISS_CRYSTAL        = 81,
    FORGE_SOUL_EQUIP            = 82,
    FORGE_NORMAL_EQUIP          = 83,
    FORGE_COMPINE               = 84,
    FORGE_PACK                  = 85,
    FORGE_SOUL_PART             = 86,
    FORGE_CRYSTAL_MATERIAL      = 87,
    FORGE_SOUL_FREE             = 88,
    FORGE_SOUL_MYSTERY          = 89,
    NEW_HAND_TEXT_BG            = 90,
    MANOR_MAIN_BG               = 91,
    FREE_SPEED_UP               = 92,
    RALLY_WAR_TROOP             = 93,
    UPGRADE_VIP                 = 94,
    TIME_ICON                   = 98,
    TASK_EDIT_CITY              = 99,
    TASK_CHAT                   = 100,
    TASK_DEFAULT                = 101,
    MYSTERY_GIFT_OPEN           = 102,
    REMAIM_MISSION              = 103,
    HIDEN_MISSION               = 104,
    TRADE_DISTIANCE             = 105,
    MULTI_GEMS                  = 106,
    PRIVACY_POLICY              = 107,
    BG_DEFAULT                  = 1000,
}

/// <summary>
/// Counts from 1 to 3, so default 0 has no name.
/// </summary>
public enum ICON_SMALL_ID
{
    VIP_CURR_STAGE              = 1,
    VIP_NEXT_STAGE,
    VIP_ICON,
}

/// <summary>
/// Values are explicit and not in declaration order, since EQUIPMENT_MATERIAL_TYPE = 37 comes after
/// EXP = 6000, and 0 has no name.
/// </summary>
public enum ICON_TYPE
{
    BASE_ICON                   = 1,
    HERO_BIG                    = 2,
    TROOPS_ROLE                 = 3,
    BUILDING                    = 4,
    RESOURCE                    = 5,
    RESEARCH                    = 6,
    TROOP                       = 7,
    ITEM                        = 8,
    BUFF_INFO                   = 9,
    CITY_WALL                   = 10,
    KNIGHT                      = 11,
    KNIGHT_POS                  = 12,
    QUEST_DEFAULT               = 13,
    HERO_SMALL                  = 19,
    REPORT_ILLUST               = 30,
    MARCH_TYPE                  = 31,
    EQUIPMENT                   = 32,
    TIP                         = 34,
    EQUIPMENT_CRYSTAL           = 35,
    EQUIPMENT_MATERIAL          = 36,
    MAP_ARROW                   = 39,
    HERO_SKILL                  = 40,
    PLAYER                      = 41,
    ALLIANCE_FLAG_SMALL         = 42,
    ALLIANCE_FLAG_BIG           = 43,
    ALLIANCE_POSITION           = 44,
    ALLIANCE_RELATION           = 50,
    LANGUAGE                    = 52,
    LEVEL                       = 53,
    MAIL_ICON                   = 55,
    REPORT_RESULT               = 56,
    VIP_SMALL                   = 57,
    KNIGHT_MIN_POS              = 58,
    BUFF_SMALL_ICON             = 60,
    REWARD                      = 61,
    TROOP_CATEGORY              = 62,
    BOOKMARK_FLAG               = 63,
    VIP_BIG                     = 64,
    TIME_QUEST                  = 65,
    VIP_BIG_UNACTIVE            = 66,
    BOOKMARK_SELECTED           = 67,
    BOOKMARK_UNSELECT           = 68,
    RESEARCH_CATEGORY_MIN       = 69,
    RESEARCH_CATEGORY           = 70,
    WILD                        = 71,
    REWARD_BIG                  = 72,
    IAP_TITLE                   = 73,
    RESOURCE_MIN_ICON           = 74,
    EQUIPMENT_QUALITY           = 75,
    HONOR_TITLE                 = 76,
    EVENT_TYPE                  = 77,
    VIP_FRAME                   = 78,
    EVENT_FRAME                 = 79,
    EQUIPMENT_SOUL              = 80,
    EQUIPMENT_PARTS             = 81,
    EQUIPMENT_SPECIAL_CRYSTAL   = 82,
    MAP_MONSTER_ICON            = 83,
    EQUIPMENT_SERIES            = 84,
    HERO_SMALL_MAIN             = 85,
    NEW_HAND_GUIDE_PEOPLE       = 86,
    TEXT_BOX_ICON               = 87,
    ALLIANCE_ICON               = 88,
    MAP_NEST_ICON               = 89,
    MAP_THRONE_ICON             = 90,
    MAP_PROVINCE_ICON           = 91,
    RANK_ICON                   = 92,
    MONSTER_SKILL               = 93,
    EQUIPMENT_SUB_SERIES        = 94,
    CITY_ICON                   = 95,
    KVK_RANK_ICON               = 96,
    REPORT_TYPE                 = 100,
    ADV_BG                      = 105,
    LOADING_BG                  = 200,
    LOADING_TITLE               = 201,
    PERSON_ILLUST               = 202,
    EUIPMENT_DEFAULT_TYPE       = 203,
    ATTACK_REPORT_RESULT        = 204,
    ACTION_BUTTON_TYPE          = 205,
    ICON_MORE                   = 206,
    PLAN_EUIPMENT_DEFAULT_TYPE  = 207,
    MAIL_CHARACTER              = 211,
    TRADE_TYPE                  = 212,
    NPC_CHAT                    = 213,
    ACTION_ICON                 = 214,
    ACTION_FOREGROUND           = 215,
    VIP_NUM                     = 216,
    VIP_SAMLL_NUM               = 217,
    EXP                         = 6000,
    EQUIPMENT_MATERIAL_TYPE     = 37,
    ICON_MISSING                = 1000,
    ICON_BG                     = 1001,
    ICON_SMALL                  = 1002,
    VIP_BG_BIG                  = 1003,
    VIP_BG_SMALL                = 1004,
    /// <summary>
    /// Each alias below reuses a value above, e.g. HERO is 2 like HERO_BIG and AMBASSADO_TYPE is
    /// 212 like TRADE_TYPE, so ToString on those numbers may report either name.
    /// </summary>
    HERO = HERO_BIG,
    AVATAR = PLAYER,
    DAILY = TIME_QUEST,
    IAP = IAP_TITLE,
    MAP_TILE = WILD,
    QUALITY_ITEM = EQUIPMENT_QUALITY,
    ARMY_TYPE = TROOP_CATEGORY,
    ALLIANCE_FUNCTION = ALLIANCE_ICON,
    ALLIANCE_REPORT_RESULT = ATTACK_REPORT_RESULT,
    AMBASSADO_TYPE = TRADE_TYPE,
}

public enum JAIL_EXE_POP_TYPE
{
    EXE_PAGE            = 0,
    OTHER_PAGE,
}

public enum JAIL_PAGE_TYPE
{
    JAIL_PAGE           = 0,
    JAIL_DETAIL_PAGE,
}

/// <summary>
/// m_content_list is null until assigned.
/// </summary>
public struct LevelBonus
{
    public string m_title;
    public List<string> m_content_list;
}

public struct LevelType
{
    public int m_level;
    public int m_type;
}

/// <summary>
/// Internal, like MANOR_POP_TYPE and MYSTERYGIGT_STATUS, so it cannot be exposed through public
/// members.
/// </summary>
internal enum MANOR_PAGE_TYPE
{
    MANOR_DETAIL        = 0,
    OCCUPY_DETAIL,
}

internal enum MANOR_POP_TYPE
{
    BUFF_PAGE           = 0,
    ASSIGN_PAGE,
    ABANDON_PAGE,
    THRONE_BUFF_PAGE,
}

public enum MARCH_BUFF_TYPE
{
    IMPROVE_MARCH_NUM   = 0,
    IMPROVE_MARCH_SIZE,
    IMPROVE_MARCH_ITEM,
}

/// <summary>
/// Counts implicitly from REQUIRE = 0 to NOT_NEED = 2.
/// </summary>
public enum MARCH_SELECT_TYPE
{
    REQUIRE             = 0,
    OPTION,
    NOT_NEED,
}

public enum MARKET_STATUS
{
    NOMAL               = 0,
    CAN_AMBASSADO,
    HAVE_VIST,
}

/// <summary>
/// Numbered implicitly from 0 to 19, with BUY_10_GEMS last at 19. Inserting a member anywhere
/// before the end shifts every later value.
/// </summary>
public enum MATEvent
{
    FINISH_FIRST_GUIDE_STAGE                = 0,
    FINISH_ACADEMY_GUIDE_STAGE,
    FINISH_MILITARY_GUIDE_STAGE,
    FINISH_HERO_HALL_GUIDE_STAGE,
    FINISH_LEVEL_UP_KING_SKILL_GUIDE_STAGE,
    FINISH_CONSTRUCT_FORGE_STAGE,
    FINISH_OPEN_DRAGON_CITY,
    FINISH_CONSTRUCT_DRAGON_FORGE,
    FINISH_OCCUPY_RESOURCE,
    FINISH_ASSIGN_HERO_SKILL,
    FINISH_ALL_GUIDE_STAGE,
    OPEN_GAME,
    DAILY_FIRST_OPEN,
    BUY_50_GEMS,
    BUY_100_GEMS,
    BUY_240_GEMS,
    BUY_375_GEMS,
    BUY_665_GEMS,
    BUY_1600_GEMS,
    BUY_10_GEMS,
}

/// <summary>
/// BASE is 3, so FOUTH_SLOT, FIVTH_SLOT and SIXTH_SLOT are 4, 5 and 6, and default 0 has no name.
/// </summary>
public enum MATTER_SLOT
{
    BASE                = 3,
    FOUTH_SLOT,
    FIVTH_SLOT,
    SIXTH_SLOT,
}

/// <summary>
/// Counts implicitly from MATERIAL = 0 to SOUL_JEWEL = 5.
/// </summary>
public enum MATTER_TYPE
{
    MATERIAL            = 0,
    SOUL,
    PARTS,
    CRYSTAL,
    SPECIAL_CRYSTAL,
    SOUL_JEWEL,
}

internal enum MYSTERYGIGT_STATUS
{
    NORMAL              = 0,
    ACC_SET,
    ACC_CLAIM,
}

/// <summary>
/// The limits are plain ints, and nothing checks m_lower_limit_num against m_upper_limit_num.
/// </summary>
public struct MarchSelectLimit
{
    public int m_select_type;
    public int m_lower_limit_num;
    public int m_upper_limit_num;
}

public struct MarketplaceBrief
{
    public int m_transport_limit;
    public float m_cur_tax_rate;
}

/// <summary>
/// m_ebb_list is the only list field and starts null, so a copy of Matter shares only that list
/// with the original.
/// </summary>
public struct Matter
{
    public int m_matter_type;
    public int m_id;
    public string m_name;
    public string m_desc;
    public int m_num;
    public int m_type;
    public int m_level;
    public string m_icon_name;
    public string m_quality_icon;
    public int m_display_order;
    public int m_upgrade_id;
    public int m_series_id;
    public List<EquipBuffBrief> m_ebb_list;
    public int m_cost_time;
    public int m_cost_gold;
    public bool m_can_combine;
}

/// <summary>
/// m_need_list starts null, and m_own_purple_coin defaults to 0.
/// </summary>
public struct MercenaryDetail
{
    public List<TroopBrief> m_need_list;
    public bool m_is_mercenary_open;
    public int m_own_purple_coin;
}

/// <summary>
/// m_sld_close and m_show default to false.
/// </summary>
public struct MoreBrief
{
    public int m_id;
    public string m_desc;
    public string m_icon_name;
    public int m_display_order;
    public string m_plugin_name;
    public bool m_sld_close;
    public bool m_show;
}

public struct MultiDeviceBrief
{
    public int m_id;
    public int m_num;
    public string m_num_icon;
    public string desc;
}

/// <summary>
/// In a default value m_is_valid is false and m_end_time is 0.
/// </summary>
public struct MysteryGift
{
    public bool m_is_valid;
    public long m_end_time;
    public Reward m_reward;
    public int m_status;
}

/// <summary>
/// m_need_list starts null, and both bool flags default to false.
/// </summary>
public struct MysteryShopDetail
{
    public List<Reward> m_need_list;
    public int m_index_num;
    public int m_max_num;
    public int m_tab;
    public long m_refresh_time;
    public int m_refresh_price;
    public int m_own_purple_coin;
    public bool m_is_curpage_vaild;
    public bool m_is_pass_btn_vaild;
}
