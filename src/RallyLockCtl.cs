/*
 * Offers ways to lock a rally slot, using a private or a public unlock item. action_open reads the
 * callback message name, battle side, main action id and a hashtable to forward, then fetches both
 * unlock items and adds them for the view. Each of the four buttons sends RequestRallyBuySlot with
 * a different combination of use type, item and lock reason. The two private buttons first refuse
 * with an error dialog when a private slot already exists. On success a button closes the window
 * and broadcasts the stored callback with the stored hashtable. On failure the window stays open.
 * All buttons read fields set in action_open, so it must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RallyLockCtl : WindowBaseCtl
{
    int m_side = (int)BATTLE_SIDE_TYPE.BATTLE_SIDE_NULL;
    string m_call_back = string.Empty;

    /// <summary>
    /// -1 until action_open sets it from "main_action".
    /// </summary>
    long m_main_action = -1;
    Item m_private_item = new Item();
    Item m_public_item = new Item();
    /// <summary>
    /// Caller-supplied table, passed through unchanged to the callback message.
    /// </summary>
    Hashtable m_hash = new Hashtable();

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // All four keys are required. A missing "side" or "main_action" fails on unboxing.
        m_call_back = (string)hash_param["m_call_back"];
        m_side = (int)hash_param["side"];
        m_main_action = (long)hash_param["main_action"];
        m_hash = (Hashtable)hash_param["m_hash"];

        // Both items are fetched fresh on each open, so the owned counts and prices shown are
        // current for that open.
        m_private_item = RallyWarModel.GetPrivateUnLockItem();
        m_public_item = RallyWarModel.GetPublicUnLockItem();

        AddParam(hash_param, "private_item", m_private_item);
        AddParam(hash_param, "public_item", m_public_item);
        
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("RallyLock", "action_close"), null);
        yield break;
    }


    public IEnumerator action_private_btn(Hashtable hash_param)
    {
        MdNetParam param = null;
        //先判断 该大营插槽中是否有个人插槽
        if (RallyWarModel.HasPrivateSlot(m_main_action, m_side))
        {
            // When a private slot already exists, an error dialog with the main-action-lock
            // message is shown and no request is sent.
            Hashtable err_param = new Hashtable();
            err_param.Add("status", (int)ErrDialog.ERROR_STATUS);
            err_param.Add("content", DocmData.GetErrorDesc((int)ServerError.ERROR_MAIN_ACTION_LOCK));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
            yield break;
        }

        //请求协议
        param = RallyWarModel.RequestRallyBuySlot(m_main_action,
                                                    (int)USE_TYPE.USE_KIND,
                                                    m_private_item.m_id,
                                                    m_private_item.m_price,
                                                    (int)LOCK_REASON.LOCK_REASON_SELF,
                                                    m_side);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);
        // Any non-zero code returns without closing, so the player can try again.
        if (err_code != 0)
        {
            yield break;
        }
        MsgManager.Broadcast(MsgHelper.Action("RallyLock", "action_close"), null);
        // The caller learns of success through its own message, receiving the same table it passed
        // in.
        MsgManager.Broadcast(m_call_back, m_hash);
        
    }

    public IEnumerator action_unlock_btn(Hashtable hash_param)
    {
        MdNetParam param = null;
        // Same guard as the private button: an existing private slot shows the error dialog
        // instead of sending a request.
        if (RallyWarModel.HasPrivateSlot(m_main_action, m_side))
        {
            Hashtable err_param = new Hashtable();
            err_param.Add("status", (int)ErrDialog.ERROR_STATUS);
            err_param.Add("content", DocmData.GetErrorDesc((int)ServerError.ERROR_MAIN_ACTION_LOCK));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
            yield break;
        }
        // Buy-and-use variant: the request uses BUY_AND_USE_KIND with the private item and the
        // self lock reason.
        param = RallyWarModel.RequestRallyBuySlot(m_main_action,
                                                 (int)USE_TYPE.BUY_AND_USE_KIND,
                                                 m_private_item.m_id,
                                                 m_private_item.m_price,
                                                 (int)LOCK_REASON.LOCK_REASON_SELF,
                                                 m_side);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);
        if (param.m_err_code != 0)
        {
            yield break;
        }

        MsgManager.Broadcast(MsgHelper.Action("RallyLock", "action_close"), null);
        MsgManager.Broadcast(m_call_back, m_hash);
        
    }

    /// <summary>
    /// Public paths have no private-slot check. They use the public item with the public lock
    /// reason.
    /// </summary>
    public IEnumerator action_public_btn(Hashtable hash_param)
    {
        //请求协议
        MdNetParam param = RallyWarModel.RequestRallyBuySlot(m_main_action,
                                                 (int)USE_TYPE.USE_KIND,
                                                 m_public_item.m_id,
                                                 m_public_item.m_price,
                                                 (int)LOCK_REASON.LOCK_REASON_PUBLIC,
                                                 m_side);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);
        if (err_code != 0)
        {
            yield break;
        }
        MsgManager.Broadcast(MsgHelper.Action("RallyLock", "action_close"), null);
        MsgManager.Broadcast(m_call_back, m_hash);
    }

    /// <summary>
    /// Buy-and-use variant of the public lock, for when the item is not owned.
    /// </summary>
    public IEnumerator action_buy_btn(Hashtable hash_param)
    {
        MdNetParam param = null;
        //请求协议
        param = RallyWarModel.RequestRallyBuySlot(m_main_action,
                                                 (int)USE_TYPE.BUY_AND_USE_KIND,
                                                 m_public_item.m_id,
                                                 m_public_item.m_price,
                                                 (int)LOCK_REASON.LOCK_REASON_PUBLIC,
                                                 m_side);
        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);
        if (err_code != 0)
        {
            yield break;
        }
        MsgManager.Broadcast(MsgHelper.Action("RallyLock", "action_close"), null);
        // Same success path as the other buttons: close, then notify the caller.
        MsgManager.Broadcast(m_call_back, m_hash);
    }
}
