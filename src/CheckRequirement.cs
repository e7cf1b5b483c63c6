using System.Collections.Generic;

/// <summary>
/// The result of checking a requirement list.
/// </summary>
public class CheckRequirement
{
    public int m_check_result;
    public ulong m_lack_classify;
    public List<Requirement> m_require_list;
    public int m_time;
}
