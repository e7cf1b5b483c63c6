/// <summary>
/// Integer-backed enums with explicit values and no methods, for error codes, quest, event, guide,
/// help, hero and forge states, UI colors, sound ids and basic-factor keys. Every enum declares int
/// as its underlying type, so a cast to or from int keeps the number unchanged, and an int with no
/// named member still casts without error. Many enums are sparse or hold negative sentinels, so the
/// span between the lowest and highest value is not fully named. Error codes fall in bands near 0,
/// 1000, 10000–10218, 20000–20512 and 40000–40018. Declaration order is not always numeric order:
/// ITEM_LACK (20014) sits before 20011, and 20217 before 20177.
/// </summary>
public enum ERR_CODE : int
{
    SUCCESS = 0,
    CONFIRM_DELETE_MAILS = 8,
    UNEXPECTED = 1000,
    NET_ERROR = 10000,
    TROOP_SLOT_LACK = 10001,
    MARCH_SLOT_LACK = 10004,
    TROOP_OVER_LOADED = 10005,
    LAB_NOT_BUILDED = 10007,
    TEXT_INPUT_INVALID = 10008,
    TROOP_SIZE_ZERO = 10009,
    RECHARGE_FAIL = 10014,
    NO_SCOUT_RESEARCH = 10015,
    BUILD_BUILDING_FIRST = 10018,
    EMPTY_MAIL = 10020,
    ALLIANCE_RESOURCE_ERROR = 10027,
    NO_SELECT_TROOP_ERROR = 10028,
    SAME_NAME_NOT_CHANGE = 10032,
    CAN_NOT_PAY = 10037,
    CAN_NOT_GET_PRODUCT_LIST = 10038,
    MAIL_HAS_INCRRECT_NAME = 10039,
    HEAL_SLOT_LACK = 10043,
    NO_BUILDPLACE = 10075,
    DISK_OVERLOAD = 10096,
    APPLE_NOT_INIT = 10102,
    APPLE_INIT_FAIL = 10103,
    APPLE_PURCHASE_FAIL = 10104,
    SERVER_PURCHASE_FAIL = 10105,
    MAX_MARCH_NUM = 10107,
    MAX_TROOP_NUM = 10108,
    NO_ALLIANCE_MEMBER = 10109,
    APPLE_PURCHASE_CANCEL = 10110,
    NO_HERO = 10111,
    BUILDING_BE_REMOVE = 10113,
    NO_SELECT_RESOURCE = 10114,
    MARKET_LEVEL_LIMIT = 10115,
    MAIL_RECEIVER_NAME_EMPTY = 10116,
    MARCH_SIZE_LIMIT = 10118,
    INVALID_USER_NAME = 10123,
    MAIL_HAS_TOO_MANY_RECEIVERS = 10124,
    HERO_EQUIP_POS_LOCK = 10125,
    NO_EQUIP_OF_THIS_PART = 10126,
    CANCEL_CONFIRM = 10129,
    DESTORY_CANCEL_CONFIRM = 10134,
    AGE_CHANGE_CONFIRM = 10136,
    EDIT_CANCLE_CONFIRM = 10137,
    STAR_MAIL = 10138,
    NO_JOIN_ALLIANCE = 10139,
    CONFIRM_DELETE_MAIL = 10140,
    ALLIANCE_NAME_NICKNAME_EMPTY = 10143,
    ALLIANCE_HAS_REQUEST = 10144,
    NO_BLACKSMITH_FOR_EQUIP = 10145,
    UNCLAIMED_REWARDS_MAIL = 10146,
    ALLIANCE_NICK_NAME_LENGTH = 10148,
    ALLIANCE_PROTMOE_CHANCELLOER = 10149,
    ALLIANCE_DIPLOMACY_NOT_CHANGE = 10150,
    ALLIANCE_REQUEST_EXPIRED = 10151,
    ALLIANCE_VICE_CHANCELLOR_LIMIT = 10152,
    RALLY_REINFORCE_LIMIT = 10153,
    RALLY_PRIVATE_LOCK = 10154,
    COORD_NOT_EXIST = 10155,
    JOIN_ALLIANCE_TO_RALLYWAR = 10156,
    JOIN_ALLIANCE_TO_EVENT = 10157,
    RESOURCE_NOT_OPEN = 10159,
    NO_RESOURCE_BUILDING = 10160,
    NO_BLACKSMITH = 10161,
    NOT_REACH_RESOURCE_AGE = 10162,
    OVER_REINFORCE_LIMIT = 10163,
    LACK_MOVE_SVR_ITEM = 10164,
    RALLY_WAR_CITY_LV = 10165,
    JOIN_ALLIANCE_TO_ATTACK_THRONE = 10166,
    SVR_CHANGE_HAS_MARCH_LIST = 10167,
    SVR_CHANGE_HAS_REINFORCE = 10168,
    SVR_CHANGE_HERO_CAPTURED = 10169,
    SVR_CHANGE_CAPTURE_OTHER_HERO = 10170,
    INPUT_NULL_EMPTY_TEXT = 10171,
    CHOSE_NO_TROOP = 10173,
    PLAYER_ALREADY_HAVE_TITLE = 10175,
    SERVER_NOT_EXIST = 10176,
    NO_EQUIP_TIPS = 10182,
    SVR_CHANGE_JOIN_ALLIANCE = 10183,
    JOIN_ALLIANCE = 10184,
    OVER_MAX_MARCH_DISTACE = 10185,
    RESEARCH_NOT_BUILD = 10186,
    FORGE_NOT_BUILD = 10187,
    CITYWALL_NOT_BUILD = 10188,
    MOVE_CITY_SAME_SVR = 10189,
    COORD_NOT_EXIST_ONE = 10190,
    SERVER_NOT_EXIST_ONE = 10191,
    REINFORCE_NO_EMBASSY = 10192,
    TRANSPORT_NO_MARKET = 10193,
    ADD_MARCH_SIZE_LIMIT = 10194,
    ACTION_TASK_NOT_EXIST = 10195,
    RALLY_WAR_NO_EMBASSY = 10196,
    ALLIANCE_REQUEST_MARKET = 10197,
    CONFIRM_JOIN_ALLIANCE = 10198,
    ALLIANCE_NOTICE_TOP_NUM_MAX = 10200,
    ALLIANCE_NOTICE_CONTENT_EMPTY = 10201,
    BLOCK_SELF = 10202,
    CANNOT_EQUIP_HERO_ESCORT = 10203,
    CANNOT_EQUIP_HERO_DEAD = 10204,
    SVR_MERGE_REINFORCE = 10205,
    CANNOT_ATTACK_PROVINCE = 10206,
    CANNOT_DIPLOMACY = 10207,
    CANNOT_JOIN_ALLIANCE = 10208,
    CANNOT_INVITE = 10209,
    CANNOT_REQUEST_ASS = 10210,
    CANNOT_DISMISS = 10215,
    QUEST_NOT_EXIT = 10217,
    RALLY_ATTACK_IMD = 10218,
    TRANSPORT_COORD_INVALID = 20000,
    ATTACK_COORD_INVALID = 20001,
    REASSIGN_COORD_INVALID = 20002,
    REINFORCE_COORD_INVALID = 20003,
    MOVE_CITY_COORD_INVALID = 20004,
    KNIGHT_UNVAILABEL = 20005,
    PLAYER_NAME_EXIST = 20006,
    TARGET_UNDER_PROTECT = 20007,
    RESOURCE_LACK = 20008,
    GEM_LACK = 20009,
    TROOP_LACK = 20010,
    ITEM_LACK = 20014,
    MAIL_RECEIVER_INVALID = 20011,
    HAS_LOG_IN = 20012,
    POPULATION_LACK = 20013,
    ALLIANCE_NAME_EXIST = 20015,
    YOURSELF_UNDER_PROTECT = 20016,
    GEM_SEQ_NO_INVALID = 20017,
    CAN_NOT_LEAVE_ALLIANCE = 20018,
    POPULATION_OVERLOAD = 20019,
    ALLIANCE_OVERLOAD = 20020,
    HAPPYNESS_OVERLOAD = 20021,
    KNIGHT_EXP_OVERLOAD = 20022,
    NO_DESTROY_ITEM = 20023,
    PLAYER_NAME_RESERVED = 20024,
    TO_END_PEACE_TIME = 20025,
    NOT_IN_ALLIANCE = 20026,
    THE_PALYER_IS_NOT_IN_ALLIANCE = 20027,
    THE_ALLIANCE_NOT_EXIST = 20028,
    HAS_ALLIANCE_ALREADY = 20029,
    NO_EMPTY_SPACE = 20054,
    TARGET_CONSULATE_NOT_EXIST = 20103,
    ALLIANCE_CASTLE_LEVEL_LOWER5 = 20105,
    LOBBIE_ARE_OVER_FLOW = 20106,
    ALREADY_IN_RALLY_WAR = 20107,
    SURE_USE_ITEM = 20116,
    DRAGON_FULL_HP = 20119,
    EQUIP_NOT_ENOUGH_PACKAGE_SLOT = 20128,
    SHUT_DOWN_FUNCTION = 20161,
    DRAGON_HALL_CAPACITY_LIMIT = 20162,
    EQUIP_EVENT_LOAD_FAILED = 20163,
    HAVE_NO_EQUIPMENT = 20164,
    NO_EQUIPMENT_AVAILABLE = 20165,
    NO_EQUIPMENT_PACKAGE = 20172,
    SELF_CONSULATE_NOT_EXIST = 20217,
    NO_RALLY_FIELD = 20177,
    ABSORB_NOT_OPEN = 20512,
    SYS_ERROR = 40000,
    DATA_ERROR = 40001,
    NO_SAVE_PROGRESS = 40002,
    PROGRESS_ALREADY_BOUNG = 40003,
    INVALID_MAIL = 40004,
    MAIL_ALREADY_REGISTED = 40005,
    MAIL_NOT_REGISTED = 40006,
    PASSWORD_ERR = 40007,
    INVALID_LOGIN = 40008,
    NOT_BOUNG_ANY_PROGRESS = 40009,
    NOT_BOUNG_CUR_PROGRESS = 40010,
    REQUEST_EXPIRED = 40011,
    INVALID_REQUEST = 40012,
    MAIL_ALREADY_BOUNG = 40013,
    ENTER_PASSWORD_INCONFORMITY = 40014,
    MAIL_FOMAT_ERR = 40015,
    CHANGE_PASSWORD_SUCCESS = 40016,
    MULTI_DEVICE_LOGIN_ERR = 40017,
    PASSWORD_FORMAT_ERR = 40018,
}

