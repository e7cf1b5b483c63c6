/// <summary>
/// Alias of RallyWarModel.WAR_PAGE for the rally list page state.
/// </summary>
public enum RallyWarStatus
{
    RALLY_WAR_PAGE_LIST_STATE = (int)RallyWarModel.WAR_PAGE,
}
