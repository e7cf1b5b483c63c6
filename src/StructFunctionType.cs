/// <summary>
/// Int constants for the FORT and JAIL building function types.
/// </summary>
public static class StructFunctionType
{
    public const int ERROR_PROOF = (int)BUILDING_FUNCTION_TYPE.FORT;
    public const int CAPTURE_DRAGON = (int)BUILDING_FUNCTION_TYPE.JAIL;
}
