public enum HelpInfoSrcType
{
    /// <summary>
    /// Equals HelpEntryType.BUILDING, because both copy HELP_INFO_SRC_TYPE.BUILDING.
    /// </summary>
    SRC_BUILDING = (int)HELP_INFO_SRC_TYPE.BUILDING,
}
