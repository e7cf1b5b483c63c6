/// <summary>
/// Gives the alliance research-cancel case the shared cancel-confirm error code.
/// </summary>
public enum AllianceErrorType
{
    RESEARCH_CANCEL = (int)ERR_CODE.CANCEL_CONFIRM,
}
