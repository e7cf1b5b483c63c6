// Stand-in for uLua (LuaInterface): the Lua state, here a MoonSharp script.
using System;
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public class LuaState
    {
        internal Script m_script;

        public LuaState()
        {
            // MoonSharp takes the engine stand-in's UnityEngine types for Unity and prints a warning
            // while it sets up its Unity script loader; that loader is never used here.
            System.IO.TextWriter out_writer = Console.Out;
            Console.SetOut(System.IO.TextWriter.Null);
            try
            {
                m_script = new Script();
            }
            finally
            {
                Console.SetOut(out_writer);
            }
            m_script.Options.DebugPrint = s => Console.WriteLine(s);
        }

        public void Close()
        {
            m_script = null;
        }
    }
}
