/// <summary>
/// Enum with one page state, RALLYLOCK_PAGE_STATE, equal to 0.
/// </summary>
public enum RallyLockPageStatus
{
    RALLYLOCK_PAGE_STATE = 0,
}
