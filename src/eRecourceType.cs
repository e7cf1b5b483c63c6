/// <summary>
/// Resource kinds reusing RESOURCE_ID numbers, with STONE taken from STRONE and IRON from ORE.
/// </summary>
public enum eRecourceType
{
    GOLD = (int)RESOURCE_ID.GOLD,
    FOOD = (int)RESOURCE_ID.FOOD,
    WOOD = (int)RESOURCE_ID.WOOD,
    STONE = (int)RESOURCE_ID.STRONE,
    IRON = (int)RESOURCE_ID.ORE,
}
