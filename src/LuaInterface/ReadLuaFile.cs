/*
 * Delegate that loads a Lua file by name and returns its raw bytes.
 */
namespace LuaInterface
{
    public delegate byte[] ReadLuaFile(string name);
}