/// <summary>
/// BEGIN (0) and END (7) bound the quest types, but a value between them is not always named: a
/// loop from 1 to 6 would also visit 3, 4 and 5, which have no member.
/// </summary>
public enum ETIMEQUESTTYPE : int
{
    EN_TIME_QUEST_TYPE_BEGIN = 0,
    EN_TIME_QUEST_TYPE_DAILY = 1,
    EN_TIME_QUEST_TYPE_ALLIANCE = 2,
    EN_TIME_QUEST_TYPE_VIP = 6,
    EN_TIME_QUEST_TYPE_END = 7,
}

/// <summary>
/// A field of this type that was never set holds 0, EN_TIME_QUEST_STATUS_UNKOWN; value 4 has no
/// member, so a switch over these names needs a default branch to cover it.
/// </summary>
public enum ETIME_QUEST_STSTUS : int
{
    EN_TIME_QUEST_STATUS_UNKOWN = 0,
    EN_TIME_QUEST_STATUS_WAIT_START = 1,
    EN_TIME_QUEST_STATUS_RUNNING = 2,
    EN_TIME_QUEST_STATUS_FINISH = 3,
    EN_TIME_QUEST_STATUS_AUTO_FINISH = 5,
}

/// <summary>
/// default(EVENT_PAGE) is EVENT_LIST_PAGE (0), not INVALID_PAGE, which is -1, so an unset field
/// reads as the list page rather than as invalid.
/// </summary>
public enum EVENT_PAGE : int
{
    INVALID_PAGE = -1,
    EVENT_LIST_PAGE = 0,
    EVENT_DETAIL_PAGE = 1,
    ALLI_MEMBER_PAGE = 2,
}

