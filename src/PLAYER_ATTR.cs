/// <summary>
/// Player attributes numbered as resources; GEM is the gem resource id.
/// </summary>
public enum PLAYER_ATTR
{
    GEM = (int)RESOURCE_ID.GEM,
}
