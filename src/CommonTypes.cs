/*
 * Declares shared enumerations for logging, bubbles, level-up placement, network and Lua error
 * codes, network request commands, tutorial alliance state and arithmetic operation flags.
 */
using UnityEngine;

public enum LOG_TYPE
{
    DEBUG = 0,
    CB,
    TYPE_COUNT
}
public enum BUBBLE_TYPE
{
    TOP,
    BOTTOM,
    MIDDLE,
    BB_TYPE_1 = 3,
    BB_TYPE_2 = 4,
}

public enum LEVELUPTYPE
{
    TOP = 0,    // 上
    BOTTOM,     // 下
    MIDDLE      // 中
}

public enum NET_ERR_CODE
{
    NONE = 0,
    UNKNOW,
    URL_NULL,
    NET_ERR,
    TIME_OUT,
    END,
}

public enum LUA_ERR_CODE
{
    NONE = 0,
    UNKNOW,
    LUA_FILE_NAME_ERR,
    LUA_SCRIPT_ERR,
    INVALID_CAST_ERR,
    NORMAL_ERR,
    END
}

public enum NET_REQ_CMD
{
    NONE = 0,
    OP_SELF_SET_GEM,
    OP_SELF_SEND_MAIL,
    OP_SELF_SET_RESOURCE,
    CLEAR_ACCOUNT,
    OP_SELF_SET_POS_BUILDING_LV,
    OP_SELF_SET_ALL_BUILDING_LV,
    OP_SET_PLAYER_LV,
    OP_SELF_SET_TROOP,
}

// 新手引导联盟状态
public enum NEWHAND_ALLIANCE_STATUS
{
    HAS_QUIT = 0,
    JOIN_IN,            // 已加入
    NOT_JOIN            // 未加入
}

/// <summary>
/// Each operation takes its own bit, so ALL is 1+2+4+8+16+32 = 63, and an operation is tested for
/// membership with bitwise AND.
/// </summary>
public enum MetaOp
{
    None = 0,
    Add = 1,
    Sub = 2,
    Mul = 4,
    Div = 8,
    Eq = 16,
    Neg = 32,
    ALL = 63,
}