/// <summary>
/// Values 0 to 3 pair solo or alliance with one or all, with no gaps; an unset field reads as
/// SOLO_ONE.
/// </summary>
public enum EVENT_REWARD_PAGE_STATUS : int
{
    SOLO_ONE = 0,
    SOLO_ALL = 1,
    ALLIANCE_ONE = 2,
    ALLIANCE_ALL = 3,
}

/// <summary>
/// INVALID is -1, so an uninitialized EVENT_STATUS reads as PREVIEW (0); among the named values, a
/// test such as status &gt;= GOING holds only for GOING and END.
/// </summary>
public enum EVENT_STATUS : int
{
    INVALID = -1,
    PREVIEW = 0,
    GOING = 1,
    END = 2,
}

public enum EVENT_TAB_STATUS : int
{
    EVENT_DETAIL_TAB = 0,
    EVENT_HISTORY_TAB = 1,
}

/// <summary>
/// KVK_THEME jumps to 1001, so the named values are -1, 0, 1, 2 and 1001; an unset field reads as
/// ALLIANCE rather than INVALID.
/// </summary>
public enum EVENT_TYPE : int
{
    INVALID = -1,
    ALLIANCE = 0,
    HARD_PERSONAL = 1,
    PERSONAL = 2,
    KVK_THEME = 1001,
}

