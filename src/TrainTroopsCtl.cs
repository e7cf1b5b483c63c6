/*
 * Drives the window for training one troop type: action_open stores the troop id, loads its brief
 * and detail data plus a status into the parameter table and renders the view. The other action_*
 * coroutines are button and callback handlers. They reach each other and other windows by
 * broadcasting MsgHelper.Action names through MsgManager rather than by direct calls. Most
 * handlers read m_last_troop_id, so action_open must run first; status picks where a dismiss goes,
 * and m_cost_gems carries a gem cost from SetMaxQueueErrorWindow to the pop callbacks. Network
 * requests wait in NetProtocol.SyncRequest, and a nonzero error code ends the handler with this
 * window left open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TrainTroopsCtl : WindowBaseCtl
{
    /// <summary>
    /// Set on open: 0 by default, or the value of the incoming "status". action_dismiss_callback
    /// treats 0 and any other value differently.
    /// </summary>
    private int status;
    
    /// <summary>
    /// Kept between calls, so a later action_train_btn call whose map has no "num_lb" retries with
    /// the last parsed count.
    /// </summary>
    private int m_train_num;
    
    /// <summary>
    /// Written only by SetMaxQueueErrorWindow and read by the training pop callbacks, so it holds
    /// the cost computed for the last full-queue popup.
    /// </summary>
    private int m_cost_gems;
    
    /// <summary>
    /// Stays -1 until action_open receives a "troop_id".
    /// </summary>
    private int m_last_troop_id = -1;
    
    public TrainTroopsCtl()
    {
    }
    
    public override IEnumerator action_open(Hashtable hash_param)
    {
        // The base open completes before this window activates itself and loads data.
        yield return StartCoroutine(base.action_open(hash_param));
        if ((gameObject.activeSelf == false))
        {
            gameObject.SetActive(true);
        }
        // Without a troop_id nothing is loaded or rendered, and the previous troop id is kept.
        if (hash_param.ContainsKey("troop_id"))
        {
            this.m_last_troop_id = ((int)(hash_param["troop_id"]));
            TroopBrief brief = TrainModel.GetTroopBrief(m_last_troop_id);
            AddParam(hash_param, "brief", brief);
            TroopDetail detail = TrainModel.GetTroopDetail(m_last_troop_id);
            AddParam(hash_param, "detail", detail);
            this.status = 0;
            // Only a status of 1 adds mercenary data. The status is always written back, so the
            // view receives 0 when none was given.
            if (hash_param.Contains("status"))
            {
                this.status = ((int)(hash_param["status"]));
                if ((status == 1))
                {
                    SelectedMercenaryNeedData mercenary_data = MysteryShopModel.GetSelectedMercenaryNeedData(m_last_troop_id);
                    AddParam(hash_param, "mercenary_data", mercenary_data);
                }
            }
            AddParam(hash_param, "status", status);
            this.RenderView(hash_param);
        }
    }
    
    public override IEnumerator action_close(Hashtable hash_param)
    {
        this.RenderView(hash_param);
        yield break;
    }
    
    private IEnumerator action_close_btn(Hashtable map)
    {
        this.RenderView(map);
        yield break;
    }
    
    private IEnumerator action_item_icon_btn(Hashtable map)
    {
        // Clicking the icon does the same as the stats button, forwarded through a broadcast with
        // an empty table.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_item_stats_btn"), new Hashtable());
        yield break;
    }
    
    private IEnumerator action_item_stats_btn(Hashtable map)
    {
        // The incoming map is cleared, so the view receives only the troop id and the dismiss
        // callback.
        ClearParam(map);
        AddParam(map, "troop_id", m_last_troop_id);
        AddParam(map, "dismiss_callback", MsgHelper.Action(m_cur_plugin, "action_dismiss_callback"));
        this.RenderView(map);
        yield break;
    }
    
    private IEnumerator action_dismiss_callback(Hashtable map)
    {
        // Status 0 returns to the Train window. Any other status, such as 1 set with mercenary
        // data, refreshes the MysteryShop mercenary list instead.
        if ((status == 0))
        {
            MsgManager.Broadcast(MsgHelper.Action("TrainTroops", "action_close"), new Hashtable());
            MsgManager.Broadcast(MsgHelper.Action("Train", "action_open"), new Hashtable());
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("TrainTroops", "action_close"), new Hashtable());
            MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_refresh_mercenary"), new Hashtable());
        }
        yield break;
    }
    
    private IEnumerator action_train_btn(Hashtable map)
    {
        if (map.ContainsKey("num_lb"))
        {
            // The label text becomes a long through CommaStringToLongValue and is then printed and
            // reparsed as an int, so a value above int.MaxValue makes int.Parse throw.
            this.m_train_num = int.Parse(Util.CommaStringToLongValue(((string)(map["num_lb"]))).ToString());
        }
        // When training is available, the count is validated and requested. Otherwise a full queue
        // gets the speed-up popup, and anything else gets a generic error.
        if (TrainModel.IsTrainAvailable(m_last_troop_id))
        {
            if ((m_train_num == 0))
            {
                this.SetErrorWindow(DocmData.GetErrorDesc(10009), 0);
                yield break;
            }
            TroopDetail detail = TrainModel.GetTroopDetail(m_last_troop_id);
            // When the count is above m_max_train_num, no request is sent; action_lack_btn gets
            // the count and opens the Resource window for the first unmet requirement.
            if ((detail.m_max_train_num < m_train_num))
            {
                Hashtable param = new Hashtable();
                param.Add("train_num", m_train_num);
                MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_lack_btn"), param);
                yield break;
            }
            MdNetParam mdnp = TrainModel.RequestTrainTroop(m_last_troop_id, m_train_num);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            int err_code = NetProtocol.GetErrCode(mdnp, true);
            if ((err_code != 0))
            {
                yield break;
            }
            // On success this window closes and Train reopens with status 2.
            MsgManager.Broadcast(MsgHelper.Action("TrainTroops", "action_close"), null);
            Hashtable hash_table = new Hashtable();
            hash_table.Add("status", 2);
            MsgManager.Broadcast(MsgHelper.Action("Train", "action_open"), hash_table);
        }
        else
        {
            // check if trooptrain full
            if (TrainModel.IsTrainMaxQueue(m_last_troop_id))
            {
                // A full queue opens a popup that offers a gem speed-up, priced by
                // SetMaxQueueErrorWindow.
                this.SetMaxQueueErrorWindow(DocmData.GetLabel(17030));
                yield break;
            }
            this.SetErrorWindow(DocmData.GetErrorDesc(10001), 0);
        }
    }
    
    private IEnumerator action_instant_train_btn(Hashtable map)
    {
        // Unlike action_train_btn, this reads "num_lb" unconditionally and leaves m_train_num
        // unchanged.
        int num = int.Parse(Util.CommaStringToLongValue(((string)(map["num_lb"]))).ToString());
        if ((num == 0))
        {
            this.SetErrorWindow(DocmData.GetErrorDesc(10009), 0);
            yield break;
        }
        // This request is built only so its "key5" value can be compared with GetConsumeRemind();
        // it is never sent here. Below the threshold the callback runs at once. Otherwise
        // MdUtil.ConsumeRemind shows label 16027 with the same callback and troop_num.
        MdNetParam mdnp = TrainModel.RequestInstantTrainTroop(m_last_troop_id, num, TrainTroopsView.s_need_resource);
        if (((int)(mdnp.m_params["key5"])) < GameData.GetConsumeRemind())
        {
            Hashtable hash_table = new Hashtable();
            hash_table.Add("troop_num", num);
            MsgManager.Broadcast(MsgHelper.Action("TrainTroops", "action_instant_train_btn_callback"), hash_table);
            yield break;
        }
        string _call_back = MsgHelper.Action("TrainTroops", "action_instant_train_btn_callback");
        Hashtable _call_back_param = new Hashtable();
        _call_back_param.Add("troop_num", num);
        string _content = DocmData.GetLabel(16027);
        MdUtil.ConsumeRemind(_call_back, _content, _call_back_param, string.Empty);
    }
    
    private IEnumerator action_instant_train_btn_callback(Hashtable hash_param)
    {
        // num falls back to 0 when troop_num is absent, and the zero check from
        // action_instant_train_btn is not repeated here.
        int num = 0;
        if (hash_param.Contains("troop_num"))
        {
            num = ((int)(hash_param["troop_num"]));
        }
        MdNetParam mdnp = TrainModel.RequestInstantTrainTroop(m_last_troop_id, num, TrainTroopsView.s_need_resource);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        if ((err_code != 0))
        {
            yield break;
        }
        MsgManager.Broadcast(MsgHelper.Action("TrainTroops", "action_close"), null);
        Hashtable hash_table = new Hashtable();
        hash_table.Add("status", 2);
        MsgManager.Broadcast(MsgHelper.Action("Train", "action_open"), hash_table);
    }
    
    private IEnumerator action_speed_up_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        TroopDetail detail = TrainModel.GetTroopDetail(m_last_troop_id);
        // The training running for this troop's function type supplies the action id that the
        // SpeedUp window acts on before it calls back.
        long action_id = TrainModel.GetTrainingByFunctionType(detail.m_attribute.m_function_type).m_action_id;
        hash_table.Add("action_id", action_id);
        hash_table.Add("action_callback", MsgHelper.Action(m_cur_plugin, "action_speed_up_callback"));
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), hash_table);
        yield break;
    }
    
    private IEnumerator action_speed_up_callback(Hashtable hash_param)
    {
        Hashtable _temp = new Hashtable();
        _temp.Add("troop_id", m_last_troop_id);
        // Train opens first and TrainTroops second, both with the same troop id, so this window
        // reloads fresh data on top.
        MsgManager.Broadcast(MsgHelper.Action("Train", "action_open"), _temp);
        MsgManager.Broadcast(MsgHelper.Action("TrainTroops", "action_open"), _temp);
        yield break;
    }
    
    private void SetMaxQueueErrorWindow(string content)
    {
        TroopDetail troop_detail = TrainModel.GetTroopDetail(m_last_troop_id);
        TroopTrain train = TrainModel.GetTrainingByFunctionType(troop_detail.m_attribute.m_function_type);
        ActionDetail action_detail = ActionModel.GetActionDetail(train.m_action_id, (int)ACTION_CATEGORY.TRAIN);
        // Remaining time is the action's end time minus the current game time, cast to int. For
        // example, an end of 1000 at time 940 gives 60 seconds for TimeToGem.
        int remained_seconds = ((int)((action_detail.m_time_end - TimerManager.GameTime())));
        m_cost_gems = DataUtil.TimeToGem(remained_seconds);
        Hashtable hash_param = new Hashtable();
        hash_param.Add("recommend_desc", content);
        hash_param.Add("speed_up_callback", MsgHelper.Action(m_cur_plugin, "action_train_pop_callback"));
        hash_param.Add("cost_gems", m_cost_gems);
        MsgManager.Broadcast(MsgHelper.Action("TroopTrainingPop", "action_open"), hash_param);
    }
    
    private IEnumerator action_train_pop_callback(Hashtable hash_param)
    {
        // This uses the same threshold rule as instant training: cheap speed-ups skip the
        // ConsumeRemind prompt.
        if ((m_cost_gems < GameData.GetConsumeRemind()))
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_train_pop_real_callback"), new Hashtable());
            yield break;
        }
        string _call_back = MsgHelper.Action(m_cur_plugin, "action_train_pop_real_callback");
        string _content = DocmData.GetLabel(16027);
        MdUtil.ConsumeRemind(_call_back, _content, new Hashtable(), string.Empty);
    }
    
    private IEnumerator action_train_pop_real_callback(Hashtable hash_param)
    {
        TroopDetail detail = TrainModel.GetTroopDetail(m_last_troop_id);
        TroopTrain train = TrainModel.GetTrainingByFunctionType(detail.m_attribute.m_function_type);
        // An action id of 0 skips the gem request, and the handler goes straight to retrying
        // training.
        if ((train.m_action_id != 0))
        {
            MdNetParam mdnp = ActionModel.RequestGemSpeedUp(train.m_action_id, m_cost_gems);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            int err_code = NetProtocol.GetErrCode(mdnp, true);
            if ((err_code != 0))
            {
                yield break;
            }
        }
        // No "num_lb" is passed, so action_train_btn retries with the count already held in
        // m_train_num.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_train_btn"), null);
    }
    
    private IEnumerator action_buy_btn(Hashtable hash_param)
    {
        Transform cur_button = ((Transform)(hash_param["button"]));
        // The count is the first parameter in the parent object's name. The price is count times
        // m_purple_price, so 5 troops at 20 each cost 100.
        List<string> param = Util.GetParamList(cur_button.parent.name);
        int num = int.Parse(param[0]);
        int price = (num * TrainModel.GetTroopBrief(m_last_troop_id).m_purple_price);
        MdNetParam net_param = MysteryShopModel.RequestTrainMercenary(m_last_troop_id, num, price);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param, true);
        if ((err_code == 0))
        {
            // The window closes and the mystery shop refreshes only on success; on an error code
            // the window stays open.
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_refresh_mercenary"), new Hashtable());
        }
    }
    
    /// <summary>
    /// Every caller in this class passes 0 for status.
    /// </summary>
    private void SetErrorWindow(string content, int status = 0)
    {
        Hashtable hash_param = new Hashtable();
        hash_param.Add("status", status);
        hash_param.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash_param);
    }
    
    public IEnumerator action_guide_btn(Hashtable map)
    {
        Transform tran = ((Transform)(map["button"]));
        // Parameters come from the object name four levels above the button: [0] is a type code,
        // [1] an id and [2] a level.
        List<string> param = Util.GetParamList(tran.parent.parent.parent.parent.name);
        int type = int.Parse(param[0]);
        int level = int.Parse(param[2]);
        // Codes 7 and 31 share one rule: level 0 gives BUILD, any other level gives BUILD_UP. Code
        // 8 gives ARSENAL and any other code gives -1, so the value first read from param[0] is
        // always replaced.
        switch (int.Parse(param[0]))
        {
            case 8:
                type = (int)QuestGuideType.ARSENAL;
                break;
            case 7:
                if ((level == 0))
                {
                    type = (int)QuestGuideType.BUILD;
                }
                else
                {
                    type = (int)QuestGuideType.BUILD_UP;
                }
                break;
            case 31:
                if ((level == 0))
                {
                    type = (int)QuestGuideType.BUILD;
                }
                else
                {
                    type = (int)QuestGuideType.BUILD_UP;
                }
                break;
            default:
                type = -1;
                break;
        }
        int id = int.Parse(param[1]);
        if (((type == (int)QuestGuideType.BUILD) 
                    || (type == (int)QuestGuideType.BUILD_UP)))
        {
            // For the two build types, the parsed id is treated as a building type and swapped for
            // that building's attribute id.
            BuildingAttribute ba = BuildingModel.GetBuildingAttrByType(id);
            id = ba.m_id;
        }
        if ((type == (int)QuestGuideType.BUILD))
        {
            // When the building has an upgrading position other than -1, the guide type becomes
            // the raw value 150.
            int building_pos = BuildingModel.GetUpgradingBuildingPos(id);
            if ((building_pos != -1))
            {
                type = 150;
            }
        }
        Hashtable hash_table = new Hashtable();
        hash_table.Add("quest_guide_type", type);
        hash_table.Add("id", id);
        MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_open"), hash_table);
        // The quest guide is opened before this window closes.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }
    
    public IEnumerator action_lack_btn(Hashtable map)
    {
        // num stays 1 when the map has no train_num, as when the button is clicked directly rather
        // than reached from action_train_btn.
        int num = 1;
        if (map.ContainsKey("train_num"))
        {
            num = ((int)(map["train_num"]));
        }
        TroopDetail detail = TrainModel.GetTroopDetail(m_last_troop_id);
        for (int i = 0; (i < detail.m_requirement.Count); i++)
        {
            Requirement requirement = detail.m_requirement[i];
            // Each requirement is rechecked for num troops. The first unmet one opens the Resource
            // window with its m_id, and the loop stops there, so at most one window opens.
            requirement = TrainModel.UpdateRequirementMeet(requirement, num);
            if ((requirement.m_meeted == false))
            {
                Hashtable param = new Hashtable();
                param.Add("status", requirement.m_id);
                param.Add("resource_callback", MsgHelper.Action(m_cur_plugin, "action_resource_callback"));
                MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), param);
                break;
            }
        }
        yield break;
    }
    
    private IEnumerator action_resource_callback(Hashtable map)
    {
        Hashtable _temp = new Hashtable();
        _temp.Add("troop_id", m_last_troop_id);
        // Reopening with the same troop id reloads the requirement data once the Resource window
        // calls back.
        MsgManager.Broadcast(MsgHelper.Action("TrainTroops", "action_open"), _temp);
        yield break;
    }
    
    private IEnumerator action__d_requirement_item(Hashtable map)
    {
        Transform button = ((Transform)(map["button"]));
        // The index comes from the button's own name and selects the requirement directly, with no
        // met check. A name with no parameters does nothing.
        List<string> param_list = Util.GetParamList(button.name);
        if ((param_list.Count > 0))
        {
            int index = int.Parse(param_list[0]);
            TroopDetail detail = TrainModel.GetTroopDetail(m_last_troop_id);
            Requirement requir = detail.m_requirement[index];
            Hashtable hash_param = new Hashtable();
            hash_param.Add("status", requir.m_id);
            hash_param.Add("resource_callback", MsgHelper.Action(m_cur_plugin, "action_resource_callback"));
            MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), hash_param);
        }
        yield break;
    }
    
    private IEnumerator action_ui_mask(Hashtable map)
    {
        // A mask click goes through action_close_btn, which re-renders with an empty table.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close_btn"), new Hashtable());
        yield break;
    }
}
