/// <summary>
/// The advert shown in the boost and broadcast windows, from svr_adv:
/// {id, type, status, show_rate, start_time, end_time, bg_icon, btn_doc, btn_action, content,
/// alliance}. Type 0 is an alliance broadcast: "content" is the alliance's text and "alliance" its
/// brief. With no advert the id is INVALID_ID.
/// </summary>
public class AdvModel
{
    public const int INVALID_ID = -1;

    public static AdvDetail GetAdvDetail()
    {
        AdvDetail detail = new AdvDetail();
        detail.m_id = INVALID_ID;
        detail.m_title = string.Empty;
        detail.m_content = string.Empty;
        detail.m_btn_doc = string.Empty;
        detail.m_bg_icon = string.Empty;
        detail.m_btn_action = string.Empty;

        DataTable table = DataManager.GetTable("svr_adv");
        JSONObject json = table != null ? table.m_data : null;
        if (!JSONObject.IsValid(json) || !JSONObject.IsValid(json["id"]))
        {
            return detail;
        }
        detail.m_id = (int)json["id"].l;
        detail.m_type = (int)DataUtil.GetLong(json, "type");
        detail.m_status = (int)DataUtil.GetLong(json, "status");
        detail.m_show_rate = (int)DataUtil.GetLong(json, "show_rate");
        detail.m_start_time = DataUtil.GetLong(json, "start_time");
        detail.m_end_time = DataUtil.GetLong(json, "end_time");
        detail.m_title = DocmData.GetAdvTitle(detail.m_id);
        detail.m_content = JSONObject.IsValid(json["content"]) ? json["content"].str : DocmData.GetAdvContent(detail.m_id);
        detail.m_btn_doc = DataUtil.GetString(json, "btn_doc");
        detail.m_bg_icon = DataUtil.GetIconName(ICON_TYPE.ADV_BG, (int)DataUtil.GetLong(json, "bg_icon"));
        detail.m_btn_action = DataUtil.GetString(json, "btn_action");
        if (detail.m_type == 0 && JSONObject.IsValid(json["alliance"]))
        {
            detail.m_obj_param = AllianceModel.ParseAllianceBrief(json["alliance"]);
        }
        return detail;
    }

    /// <summary>
    /// Sends an alliance broadcast: key0 advert type (0 alliance), key1 the text.
    /// </summary>
    public static MdNetParam SendAllianceAD(int type, string content)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "send_alliance_ad");
        param.AddParam("key0", type);
        param.AddParam("key1", content);
        return param;
    }
}