/// <summary>
/// Declared internal, so only code in the same assembly can use it; CAN_EXECUTE is 0 and both lack
/// cases are nonzero, so a comparison with 0 separates success from either failure.
/// </summary>
internal enum EXECUTE_STATUS : int
{
    CAN_EXECUTE = 0,
    LACK_LEVEL_SELF = 1,
    LACK_LEVEL_TARGET = 2,
}

/// <summary>
/// Values run without gaps from 0 to 109, so (int)color gives a zero-based index into a 110-entry
/// sequence; the number in a name does not follow the value, e.g. Color_GT_Yellow9 is 32 and
/// Color_GT_Yellow8 is 33.
/// </summary>
public enum EnumColor : int
{
    Color_GT_Black1 = 0,
    Color_GT_Green1 = 1,
    Color_GT_Red1 = 2,
    Color_GT_White1 = 3,
    Color_GT_White2 = 4,
    Color_GT_Brown1 = 5,
    Color_GT_Brown2 = 6,
    Color_GT_Brown3 = 7,
    Color_GT_Brown4 = 8,
    Color_GT_Brown5 = 9,
    Color_GT_Brown6 = 10,
    Color_GT_Grey1 = 11,
    Color_GT_Violet = 12,
    Color_GT_Blue1 = 13,
    Color_GT_Blue2 = 14,
    Color_GT_Yellow1 = 15,
    Color_GT_Yellow2 = 16,
    Color_GT_Green2 = 17,
    Color_GT_Red2 = 18,
    Color_GT_Black2 = 19,
    Color_GT_Black3 = 20,
    Color_GT_White3 = 21,
    Color_GT_White4 = 22,
    Color_GT_Yellow3 = 23,
    Color_GT_White5 = 24,
    Color_GT_Yellow4 = 25,
    Color_GT_Yellow5 = 26,
    Color_GT_White6 = 27,
    Color_GT_White7 = 28,
    Color_GT_White8 = 29,
    Color_GT_White9 = 30,
    Color_GT_Black9 = 31,
    Color_GT_Yellow9 = 32,
    Color_GT_Yellow8 = 33,
    Color_GT_Yellow7 = 34,
    Color_GT_Yellow10 = 35,
    Color_GT_Green3 = 36,
    Color_GT_EVENT = 37,
    Color_GT_Red3 = 38,
    Color_GT_Red4 = 39,
    /// <summary>
    /// From Basic (40) onward the names stop using the Color_GT_ prefix, but the numbering
    /// continues unbroken through BtnNormal (109).
    /// </summary>
    Basic = 40,
    Button = 41,
    Coordinate = 42,
    ListItemTitle = 43,
    ListItemDesc = 44,
    InputText = 45,
    TabSelected = 46,
    TabUnselected = 47,
    TimeCountDown = 48,
    WindowTitle = 49,
    BuildingOwnedNotMeet = 50,
    BuildingItemNotMeet = 51,
    BuildingResourceNotMeet = 52,
    Skilllock = 53,
    SkillUnlock = 54,
    SkillFullLevel = 55,
    ChatPrivate = 56,
    ChatPersonal = 57,
    Suit_Buff = 58,
    Black = 59,
    Blue = 60,
    Cyan = 61,
    Gray = 62,
    Orange = 63,
    Red = 64,
    Violet = 65,
    White = 66,
    Yellow = 67,
    TurkeyGreen = 68,
    LightYellow = 69,
    DarkBlue = 70,
    LightOrange = 71,
    Color_Ochre = 72,
    Color_Brown = 73,
    Color_Brown_1 = 74,
    Color_Brown_2 = 75,
    Color_Deep_Red = 76,
    Color_Green = 77,
    Color_Brown_3 = 78,
    Color_Grey = 79,
    Color_Grey_2 = 80,
    Color_Red = 81,
    Color_Red_1 = 82,
    Color_Blue = 83,
    Color_Yellow = 84,
    Color_Yellow_1 = 85,
    Color_Deep_Yellow = 86,
    Color_Light_Yellow_2 = 87,
    Color_Orange = 88,
    Color_Green_2 = 89,
    Color_Violet = 90,
    Color_Violet_1 = 91,
    Color_BigRed = 92,
    Color_DeepGrey = 93,
    Color_Grey_3 = 94,
    Color_Green_3 = 95,
    Color_Orange_1 = 96,
    Color_Blue_1 = 97,
    Color_Yellow_2 = 98,
    Color_Grey_4 = 99,
    Color_Yellow_3 = 100,
    Color_Yellow_5 = 101,
    Color_Promote_green = 102,
    Color_Yellow_6 = 103,
    Color_Purple = 104,
    Color_Big_Yellow = 105,
    Color_Violet_2 = 106,
    Color_GT_Blue3 = 107,
    BtnClick = 108,
    BtnNormal = 109,
}

