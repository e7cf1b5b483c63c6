/// <summary>
/// 称谓名额
/// </summary>
public struct TitleSpace
{
    /// <summary>
    /// Free places are m_sum minus m_used; for example, 5 used of 8 leaves 3.
    /// </summary>
    public int m_used;      // 已使用
    public int m_sum;       // 总数
}
