using System.Collections.Generic;

/// <summary>
/// Buff names and kinds from GameData.GetBuffInfoList() ({"&lt;buff id&gt;": {a0 category,
/// a1 display order, a3 display type (1 = percent), a6 shown (0 = hidden)}}), and the boosts of the
/// Buff window from op_game_data "boost" ({"&lt;boost id&gt;": {a0 display order, a1 bound type
/// (1 = percent), a2 [item functions giving it], a3 has detail, a4 shown when idle, a5 title boost
/// (the title id), a6 buff id, a7 alliance store sells it}}). A boost runs while an item action with
/// that boost id runs (ActionModel).
/// </summary>
public class BuffInfoModel
{
    public static string GetBuffName(int buff_id)
    {
        return DocmData.GetBuffRewardName(buff_id);
    }

    public static int GetBuffRewardTypeById(int buff_id)
    {
        return DataUtil.GetInt(GetBuffInfo(buff_id), "a3");
    }

    public static BuffReward GetBuffRewardInfo(int buff_id, int value)
    {
        JSONObject info = GetBuffInfo(buff_id);
        BuffReward buff = new BuffReward();
        buff.m_id = buff_id;
        buff.m_val = value;
        buff.m_type = DataUtil.GetInt(info, "a3");
        buff.m_category = DataUtil.GetInt(info, "a0");
        buff.m_display_order = DataUtil.GetInt(info, "a1");
        buff.m_display_val = DataUtil.GetBuffRewardRealVal(buff.m_type, value);
        buff.m_name = GetBuffName(buff_id);
        buff.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, buff_id);
        buff.m_is_display = info == null || !info.HasField("a6") || DataUtil.GetInt(info, "a6") != 0;
        return buff;
    }

    /// <summary>
    /// Running boosts and the ones shown when idle, by display order.
    /// </summary>
    public static List<BuffInfoBrief> GetBuffBriefList()
    {
        List<BuffInfoBrief> list = new List<BuffInfoBrief>();
        JSONObject boosts = GetBoostList();
        for (int i = 0; boosts != null && i < boosts.keys.Count; i++)
        {
            int id;
            if (!int.TryParse(boosts.keys[i], out id))
            {
                continue;
            }
            BuffInfoBrief brief = GetBrief(id, boosts[i]);
            if (brief.m_in_bonus || DataUtil.GetInt(boosts[i], "a4") != 0)
            {
                list.Add(brief);
            }
        }
        list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        return list;
    }

    /// <summary>
    /// A boost and the items giving it.
    /// </summary>
    public static BuffinfoDetail GetBuffDetail(int boost_id)
    {
        JSONObject boost = GetBoostList();
        boost = boost != null ? boost[boost_id.ToString()] : null;
        BuffinfoDetail detail = new BuffinfoDetail();
        detail.m_brief = GetBrief(boost_id, boost);
        detail.m_item_list = new List<Item>();
        if (detail.m_brief.m_function_list.Count > 0)
        {
            detail.m_item_list = ItemModel.GetItemsByFunction(detail.m_brief.m_function_list);
        }
        detail.m_is_show_alliance = DataUtil.GetInt(boost, "a7") != 0 && AllianceModel.HasJoin();
        return detail;
    }

    /// <summary>
    /// A title boost: running while the player holds the title.
    /// </summary>
    public static BuffinfoDetail GetTitleBuffDetail(int boost_id)
    {
        BuffinfoDetail detail = GetBuffDetail(boost_id);
        detail.m_brief.m_is_manor = true;
        detail.m_is_show_alliance = false;
        return detail;
    }

    private static BuffInfoBrief GetBrief(int boost_id, JSONObject boost)
    {
        BuffInfoBrief brief = new BuffInfoBrief();
        brief.m_id = boost_id;
        brief.m_name = DocmData.GetBuffRewardName(boost_id);
        brief.m_desc = DocmData.GetBuffRewardHelpDesc(boost_id);
        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_INFO, boost_id);
        brief.m_display_order = DataUtil.GetInt(boost, "a0");
        brief.m_bound_type = DataUtil.GetInt(boost, "a1");
        brief.m_show_detail = DataUtil.GetInt(boost, "a3") != 0;
        brief.m_function_list = new List<int>();
        JSONObject functions = boost != null ? boost["a2"] : null;
        for (int i = 0; functions != null && i < functions.Count; i++)
        {
            brief.m_function_list.Add((int)functions[i].l);
        }
        int title = DataUtil.GetInt(boost, "a5");
        if (title > 0)
        {
            brief.m_is_manor = true;
            List<int> titles = PlayerModel.GetSelfPlayerDetail().m_title_list;
            brief.m_in_bonus = titles != null && titles.Contains(title);
            brief.m_bonus = BuffModel.GetTotalBuff(DataUtil.GetInt(boost, "a6"), true);
            brief.m_end_time = long.MaxValue;
            brief.m_time_total = long.MaxValue;
            return brief;
        }
        ActionDetail action = ActionModel.GetItemActionByBuffId(boost_id);
        if (action.m_action_id != ActionDetail.INVALID_ACTION_ID)
        {
            ActionParamItem param = (ActionParamItem)action.m_param;
            brief.m_in_bonus = true;
            brief.m_end_time = action.m_time_end;
            brief.m_time_total = action.m_time_cost > 0 ? action.m_time_cost : param.m_effect_time;
            brief.m_bonus = param.m_effect_num;
        }
        return brief;
    }

    private static JSONObject GetBoostList()
    {
        DataTable table = DataManager.GetTable("op_game_data");
        JSONObject boosts = table != null && table.m_data != null ? table.m_data["boost"] : null;
        return JSONObject.IsValid(boosts) && boosts.type == JSONObject.Type.OBJECT ? boosts : null;
    }

    private static JSONObject GetBuffInfo(int buff_id)
    {
        JSONObject json = GameData.GetBuffInfoList();
        JSONObject info = JSONObject.IsValid(json) ? json[buff_id.ToString()] : null;
        return JSONObject.IsValid(info) ? info : null;
    }
}
