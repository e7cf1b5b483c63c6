/*
 * Computes hospital state for wounded troops and builds the server requests that heal, abandon or
 * cancel them. Wounded counts come from user data as a list whose position i pairs with entry i of
 * the heal config, and briefs and details read both lists side by side. A troop's in-progress heal
 * is the first hospital heal action. GetWoundedDetail works out how many of a troop the current
 * resources can heal, and GetHealGems, GetNeedResoruce and the request builders each call it again
 * to read that limit. Heal duration comes from GetRealTrainTime, which divides a per-troop base
 * time by the summed speed buffs.
 */
using System.Collections.Generic;
using UnityEngine;

public class HospitalModel {
    public HospitalModel() {

    }
    /// <summary>
    /// Capacity is the HOS_TROOPS_RESERVE buff total, and used space counts every wounded troop
    /// plus those currently healing. For example, max 1000 with wounded 300 and 200 and healing 100
    /// gives used 600 and left 400. Left is not clamped and goes negative when used exceeds max.
    /// </summary>
    public static HospitalSpace GetHospitalSpace() {
        HospitalSpace hospital_space = new HospitalSpace();
        hospital_space.m_max = BuffModel.GetTotalBuff((int)BUFF_TYPE.HOS_TROOPS_RESERVE);
        var wounded_list = HospitalModel.GetWoundedBriefList();
        hospital_space.m_used = 0;
        foreach(var item in wounded_list) {
            hospital_space.m_used += item.m_own;
        }
        TroopHealBrief heal = HospitalModel.GetHealingBreif();
        // An m_id of -1 is the marker GetHealingBreif leaves when no heal action exists.
        if(heal.m_id != -1) {
            hospital_space.m_used += heal.m_num;
        }
        hospital_space.m_left = hospital_space.m_max - hospital_space.m_used;
        return hospital_space;
    }
    /// <summary>
    /// Returns one brief per wounded slot that has a positive count and a matching heal config
    /// entry; slots beyond the end of the heal config are skipped, and the result is empty when
    /// either JSON is invalid.
    /// </summary>
    public static List<TroopWoundedBrief> GetWoundedBriefList() {
        List<TroopWoundedBrief> brief_list = new List<TroopWoundedBrief>();
        JSONObject heal_data = GameData.GetTroopHealJson();
        JSONObject wounded_troop = UserData.GetTroopWoundedJson();
        if(JSONObject.IsValid(heal_data) && JSONObject.IsValid(wounded_troop)) {
            for(int i = 0; i < wounded_troop.list.Count; i++) {
                int own_num = (int)wounded_troop[i].l;
                if(own_num > 0 && heal_data.list.Count > i) {
                    TroopWoundedBrief brief = new TroopWoundedBrief();
                    // Under a, a0 is the troop id, a5 the category and a6 the tier; the id and
                    // category each also pick an icon.
                    JSONObject base_data = heal_data[i]["a"];
                    brief.m_id = (int)base_data["a0"].l;
                    brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, brief.m_id);
                    brief.m_category = (int)base_data["a5"].l;
                    brief.m_category_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP_CATEGORY, brief.m_category);
                    brief.m_tier = (int)base_data["a6"].l;
                    brief.m_own = own_num;
                    JSONObject restrictions = base_data["r"];
                    // A troop is healable only when its r requirement list checks with result 0.
                    brief.m_can_heal = DataUtil.ParseRequireList(restrictions, 0).m_check_result == 0;
                    JSONObject doc_data = DocmData.GetTroopJson(brief.m_id);
                    if(JSONObject.IsValid(doc_data)) {
                        brief.m_name = doc_data["name"].str;
                        brief.m_desc = doc_data["desc"].str;
                        // Outside release builds the id is prefixed to the name, so id 12 shows as
                        // 12-Name.
                        if(!Const.IS_RELEASE) {
                            brief.m_name = brief.m_id + "-" + brief.m_name;
                        }
                    }
                    brief_list.Add(brief);
                }
            }
        }
        return brief_list;
    }
    /// <summary>
    /// Runs the same scan as GetWoundedBriefList but matches the config id a0 against troop_id and
    /// stops at the first match; with no match it returns a freshly constructed brief. This version
    /// tests requirements with IsRequireMeeted and never adds the debug id prefix.
    /// </summary>
    public static TroopWoundedBrief GetWoundedBrief(int troop_id) {
        TroopWoundedBrief brief = new TroopWoundedBrief();
        JSONObject heal_data = GameData.GetTroopHealJson();
        JSONObject wounded_troop = UserData.GetTroopWoundedJson();
        if(JSONObject.IsValid(heal_data) && JSONObject.IsValid(wounded_troop)) {
            for(int i = 0; i < wounded_troop.list.Count; i++) {
                int own_num = (int)wounded_troop[i].l;
                if(own_num > 0 && heal_data.list.Count > i) {
                    TroopWoundedBrief temp = new TroopWoundedBrief();
                    JSONObject base_data = heal_data[i]["a"];
                    if((int)base_data["a0"].l == troop_id) {
                        temp.m_id = (int)base_data["a0"].l;
                        temp.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, temp.m_id);
                        temp.m_category = (int)base_data["a5"].l;
                        temp.m_category_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP_CATEGORY, temp.m_category);
                        temp.m_tier = (int)base_data["a6"].l;
                        temp.m_own = own_num;
                        JSONObject restrictions = base_data["r"];
                        temp.m_can_heal = DataUtil.IsRequireMeeted(restrictions, 0);
                        JSONObject doc_data = DocmData.GetTroopJson(temp.m_id);
                        if(JSONObject.IsValid(doc_data)) {
                            temp.m_name = doc_data["name"].str;
                            temp.m_desc = doc_data["desc"].str;
                        }
                        brief = temp;
                        break;
                    }
                }
            }
        }
        return brief;
    }

    /// <summary>
    /// True as soon as any slot holds a positive count; the heal config and in-progress heals are
    /// not considered.
    /// </summary>
    public static bool HasWoundedTroop() {
        JSONObject wounded_troop = UserData.GetTroopWoundedJson();
        if(JSONObject.IsValid(wounded_troop)) {
            for(int i = 0; i < wounded_troop.list.Count; i++) {
                int own_num = (int)wounded_troop[i].l;
                if(own_num > 0) {
                    return true;
                }
            }
        }
        return false;
    }
    public static bool HasHealingTroop() {
        if(HospitalModel.GetHealingBreif().m_id != -1) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Here troop_id is a position in the wounded list and heal config, not the a0 id. The returned
    /// detail caps m_max_train_num at what the resource requirements allow, flags the binding
    /// requirement with m_is_the_limit, and sets the heal time for that count.
    /// </summary>
    public static TroopDetail GetWoundedDetail(int troop_id) {
        TroopDetail detail = new TroopDetail();
        JSONObject heal_data = GameData.GetTroopHealJson();
        JSONObject wounded_troop = UserData.GetTroopWoundedJson();
        if(JSONObject.IsValid(heal_data) && wounded_troop.list.Count > troop_id) {
            detail = TrainModel.ParseTroopDetail(heal_data[troop_id]);
            detail.m_own = (int)wounded_troop[troop_id].l;

            //max pop num
            int max_pop_num = detail.m_own;
            // m_max_population_num keeps the full wounded count, while max_pop_num below can
            // shrink.
            detail.m_max_population_num = max_pop_num;
            int index = -1;
            // The loop walks backward so RemoveAt(i) never shifts entries still to be visited. Any
            // recorded index lies above i, so each removal decrements index to keep it pointing at
            // the same requirement.
            for(int i = detail.m_requirement.Count - 1; i >= 0; i--) {
                Requirement req = detail.m_requirement[i];
                // Only types 0 and 3 stay in the list; every other type is dropped.
                switch(req.m_type) {
                    case 0:
                    case 3: {
                            // An unmet requirement caps the count at 0 and clears the limit
                            // marker; later ratios are never below 0, so after this no requirement
                            // gets flagged as the limit.
                            if(req.m_require > 0 && req.m_require > req.m_own) {
                                req.m_meeted = false;
                                max_pop_num = 0;
                                index = -1;
                                continue;
                            }
                            else if(req.m_require > 0) {
                                // Each met requirement allows floor(own / require) troops. For
                                // example, 300 owned at 10 each allows 30, and with 50 wounded, 30
                                // becomes the new cap and this requirement the limit.
                                int temp_pop_num = Mathf.FloorToInt((float)req.m_own / req.m_require);
                                if(temp_pop_num < max_pop_num) {
                                    max_pop_num = temp_pop_num;
                                    index = i;
                                }
                            }
                            else {
                                // Requirements of zero or less cost nothing and are removed.
                                detail.m_requirement.RemoveAt(i);
                                index--;
                                continue;
                            }
                            break;
                        }
                    default: {
                            detail.m_requirement.RemoveAt(i);
                            index--;
                            continue;
                        }
                }
            }
            // The flagged entry is written back through the indexer so the change lands in the
            // list.
            if(index >= 0) {
                Requirement require = detail.m_requirement[index];
                require.m_is_the_limit = true;
                detail.m_requirement[index] = require;
            }
            detail.m_max_train_num = max_pop_num;
            // The attributes are passed in explicitly, so GetRealTrainTime does not call back into
            // this method.
            detail.m_max_train_time = GetRealTrainTime(troop_id, max_pop_num,
            detail.m_attribute.m_function_type, detail.m_attribute.m_category, 
            detail.m_attribute.m_tier, detail.m_attribute.m_is_strategy);
            // Sorting comes last, after index has been used, so reordering cannot misplace the
            // limit flag.
            detail.m_requirement.Sort(new System.Comparison<Requirement>(TrainModel.TroopRequirementCompare));
        }
        return detail;
    }
    /// <summary>
    /// Reports only the first hospital heal action. m_id stays -1 when there is none, and
    /// HasHealingTroop and GetHospitalSpace rely on that.
    /// </summary>
    public static TroopHealBrief GetHealingBreif() {
        TroopHealBrief brief = new TroopHealBrief();
        brief.m_id = -1;
        List<ActionDetail> heal_list = ActionModel.GetActionDetailList((int)PLACE_TYPE.HOSPITAL, (int)HOSPITAL_SUB_TYPE.HOSPITAL_SUB_TYPE_HEAL);
        if(heal_list.Count > 0) {
            // The action parameter is cast to ActionParamTroop to read the troop id and the count
            // being healed.
            ActionParamTroop param = (ActionParamTroop)heal_list[0].m_param;
            brief.m_id = param.m_id;
            brief.m_num = param.m_num;
            brief.m_action_id = heal_list[0].m_action_id;
            brief.action_btn_type = ActionModel.GetActionButtonType(heal_list[0]);
            brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, brief.m_id);
            brief.m_name = DocmData.GetTroopName(brief.m_id);
            if(!Const.IS_RELEASE) {
                brief.m_name = brief.m_id + "-" + brief.m_name;
            }
        }
        return brief;
    }
    /// <summary>
    /// When num fits the resource cap, the price covers time only. Otherwise each remaining
    /// requirement's per-troop amount is multiplied by num and converted as well: with a cap of 30,
    /// num 40 and a requirement of 10 each, 400 of that resource plus the heal time are priced.
    /// </summary>
    public static int GetHealGems(int troop_id, int num) {
        TroopDetail detail = HospitalModel.GetWoundedDetail(troop_id);
        bool is_enough_resource = GetNeedResoruce(troop_id, num);
        int train_time = HospitalModel.GetRealTrainTime(troop_id, num);
        int gems = 0;
        if(is_enough_resource) {
            gems = DataUtil.TimeToGem(train_time);
        }
        else {
            List<Requirement> resource_needs = new List<Requirement>();
            foreach(Requirement req in detail.m_requirement) {
                Requirement temp = new Requirement();
                temp.m_type = req.m_type;
                temp.m_require = req.m_require * num;
                resource_needs.Add(temp);
            }
            gems = DataUtil.ResourceToGem(resource_needs) + DataUtil.TimeToGem(train_time);
        }
        return gems;
    }
    /// <summary>
    /// Returns true when num is within m_max_train_num, meaning resources cover the heal, and false
    /// otherwise; it rebuilds the full detail on every call.
    /// </summary>
    public static bool GetNeedResoruce(int troop_id, int num) {
        TroopDetail detail = HospitalModel.GetWoundedDetail(troop_id);
        bool is_enough_resource = true;
        if(num > detail.m_max_train_num) {
            is_enough_resource = false;
        }
        return is_enough_resource;
    }
    /// <summary>
    /// Marks req as unmet and not the limit when num troops would need more than is owned, e.g. 10
    /// each for 5 troops is 50 against 40 owned. The updated req is returned so the caller can
    /// store it.
    /// </summary>
    public static Requirement UpdateRequirementMeet(Requirement req, long num) {
        if(req.m_require * num > req.m_own) {
            req.m_is_the_limit = false;
            req.m_meeted = false;
        }
        return req;
    }
    /// <summary>
    /// Builds a timed heal: key2 carries the computed heal time and key4 is 1, while key3 and key5
    /// are 0.
    /// </summary>
    public static MdNetParam RequestTroopHeal(int troop_id, int num) {
        MdNetParam param = new MdNetParam(Const.s_server_url, "troop_heal", eNetHttpMethod.NET_POST, false, false);
        int train_time = HospitalModel.GetRealTrainTime(troop_id, num);
        param.AddParam("key0", troop_id);
        param.AddParam("key1", num);
        param.AddParam("key2", train_time);
        param.AddParam("key3", 0);
        param.AddParam("key4", 1);
        param.AddParam("key5", 0);
        return param;
    }
    /// <summary>
    /// Instant variant of the same troop_heal call: the time is 0, key4 reports whether resources
    /// suffice, and key5 carries the gem price from GetHealGems. Building it rebuilds the wounded
    /// detail several times.
    /// </summary>
    public static MdNetParam RequestInstantTroopHeal(int troop_id, int num) {
        MdNetParam param = new MdNetParam(Const.s_server_url, "troop_heal", eNetHttpMethod.NET_POST, false, false);
        bool is_enough_resource = HospitalModel.GetNeedResoruce(troop_id, num);
        int gems = HospitalModel.GetHealGems(troop_id, num);
        param.AddParam("key0", troop_id);
        param.AddParam("key1", num);
        param.AddParam("key2", 0);
        param.AddParam("key3", 0);
        param.AddParam("key4", is_enough_resource ? 1 : 0);
        param.AddParam("key5", gems);
        return param;
    }
    public static MdNetParam RequestTroopAbandon(int troop_id, int num) {
        MdNetParam param = new MdNetParam(Const.s_server_url, "hospital_troop_abandon", eNetHttpMethod.NET_POST, false, false);
        param.AddParam("key0", troop_id);
        param.AddParam("key1", num);
        return param;
    }
    /// <summary>
    /// Takes an action id, such as TroopHealBrief.m_action_id, rather than a troop id.
    /// </summary>
    public static MdNetParam RequestTroopHealCancel(long action_id) {
        MdNetParam param = new MdNetParam(Const.s_server_url, "hos_cancel_troop", eNetHttpMethod.NET_POST, false, false);
        param.AddParam("key0", action_id);
        return param;
    }

    /// <summary>
    /// The queue counts as full whenever any heal is in progress, so this check allows only one
    /// heal at a time.
    /// </summary>
    public static bool IsHealMaxQueue() {
        if(HasHealingTroop()) {
            return true;
        }
        else {
            return false;
        }
    }
    public static bool IsHealAvailable() {
        return !IsHealMaxQueue();
    }
    /// <summary>
    /// Multiplies the a0 value of the first entry under r.r0 by num, so 20 per troop times 30 gives
    /// 600. A missing config logs an error and yields 0, which makes the real time 0 as well.
    /// </summary>
    static int GetBaseTrainTime(int troop_id, int num, int level = 0) {
        //train_time_list
        JSONObject camp_data = GameData.GetTroopHealJson();
        if(JSONObject.IsValid(camp_data) && camp_data.list.Count > troop_id) {
            JSONObject time_list = camp_data[troop_id]["r"]["r0"];
            if(time_list.list.Count > level) {
                return (int)time_list[0]["a0"].l * num;
            }
        }
        Debug.LogError("train troop time is null");
        return 0;
    }
    /// <summary>
    /// Passing function_type -1 makes this load the troop's attributes from GetWoundedDetail, which
    /// treats troop_id as a position. The camp speed buff, the heal buff and the all-troops buff
    /// are summed in units of 1/10000. A tier score buff then cuts the time further. For example,
    /// base 600 with 2000 speed gives 500, and a score buff of 1000 turns that into 450.
    /// </summary>
    public static int GetRealTrainTime(int troop_id, int num, int function_type = -1, int category = -1, int tier = -1, bool is_strategy = false) {
        if(function_type == -1) {
            TroopDetail detail = HospitalModel.GetWoundedDetail(troop_id);
            function_type = detail.m_attribute.m_function_type;
            is_strategy = detail.m_attribute.m_is_strategy;
            category = detail.m_attribute.m_category;
            tier = detail.m_attribute.m_tier;
        }
        // Infantry buffs are the default for any function type not matched below.
        BUFF_TYPE camp_buff = BUFF_TYPE.INFANTRY_TRAIN_SPEED;
        BUFF_TYPE heal_buff = BUFF_TYPE.INFANTRY_HEAL_SPEED_ONLY;
        switch((BUILDING_FUNCTION_TYPE)function_type) {
            case BUILDING_FUNCTION_TYPE.CAMP_ARC: {
                    camp_buff = BUFF_TYPE.REMOTE_TRAIN_SPEED;
                    heal_buff = BUFF_TYPE.REMOTE_HEAL_SPEED_ONLY;
                    break;
                }
            case BUILDING_FUNCTION_TYPE.CAMP_CAV: {
                    camp_buff = BUFF_TYPE.SOWAR_TRAIN_SPEED;
                    heal_buff = BUFF_TYPE.SOWAR_HEAL_SPEED_ONLY;
                    break;
                }
            case BUILDING_FUNCTION_TYPE.CAMP_INF: {
                    camp_buff = BUFF_TYPE.INFANTRY_TRAIN_SPEED;
                    heal_buff = BUFF_TYPE.INFANTRY_HEAL_SPEED_ONLY;
                    break;
                }
            case BUILDING_FUNCTION_TYPE.CAMP_SIE: {
                    camp_buff = BUFF_TYPE.SIEGE_TRAIN_SPEED;
                    heal_buff = BUFF_TYPE.SIEGE_HEAL_SPEED_ONLY;
                    break;
                }
        }

        int score_buff = 0;
        // Only tier T5 of category ARC, CAV or INF gets a score buff. Strategy troops read the
        // T5-named buff types and others read the T4-named ones; other categories and tiers get
        // none.
        if(is_strategy) {
            switch((TROOPS_TIER)tier) {
                default: {
                        break;
                    }
                case TROOPS_TIER.T5: {
                        if(category == (int)TROOPS_CATEGORY.ARC) {
                            score_buff = BuffModel.GetTotalBuff((int)BUFF_TYPE.ARC_TRAIN_TIME_T5_TROOPS);
                        }
                        else if(category == (int)TROOPS_CATEGORY.CAV) {
                            score_buff = BuffModel.GetTotalBuff((int)BUFF_TYPE.CAV_TRAIN_TIME_T5_TROOPS);
                        }
                        else if(category == (int)TROOPS_CATEGORY.INF) {
                            score_buff = BuffModel.GetTotalBuff((int)BUFF_TYPE.INF_TRAIN_TIME_T5_TROOPS);
                        }
                        break;
                    }
            }
        }
        else {
            switch((TROOPS_TIER)tier) {
                default: {
                        break;
                    }
                case TROOPS_TIER.T5: {
                        if(category == (int)TROOPS_CATEGORY.ARC) {
                            score_buff = BuffModel.GetTotalBuff((int)BUFF_TYPE.ARC_TRAIN_TIME_T4_TROOPS);
                        }
                        else if(category == (int)TROOPS_CATEGORY.CAV) {
                            score_buff = BuffModel.GetTotalBuff((int)BUFF_TYPE.CAV_TRAIN_TIME_T4_TROOPS);
                        }
                        else if(category == (int)TROOPS_CATEGORY.INF) {
                            score_buff = BuffModel.GetTotalBuff((int)BUFF_TYPE.INF_TRAIN_TIME_T4_TROOPS);
                        }
                        break;
                    }
            }
        }
        float score_rate = 1.0f - score_buff / 10000f;
        // A score buff of 10000 or more would make the rate negative, so it is clamped to 0, which
        // yields a time of 0.
        score_rate = score_rate > 0 ? score_rate : 0;
        int buff_total = BuffModel.GetTotalBuff((int)camp_buff);
        buff_total += BuffModel.GetTotalBuff((int)heal_buff);
        buff_total += BuffModel.GetTotalBuff((int)BUFF_TYPE.ALL_TROOPS_TRAIN_SPEED);
        // Dividing by 1 + buff_total/10000 means a buff of 10000 halves the time, and CeilToInt
        // rounds any fraction up.
        return Mathf.CeilToInt(HospitalModel.GetBaseTrainTime(troop_id, num) / (1.0f + buff_total /
                    10000f) * score_rate);
    }
}
