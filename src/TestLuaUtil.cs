/*
 * Runs a Lua test script from a TestLuaScript folder under the persistent data path and returns
 * the string produced by its LuaTestFunc. Constructing the class creates the folder and writes the
 * embedded sample script there if it is missing. Run locates the script file and loads it into the
 * shared LuaScriptMgr only when needed. It then calls LuaTestFunc and turns any exception into an
 * error code and message. Callers read those afterwards through GetErrCode and GetErrString, each
 * of which clears its value once read.
 */
using UnityEngine;
using LuaInterface;
using System;
using Debug = UnityEngine.Debug;


public class TestLuaUtil {

	/// <summary>
	/// Taken from the singleton once, when the object is constructed, and never re-read afterwards.
	/// </summary>
	LuaScriptMgr m_lua_mgr = LuaScriptMgr.Instance;

	LUA_ERR_CODE m_last_err_code = LUA_ERR_CODE.NONE;
	string m_last_err_str = string.Empty;
	/// <summary>
	/// Normalized name of the last script passed to DoString; it starts empty, so the first Run
	/// always loads its script.
	/// </summary>
	string m_loaded_script_name = string.Empty;

	// ======= sample =========
	const string m_test_sample = @"

MdUtil = luanet['MdUtil'];
TestUtil = luanet['TestUtil'];
TestExtension = luanet['TestExtension'];
UICameraManeger = luanet['UICameraManeger'];
Util = luanet['Util'];
MonoBehaviour = luanet['UnityEngine.MonoBehaviour'];
DocmData = luanet['DocmData'];
MsgManager = luanet['MsgManager'];
TimerManager = luanet['TimerManager'];
WindowManager = luanet['WindowManager'];
TransContainer = luanet['TransContainer'];

--what's the hell,can not use
--module(""TestSample"", package.seeall)

--domen by Rowan @ 2016.03.19
--1.log to CMDTest
--2.Get MessageData
--3.Get Ctl/View privite/public data
--4.Get prefab data
local m_window_data;
local m_mianscene_data;
local m_window_get_time;
local m_mainscene_get_time;

function get_window_data(hash_param)
	-- body
	-- get ctl/view message data
	if (hash_param:Contains(""gift"")) then
		m_window_data = hash_param[""gift""];
		m_window_get_time = TimerManager.GameTime();
	end
end

function get_mainscene_data(hash_param)
	-- body
	-- get ctl/view message data
	if (hash_param:Contains(""gift"")) then
		m_mianscene_data = hash_param[""gift""];
		m_mainscene_get_time = TimerManager.GameTime();
		LuaLog(""m_mianscene_data update! time = ""..m_mainscene_get_time);
	end
end

function LuaLog(log)
	-- body
	-- log to CMD_uiwindow
	TestUtil.LuaCallback(log);
end

function LuaTestFunc()
	--output message data
	local ret_str = """";
	if(m_window_data ~= nil) then
		ret_str = ret_str ..  ""MysteryGift:time = ""..m_window_data.m_end_time..""(get_time = ""..m_window_get_time.."")\r\n"";
	end
	if(m_mianscene_data ~= nil) then
		ret_str = ret_str ..  ""Main:time = ""..m_mianscene_data.m_end_time..""(get_time = ""..m_mainscene_get_time.."")\r\n"";
	end
	ret_str = ret_str .. ""now_time = ""..TimerManager.GameTime()..""\r\n"";

	--get ctl/view private/public data
	--warning:when test , you must keep the ""MysteryGift_uiwindow"" is opening
	local trans = WindowManager.GetPluginTrans(""MysteryGift"",false);
	local ctl = trans:GetComponent(""MysteryGiftCtl"");
	local target_data = TestExtension.GetFieldValue(ctl,""m_mystery_gift"");

	if(target_data ~= nil) then
		ret_str = ret_str .. ""ctl:time = ""..target_data.m_end_time..""\r\n"";
	else
		ret_str = ret_str .. ""ctl:target_data nil!""..""\r\n"";
	end

	--get prefab data
	local m_ui_container = TransContainer(trans);
	local uilabel = m_ui_container[trans][""mystery_gift_page""][""info_root""][""title_desc""].transform:GetComponent(""UILabel"");
	if(uilabel ~= nil) then
		ret_str = ret_str..""WinTitel cont = ""..uilabel.text..""\r\n"";
	else
		ret_str = ret_str..""WinTitel uilabel nil!""..""\r\n"";
	end
	return ret_str;
end
		
MsgManager.AddListener(""MysteryGift_uiwindow:view_open:end"", get_window_data);
MsgManager.AddListener(""Main_uiwindow:view_mystery_gift_update:end"", get_mainscene_data);
	

	";

	/// <summary>
	/// Construction has file-system side effects, because init creates folders and may write the
	/// sample script.
	/// </summary>
	public TestLuaUtil() {
		init ();
	}

	/// <summary>
	/// Read-and-clear: a second call without a failing Run in between returns NONE.
	/// </summary>
	public LUA_ERR_CODE GetErrCode() {
		LUA_ERR_CODE ret = m_last_err_code;
		m_last_err_code = LUA_ERR_CODE.NONE;
		return ret;
	}
	/// <summary>
	/// Read-and-clear like GetErrCode; call both after a Run that returned an empty string to tell
	/// failure from empty output.
	/// </summary>
	public string GetErrString() {
		string ret = m_last_err_str;
		m_last_err_str = string.Empty;
		return ret;
	}

	/// <summary>
	/// A name given by the caller is trimmed and lowercased, so " Foo " becomes "foo.lua". An empty
	/// or whitespace-only name falls back to the sample name, which is used as written, and a
	/// missing ".lua" extension is appended.
	/// </summary>
	public string Run(string lua_script_name = "" ) {
		lua_script_name = lua_script_name.Trim ().ToLower ();
		if (string.IsNullOrEmpty (lua_script_name)) {
			lua_script_name = GetSampleName ();
		}
		if (lua_script_name.EndsWith (".lua") == false) {
			lua_script_name += ".lua";
		}
		string lua_script_path = GetDataPath () + lua_script_name;
		System.IO.FileInfo lua_file_info = new System.IO.FileInfo (lua_script_path);
		// A missing file is reported through the error fields, and Run returns an empty string
		// without touching the Lua state.
		if (lua_file_info.Exists == false) {
			m_last_err_code = LUA_ERR_CODE.LUA_FILE_NAME_ERR;
			m_last_err_str = "Lua file name err! Do not find : " + lua_script_path;
			return string.Empty;
		}

		string lua_ret = string.Empty;

		// The file is read outside the try block, so anything LoadFile throws reaches the caller
		// instead of the error fields.
		string lua_script_content = CFileUtil.LoadFile (lua_script_path);
		try {
			//------------------if LuaTestFunc not exist or script changed , DoString and CallLuaFunction------------------
			if (m_lua_mgr.IsFuncExists ("LuaTestFunc") == false || lua_script_name != m_loaded_script_name) {
				// The script is only loaded when LuaTestFunc is not yet defined or another script is
				// requested, so edits to the same file after its first successful load are not picked
				// up while that function stays defined.
				m_lua_mgr.DoString (lua_script_content, "chunkname");
				// Set only after DoString returns, so a script that fails to load is loaded again
				// on the next Run.
				m_loaded_script_name = lua_script_name;
			}
			// Only the first return value is used. If it is not a string, the cast throws and is
			// handled by the InvalidCastException branch.
			lua_ret = (string)m_lua_mgr.CallLuaFunction ("LuaTestFunc")[0];
		} catch (LuaScriptException ex) {
			m_last_err_code = LUA_ERR_CODE.LUA_SCRIPT_ERR;
			if (ex != null) {
				// A non-empty message replaces the stored string. Otherwise a string not yet taken
				// by GetErrString stays, and the fallback text is stored only when nothing is
				// there.
				string strTmp = ex.Message;
				if (string.IsNullOrEmpty (strTmp) == false) {
					m_last_err_str = strTmp;
				}
			}
			if (string.IsNullOrEmpty (m_last_err_str)) {
				m_last_err_str = "Unkown LuaScriptException.";
			}
		} catch (InvalidCastException ex){
			m_last_err_code = LUA_ERR_CODE.INVALID_CAST_ERR;
			if (ex != null) {
				string strTmp = ex.Message;
				if (string.IsNullOrEmpty (strTmp) == false) {
					m_last_err_str = strTmp;
				}
			}
			if (string.IsNullOrEmpty (m_last_err_str)) {
				m_last_err_str = "Unkown InvalidCastException.";
			}
		} catch (Exception ex) {
			m_last_err_code = LUA_ERR_CODE.NORMAL_ERR;
			if (ex != null) {
				string strTmp = ex.Message;
				if (string.IsNullOrEmpty (strTmp) == false) {
					m_last_err_str = strTmp;
				}
			}
			if (string.IsNullOrEmpty (m_last_err_str)) {
				m_last_err_str = "Unkown Exception.";
			}
		}
		// finish
		return lua_ret;
	}
		
	void init() {
		m_last_err_code = LUA_ERR_CODE.NONE;
		m_last_err_str = string.Empty;
		// The sample is written only when its file is absent, so a user's edits to TestSample.lua
		// survive later constructions.
		CheckTestSamplePath ();
	}

	string GetFolderName(){
		return "TestLuaScript/";
	}

	string GetSampleName(){
		return "TestSample.lua";
	}

	string GetDataPath() {
		return Util.GetPersistentDataPath() + GetFolderName ();
	}

	string TestSamplePath() {
		return GetDataPath () + GetSampleName();
	}

	void CheckTestSamplePath() {
		string path = Util.GetPersistentDataPath ();
		System.IO.DirectoryInfo di = new System.IO.DirectoryInfo (path);
		if (di.Exists == false) {
			di.Create ();
		}
		path = di.FullName;

		di = new System.IO.DirectoryInfo (GetDataPath ());
		if (di.Exists == false) {
			di.Create ();
		}
		path = di.FullName;

		System.IO.FileInfo fi = new System.IO.FileInfo (TestSamplePath ());
		if (fi.Exists == false) {
			WriteTestSample ();
		}
	}

	void WriteTestSample() {
		WriteLuaScript (GetSampleName (), m_test_sample);
	}

	void WriteLuaScript(string lua_script_name,string lua_script_content) {
		string path = TestSamplePath ();
		// The script is written under the data folder with the given name, overwriting any file of
		// that name.
		CFileUtil.SaveFile (GetDataPath() + lua_script_name, lua_script_content);
	}

}
