/*
 * Delegate that takes a Lua state pointer and returns an int, with no calling-convention
 * attribute.
 */
using System;

namespace LuaInterface 
{
	public delegate int LuaFunctionCallback(IntPtr luaState);
}
