/*
 * Drives the window for healing one wounded troop type. action_open records the troop id, loads
 * that troop's wounded brief and detail from HospitalModel and renders them, and every later
 * handler reuses the stored id. Healing goes one of two ways: through a chain of local checks and
 * an awaited network request, or paid instantly after an optional cost confirmation. On success
 * both paths close this window and reopen Hospital with status 2. When the heal queue is full, a
 * speed-up popup opens; its gem cost is kept in a field so the callback can pay that amount and
 * then retry the normal heal with the last count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//医院-治疗
public class HospitalHealCtl : WindowBaseCtl
{
    /// <summary>
    /// Last heal count parsed from num_lb. It persists between calls, so a broadcast of
    /// action_heal_btn without num_lb reuses it.
    /// </summary>
    int m_heal_num = 0;
    /// <summary>
    /// Gem cost computed when the queue-full popup opens and spent later by
    /// action_train_pop_callback.
    /// </summary>
    int m_cost_gems = 0;
    /// <summary>
    /// Troop id of the open window; -1 until action_open receives a troop_id.
    /// </summary>
    int m_last_troop_id = -1;
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }


        // Without troop_id nothing is loaded or rendered, and m_last_troop_id keeps its previous
        // value.
        if (hash_param.ContainsKey("troop_id"))
        {
            m_last_troop_id = (int)hash_param["troop_id"];
            TroopWoundedBrief wounded_brief = HospitalModel.GetWoundedBrief(m_last_troop_id);
            AddParam(hash_param, "brief", wounded_brief);
            TroopDetail wounded_detail = HospitalModel.GetWoundedDetail(m_last_troop_id);
            AddParam(hash_param, "detail", wounded_detail);
            RenderView(hash_param);
        }
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_close_btn(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    IEnumerator action_item_icon_btn(Hashtable map)
    {
        // Goes through the message manager to action_stats_btn, which rebuilds the params with
        // only the stored troop id.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_stats_btn"), new Hashtable());
        yield break;
    }
    IEnumerator action_stats_btn(Hashtable map)
    {
        // Clears the incoming params so the render receives just troop_id.
        ClearParam(map);

        AddParam(map, "troop_id", m_last_troop_id);
        RenderView(map);
        yield break;
    }

    IEnumerator action_heal_btn(Hashtable map)
    {
        if (map.ContainsKey("num_lb"))
        {
            // The label text may contain commas, so it is converted to a long before parsing as
            // int; for example "1,200" becomes 1200.
            m_heal_num = int.Parse(Util.CommaStringToLongValue((string)map["num_lb"]).ToString());
        }

        TroopDetail troop_detail = HospitalModel.GetWoundedDetail(m_last_troop_id);

        // Checks run in a fixed order: over the trainable maximum, zero count, full queue, then
        // heal availability. The first failure opens its own window and ends the handler; going
        // over the maximum starts the lacking-resource flow with the requested count.
        if (m_heal_num > troop_detail.m_max_train_num)
        {
            Hashtable param = new Hashtable();
            param.Add("heal_num",m_heal_num);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_lack_btn"),param);
            yield break;
        }

        if (m_heal_num == 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10009));
            yield break;
        }

        if (HospitalModel.IsHealMaxQueue())
        {
            SetMaxQueueErrorWindow(DocmData.GetLabel(24035));
            yield break;
        }

        if (!HospitalModel.IsHealAvailable())
        {
            SetErrorWindow(DocmData.GetErrorDesc(10043));	
            yield break;
        }

        MdNetParam mdnp = HospitalModel.RequestTroopHeal(m_last_troop_id, m_heal_num);
        // The request is awaited; a nonzero error code ends the handler and leaves this window
        // open.
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        if (NetProtocol.GetErrCode(mdnp,true) != 0)
        {
            yield break;
        }

        MsgManager.Broadcast(MsgHelper.Action("HospitalHeal", "action_close"));

        Hashtable hash_table = new Hashtable();
        hash_table.Add("status",2);
        MsgManager.Broadcast(MsgHelper.Action("Hospital", "action_open"),hash_table);
        yield break;
    }

    IEnumerator action_instant_heal_btn(Hashtable map)//用钻石治疗
    {
        // Unlike action_heal_btn, num_lb is read without a presence check and the count is not
        // stored in m_heal_num.
        int heal_troop_num = int.Parse(Util.CommaStringToLongValue((string)map["num_lb"]).ToString());

        if (heal_troop_num == 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10009));
            yield break;
        }

        MdNetParam mdnp = HospitalModel.RequestInstantTroopHeal(m_last_troop_id, heal_troop_num);
        // The request is built here only to read its key5 value. Below GameData.GetConsumeRemind()
        // the confirmation is skipped and the callback is broadcast directly; otherwise
        // MdUtil.ConsumeRemind shows label 16028 and sends the same count to that callback on
        // confirmation.
        if ((int)mdnp.m_params["key5"] < GameData.GetConsumeRemind())
        {
            Hashtable hash_param = new Hashtable();
            hash_param.Add("troop_num", heal_troop_num);
            MsgManager.Broadcast(MsgHelper.Action("HospitalHeal", "action_instant_heal_btn_callback"),hash_param);
            yield break;
        }

        string call_back = MsgHelper.Action("HospitalHeal", "action_instant_heal_btn_callback");
        Hashtable call_back_param = new Hashtable();
        call_back_param.Add("troop_num", heal_troop_num);
        string content = DocmData.GetLabel(16028);
        MdUtil.ConsumeRemind(call_back, content, call_back_param);
        yield break;
    }

    IEnumerator action_instant_heal_btn_callback(Hashtable hash_param)
    {
        int heal_troop_num = 0;
        if (hash_param.Contains("troop_num"))
        {
            heal_troop_num = (int)hash_param["troop_num"];
        }
        // A fresh request is built from the passed count; if troop_num is missing, 0 is sent.
        MdNetParam mdnp = HospitalModel.RequestInstantTroopHeal(m_last_troop_id, heal_troop_num);

        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }

        MsgManager.Broadcast(MsgHelper.Action("HospitalHeal", "action_close"));

        Hashtable hash_table = new Hashtable();
        hash_table.Add("status", 2);
        MsgManager.Broadcast(MsgHelper.Action("Hospital", "action_open"), hash_table);
        yield break;
    }

    IEnumerator action_speed_up_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        // The speed-up window gets the current healing action and returns to
        // action_speed_up_callback when done.
        long action_id = HospitalModel.GetHealingBreif().m_action_id;
        hash_table.Add("action_id", action_id);
        hash_table.Add("action_callback", MsgHelper.Action(m_cur_plugin, "action_speed_up_callback"));
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), hash_table);

        yield break;
    }

    IEnumerator action_speed_up_callback(Hashtable hash_param)
    {
        Hashtable temp_hash_table = new Hashtable();
        temp_hash_table.Add("troop_id", m_last_troop_id);
        // Refreshes both the Hospital window and this window for the same troop.
        MsgManager.Broadcast(MsgHelper.Action("Hospital", "action_open"), temp_hash_table);
        MsgManager.Broadcast(MsgHelper.Action("HospitalHeal", "action_open"), temp_hash_table);
        yield break;
    }

    private void SetMaxQueueErrorWindow(string content)
    {
        TroopHealBrief brief = HospitalModel.GetHealingBreif();
        ActionDetail action_detail = ActionModel.GetActionDetail(brief.m_action_id, 4);
        // Remaining time is the healing action's end minus the current game time, cast to int.
        // DataUtil.TimeToGem turns it into gems, and the result is stored so the popup's callback
        // pays exactly the quoted amount.
        int left_time = (int)(action_detail.m_time_end - TimerManager.GameTime());

        m_cost_gems = DataUtil.TimeToGem(left_time);

        Hashtable param = new Hashtable();
        param.Add("recommend_desc", content);
        param.Add("speed_up_callback", MsgHelper.Action(m_cur_plugin, "action_train_pop_callback"));
        param.Add("cost_gems", m_cost_gems);
        MsgManager.Broadcast(MsgHelper.Action("TroopTrainingPop", "action_open"), param);
    }

    IEnumerator action_train_pop_callback(Hashtable hash_param)
    {
        TroopHealBrief brief = HospitalModel.GetHealingBreif();
        // With no healing action the speed-up request is skipped. Unless that request fails,
        // action_heal_btn is then broadcast without num_lb, so it retries with the stored
        // m_heal_num.
        if (brief.m_action_id != 0)
        {
            MdNetParam mdnp = ActionModel.RequestGemSpeedUp(brief.m_action_id, m_cost_gems);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

            int err_code = NetProtocol.GetErrCode(mdnp, true);

            if (err_code != 0)
            {
                yield break;
            }
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_heal_btn"));
    }

    /// <summary>
    /// Opens the shared Error window with the given text and status, which defaults to 0.
    /// </summary>
    private void SetErrorWindow(string content, int status = 0)//error
    {
        Hashtable action_errors = new Hashtable();
        action_errors.Add("status", status);
        action_errors.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), action_errors);
    }

    public IEnumerator action_lack_btn(Hashtable map)
    {
        // Falls back to a count of 1 when heal_num is absent.
        int heal_num = 1;
        if (map.ContainsKey("heal_num"))
        {
            heal_num = (int)map["heal_num"];
        }

        TroopDetail detail = HospitalModel.GetWoundedDetail(m_last_troop_id);

        for (int i = 0; i < detail.m_requirement.Count; i++)
        {
            Requirement requirement = detail.m_requirement[i];
            // Each requirement is re-evaluated for the requested count. Only the first unmet one
            // opens the Resource window, whose callback reopens this window for the same troop.
            requirement = HospitalModel.UpdateRequirementMeet(requirement, heal_num);
            if (!requirement.m_meeted)
            {
                Hashtable param = new Hashtable();
                param.Add("status",requirement.m_id);
                param.Add("resource_callback",MsgHelper.Action(m_cur_plugin,"action_resource_callback"));

                MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), param);

                break;
            }
        }
        yield break;
    }
    IEnumerator action_resource_callback(Hashtable map)
    {
        Hashtable temp_hash_table = new Hashtable();
        temp_hash_table.Add("troop_id", m_last_troop_id);
        MsgManager.Broadcast(MsgHelper.Action("HospitalHeal", "action_open"), temp_hash_table);
        yield break;
    }

    IEnumerator action__d_resource_item(Hashtable map)
    {
        Transform button =	(Transform)map["button"];
	
	    // The clicked button's name carries parameters; the first is an index into the troop's
	    // requirement list.
	    List<string> param_list = Util.GetParamList(button.name);
	
	    if (param_list.Count > 0)
	    {
		    int index = int.Parse(param_list[0]);
		    TroopDetail detail = HospitalModel.GetWoundedDetail(m_last_troop_id);
            Requirement requir = detail.m_requirement[index];
            Hashtable hash_param = new Hashtable();
            hash_param.Add("status",requir.m_id);
            hash_param.Add("resource_callback",MsgHelper.Action(m_cur_plugin,"action_resource_callback"));
            MsgManager.Broadcast(MsgHelper.Action("Resource","action_open"), hash_param);
	    }
        yield break;
    }

    IEnumerator action_black_bg(Hashtable map)
    {
        // A click on the background closes this window through its own action_close.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"));
        yield break;
    }

}
