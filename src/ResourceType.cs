/// <summary>
/// Int constants aliasing RESOURCE_ID values, so they can serve as switch cases.
/// </summary>
public static class ResourceType
{
    public const int FOOD = (int)RESOURCE_ID.FOOD;
    public const int WOOD = (int)RESOURCE_ID.WOOD;
    public const int STONE = (int)RESOURCE_ID.STRONE;
    public const int ORE = (int)RESOURCE_ID.ORE;
}
