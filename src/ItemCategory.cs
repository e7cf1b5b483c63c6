/// <summary>
/// Values equal their RESOURCE_ID members, so a category converts to and from a resource id by
/// cast.
/// </summary>
public enum ItemCategory
{
    GOLD = (int)RESOURCE_ID.GOLD,
    FOOD = (int)RESOURCE_ID.FOOD,
    WOOD = (int)RESOURCE_ID.WOOD,
    MINE = (int)RESOURCE_ID.STRONE,
    ELEC = (int)RESOURCE_ID.ORE,
}
