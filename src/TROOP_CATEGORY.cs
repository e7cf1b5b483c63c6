public enum TROOP_CATEGORY
{
    /// <summary>
    /// INFANTRY is 0, so a default value reads as infantry.
    /// </summary>
    INFANTRY,  //步兵
    REMOTE,    // 弓兵
    CAVALRY,   // 骑兵
    SIEGE,     // 攻城器械
}
