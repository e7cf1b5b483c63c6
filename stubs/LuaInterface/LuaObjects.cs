// Stand-in for uLua (LuaInterface): reference types the game declares, and the Lua function a script hands
// to C# (a MoonSharp closure).
using System;
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public abstract class LuaBase
    {
    }

    public class LuaTable : LuaBase
    {
    }

    public class LuaFunction : LuaBase
    {
        private DynValue m_func;

        public LuaFunction(DynValue func)
        {
            m_func = func;
        }

        public object[] Call(params object[] args)
        {
            return LuaScriptMgr.Run(() => m_func.Function.Call(args), "LuaFunction");
        }
    }
}

public class LuaStringBuffer
{
}

[AttributeUsage(AttributeTargets.All)]
public class NoToLuaAttribute : Attribute
{
}
