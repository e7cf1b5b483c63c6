/// <summary>
/// 任务页面功能类型
/// </summary>
public enum TASK_PAGE_STATUS
{
    /// <summary>
    /// CLOSE is 0, so a default field of this type reads as closed.
    /// </summary>
    CLOSE,
    LIST,
    DETAIL
}
