/// <summary>
/// The type.
/// </summary>
public enum TROOP_TYPE
{
    /// <summary>
    /// TROOP is 0 and FORT 1; a default value reads as TROOP.
    /// </summary>
    TROOP,
    FORT,
}
