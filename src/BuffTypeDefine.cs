/// <summary>
/// Integer aliases for buff ids and item function ids, usable where an int is wanted, plus
/// BUFF_10000, the scale of buff values.
/// </summary>
public static class BuffTypeDefine
{
    /// <summary>
    /// Buff values count in 1/10000 for percents; SumBuff in BuffModel multiplies by 100 and
    /// divides by this, so 2500 becomes 25 percent.
    /// </summary>
    public const int BUFF_10000 = 10000;
    public const int ALL_TROOP_LOAD = (int)BUFF_TYPE.TROOP_LOAD;
    public const int TROOP_SPEED = (int)BUFF_TYPE.MARCH_SPEED;
    public const int MARCH_SIZE = (int)BUFF_TYPE.TROOP_SIZE;
    public const int MARCH_SIZE_PERCENT = (int)BUFF_TYPE.EACH_TROOP_SIZE;
    /// <summary>
    /// Unlike its neighbours this is an item function value, not a buff id; so are ALLOW_MARCH_1
    /// and ALLOW_MARCH_2, while ALLOW_MARCH_3 is a buff id.
    /// </summary>
    public const int MARCH_SIZE_ITEM = (int)ITEM_FUNCTION.ADD_TROOP_SIZE;
    public const int MARCH_TEAM_NUM = (int)BUFF_TYPE.QUEUE_NUM;
    public const int ALLOW_MARCH_1 = (int)ITEM_FUNCTION.ADD_QUEUE_MARCH;
    public const int ALLOW_MARCH_2 = (int)ITEM_FUNCTION.ADD_MARCH_QUEUE_SIZE;
    public const int ALLOW_MARCH_3 = (int)BUFF_TYPE.ASSIGN_QUEUE_NUM;
    public const int RALLY_SPEED_PERCENT = (int)BUFF_TYPE.RALLY_WAR_SPEED;
    public const int JOIN_RALLY_ATTACK_MARCH_SPEED = (int)BUFF_TYPE.RALLYWAR_SPEED_UP;
    public const int JOIN_RALLY_REINFORCE_MARCH_SPEED = (int)BUFF_TYPE.RALLYWAR_REINFORCE_SPEED_UP;
    public const int OCCUPY_MARCH_SPEED = (int)BUFF_TYPE.OCCUPY_SPEED_UP;
    public const int ATTACK_MARCH_SPEED = (int)BUFF_TYPE.ATTACK_SPEED_UP;
    public const int REINFORCE_MARCH_SPEED = (int)BUFF_TYPE.TRANSPORT_SPEED_UP;
    public const int LEAGUE_PEACE_TIME = (int)BUFF_TYPE.PEACE_TIME;
    public const int TRANSPORT = (int)BUFF_TYPE.TRANSPORT_LIMIT;
    public const int TRADE_TAX_RATE = (int)BUFF_TYPE.REDUCE_TRANSPORT_RATE;
    public const int AMBASSADO_SPLIT = (int)BUFF_TYPE.MARKET_REQUEST_RESOURCE;
}
