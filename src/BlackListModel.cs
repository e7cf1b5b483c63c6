using System.Collections.Generic;

/// <summary>
/// Players whose chat and mail are blocked. The server lists them in svr_black_list, an array of
/// [uid, name, icon id]; a newer table replaces the local list. Local changes follow the requests:
/// a removal at once, an insert when the server accepts it.
/// </summary>
public class BlackListModel
{
    private static List<long> s_black_list = new List<long>();
    private static long s_black_list_seq = -1;

    public static void Init()
    {
        s_black_list.Clear();
        s_black_list_seq = -1;
        Refresh();
    }

    public static bool IsInBlackList(int uid)
    {
        Refresh();
        return s_black_list.Contains(uid);
    }

    public static MdNetParam RequestInsertBlackList(long uid, string name, int icon_id)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "black_list_insert");
        param.AddParam("key0", uid);
        param.AddParam("key1", name);
        param.AddParam("key2", icon_id);
        param.m_suc_callback = (NetParam net_param) =>
        {
            if (!s_black_list.Contains(uid))
            {
                s_black_list.Add(uid);
            }
        };
        return param;
    }

    public static MdNetParam RequestRemoveBlackList(long uid)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "black_list_remove");
        param.AddParam("key0", uid);
        s_black_list.Remove(uid);
        return param;
    }

    private static void Refresh()
    {
        DataTable table = DataManager.GetTable("svr_black_list");
        if (table == null || table.m_seq_num == s_black_list_seq)
        {
            return;
        }
        s_black_list_seq = table.m_seq_num;
        s_black_list.Clear();
        JSONObject list = table.m_data;
        for (int i = 0; JSONObject.IsValid(list) && i < list.list.Count; i++)
        {
            JSONObject entry = list[i];
            long uid = entry.type == JSONObject.Type.ARRAY ? entry[0].l : entry.l;
            s_black_list.Add(uid);
        }
    }
}
