/// <summary>
/// Forge requirement kinds, mapped onto the Requirement.REQUIRE_TYPE values for building and prop.
/// </summary>
public enum ForgeRequireType
{
    Building = (int)Requirement.REQUIRE_TYPE.BUILDING,
    Material = (int)Requirement.REQUIRE_TYPE.PROP,
}
