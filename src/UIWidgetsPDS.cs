/*
 * Declares enums and plain data structs, with no methods, that name page kinds, statuses,
 * categories and guide steps and that carry records such as accounts, quests, alliances, adverts
 * and altar history. Every struct is a mutable value type with public fields, so assigning one
 * copies its numbers and string references, while List, Hashtable and object fields stay shared
 * between the copies. Several enums give two names to one number, or skip numbers, so comparisons
 * by value treat aliases as equal. The using directive supplies List<T> for the list fields.
 */
using System.Collections.Generic;


/// <summary>
/// Internal, so this enum is visible only inside its assembly; its LOGIN_PAGE_TYPE is 2 while
/// ACCOUNT_TYPE.LOGIN_PAGE_TYPE is 1, so the same name carries different numbers in different
/// enums.
/// </summary>
internal enum ACCOUNT_INPUT_TYPE
{
    REGIST_PAGE_TYPE = 0,
    FORGET_PAGE_TYPE = 1,
    LOGIN_PAGE_TYPE = 2,
    CHANGE_PAGE_TYPE = 3,
    BINGDING_PAGE_TYPE = 4
}

public enum ACCOUNT_LOGIN_STATUS
{
    /// <summary>
    /// UNKNOW is -1, so default(ACCOUNT_LOGIN_STATUS), being 0, reads as UNREGIST rather than
    /// UNKNOW.
    /// </summary>
    UNKNOW = -1,
    UNREGIST = 0,
    UNACTIVE = 1,
    ACTIVE = 2,
    PASSWORD_CHANGE = 3,
    MULTI_DEVICE_LOGIN = 4
}

internal enum ACCOUNT_POP_TYPE
{
    CHOSE_PAGE_TYPE = 0,
    TIPS_PAGE_TYPE = 1,
    MULTIDEVUCE_PAGE_TYPE = 2,
    WARNING_PAGE_TYPE = 3
}

internal enum ACCOUNT_TYPE
{
    ACCOUNT_PAGE_TYPE = 0,
    LOGIN_PAGE_TYPE = 1
}

public enum ACTION_BUTTON_TYPE
{
    FREE = 0,
    HELP = 1,
    SPEED_UP = 2,
    VIEW = 3,
    VIEW_FIGHTING = 4,
    RECALL = 5,
    CONFIRM = 6,
    WAITING = 7
}

public enum ACTION_CATEGORY
{
    BEGIN = 0,
    BUILD = 1,
    TRAIN = 2,
    MARCH = 3,
    EQUIP = 4,
    /// <summary>
    /// END reuses 4, the value of EQUIP, so END == EQUIP is true and 4 has two names; for such
    /// duplicates Enum.ToString may return either one.
    /// </summary>
    END = 4
}

public enum ACTION_CATEORY_STATUS
{
    NONE = 0,
    FREE = 1,
    HELP = 2
}

public enum ACTION_RELATION
{
    BEGIN = 0,
    /// <summary>
    /// BEGIN and SELF_ACTIVE are both 0, and END is 4, one past ALLIANCE_PASSIVITY, so END - BEGIN
    /// gives the member count 4, unlike ACTION_CATEGORY where END is itself a member.
    /// </summary>
    SELF_ACTIVE = 0,
    SELF_PASSIVITY = 1,
    ALLIANCE_ACTIVE = 2,
    ALLIANCE_PASSIVITY = 3,
    END = 4
}

public enum ACTIVE_QUEST_STATUS
{
    NORMAL = 0,
    FINISHED = 1,
    CLAIMED = 2
}


public enum ADV_STATUS
{
    /// <summary>
    /// INVALID is -1 and NORMAL is 0, so a zero-initialised status reads as NORMAL, not INVALID.
    /// </summary>
    INVALID = -1,
    NORMAL = 0
}

public enum ADV_TYPE
{
    ALLIANCE_ADV,
    IAP_ADV,
    EVENT_ADV
}

