/// <summary>
/// Maintenance state from the op_maintain table: {status, begin_time, end_time, app_url, info}.
/// Status 0 is normal; 2 and 3 stop login, 2 is polled by MaintainCtl until it changes. No table
/// yet reads as status 0.
/// </summary>
public class MaintainModel
{
    public static MaintainInfo GetMaintain()
    {
        MaintainInfo info = new MaintainInfo();
        info.m_app_url = string.Empty;
        info.m_maintain_info = string.Empty;

        DataTable table = DataManager.GetTable("op_maintain");
        JSONObject json = table != null ? table.m_data : null;
        if (!JSONObject.IsValid(json))
        {
            return info;
        }
        info.m_status = (int)DataUtil.GetLong(json, "status");
        info.m_begin_time = DataUtil.GetLong(json, "begin_time");
        info.m_end_time = DataUtil.GetLong(json, "end_time");
        info.m_app_url = DataUtil.GetString(json, "app_url");
        info.m_maintain_info = DataUtil.GetString(json, "info");
        return info;
    }
}
