/// <summary>
/// Int constants for mail operations, each copied from MAIL_OPERATE_TYPE except OT_NOT_AVAILABLE,
/// which is fixed at -1.
/// </summary>
public static class operateType
{
    public const int OT_NOT_AVAILABLE = -1;
    public const int OT_READ = (int)MAIL_OPERATE_TYPE.MARK_READ;
    public const int OT_DELETE = (int)MAIL_OPERATE_TYPE.DELETE;
    public const int OT_STAR = (int)MAIL_OPERATE_TYPE.STAR;
    public const int OT_UNSTAR = (int)MAIL_OPERATE_TYPE.UNSTAR;
    public const int OT_COLLECT = (int)MAIL_OPERATE_TYPE.COLLECT_REWARD;
}