public enum AGE
{
    STONE = 0,
    TOOL = 1,
    BRONZE = 2,
    IRON = 3
}

public enum AGE_TYPE
{
    AGE_0 = 0,
    AGE_1 = 1,
    AGE_2 = 2,
    AGE_3 = 3,
    AGE_4 = 4,
    AGE_5 = 5,
    /// <summary>
    /// EURO aliases AGE_2, so AGE_TYPE.EURO == AGE_TYPE.AGE_2 is true; it equals AGE.BRONZE only
    /// after an int cast, since the two enums are distinct types.
    /// </summary>
    EURO = AGE_2,
}

public enum ALLIANCE_ASSISTANCE_CATEGORY
{
    ALL = 0,
    REQUEST = 1,
    /// <summary>
    /// SHARE is 3 with 2 left unused, so (ALLIANCE_ASSISTANCE_CATEGORY)2 is a value with no name.
    /// </summary>
    SHARE = 3
}

public enum ALLIANCE_CHANGE_NAME
{
    NAME = 0,
    NICKNAME = 1
}

public enum ALLIANCE_GIFT_STATUS
{
    NORMAL = 0,
    OPENED = 1,
    CLEARED = 2,
    EXPIRED = 3
}

public enum ALLIANCE_JOIN_FLITER_TYPE
{
    VERIFY = 0,
    NO_VERIFY = 1,
    ALL = 2
}

public enum ALLIANCE_MEMBER_FLITER_TYPE
{
    POSITION = 0,
    LOYALTY = 1,
    FORCE = 2
}

public enum ALLIANCE_POSITION
{
    NONE = 0,
    MEMBER = 1,
    OFFICER = 2,
    VICE_MINISTER = 3,
    MINISTER = 4,
    VICE_CHANCELOR = 5,
    CHANCELLOR = 6,
    /// <summary>
    /// TAMIN aliases MEMBER (1), and LEADER and NUM both alias CHANCELLOR (6), so three names share
    /// the top rank.
    /// </summary>
    TAMIN = MEMBER,
    LEADER = CHANCELLOR,
    NUM = CHANCELLOR,
    /// <summary>
    /// RECON is 7, a value above NUM.
    /// </summary>
    RECON = 7,
}

public enum ALLIANCE_RELATION
{
    NOMAL = 0,
    HOSTILITY = 1,
    APPLY_FRIENDLY = 2,
    FRIENDLY = 3
}

public enum ALTAR_HISTORY_STATUS
{
   EXECUTE_STATUS = 0,
   BE_EXECUTE_STATUS = 1
}

public enum ALTAR_PAGE_STATUS
{
    ALTAR_PAGE = 0,
    EXECUTE_HISTORY_PAGE = 1
}

public enum AL_THRONE_STATUS
{
    NONE = 0,
    FIGHTING = 1,
    OCCUPY = 2
}

public enum ANIM_PREFAB_TYPE
{
    BIRD,
    CLOUD,
}

public enum ARROW_DIRECTION
{
    DEFAULT,
    /// <summary>
    /// DEFAULT is 0 and RIGHT aliases it, so DOWN, LEFT and UP count on as 1, 2 and 3.
    /// </summary>
    RIGHT = DEFAULT,
    DOWN,
    LEFT,
    UP
}

/// <summary>
/// A default AccountInfo has null name and mail and level 0.
/// </summary>
public struct AccountInfo
{
    public string m_player_name;

    public int m_player_level;

    public string m_player_mail;
}

public struct ActionParam
{
    public string m_action_name;

    /// <summary>
    /// Hashtable is a reference type, so copies of an ActionParam share and mutate the same table.
    /// </summary>
    public System.Collections.Hashtable m_action_param;
}

public struct ActionParamBuild
{
    public int m_id;

    public int m_place_id;

    public int m_target_level;
}

public struct ActionParamEquip
{
    public long m_svr_id;

