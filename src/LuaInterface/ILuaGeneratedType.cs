namespace LuaInterface
{
	/// <summary>
	/// Implemented by generated proxies to expose the encapsulated type
	/// </summary>
	public interface ILuaGeneratedType
	{
		/// <summary>
		/// Returns the LuaTable that sits behind a generated proxy.
		/// </summary>
		LuaTable __luaInterface_getLuaTable();
	}
}
