using System.Collections.Generic;

/// <summary>
/// 税率数据
/// </summary>
public struct TaxData
{
    /// <summary>
    /// An int beside a list of float levels; convert before comparing the two.
    /// </summary>
    public int m_cur_tax;                       // 当前税率
    public List<float> m_tax_level_list;        // 税率等级列表
}
