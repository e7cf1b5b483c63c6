/*
 * Navigates a JSON document like a directory tree. A table is loaded from a file or from
 * DataManager's in-memory tables. After that, m_json moves between nodes while m_current_dir keeps
 * a slash path of the form /table/field/index. Moves down go through EnterDir and DepartJson one
 * segment at a time; moves up drop the last path segment and walk the shorter path again from
 * m_table_root. Lookup failures store a code and message through SetErrorString, which GetErrCode
 * and GetErrString hand back once and then clear. Searches either match table names in DataManager
 * or walk the current subtree breadth-first for field names and scalar values containing every
 * keyword, and edits replace the current node inside its parent before SaveTable writes the root
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;



public class JsonUtil
{

    /// <summary>
    /// Last error code and message. Each getter returns its value once and resets it, so read both
    /// before the next call that can fail.
    /// </summary>
    private JSON_ERR_CODE m_err = JSON_ERR_CODE.NONE;
    private string m_err_str = string.Empty;

    /// <summary>
    /// Node the cursor points at. After any move it is a node inside m_table_root's tree, and right
    /// after a table load the two are the same object.
    /// </summary>
    private JSONObject m_json = new JSONObject();
    private JSONObject m_table_root = new JSONObject();
    /// <summary>
    /// Cursor path such as /tbl/a/0. The first segment is the table name, or the directory argument
    /// for a file load; later segments are object keys or array indices below m_table_root. Empty
    /// means no table is loaded.
    /// </summary>
    private string m_current_table_name = string.Empty;
    private string m_current_dir = string.Empty;
    /// <summary>
    /// Result of the last FindContains call, handed back again by GetLatestJsonFitler.
    /// </summary>
    private JsonFitler m_json_filter = new JsonFitler();
    /// <summary>
    /// Keywords and hits shared between FindNodeCotains and the NodeFitlerCheck callback, because
    /// the callback only receives a JsonDirItem.
    /// </summary>
    private List<string> m_node_filter_keys = new List<string>();
    private List<NodeFitlerItem> m_node_filter_data = new List<NodeFitlerItem>();

    public JsonUtil()
    {
        Init();
        m_json_filter = new JsonFitler();
    }

    /// <summary>
    /// Loads a table at once. With isFile false, path is a DataManager table name and currentDir is
    /// replaced by it. On failure the cursor stays empty and the error waits in GetErrCode.
    /// </summary>
    public JsonUtil(string path, bool isFile = true, string currentDir = ".")
    {
        Init();
        GetJsonTable(path, isFile, currentDir);
        m_json_filter = new JsonFitler();
    }

    /// <summary>
    /// Drops the loaded table and cursor back to empty. m_json and m_table_root become two separate
    /// empty objects, and the filter fields are left as they are.
    /// </summary>
    public void Init()
    {
        m_err = JSON_ERR_CODE.NONE;
        m_err_str = string.Empty;

        m_json = new JSONObject();
        m_table_root = new JSONObject();
        m_current_table_name = string.Empty;
        m_current_dir = string.Empty;
    }

    /// <summary>
    /// Read-and-clear: a second call returns NONE until a new error is recorded.
    /// </summary>
    public JSON_ERR_CODE GetErrCode()
    {
        JSON_ERR_CODE ret = m_err;
        m_err = JSON_ERR_CODE.NONE;
        return ret;
    }

    public string GetErrString()
    {
        string ret = m_err_str;
        m_err_str = string.Empty;
        return ret;
    }

    /// <summary>
    /// For a memory load this is the name DataManager.FindTable resolved, which may differ from the
    /// name asked for; for a file load it is the file path.
    /// </summary>
    public string GetTablePath()
    {
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return null;
        }
        return m_current_table_name;
    }

    //获取原生json
    public JSONObject GetJson()
    {
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return null;
        }
        return m_json;
    }

    //格式化输出当前节点的json
    public string FormatJson()
    {
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return string.Empty;
        }
        string ret = string.Empty;
        ret = FormatJson(m_json);
        return ret;
    }

    /// <summary>
    /// Lists the children of the current node and tags the listing with the cursor path, which Walk
    /// later uses to move back to that node.
    /// </summary>
    public JsonDir GetJsonDir()
    {
        JsonDir js_dir = new JsonDir();
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return js_dir;
        }
        GetJsonDir(m_json, ref js_dir);
        js_dir.m_cur_dir = m_current_dir;
        return js_dir;
    }

    /// <summary>
    /// Moves the cursor by a path. With isPath the path is absolute, like /tbl/a/0: the table named
    /// by its first segment is reloaded from DataManager and that segment is skipped when walking.
    /// Without isSearch the walk starts at the current node and the path is appended to the cursor;
    /// with isSearch it starts at the table root and the cursor is rebuilt as /table plus the path.
    /// </summary>
    public void EnterJsonDir(string path, bool isPath = false, bool isSearch = false)
    {
        //进入table
        if (isPath)
        {
            //重新载入db table
            string tablename = GetTableNameFromDir(path);
            // The reload leaves m_current_dir as /tablename, so the later AddFieldToDir with
            // isPath appends only the segments after the table name: /tbl/a/0 gives /tbl/a/0
            // again.
            Init();
            GetJsonTable(tablename, false, ".");
        }

        //正常进入子节点逻辑
        if (!isSearch)
        {//正常进入子节点逻辑
            // Also rejects a node whose text is null, which is how a JSON null value prints.
            if (m_json == null || m_json.ToString().Trim().ToLower().Equals("null"))
            {
                SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
                return;
            }
        }

        //搜索进入逻辑
        if (isSearch)
        {//搜索进入子节点逻辑
            // Search moves walk from the root, so the root rather than the current node must be
            // loaded.
            if (m_table_root == null || m_table_root.ToString().Trim().ToLower().Equals("null"))
            {
                SetErrorString(JSON_ERR_CODE.JSON_NULL, GetTableNameFromDir(m_current_dir));
                return;
            }
        }


        if (!isSearch)
        {
            // EnterDir writes m_json only when every segment resolves, so a failed move leaves
            // both node and path unchanged.
            if (EnterDir(m_json, path, ref m_json, isPath))
                m_current_dir = AddFieldToDir(m_current_dir, path, isPath);
        }
        else
        {
            if (!EnterDir(m_table_root, path, ref m_json, isPath))
                return;
            // The cursor is rebuilt from the table name instead of appended, because this walk
            // started at the root.
            m_current_dir = AddFieldToDir("/" + GetTableNameFromDir(m_current_dir), path, isPath);
        }

    }

    /// <summary>
    /// Enters a child by GetContainsKey's matching: an exact key wins, otherwise the first key
    /// containing fieldName. With keys name and nickname, both "name" and "ame" enter name, since
    /// name comes first in key order.
    /// </summary>
    public void EnterField(string fieldName)
    {
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return;
        }
        List<string> filter = new List<string>();
        if (!GetContainsKey(m_json, fieldName, ref filter))
            return;
        // Slashes are stripped and one put back so EnterDir sees a single relative segment.
        string path_in = '/' + filter[0].Trim(new char[] { '/' });
        if (!EnterDir(m_json, path_in, ref m_json))
            return;

        m_current_dir = AddFieldToDir(m_current_dir, filter[0].Trim(new char[] { '/' }));
    }

    /// <summary>
    /// Moves to the parent by dropping the last path segment and walking again from the root,
    /// skipping the table segment: /tbl/a/0 becomes /tbl/a. At depth 1 there is no parent inside
    /// the table, so the whole cursor is reset.
    /// </summary>
    public void LeaveField()
    {
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return;
        }

        if (GetCurDirDeapth() > 1)
        {
            string path = DelFieldFromDir(m_current_dir);
            if (!EnterDir(m_table_root, path, ref m_json, true))
                return;
            m_current_dir = path;
        }
        else
        {
            Init();
        }
    }

    /// <summary>
    /// Returns 0 with an error code when the current node is not an array, so 0 alone does not tell
    /// an empty array from a failure.
    /// </summary>
    public int GetJsonArrayCnt()
    {
        int ret = 0;
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return ret;
        }
        GetJsonArrayCnt(m_json, ref ret);
        return ret;
    }

    /// <summary>
    /// Returns the key EnterField would use, or an empty string when nothing matches.
    /// </summary>
    public string GetContainsKey(string fieldName)
    {
        string ret = string.Empty;
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return ret;
        }
        List<string> l_fitler = new List<string>();
        bool isOk = GetContainsKey(m_json, fieldName, ref l_fitler);
        if (isOk)
            ret = l_fitler[0];

        return ret;
    }

    public JSONObject.Type GetJsonType()
    {
        JSONObject.Type ret = JSONObject.Type.NULL;
        if (m_json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_current_dir);
            return ret;
        }
        ret = m_json.type;
        return ret;
    }

    public string GetCurFieldName()
    {
        return GetLastDirNameFromDir(m_current_dir);
    }

    public string GetCurDir()
    {
        return m_current_dir;
    }

    /// <summary>
    /// Counts non-empty segments: empty path gives 0, /tbl gives 1, /tbl/a/0 gives 3.
    /// </summary>
    public int GetCurDirDeapth()
    {
        return GetDirDeapth(m_current_dir);
    }

    /// <summary>
    /// At depth 0 (nothing loaded) the keywords are matched against table names in DataManager.
    /// Otherwise every field name and scalar value under the current node is searched. The result
    /// is also kept for GetLatestJsonFitler.
    /// </summary>
    public JsonFitler FindContains(List<string> list)
    {
        m_json_filter = new JsonFitler();
        if (GetCurDirDeapth() <= 0)
        {
            //搜索JSON
            Init();
            m_json_filter = FindJsonCotains(list);
        }
        else
        {
            //搜索某个节点
            m_json_filter = FindNodeCotains(list);
        }

        return m_json_filter;
    }

    /// <summary>
    /// Records JSON_NO_LATEST_FITLTER when the kept filter has no keywords, but still returns it.
    /// </summary>
    public JsonFitler GetLatestJsonFitler()
    {
        if (m_json_filter.m_fitler_key.Count == 0)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NO_LATEST_FITLTER);
        }
        return m_json_filter;
    }

    /// <summary>
    /// Stores the root, not the current node, so a node replaced through SetCurJson is written as
    /// part of the whole table.
    /// </summary>
    public void SaveTable()
    {
        DataManager.SetTable(m_current_table_name, m_table_root);
    }

    /// <summary>
    /// Parses the text and replaces the current node with it; text that fails validation records
    /// JSON_INVALID and changes nothing.
    /// </summary>
    public void SetCurJson(string jsonString)
    {
        JSONObject js = new JSONObject(jsonString);
        if (!JSONObject.IsValid(js))
        {
            SetErrorString(JSON_ERR_CODE.JSON_INVALID);
            return;
        }
        SetJson(js);
    }

    /// <summary>
    /// At the table root both references are swapped. Below it the value must go into the parent's
    /// slot: the cursor steps up, the parent's field or index is overwritten with js, and the
    /// cursor steps back down by the same name. The step down uses EnterField's matching, where an
    /// exact name is listed first.
    /// </summary>
    private void SetJson(JSONObject js)
    {
        if (m_json == m_table_root)
        {
            m_table_root = js;
            m_json = js;
        }
        else
        {
            // Name of the current node: its key in the parent object or its index text in the
            // parent array.
            string cur_field_name = GetLastDirNameFromDir(this.m_current_dir);
            LeaveField();
            SetJsonFieldCon(cur_field_name, js, ref m_json);
            EnterField(cur_field_name);
        }
    }

    /// <summary>
    /// Writes value under key in an object node, or at index key in an array node; a key that does
    /// not parse as an integer gives index 0. Other node types only record
    /// JSON_NOT_ARRAY_OR_OBJECT.
    /// </summary>
    private void SetJsonFieldCon(string key, JSONObject value, ref JSONObject node)
    {
        // Value types other than these five record JSON_TYPE_ERR with the type name.
        switch (value.type)
        {
            case JSONObject.Type.ARRAY:
            case JSONObject.Type.BOOL:
            case JSONObject.Type.NUMBER:
            case JSONObject.Type.OBJECT:
            case JSONObject.Type.STRING:
                break;
            default:
                SetErrorString(JSON_ERR_CODE.JSON_TYPE_ERR, value.type.ToString());
                break;
        }
        switch (node.type)
        {
            case JSONObject.Type.ARRAY:
                int index = 0;
                int.TryParse(key, out index);
                node.SetField(index, value);
                break;
            case JSONObject.Type.OBJECT:
                node.SetField(key, value);
                break;
            default:
                SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, key, node.type.ToString());
                break;
        }
    }

    /// <summary>
    /// GetMemJson may rewrite path to the name FindTable resolved, which is why path is read after
    /// the call. For a memory table the table name becomes the first path segment; for a file the
    /// currentDir argument does, so the default gives /.
    /// </summary>
    private void GetJsonTable(string path, bool isFile = true, string currentDir = ".")
    {
        if ((isFile && GetJson(path, ref m_json)) || (!isFile && GetMemJson(ref path, ref m_json)))
        {
            if (!isFile)
                currentDir = path;
            m_table_root = m_json;
            m_current_table_name = path;
            m_current_dir = AddFieldToDir(m_current_dir, currentDir);
        }
    }

    /// <summary>
    /// Appends dirName's non-empty segments to curDir with single slashes, first dropping the
    /// leading segment when IsPath is set. ("/tbl/", "a//b") gives /tbl/a/b; ("/tbl", "/tbl/a",
    /// true) gives /tbl/a.
    /// </summary>
    private string AddFieldToDir(string curDir, string dirName, bool IsPath = false)
    {
        List<string> addDir = new List<string>();
        string[] add_dir_list = dirName.Trim(new char[] { '/' }).Split(new char[] { '/' });
        for (int i = 0; i < add_dir_list.Length; ++i)
        {
            if (string.IsNullOrEmpty(add_dir_list[i]))
                continue;
            addDir.Add(add_dir_list[i]);
        }
        if (IsPath)
            addDir.RemoveAt(0);

        string addDirString = string.Empty;
        for (int i = 0; i < addDir.Count; ++i)
        {
            addDirString += '/' + addDir[i];
        }

        curDir = curDir.TrimEnd(new char[] { '/' });
        curDir += addDirString;
        return curDir;
    }

    /// <summary>
    /// Drops the last segment and rebuilds with leading slashes: /tbl/a/0 gives /tbl/a, and /tbl
    /// gives an empty string.
    /// </summary>
    private string DelFieldFromDir(string curDir)
    {
        string[] full_dir = curDir.Trim(new char[] { '/' }).Split(new char[] { '/' });
        string outDir = string.Empty;
        for (int i = 0; i < full_dir.Length - 1; ++i)
        {
            if (string.IsNullOrEmpty(full_dir[i]))
                continue;
            outDir = outDir + '/' + full_dir[i];
        }
        curDir = outDir;
        return curDir;
    }

    private int GetDirDeapth(string dir)
    {
        if (string.IsNullOrEmpty(dir))
            return 0;
        int len = 0;
        string[] dirs = dir.Trim(new char[] { '/' }).Split(new char[] { '/' });
        for (int i = 0; i < dirs.Length; ++i)
        {
            if (string.IsNullOrEmpty(dirs[i]))
                continue;
            len++;
        }

        return len;
    }

    /// <summary>
    /// Text after the last slash: /tbl/a/0 gives 0.
    /// </summary>
    private string GetLastDirNameFromDir(string curDir)
    {
        if (string.IsNullOrEmpty(curDir))
            return string.Empty;
        string[] full_dir = curDir.Split(new char[]{'/'});
        return full_dir[full_dir.Length - 1];
    }

    /// <summary>
    /// Expects a leading slash, so the table is element 1 of the split: /tbl/a gives tbl.
    /// </summary>
    private string GetTableNameFromDir(string dir)
    {
        if (string.IsNullOrEmpty(dir))
            return string.Empty;
        string[] dirs = dir.Split(new char[]{'/'});
        return dirs[1];
    }


    /// <summary>
    /// Tries an exact DataManager lookup first, then FindTable, which can change tableName through
    /// ref. On failure jsonObj is set to null.
    /// </summary>
    private bool GetMemJson(ref string tableName, ref JSONObject jsonObj)
    {
        DataTable table = DataManager.GetTable(tableName);
        if (table != null)
        {
            jsonObj = table.m_data;
            return true;
        }

        table = DataManager.FindTable(ref tableName);
        if (table != null)
        {
            jsonObj = table.m_data;
            return true;
        }
        SetErrorString(JSON_ERR_CODE.JSON_NULL, tableName);
        jsonObj = null;
        return false;
    }

    /// <summary>
    /// A missing file gives FILE_NOT_EXIST, blank content JSON_NULL, and a parse exception
    /// JSON_INVALID; jsonObj is only assigned on success.
    /// </summary>
    private bool GetJson(string path, ref JSONObject jsonObj)
    {

        FileInfo info = new FileInfo(path);
        if (!info.Exists)
        {
            SetErrorString(JSON_ERR_CODE.FILE_NOT_EXIST, path);
            return false;
        }
        string json = CFileUtil.LoadFile(path);
        if (json == null || json.Trim() == string.Empty)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, path);
            return false;
        }

        try
        {
            jsonObj = new JSONObject(json);
            return true;
        }
        catch (System.Exception)
        {
            SetErrorString(JSON_ERR_CODE.JSON_INVALID, path);
            return false;
        }
    }

    /// <summary>
    /// Descends from json1 one slash-separated segment at a time, starting at the second segment
    /// when isPath is set so the table name is skipped. json1 is a local copy of the reference, so
    /// callers may pass the same field as json1 and json2: it is overwritten only after the last
    /// segment resolves.
    /// </summary>
    private bool EnterDir(JSONObject json1, string dir, ref JSONObject json2, bool isPath = false)//相对路径,以'/'做开头,此路径不可做为键名
    {
        dir = dir.Trim(new char[] { '/' });
        string[] quence = dir.Split(new char[] { '/' });
        for (int i = isPath ? 1 : 0; i < quence.Length; ++i)
        {
            if (!DepartJson(json1, quence[i], ref json1))
                return false;
        }
        json2 = json1;
        return true;
    }


    //**************************************以下都是私有函数*****************************************//
    private string FormatJson(JSONObject json)
    {
        // Pretty-prints the compact ToString text character by character. An opening bracket after
        // a colon starts a new line, every bracket and comma is followed by a line break, and lv
        // counts nesting for the indents. {"a":[1]} becomes {, then "a": and [ at one indent, 1 at
        // two, ] at one, then a blank line and }.
        StringBuilder sb = new StringBuilder();
        string json_string = json.ToString();
        int strlen = json_string.Length;
        int lv = 0;
        char c = '\0';
        for (int i = 0; i < strlen; ++i)
        {
            c = json_string[i];
            if (c == '[' || c == '{')
            {
                if ((i - 1) > 0 && json_string[i - 1] == ':')
                {
                    sb.Append('\n');
                    sb.Append(indent(lv));
                }
                sb.Append(c);
                sb.Append('\n');
                lv++;
                sb.Append(indent(lv));
            }
            else if (c == ']' || c == '}')
            {
                sb.Append('\n');
                lv--;
                sb.Append(indent(lv));
                sb.Append(c);
                if (((i + 1) < strlen) && (json_string[i + 1]) != ',')
                    sb.Append('\n');
            }
            else if (c == ',')
            {
                sb.Append(c);
                sb.Append('\n');
                sb.Append(indent(lv));
            }
            else
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Four spaces per nesting level.
    /// </summary>
    private string indent(int lv)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < lv; ++i)
        {
            sb.Append("    ");
        }

        return sb.ToString();
    }


    /// <summary>
    /// Resolves one segment: arrays need an integer below Count, objects need an existing key, and
    /// any other node type fails. json2 is written only on success.
    /// </summary>
    private bool DepartJson(JSONObject json1, string dir, ref JSONObject json2)
    {
        int index = 0;

        if (json1.type == JSONObject.Type.ARRAY && !int.TryParse(dir, out index))
        {
            SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, dir);
            return false;

        }

        if (json1.type == JSONObject.Type.ARRAY && index >= json1.list.Count)
        {
            SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, dir);
            return false;
        }

        if (json1.type == JSONObject.Type.OBJECT && !json1.HasField(dir))
        {
            SetErrorString(JSON_ERR_CODE.JSON_OBJECT_FEILD_ERR, dir);
            return false;
        }

        if (json1.type == JSONObject.Type.ARRAY)
        {
            json2 = json1[index];
            return true;
        }

        if (json1.type == JSONObject.Type.OBJECT)
        {
            json2 = json1[dir];
            return true;
        }

        SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, dir, json1.type.ToString());
        return false;
    }

    //获取jsondir
    private bool GetJsonDir(JSONObject json, ref JsonDir jsonDir)
    {
        // Lists direct children with their types. Array children are named by their index text, 0
        // to Count-1, so the names can be passed back to EnterField.
        if (json.type == JSONObject.Type.OBJECT)
        {
            List<JsonDirItem> lJsonDirItem = new List<JsonDirItem>();
            for (int i = 0; i < json.keys.Count; ++i)
            {
                JsonDirItem jsonDirItem = new JsonDirItem();
                jsonDirItem.m_type = json[json.keys[i]].type;
                jsonDirItem.m_field_name = json.keys[i];
                lJsonDirItem.Add(jsonDirItem);
            }
            jsonDir.m_dir_type = JSONObject.Type.OBJECT;
            jsonDir.m_dir_field_num = json.keys.Count;
            jsonDir.m_dir_data = lJsonDirItem;

            return true;
        }
        else if (json.type == JSONObject.Type.ARRAY)
        {
            List<JsonDirItem> lJsonDirItem = new List<JsonDirItem>();
            for (int i = 0; i < json.list.Count; ++i)
            {
                JsonDirItem jsonDirItem = new JsonDirItem();
                jsonDirItem.m_type = json[i].type;
                jsonDirItem.m_field_name = i.ToString();
                lJsonDirItem.Add(jsonDirItem);
            }
            jsonDir.m_dir_type = JSONObject.Type.ARRAY;
            jsonDir.m_dir_field_num = json.list.Count;
            jsonDir.m_dir_data = lJsonDirItem;

            return true;
        }

        SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, GetLastDirNameFromDir(this.m_current_dir), json.type.ToString());
        return false;
    }

    //获取array的大小
    private bool GetJsonArrayCnt(JSONObject json, ref int len)
    {
        if (json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, this.m_current_dir);
            return false;
        }

        if (json.type != JSONObject.Type.ARRAY)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY, GetLastDirNameFromDir(this.m_current_dir));
            return false;
        }
        len = json.list.Count;
        return true;
    }


    //获取匹配的key，以及个数
    private bool GetContainsKey(JSONObject json, string key, ref List<string> fitler)
    {
        // Collects matching keys with the exact key first, then every other key that contains key
        // as a substring, so callers taking element 0 prefer an exact hit. For arrays, key must be
        // an index from 0 to Count-1 and is returned as given.
        fitler = new List<string>();
        if (json == null)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, this.m_current_dir);
            return false;
        }

        if (json.type == JSONObject.Type.OBJECT)
        {
            if (json.HasField(key))
                fitler.Add(key);

            for (int i = 0; i < json.keys.Count; ++i)
            {
                if (json.keys[i].Contains(key) && !json.keys[i].Equals(key))
                    fitler.Add(json.keys[i]);
            }

            if (fitler.Count != 0)
            {
                return true;
            }
            else
            {
                SetErrorString(JSON_ERR_CODE.JSON_OBJECT_FEILD_ERR, key);
                return false;
            }
        }
        else if (json.type == JSONObject.Type.ARRAY)
        {
            int index = 0;
            if (!int.TryParse(key, out index))
            {
                SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, key);
                return false;
            }
            if (index >= json.list.Count || index < 0)
            {
                SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, key);
                return false;
            }
            fitler.Add(key);
            return true;
        }

        SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, GetLastDirNameFromDir(this.m_current_dir));
        return false;

    }

    //搜索json,
    private JsonFitler FindJsonCotains(List<string> listKey)
    {
        // Table-level search: each name DataManager.FitlerTable returns gets a leading slash, so
        // it can be passed to EnterJsonDir as an absolute path.
        JsonFitler json_filter = new JsonFitler();
        List<string> filter_name = DataManager.FitlerTable(listKey);
        List<JsonFitlerItem> json_filter_items = new List<JsonFitlerItem>();
        for (int i = 0; i < filter_name.Count; ++i)
        {
            JsonFitlerItem json_filter_item = new JsonFitlerItem();
            json_filter_item.m_json_name = '/' + filter_name[i];
            json_filter_items.Add(json_filter_item);
        }

        json_filter.m_fitler_key = listKey;
        json_filter.m_fitler_num = json_filter_items.Count;
        json_filter.m_is_fitler_json = true;
        json_filter.m_json_fitler_data = json_filter_items;

        return json_filter;

    }

    //遍历JSON
    private delegate void WalkCheckFun(JsonDirItem json);
    /// <summary>
    /// Breadth-first walk below jsonDir that calls fun for each child. fun reads m_json as the
    /// child's parent, so the cursor is moved to each queued listing's path before that listing is
    /// processed. After entering a container child to list it, the cursor steps back up before the
    /// next sibling, and at the end it returns to the starting path.
    /// </summary>
    private void Walk(JsonDir jsonDir, WalkCheckFun fun)
    {
        string cur_dir = jsonDir.m_cur_dir;
        Queue<JsonDir> queue = new Queue<JsonDir>();
        queue.Enqueue(jsonDir);
        while (queue.Count > 0)
        {
            JsonDir queue_json_dir = queue.Dequeue();
            // Moving by absolute path reloads the table from DataManager and walks down from its
            // root.
            if (this.m_current_dir != queue_json_dir.m_cur_dir)
                EnterJsonDir(queue_json_dir.m_cur_dir, true, true);

            for (int i = 0, len = queue_json_dir.m_dir_field_num; i < len; ++i)
            {
                JsonDirItem json_item = queue_json_dir.m_dir_data[i];
                if (fun != null)
                    fun(json_item);
                if (json_item.m_type == JSONObject.Type.OBJECT || json_item.m_type == JSONObject.Type.ARRAY)
                {
                    // GetJsonDir captures the child's path in m_cur_dir, which is what lets the
                    // cursor return to it when the listing is dequeued.
                    this.EnterField(json_item.m_field_name);
                    queue.Enqueue(GetJsonDir());
                    LeaveField();//以免影响父节点
                }
            }
        }

        EnterJsonDir(cur_dir, true, true);
    }


    /// <summary>
    /// 判断是否包含关键字过滤
    /// </summary>
    /// <param name="data">要判断的数据</param>
    /// <param name="keys">关键字</param>
    /// <returns></returns>
    private bool CheckContainsKeys(string data, List<string> keys)
    {
        // A match needs every keyword to appear in data, both trimmed and lower-cased. Blank data
        // never matches, and an empty keyword list matches any non-blank data.
        if (string.IsNullOrEmpty(data.Trim()))
            return false;
        for (int i = 0; i < keys.Count; ++i)
        {
            if (!data.Trim().ToLower().Contains(keys[i].Trim().ToLower()))
                return false;
        }
        return true;
    }

    //NodeJSON过滤器
    private void NodeFitlerCheck(JsonDirItem jsonDir)
    {
        // Walk callback that looks up the item in m_json, which Walk has placed on the item's
        // parent. A scalar whose text holds all keywords is recorded as a value hit with its
        // value. A field name holding all keywords is recorded separately as a name hit, so one
        // item can yield two entries.
        JSONObject json_obj = new JSONObject();
        if (m_json.type == JSONObject.Type.ARRAY)
        {
            json_obj = m_json[int.Parse(jsonDir.m_field_name)];
        }
        else if (m_json.type == JSONObject.Type.OBJECT)
        {
            json_obj = m_json[jsonDir.m_field_name];
        }

        if (json_obj.type != JSONObject.Type.ARRAY && json_obj.type != JSONObject.Type.OBJECT && CheckContainsKeys(json_obj.ToString(), m_node_filter_keys))
        {
            NodeFitlerItem node_filter_item = new NodeFitlerItem();
            node_filter_item.m_cur_dir = this.AddFieldToDir(this.m_current_dir, jsonDir.m_field_name);
            node_filter_item.m_type = jsonDir.m_type;
            node_filter_item.m_field_name = jsonDir.m_field_name;
            node_filter_item.m_field_value = json_obj;
            node_filter_item.m_is_fitler_value = true;
            this.m_node_filter_data.Add(node_filter_item);
        }
        if (CheckContainsKeys(jsonDir.m_field_name, m_node_filter_keys))
        {
            NodeFitlerItem node_filter_item = new NodeFitlerItem();
            node_filter_item.m_cur_dir = this.AddFieldToDir(this.m_current_dir, jsonDir.m_field_name);
            node_filter_item.m_type = jsonDir.m_type;
            node_filter_item.m_field_name = jsonDir.m_field_name;
            node_filter_item.m_field_value = new JSONObject();
            node_filter_item.m_is_fitler_value = false;
            this.m_node_filter_data.Add(node_filter_item);
        }

    }

    //搜索关键字
    private JsonFitler FindNodeCotains(List<string> listKey)
    {
        // Stores the keywords where NodeFitlerCheck can read them and walks from the current node.
        // The returned filter holds the same list object as m_node_filter_data, which the next
        // node search clears and refills.
        JsonFitler json_filter = new JsonFitler();
        m_node_filter_data.Clear();
        m_node_filter_keys = listKey;
        Walk(this.GetJsonDir(), NodeFitlerCheck);
        json_filter.m_fitler_key = listKey;
        json_filter.m_fitler_num = this.m_node_filter_data.Count;
        json_filter.m_is_fitler_json = false;
        json_filter.m_node_fitler_data = this.m_node_filter_data;
        return json_filter;
    }

    /// <summary>
    /// Stores the code and a message built from the params; codes not listed here reset the error
    /// to NONE.
    /// </summary>
    private void SetErrorString(JSON_ERR_CODE err_code = JSON_ERR_CODE.UNKNOW, string param1 = null, string param2 = null, string param3 = null)
    {
        this.m_err = err_code;
        switch (err_code)
        {
            case JSON_ERR_CODE.UNKNOW:
                {
                    this.m_err_str = "unknow json error! param1 = " + param1 + ", param2 = " + param2 + ", param3 = " + param3;
                    break;
                }
            case JSON_ERR_CODE.FILE_NOT_EXIST:
                {
                    this.m_err_str = "path =" + param1;
                    break;
                }
            case JSON_ERR_CODE.DIR_NOT_EXIST:
                {
                    this.m_err_str = "path =" + param1;
                    break;
                }
            case JSON_ERR_CODE.JSON_INVALID:
                {
                    this.m_err_str = "path =" + (param1);
                    break;
                }
            case JSON_ERR_CODE.JSON_NULL:
                {
                    this.m_err_str = "path =" + (param1);
                    break;
                }
            case JSON_ERR_CODE.JSON_OBJECT_FEILD_ERR:
                {
                    this.m_err_str = "field = \"" + param1 + "\" error, no this field!";
                    break;
                }
            case JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR:
                {
                    this.m_err_str = "index = \"" + param1 + "\" error, parse field error or index out of range!";
                    break;
                }
            case JSON_ERR_CODE.JSON_NOT_OBJECT:
                {
                    this.m_err_str = "field = \"" + param1 + "\" error, not OBJECT!";
                    break;
                }
            case JSON_ERR_CODE.JSON_NOT_ARRAY:
                {
                    this.m_err_str = "field = \"" + param1 + "\" error, not ARRAY!";
                    break;
                }
            case JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT:
                {
                    this.m_err_str = "field = \"" + (param1) + "\" error, not ARRAY or OBJECT! type = " + param2;
                    break;
                }
            case JSON_ERR_CODE.JSON_NO_LATEST_FITLTER:
                {
                    this.m_err_str = "No latest fitlter record!";
                    break;
                }
            case JSON_ERR_CODE.JSON_TYPE_ERR:
                {
                    this.m_err_str = "Json type err! type = " + param1;
                    break;
                }
            default:
                {
                    this.m_err = JSON_ERR_CODE.NONE;
                    this.m_err_str = "no error there!";
                    break;
                }
        }
    }
}
