/// <summary>
/// Enum with one value, SCIENCE_TYPE_NULL, equal to 0.
/// </summary>
public enum ScienceType
{
    SCIENCE_TYPE_NULL = 0,
}
