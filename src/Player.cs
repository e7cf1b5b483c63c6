/// <summary>
/// Enumerations for mail direction, display category, icon, operation scope, operation kind and
/// send route, each counting from zero, so inserting a member before the end shifts every later
/// value.
/// </summary>
public enum MAIL_IO_TYPE
{
    MAIL_RECEIVE,
    MAIL_SEND,
    REPORT,
}

public enum MAIL_DISPLAY_TYPE 
{
    NORMAL = 0,
    ALLIANCE,
    SYSTEM_NOTICE,
    SYSTEM_ACTIVITY,
    SYSTEM_ENCOURAGE,
    SYSTEM_EVENT,
    SYSTEM_HOLIDAY,
    SYSTEM_NEW_PLAYER_AL,
    SYSTEM_ALLIANCE_ENCOURAGE,
    SYSTEM_ALLIANCE_INVITE,
    SUPPORT_HELP,
};

public enum MAIL_ICON
{
    /// <summary>
    /// SUPPORT_HELP is 3 here but 10 in MAIL_DISPLAY_TYPE, so the two enums cannot be cast into
    /// each other.
    /// </summary>
    SYSTEM_NOTICE = 0,
    SYSTEM_ACTIVITY ,
    SYSTEM_HOLIDAY  ,
    SUPPORT_HELP    ,
    EVENT_REWARD    ,
    ALLIANCE        ,
    ALLIANCE_INVITE,

};

public enum MAIL_OP_TYPE
{
    SINGLE,
    MULTI,
};

public enum MAIL_OPERATE_TYPE
{
    MARK_READ,
    DELETE,
    STAR,
    UNSTAR,
    COLLECT_REWARD,
    ACCEPT_INVITE,
};

public enum MAIL_SEND_TYPE
{
    PLAYER_TO_PLAYERS = 0,
    PLAYER_TO_ALLIANCE,
    SYSTEM_TO_PLAYERS,
    SYSTEM_TO_ALLIANCE,
    PLAYER_TO_SUPPORT,
    SUPPORT_TO_PLAYER,
};