/// <summary>
/// Only two members; an unset field holds MOVE (0).
/// </summary>
public enum EnumEditMode : int
{
    MOVE = 0,
    ERASE = 1,
}

/// <summary>
/// none is 5, the last value, not 0: an unset EnumErrType reads as name_empty_err, so code that
/// means no error has to assign none explicitly.
/// </summary>
public enum EnumErrType : int
{
    name_empty_err = 0,
    name_short_err = 1,
    name_sp_char_err = 2,
    name_length_err = 3,
    mail_reciever_empty = 4,
    none = 5,
}

/// <summary>
/// Sound ids with gaps (3, 8–23, 25–29, 31–40 and 44–47 have no member); none is 0 and is what an
/// unset field holds.
/// </summary>
public enum Enum_Music : int
{
    none = 0,
    main_scene1 = 1,
    main_scene2 = 2,
    world_scene = 4,
    start_music = 5,
    o_comming_attack = 6,
    a_normal_click = 7,
    m_war_win = 24,
    people_talk_music = 30,
    building_moving = 41,
    building_place = 42,
    building_pickup = 43,
    equipment_smelt_end = 48,
    free = 49,
    jianzao = 50,
    wancheng = 51,
    cuihui = 52,
    duanzao = 53,
    xunlian_1 = 54,
    xunlian_2 = 55,
    kill = 56,
    zengcha = 57,
    faqizhand = 58,
    zhandguoc = 59,
    zhandover = 60,
    jishachengg = 61,
    zhiliaokais = 62,
    lingq_1 = 63,
    lingq_2 = 64,
    lingq_3 = 65,
    shuaxinrenwu = 66,
    zhiliaojiesu = 67,
    shiyongbuff = 68,
    herojiadian = 69,
    shifanghero = 70,
    vipjiadian = 71,
    goumaichengg = 72,
    renwwanc = 73,
    kaisyanjiu = 74,
    lianmbangz = 75,
    tongyong = 76,
    heroshengji = 77,
    shidaiguodu = 78,
    taskwanc = 79,
    guangb = 80,
    sgouji = 81,
    xiaolaba = 82,
    danzaokais = 83,
    cailiaorongh = 84,
    putdianj_1 = 85,
    putdianj_2 = 86,
    baoshisasa = 87,
    putdianj_3 = 88,
    VIPdianji = 89,
    putdianj_4 = 90,
    diansumu = 91,
    dianjianzhu = 92,
    dianren = 93,
    qiehuan = 94,
    mail = 95,
    zdspeedup = 96,
    qingchu = 97,
    herofaqizhand = 98,
}

/// <summary>
/// Four forge actions numbered 0 to 3 without gaps; an unset field reads as ABSORB.
/// </summary>
public enum FORGE_ACTION_TYPE : int
{
    ABSORB = 0,
    MERGE = 1,
    COMBINE = 2,
    UPGRADE = 3,
}

