/*
 * Shows a list of items that speed up, buff or recall a march, and buys or uses the one the player
 * picks. The "status" passed to action_open picks the item source, and the same choice is rebuilt
 * on refresh. Buy and use both build a network request. If the item needs confirmation, the
 * request is parked in m_last_param and an Error dialog calls back into action_confirm_use.
 * Otherwise the request is sent at once. A successful send refreshes troop capacity in recall mode
 * (status 1) and then closes the window, which fires the optional close callback once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarchEffectCtl : WindowBaseCtl
{
    /// <summary>
    /// Request waiting for confirmation, written by the buy and use paths and sent by
    /// action_confirm_use; a later request that also needs confirmation replaces it.
    /// </summary>
    private MdNetParam m_last_param = null;
    private List<Item> item_list = new List<Item>();
    /// <summary>
    /// Item-source mode set on open: 2 march buffs, 0 function-44 items, 1 function-110 items; the
    /// default -1 matches no case.
    /// </summary>
    int status = -1;
    /// <summary>
    /// Message name to broadcast on close; empty means nothing is broadcast.
    /// </summary>
    private string m_close_callback = string.Empty;

    #region WindowBaseCtl
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        status = (int)hash_param["status"];
        // A status outside 0–2 leaves item_list as it was, which on first open is the empty list
        // from the field initializer.
        switch (status)
        {
            case 2:
                item_list = MarchSelectModel.GetMarchBuffItemList();
                break;
            case 0:
                //特种道具行军加速
                item_list = ItemModel.GetItemsByFunction(44);
                break;
            case 1:
                //召回
                item_list = ItemModel.GetItemsByFunction(110);
                break;
        }

        if (hash_param.Contains("close_callback"))
        {
            m_close_callback = (string)hash_param["close_callback"];
        }

        // The cast above requires "status" to be present and boxed as int; the values are written
        // back so the view gets the same keys as on refresh.
        AddParam(hash_param, "status", status);
        AddParam(hash_param, "item_list", item_list);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        //回调
        if (!string.IsNullOrEmpty(m_close_callback))
        {
            MsgManager.Broadcast(m_close_callback);
        }

        // Cleared after broadcasting so a second close does not fire the callback again until a
        // new open supplies one.
        m_close_callback = string.Empty;

        RenderView(hash_param);
        yield break;
    }

    #endregion

    #region private

    //刷新道具列表和需求量
    private IEnumerator action_refresh_item_list(Hashtable hash_param)
    {
        bool re_pos = false;
        // re_pos defaults to false when the caller omits it, and is passed on to the view.
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        // Same source choice as action_open, so a refresh shows current counts for the mode the
        // window was opened in.
        switch (status)
        {
            case 2:
                item_list = MarchSelectModel.GetMarchBuffItemList();
                break;
            case 0:
                //特种道具行军加速
                item_list = ItemModel.GetItemsByFunction(44);
                break;
            case 1:
                //召回
                item_list = ItemModel.GetItemsByFunction(110);
                break;
        }

        AddParam(hash_param, "status", status);
        AddParam(hash_param, "item_list", item_list);
        AddParam(hash_param, "re_pos", re_pos);

        RenderView(hash_param);

        yield break;
    }

    private IEnumerator action_close_btn(Hashtable map)
    {
        // Closing goes through the broadcast path rather than calling action_close directly, so it
        // takes the same route as every other close here.
        MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_close"), new Hashtable());
        yield break;
    }

    private IEnumerator action_buy_btn(Hashtable map)
    {
        Transform button = (Transform)map["button"];
        // The item id is read from the name of the button's great-grandparent, split by
        // Util.GetParamList; element 1 must be an integer or int.Parse throws.
        List<string> param = Util.GetParamList(button.parent.parent.parent.name);

        ClearParam(map);

        int item_id = int.Parse(param[1]);

        // A price below the remind threshold buys straight away through the callback. A price
        // equal to or above it goes through MdUtil.ConsumeRemind with label 16023 and the same
        // callback and item id.
        if (ItemModel.GetItemNowPrice(item_id) < GameData.GetConsumeRemind())
        {
            Hashtable hash_param = new Hashtable();
            hash_param.Add("item_id", item_id);

            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_buy_btn_callback"), hash_param);
        }
        else
        {
            string call_back = MsgHelper.Action(m_cur_plugin, "action_buy_btn_callback");
            string content = DocmData.GetLabel(16023);

            Hashtable hash_param = new Hashtable();
            hash_param.Add("item_id", item_id);

            MdUtil.ConsumeRemind(call_back, content, hash_param);
        }

        yield break;
    }

    //购买回调
    private IEnumerator action_buy_btn_callback(Hashtable map)
    {
        int item_id = 0;
        // item_id stays 0 if the key is missing, and that 0 is still passed to ItemModel.
        if (map.Contains("item_id"))
        {
            item_id = (int)map["item_id"];
        }

        string notice_str = string.Empty;
        // The request is built before the confirmation check, so the confirm path can send exactly
        // this request later.
        MdNetParam net_param = ItemModel.ItemBuyUse(item_id, ItemModel.GetItemNowPrice(item_id));
        //判断弹出提示
        if (ItemModel.NeedConfirm(item_id, ref notice_str))
        {
            // Parked for action_confirm_use; the Error dialog's ok callback sends it and its
            // cancel callback does nothing.
            m_last_param = net_param;

            Hashtable err_param = new Hashtable();
            err_param.Add("status", 1);
            err_param.Add("content", notice_str);
            err_param.Add("ok_callback", MsgHelper.Action("MarchEffect", "action_confirm_use"));
            err_param.Add("cancel_callback", MsgHelper.Action("MarchEffect", "action_cancel"));

            yield return MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
            // Only error code 0 counts as success; on any other code the window stays open and
            // nothing is refreshed.
            if (NetProtocol.GetErrCode(net_param) == 0)
            {
                // In recall mode (status 1) the march selection screen is told to refresh troop
                // capacity before this window closes.
                if (status == 1)
                {
                    MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_refresh_troop_capacity"), new Hashtable());
                }

                MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_close"), new Hashtable());
            }
        }
    }

    private IEnumerator action_use_btn(Hashtable map)
    {
        Transform button = (Transform)map["button"];
        List<string> param = Util.GetParamList(button.parent.parent.parent.name);

        ClearParam(map);

        int item_id = int.Parse(param[1]);

        string notice_str = string.Empty;
        // Same flow as the buy callback, but the request comes from ItemModel.ItemUse and has no
        // price.
        MdNetParam net_param = ItemModel.ItemUse(item_id);
        //判断弹出提示
        if (ItemModel.NeedConfirm(item_id, ref notice_str))
        {
            m_last_param = net_param;

            Hashtable err_param = new Hashtable();
            err_param.Add("status", 1);
            err_param.Add("content", notice_str);
            err_param.Add("ok_callback", MsgHelper.Action("MarchEffect", "action_confirm_use"));
            err_param.Add("cancel_callback", MsgHelper.Action("MarchEffect", "action_cancel"));

            yield return MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
            if (NetProtocol.GetErrCode(net_param) == 0)
            {
                if (status == 1)
                {
                    MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_refresh_troop_capacity"), new Hashtable());
                }

                MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_close"), new Hashtable());
            }
        }
    }

    private IEnumerator action_confirm_use(Hashtable param)
    {
        // Sends whichever request was parked last by the buy or use path, then applies the same
        // success handling as a direct send.
        yield return StartCoroutine(NetProtocol.SyncRequest(m_last_param));
        if (NetProtocol.GetErrCode(m_last_param) == 0)
        {
            if (status == 1)
            {
                MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_refresh_troop_capacity"), new Hashtable());
            }

            MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_close"), new Hashtable());
        }
    }

    /// <summary>
    /// Target of the dialog's cancel callback; the parked request stays in m_last_param until it is
    /// replaced.
    /// </summary>
    private IEnumerator action_cancel(Hashtable param)
    {
        yield break;
    }
    #endregion
}
