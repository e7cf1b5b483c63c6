using System.Collections.Generic;

/// <summary>
/// Watches op_md5, the digest of each server data module: {"&lt;module&gt;": "&lt;md5&gt;", ...}. The first
/// table read is the baseline; later ones name the modules to fetch again with getdata. A change of
/// the "version" entry (the client's own data) asks for a full reload instead.
/// </summary>
public class Md5Model
{
    private const string VERSION_MODULE = "version";

    private static Dictionary<string, string> s_module_md5 = null;

    public static void Init()
    {
        s_module_md5 = null;
    }

    public static bool IsInitModuleMd5()
    {
        return s_module_md5 != null;
    }

    public static void InitModuleMd5List()
    {
        s_module_md5 = ReadMd5List();
    }

    public static void CheckAndUpdateMd5(ref bool is_pass, ref List<string> module_list)
    {
        Dictionary<string, string> md5_list = ReadMd5List();
        if (s_module_md5 == null)
        {
            s_module_md5 = md5_list;
            return;
        }
        foreach (KeyValuePair<string, string> pair in md5_list)
        {
            string old_md5;
            if (s_module_md5.TryGetValue(pair.Key, out old_md5) && old_md5 == pair.Value)
            {
                continue;
            }
            if (pair.Key == VERSION_MODULE)
            {
                is_pass = true;
            }
            else
            {
                module_list.Add(pair.Key);
            }
        }
        s_module_md5 = md5_list;
    }

    public static MdNetParam RequestGetData(string module_name, string param)
    {
        MdNetParam net_param = new MdNetParam(Const.s_static_url, "getdata", 16, false, false);
        net_param.AddParam("key0", module_name);
        net_param.AddParam("key1", param);
        return net_param;
    }

    private static Dictionary<string, string> ReadMd5List()
    {
        Dictionary<string, string> md5_list = new Dictionary<string, string>();
        DataTable table = DataManager.GetTable("op_md5");
        JSONObject json = table != null ? table.m_data : null;
        for (int i = 0; JSONObject.IsValid(json) && json.keys != null && i < json.keys.Count; i++)
        {
            JSONObject value = json.list[i];
            md5_list[json.keys[i]] = value.type == JSONObject.Type.STRING ? value.str : value.ToString();
        }
        return md5_list;
    }
}
