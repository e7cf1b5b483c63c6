/// <summary>
/// Numbers four members from one, so default value 0 has no name.
/// </summary>
public enum LuaEnumType
{
    AAA = 1,
    BBB,
    CCC,
    DDD
};
