// Stand-in for uLua (LuaInterface): reference types the game declares but never calls into.
using System;

namespace LuaInterface
{
    public abstract class LuaBase
    {
    }

    public class LuaTable : LuaBase
    {
    }
}

public class LuaStringBuffer
{
}

[AttributeUsage(AttributeTargets.All)]
public class NoToLuaAttribute : Attribute
{
}
