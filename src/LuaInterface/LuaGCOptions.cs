namespace LuaInterface
{
	/// <summary>
	/// Lua garbage collector options.  See http://www.lua.org/manual/5.1/manual.html#lua_gc.
	/// </summary>
	public enum LuaGCOptions
	{
		/// <summary>
		/// Declaration order gives the numbers 0 to 7; reordering changes every value.
		/// </summary>
		LUA_GCSTOP, 
		LUA_GCRESTART, 
		LUA_GCCOLLECT, 
		LUA_GCCOUNT, 
		LUA_GCCOUNTB, 
		LUA_GCSTEP, 
		LUA_GCSETPAUSE,
		LUA_GCSETSTEPMUL
	}
}
