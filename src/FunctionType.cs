/// <summary>
/// Int constants taken from BUILDING_FUNCTION_TYPE values, for comparing with int function types;
/// STONE and MINE both take the QUARRY value.
/// </summary>
public static class FunctionType
{
    public const int GOLD = (int)BUILDING_FUNCTION_TYPE.HOUSE;
    public const int FOOD = (int)BUILDING_FUNCTION_TYPE.FARM;
    public const int WOOD = (int)BUILDING_FUNCTION_TYPE.LUMBERMILL;
    public const int STONE = (int)BUILDING_FUNCTION_TYPE.QUARRY;
    public const int ORE = (int)BUILDING_FUNCTION_TYPE.MINE;
    public const int MINE = (int)BUILDING_FUNCTION_TYPE.QUARRY;
}
