/// <summary>
/// 任务状态
/// </summary>
public enum TASK_STATUS
{
    /// <summary>
    /// Each value is a single bit, so states can be OR-ed together. NORMAL is 1, not 0, so a zeroed
    /// field matches no state.
    /// </summary>
    NORMAL              = 1 << 0,       //  默认状态
    PROGRESS_UPDATE     = 1 << 1,       //  单任务进度变化
    NEW                 = 1 << 2,       //  新出现的任务
    NEW_UPDATE          = 1 << 3,       //  新任务进度变化
}
