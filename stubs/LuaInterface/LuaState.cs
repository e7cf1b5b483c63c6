// Stand-in for uLua (LuaInterface): the Lua state, here a MoonSharp script.
using System;
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public class LuaState
    {
        internal Script m_script = new Script();

        public LuaState()
        {
            m_script.Options.DebugPrint = s => Console.WriteLine(s);
        }

        public void Close()
        {
            m_script = null;
        }
    }
}