    public int m_game_id;

    public string m_material_list;

    public int m_soul_id;

    public string m_parts_list;

    /// <summary>
    /// The list sits beside the string fields m_material_list and m_parts_list; it is null in a
    /// default instance and shared by struct copies.
    /// </summary>
    public List<Matter> m_mat_list;

    public bool m_is_mystery;
}

public struct ActionParamItem
{
    public int m_id;

    public int m_effect_num;

    public long m_effect_time;

    public int m_buff_id;
}

public struct ActionParamResearch
{
    public int m_id;

    public int m_target_level;
}

public struct ActionParamTroop
{
    public int m_id;

    public int m_num;
}

public struct ActiveQuestGoalItem
{
    public int m_id;

    public int m_status;

    public int m_goal;

    public List<Reward> m_reward_list;
}

public struct ActiveQuestInfo
{
    public int m_user_score;

    public int m_total_score;

    /// <summary>
    /// Both lists are null in a default ActiveQuestInfo, so they must be created before items are
    /// added.
    /// </summary>
    public List<ActiveQuestNormalItem> m_normal_list;

    public List<ActiveQuestGoalItem> m_goal_list;
}

public struct ActiveQuestNormalItem
{
    public int m_id;

    public int m_idx;

    public int m_status;

    public int m_score;

    public string m_title;

    public int m_cur_value;

    public int m_target_value;

    public List<Reward> m_reward_list;
}

public struct AdvDetail
{
    public int m_id;

    public int m_type;

    public int m_status;

    public int m_show_rate;

    public string m_title;

    public string m_content;

    public string m_btn_doc;

    public string m_bg_icon;

    public string m_btn_action;

    public long m_start_time;

    public long m_end_time;

    /// <summary>
    /// Typed as object, so a value type stored here is boxed and must be unboxed to its exact type.
    /// </summary>
    public object m_obj_param;
}

public struct AlMemberInfo
{
    public long m_id;

    public long m_score;

    public string m_name;

    public string m_al_short_name;

    public int m_pos;

    public bool m_exist;
}
public struct AllianceGift
{
    /// <summary>
    /// The nested enum mirrors two ALLIANCE_GIFT_STATUS values by cast, so OPENED is 1 and EXPIRE
    /// is 3; a cast between the enums keeps the number, e.g.
    /// (ALLIANCE_GIFT_STATUS)GIFT_STATUS.EXPIRE is EXPIRED, while 0 and 2 have no name here.
    /// </summary>
    public enum GIFT_STATUS
    {
        OPENED = (int)ALLIANCE_GIFT_STATUS.OPENED,
        EXPIRE = (int)ALLIANCE_GIFT_STATUS.EXPIRED,
    }
    public long m_gift_id;

    public int m_pkg_id;

    public string m_type_desc;

    public string m_desc;

    public string m_icon_name;

    public long m_end_time;

    public bool m_is_expire;

    public bool m_opened;

    public int m_point;

    public int m_display_order;

    public int m_al_status;

    public List<Reward> m_reward_list;
}

public struct AllianceInfo
{
    public int m_svr_id;

    public long m_chancellor_id;

    public long m_al_id;

    public bool m_valid;

    public long m_force_kill;

    public string m_desc;

    public int m_language_id;

    public int m_policy;

    public int m_gift_point;

    public string m_icon_name;

    public string m_short_name;

    public string m_name;

    public string m_chancellor;

    public int m_member_limit;

    public int m_member_num;

    public string m_language;

    public long m_force;

    public int m_al_star;

    public int m_force_rank;

    public int m_troop_kill_rank;

    public int m_flag;

    public int m_relation;

    public bool m_for_newhand;
}

public struct AllianceInviteBrief
{
    public int m_uid;

    public int m_sid;

    public string m_player_icon_name;

    public string m_player_name;

    public int m_force;

    public int m_city_level;

    public int m_hero_level;

