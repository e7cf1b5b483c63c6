/// <summary>
/// Outcome codes of a requirement check; PASS, zero, means it passed.
/// </summary>
public enum CHECK_REQUIRE_RESULT
{
    PASS = 0,
    GEM = 1,
    NOT_ENOUGH = 2,
    LOCK = 3,
}
