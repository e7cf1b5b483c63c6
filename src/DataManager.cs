using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the data tables by name. UpdateTable tells listeners that a table changed through
/// "data:action_&lt;name&gt;_update" (the header through "system:action_res_header_update").
/// </summary>
public class DataManager
{
    // Size of the buffers that decrypted content is written into.
    public const int RESPONSE_LENGTH = 4 * 1024 * 1024;

    private static Dictionary<string, DataTable> s_tables = new Dictionary<string, DataTable>();

    public static bool LoginOver { get; set; }

    public static void Init()
    {
        s_tables.Clear();
    }

    public static void UnInit()
    {
        s_tables.Clear();
    }

    /// <summary>
    /// Null when the table was never set.
    /// </summary>
    public static DataTable GetTable(string name)
    {
        DataTable table;
        s_tables.TryGetValue(name, out table);
        return table;
    }

    /// <summary>
    /// Keeps the request that brought the table last.
    /// </summary>
    public static void SetTable(string name, JSONObject data)
    {
        DataTable table = GetTable(name);
        SetTable(name, data, table != null ? table.m_net_param : null);
    }

    public static void SetTable(string name, JSONObject data, NetParam param)
    {
        DataTable table = GetTable(name);
        if (table == null)
        {
            table = new DataTable();
            s_tables.Add(name, table);
        }
        table.m_data = data;
        table.m_net_param = param;
        table.m_seq_num++;
    }

    public static void UpdateTable(string name)
    {
        Hashtable map = new Hashtable();
        DataTable table = GetTable(name);
        if (table != null && table.m_net_param != null)
        {
            map.Add("net_param", table.m_net_param);
            map.Add(name, table.m_net_param);
        }
        if (name == "res_header")
        {
            MsgManager.Broadcast(MsgHelper.Action("system", "action_res_header_update"), map);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("data", "action_" + name + "_update"), map);
        }
    }

    /// <summary>
    /// Fallback lookup for a name that is not a table: the first table whose name contains it
    /// (ignoring case). On a hit the name is changed to the table's own.
    /// </summary>
    public static DataTable FindTable(ref string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        string lower = name.ToLowerInvariant();
        foreach (KeyValuePair<string, DataTable> pair in s_tables)
        {
            if (pair.Key.ToLowerInvariant().Contains(lower))
            {
                name = pair.Key;
                return pair.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Names of the tables whose name contains every key (ignoring case), sorted.
    /// </summary>
    public static List<string> FitlerTable(List<string> keys)
    {
        List<string> names = new List<string>();
        foreach (string name in s_tables.Keys)
        {
            string lower = name.ToLowerInvariant();
            bool match = true;
            for (int i = 0; keys != null && i < keys.Count; i++)
            {
                if (!string.IsNullOrEmpty(keys[i]) && !lower.Contains(keys[i].ToLowerInvariant()))
                {
                    match = false;
                    break;
                }
            }
            if (match)
            {
                names.Add(name);
            }
        }
        names.Sort(string.CompareOrdinal);
        return names;
    }
}
