/// <summary>
/// Requests of the quest guide.
/// </summary>
public class QuestGuideModel
{
    /// <summary>
    /// Tells the server a guided quest step is done: key0 quest type, key1 target id. Null when
    /// there is no quest type to report.
    /// </summary>
    public static MdNetParam RequestQuestFinish(int quest_type, int id)
    {
        if (quest_type <= 0)
        {
            return null;
        }
        MdNetParam param = new MdNetParam(Const.s_server_url, "quest_finish", 0, false, false);
        param.AddParam("key0", quest_type);
        param.AddParam("key1", id);
        return param;
    }
}
