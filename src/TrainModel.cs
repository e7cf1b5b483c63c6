/*
 * Reads the troop table from GameData.GetTroopJson to build sorted troop lists and detail views,
 * and to work out how many troops can be trained, how long it takes and what it costs in gems; it
 * also packs train, dismiss and cancel requests into MdNetParam objects. Each troop row keeps its
 * attributes under "a" (keys a0 to a27) and its requirements under "r". GetTroopDetail is the hub:
 * it parses a row, then trims and limits its requirement list according to the requirement status,
 * and GetTrainGems, GetNeedResoruce, IsTrainMaxQueue and GetIndexInTroopBriefListByID all build on
 * it. Most lookups index the table by troop id (data[troop_id]), so they rely on row position
 * matching the id, while GetTroopBrief searches a0 instead. Nothing is cached: each call re-reads
 * the table, the buffs and the user's troop counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainModel
{
    /// <summary>
    /// Returns an empty list when the table is invalid; otherwise it holds one brief per row,
    /// including mercenaries.
    /// </summary>
    public static List<TroopBrief> GetTroopBriefList()
    {
        List<TroopBrief> list = new List<TroopBrief>();
        JSONObject data = GameData.GetTroopJson();

        if (JSONObject.IsValid(data))
        {
            for (int i = 0; i < data.list.Count; i++)
            {
                list.Add(ParseTroopBrief(data[i]));
            }
            // Sorts ascending by a16 display order. List.Sort is not stable, so troops with equal
            // order can come back in any order.
            list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        }
        return list;
    }
    
    /// <summary>
    /// Re-parses the whole table on every call, then keeps troops of one function type (a22) and
    /// drops those flagged as mercenary. Rows without a26 never set the flag, so they keep the
    /// default value and pass this filter.
    /// </summary>
    public static List<TroopBrief> GetTroopBriefListByFunctionType(int function_type)
    {
        List<TroopBrief> list = new List<TroopBrief>();
        List<TroopBrief> selectList = GetTroopBriefList();
        for (int i = 0; i < selectList.Count; i++)
        {
            TroopBrief brief = selectList[i];
            if (brief.m_function_type == function_type && brief.m_is_mercenary == 0)
            {
                list.Add(brief);
            }
        }
        return list;
    }
    /// <summary>
    /// Unlike the function-type filter, this one keeps mercenaries.
    /// </summary>
    public static List<TroopBrief> GetTroopBriefListByTroopsTier(int troops_tier)
    {
        List<TroopBrief> list = new List<TroopBrief>();
        List<TroopBrief> selectList = GetTroopBriefList();
        for (int i = 0; i < selectList.Count; i++)
        {
            TroopBrief brief = selectList[i];
            if (brief.m_tier == troops_tier)
            {
                list.Add(brief);
            }
        }
        return list;
    }
    /// <summary>
    /// Same flow as GetTroopBriefList, but each brief comes from ParseAliveTroopBrief, which counts
    /// alive troops and fills fewer fields.
    /// </summary>
    public static List<TroopBrief> GetAliveTroopBriefList()
    {
        List<TroopBrief> list = new List<TroopBrief>();
        JSONObject data = GameData.GetTroopJson();

        if (JSONObject.IsValid(data))
        {
            for (int i = 0; i < data.list.Count; i++)
            {
                list.Add(ParseAliveTroopBrief(data[i]));
            }
            list.Sort((x, y) => x.m_display_order.CompareTo(y.m_display_order));
        }
        return list;
    }
    /// <summary>
    /// Looks the troop up by its a0 id field rather than by row index, so it still works if rows
    /// are out of id order. When the table is invalid or no row matches, it returns
    /// default(TroopBrief).
    /// </summary>
    public static TroopBrief GetTroopBrief(int id)
    {
        JSONObject data = GameData.GetTroopJson();

        if (JSONObject.IsValid(data))
        {
            for (int i = 0; i < data.list.Count; i++)
            {
                if ((int)data[i]["a"]["a0"].l == id)
                {
                    return ParseTroopBrief(data[i]);
                }
            }
        }
        return default(TroopBrief);
    }
    /// <summary>
    /// Gives the troop's position in the same list GetTroopBriefListByFunctionType returns
    /// (mercenaries removed, display-order sorted), so it can serve as a UI index. A mercenary
    /// troop is never in that list, so the result is -1.
    /// </summary>
    public static int GetIndexInTroopBriefListByID(int troop_id)
    {
        TroopDetail dedetail = GetTroopDetail(troop_id);

        List<TroopBrief> list = GetTroopBriefListByFunctionType(dedetail.m_attribute.m_function_type);

        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].m_id == troop_id)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// When the table is invalid or troop_id is not below the row count, the freshly constructed
    /// TroopDetail is returned with nothing parsed. Otherwise the requirement list is reshaped
    /// according to m_requirement_status, as described below.
    /// </summary>
    public static TroopDetail GetTroopDetail(int troop_id)
    {
        TroopDetail detail = new TroopDetail();
        JSONObject data = GameData.GetTroopJson();

        if (JSONObject.IsValid(data) && data.list.Count > troop_id)
        {
            detail = ParseTroopDetail(data[troop_id]);
            // 计算当前训练队列最大可能产生的数量
            if (detail.m_requirement_status == 3)
            {
                // The loop walks backwards so that RemoveAt only shifts entries that have already
                // been visited.
                for (int i = detail.m_requirement.Count - 1; i >= 0; i--)
                {
                    switch (detail.m_requirement[i].m_type)
                    {
                        case 0://resource require
                        case 3://purple require
                        case 6:
                            detail.m_requirement.RemoveAt(i);
                            break;
                    }
                }
            }
            else if (detail.m_requirement_status == 0)
            {
                // The population buff for the troop's camp is the starting cap. Any resource or
                // purple requirement can lower it.
                int max_num = GetTrainPopulation(detail.m_attribute.m_function_type);
                detail.m_max_population_num = max_num;
                int affect_index = -1;
                // The loop walks backwards so removals don't disturb entries still to be visited.
                // affect_index records which requirement set the lowest count.
                for (int i = detail.m_requirement.Count - 1; i >= 0; i--)
                {
                    Requirement require = detail.m_requirement[i];
                    switch (require.m_type)
                    {
                        case 0://resource require
                        case 3://purple require
                            if (require.m_require > 0)
                            {
                                // Units affordable from this requirement, for example own 1050 and
                                // require 100 give floor(10.5) = 10. With a population cap of 50,
                                // max_num drops to 10 and this entry becomes the limiting one.
                                int num = Mathf.FloorToInt((float)require.m_own / require.m_require);
                                if (num < max_num)
                                {
                                    max_num = num;
                                    affect_index = i;
                                }
                            }
                            else
                            {
                                // Zero-cost resource entries are dropped. affect_index always
                                // points above i, because it was set while i was larger, so
                                // removing entry i shifts the recorded entry down by one and the
                                // decrement follows it. A value of -1 just becomes more negative
                                // and stays "none".
                                detail.m_requirement.RemoveAt(i);
                                affect_index--;
                            }

                            break;
                        default:
                            detail.m_requirement.RemoveAt(i);
                            affect_index--;
                            break;
                    }

                }

                // A limit flag is set only when some requirement capped the count below the
                // population buff. The struct-style copy is written back into the list.
                if (affect_index >= 0)
                {
                    Requirement limit_require = detail.m_requirement[affect_index];
                    limit_require.m_is_the_limit = true;
                    detail.m_requirement[affect_index] = limit_require;
                }

                detail.m_max_train_num = max_num;

                // The attributes already parsed are passed in, so GetRealTrainTime doesn't have to
                // load this detail again.
                detail.m_max_train_time = GetRealTrainTime(troop_id, max_num, detail.m_attribute.m_function_type, detail.m_attribute.m_category, detail.m_attribute.m_tier, detail.m_attribute.m_is_strategy);

            }
            else
            {
                // Any status other than 0 or 3 takes this path. It keeps only non-zero resource
                // and purple requirements, and no trainable count or time is computed here.
                detail.m_max_population_num = GetTrainPopulation(detail.m_attribute.m_function_type);
                Requirement require;
                for (int i = detail.m_requirement.Count - 1; i >= 0; i--)
                {
                    require = detail.m_requirement[i];
                    switch (detail.m_requirement[i].m_type)
                    {
                        case 0://resource require
                        case 3://purple require
                            if (require.m_require == 0)
                            {
                                detail.m_requirement.RemoveAt(i);
                            }
                            else if (require.m_require > require.m_own)
                            {
                                require.m_meeted = false;
                            }
                            break;
                        default:
                            detail.m_requirement.RemoveAt(i);
                            break;
                    }
                }

            }

            // Orders the remaining requirements by GetRequirementPriority, ascending.
            detail.m_requirement.Sort(TroopRequirementCompare);
        }

        return detail;
    }
    public static int TroopRequirementCompare(Requirement x, Requirement y)
    {
        return GetRequirementPriority(x).CompareTo(GetRequirementPriority(y));
    }
    /// <summary>
    /// Works out to id minus a type bonus: type 6 subtracts 10000 and type 3 subtracts 100. For
    /// example, id 1 of type 6 gives -9999, id 5 of type 3 gives -95 and id 2 of type 0 gives 2, so
    /// type 6 sorts first, then type 3, then the rest by id. This holds while ids stay small enough
    /// not to cross those bonus gaps.
    /// </summary>
    private static int GetRequirementPriority(Requirement x)
    {
        int priority = -x.m_id;
        if (x.m_type == 6)
        {
            priority += 10000;
        }
        else if (x.m_type == 3)
        {
            priority += 100;
        }
        return -priority;
    }

    /// <summary>
    /// A returned m_id of -1 means no training action is running for this function type. Every
    /// action from ActionModel.GetActionDetailList(4, 0) is cast to ActionParamTroop, and if
    /// several match, the last one wins.
    /// </summary>
    public static TroopTrain GetTrainingByFunctionType(int function_type)
    {
        TroopTrain train = new TroopTrain();
        train.m_id = -1;

        JSONObject data = null;

        List<ActionDetail> actions = null;
        actions = ActionModel.GetActionDetailList(4, 0);

        for (int i = 0; i < actions.Count; ++i)
        {
            ActionDetail detail = actions[i];
            ActionParamTroop param = (ActionParamTroop)(detail.m_param);

            int troop_function_type= GetTroopFunctionType(param.m_id);
            if (troop_function_type == function_type)
            {
                train.m_id = param.m_id;
                train.m_num = param.m_num;
                train.m_action_id = actions[i].m_action_id;
                train.action_btn_type = ActionModel.GetActionButtonType(detail);
                train.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, train.m_id);
                train.m_name = DocmData.GetTroopName(train.m_id);
                // Outside release builds, the troop id is prefixed to the display name.
                if (!Const.IS_RELEASE)
                {
                    train.m_name = train.m_id + "-" + train.m_name;
                }
            }
        }
        return train;
    }
    /// <summary>
    /// Returns -1 when the table is invalid or the id is out of range.
    /// </summary>
    public static int GetTroopFunctionType(int troop_id)
    {
        JSONObject data = GameData.GetTroopJson();
        int functionType = -1;
        if (JSONObject.IsValid(data) && data.list.Count > troop_id)
        {
            JSONObject troop = data[troop_id];
            functionType = (int)troop["a"]["a22"].l;
        }
        return functionType;
    }
    /// <summary>
    /// One running training action is enough to count as busy, so IsTrainMaxQueue treats each
    /// function type as having a single queue.
    /// </summary>
    public static bool HasTrainingTroop(int function_type)
    {
        return GetTrainingByFunctionType(function_type).m_id != -1;
    }
    public static bool IsTrainAvailable(int troop_id)
    {
        return !IsTrainMaxQueue(troop_id);
    }
    public static bool IsTrainMaxQueue(int troop_id)
    {
        TroopDetail detail = GetTroopDetail(troop_id);

        return HasTrainingTroop(detail.m_attribute.m_function_type);
    }

    public static int GetTroopTypeNum()
    {
        JSONObject data = GameData.GetTroopJson();
        int num = data.list.Count;
        return num;
    }
    /// <summary>
    /// Counts distinct a6 tier values across all rows.
    /// </summary>
    public static int GetTroopTierNum()
    {
        JSONObject data = GameData.GetTroopJson();
        HashSet<int> tiers = new HashSet<int>();
        for (int i = 0; i < data.list.Count; ++i)
        {
            JSONObject troop = data[i];
            int tierValue = (int)troop["a"]["a6"].l;
            if (!tiers.Contains(tierValue))
            {
                tiers.Add(tierValue);
            }
        }
        return tiers.Count;
    }
    /// <summary>
    /// Highest a6 tier across all rows. It starts at 0, so an empty table gives 0.
    /// </summary>
    public static int GetTroopMaxTier()
    {
        JSONObject data = GameData.GetTroopJson();
        int max = 0;
        for (int i = 0; i < data.list.Count; ++i)
        {
            JSONObject troop = data[i];
            int tierValue = (int)troop["a"]["a6"].l;
            if (tierValue > max)
            {
                max = tierValue;
            }
        }
        return max;
    }
    /// <summary>
    /// When num fits within m_max_train_num, gems pay only for the real training time. Otherwise
    /// they also pay for the full resource cost of num units: each requirement's per-unit amount
    /// times num, not just the shortfall. Requirements are those left after GetTroopDetail's
    /// trimming.
    /// </summary>
    public static int GetTrainGems(int troop_id, int num)
    {
        TroopDetail detail = GetTroopDetail(troop_id);
        bool needResource = GetNeedResoruce(troop_id, num);

        int time = GetRealTrainTime(troop_id, num);
        int gem = 0;
        if (needResource)
        {
            gem = DataUtil.TimeToGem(time);
        }
        else
        {
            List<Requirement> consume = new List<Requirement>();

            foreach (Requirement re in detail.m_requirement)
            {
                Requirement addRe = new Requirement();
                addRe.m_type = re.m_type;
                addRe.m_require = re.m_require * num;
                consume.Add(addRe);
            }
            gem = DataUtil.ResourceToGem(consume) + DataUtil.TimeToGem(time);
        }
        return gem;
    }

    /// <summary>
    /// True when num does not exceed m_max_train_num. GetTroopDetail assigns that field only when
    /// the requirement status is 0, so for any other status the comparison is against the
    /// TroopDetail default.
    /// </summary>
    public static bool GetNeedResoruce(int troop_id, int num)
    {
        TroopDetail detail = GetTroopDetail(troop_id);
        bool isNeed = true;
        if (num > detail.m_max_train_num)
        {
            isNeed = false;
        }
        return isNeed;
    }
    /// <summary>
    /// Marks the requirement as not met and not the limit when num units need more than is owned.
    /// It never sets either flag back to true, and the changed value comes back through the return.
    /// </summary>
    public static Requirement UpdateRequirementMeet(Requirement req,int num)
    {
        if( req.m_require*num > req.m_own)
        {
            req.m_is_the_limit = false;
            req.m_meeted = false;
        }
        return req;
    }

    /// <summary>
    /// Instant training sends 0 as the time and the computed gem cost. Experience is derived from
    /// the unbuffed base time, so speed buffs do not change it.
    /// </summary>
    public static MdNetParam RequestInstantTrainTroop(int troop_id, int num,bool need_resource)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "troop_train");

        int baseTime = GetBaseTrainTime(troop_id, num);
        int exp = DataUtil.TrainTimeToExp(baseTime);
        int gem = GetTrainGems(troop_id, num);
        param.AddParam("key0", troop_id);
        param.AddParam("key1", num);
        param.AddParam("key2", 0);
        param.AddParam("key3", exp);
        param.AddParam("key4", need_resource?1:0);
        param.AddParam("key5", gem);

        return param;
    }

    /// <summary>
    /// Normal training sends the buffed real time, 1 as the resource flag and 0 gems. Experience
    /// again uses the unbuffed base time.
    /// </summary>
    public static MdNetParam RequestTrainTroop(int troop_id, int num)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "troop_train");

        int baseTime = GetBaseTrainTime(troop_id, num);
        int realTime = GetRealTrainTime(troop_id,num);
        int exp = DataUtil.TrainTimeToExp(baseTime);
        param.AddParam("key0", troop_id);
        param.AddParam("key1", num);
        param.AddParam("key2", realTime);
        param.AddParam("key3", exp);
        param.AddParam("key4", 1);
        param.AddParam("key5", 0);

        return param;

    }

    public static MdNetParam RequestDismissTroop(int troop_id, int num)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "troop_dismiss");
        param.AddParam("key0", troop_id);
        param.AddParam("key1", num);

        return param;
    }

    public static MdNetParam RequestTroopTrainCancel(long action_id)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "troop_cancel");

        param.AddParam("key0", action_id);

        return param;
    }


    /// <summary>
    /// Maps row attributes onto the brief: a0 id, a4 load, a5 category, a6 tier, a16 display order,
    /// a22 function type, a24 occupy order, a25 attack order. The owned count comes from
    /// UserData.GetTroopNum.
    /// </summary>
    private static TroopBrief ParseTroopBrief(JSONObject data)
    {
        TroopBrief brief = new TroopBrief();
        if (JSONObject.IsValid(data))
        {
            JSONObject attr = data["a"];
            brief.m_id = (int)attr["a0"].l;
            brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, brief.m_id);
            brief.m_load = (int)attr["a4"].l;
            brief.m_category = (int)attr["a5"].l;
            brief.m_category_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP_CATEGORY, brief.m_category);
            brief.m_tier = (int)attr["a6"].l;
            brief.m_display_order = (int)attr["a16"].l;
            brief.m_own = (int)UserData.GetTroopNum(brief.m_id);
            

            // m_can_train comes from the row's "r" block, not from the a7 attribute that
            // ParseTroopDetail uses.
            brief.m_can_train = DataUtil.IsRequireMeeted(data["r"],0,0);
            JSONObject docm = DocmData.GetTroopJson(brief.m_id);
            if (JSONObject.IsValid(docm))
            {
                brief.m_name = docm["name"].str;
                brief.m_desc = docm["desc"].str;
            }
            else
            {
                brief.m_name = string.Empty;
                brief.m_desc = string.Empty;
            }

            brief.m_function_type = (int)attr["a22"].l;
            brief.m_occupy_order = (int)attr["a24"].l;
            brief.m_attack_order = (int)attr["a25"].l;
            // a26 and a27 are optional and are read together, so a row with a26 is expected to
            // have a27 as well.
            if (attr.HasField("a26"))
            {
                brief.m_purple_price = (int)attr["a26"].l;
                brief.m_is_mercenary = (int)attr["a27"].l;
            }
        }

        return brief;
    }
    /// <summary>
    /// A lighter parse that counts alive troops. It skips a24 to a27, so mercenary and price fields
    /// keep their defaults.
    /// </summary>
    private static TroopBrief ParseAliveTroopBrief(JSONObject data)
    {
        TroopBrief brief = new TroopBrief();
        if (JSONObject.IsValid(data))
        {
            JSONObject attr = data["a"];
            brief.m_id = (int)attr["a0"].l;
            brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, brief.m_id);
            brief.m_load = (int)attr["a4"].l;
            brief.m_category = (int)attr["a5"].l;
            brief.m_category_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP_CATEGORY, brief.m_category);
            brief.m_tier = (int)attr["a6"].l;
            brief.m_display_order = (int)attr["a16"].l;
            brief.m_own = (int)UserData.GetAliveTroopNum(brief.m_id);

            brief.m_can_train = DataUtil.IsRequireMeeted(data["r"], 0, 0);
            JSONObject docm = DocmData.GetTroopJson(brief.m_id);
            if (JSONObject.IsValid(docm))
            {
                brief.m_name = docm["name"].str;
                brief.m_desc = docm["desc"].str;
            }
            else
            {
                brief.m_name = string.Empty;
                brief.m_desc = string.Empty;
            }

            brief.m_function_type = (int)attr["a22"].l;

        }

        return brief;
    }
    /// <summary>
    /// Builds the full detail for one row, including the vs-category text, the resource reduction
    /// buff and the parsed requirement list, status and time. m_attribute and m_requirement are
    /// created up front, so an invalid row still returns non-null members.
    /// </summary>
    public static TroopDetail ParseTroopDetail(JSONObject data)
    {
        TroopDetail detail = new TroopDetail();
        detail.m_attribute = new TroopAttribute();
        detail.m_requirement = new List<Requirement>();
        if (JSONObject.IsValid(data))
        {
            JSONObject attr = data["a"];
            detail.m_id = (int)attr["a0"].l;
            detail.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, detail.m_id);
            detail.m_attribute.m_load = (int)attr["a4"].l;
            detail.m_attribute.m_category = (int)attr["a5"].l;
            detail.m_attribute.m_tier = (int)attr["a6"].l;
            detail.m_attribute.m_can_train = (attr["a7"].l == 1) ? true : false;
            detail.m_attribute.m_upkeep = (int)attr["a8"].l;
            detail.m_attribute.m_force = (int)attr["a9"].l;

            JSONObject weakVsArray = attr["a10"];
            // Label 25 stands in when the array is empty. Otherwise the first category's
            // description is used, and each further one is appended through GetEscLabel(28, ...).
            detail.m_attribute.m_weak_vs = DocmData.GetLabel(25);//默认值
            if (weakVsArray.list.Count > 0)
            {
                detail.m_attribute.m_weak_vs = DocmData.GetTroopCategoryDesc((int)weakVsArray[0].l);
                for (int i = 1, count = weakVsArray.list.Count; i < count; i++)
                {
                    detail.m_attribute.m_weak_vs += DocmData.GetEscLabel(28,DocmData.GetTroopCategoryDesc((int)weakVsArray[i].l));
                }
            }
            JSONObject strongVsArray = attr["a11"];
            detail.m_attribute.m_strong_vs = DocmData.GetLabel(25);
            if (strongVsArray.list.Count > 0)
            {
                // For category 3, any non-empty strong-vs list is replaced by the single label
                // 34030.
                if (detail.m_attribute.m_category == 3)
                {
                    detail.m_attribute.m_strong_vs = DocmData.GetLabel(34030);
                }
                else
                {
                    detail.m_attribute.m_strong_vs = DocmData.GetTroopCategoryDesc((int)strongVsArray[0].l);
                    for (int i = 1, count = strongVsArray.list.Count; i < count; i++)
                    {
                        detail.m_attribute.m_strong_vs += DocmData.GetEscLabel(28, DocmData.GetTroopCategoryDesc((int)strongVsArray[i].l));
                    }
                }
            }
            detail.m_attribute.m_category_desc = DocmData.GetTroopCategoryDesc(detail.m_attribute.m_category);

            detail.m_attribute.m_display_order = (int)attr["a16"].l;
            // a18 and a20 are read as floating values (.n) and truncated to int. The other stats
            // use the integer field (.l).
            detail.m_attribute.m_star_attack = (int)attr["a18"].n;
            detail.m_attribute.m_star_denfense = (int)attr["a19"].l;
            detail.m_attribute.m_star_health = (int)attr["a20"].n;
            detail.m_attribute.m_star_speed = (int)attr["a21"].l;
            detail.m_attribute.m_function_type = (int)attr["a22"].l;
            detail.m_attribute.m_is_strategy = ((int)attr["a23"].l > 0) ? true : false;
            if (attr.HasField("a26"))
            {
                detail.m_attribute.m_purple_price = (int)attr["a26"].l;
                detail.m_attribute.m_is_mercenary = (int)attr["a27"].l;
            }
            TroopAttribute attribute = detail.m_attribute;
            // Only tier 4 troops (strategy or not) and non-strategy tier 5 troops look up a
            // reduction buff, chosen by category 0 to 2. Any other combination keeps the default
            // value.
            if (attribute.m_tier == 4)
            {
                if (attribute.m_is_strategy)
                {
                    if (attribute.m_category == 0)
                    {
                        detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(198, true);
                    }
                    else if (attribute.m_category == 1)
                    {
                        detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(199, true);
                    }
                    else if (attribute.m_category == 2)
                    {
                        detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(200, true);
                    }
                }
                else
                {
                    if (attribute.m_category == 0)
                    {
                        detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(189, true);
                    }
                    else if (attribute.m_category == 1)
                    {
                        detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(190, true);
                    }
                    else if (attribute.m_category == 2)
                    {
                        detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(191, true);
                    }
                }
            }
            else if (attribute.m_tier == 5 && !attribute.m_is_strategy)
            {
                if (attribute.m_category == 0)
                {
                    detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(192, true);
                }
                else if (attribute.m_category == 1)
                {
                    detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(193, true);
                }
                else if (attribute.m_category == 2)
                {
                    detail.m_resouce_reduction_buff = BuffModel.GetTotalBuff(194, true);
                }
            }
            //最多减免100%
            detail.m_resouce_reduction_buff = detail.m_resouce_reduction_buff > 10000 ? 10000 : detail.m_resouce_reduction_buff;
            

            // The buff is passed as a fraction, for example 2500 becomes 0.25 and the 10000 cap
            // becomes 1.0.
            CheckRequirement crq = DataUtil.ParseRequireList(data["r"], 0, (detail.m_resouce_reduction_buff / 10000f));
            detail.m_requirement = crq.m_require_list;
            detail.m_requirement_status = crq.m_check_result;
            detail.m_time_cost = crq.m_time;
            // The owned count here is the full troop count, not the alive count.
            detail.m_own = (int)UserData.GetTroopNum(detail.m_id);

            JSONObject docm = DocmData.GetTroopJson(detail.m_id);
            if (JSONObject.IsValid(docm))
            {
                detail.m_name = docm["name"].str;
                detail.m_desc = docm["desc"].str;
            }
        }

        return detail;
    }






    /// <summary>
    /// Unbuffed time, taken from the first r0 entry's a0 value and multiplied by num. For example,
    /// 30 per unit times 10 units gives 300. It logs an error and returns 0 when the row or that
    /// entry is missing.
    /// </summary>
    public static int GetBaseTrainTime(int troop_id, int num)
    {
        JSONObject data = GameData.GetTroopJson();

        if (JSONObject.IsValid(data) && data.list.Count > troop_id)
        {
            JSONObject troop = data[troop_id];
            JSONObject requires = troop["r"]["r0"];
            if (requires.list.Count > 0)
            {
                return (int)requires[0]["a0"].n * num;
            }
        }
        Debug.LogError("train troop time is null");
        return 0;
    }

    /// <summary>
    /// Callers that already hold the attributes pass them in. The default function_type of -1 makes
    /// this method load them through GetTroopDetail.
    /// </summary>
    public static int GetRealTrainTime(int troop_id, int num,int function_type = -1,int category = -1,int tier = -1,bool is_strategy = false)
    {
        if (function_type == -1)
        {
            TroopDetail troop_detail = GetTroopDetail(troop_id);
            function_type = troop_detail.m_attribute.m_function_type;
            is_strategy = troop_detail.m_attribute.m_is_strategy;
            category = troop_detail.m_attribute.m_category;
            tier = troop_detail.m_attribute.m_tier;
        }
        // Infantry buffs are the fallback for any function type not listed in the switch.
        BUFF_TYPE specific_buff = BUFF_TYPE.INFANTRY_TRAIN_SPEED;
        BUFF_TYPE only_specific_buff = BUFF_TYPE.INFANTRY_TRAIN_SPEED_ONLY;

        switch ((BUILDING_FUNCTION_TYPE)function_type)
        {
            case BUILDING_FUNCTION_TYPE.CAMP_ARC:
                specific_buff = BUFF_TYPE.REMOTE_TRAIN_SPEED;
                only_specific_buff = BUFF_TYPE.REMOTE_TRAIN_SPEED_ONLY;
                break;
            case BUILDING_FUNCTION_TYPE.CAMP_CAV:
                specific_buff = BUFF_TYPE.SOWAR_TRAIN_SPEED;
                only_specific_buff = BUFF_TYPE.SOWAR_TRAIN_SPEED_ONLY;
                break;
            case BUILDING_FUNCTION_TYPE.CAMP_INF:
                specific_buff = BUFF_TYPE.INFANTRY_TRAIN_SPEED;
                only_specific_buff = BUFF_TYPE.INFANTRY_TRAIN_SPEED_ONLY;
                break;
            case BUILDING_FUNCTION_TYPE.CAMP_SIE:
                specific_buff = BUFF_TYPE.SIEGE_TRAIN_SPEED;
                only_specific_buff = BUFF_TYPE.SIEGE_TRAIN_SPEED_ONLY;
                break;
        }
        
        int decrease = 0;
        
        // Only tier 4 gets a time reduction, chosen by strategy flag and category. Tier 5 and all
        // other tiers leave decrease at 0.
        switch (tier)
        {
            case 4://4
                
                if(is_strategy)
                {
                    if (category == 0)
                    {
                        decrease = BuffModel.GetTotalBuff(195, true);
                    }
                    else if (category == 1)
                    {
                        decrease = BuffModel.GetTotalBuff(196, true);
                    }
                    else if (category == 2)
                    {
                        decrease = BuffModel.GetTotalBuff(197, true);
                    }
                }else{
                    if (category == 0)
                    {
                        decrease = BuffModel.GetTotalBuff(186, true);
                    }
                    else if (category == 1)
                    {
                        decrease = BuffModel.GetTotalBuff(187, true);
                    }
                    else if (category == 2)
                    {
                        decrease = BuffModel.GetTotalBuff(188, true);
                    }
                }
                

                break;
            case 5://5
                break;
        }
        // The reduction is in units of 1/10000 and is clamped so the rate never goes below 0.
        // Buffs of 10000 or more give zero time.
        float decreaseRate = 1 - decrease / 10000f;
        decreaseRate = (decreaseRate > 0 ? decreaseRate : 0);


        int buff = BuffModel.GetTotalBuff((int)specific_buff, true);
        buff += BuffModel.GetTotalBuff((int)only_specific_buff, true);
        buff += BuffModel.GetTotalBuff(39, true);
        // Time is base divided by (1 + speed buff) times the reduction rate, rounded up. For
        // example, base 300 with a combined buff of 5000 gives 300 / 1.5 = 200, and a reduction of
        // 2000 gives 200 * 0.8 = 160. The speed buff sums the camp-specific buff, its "only"
        // variant and buff 39.
        return Mathf.CeilToInt(GetBaseTrainTime(troop_id, num) / (1 + (float)buff / 10000) * decreaseRate);
    }

    /// <summary>
    /// Returns the population buff total for the camp's function type, which GetTroopDetail uses as
    /// the per-batch cap. Any other function type reads the INFANTRY_TRAIN_SPEED buff instead.
    /// </summary>
    public static int GetTrainPopulation(int function_type)
    {
        BUFF_TYPE buff_type = BUFF_TYPE.INFANTRY_TRAIN_SPEED;

        switch ((BUILDING_FUNCTION_TYPE)function_type)
        {
            case BUILDING_FUNCTION_TYPE.CAMP_ARC:
                buff_type = BUFF_TYPE.REMOTE_POPULATION;
                break;
            case BUILDING_FUNCTION_TYPE.CAMP_CAV:
                buff_type = BUFF_TYPE.SOWAR_POPULATION;
                break;
            case BUILDING_FUNCTION_TYPE.CAMP_INF:
                buff_type = BUFF_TYPE.INFANTRY_POPULATION;
                break;
            case BUILDING_FUNCTION_TYPE.CAMP_SIE:
                buff_type = BUFF_TYPE.SIEGE_POPULATION;
                break;
        }

        int buff = BuffModel.GetTotalBuff((int)buff_type, true);

        return buff;
    }
    /// <summary>
    /// Logs an error and returns 0 when the id is out of range.
    /// </summary>
    public static int GetTroopCategory(int troop_id)
    {
        JSONObject data = GameData.GetTroopJson();
        if (JSONObject.IsValid(data) && data.list.Count > troop_id)
        {
            JSONObject troop = data[troop_id];
            return (int)troop["a"]["a5"].l;
        }
        Debug.LogError("get troop type wrong");
        return 0;
    }
    public static int GetTroopLoad(int troop_id)
    {
        JSONObject data = GameData.GetTroopJson();
        if (JSONObject.IsValid(data) && data.list.Count > troop_id)
        {
            JSONObject troop = data[troop_id];
            return (int)troop["a"]["a4"].l;
        }
        return 0;
    }
    public static int GetTroopSpeed(int troop_id)
    {

        JSONObject data = GameData.GetTroopJson();
        if (JSONObject.IsValid(data) && data.list.Count > troop_id)
        {
            JSONObject troop = data[troop_id];
            return (int)troop["a"]["a3"].l;
        }
        return 0;
    }
	private static int GetTroopForce(int troop_id)
	{
		
		JSONObject data = GameData.GetTroopJson();
		if (JSONObject.IsValid(data) && data.list.Count > troop_id)
		{
			JSONObject troop = data[troop_id];
			return (int)troop["a"]["a9"].l;
		}
		return 0;
	}
    /// <summary>
    /// Sums every buff id listed under the row's ab.speed array, passing has_hero through to
    /// BuffModel. Returns 0 when the row is missing or the list is empty.
    /// </summary>
    public static int GetTroopSpeedBuff(int troop_id,bool has_hero = true)
    {
        int buff = 0;
        JSONObject data = GameData.GetTroopJson();
        if (JSONObject.IsValid(data) && data.list.Count > troop_id)
        {
            JSONObject speed_buff = data[troop_id]["ab"]["speed"];
            
            for (int i = 0;i < speed_buff.list.Count; ++i)
            {
                buff += BuffModel.GetTotalBuff((int)speed_buff[i].l, has_hero);
            }
        }
        return buff;
    }
}
