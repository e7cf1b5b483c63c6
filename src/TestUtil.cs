/*
 * Runs one command line of the CMD window and returns the answer text. Run trims the line and
 * splits it on spaces, then sends the words to RunNormal or RunJson according to s_model. Commands
 * both modes share (tags, cls, help) fall through to RunCommon. jsmd opens a table and enters the
 * json mode, and exit at depth 0 leaves it. Errors come back as "ERR code name: text". The gem,
 * resource and troop commands answer at once, and TestHelper's callbacks later broadcast "done" or
 * an error to the CMD window. Every line is appended to a log that rlog reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test tooling of non-release builds: the command tool behind the CMD window. A line is a command
/// and its parameters; in the json model (JSMD) the commands walk a DataManager table.
/// </summary>
public class TestUtil
{
    /// <summary>
    /// Run calls Init itself on first use while this is false.
    /// </summary>
    public static bool s_inited;

    /// <summary>
    /// Picks the command set Run uses; tags save and restore it.
    /// </summary>
    static CMD_MODEL s_model = CMD_MODEL.NORMAL;
    static TestJsonUtil s_json;
    static TestTagUtil s_tag;
    static TestLogUtil s_log;
    static TestLuaUtil s_lua;
    static TestJsonRecordUtil s_record;
    static TestHelper s_helper;
    /// <summary>
    /// Collects LuaCallback output until RunLua puts it in front of its answer and empties it.
    /// </summary>
    static string s_lua_log = string.Empty;
    /// <summary>
    /// The last line that was not a tag command, so stag saves the command before it rather than
    /// itself.
    /// </summary>
    static string s_last_line = string.Empty;

    public static void Init()
    {
        s_inited = true;
        s_model = CMD_MODEL.NORMAL;
        // Init drops the lua tool and replaces the tag and log tools, losing saved tags and the
        // log; s_json, s_record and s_helper are kept.
        s_lua = null;
        s_tag = new TestTagUtil();
        s_log = new TestLogUtil();
    }

    /// <summary>
    /// Lua scripts log to the CMD window through this; what their listeners log shows with the next lua answer.
    /// </summary>
    public static void LuaCallback(string log)
    {
        // Lines end with CRLF, like the other answers.
        s_lua_log += log + "\r\n";
    }

    public static string Run(string line)
    {
        if (!s_inited)
        {
            Init();
        }
        // A null line counts as empty and gets the no-command error.
        line = (line ?? string.Empty).Trim();
        string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return ErrString(TEST_ERR_CODE.CMD_NO_CMD, "no command");
        }
        string answer = s_model == CMD_MODEL.JSONMD ? RunJson(words) : RunNormal(words);
        // EndsWith("TAG") covers TAG, STAG and DTAG; after "gem 100" then "stag", s_last_line is
        // still "gem 100", which becomes the tag's command.
        if (!words[0].ToUpper().EndsWith("TAG"))
        {
            s_last_line = line;
        }
        // The logged mode is the one after the command ran, so a successful jsmd line logs as
        // "[JSONMD] jsmd ...".
        s_log.Append("[" + s_model + "] " + line);
        return answer;
    }

    static string RunNormal(string[] words)
    {
        TEST_CMD cmd;
        // Enum.TryParse also accepts numeric strings, so a leading digit is rejected to keep "3"
        // from meaning whatever member has the value 3.
        if (!Enum.TryParse(words[0], true, out cmd) || char.IsDigit(words[0][0]))
        {
            return ErrString(TEST_ERR_CODE.CMD_NO_CMD, "unknown command " + words[0] + ", try help");
        }
        long num = 0;
        // GEM and the enum range GOLD to TROOPALL need a trailing number of 0 or more, so the
        // check relies on TEST_CMD's order. troop needs three words (type and count), the others
        // two: "gold 500" gives num 500, while "troop 5" is refused as too short.
        if (cmd == TEST_CMD.GEM || cmd >= TEST_CMD.GOLD && cmd <= TEST_CMD.TROOPALL)
        {
            if (!long.TryParse(words[words.Length - 1], out num) || num < 0 || words.Length < (cmd == TEST_CMD.TROOP ? 3 : 2))
            {
                return ErrString(TEST_ERR_CODE.CMD_PARAM_ERR, cmd + " needs a number of 0 or more");
            }
        }
        switch (cmd)
        {
            case TEST_CMD.JSMD:
                s_json = new TestJsonUtil(words.Length > 1 ? words[1] : string.Empty, false);
                string err = JsonErr();
                if (err != null)
                {
                    return err;
                }
                s_model = CMD_MODEL.JSONMD;
                return s_json.GetJsonDir().ToPrintString(s_json.GetCurDir());
            case TEST_CMD.GEM:
                Helper().SetGems(num);
                return "set gems " + num + " ...";
            case TEST_CMD.GOLD:
            case TEST_CMD.FOOD:
            case TEST_CMD.WOOD:
            case TEST_CMD.STONE:
            case TEST_CMD.IRON:
                // The command's offset from GOLD in TEST_CMD is passed as the resource index, so
                // it follows the enum's order.
                Helper().SetResource(cmd - TEST_CMD.GOLD, num);
                return "set " + cmd + " " + num + " ...";
            case TEST_CMD.TROOP:
                int type;
                if (!int.TryParse(words[1], out type))
                {
                    return ErrString(TEST_ERR_CODE.CMD_PARAM_ERR, "troop type must be a number");
                }
                Helper().SetTroop(type, (int)num);
                return "set troop " + type + " " + num + " ...";
            case TEST_CMD.TROOPALL:
                // Passes -1 as the type, which the answer reports as every troop.
                Helper().SetTroop(-1, (int)num);
                return "set every troop " + num + " ...";
            case TEST_CMD.LUA:
                return RunLua(words.Length > 1 ? words[1] : string.Empty);
            case TEST_CMD.RLOG:
                return s_log.Read();
            case TEST_CMD.CLOG:
                s_log.Clear();
                return "log cleared";
            case TEST_CMD.CTL:
            case TEST_CMD.VIEW:
                return Inspect(cmd, words);
            default:
                // Other TEST_CMD members, such as the tag commands, go to RunCommon by their enum
                // name.
                return RunCommon(cmd.ToString(), words);
        }
    }

    static string RunJson(string[] words)
    {
        JSONMODEL_CMD cmd;
        if (!Enum.TryParse(words[0], true, out cmd) || char.IsDigit(words[0][0]))
        {
            return ErrString(TEST_ERR_CODE.CMD_NO_CMD, "unknown json command " + words[0] + ", try help");
        }
        string answer;
        switch (cmd)
        {
            case JSONMODEL_CMD.DIR:
                answer = s_json.GetJsonDir().ToPrintString(s_json.GetCurDir());
                break;
            case JSONMODEL_CMD.CD:
                if (words.Length < 2)
                {
                    return ErrString(TEST_ERR_CODE.CMD_PARAM_ERR, "cd needs a field");
                }
                s_json.EnterField(words[1]);
                answer = s_json.GetCurDir();
                break;
            case JSONMODEL_CMD.CNT:
                answer = s_json.FormatJson();
                break;
            case JSONMODEL_CMD.FIND:
                // find passes every word after the first as a key.
                answer = s_json.FindContains(new List<string>(words).GetRange(1, words.Length - 1)).ToPrintString();
                break;
            case JSONMODEL_CMD.EXIT:
                s_json.LeaveField();
                // exit at the top level returns to the normal mode.
                if (s_json.GetCurDirDeapth() == 0)
                {
                    s_model = CMD_MODEL.NORMAL;
                }
                answer = s_json.GetCurDir();
                break;
            case JSONMODEL_CMD.BRCD:
            case JSONMODEL_CMD.ERCD:
                answer = Record(cmd == JSONMODEL_CMD.BRCD);
                break;
            default:
                return RunCommon(cmd.ToString(), words);
        }
        // A json tool error reported after the command replaces its answer.
        return JsonErr() ?? answer;
    }

    /// <summary>
    /// brcd starts recording the current node, ercd ends it; each keeps a snapshot of the node.
    /// </summary>
    static string Record(bool start)
    {
        if (s_record == null)
        {
            s_record = new TestJsonRecordUtil();
        }
        string dir = s_json.GetCurDir();
        // ercd on a node that is not being recorded is refused before anything is appended.
        if (!start && !s_record.GetRecordingPathList(string.Empty).Contains(dir))
        {
            return ErrString(TEST_ERR_CODE.RCD_IDX_ERR, "not recording " + dir);
        }
        if (start)
        {
            s_record.StartRecord(dir);
        }
        // Both brcd and ercd append the node's current json, so a finished record holds the node
        // as it was at the start and at the end.
        s_record.AppedRecord(dir, s_json.GetJson());
        if (!start)
        {
            s_record.StopRecord(dir);
        }
        return s_record.CatalogToPrintString();
    }

    /// <summary>
    /// The commands of both models: tags, cls and help.
    /// </summary>
    static string RunCommon(string cmd, string[] words)
    {
        // idx stays -1 without a second word; a second word that is not a number is refused for
        // every common command, cls and help included.
        int idx = -1;
        if (words.Length > 1 && !int.TryParse(words[1], out idx))
        {
            return ErrString(TEST_ERR_CODE.TAG_IDX_ERR, "tag index must be a number");
        }
        switch (cmd)
        {
            case "TAG":
                // "tag" alone lists the tags; "tag N" replays tag N.
                if (idx < 0)
                {
                    return TagList();
                }
                TestTagItem tag = s_tag.ReadTag(idx);
                if (tag == null)
                {
                    return ErrString(TEST_ERR_CODE.TAG_IDX_ERR, "no tag " + idx);
                }
                // Replaying restores the mode and, in json mode, a new tool entered at the saved
                // dir. The saved line then goes through Run; it is never a tag command because
                // s_last_line skips those, and an empty one gets the no-command error.
                s_model = tag.m_cur_model;
                if (s_model == CMD_MODEL.JSONMD)
                {
                    s_json = new TestJsonUtil();
                    s_json.EnterJsonDir(tag.m_cur_dir, true);
                }
                return Run(tag.m_cur_cmd);
            case "STAG":
                TestTagItem item = new TestTagItem();
                item.m_cur_model = s_model;
                item.m_cur_cmd = s_last_line;
                // The dir is kept only in json mode.
                item.m_cur_dir = s_model == CMD_MODEL.JSONMD ? s_json.GetCurDir() : string.Empty;
                s_tag.SetTag(item);
                return TagList();
            case "DTAG":
                // dtag checks the bounds itself, while tag relies on ReadTag returning null.
                if (idx < 0 || idx >= s_tag.Count)
                {
                    return ErrString(TEST_ERR_CODE.TAG_IDX_ERR, "no tag " + idx);
                }
                s_tag.DelTag(idx);
                return TagList();
            case "CLS":
                return string.Empty;
            case "HELP":
                return "normal: jsmd TABLE, gem/gold/food/wood/stone/iron N, troop TYPE N, troopall N, lua [FILE], rlog, clog, ctl/view PLUGIN [FIELD]"
                    + "\r\njson: dir, cd FIELD, cnt, find KEY..., brcd, ercd, exit\r\nboth: tag [IDX], stag, dtag IDX, cls, help";
            default:
                // Reached by members of a mode's enum that neither switch handles.
                return ErrString(TEST_ERR_CODE.CMD_NO_CMD, cmd.ToLower() + " is not carried out here, try help");
        }
    }

    static string TagList()
    {
        if (s_tag.Count == 0)
        {
            return ErrString(TEST_ERR_CODE.TAG_NULL, "no tags");
        }
        string answer = "tags:";
        List<TestTagItem> tags = s_tag.ReadAllTag();
        for (int i = 0; i < tags.Count; i++)
        {
            // Each row is the index, the mode, the dir (empty in normal mode) and the command.
            answer += "\r\n[" + i + "] " + tags[i].m_cur_model + " " + tags[i].m_cur_dir + " " + tags[i].m_cur_cmd;
        }
        return answer;
    }

    static string RunLua(string file)
    {
        if (s_lua == null)
        {
            s_lua = new TestLuaUtil();
        }
        // The log is taken and cleared after the script runs, so output gathered during it comes
        // first in the answer; output logged later waits for the next lua command.
        string ret = s_lua.Run(file);
        string log = s_lua_log;
        s_lua_log = string.Empty;
        LUA_ERR_CODE code = s_lua.GetErrCode();
        if (code != LUA_ERR_CODE.NONE)
        {
            return log + ErrString(TEST_ERR_CODE.LUA_SCRIPT_ERR, code + ": " + s_lua.GetErrString());
        }
        return log + ret;
    }

    /// <summary>
    /// ctl/view PLUGIN lists the fields of an open window's Ctl or View; with a FIELD, its value as json.
    /// </summary>
    static string Inspect(TEST_CMD cmd, string[] words)
    {
        // The false flag keeps WindowManager from loading the window, so only a loaded one is
        // found.
        Transform trans = words.Length > 1 ? WindowManager.GetPluginTrans(words[1], false) : null;
        // GetComponent by string looks up the plugin name plus "Ctl" or "View"; for example,
        // "RallyWar" gives RallyWarCtl.
        Component half = trans == null ? null : trans.GetComponent(words[1] + (cmd == TEST_CMD.CTL ? "Ctl" : "View"));
        if (half == null)
        {
            return ErrString(TEST_ERR_CODE.CMD_WIN_NAME_NULL, "no open window " + (words.Length > 1 ? words[1] : string.Empty));
        }
        if (words.Length < 3)
        {
            return string.Join("\r\n", half.GetFieldsName());
        }
        return half.GetFieldValue(words[2]).ToJsonString();
    }

    static TestHelper Helper()
    {
        if (s_helper == null)
        {
            // Created once, on its own GameObject. The immediate answer only says the request was
            // made ("..."), and these callbacks report the result later through Answer.
            s_helper = new GameObject("TestHelper").AddComponent<TestHelper>();
            s_helper.m_suc_callback = delegate { Answer("done"); };
            s_helper.m_fail_callback = delegate { Answer(ErrString(TEST_ERR_CODE.OP_NET_ERR, s_helper.GetErrString())); };
        }
        return s_helper;
    }

    static void Answer(string answer)
    {
        Hashtable param = new Hashtable();
        param.Add("answer", answer);
        // Broadcasts to CMD's action_answer so the window shows a result that arrives after Run
        // has returned.
        MsgManager.Broadcast(MsgHelper.Action("CMD", "action_answer"), param);
    }

    /// <summary>
    /// The json tool's last error as an answer (its codes are TEST_ERR_CODE's JSON ones), or null.
    /// </summary>
    static string JsonErr()
    {
        JSON_ERR_CODE code = s_json.GetErrCode();
        // Same format as ErrString, built from the json tool's own code.
        return code == JSON_ERR_CODE.NONE ? null : "ERR " + (int)code + " " + code + ": " + s_json.GetErrString();
    }

    static string ErrString(TEST_ERR_CODE code, string text)
    {
        // Example: ErrString(CMD_NO_CMD, "no command") gives "ERR n CMD_NO_CMD: no command", with
        // n the member's numeric value.
        return "ERR " + (int)code + " " + code + ": " + text;
    }
}
