/*
 * Delegate that reads the value at a Lua stack position and returns it as an object.
 */
using System;

namespace LuaInterface 
{
	internal delegate object ExtractValue(IntPtr luaState, int stackPos);
}
