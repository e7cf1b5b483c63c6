namespace LuaInterface
{
	/// <summary>
	/// LuaInterface version of the Lua thread status constants
	/// </summary>
	public enum LuaThreadStatus
	{
		/// <summary>
		/// Starts at 1, with no member for 0, so a zero status matches no name.
		/// </summary>
		LUA_YIELD = 1, 
		LUA_ERRRUN, 
		LUA_ERRSYNTAX, 
		LUA_ERRMEM, 
		LUA_ERRERR
	}
}
