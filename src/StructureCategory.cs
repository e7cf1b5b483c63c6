/// <summary>
/// Enum with one category, Commandery, equal to 1.
/// </summary>
public enum StructureCategory
{
    Commandery = 1,
}
