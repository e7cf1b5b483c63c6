/// <summary>
/// Under-building types, each taken from UNDER_TYPE (block and grass).
/// </summary>
public enum UNDER_BUILDING_TYPE
{
    type_0 = (int)UNDER_TYPE.BLOCK,
    type_1 = (int)UNDER_TYPE.GRASS,
}
