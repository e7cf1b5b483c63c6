/// <summary>
/// 支持的具体cmd
/// </summary>
public enum TEST_CMD
{
    /// <summary>
    /// NONE is 0 and the other values follow declaration order, so inserting a command renumbers
    /// every command below it.
    /// </summary>
    NONE,
    UID,
    AID,
    SID,
    TOKEN,
    CONFIG,
    JS,
    JSMD,
    TEST,

    //thrift
    OPWIN,
    SVR,
    RGT,
    SGT,
    SMSG,
    GEM,
    CLA,    //ab class
    //bundle
    SBL,    //show assets bundle list
    SABL,   //show all from assets tag bundle
    SPL,   //show prefab list, parent tag  
    //res
    GOLD,
    FOOD,
    WOOD,
    STONE,
    IRON,
    TROOP,
    TROOPALL,
    LUA,
    RLOG,
    CLOG,

    //win
    WIN,

    CTL,
    VIEW,
    TOJS,
    TAG,
    STAG,
    DTAG,
    CLS,
    EXIT,
    HELP,
    END,
};
