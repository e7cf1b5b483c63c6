/*
 * Lets callers move through a JSON table, loaded from a disk file or from DataManager's in-memory
 * tables, by slash-separated paths such as "/table/field/0". The loaded root stays in m_cur_table
 * and the node being looked at stays in m_cur_json, with m_cur_json_dir recording the path between
 * them. Stepping out or restoring a position always re-walks that path from the root, so the root
 * and the path must stay consistent. Failures do not throw; they store the last error code and
 * message, which GetErrCode and GetErrString return and then clear. FindContains searches table
 * names at the top level, or walks the current subtree breadth-first for matching field names and
 * values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class TestJsonUtil
{
    /// <summary>
    /// Only the most recent error is kept, because every SetErrorString call overwrites the
    /// previous one.
    /// </summary>
    private JSON_ERR_CODE m_last_err_code; 
    private string m_last_err_str = string.Empty;
    /// <summary>
    /// Current node. It is either the same reference as m_cur_table when at the root, or a
    /// descendant reached by walking m_cur_json_dir.
    /// </summary>
    private JSONObject m_cur_json = new JSONObject();
    /// <summary>
    /// Root of the loaded table. LeaveField, Walk and SetJson rebuild the current node by walking
    /// from here.
    /// </summary>
    private JSONObject m_cur_table = new JSONObject();
    /// <summary>
    /// Disk path or resolved table name, used as the key when SaveTable writes the table back to
    /// DataManager.
    /// </summary>
    private string m_cur_file_path = string.Empty;
    /// <summary>
    /// Path of the current node: "/" followed by the table name, then one segment per object key or
    /// array index, for example "/items/3/name". An empty string means no table is loaded (depth
    /// 0).
    /// </summary>
    private string m_cur_json_dir = string.Empty;
    private JsonFitler m_latest_jf = new JsonFitler();
    /// <summary>
    /// Search keys and result list for the node search. They live in fields because the Walk
    /// callback only receives a JsonDirItem.
    /// </summary>
    private List<string> m_check_key = new List<string>();
    private List<NodeFitlerItem> m_node_item_list = new List<NodeFitlerItem>();

    public TestJsonUtil()
    {
        Init();
        m_latest_jf = new JsonFitler();   
    }

    public TestJsonUtil(string file_path, bool from_disk = true, string file_name = ".")
    {
        Init();
        GetJsonTable(file_path, from_disk, file_name);
        m_latest_jf = new JsonFitler();
    }

    /// <summary>
    /// The root starts as the empty object from Init. The path becomes "/" plus the last segment of
    /// json_dir, for example "/a/items" gives "/items".
    /// </summary>
    public TestJsonUtil(object data, string json_dir)
    {
        Init();
        m_cur_table = m_cur_json;
        m_cur_file_path = GetLastDirNameFromDir(json_dir);
        m_cur_json_dir = AddFieldToDir(m_cur_json_dir, m_cur_file_path);
        m_latest_jf = new JsonFitler();
    }

    public void Init()
    {
        m_last_err_code = JSON_ERR_CODE.NONE;
        m_last_err_str = string.Empty;
        m_cur_json = new JSONObject();
        m_cur_table = new JSONObject();
        m_cur_file_path = string.Empty;
        m_cur_json_dir = string.Empty;
    }

    /// <summary>
    /// Returns the last error code and resets it to NONE, so a second call right after returns
    /// NONE.
    /// </summary>
    public JSON_ERR_CODE GetErrCode()
    {
        JSON_ERR_CODE ret_err = m_last_err_code;
        m_last_err_code = JSON_ERR_CODE.NONE;
        return ret_err;
    }

    public string GetErrString()
    {
        string ret_str = m_last_err_str;
        m_last_err_str = string.Empty;
        return ret_str;
    }

    public string GetTablePath()
    {
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return null;
        }
        return m_cur_file_path;
    }

    public JSONObject GetJson()
    {
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return null;
        }
        return m_cur_json;
    }

    public string FormatJson()
    {
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return string.Empty;
        }
        return FormatJson(m_cur_json);
    }

    /// <summary>
    /// Returns a listing of the current node's children; for a null node or a scalar it stays an
    /// empty JsonDir with an error recorded.
    /// </summary>
    public JsonDir GetJsonDir()
    {
        JsonDir cur_elements = new JsonDir();
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return cur_elements;
        }
        GetJsonDir(m_cur_json, ref cur_elements);
        cur_elements.m_cur_dir = m_cur_json_dir;
        return cur_elements;
    }

    /// <summary>
    /// With contains_root, the table is reloaded from memory and json_dir must begin with the table
    /// name. For example, "/items/3/name" descends from the root through "3" and "name" and sets
    /// the path to "/items/3/name". With is_table, the walk starts at the table root but the result
    /// still lands in m_cur_json. If any segment fails, the node and path are left unchanged.
    /// </summary>
    public void EnterJsonDir(string json_dir, bool contains_root = false, bool is_table = false)
    {
        if (contains_root)
        {
            string table_name = GetTableNameFromDir(json_dir);
            Init();
            // If the table isn't found, GetMemJson sets m_cur_json to null, and the check below
            // then records JSON_NULL.
            GetJsonTable(table_name, false);
        }

        if (!is_table)
        {
            // A JSON null value serializes as "null", so it counts as missing just like a null
            // reference.
            if (null == m_cur_json || m_cur_json.ToString().Trim().ToLower().Equals("null"))
            {
                SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
                return;
            }
        }
        if (is_table)
        {
            if (null == m_cur_table || m_cur_table.ToString().Trim().ToLower().Equals("null"))
            {
                SetErrorString(JSON_ERR_CODE.JSON_NULL, GetTableNameFromDir(m_cur_json_dir));
                return;
            }
        }
        
        if (!is_table)
        {
            if (EnterDir(m_cur_json, json_dir, ref m_cur_json, contains_root))
                m_cur_json_dir = AddFieldToDir(m_cur_json_dir, json_dir, contains_root);
        }
        else
        {
            if (EnterDir(m_cur_table, json_dir, ref m_cur_json, contains_root))
                m_cur_json_dir = AddFieldToDir("/" + GetTableNameFromDir(m_cur_json_dir), json_dir, contains_root);
        }
    }

    /// <summary>
    /// Enters the first key that equals field or contains it (arrays need an in-range index). If
    /// "na" is not a key but "name" is, this enters "name"; if the first match cannot be entered,
    /// nothing changes.
    /// </summary>
    public void EnterField(string field)
    {
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return;
        }

        List<string> ret_key = new List<string>();
      
        if (!GetContainsKey(m_cur_json, field, out ret_key))
            return;

        string curdir = "/" + ret_key[0].Trim('/');

        if (!EnterDir(m_cur_json, curdir, ref m_cur_json))
            return;

        m_cur_json_dir = AddFieldToDir(m_cur_json_dir, ret_key[0].Trim('/'));
    }

    /// <summary>
    /// Steps up one level by re-walking the shortened path from the table root, so m_cur_table must
    /// be the root that the path describes. At depth 1 or below, leaving the table resets all
    /// state, as if nothing were loaded.
    /// </summary>
    public void LeaveField()
    {
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return;
        }

        if (GetCurDirDeapth() > 1)
        {
            string jdir = DelFieldFromDir(m_cur_json_dir);
            // The true flag skips the first path segment (the table name), because m_cur_table is
            // already that node.
            if (!EnterDir(m_cur_table, jdir, ref m_cur_json, true))
                return;
            m_cur_json_dir = jdir;
        }
        else
        {
            Init();
        }
    }

    /// <summary>
    /// Returns the element count of the current array; for a non-array node it returns 0 and
    /// records JSON_NOT_ARRAY.
    /// </summary>
    public int GetJsonArrayCnt()
    {
        int cnt = 0;
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return cnt;
        }
        GetJsonArrayCnt(m_cur_json, out cnt);
        return cnt;
    }

    /// <summary>
    /// Returns an exact match if there is one, otherwise the first key that contains key, or an
    /// empty string when nothing matches.
    /// </summary>
    public string GetContainsKey(string key)
    {
        string ret_str = string.Empty;
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return ret_str;
        }
        List<string> keys = new List<string>();
        if (GetContainsKey(m_cur_json, key, out keys))
            ret_str = keys[0];
        return ret_str;
    }

    public JSONObject.Type GetJsonType()
    {
        JSONObject.Type type = JSONObject.Type.NULL;
        if (null == m_cur_json)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return type;
        }
        return m_cur_json.type;
    }

    public string GetCurFieldName()
    {
        return GetLastDirNameFromDir(m_cur_json_dir);
    }

    public string GetCurDir()
    {
        return m_cur_json_dir;
    }

    public int GetCurDirDeapth()
    {
        return GetDirDeapth(m_cur_json_dir);
    }

    /// <summary>
    /// At depth 0 this resets state and searches table names through DataManager. Inside a table it
    /// searches the current subtree and returns to the current node afterwards.
    /// </summary>
    public JsonFitler FindContains(List<string> key_list)
    {
        m_latest_jf = new JsonFitler();
        if (GetCurDirDeapth() <= 0)
        {
            Init();
            m_latest_jf = FindJsonCotains(key_list);
        }
        else
        {
            m_latest_jf = FindNodeCotains(key_list);
        }
        return m_latest_jf;
    }

    /// <summary>
    /// An empty key list counts as "no previous search": an error is recorded, but the filter is
    /// still returned.
    /// </summary>
    public JsonFitler GetLatestJsonFitler()
    {
        if (m_latest_jf.m_fitler_key.Count == 0)
            SetErrorString(JSON_ERR_CODE.JSON_NO_LATEST_FITLTER);
        return m_latest_jf;
    }

    /// <summary>
    /// Writes the whole root table, not only the current node, under m_cur_file_path.
    /// </summary>
    public void SaveTable()
    {
        DataManager.SetTable(m_cur_file_path, m_cur_table);
    }

    /// <summary>
    /// Replaces the current node with the parsed json_str. When not at the root, the replacement is
    /// written into the parent reached from the table root.
    /// </summary>
    public void SetCurJson(string json_str)
    {
        JSONObject json_data = new JSONObject(json_str);
        if (!JSONObject.IsValid(json_data))
        {
            SetErrorString(JSON_ERR_CODE.JSON_INVALID);
            return;
        }
        SetJson(json_data);
    }

    /// <summary>
    /// json_dir 只能为表路径 eg：/简要物品表
    /// </summary>
    public void SetTableJson(JSONObject json, string json_dir)
    {
        // Replaces all state: json becomes both the root and the current node, and the path
        // becomes "/" plus the last segment of json_dir.
        if (!JSONObject.IsValid(json))
        {
            SetErrorString(JSON_ERR_CODE.JSON_INVALID);
            return;
        }
        Init();
        m_cur_table = json;
        m_cur_json = json;
        m_cur_file_path = GetLastDirNameFromDir(json_dir);
        m_cur_json_dir = AddFieldToDir(m_cur_json_dir, m_cur_file_path);
    }

    private void SetJson(JSONObject json)
    {
        // At the root, both references are the same, so both must be swapped; otherwise
        // m_cur_table would keep the old tree.
        if (m_cur_json == m_cur_table)
        {
            m_cur_table = json;
            m_cur_json = json;
        }
        else
        {
            // Captures the field name before LeaveField shortens the path. After the parent is
            // updated, EnterField re-enters the same field so the current position is preserved.
            string field_name = GetLastDirNameFromDir(m_cur_json_dir);
            LeaveField();
            SetJsonFieldCon(field_name, json, ref m_cur_json);
            EnterField(field_name);
        }
    }

    private void SetJsonFieldCon(string field_name, JSONObject child_json_data, ref JSONObject parent_json_data)
    {
        switch (child_json_data.type)
        {
            case JSONObject.Type.ARRAY:
            case JSONObject.Type.BOOL:
            case JSONObject.Type.NUMBER:
            case JSONObject.Type.OBJECT:
            case JSONObject.Type.STRING:
                break;
            default:
                SetErrorString(JSON_ERR_CODE.JSON_TYPE_ERR, child_json_data.type.ToString());
                break;
        }

        switch (parent_json_data.type)
        {
            case JSONObject.Type.ARRAY:
                int field_tt = 0;
                int.TryParse(field_name, out field_tt);
                parent_json_data.SetField(field_tt, child_json_data);
                break;
            case JSONObject.Type.OBJECT:
                parent_json_data.SetField(field_name, child_json_data);
                break;
            default:
                SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, field_name, parent_json_data.type.ToString());
                break;
        }
    }

    /// <summary>
    /// For memory loads, file_path is passed by ref and may be rewritten by FindTable, so the path
    /// segment uses the resolved table name. For disk loads, the default file_name "." yields the
    /// path "/.". On failure, the fields other than m_cur_json are left as Init set them.
    /// </summary>
    private void GetJsonTable(string file_path, bool from_disk = true, string file_name = ".")
    {
        if ((from_disk && GetJson(file_path, ref m_cur_json)) || (!from_disk && GetMemJson(ref file_path, out m_cur_json)))
        {
            if (!from_disk)
                file_name = file_path;
            m_cur_table = m_cur_json;
            m_cur_file_path = file_path;
            m_cur_json_dir = AddFieldToDir(m_cur_json_dir, file_name);
        }
    }
    /// <summary>
    /// 向路径上添加节点
    /// </summary>
    /// <param name="dir">当前路径</param>
    /// <param name="field">节点名称，支持用"/"分开的字符串</param>
    /// <param name="contains_root">添加的路径目录是否包含根路径，</param>
    private string AddFieldToDir(string dir, string field, bool contains_root = false)
    {
        // Empty segments are dropped, so with dir "/items/" the field "/3//name/" yields
        // "/items/3/name".
        List<string> tem_dir = new List<string>();
        string[] dirs = field.Trim('/').Split('/');
        for (int i = 0; i < dirs.Length; i++)
        {
            if (string.IsNullOrEmpty(dirs[i]))
                continue;
            tem_dir.Add(dirs[i]);
        }

        // Removes the leading table name from field when field already includes it. This needs at
        // least one non-empty segment, or RemoveAt(0) throws.
        if (contains_root)//制定添加方式，不包含根目录
            tem_dir.RemoveAt(0);

        string sec_dir = string.Empty;
        for (int i = 0; i < tem_dir.Count; i++)
        {
            sec_dir = sec_dir + "/" + tem_dir[i];
        }

        dir = dir.TrimEnd('/');
        dir += sec_dir;
        return dir;
    }

    /// <summary>
    /// Drops the last segment: "/items/3/name" becomes "/items/3", and "/items" becomes an empty
    /// string (no table).
    /// </summary>
    private string DelFieldFromDir(string dir)
    {
        string[] dirs = dir.Trim('/').Split('/');
        string tem_dir = string.Empty;

        for (int i = 0; i < dirs.Length - 1; i++)
        {
            if (string.IsNullOrEmpty(dirs[i]))
                continue;
            tem_dir = tem_dir + "/" + dirs[i];
        }

        dir = tem_dir;
        return dir;
    }

    /// <summary>
    /// Counts only non-empty segments: "/items/3" gives 2, and "" or "/" gives 0.
    /// </summary>
    private int GetDirDeapth(string dir)
    {
        if (string.IsNullOrEmpty(dir))
            return 0;

        int deapth = 0;
        string[] dirs = dir.Trim('/').Split('/');
        for (int i = 0; i < dirs.Length; i++)
        {
            if (string.IsNullOrEmpty(dirs[i]))
                continue;
            deapth += 1;
        }
        return deapth;
    }

    /// <summary>
    /// Splits without trimming, so "/items/3" gives "3" but a trailing slash gives an empty name.
    /// </summary>
    private string GetLastDirNameFromDir(string cur_dir)
    {
        if (string.IsNullOrEmpty(cur_dir))
            return string.Empty;
        string[] dirs_name = cur_dir.Split('/');
        return dirs_name[dirs_name.Length - 1];
    }
    /// <summary>
    /// 默认只能获取到物品表之内，dir为/物品表/...
    /// </summary>
    private string GetTableNameFromDir(string cur_dir)
    {
        if (string.IsNullOrEmpty(cur_dir))
            return string.Empty;
        string[] table_name = cur_dir.Split('/');
        return table_name[1];
    }

    private bool GetMemJson(ref string table_name, out JSONObject json_obj)
    {
        // An exact table lookup comes first. FindTable is the fallback and may change table_name
        // to the name it resolved.
        DataTable mem_table = DataManager.GetTable(table_name);
        if (mem_table != null)
        {
            json_obj = mem_table.m_data;
            return true;
        }

        mem_table = DataManager.FindTable(ref table_name);
        if (mem_table != null)
        {
            json_obj = mem_table.m_data;
            return true;
        }

        SetErrorString(JSON_ERR_CODE.JSON_NULL, table_name);
        json_obj = null;
        return false;
    }

    private bool GetJson(string path, ref JSONObject json_obj)
    {
        FileInfo cache_file = new FileInfo(path);
        if (!cache_file.Exists)
        {
            SetErrorString(JSON_ERR_CODE.FILE_NOT_EXIST, path);
            return false;
        }

        string json_str = CFileUtil.LoadFile(path);

        if (null == json_str || json_str.Trim() == string.Empty)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, path);
            return false;
        }

        // A parse exception becomes JSON_INVALID instead of propagating. A missing file or blank
        // content is reported before parsing is attempted.
        try
        {
            json_obj = new JSONObject(json_str);
            return true;
        }
        catch (Exception)
        {
            SetErrorString(JSON_ERR_CODE.JSON_INVALID, path);
            return false;
        }
       
    }
    

    /// <summary>
    /// Descends one segment at a time. The local json is reassigned, and ret_json is only written
    /// after every segment succeeds, so a failed walk leaves the caller's node untouched.
    /// </summary>
    private bool EnterDir(JSONObject json, string json_dir, ref JSONObject ret_json, bool contains_root = false)
    {
        json_dir = json_dir.Trim('/');
        string[] dirs = json_dir.Split('/');
        // With contains_root, index 0 (the table name) is skipped, because json is already the
        // table root.
        int cur_tav = contains_root ? 1 : 0;
        for (int i = cur_tav; i < dirs.Length; i++)
        {
            if (!DepartJson(json, dirs[i], ref json))
                return false;
        }
        ret_json = json;
        return true;
    }


    /// <summary>
    /// Pretty-prints the serialized JSON one character at a time. An opening bracket starts a new
    /// line and raises the indent by four spaces, and a comma breaks the line at the current
    /// indent. A closing bracket goes on its own line one level lower. A bracket right after ':' is
    /// first moved onto its own line, so {"a":[1,2]} puts "[" on a separate line under "a":, with
    /// each element on its own line.
    /// </summary>
    private string FormatJson(JSONObject json_obj)
    {
        StringBuilder replace_s = new StringBuilder();
        string json = json_obj.ToString();
        int length = json.Length;
        int number = 0;
        char key = '\0';

        for (int i = 0; i < length; i++)
        {
            key = json[i];
            if (key == '[' || key == '{')
            {
                // The test (i - 1) > 0 only applies from index 2 onwards, which is the earliest
                // position a ':' can precede a bracket.
                if ((i - 1) > 0 && json[i - 1] == ':')
                {
                    replace_s.Append('\n');
                    replace_s.Append(indent(number));
                }
                replace_s.Append(key);
                replace_s.Append('\n');
                number++;
                replace_s.Append(indent(number));
                continue;
            }
            if (key == ']' || key == '}')
            {
                replace_s.Append('\n');
                number--;
                replace_s.Append(indent(number));
                replace_s.Append(key);
                // A closing bracket followed by a comma doesn't get its own line break, because
                // the comma branch adds one next.
                if ((i + 1) < length && json[i + 1] != ',')
                {
                    replace_s.Append('\n');
                }
                continue;
            }
            if (key == ',')
            {
                replace_s.Append(key);
                replace_s.Append('\n');
                replace_s.Append(indent(number));
                continue;
            }
            replace_s.Append(key);
        }
        return replace_s.ToString();
    }
    private string indent(int number)
    {
        StringBuilder indent_string = new StringBuilder();
        for (int i = 0; i < number; i++)
        {
            indent_string.Append("    ");
        }
        return indent_string.ToString();
    }
    /// <summary>
    /// Returns one child of json_obj: array fields must parse as an integer below the count, and
    /// object fields must exist. Any other node type cannot be descended and records
    /// JSON_NOT_ARRAY_OR_OBJECT.
    /// </summary>
    private bool DepartJson(JSONObject json_obj, string field, ref JSONObject re_json)
    {
        int num_tem = 0;
        if (json_obj.type == JSONObject.Type.ARRAY && !int.TryParse(field, out num_tem))
        {
            SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, field);
            return false;
        }

        if (json_obj.type == JSONObject.Type.ARRAY && num_tem >= json_obj.list.Count)
        {
            SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, field);
            return false;
        }


        if (json_obj.type == JSONObject.Type.OBJECT && !json_obj.HasField(field))
        {
            SetErrorString(JSON_ERR_CODE.JSON_OBJECT_FEILD_ERR, field);
            return false;
        }

        if (json_obj.type == JSONObject.Type.ARRAY)
        {
            re_json = json_obj[num_tem];
            return true;
        }

        if (json_obj.type == JSONObject.Type.OBJECT)
        {
            re_json = json_obj[field];
            return true;
        }

        SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, field, json_obj.type.ToString());
        return false;
    }
    /// <summary>
    /// type in {"object",“array"} can call me
    /// </summary>
    private bool GetJsonDir(JSONObject json_obj, ref JsonDir json_dir)
    {
        if (json_obj.type == JSONObject.Type.OBJECT)
        {
            List<JsonDirItem> dir_item = new List<JsonDirItem>();
            for (int i = 0; i < json_obj.keys.Count; i++)
            {
                JsonDirItem tem_item = new JsonDirItem();
                tem_item.m_type = json_obj[json_obj.keys[i]].type;
                tem_item.m_field_name = json_obj.keys[i];
                dir_item.Add(tem_item);
            }
            json_dir.m_dir_type = JSONObject.Type.OBJECT;
            json_dir.m_dir_field_num = json_obj.keys.Count;
            json_dir.m_dir_data = dir_item;

            return true;
        }
        else if (json_obj.type == JSONObject.Type.ARRAY)
        {
            List<JsonDirItem> dir_item = new List<JsonDirItem>();
            for (int i = 0; i < json_obj.list.Count; i++)
            {
                JsonDirItem tem_item = new JsonDirItem();
                tem_item.m_type = json_obj[i].type;
                tem_item.m_field_name = i.ToString();
                dir_item.Add(tem_item);
            }
            json_dir.m_dir_type = JSONObject.Type.ARRAY;
            json_dir.m_dir_field_num = json_obj.list.Count;
            json_dir.m_dir_data = dir_item;
            
            return true;
        }
        SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, GetLastDirNameFromDir(m_cur_json_dir), json_obj.type.ToString());
        return false;
    }
    //type must be array
    private bool GetJsonArrayCnt(JSONObject json_obj, out int cnt)
    {
        if (null == json_obj)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            cnt = 0;
            return false;
        }
        if (json_obj.type != JSONObject.Type.ARRAY)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY, GetLastDirNameFromDir(m_cur_json_dir));
            cnt = 0;
            return false;
        }
        cnt = json_obj.list.Count;
        return true;
    }

    //type must be object or array
    private bool GetContainsKey(JSONObject json_obj, string key, out List<string> ret_key)
    {
        ret_key = new List<string>();
        if (null == json_obj)
        {
            SetErrorString(JSON_ERR_CODE.JSON_NULL, m_cur_json_dir);
            return false;
        }
        else if (json_obj.type == JSONObject.Type.OBJECT)
        {
            if (json_obj.HasField(key))
                ret_key.Add(key);

            for (int i = 0; i < json_obj.keys.Count; i++)
            {
                if (json_obj.keys[i].Contains(key) && !json_obj.keys[i].Equals(key))
                    ret_key.Add(json_obj.keys[i]);
            }

            if (ret_key.Count != 0)
                return true;

            SetErrorString(JSON_ERR_CODE.JSON_OBJECT_FEILD_ERR, key);
            return false;
        }
        else if (json_obj.type == JSONObject.Type.ARRAY)
        {
            int key_int = 0;
            if (!int.TryParse(key, out key_int))
            {
                SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, key);
                return false;
            }
            // Array keys are accepted only as an in-range integer index, returned unchanged as a
            // single entry.
            if (key_int >= json_obj.list.Count || key_int < 0)
            {
                SetErrorString(JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR, key);
                return false;
            }
            ret_key.Add(key);
            return true;
        }
        SetErrorString(JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT, GetLastDirNameFromDir(m_cur_json_dir));
        return false;
    }
    /// <summary>
    /// 树结构层数在1层内查找包含key的名称
    /// </summary>
    private JsonFitler FindJsonCotains(List<string> key_list)
    {
        JsonFitler json_fitler = new JsonFitler();
        List<string> node_name = DataManager.FitlerTable(key_list);
        List<JsonFitlerItem> fitler_data = new List<JsonFitlerItem>();
        for (int i = 0; i < node_name.Count; i++)
        {
            JsonFitlerItem item = new JsonFitlerItem();
            item.m_json_name = "/" + node_name[i];
            fitler_data.Add(item);
        }
        json_fitler.m_fitler_key = key_list;
        json_fitler.m_fitler_num = fitler_data.Count;
        json_fitler.m_is_fitler_json = true;
        json_fitler.m_json_fitler_data = fitler_data;
        return json_fitler;
    }

    private delegate bool WalkCheckFun(JsonDirItem dir_item);

    /// <summary>
    /// Breadth-first walk over JsonDir listings. Before checking a listing's items it re-enters
    /// that listing's path from the root, because CheckFun reads m_cur_json. A child that is an
    /// object or array is queued only when CheckFun returns true. Its listing is captured by
    /// entering it, listing it, and leaving again. At the end, the node and path are restored to
    /// where the walk started.
    /// </summary>
    private void Walk(JsonDir json_dir, WalkCheckFun CheckFun)
    {
        string json_name = json_dir.m_cur_dir;
        Queue<JsonDir> check_queue = new Queue<JsonDir>();
        check_queue.Enqueue(json_dir);
        while (check_queue.Count > 0)
        {
            JsonDir cur_dir_item = check_queue.Dequeue();
            if (m_cur_json_dir != cur_dir_item.m_cur_dir)
            {
                if (EnterDir(m_cur_table, cur_dir_item.m_cur_dir, ref m_cur_json, true))
                    m_cur_json_dir = cur_dir_item.m_cur_dir;
            }
            for (int i = 0, n = cur_dir_item.m_dir_field_num; i < n; i++)
            {
                bool next_walk = false;
                JsonDirItem tem_dir_item = cur_dir_item.m_dir_data[i];
                if (CheckFun != null)
                    next_walk = CheckFun(tem_dir_item);
                if (tem_dir_item.m_type == JSONObject.Type.OBJECT || tem_dir_item.m_type == JSONObject.Type.ARRAY)
                {
                    if (next_walk)
                    {
                        EnterField(tem_dir_item.m_field_name);
                        check_queue.Enqueue(GetJsonDir());
                        LeaveField();
                    }
                }
            }
        }
        if (EnterDir(m_cur_table, json_name, ref m_cur_json, true))
            m_cur_json_dir = json_name;
    }
    /// <summary>
    /// 检查目标中是否包含
    /// </summary>
    private bool CheckContainsKeys(string target, List<string> keys)
    {
        if (string.IsNullOrEmpty(target.Trim()))
            return false;

        for (int i = 0; i < keys.Count; i++)
        {
            if (!target.Trim().ToLower().Contains(keys[i].Trim().ToLower()))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Callback for Walk. A scalar child whose serialized value contains all keys is recorded as a
    /// value hit, and a child whose name contains all keys is recorded as a name hit, so one child
    /// can yield both. A container child is descended only if its whole serialized text contains
    /// all keys, which prunes subtrees that cannot match.
    /// </summary>
    private bool NodeFitlerCheck(JsonDirItem dir_item)
    {
        JSONObject node_json = new JSONObject();
        if (m_cur_json.type == JSONObject.Type.ARRAY)
        {
            // Array children are listed under their index as a string, so parsing it back gives
            // the element position.
            node_json = m_cur_json[int.Parse(dir_item.m_field_name)];
        }
        else if (m_cur_json.type == JSONObject.Type.OBJECT)
        {
            node_json = m_cur_json[dir_item.m_field_name];
        }

        if (node_json.type != JSONObject.Type.ARRAY &&
            node_json.type != JSONObject.Type.OBJECT &&
            CheckContainsKeys(node_json.ToString(), m_check_key))
        {
            NodeFitlerItem item = new NodeFitlerItem();
            item.m_cur_dir = AddFieldToDir(m_cur_json_dir, dir_item.m_field_name);
            item.m_type = dir_item.m_type;
            item.m_field_name = dir_item.m_field_name;
            item.m_field_value = node_json;
            item.m_is_fitler_value = true;
            m_node_item_list.Add(item);
        }

        if (CheckContainsKeys(dir_item.m_field_name, m_check_key))
        {
            NodeFitlerItem item = new NodeFitlerItem();
            item.m_cur_dir = AddFieldToDir(m_cur_json_dir, dir_item.m_field_name);
            item.m_type = dir_item.m_type;
            item.m_field_name = dir_item.m_field_name;
            item.m_field_value = new JSONObject();
            item.m_is_fitler_value = false;
            m_node_item_list.Add(item);          
        }

        bool walk_next = false;

        if (node_json.type == JSONObject.Type.ARRAY ||
            node_json.type == JSONObject.Type.OBJECT)
        {
            walk_next = CheckContainsKeys(node_json.ToString(), m_check_key);
        }

        return walk_next;
    }
    /// <summary>
    /// 树结构可以能大于1层内查找包含key的名称并手机所有相关路径
    /// </summary>
    private JsonFitler FindNodeCotains(List<string> key_list)
    {
        JsonFitler json_fitler = new JsonFitler();
        m_node_item_list.Clear();
        m_check_key = key_list;
        Walk(GetJsonDir(), NodeFitlerCheck);
        json_fitler.m_fitler_key = key_list;
        json_fitler.m_fitler_num = m_node_item_list.Count;
        json_fitler.m_is_fitler_json = false;
        json_fitler.m_node_fitler_data = m_node_item_list;
        return json_fitler;
    }

    /// <summary>
    /// Records the code and a message built from the parameters. A code without a case here, such
    /// as NONE, resets the code to NONE.
    /// </summary>
    private void SetErrorString(JSON_ERR_CODE err_code = JSON_ERR_CODE.UNKNOW, string param1 = null, string param2 = null, string param3 = null)
    {
        m_last_err_code = err_code;
        switch (err_code)
        {
            case JSON_ERR_CODE.UNKNOW:
                m_last_err_str = "unknow json error! param1 = " + param1 + ", param2 = " + param2 + ", param3 = " + param3;
                break;
            case JSON_ERR_CODE.FILE_NOT_EXIST:
                m_last_err_str = "path =" + param1;
                break;
            case JSON_ERR_CODE.DIR_NOT_EXIST:
                m_last_err_str = "path =" + param1;
                break;
            case JSON_ERR_CODE.JSON_INVALID:
                m_last_err_str = "path =" + param1;
                break;
            case JSON_ERR_CODE.JSON_NULL:
                m_last_err_str = "path =" + param1;
                break;
            case JSON_ERR_CODE.JSON_OBJECT_FEILD_ERR:
                m_last_err_str = "field = " + "\"" + param1 + "\"" + " error, no this field!";
                break;
            case JSON_ERR_CODE.JSON_ARRAY_INDEX_ERR:
                m_last_err_str = "index = " + "\"" + param1 + "\"" + " error, parse field error or index out of range!";
                break;
            case JSON_ERR_CODE.JSON_NOT_OBJECT:
                m_last_err_str = "field = " + "\"" + param1 + "\"" + " error, not OBJECT!";
                break;
            case JSON_ERR_CODE.JSON_NOT_ARRAY:
                m_last_err_str = "field = " + "\"" + param1 + "\"" + " error, not ARRAY!";
                break;
            case JSON_ERR_CODE.JSON_NOT_ARRAY_OR_OBJECT:
                m_last_err_str = "field = " + "\"" + param1 + "\"" + " error, not ARRAY or OBJECT! type = " + param2;
                break;
            case JSON_ERR_CODE.JSON_NO_LATEST_FITLTER:
                m_last_err_str = "No latest fitlter record!";
                break;
            case JSON_ERR_CODE.JSON_TYPE_ERR:
                m_last_err_str = "Json type err! type = " + param1;
                break;
            default:
                m_last_err_code = JSON_ERR_CODE.NONE;
                m_last_err_str = "no error there!";
                break;
        }
    }

}
