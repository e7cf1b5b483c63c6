/*
 * Reads gem promotions of types 1 and 2 from the operation data and turns them into details and
 * briefs for display and purchase. GetPromoteJson picks a type's block, and IsIapPromoteAvailable
 * checks its time window. ParseIapPromoteDetail builds one brief per project through
 * ParseIapPromoteBrief, which prices each project by finding a store product with the same gem
 * count. Loops from 1 to 2 cover both types, and RequestIapPromote builds the GET request for the
 * promotion data.
 */
using System.Collections.Generic;

/// <summary>
/// Holds one promotion block, its time window and the briefs of its projects.
/// </summary>
public struct IapPromoteDetail {
    public long m_instant_id;
    public long m_begin_time;
    public long m_end_time;
    public bool m_is_available;
    public int m_promote_type;
    public List<IapPromoteBrief> m_ipb_list;

    /// <summary>
    /// The bool's value is ignored. Calling new IapPromoteDetail() with no argument gives the
    /// default struct value instead, with m_instant_id 0 and m_ipb_list null.
    /// </summary>
    public IapPromoteDetail(bool reset = true) {
        this.m_instant_id = -1;
        this.m_begin_time = 0;
        this.m_end_time = 0;
        this.m_promote_type = 0;
        this.m_is_available = false;
        this.m_ipb_list = new List<IapPromoteBrief>();
    }
};

public class IapPromoteModel {
    public IapPromoteModel() {

    }
    /// <summary>
    /// Always holds keys 1 and 2; a type whose data is missing gets a detail marked unavailable.
    /// </summary>
    public static Dictionary<int, IapPromoteDetail> GetAllIapPromoteDetail() {
        Dictionary<int, IapPromoteDetail> ret = new Dictionary<int, IapPromoteDetail>();
        for(int i = 1; i < 3; i++) {
            IapPromoteDetail detail = IapPromoteModel.GetIapPromoteDetail(i);
            ret.Add(i, detail);
        }
        return ret;
    }
    /// <summary>
    /// m_is_available stays false and m_instant_id stays -1 unless the type's JSON exists.
    /// </summary>
    public static IapPromoteDetail GetIapPromoteDetail(int type) {
        IapPromoteDetail detail = new IapPromoteDetail(true);
        detail.m_is_available = false;
        JSONObject json_data = IapPromoteModel.GetPromoteJson(type);
        if(JSONObject.IsValid(json_data)) {
            detail = IapPromoteModel.ParseIapPromoteDetail(json_data, type);
        }
        return detail;
    }
    /// <summary>
    /// Searches both types for a block with instant_id and a project with project_id; a later match
    /// overwrites an earlier one, and no match returns an unavailable brief.
    /// </summary>
    public static IapPromoteBrief GetIapPromoteById(long instant_id, long project_id) {
        IapPromoteBrief brief = new IapPromoteBrief();
        brief.m_is_available = false;
        for(int type = 1; type < 3; type++) {
            JSONObject json_data = IapPromoteModel.GetPromoteJson(type);
            if(JSONObject.IsValid(json_data) && json_data["instant_id"].l == instant_id) {
                for(int i = 0; i < json_data["project_list"].list.Count; i++) {
                    if(json_data["project_list"][i]["project_id"].l == project_id) {
                        brief = IapPromoteModel.ParseIapPromoteBrief(json_data["project_list"][i],
                            json_data["instant_id"].l, type);
                    }
                }
            }
        }
        return brief;
    }
    /// <summary>
    /// Considers only the first project of type 1.
    /// </summary>
    public static IapPromoteBrief GetTopIapPromote() {
        IapPromoteBrief ret = new IapPromoteBrief();
        ret.m_is_available = false;
        JSONObject json_data = IapPromoteModel.GetPromoteJson(1);
        if(JSONObject.IsValid(json_data) && json_data["project_list"].list.Count > 0) {
            ret = ParseIapPromoteBrief(json_data["project_list"][0], json_data["instant_id"].l, 1);
        }
        return ret;
    }
    public static bool HasIapPromote(int type) {
        bool ret = false;
        JSONObject json_data = IapPromoteModel.GetPromoteJson(type);
        if(JSONObject.IsValid(json_data)) {
            ret = IapPromoteModel.IsIapPromoteAvailable(json_data);
        }
        return ret;
    }
    /// <summary>
    /// Returns null for any type other than 1 or 2, and whenever the operation data is invalid.
    /// </summary>
    static JSONObject GetPromoteJson(int type) {
        //type 1: special  2:normal
        JSONObject webdata = OpData.GetIapPromoteData();
        JSONObject json_data = null;
        if(JSONObject.IsValid(webdata)) {
            switch(type) {
                case 1: {
                        json_data = webdata["promote_theme"];
                        break;
                    }
                case 2: {
                        json_data = webdata["promote_normal"];
                        break;
                    }
                default: {
                        json_data = null;
                        break;
                    }
            }
        }
        return json_data;
    }
    /// <summary>
    /// The window is open strictly between starttime and endtime: with 100 and 200, game times 100
    /// and 200 are unavailable and 150 is available.
    /// </summary>
    static bool IsIapPromoteAvailable(JSONObject data) {
        long starttime = data["starttime"].l;
        long endtime = data["endtime"].l;
        return starttime < TimerManager.GameTime() && endtime > TimerManager.GameTime();
    }
    /// <summary>
    /// Availability needs both the project's own time window and, once the store list is loaded, a
    /// store product with exactly m_gems gems.
    /// </summary>
    static IapPromoteBrief ParseIapPromoteBrief(JSONObject data, long instant_id, int type) {
        IapPromoteBrief brief = new IapPromoteBrief();
        brief.m_is_available = false;
        if(JSONObject.IsValid(data)) {
            brief.m_instant_id = instant_id;
            brief.m_project_id = data["project_id"].l;
            brief.m_ui_style = data["ui_style"].str;
            brief.m_gems = (int)data["gems"].l;
            brief.m_flag = (int)data["flag"].l;
            brief.m_begin_time = data["starttime"].l;
            brief.m_end_time = data["endtime"].l;
            brief.m_is_available = IsIapPromoteAvailable(data);
            JSONObject localization = data["localization"];
            if(JSONObject.IsValid(localization)) {
                // Localization keys are the language setting plus one, so setting 0 reads key 1.
                int local = ConfigUtil.GetIntField(ConfigType.LANGUAGE);
                local++;
                if(localization.HasField(local.ToString())) {
                    brief.m_name = localization[local.ToString()]["name"].str;
                    brief.m_desc = localization[local.ToString()]["desc"].str;
                }
            }
            brief.m_bonus_list = DataUtil.ParseRewardList(data["bonus"]);
            if(IapUtil.IsProductListValid()) {
                ProductInfo product = IapUtil.GetProductByGems(brief.m_gems);
                if(product != null) {
                    brief.m_price = product.formattedPrice;
                    brief.m_product_id = product.productIdentifier;
                }
                else {
                    brief.m_is_available = false;
                    brief.m_price = string.Empty;
                    brief.m_product_id = string.Empty;
                }
            }
            else {
                brief.m_price = string.Empty;
                brief.m_product_id = string.Empty;
            }

            brief.m_get_gems = brief.m_gems;
            brief.m_present_gems = 0;
            // For type 2, gem rewards (m_type 1) are removed from the bonus list and their price
            // times count is added to m_present_gems; i advances only when nothing is removed.
            // Type 1 keeps every reward in the list but sums the same totals.
            if(type == 2) {
                int i = 0;
                while(i < brief.m_bonus_list.Count) {
                    if(brief.m_bonus_list[i].m_type == 1) {
                        brief.m_present_gems += (brief.m_bonus_list[i].m_price * brief.m_bonus_list[i].m_num);
                        brief.m_bonus_list.RemoveAt(i);
                    }
                    else {
                        brief.m_present_item_value += (brief.m_bonus_list[i].m_price * brief.m_bonus_list[i].m_num);
                        i++;
                    }
                }
            }
            else {
                for(int i = 0; i < brief.m_bonus_list.Count; i++) {
                    if(brief.m_bonus_list[i].m_type == 1) {
                        brief.m_present_gems += (brief.m_bonus_list[i].m_price * brief.m_bonus_list[i].m_num);
                    }
                    else {
                        brief.m_present_item_value += (brief.m_bonus_list[i].m_price * brief.m_bonus_list[i].m_num);
                    }
                }
            }

            // Type 2 picks the icon by total gems, so 600 bought plus 60 presented looks up 660.
            brief.m_icon_name = type == 2 ? IapModel.GetIconByGems(brief.m_get_gems + brief.m_present_gems) :
                IapModel.GetIconByGems(brief.m_get_gems);
        }
        return brief;
    }

