/*
 * Plain record filled by ItemModel.GetItemById from design data and the bag's owned counts; it
 * holds no logic.
 */
using System.Collections.Generic;

/// <summary>
/// An item of the shop or the bag.
/// </summary>
public class Item
{
    public int m_id;
    public int m_type;
    public int m_category;
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    /// <summary>
    /// Count held in the bag, and 0 when the bag lists none.
    /// </summary>
    public int m_own;
    public int m_price;
    public int m_sale_price;
    /// <summary>
    /// When true, GetItemNowPrice returns m_sale_price instead of m_price.
    /// </summary>
    public bool m_is_sale;
    public bool m_is_show;
    public int m_loyalty_price;
    public int m_alliancestore_order;
    public int m_function_type;
    public int m_function_last_time;
    public int m_display_order;
    public List<Reward> m_reward_list;
}
