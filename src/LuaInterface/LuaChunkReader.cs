/*
 * Delegate that returns the next chunk string, updating ReaderInfo and size through their
 * references.
 */
using System;

namespace LuaInterface
{
	public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);
}
