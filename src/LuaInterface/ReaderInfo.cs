/*
 * Reader state with sequential layout: the chunk text and a flag set once reading is finished.
 */
using System.Runtime.InteropServices;

namespace LuaInterface
{
	[StructLayout(LayoutKind.Sequential)]
    public struct ReaderInfo
    {
        public string chunkData;
        public bool finished;
    }
}