/// <summary>
/// Internal to the assembly; values 0 to 6 with no gaps, and an unset value is FUNC_OPEN_TRADE.
/// </summary>
internal enum FUNC_OPEN_TYPE : int
{
    FUNC_OPEN_TRADE = 0,
    FUNC_OPEN_ACHIEVEMENT = 1,
    FUNC_OPEN_MYSTERY_SHOP = 2,
    FUNC_OPEN_MYSTERY_SHOP_BUY_SOLDIERS = 3,
    FUNC_OPEN_MAIN_SCENE_BUBBLE = 4,
    FUNC_OPEN_MAIN_SCENE_MAP_CLICK = 5,
    FUNC_OPEN_TOP_LEVEL_BONUS = 6,
}

/// <summary>
/// Keys for basic factors, sparse between 0 and 148: for example 1, 2, 4, 6, 8, 9 and 108–144 have
/// no member, so code cannot step through the range assuming each int names a factor.
/// </summary>
public enum GAME_BASIC_FACTOR : int
{
    ALLIANCE_HELP_BONUS_FUND = 0,
    ALLIANCE_LOYALTY_EVERY_INTERVAL = 3,
    FIRST_JOIN_ALLIACNCE_GEM = 5,
    ALLIANCE_MEMBER_MAX_NUM = 7,
    FUEL_BASE_PRODUCTION = 10,
    OIL_BASE_PRODUCTION = 11,
    IRON_BASE_PRODUCTION = 12,
    CASH_BASE_PRODUCTION = 13,
    URANIUM_BASE_PRODUCTION = 14,
    TITANNIUM_BASE_PRODUCTION = 15,
    EXP_PER_BUILDING_TIME = 16,
    EXP_PER_TRAIN_TIME = 17,
    RESOURCE_PER_GEM = 18,
    MAX_RESEARCH_LEVEL = 21,
    WAR_DEFENSE_FACTOR = 22,
    DEFAULT_TROOP_NUM = 24,
    ALLIANCE_CREATE_CASTLE_LEVEL = 25,
    PEACE_TIME_LAST = 26,
    BROKE_PROTECTED_LEVEL = 29,
    SHOW_GUIDE_BTN = 31,
    SHOW_QUEST_GUIDE = 32,
    MAX_INSTANT_GEM = 33,
    FREE_INSTANT_TIME = 37,
    EQUIPMENT_UNLOCK_LEVEL_WIDGET2 = 39,
    LOTTERY_OPENALL_GEM_COST = 42,
    LOTTERY_STONE_COST = 43,
    CHANG_ALLI_FLAG_GEMS = 46,
    DAILY_TASK_LIMIT = 47,
    RESOURCES_COLLECT_INTERVAL = 48,
    RESOURCES_COLLECT_PROP = 49,
    GEM_COLLECT_INTERVAL = 50,
    GEM_COLLECT_NUM = 51,
    CHANGE_ALLIANCE_NAME_PRICE = 52,
    CHANGE_ALLIANCE_NICKNAME_PRICE = 53,
    PROTECT_REMOVE_AGE = 54,
    HERO_MUTI_ATTACK_INTEVAL = 55,
    HERO_DEFAULT_ATTACK = 56,
    HERO_DEFAULT_MUTI_ATTACK = 57,
    HERO_DEFAULT_CRIT_RATIO = 58,
    HERO_DEFAULT_ENERGY = 59,
    HERO_DEFAULT_RECOVER_SPEED = 60,
    HERO_CRIT_ATTACK_BUFF = 61,
    HERO_DEFAULT_SPEED = 62,
    RALLY_WAR_CITY_LV = 63,
    RALLY_WAR_SLOT_LIMIT = 64,
    RALLY_WAR_TROOP_LIMIT = 65,
    MAX_THRONE_TROOP = 66,
    MAX_PROVINCE_TROOP = 67,
    HERO_CAPTURE_AUTO_RELEASE_TIME = 68,
    HERO_CAPTURE_CHANCE = 69,
    MANOR_FIGHTING_CONTINUE_TIME = 70,
    MANOR_PEACE_TIME = 71,
    ALLIANCE_CHANCELLOR_NUM_LIMIT = 72,
    ALLIANCE_VICE_CHANCELLOR_NUM_LIMIT = 73,
    ALLIANCE_MINISTER_NUM_LIMIT = 74,
    ALLIANCE_VICE_MINISTER_NUM_LIMIT = 75,
    ALLIANCE_MEMBER_NUM_LIMIT = 76,
    LOTTERY_COST_GEMS = 77,
    LOTTERY_COST_GEMS_TEN = 78,
    HERO_ATTACK_EXP_WIN = 79,
    HERO_ATTACK_EXP_FALSE = 80,
    MAX_MARCH_SIZE = 81,
    CONSUME_GEM_REMIND = 82,
    TASK_HIDE_CASTLE_LAVEL = 83,
    RANK_SHOW_MAX_NUM = 84,
    RANK_DRAG_SHOW_NUM = 85,
    RANK_REQUEST_NUM = 86,
    CB_LOG = 87,
    ALLIANCE_INVITE_NEED_LEVEL = 92,
    NEWHAND_ALLIANCE_MEMBER_MAX_NUM = 93,
    ALLIANCE_REQUEST_INTERVAL_TIME = 94,
    ALLIANCE_SEND_AD_GEMS = 96,
    BROADCAST_MEDIUM_PLAYTIME = 97,
    BROADCAST_MEDIUM_STAYTIME = 98,
    BROADCAST_MEDIUM_CLICK_STAYTIME = 99,
    BROADCAST_SENIOR_STAYTIME = 100,
    BROADCAST_REFRESH_INTERVAL = 101,
    UNLOCK_EQUIP_PACK_GRIDE = 102,
    ALLIANCE_REQUEST_VAILD_TIME = 104,
    ALLIANCE_TOP_MAX = 106,
    HERO_PLAN_MAX_NUM = 107,
    /// <summary>
    /// The last four keys jump from 107 straight to 145–148.
    /// </summary>
    DESERT_FIRE_SMALL = 145,
    DESERT_FIRE = 146,
    NORMAL_FIRE_SMALL = 147,
    NORMAL_FIRE = 148,
}

