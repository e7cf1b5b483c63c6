/*
 * Controls the buff window: each action_ coroutine handles one button or message, rebuilds the
 * shared parameter table with ClearParam and AddParam, and hands it to RenderView. Opening gathers
 * the buff brief list and the current advert. Clicking a list item loads one buff's detail, and
 * the item buttons use, or buy and use, an item through NetProtocol before asking for the detail
 * to be refreshed. m_buff_type carries the buff chosen in the list into later detail refreshes and
 * the manor button. m_last_param holds a prepared request while a confirmation dialog is open,
 * until action_confirm_use sends it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffCtl : WindowBaseCtl
{
    /// <summary>
    /// Request built by a use or buy path and held until the player confirms; action_cancel leaves
    /// it unsent.
    /// </summary>
    MdNetParam m_last_param;

    /// <summary>
    /// Buff id parsed from the clicked list item; later detail refreshes and the manor button reuse
    /// it.
    /// </summary>
    int m_buff_type;

    public IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));

        // Routes adv_data_refresh messages to this plugin's action_refresh_adv_window.
        MsgManager.AddListener(MsgHelper.Action("refresh", "adv_data_refresh"), 
            MsgHelper.Action(m_cur_plugin, "action_refresh_adv_window"));
    }

    /////////////////////////////////////////////////////////////////

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        AddParam(hash_param, "buff_brief_list", BuffInfoModel.GetBuffBriefList());

        // adv
        AdvDetail adv_detail = AdvModel.GetAdvDetail();

        // refresh_adv defaults to true; false makes the view keep its current advert and skip
        // re-broadcasting action_set_adv_info.
        bool refresh_adv = true;
        if (hash_param.ContainsKey("refresh_adv"))
            refresh_adv = (bool)hash_param["refresh_adv"];

        AddParam(hash_param, "refresh_adv", refresh_adv);

        AddParam(hash_param, "adv_detail", adv_detail);

        // render view
        RenderView(hash_param);
    }

    /////////////////////////////////////////////////////////////////

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);

        RenderView(hash_param);

        yield break;
    }

    IEnumerator action_refresh_buff_list(Hashtable hash_param)
    {
        ClearParam(hash_param);

        // re_pos defaults to true; the detail page's back button sends false.
        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
            re_pos = (bool)hash_param["re_pos"];

        AddParam(hash_param, "buff_brief_list", BuffInfoModel.GetBuffBriefList());

        AddParam(hash_param, "re_pos", re_pos);

        // render view
        RenderView(hash_param);

        yield break;
    }

    IEnumerator action_buff_list_page_back_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        MsgManager.Broadcast(MsgHelper.Action("Buff", "action_close"), new Hashtable());

        yield break;
    }

    IEnumerator action__d__d_buff_normal_list_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];

        // The row name begins with two params written by BuffView: the buff id, and a flag that is
        // 0 for manor buffs and 1 otherwise.
        List<string> param = Util.GetParamList(button.name);
        // manor_buff starts at 1, but TryParse writes 0 into it on failure, so an unparsable flag
        // selects GetTitleBuffDetail too.
        int manor_buff = 1; int.TryParse(param[1], out manor_buff);
        // Only a parsable buff id renders a detail page; otherwise the click does nothing.
        if (int.TryParse(param[0], out m_buff_type))
        {
            ClearParam(hash_param);
            if(manor_buff == 0)
                AddParam(hash_param, "buff_detail", BuffInfoModel.GetTitleBuffDetail(m_buff_type));
            else
                AddParam(hash_param, "buff_detail", BuffInfoModel.GetBuffDetail(m_buff_type));

            RenderView(hash_param);
        }

        yield break;
    }

    IEnumerator action_refresh_buff_detail(Hashtable hash_param)
    {
        ClearParam(hash_param);

        // Rebuilt from m_buff_type, the buff last opened from the list.
        AddParam(hash_param, "buff_detail", BuffInfoModel.GetBuffDetail(m_buff_type));

        // render view
        RenderView(hash_param);

        yield break;
    }

    IEnumerator action_buff_detail_page_back_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);
        Hashtable map = new Hashtable();
        // re_pos false is forwarded to the list rebuild in place of the default true.
        map.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("Buff", "action_refresh_buff_list"), map);

        yield break;
    }


    IEnumerator action_alliance_store_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        yield break;
    }

    IEnumerator action_item_use_btn(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];

        // The clicked button sits three levels below the item row, whose name BuffView begins with
        // the item id.
        List<string> param = Util.GetParamList(button.parent.parent.parent.name);
        int item_id = int.Parse(param[0]);

        string notice_str = string.Empty;
        // The request is built before the confirmation check so that the same object can be stored
        // and sent later by action_confirm_use.
        MdNetParam net_param = ItemModel.ItemUse(item_id);
        if (ItemModel.NeedConfirm(item_id, ref notice_str))
        {
            m_last_param = net_param;

            Hashtable err_param = new Hashtable();
            err_param.Add("status", (int)ErrorType.warning);
            err_param.Add("content", notice_str);
            err_param.Add("ok_callback", MsgHelper.Action("Buff", "action_confirm_use"));
            err_param.Add("cancel_callback", MsgHelper.Action("Buff", "action_cancel"));
            yield return MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
            int err_code = NetProtocol.GetErrCode(net_param);
            // Only a reply with error code 0 refreshes the detail page.
            if (err_code == 0)
            {
                MsgManager.Broadcast(MsgHelper.Action("Buff", "action_refresh_buff_detail"), new Hashtable());
            }
        }

        yield break;
    }

    IEnumerator action_item_buy_use_btn(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];

        List<string> param = Util.GetParamList(button.parent.parent.parent.name);
        int item_id = int.Parse(param[0]);

        int price = ItemModel.GetItemNowPrice(item_id);
        // Prices below the consume-remind threshold skip the prompt: with a threshold of 100, a
        // price of 99 buys straight away and a price of 100 asks first.
        if (price < GameData.GetConsumeRemind())
        {
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);
            MsgManager.Broadcast(MsgHelper.Action("Buff", "action_item_buy_use_btn_callback"), map);
            yield break;
        }
        string call_back = MsgHelper.Action("Buff", "action_item_buy_use_btn_callback");
        string content = DocmData.GetLabel(16023);
        Hashtable remind_param = new Hashtable();
        remind_param.Add("item_id", item_id);
        // ConsumeRemind gets the same callback and item id, so both routes end in
        // action_item_buy_use_btn_callback.
        MdUtil.ConsumeRemind(call_back, content, remind_param);
        yield break;
    }

    IEnumerator action_item_buy_use_btn_callback(Hashtable hash_param)
    {
        int item_id = 0;
        // item_id stays 0 when the key is absent.
        if (hash_param.Contains("item_id")) item_id = (int)hash_param["item_id"];

        // The price is read again here, at the moment the purchase is made.
        MdNetParam net_param = ItemModel.ItemBuyUse(item_id, ItemModel.GetItemNowPrice(item_id));

        string notice_str = string.Empty;
        if (ItemModel.NeedConfirm(item_id, ref notice_str))
        {
            m_last_param = net_param;

            Hashtable err_param = new Hashtable();
            err_param.Add("status", (int)ErrorType.warning);
            err_param.Add("content", notice_str);
            err_param.Add("ok_callback", MsgHelper.Action("Buff", "action_confirm_use"));
            err_param.Add("cancel_callback", MsgHelper.Action("Buff", "action_cancel"));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

            MsgManager.Broadcast(MsgHelper.Action("Buff", "action_refresh_buff_detail"), new Hashtable());
        }

        yield break;
    }

    IEnumerator action_manor_btn(Hashtable hash_param)
    {
        #region "enter current page"
        Hashtable map = new Hashtable();
        // Uses the buff last chosen in the list to find the tile the manor view opens on.
        map.Add("tile_id", ManorModel.GetTitleCoord(m_buff_type));
        map.Add("sid", UserData.GetServerId());
        MsgManager.Broadcast(MsgHelper.Action("Manor", "action_open"), map);
        #endregion

        yield break;
    }

    IEnumerator action_confirm_use(Hashtable param)
    {
        // Sends the request stored by whichever use or buy path showed the dialog.
        yield return StartCoroutine(NetProtocol.SyncRequest(m_last_param));

        MsgManager.Broadcast(MsgHelper.Action("Buff", "action_refresh_buff_detail"), null);
    }

    IEnumerator action_cancel(Hashtable param)
    {
        // Cancelling only ends the flow; m_last_param is left in place until the next request
        // overwrites it.
        yield break;
    }
}
