public static class HelpEntryType
{
    /// <summary>
    /// Same number as HELP_INFO_SRC_TYPE.BUILDING. HospitalCtl passes it to HelpModel.GetHelpInfo.
    /// </summary>
    public const int BUILDING = (int)HELP_INFO_SRC_TYPE.BUILDING;
}