/// <summary>
/// OWN is 0, so it is what an unset field of this type holds.
/// </summary>
public enum GOAL_TYPE : int
{
    OWN = 0,
    OPRATE = 1,
}

/// <summary>
/// BOTH is 2, a separate value and not MAINBASE | BRANCHBASE, which is 0 | 1 = 1, the same as
/// BRANCHBASE; checking for both bases therefore means comparing with BOTH by equality, not masking
/// bits.
/// </summary>
public enum GUIDEBASE : int
{
    MAINBASE = 0,
    BRANCHBASE = 1,
    BOTH = 2,
}

/// <summary>
/// Same layout as GUIDEBASE: BOTH is its own value 2, so a test for the world map compares with
/// WORLDMAP or BOTH rather than using bit flags.
/// </summary>
public enum GUIDESCENETYPE : int
{
    MAINSCENE = 0,
    WORLDMAP = 1,
    BOTH = 2,
}

/// <summary>
/// Action kinds 0 to 5 without gaps; NORMAL_GUIDE is what an unset field holds.
/// </summary>
public enum GUIDE_ACTION_TYPE : int
{
    NORMAL_GUIDE = 0,
    CLICK_OFJ = 1,
    MOVE_MAIN_SCENE_CAMERA = 2,
    MOVE_WORLD_SCENE_CAMERA = 3,
    MOVE_SCROLL_CAMERA = 4,
    SHOW_ANIMATION = 5,
}

/// <summary>
/// Two directions; VERTICAL is 0 and the default.
/// </summary>
public enum GUIDE_SCROLL_CAMERA_DIRECTION : int
{
    VERTICAL = 0,
    HORIZONTAL = 1,
}

/// <summary>
/// NO_GUID is 0, so an unset guide type means no guide; the other types run 1 to 6.
/// </summary>
public enum GUIDE_TYPE : int
{
    NO_GUID = 0,
    REGIST_USER = 1,
    RESEARCH = 2,
    TRAINING = 3,
    KNIGHT = 4,
    OCCUPY_RESOURCE = 5,
    ASSIGN_HERO_SKILL = 6,
}

/// <summary>
/// Three levels 0 to 2; NORMAL is the default of an unset field.
/// </summary>
public enum GUIDE_UI_TYPE : int
{
    NORMAL = 0,
    MIDDLE = 1,
    ADVANCED = 2,
}

/// <summary>
/// Areas is 0 and the default of an unset field; the members follow in order up to Tags (6).
/// </summary>
public enum GraphDebugMode : int
{
    Areas = 0,
    G = 1,
    H = 2,
    F = 3,
    Penalty = 4,
    Connections = 5,
    Tags = 6,
}

