/// <summary>
/// One page id, PAGE_MAIN, with the fixed integer value zero.
/// </summary>
public enum FORGE_COMPOSE_PAGE
{
    PAGE_MAIN = 0,
}
