/// <summary>
/// What forging an equipment costs.
/// </summary>
public class EquipCost
{
    public long m_cost_gold;
    public long m_cost_gem;
    public int m_cost_time;
}