/// <summary>
/// Three values 0 to 2; UnityThread is 0 and so the default.
/// </summary>
public enum GraphUpdateThreading : int
{
    UnityThread = 0,
    SeparateThread = 1,
    SeparateAndUnityInit = 2,
}

/// <summary>
/// Two bands share this type, 1000–1006 and 0–50 (with gaps at 32–35 and 37–42), plus NONE at -1;
/// an unset field reads as ALLIANCE (0), not NONE.
/// </summary>
public enum HELP_INFO_SRC_TYPE : int
{
    BUILDING = 1000,
    RESEARCH = 1001,
    SKILL = 1002,
    CRYSTAL = 1003,
    EQUIPMENT = 1004,
    RESOURCE_WILD = 1005,
    MONSTER_SKILL = 1006,
    /// <summary>
    /// Numbering restarts at 0 here, below the 1000 band declared above it, so declaration order is
    /// not numeric order.
    /// </summary>
    ALLIANCE = 0,
    ALLIANCE_STORE = 1,
    ALLIANCE_CATALOG = 2,
    ALLIANCE_GIFTS = 3,
    ALLIANCE_HELP = 4,
    DAILY_QUEST = 5,
    ALLIANCE_QUEST = 6,
    VIP = 7,
    RANK = 8,
    ALLIANCE_RANK = 9,
    HOW_TO_PLAY = 10,
    HERO_SKILLS = 11,
    MATERIAL_LOTTERY = 12,
    FORGE_NORMAL = 13,
    FORGE_SOUL = 14,
    FORGE_COMPOSE = 15,
    COMBINATION = 16,
    BUILDING_WATCHTOWER = 17,
    RESEARCH_32 = 18,
    WILD_RESOURCE_STATION = 19,
    WILD_EMPTY_SPACE = 20,
    ACTIVE_QUEST = 21,
    LOTTERY = 22,
    ACTIVITY_LOTTERY = 23,
    TASK = 24,
    THRONE_TILE = 25,
    THRONE_DETAIL = 26,
    PROVINCE_TILE = 27,
    PROVINCE_DETAIL = 28,
    MONSTER = 29,
    MONSTER_NEST = 30,
    PLAYER_INFO = 31,
    BOOST_HELP = 36,
    RALLY_WAR = 43,
    HERO_DESC = 44,
    ALLIANCE_INVITE = 45,
    ALLIANCE_ASSISTANCE = 46,
    BOUNTY_INFO = 47,
    MYSTERY_SHOP = 48,
    GREENSEER_SATTUS = 49,
    THEME_EVENT = 50,
    NONE = -1,
}

/// <summary>
/// Four display kinds 0 to 3, each with a second name below.
/// </summary>
public enum HELP_INTO_DISPLAY_TYPE : int
{
    TXT_ONLY = 0,
    LEVEL_SINGLE = 1,
    LEVEL_MUTI = 2,
    LEVEL_EQUIPMENT = 3,
    /// <summary>
    /// These four are aliases: TEXT equals TXT_ONLY (0), BUILD equals LEVEL_SINGLE (1), BUILD_1
    /// equals LEVEL_MUTI (2), EQUIPMENT equals LEVEL_EQUIPMENT (3). A switch cannot list both names
    /// of one value as separate cases, and ToString on such a value may return either name.
    /// </summary>
    TEXT = TXT_ONLY,
    BUILD = LEVEL_SINGLE,
    BUILD_1 = LEVEL_MUTI,
    EQUIPMENT = LEVEL_EQUIPMENT,
}

/// <summary>
/// Four values 0 to 3; SELF is 0 and is what an unset field holds.
/// </summary>
public enum HERO_EQUIP_TYPE : int
{
    SELF = 0,
    AL_MEMBER = 1,
    AL_REQUEST = 2,
    OTHER = 3,
}

/// <summary>
/// NORMAL is 0 and the default of an unset field; values 0 to 5 have no gaps.
/// </summary>
public enum HERO_STATUS : int
{
    NORMAL = 0,
    MARCHING = 1,
    DEAD = 2,
    BEING_ESCORT = 3,
    WAIT_KILL = 4,
    WAIT_RELEASE = 5,
}