    public bool m_invited;
}

public struct AllianceLoyaltyHistory
{
    public string m_user_name;

    public int m_earned;

    public int m_used;
}

public struct AllianceShopPurchaseHistory
{
    public string m_user_name;

    public string m_item_name;

    public int m_num;

    public long m_time;
}

public struct AllianceStoreItem
{
    public int m_id;

    public string m_name;

    public string m_desc;

    public string m_icon_name;

    public int m_total_supply;

    public int m_price;

    public bool m_is_limit;

    public long m_end_time;

    public int m_display_order;

    public int m_star_num;

    public bool m_self_star;
}

public struct AllianceWallMsg
{
    public long m_msg_id;

    public int m_user_id;

    public string m_name;

    public string m_content;

    public long m_time;

    public int m_position;

    public string m_player_icon_name;

    public string m_translate_content;

    public int m_raw_language;

    public bool m_is_top;
}

public struct AltarDetail
{
    /// <summary>
    /// Times here are int, whereas AdvDetail and other structs hold times as long.
    /// </summary>
    public int m_start_time;

    public int m_end_time;

    public int m_cost_time;

    /// <summary>
    /// Null in a default AltarDetail.
    /// </summary>
    public List<BuffInfoBrief> buff_brief_list;

    public int m_hero_level;

    public string m_hero_name;
}

public struct AltarExecuteHistory
{
    public long m_uid;

    public string m_alliance_nickname;

    public string m_player_name;

    public string m_hero_icon_name;

    public string m_hero_small_icon_name;

    public string m_hero_name;

    public int m_hero_level;

    public int m_execute_time;
}

/// <summary>
/// NONE is 3, the last member, so default(AssetType) is ASSETBUNDLE rather than NONE.
/// </summary>
public enum AssetType
{
    ASSETBUNDLE,
    TEXTURE,
    TEXT,
    NONE,
}

public enum BASE_GUIDE_ACTION_TYPE
{
    CLICK_OBJ,
    CLICK_OBJ_BY_ID,
    CLICK_OBJ_BY_GUIDE_TYPE,
    MOVE_CAMERA,
    MOVE_CAMERA_BY_GUIDE_TYPE,
    SHOW_CAPTION,
    MOVE_SCROLL_CAMERA,
    MOVE_SCROLL_PANEL,
    SWITCH_TO_WORLD_MAP
}

public enum BASE_GUIDE_TYPE
{
    /// <summary>
    /// Values are explicit from 100 to 153 with 143 and 145 unused, so adding a member shifts no
    /// other value.
    /// </summary>
    CONSTRUCT_BUILDING = 100,
    UPGRADE_BUILDING = 101,
    UNLOCK_PLACE = 102,
    RESEARCH = 103,
    DAILY_QUEST_FINISH = 104,
    ALLIANCE_QUEST_FINISH = 105,
    VIP_QUEST_FINISH = 106,
    TRAIN_TROOPS = 107,
    TREAT_TROOPS = 108,
    TRAIN_CITYWALL = 109,
    TREAT_CITYWALL = 110,
    VISIT_WORLD_MAP = 111,
    JOIN_ALLIANCE = 112,
    CHECK_MAIL = 113,
    SEND_MAIL = 114,
    CHECK_REPORT = 115,
    USE_ITEMS = 116,
    BUY_GEMS = 117,
    CHANGE_PLAYER_NAME = 118,
    CHANGE_CITY_NAME = 119,
    CHANGE_PLAYER_ICON = 120,
    CHECK_ALLIANCE_HELP = 121,
    ALLIANCE_TRANSPORT = 122,
    ALLIANCE_REINFORCE = 123,
    ALLIANCE_CONSTRUCT = 124,
    ALLIANCE_COMMENT = 125,
    GET_ALLIANCE_CONTRIBUTION = 126,
    SEND_ALLIANCE_MAIL = 127,
    COLLECT_ALLIANCE_GIFT = 128,
    CHECK_WORLD_MAP_TILE = 129,
    GET_RESOURCE = 130,
    ROB_RESOURCE = 131,
    CHANGE_HERO_ICON = 132,
    CHANGE_HERO_NAME = 133,
    UPGRADE_HERO = 134,
    ASSIGN_HERO_SKILLS = 135,
    HERO_WEAR_EQUIPMENT = 136,
    ENHANCE_EQUIPMENT = 137,
    MERGE_EQUIPMENT = 138,
    ABSORB_EQUIPMENT = 139,
    UPGRADE_KNIGHT = 140,
    ASSIGN_KNIGHT = 141,
    ASSIGN_KNIGHT_POSITION = 142,
    KILL_TROOPS_SUM = 144,
    USE_RESOURCE_ITEMS = 146,
    GET_EQUIPMENT = 147,
    COMBINE_MATERIAL = 148,
    UPGRADE_VIP = 149,
    UPGRADING_BUILDING = 150,
    EDIT_CITY = 151,
    QUICK_MOVE_RESEARCH = 152,
    CHAT = 153,
}

