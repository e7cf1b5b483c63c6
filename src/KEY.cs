/// <summary>
/// Keys of the Hashtables that Ctls and views pass to each other.
/// </summary>
public static class KEY
{
    public const string TRANS = "trans";
    public const string CLOSE_SOUND = "close_sound";
    public const string ACTION_TYPE = "action_type";
    public const string COMMON_INFO = "common_info";
    public const string FUNCTION_TYPE = "function_type";
    public const string HELP_INFO = "help_info";
    /// <summary>
    /// Values are plain strings, so a literal "id" used as a key reaches the same entry as ID;
    /// MailListInfoCtl adds "id" that way.
    /// </summary>
    public const string ID = "id";
    public const string LV = "lv";
    public const string MAT_BRIEF = "mat_brief";
    public const string RESOURCE_BUILD_BRIEF = "resource_build_brief";
    public const string RESOURCE_NAME = "resource_name";
    public const string REWARD = "reward";
    public const string REWARD_BRIEF = "reward_brief";
    public const string SRC_TYPE = "src_type";
    public const string STATUS = "status";
    /// <summary>
    /// Changing a value changes which entry readers find, while renaming only the constant does
    /// not.
    /// </summary>
    public const string SVR_EQUIP = "svr_equip";
    public const string TYPE = "type";
}
