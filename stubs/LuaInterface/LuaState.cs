// Stand-in for uLua (LuaInterface): the Lua state, here a MoonSharp script, with uLua's `luanet`.
using System;
using System.Reflection;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;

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

            // Objects reach scripts with their members; a Lua function passed to C# arrives as a LuaFunction.
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
            Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Function, typeof(LuaFunction), v => new LuaFunction(v));

            // luanet['Name'] is the C# type of that full name: its static members, and a call makes one.
            Table luanet = new Table(m_script);
            luanet.MetaTable = new Table(m_script);
            luanet.MetaTable["__index"] = DynValue.NewCallback((ctx, args) => ImportType(args[1].CastToString()));
            m_script.Globals["luanet"] = luanet;
        }

        private DynValue ImportType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = name != null ? assembly.GetType(name) : null;
                if (type == null)
                {
                    continue;
                }
                DynValue static_type = UserData.CreateStatic(type);
                DynValue ctor = static_type.UserData.Descriptor.Index(m_script, null, DynValue.NewString("__new"), true);
                Table proxy = new Table(m_script);
                proxy.MetaTable = new Table(m_script);
                proxy.MetaTable["__index"] = static_type;
                proxy.MetaTable["__call"] = DynValue.NewCallback((ctx, args) => m_script.Call(ctor, args.GetArray(1)));
                return DynValue.NewTable(proxy);
            }
            return DynValue.Nil;
        }

        public void Close()
        {
            m_script = null;
        }
    }
}
