/*
 * Builds the data for the marketplace screen: transport and tax figures from buffs, trade
 * (ambassado) entries parsed from the user's trade JSON, and visit arrivals from active actions.
 * Every trade reader first checks that the AMBASSADO function is open and that the JSON is valid,
 * and otherwise returns a default. GetMarketStatus combines the trade and visit readers into a
 * single status, with visits taking priority. The last three methods only build server requests.
 */
using System.Collections.Generic;

public class MarketplaceModel
{
    public static MarketplaceBrief GetMarketplaceBrief()
    {
        MarketplaceBrief ret = new MarketplaceBrief()
        {
            m_transport_limit = BuffModel.GetTotalBuff(BuffTypeDefine.TRANSPORT, true),
            m_cur_tax_rate = BuffModel.GetTotalBuff(BuffTypeDefine.TRADE_TAX_RATE, true) / 100.0f,
        };
        return ret;
    }

    /// <summary>
    /// Returns an empty brief when the function is closed or the trade info is invalid. Otherwise
    /// it lists every trade that is not finished.
    /// </summary>
    public static AmbassadoEventBrief GetAmbassdoEventBrief()
    {
        AmbassadoEventBrief ret = new AmbassadoEventBrief();
        if (FuncOpenModel.IsRequireMeeted(FunctionConstDefine.AMBASSADO))
        {
            JSONObject info = UserData.GetTradeInfo();
            if (JSONObject.IsValid(info))
            {
                ret.m_trade_refresh_time = info["refresh_time"].l;
                ret.m_can_start_num = (int)info["can_trade_num"].l; 
                List<AmbassadoBrief> ambassado_list = new List<AmbassadoBrief>();
                if (info.HasField("trade_list") && info["trade_list"].list.Count > 0)
                {
                    for (int i = 0; i < info["trade_list"].list.Count; i++)
                    {
                        JSONObject json_data = info["trade_list"][i];
                        AmbassadoBrief brief = new AmbassadoBrief();
                        brief.m_title = json_data["city_name"].str;

                        brief.m_reward_crystal_num = (int)json_data["reward_num"].l;
                        brief.m_target_uid = (int)json_data["trade_target_uid"].l;
                        brief.m_spent_time = (int)json_data["trade_total_time"].l;
                        brief.m_trade_begin_time = (int)json_data["trade_begin_time"].l;
                        brief.m_trade_end_time = (int)json_data["trade_end_time"].l;
                        brief.m_ambassado_status = (int)json_data["status"].l;
                        // m_idx is the position in the raw trade_list, not in the filtered list,
                        // so entries dropped as finished leave gaps.
                        brief.m_idx = i;
                        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.AMBASSADO_TYPE, (int)json_data["type"].l);
                        if (brief.m_ambassado_status != AmbassdoStatusDefine.AMBASSDO_STATUS_FINISHED)
                        {
                            ambassado_list.Add(brief);
                        }                       
                    }
                }
                ret.m_ambassado_list = ambassado_list;
            }
        }
        return ret;
    }

    public static List<VisitBrief> GetVisitBriefList()
    {
        List<VisitBrief> list = new List<VisitBrief>();
        // Keeps only visit actions whose brief is marked as receivable.
        List<ActionDetail> action_list = ActionModel.GetActionDetailList(ActionDetail.ACTION_TYPE_VISIT, 1);
        if (action_list.Count > 0)
        {
            for (int i = 0; i < action_list.Count; i++)
            {
                ActionParamMarch param = (ActionParamMarch)action_list[i].m_param;
                VisitBrief brief = param.m_visit_brief;
                if (brief.m_can_recieve)
                {
                    list.Add(brief);
                }                
            }
        }
        return list;
    }

    // 0 没有行商 1 可派出行商 2 有行商抵达
    public static int GetMarketStatus()
    {
        int ret = MarketStatus.NORMAL;
        AmbassadoEventBrief event_brief = GetAmbassdoEventBrief();
        List<VisitBrief> visit_list = GetVisitBriefList();
        if (visit_list.Count > 0)
        {
            ret = MarketStatus.VISIT_ARRIVED;
            return ret;
        }
        else if (event_brief.m_can_start_num > 0)
        {
            ret = MarketStatus.AMBASSADO_TO_START;
            return ret;
        }
        return ret;
    }

    public static int GetCanAmbassadoNum()
    {
        int ret = 0;

        if (FuncOpenModel.IsRequireMeeted(FunctionConstDefine.AMBASSADO))
        {
            JSONObject info = UserData.GetTradeInfo();
            if (JSONObject.IsValid(info))
            {
                ret = (int)info["can_trade_num"].l;
            }
        }
        return ret;
    }

    public static int GetMaxAmbassadoNumMeanwhile()
    {
        int ret = 0;
        ret = BuffModel.GetTotalBuff(BuffTypeDefine.AMBASSADO_SPLIT);
        return ret;
    }

    public static long GetAmbassadoRefreshTime() {

        // long.MaxValue is the result whenever the function is closed, the data is invalid or the
        // stored time is 0.
        long ret = long.MaxValue;
        if (FuncOpenModel.IsRequireMeeted(FunctionConstDefine.AMBASSADO))
        {
            JSONObject info = UserData.GetTradeInfo();
            if (JSONObject.IsValid(info) && info["refresh_time"].l != 0)
            {
                ret = info["refresh_time"].l;  
            }           
        }     

        return ret;
    }

    public static int GetCanVisitNum()
    {
        int ret = 0;
        List<VisitBrief> list = GetVisitBriefList();
        ret = list.Count;
        return ret;
    }

    public static MdNetParam StartAmbassado(int trade_idx, long refresh_time)
    {
        MdNetParam md_net_param = new MdNetParam(Const.s_server_url, "trade", 30, false, false);
        md_net_param.AddParam("key0", trade_idx);
        md_net_param.AddParam("key1", refresh_time);
        return md_net_param;
    }

    public static MdNetParam ServeAmbassado(long trade_action_id)
    {
        MdNetParam md_net_param = new MdNetParam(Const.s_server_url, "reception_trade", 30, false, false);
        md_net_param.AddParam("key0", trade_action_id);
        return md_net_param;
    }

    public static MdNetParam RefreshAmbassadoEvent()
    {
        MdNetParam md_net_param = new MdNetParam(Const.s_server_url, "login_get", 0, false, false);
        return md_net_param;
    }
}
