/*
 * Runs a small purchase or speed-up window whose mode comes from the "status" value passed at
 * open. action_open resets its fields, reads the open parameters, forces the quantity to at least
 * 1, and writes status, item, item_num and cost_gems back into hash_param before RenderView hands
 * it to the view. The buy button sends a request sized by quantity and closes the window on
 * success, then fires the caller's callback message and, after it, the begin-task message. The
 * instant button may go through a gem-spend confirmation first; its callback sends the speed-up
 * request and then refreshes either the Destroy plugin or the plugin named at open. The button
 * handlers read the fields set in action_open, so the window must be opened before any button is
 * used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QueueAddCtl : WindowBaseCtl
{
    //额外的
    int item_num = 0;
    int cost_gems = 0;
    long action_id = 0;
    /// <summary>
    /// Filled from the "type" key. After a successful speed-up it decides which plugin gets the
    /// refresh messages.
    /// </summary>
    bool destory_type = false;
    /// <summary>
    /// Unlike most fields, item and m_plugin_name are not reset in action_open, so when the key is
    /// missing they keep the value from the previous open.
    /// </summary>
    Item item = new Item();
    int status = (int)ItemStatus.ITEM_STATUS_NULL;

    string m_call_back = string.Empty;
    string m_plugin_name = string.Empty;
    string m_begin_task = string.Empty;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        // Let the base window open first, then clear the per-open state so values from an earlier
        // open do not leak into this one.
        yield return StartCoroutine(base.action_open(hash_param));
        m_call_back = string.Empty;
        m_begin_task = string.Empty;
        cost_gems = 0;
        item_num = 0;
        action_id = 0;
        destory_type = false;
        status = (int)ItemStatus.ITEM_STATUS_NULL;

        if (hash_param.ContainsKey("status"))
        {
            status = (int)hash_param["status"];
        }
        if (hash_param.ContainsKey("item"))
        {
            item = (Item)hash_param["item"];
        }
        // The resolved item is written back into hash_param so the view can read it even when the
        // caller passed no "item".
        AddParam(hash_param, "item", item);
        if (hash_param.ContainsKey("item_num"))
        {
            item_num = (int)hash_param["item_num"];
        }
        // Zero or negative counts become 1. For example, a caller passing 0 is charged for one
        // item, not for nothing.
        if (item_num < 1)
        {
            item_num = 1;
        }
        if (hash_param.ContainsKey("cost_gems"))
        {
            cost_gems = (int)hash_param["cost_gems"];
        }
        if (hash_param.ContainsKey("action_id"))
        {
            action_id = (long)hash_param["action_id"];
        }
        if (hash_param.ContainsKey("type"))
        {
            destory_type = (bool)hash_param["type"];
        }
        if (hash_param.ContainsKey("call_back"))
        {
            m_call_back = (string)hash_param["call_back"];
        }
        if (hash_param.ContainsKey("plugin_name"))
        {
            m_plugin_name = (string)hash_param["plugin_name"];
        }
        if (hash_param.ContainsKey("begin_task"))
        {
            m_begin_task = (string)hash_param["begin_task"];
        }


        AddParam(hash_param, "status", status);
        AddParam(hash_param, "item_num", item_num);
        // cost_gems is always added, because the view casts hash_param["cost_gems"] without
        // checking for the key.
        AddParam(hash_param, "cost_gems", cost_gems);

        RenderView(hash_param);
    }
    public override IEnumerator action_close(Hashtable hash_param)
    {
        // Closing only re-renders with the incoming parameters. Field state is cleared on the next
        // open, not here.
        RenderView(hash_param);
        yield break;
    }
    IEnumerator action_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("QueueAdd", "action_close"), null);
        yield break;
    }
    IEnumerator action_buy_btn(Hashtable map)
    {
        MdNetParam mdnp = null;
        // Both values scale with the count. With item_num 3, m_price 100 and m_function_last_time
        // 3600, the request gets 300 and 10800. Both products are int arithmetic.
        mdnp = ItemModel.ActiveSecondBuild(item_num * item.m_price, item_num * item.m_function_last_time);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int error_code = NetProtocol.GetErrCode(mdnp);

        if (0 == error_code)
        {
            // Only a zero error code gets here. On any other code nothing is broadcast and the
            // window stays open.
            TipModel.AddTips(null);

            MsgManager.Broadcast(MsgHelper.Action("QueueAdd", "action_close"), null);
            // The begin-task message is nested inside this check, so it is sent only when a
            // callback was also given, and always after it.
            if (m_call_back != string.Empty)
            {
                MsgManager.Broadcast(m_call_back, new Hashtable());
                if(m_begin_task != string.Empty)
                {
                    MsgManager.Broadcast(m_begin_task, new Hashtable());
                }
                
            }
            
        }
    }

    IEnumerator action_instant_btn(Hashtable map)
    {
        // A cost below the remind threshold skips confirmation and goes straight to the callback.
        // For example, with a threshold of 50, a cost of 20 goes direct, while a cost of 50 or
        // more asks first.
        if (cost_gems < GameData.GetConsumeRemind())
        {
            //跳转回调
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_instant_btn_callback"), new Hashtable());
            yield break;
        }
        //二次消耗确认
        string callback = MsgHelper.Action(m_cur_plugin, "action_instant_btn_callback");
        string content = DocmData.GetLabel(16028); //"使用道具会消耗%1宝石，确认继续吗？"
        // The confirmation gets this controller's own callback message name, so
        // action_instant_btn_callback is what runs from that dialog.
        MdUtil.ConsumeRemind(callback, content, new Hashtable(), string.Empty);

    }

    IEnumerator action_instant_btn_callback(Hashtable map)
    {
        //发送加速命令
        MdNetParam mdnp = ActionModel.RequestGemSpeedUp(action_id, cost_gems);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp);
        // On failure the window stays open and no plugin is refreshed.
        if (err_code != 0)
        {
            yield break;
        }
        TipModel.AddTips(null);

        MsgManager.Broadcast(MsgHelper.Action("QueueAdd", "action_close"), null);

        // A true type flag routes the refresh to the Destroy plugin. Otherwise it goes to whatever
        // plugin name was given at open, which may be empty if none was ever passed.
        if (destory_type)
        {
            MsgManager.Broadcast(MsgHelper.Action("Destroy", "action_refresh_status"), new Hashtable());
            MsgManager.Broadcast(MsgHelper.Action("Destroy", "action_can_destory_btn"), null);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action(m_plugin_name, "action_refresh_call_back"), null);
            MsgManager.Broadcast(MsgHelper.Action(m_plugin_name, "action_upgrade_btn"), null);
        }

    }

}
