/*
 * Keeps a catalog of JSON record directories, each flagged as recording or not, plus one file per
 * directory holding timestamped JSON snapshots. The catalog lives in memory and is rewritten to
 * RecordCatalog.json under the persistent data folder after every change. Record files are read
 * and rewritten whole on each append. SetRecordTable merges the records of chosen catalog entries
 * into an in-memory list sorted by time, which GetRecord and RecordListToPrintString then read. A
 * directory string such as "x/table/y" names its file and, through its second segment, the table
 * it belongs to.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class TestJsonRecordUtil
{
    private List<TestJsonRecordCatalogItem> m_catalog_table = new List<TestJsonRecordCatalogItem>();
    private List<TestJsonRecordContentItem> m_record_table = new List<TestJsonRecordContentItem>();

    /// <summary>
    /// init must run before ReadCatalog: it creates the folders and writes an empty catalog when
    /// none exists, so the load below always finds a file.
    /// </summary>
    public TestJsonRecordUtil()
    {
        init();
        ReadCatalog();
    }

    /// <summary>
    /// Static initializers run in textual order, so each path builds on the one above it before any
    /// instance exists.
    /// </summary>
    private static string m_root_path  = Util.GetPersistentDataPath();
    private static string m_data_path  = m_root_path + "TestJsonRecord/";
    private static string m_catalog_path = m_data_path + "RecordCatalog.json";

    public int CatalogCount
    {
        get{return m_catalog_table.Count;}
    }

    public int RecordCount
    {
        get { return m_record_table.Count; }
    }

	// 获取记录的目录
    public TestJsonRecordCatalogItem GetCatalog(int idx)
    {
        return m_catalog_table[idx];
    }

	// 将目录转换成友好视图
    public string CatalogToPrintString()
    {
        string output = "All record json_dirs are :\r\n";
        for(int i = 0;i < m_catalog_table.Count;i++)
        {
            output += "\r\n";
            // D3 pads the index to three digits, so 7 prints as [007].
            output += "[" + i.ToString("D3") + "]";
            output += m_catalog_table[i].m_cur_dir;
            if (m_catalog_table[i].m_is_recording)
            {
                output += "(is_recording)";
            }
        }
        return output;
    }

	// 将记录转换成友好视图
    public string RecordListToPrintString()
    {
        string output = "All records are :\r\n";
        for (int i = 0; i < m_record_table.Count; i++)
        {
            output += "\r\n";
            output += "[" + i.ToString("D3") + "]";
            output += Util.GetYearMonthDayTime(m_record_table[i].m_record_time);
            output += "\r\n";
            output += "(" + m_record_table[i].m_record_dir + ")";
            output += "\r\n";
        }
        return output;
    }

	// 开始记录
    public void StartRecord(string json_dir)
    {
        UpdateRecord(json_dir, true);
    }

	// 结束记录
    public void StopRecord(string json_dir)
    {
        UpdateRecord(json_dir, false);
    }

	// 删除记录
    public void DeleteRecord(int idx)
    {
        // The file is deleted before the entry is removed, because ClearRecord finds the directory
        // through the same index.
        ClearRecord(idx);
        m_catalog_table.RemoveAt(idx);
        WriteCatalog();
    }

	// 清空记录
    public void ClearRecord(int idx)
    {
        // Removes only the record file; the catalog entry and its recording flag stay, and the
        // next read of that directory recreates an empty file.
        TestJsonRecordCatalogItem item = m_catalog_table[idx];
        string cur_path = GetRecordPath(item.m_cur_dir);

        FileInfo folder_info = new FileInfo(cur_path);
        if (folder_info.Exists)
        {
            CFileUtil.DeleteFile(cur_path);
        }
    }

	// 是否在记录
    public bool IsRecording(string table_name)
    {
        // True when at least one catalog directory whose second segment equals table_name is
        // flagged as recording.
        if (GetRecordingInfo(table_name).Count > 0)
        {
            return true;
        }
        return false;
    }

	// 从目录获得文件名
    public string GetTableNameFromDir(string cur_dir)
    {
        if(string.IsNullOrEmpty(cur_dir))
        {
            return string.Empty;
        }

        // The second '/'-separated segment is the table name, so "a/troop/b" gives "troop". A
        // non-empty dir must contain a '/', or there is no such segment and the indexing throws.
        string[] dir_array = cur_dir.Split('/');
        return dir_array[1];
    }

	// 获取相应记录
    public List<string> GetRecordingTableList()
    {
        // An empty name makes GetRecordingInfo return every recording directory; the loop then
        // keeps each table name once, in first-seen order.
        List<string> path_list = GetRecordingInfo(string.Empty);
        List<string> recording_list = new List<string>();
        for(int i = 0;i < path_list.Count;i++)
        {
            string table_name = GetTableNameFromDir(path_list[i]);
            if (!recording_list.Contains(table_name))
            {
                recording_list.Add(table_name);
            }
        }
        return recording_list;
    }

	// 获得正在记录的路径集合
    public List<string> GetRecordingPathList(string table_name)
    {
        return GetRecordingInfo(table_name);
    }

	// 追加记录
    public void AppedRecord(string json_dir, JSONObject json_con)
    {
        // Appending reads and rewrites the whole file: the existing entries are loaded, the new
        // one is stamped with the current game time and added last, and everything is saved back.
        List<TestJsonRecordContentItem> record_table = new List<TestJsonRecordContentItem>();

        TestJsonRecordContentItem con_item = new TestJsonRecordContentItem();

        ReadRecord(json_dir, ref record_table);

        con_item.m_record_dir = json_dir;
        con_item.m_record_time = TimerManager.GameTime();
        con_item.m_json_con = json_con;

        record_table.Add(con_item);

        WriteRecord(json_dir, record_table);
    }

	// 获取记录
    public TestJsonRecordContentItem GetRecord(int idx)
    {
        return m_record_table[idx];
    }

	// 设置记录
    public void SetRecordTable(List<int> idx_list)
    {
        List<TestJsonRecordContentItem> record_table = new List<TestJsonRecordContentItem>();
        // record_table is reused because ReadRecord clears it on each call; AddRange has already
        // copied its items into m_record_table by then.
        m_record_table.Clear();
        for (int i = 0; i < idx_list.Count; i++)
        {
            ReadRecord(m_catalog_table[idx_list[i]].m_cur_dir, ref record_table);

            if (record_table.Count == 0)
            {
                continue;
            }

            m_record_table.AddRange(record_table);
        }

        // Sorted by record time, ascending, across all chosen directories. List.Sort is not
        // stable, so entries with equal times may come out in any order.
        m_record_table.Sort(SortByTime);
    }

	// 获得记录
    public TestJsonRecordContentItem GetLastRecord(string json_dir)
    {
        List<TestJsonRecordContentItem> record_table = new List<TestJsonRecordContentItem>();

        ReadRecord(json_dir, ref record_table);
        
        if(record_table.Count > 0)
        {
            // The last entry in file order is the most recent append; an empty or newly created
            // file yields null.
            return record_table[record_table.Count - 1];
        }

        return default(TestJsonRecordContentItem);
    }
	
	//------------------------------------------ private methed --------------------------------------------

    private void init()
    {
        m_catalog_table = new List<TestJsonRecordCatalogItem>();
        m_record_table = new List<TestJsonRecordContentItem>();
        CheckPath();
    }

	// 按照时间排序
    private int SortByTime(TestJsonRecordContentItem x, TestJsonRecordContentItem y)
    {
        return x.m_record_time.CompareTo(y.m_record_time);
    }

	// 获得记录文件路径
    private string GetRecordPath(string json_dir)
    {
        // Slashes become '>' so the whole directory maps to one flat file name: "a/b/c" is stored
        // as TestJsonRecord/a>b>c.json.
        return m_data_path + json_dir.Replace("/",">") + ".json";
    }

    private void CheckPath()
    {
        DirectoryInfo root_folder_info = new DirectoryInfo(m_root_path);
        if (!root_folder_info.Exists)
        {
            root_folder_info.Create();
        }

        DirectoryInfo folder_info = new DirectoryInfo(m_data_path);

        if (!folder_info.Exists)
        {
            folder_info.Create();
        }

        FileInfo file_info = new FileInfo(m_catalog_path);
        if (!file_info.Exists)
        {
            WriteCatalog();
        }
    }

	// 更新目录
    private void UpdateRecord(string json_dir, bool is_recoding)
    {
        bool is_found = false;
        // Replaces a matching entry with a new item carrying the flag, or appends one if none
        // matches. Stopping an unknown directory therefore still adds it, with recording false,
        // and the catalog is saved either way.
        for (int i = 0;i < m_catalog_table.Count;i++ )
        {
            if (m_catalog_table[i].m_cur_dir == json_dir)
            {
                TestJsonRecordCatalogItem catalog_item = new TestJsonRecordCatalogItem();
                catalog_item.m_cur_dir = json_dir;
                catalog_item.m_is_recording = is_recoding;
                m_catalog_table[i] = catalog_item;
                is_found = true;
                break;
            }
        }

        if (!is_found)
        {
            TestJsonRecordCatalogItem catalog_item = new TestJsonRecordCatalogItem();
            catalog_item.m_cur_dir = json_dir;
            catalog_item.m_is_recording = is_recoding;
            m_catalog_table.Add(catalog_item);
        }

        WriteCatalog();
    }

	// 获取记录信息
    private List<string> GetRecordingInfo(string table_name)
    {
        List<string> recording_list = new List<string>();
        for (int i = 0; i < m_catalog_table.Count; i++)
        {
            // An empty table_name matches every entry; otherwise the entry's second segment must
            // equal it. Only entries flagged as recording are returned.
            if (string.IsNullOrEmpty(table_name))
            {
                if (m_catalog_table[i].m_is_recording)
                {
                    recording_list.Add(m_catalog_table[i].m_cur_dir);
                }
            }
            else
            {
                if(GetTableNameFromDir(m_catalog_table[i].m_cur_dir).Equals(table_name))
                {
                    if (m_catalog_table[i].m_is_recording)
                    {
                        recording_list.Add(m_catalog_table[i].m_cur_dir);
                    }
                }
            }
        }
        return recording_list;
    }

	// 写目录
    private void WriteCatalog()
    {
        JSONObject node = new JSONObject(JSONObject.Type.ARRAY);
        JSONObject item = new JSONObject(JSONObject.Type.OBJECT);
        TestJsonRecordCatalogItem catalog = new TestJsonRecordCatalogItem();

        for (int i = 0; i < m_catalog_table.Count; i++)
        {
            item = new JSONObject(JSONObject.Type.OBJECT);
            catalog = m_catalog_table[i];
            item.AddField("dir", catalog.m_cur_dir);
            item.AddField("recording", catalog.m_is_recording);
            node.Add(item);
        }
        // Each entry becomes an object with "dir" and "recording" keys, the same keys that
        // ReadCatalog reads back.
        CFileUtil.SaveFile(m_catalog_path, node.ToString());
    }

	// 读目录
    private void ReadCatalog()
    {
        m_catalog_table.Clear();

        string file_str = CFileUtil.LoadFile(m_catalog_path);
        JSONObject json_node = new JSONObject(file_str);
        JSONObject item = new JSONObject(JSONObject.Type.OBJECT);
        TestJsonRecordCatalogItem catalog = new TestJsonRecordCatalogItem();
        for (int i = 0; i < json_node.list.Count;i++)
        {
            item = json_node[i];
            catalog = new TestJsonRecordCatalogItem();
            catalog.m_cur_dir = item["dir"].str;
            catalog.m_is_recording = item["recording"].b;
            m_catalog_table.Add(catalog);
        }
    }

	// 读记录
    private void ReadRecord(string json_dir, ref List<TestJsonRecordContentItem> record_table)
    {

        string cur_path = GetRecordPath(json_dir);
        record_table.Clear();

        FileInfo file_info = new FileInfo(cur_path);
        // A missing record file is created empty on its first read, so later reads and appends
        // find it.
        if (!file_info.Exists)
        {
            WriteRecord(json_dir, record_table);
            return;
        }

        string file_str = CFileUtil.LoadFile(cur_path);
        JSONObject json_node = new JSONObject(file_str);
        JSONObject item = new JSONObject(JSONObject.Type.OBJECT);
        TestJsonRecordContentItem content = new TestJsonRecordContentItem();
        for (int i = 0; i < json_node.list.Count; i++)
        {
            item = json_node[i];
            content = new TestJsonRecordContentItem();
            content.m_record_dir = json_dir;
            // WriteRecord stores the time as a double, and it is read back here as a long.
            content.m_record_time = item["record_time"].l;
            content.m_json_con = item["record_con"];
            record_table.Add(content);
        }
        
    }

	// 写记录
    private void WriteRecord(string json_dir, List<TestJsonRecordContentItem> record_table)
    {
        string cur_path = GetRecordPath(json_dir);
        JSONObject node = new JSONObject(JSONObject.Type.ARRAY);
        JSONObject item = new JSONObject(JSONObject.Type.OBJECT);
        TestJsonRecordContentItem catalog = new TestJsonRecordContentItem();

        for (int i = 0; i < record_table.Count; i++)
        {
            item = new JSONObject(JSONObject.Type.OBJECT);
            catalog = record_table[i];
            item.AddField("record_time", (double)catalog.m_record_time);
            item.AddField("record_con", catalog.m_json_con);
            node.Add(item);
        }

        CFileUtil.SaveFile(cur_path, node.ToString());
    }


}