// 英雄属性
internal enum BASIC_ABILITY
{
    /// <summary>
    /// Values 0 to 5 are contiguous, so any int in that range casts to a named ability and 6 or
    /// more does not.
    /// </summary>
    ATTACK = 0, //攻击
    DEFENSE = 1, //防护
    HEALTH = 2, //生存
    SPEED = 3, //速度
    UPKEEP = 4,
    LOAD = 5
}

public enum BIG_REWARD_STATUS
{
    NOT_EXTRACTED = 0,
    EXTRACTED = 1
}

public enum BLOCK_HEART_TYPE
{
    NORMAL = 0,
    HEART_BLOCK = 1,
    APPEND_BLOCK = 2
}

public enum BOOKMARK_TYPE
{
    ALL = 0,
    FAVORITE = 1,
    FRIEND = 2,
    ENEMY = 3,
    /// <summary>
    /// SELF is 0x65, which is 101, far outside the 0 to 3 range of the other kinds, so a range
    /// check up to ENEMY leaves SELF out.
    /// </summary>
    SELF = 0x65
}

internal enum BOUNTY_PAGE
{
    MAIN_BOUNTY_PAGE,
    BOUNTY_DETAIL_PAGE
}

public enum BROADCAST_SENIOR_TYPE
{
    IN_SERVER,
    CROSS_SERVER
}

public enum BUFF_BOUNDS_TYPE
{
    BASIC,
    BOUNDS
}

public enum BUFF_CATEGORY
{
    MILITATY,
    ECONOMY,
    OTHER,
    HERO,
    CITY_WALL,
    /// <summary>
    /// ALL is 10 while the other categories run 0 to 4; BUFF_EQUIP_ATTRIBUTE puts ALL at 0, so the
    /// two ALL values differ after an int cast.
    /// </summary>
    ALL = 10
}

public enum BUFF_COMPARE_STATUS
{
    NORMAL,
    UP,
    DOWN,
    /// <summary>
    /// END is 3, one past DOWN, so END gives the count of the three comparison states.
    /// </summary>
    END
}

public enum BUFF_EQUIP_ATTRIBUTE
{
    /// <summary>
    /// ALL is 0, so a default BUFF_EQUIP_ATTRIBUTE means ALL.
    /// </summary>
    ALL,
    ATTACK,
    LIFE,
    DEFEND,
    STRATEGY_TROOP,
    HERO,
    ECONOMY,
    OTHER
}

public enum BUFF_PROFILE_TYPE
{
    /// <summary>
    /// Members count up from 0 with no explicit values, so reordering them changes every number
    /// after the move.
    /// </summary>
    ECONOMY,
    TROOP,
    ALL_TROOP,
    HOSTILE_TROOP,
    HOSTILE_ALL_TROOP,
    MARCHING,
    HERO
}
