/// <summary>
/// Operation data the server sends as op_ tables (guide, function switches, store config...).
/// A table not received reads as an empty object.
/// </summary>
public class OpData
{
    public static JSONObject GetGuidRequirement()
    {
        return GetTable("op_guide_requirement");
    }

    public static JSONObject GetGuideTrigger()
    {
        return GetTable("op_guide_trigger");
    }

    public static JSONObject GetGuidConfig()
    {
        return GetTable("op_guide_config");
    }

    public static JSONObject GetQuestGuideConfig()
    {
        return GetTable("op_quest_guide_config");
    }

    public static JSONObject GetFuncOpen()
    {
        return GetTable("op_func_open");
    }

    // {"<app id>": {"iap": {"<product id>": 1 on / 0 off}, "gem": {"<product id>": gems}}}
    public static JSONObject GetConfigData()
    {
        return GetTable("op_config");
    }

    public static JSONObject GetIapPromoteData()
    {
        return GetTable("op_iap_promote");
    }

    private static JSONObject GetTable(string name)
    {
        DataTable table = DataManager.GetTable(name);
        if (table == null || !JSONObject.IsValid(table.m_data))
        {
            return new JSONObject(JSONObject.Type.OBJECT);
        }
        return table.m_data;
    }
}
