using System.Collections;

/// <summary>
/// Floating tips. AddTips(text, type) shows one local tip; AddTips(null) shows the tips the server
/// sent in svr_tips since the last call: an array of [time, tip type, "arg1&amp;arg2..."] whose text
/// is the tips label of that type with the args filled in. Each tip goes out as
/// "Tip:action_open" {"content", "type"}.
/// </summary>
public class TipModel
{
    private static long s_tips_seq = -1;

    public static void Init()
    {
        DataTable table = DataManager.GetTable("svr_tips");
        s_tips_seq = table != null ? table.m_seq_num : -1;
    }

    public static void AddTips(string content, int type = (int)TIP_CONTENT_TYPE.NORMAL_SUCC)
    {
        if (content != null)
        {
            ShowTip(content, type);
            return;
        }

        DataTable table = DataManager.GetTable("svr_tips");
        if (table == null || table.m_seq_num == s_tips_seq)
        {
            return;
        }
        s_tips_seq = table.m_seq_num;
        JSONObject tips_json = table.m_data;
        for (int i = 0; JSONObject.IsValid(tips_json) && i < tips_json.list.Count; i++)
        {
            JSONObject tip = tips_json[i];
            if (tip == null || tip.Count < 2)
            {
                continue;
            }
            int tip_type = (int)tip[1].l;
            string args = string.Empty;
            if (tip.Count > 2 && JSONObject.IsValid(tip[2]))
            {
                args = tip[2].type == JSONObject.Type.STRING ? tip[2].str : tip[2].ToString();
            }
            ShowTip(DocmData.GetEscLabel(DocmData.GetTipsContentLabel(tip_type), args), tip_type);
        }
    }

    /// <summary>
    /// Text of a troop tip (e.g. TRAIN_TROOP_BEGIN) naming the troop.
    /// </summary>
    public static string ParseTroopTip(int tip_type, int troop_id)
    {
        return DocmData.GetEscLabel(DocmData.GetTipsContentLabel(tip_type), DocmData.GetTroopName(troop_id));
    }

    private static void ShowTip(string content, int type)
    {
        Hashtable param = new Hashtable();
        param.Add("content", content);
        param.Add("type", type);
        MsgManager.Broadcast(MsgHelper.Action("Tip", "action_open"), param);
    }
}
