// Stand-in for uLua (LuaInterface): the exception thrown for Lua syntax and run-time errors.
using System;

namespace LuaInterface
{
    public class LuaScriptException : Exception
    {
        public LuaScriptException(string message, string source) : base(message)
        {
            Source = source;
        }
    }
}
