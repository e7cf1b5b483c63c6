/// <summary>
/// 任务通知类型
/// </summary>
public enum TASK_NOTI_STATUS
{    
    /// <summary>
    /// Implicit values 0, 1 and 2; inserting a member shifts the later numbers.
    /// </summary>
    NORMAL,
    HAS_NEW,
    FINISH
}
