// Stand-in for uLua (LuaScriptMgr): runs Lua chunks and calls global Lua functions through MoonSharp.
using System;
using System.IO;
using LuaInterface;
using MoonSharp.Interpreter;

public class LuaScriptMgr
{
    private static LuaScriptMgr s_instance;

    private LuaState m_lua;

    public static LuaScriptMgr Instance
    {
        get { return s_instance; }
    }

    public LuaScriptMgr()
    {
        s_instance = this;
    }

    public void Start()
    {
        if (m_lua == null)
        {
            m_lua = new LuaState();
        }
    }

    public void Destroy()
    {
        if (m_lua != null)
        {
            m_lua.Close();
            m_lua = null;
        }
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    public object[] DoString(string chunk, string chunk_name = "chunk")
    {
        return Run(() => State().DoString(chunk, null, chunk_name), chunk_name);
    }

    // Runs a Lua file read from disk (path as given: absolute or relative to the working folder).
    public object[] DoFile(string file_name)
    {
        string code = File.ReadAllText(file_name);
        return Run(() => State().DoString(code, null, file_name), file_name);
    }

    public bool IsFuncExists(string name)
    {
        return State().Globals.Get(name).Type == DataType.Function;
    }

    public object[] CallLuaFunction(string name, params object[] args)
    {
        DynValue func = State().Globals.Get(name);
        // A missing global function throws here, while uLua's CallLuaFunction returns null in that
        // case.
        if (func.Type != DataType.Function)
        {
            throw new LuaScriptException("Lua function " + name + " not exists", name);
        }
        return Run(() => State().Call(func, args ?? new object[0]), name);
    }

    private Script State()
    {
        Start();
        return m_lua.m_script;
    }

    internal static object[] Run(Func<DynValue> call, string source)
    {
        DynValue ret;
        try
        {
            ret = call();
        }
        catch (InterpreterException e)
        {
            throw new LuaScriptException(e.DecoratedMessage ?? e.Message, source);
        }
        if (ret.Type == DataType.Tuple)
        {
            object[] values = new object[ret.Tuple.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ret.Tuple[i].ToObject();
            }
            return values;
        }
        return ret.IsVoid() ? new object[0] : new object[] { ret.ToObject() };
    }
}