    /// <summary>
    /// Fields are set only for valid data; otherwise the default struct values remain.
    /// </summary>
    static IapPromoteDetail ParseIapPromoteDetail(JSONObject data, int type) {
        IapPromoteDetail detail = new IapPromoteDetail();
        if(JSONObject.IsValid(data)) {
            detail.m_instant_id = data["instant_id"].l;
            detail.m_begin_time = data["starttime"].l;
            detail.m_end_time = data["endtime"].l;
            detail.m_is_available = IsIapPromoteAvailable(data);
            detail.m_promote_type = type;
            detail.m_ipb_list = new List<IapPromoteBrief>();
            JSONObject player_data = data["project_list"];
            for(int i = 0; i < player_data.list.Count; i++) {
                detail.m_ipb_list.Add(ParseIapPromoteBrief(player_data[i], detail.m_instant_id, type));
            }
        }
        return detail;
    }
    /// <summary>
    /// True if either type's time window is open.
    /// </summary>
    public static bool HasIapPromote() {
        bool ret = false;
        for(int type = 1; type < 3; type++) {
            ret = IapPromoteModel.HasIapPromote(type);
            if(ret) {
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Requests the iap_promote data from the static server with a GET.
    /// </summary>
    public static MdNetParam RequestIapPromote() {
        MdNetParam param = new MdNetParam(Const.s_static_url, "getdata", eNetHttpMethod.NET_GET, false, false);
        param.AddParam("key0", "iap_promote");
        return param;
    }
}
