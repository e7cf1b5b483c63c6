/*
 * Holds a class Type together with a jagged array of return Type lists.
 */
using System;

namespace LuaInterface
{
    internal struct LuaClassType
    {
        public Type klass;
        public Type[][] returnTypes;
    }
}
