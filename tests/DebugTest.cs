/*
 * Exercises the debug tools: the debug window's uid reload and clear, the log viewer and its
 * keyword filter, operate-log and log-file uploads, and the CMD window's command interpreter with
 * Lua scripts, tags and its test log. Each test builds its own TestGame, drives windows with
 * scripted "send", "click" and "input" commands, and reads back label text, the QUICK_LOGIN_KEY
 * config field, files under Application.persistentDataPath and the request lines TestGame
 * recorded.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugTest
{
    private static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void DebugWindowShowsThePlayerAndReloadsWithTheTypedUid()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Debug:action_open");
            // The window shows the logged-in sample player's uid and name.
            Assert.Equal("1001", Text("Debug_uiwindow/uid_desc"));
            Assert.Equal("Aldric", Text("Debug_uiwindow/uname_desc"));

            // "12a" is not a whole number, so reload stops at an error message, and the single
            // init request that follows is the one from the initial login.
            game.Run("input Debug_uiwindow/login_uid_desc 12a", "click Debug_uiwindow/reload_with_uid_btn");
            Assert.StartsWith("输入的UID格式不正确", Text("Error_uiwindow/err_desc"));
            Assert.Single(game.Requests(), r => r.StartsWith("init "));

            // A numeric uid is stored under QUICK_LOGIN_KEY and triggers a second init that
            // carries it.
            game.Run("send Debug:action_open", "input Debug_uiwindow/login_uid_desc 2002", "click Debug_uiwindow/reload_with_uid_btn");
            Assert.Equal(2002, ConfigUtil.GetIntField(ConfigType.QUICK_LOGIN_KEY));
            Assert.Equal(2, game.Requests().Count(r => r.StartsWith("init ")));
            // The spaces around " uid=2002 " keep a longer uid such as 20020 from matching.
            Assert.Contains(game.Requests(), r => r.StartsWith("init ") && r.Contains(" uid=2002 "));

            game.Run("send Debug:action_open", "click Debug_uiwindow/clear_uid_btn");
            // Clearing resets the stored quick-login uid to 0.
            Assert.Equal(0, ConfigUtil.GetIntField(ConfigType.QUICK_LOGIN_KEY));
        }
    }

    [Fact]
    public void LogWindowListsTheLogManagerLinesOfItsKeyword()
    {
        using (TestGame game = new TestGame())
        {
            // The lines are logged before the window opens, so the window has to list what
            // LogManager already holds.
            LogManager.DebugLog("first line");
            LogManager.DebugLog("second line");
            game.Run("send Log:action_open", "click Log_uiwindow/log_group_btn");
            Assert.Contains("first line", Text("Log_uiwindow/log_content_lb"));
            // Each listed line carries a timestamp that opens with '<' and the game-time date in
            // yyyy-MM-dd form, derived from TimerManager.GameTime() as Unix seconds.
            Assert.Contains("<" + System.DateTimeOffset.FromUnixTimeSeconds(TimerManager.GameTime()).ToString("yyyy-MM-dd "), Text("Log_uiwindow/log_content_lb"));

            // The prefab's input writes into keyword_lb.
            Player.Find("Log_uiwindow/keyword_input").GetComponent<UIInput>().label = Player.Find("Log_uiwindow/keyword_lb").GetComponent<UILabel>();
            // Once the label is wired up, typing "second" and filtering keeps only the lines that
            // contain that keyword.
            game.Run("input Log_uiwindow/keyword_input second", "click Log_uiwindow/filter_btn");
            Assert.DoesNotContain("first line", Text("Log_uiwindow/log_content_lb"));
            Assert.Contains("second line", Text("Log_uiwindow/log_content_lb"));
        }
    }

    [Fact]
    public void OperateLogAndLogFilesGoToTheGameServer()
    {
        using (TestGame game = new TestGame())
        {
            // The empty log_content is dropped, so only one operate_log request results, and it
            // carries key0=shop_open.
            game.Run("send system:action_send_operate_log log_content=", "send system:action_send_operate_log log_content=shop_open");
            Assert.Single(game.Requests(), r => r.StartsWith("operate_log "));
            Assert.Contains(game.Requests(), r => r.StartsWith("operate_log key0=shop_open "));

            string log_dir = Path.Combine(Application.persistentDataPath, "log");
            // The log folder may not exist in a fresh state, so it is created before a pending log
            // file is written into it.
            Directory.CreateDirectory(log_dir);
            File.WriteAllText(Path.Combine(log_dir, "log_1.txt"), "100\tShop\t1001");
            // Logging a line and waiting six seconds lets the upload run: the file's text goes out
            // as cb_log data, and the file is deleted afterwards.
            LogManager.DebugLog("start");
            game.Player.Wait(6);
            Assert.Contains(game.Requests(), r => r.StartsWith("cb_log ") && r.Contains("data=100\tShop\t1001"));
            Assert.False(File.Exists(Path.Combine(log_dir, "log_1.txt")));
        }
    }

    [Fact]
    public void LuaSampleReachesTheGameThroughLuanetAndAnswersInTheCmdWindow()
    {
        using (TestGame game = new TestGame())
        {
            // The sample's LuaTestFunc wants a MysteryGift window open; its listener logs a main scene gift.
            game.Run("send CMD:action_open", "input CMD_uiwindow/cmd_input lua", "click CMD_uiwindow/run_btn");
            // The main window's mystery gift update with gift=7 gives the sample's listener its
            // event, and the second run shows what that listener logged.
            game.Run("send Main_uiwindow:view_mystery_gift_update:end gift=7", "click CMD_uiwindow/run_btn");
            Assert.StartsWith("m_mianscene_data update! time = ", Text("CMD_uiwindow/answer_lb"));
        }
    }

    [Fact]
    public void LuaRunsTheScriptItIsAskedFor()
    {
        using (TestGame game = new TestGame())
        {
            string dir = Path.Combine(Application.persistentDataPath, "TestLuaScript");
            // File.WriteAllText does not create folders, so the TestLuaScript directory must
            // already exist in the fresh state.
            File.WriteAllText(Path.Combine(dir, "one.lua"), "function LuaTestFunc() return 'one' end");
            File.WriteAllText(Path.Combine(dir, "two.lua"), "function LuaTestFunc() return 'two' end");
            // Both scripts define LuaTestFunc, and the answer after "lua two" must be "two", so
            // each run loads the named file and calls that file's own function.
            game.Run("send CMD:action_open", "input CMD_uiwindow/cmd_input lua one", "click CMD_uiwindow/run_btn",
                "input CMD_uiwindow/cmd_input lua two", "click CMD_uiwindow/run_btn");
            Assert.Equal("two", Text("CMD_uiwindow/answer_lb"));
        }
    }

    [Fact]
    public void CmdWindowRunsTheCommandToolAndShowsItsAnswer()
    {
        // The second argument false goes with the explicit Player.Start below, which lets
        // TestTag.json be deleted before the game starts.
        using (TestGame game = new TestGame(null, false))
        {
            // File.Delete does nothing when the file is absent, so a first run without saved tags
            // is fine.
            File.Delete(Path.Combine(Application.persistentDataPath, "TestTag.json"));
            game.Player.Start();
            string answer = "CMD_uiwindow/answer_lb";
            game.Run("send Debug:action_open", "click Debug_uiwindow/cmd_btn");
            // jsmd lists the player's fields with their types, for example uname(STRING).
            game.Run("input CMD_uiwindow/cmd_input jsmd player", "click CMD_uiwindow/run_btn");
            Assert.Contains("uname(STRING)", Text(answer));
            // A cd into a field that does not exist answers with error 6.
            game.Run("input CMD_uiwindow/cmd_input cd nothing", "click CMD_uiwindow/run_btn");
            Assert.StartsWith("ERR 6 JSON_OBJECT_FEILD_ERR", Text(answer));
            // After cd uname, cnt prints the field's JSON value, which is why the answer is the
            // quoted string.
            game.Run("input CMD_uiwindow/cmd_input cd uname", "click CMD_uiwindow/run_btn",
                "input CMD_uiwindow/cmd_input cnt", "click CMD_uiwindow/run_btn");
            Assert.Equal("\"Aldric\"", Text(answer));
            game.Run("input CMD_uiwindow/cmd_input exit", "click CMD_uiwindow/run_btn",
                "input CMD_uiwindow/cmd_input exit", "click CMD_uiwindow/run_btn");

            game.Run("input CMD_uiwindow/cmd_input gem 500", "click CMD_uiwindow/run_btn");
            // gem sends op_self_set_gem for the current uid 1001 and ends its answer with "done";
            // a non-numeric amount gives error 107 and is not sent.
            Assert.Contains(game.Requests(), r => r.StartsWith("op_self_set_gem key0=500 ") && r.Contains("uid=1001"));
            Assert.EndsWith("done", Text(answer));
            game.Run("input CMD_uiwindow/cmd_input gem many", "click CMD_uiwindow/run_btn");
            Assert.StartsWith("ERR 107 CMD_PARAM_ERR", Text(answer));

            // A script name with no matching file is error 302, with the file-name cause appended.
            game.Run("input CMD_uiwindow/cmd_input lua nofile", "click CMD_uiwindow/run_btn");
            Assert.StartsWith("ERR 302 LUA_SCRIPT_ERR: LUA_FILE_NAME_ERR", Text(answer));
            // (40 + 2) shows that the Lua ran rather than being echoed: the answer must read "sum
            // = 42".
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "TestLuaScript", "sum.lua"),
                "function LuaTestFunc() return 'sum = ' .. (40 + 2) end");
            game.Run("input CMD_uiwindow/cmd_input lua sum", "click CMD_uiwindow/run_btn");
            Assert.Equal("sum = 42", Text(answer));

            // After stag, index 1 is out of range while tag 0 brings back the lua sum answer, so
            // only one tagged entry exists.
            game.Run("input CMD_uiwindow/cmd_input stag", "click CMD_uiwindow/run_btn",
                "input CMD_uiwindow/cmd_input tag 1", "click CMD_uiwindow/run_btn");
            Assert.StartsWith("ERR 1004 TAG_IDX_ERR", Text(answer));
            game.Run("input CMD_uiwindow/cmd_input tag 0", "click CMD_uiwindow/run_btn");
            Assert.Equal("sum = 42", Text(answer));
            // Commands are also written to TestLog/TestLog.txt.
            Assert.Contains("lua sum", File.ReadAllText(Path.Combine(Application.persistentDataPath, "TestLog", "TestLog.txt")));
        }
    }
}
