/// <summary>
/// Name, position and unlocked block count of the player's city (UserData.GetBaseBasic).
/// </summary>
public struct BaseBasic
{
    public string m_name;
    public Coord m_coord;
    public int m_unlock_block;
}
