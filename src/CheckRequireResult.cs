public enum CheckRequireResult
{
    CHECK_SUCCESS = (int)CHECK_REQUIRE_RESULT.PASS,
    // A function stays locked while a building it requires is lacking.
    CHECK_MEETED = (int)CHECK_REQUIRE_RESULT.LOCK,
}
