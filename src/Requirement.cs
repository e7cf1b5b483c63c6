/// <summary>
/// One need of a build, research or training: what is required, how much is owned, and whether it is met.
/// </summary>
public class Requirement
{
    // The codes of REWARD_TYPE: an item 0, a resource 3, a building level 7.
    public enum REQUIRE_TYPE
    {
        PROP = 0,
        RESOURCE = 3,
        BUILDING = 7,
    }

    public int m_type;
    public int m_id;
    public string m_name;
    public string m_icon_name;
    public int m_require;
    public int m_own;
    public bool m_meeted;
    public bool m_is_the_limit;
}
