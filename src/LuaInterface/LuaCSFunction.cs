/*
 * Delegate with the Cdecl convention that takes a Lua state pointer and returns an int.
 */
using System;
using System.Runtime.InteropServices;

namespace LuaInterface
{
	[UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
	public delegate int LuaCSFunction(IntPtr luaState);
}
