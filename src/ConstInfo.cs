/// <summary>
/// Holds one string constant, FORGE_PACK, with the value "ForgePack".
/// </summary>
public static class ConstInfo
{
    public const string FORGE_PACK = "ForgePack";
}
