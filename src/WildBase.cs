/*
 * Base data for a wild tile. Its int fields hold codes for the tile type, the reward and content
 * rules, the lottery rule and the energy-cost rule. The record also holds a reward list and the
 * icon and background names.
 */
using System.Collections.Generic;

public struct WildBase
{
    public int m_server_tile_type;//WILD_NORMAL_TYPE
    public int m_reward_get_way;

    public int m_tile_content_type;
    public int m_tile_content_get_way;
    public int m_tile_lottery_get_way;
    public int m_tile_cost_energy_way;
    public List<Reward> m_reward_list;
    public string m_icon_name;
    public string m_background_name;

}
