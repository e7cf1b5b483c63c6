/// <summary>
/// 称谓类型
/// </summary>
public enum TITLE_TYPE
{
    /// <summary>
    /// Implicit 0 to 3. PROVINCE and THRONE share names with WILD_NORMAL_TYPE but not numbers,
    /// which there are 111 and 112.
    /// </summary>
    PROVINCE,       // 省城
    THRONE,         // 王城
    KING,           // 王者称号
    GOVERNOR        // 郡主称号
}
