/// <summary>
/// Test protol
/// </summary>
public static class TestProtol
{
    /// <summary>
    /// One static field shared by every caller; each write replaces the previous buffer.
    /// </summary>
    public static LuaStringBuffer data;
}
