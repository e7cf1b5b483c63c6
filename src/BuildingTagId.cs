/// <summary>
/// Building tag ids; only TAG_NON, with value -1, is declared.
/// </summary>
public enum BuildingTagId
{
    TAG_NON = -1,
}
