using System.Collections.Generic;

/// <summary>
/// The city wall's defences (forts): kinds from GameData.GetCityWallJson() (an array by id, "a":
/// a0 id, a5 category, a6 tier, a16 display order; "r" train requirements), owned counts from the
/// city's "fort" array, damaged ones from its "fort_wounded" array, training and repairs from the
/// actions (WALL_TRAIN, and cures of second class FORT_CURE_CLASS).
/// </summary>
public class CityWallModel
{
    private const int FORT_CURE_CLASS = 1;

    public static CityWallBrief GetCityWallBrief(int id)
    {
        JSONObject data = GameData.GetCityWallJson();
        if (!JSONObject.IsValid(data) || id < 0 || id >= data.Count)
        {
            CityWallBrief empty = new CityWallBrief();
            empty.m_id = id;
            empty.m_name = DocmData.GetCityWallName(id);
            empty.m_icon_name = DataUtil.GetIconName(ICON_TYPE.CITY_WALL, id);
            return empty;
        }
        return ParseBrief(id, data[id]);
    }

    public static List<CityWallBrief> GetCityWallBriefList()
    {
        List<CityWallBrief> list = new List<CityWallBrief>();
        JSONObject data = GameData.GetCityWallJson();
        for (int i = 0; JSONObject.IsValid(data) && i < data.Count; i++)
        {
            list.Add(ParseBrief(i, data[i]));
        }
        list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        return list;
    }

    public static int GetIndexInTroopBriefListByID(int id)
    {
        return GetCityWallBriefList().FindIndex(x => x.m_id == id);
    }

    /// <summary>
    /// Room on the wall: the WALL_CAPICATY buff, less the forts owned and in training.
    /// </summary>
    public static CityWallSpace GetSpace()
    {
        CityWallSpace space = new CityWallSpace();
        space.m_max = BuffModel.GetTotalBuff((int)BUFF_TYPE.WALL_CAPICATY, true);
        space.m_used = (int)UserData.GetTotalFortNum();
        List<ActionDetail> training = GetTrainActions();
        for (int i = 0; i < training.Count; i++)
        {
            space.m_used += ((ActionParamTroop)training[i].m_param).m_num;
        }
        space.m_left = System.Math.Max(0, space.m_max - space.m_used);
        return space;
    }

    /// <summary>
    /// Kinds of fort with damaged ones waiting for repair.
    /// </summary>
    public static int GetWoundedBriefCount()
    {
        JSONObject base_json = UserData.GetBaseJson();
        JSONObject wounded = base_json != null ? base_json["fort_wounded"] : null;
        int count = 0;
        for (int i = 0; wounded != null && i < wounded.Count; i++)
        {
            if (wounded[i].l > 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// A training queue is free (FORT_TRAINING_QUEUE_NUM, at least one).
    /// </summary>
    public static bool IsTrainAvailable()
    {
        int queue_num = System.Math.Max(1, BuffModel.GetTotalBuff((int)BUFF_TYPE.FORT_TRAINING_QUEUE_NUM, true));
        return GetTrainActions().Count < queue_num;
    }

    public static bool IsTraining()
    {
        return GetTrainActions().Count > 0;
    }

    public static bool IsHealing()
    {
        return ActionModel.GetActionDetailList(ActionModel.ACTION_TYPE_CURE, FORT_CURE_CLASS).Count > 0;
    }

    /// <summary>
    /// Kinds of fort with damaged ones, m_own being the damaged count.
    /// </summary>
    public static List<CityWallBrief> GetWoundedBriefList()
    {
        List<CityWallBrief> list = new List<CityWallBrief>();
        JSONObject base_json = UserData.GetBaseJson();
        JSONObject wounded = base_json != null ? base_json["fort_wounded"] : null;
        for (int i = 0; wounded != null && i < wounded.Count; i++)
        {
            if (wounded[i].l > 0)
            {
                CityWallBrief brief = GetCityWallBrief(i);
                brief.m_own = (int)wounded[i].l;
                list.Add(brief);
            }
        }
        return list;
    }

    /// <summary>
    /// The first training (or repair) job; m_id -1 when there is none.
    /// </summary>
    public static CityWallTrain GetCityWallTrain(bool heal)
    {
        CityWallTrain train = new CityWallTrain();
        train.m_id = -1;
        List<ActionDetail> list = heal ? ActionModel.GetActionDetailList(ActionModel.ACTION_TYPE_CURE, FORT_CURE_CLASS) : GetTrainActions();
        if (list.Count > 0)
        {
            ActionParamTroop param = (ActionParamTroop)list[0].m_param;
            train.m_id = param.m_id;
            train.m_num = param.m_num;
            train.m_action_id = list[0].m_action_id;
            train.m_name = DocmData.GetCityWallName(param.m_id);
            train.m_icon_name = DataUtil.GetIconName(ICON_TYPE.CITY_WALL, param.m_id);
            train.action_btn_type = ActionModel.GetActionButtonType(list[0]);
        }
        return train;
    }

    private static List<ActionDetail> GetTrainActions()
    {
        return ActionModel.GetActionDetailList(ActionModel.ACTION_TYPE_WALL_TRAIN, 0);
    }

    private static CityWallBrief ParseBrief(int id, JSONObject json)
    {
        CityWallBrief brief = new CityWallBrief();
        JSONObject attr = json != null ? json["a"] : null;
        brief.m_id = id;
        brief.m_name = DocmData.GetCityWallName(id);
        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.CITY_WALL, id);
        brief.m_category = (int)DataUtil.GetLong(attr, "a5");
        brief.m_category_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP_CATEGORY, brief.m_category);
        brief.m_tier = (int)DataUtil.GetLong(attr, "a6");
        brief.m_display_order = (int)DataUtil.GetLong(attr, "a16");
        brief.m_can_train = json != null && DataUtil.IsRequireMeeted(json["r"], 0, 0);
        JSONObject base_json = UserData.GetBaseJson();
        JSONObject fort = base_json != null ? base_json["fort"] : null;
        brief.m_own = fort != null && id < fort.Count ? (int)fort[id].l : 0;
        return brief;
    }
}
