/*
 * Drives a window for feeding experience items to one hero. Opening reads the hero id and an
 * optional callback message, then loads the hero detail and its experience item list from
 * KnightModel and passes both to the view. The use and buy-and-use buttons each send a synchronous
 * item request. On success, the window closes if the hero can no longer level up; otherwise it
 * reopens itself to refresh. Closing through the close button also broadcasts the stored callback
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpUseCtl : WindowBaseCtl
{
    private int m_hero_id;
    private string m_op_callback;

    public ExpUseCtl() { }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        ClearParam(hash_param);

        // A missing key leaves the value from an earlier open in place. The refresh from the
        // button handlers sends only hero_id, so the callback from the first open is kept.
        if (hash_param.ContainsKey("hero_id"))
            m_hero_id = (int)hash_param["hero_id"];

        if (hash_param.ContainsKey("op_callback"))
            m_op_callback = (string)hash_param["op_callback"];

        KnightDetail knight_detail = KnightModel.GetKnightDetail(m_hero_id);
        List<Item> item_list = KnightModel.GetExpItemList(m_hero_id);

        AddParam(hash_param, "item_list", item_list);
        AddParam(hash_param, "knight_detail", knight_detail);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);

        RenderView(hash_param);

        yield break;
    }

    private IEnumerator action_close_btn(Hashtable map)
    {
        ClearParam(map);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);

        ExecuteCallBack();
        yield break;
    }

    private IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        Transform trans = (Transform)hash_param["button"];
        // The clicked button sits three levels below the item row. ExpUseView.SetExpItemInfo
        // prefixed that row's name with the item id, which is the first parsed parameter.
        trans = trans.parent.parent.parent;

        List<string> str_list = Util.GetParamList(trans.name);

        int id = int.Parse(str_list[0]);

        // The current price is looked up at click time and sent with the buy-use request.
        int price = ItemModel.GetItemNowPrice(id);

        MdNetParam param = ItemModel.ItemBuyUse(id,price, m_hero_id, -1, 0, 0);

        yield return StartCoroutine(NetProtocol.SyncRequest(param));

        int err_code = NetProtocol.GetErrCode(param,true);

        // Any nonzero error code stops here and leaves the window open as it is.
        if (err_code != 0)
            yield break;

        KnightDetail knight_detail = KnightModel.GetKnightDetail(m_hero_id);

        // The hero is read back after the request, so this check sees its updated state. The close
        // goes through action_close_btn so that the callback still runs.
        if (!knight_detail.m_can_level_up)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close_btn"), null);
            yield break;
        }

        Hashtable hash_map = new Hashtable();
        hash_map.Add("hero_id", m_hero_id);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), hash_map);
    }

    private void ExecuteCallBack()
    {
        if (!String.IsNullOrEmpty(m_op_callback))
            MsgManager.Broadcast(m_op_callback, null);
    }

    private IEnumerator action_use_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        Transform trans = (Transform)hash_param["button"];
        trans = trans.parent.parent.parent;

        List<string> str_list = Util.GetParamList(trans.name);

        int id = int.Parse(str_list[0]);

        MdNetParam param = ItemModel.ItemUse(id, m_hero_id, -1, 0, 0);

        yield return StartCoroutine(NetProtocol.SyncRequest(param));

        int err_code = NetProtocol.GetErrCode(param, true);

        if (err_code != 0)
            yield break;

        KnightDetail knight_detail = KnightModel.GetKnightDetail(m_hero_id);

        if (!knight_detail.m_can_level_up)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close_btn"), null);
            yield break;
        }

        Hashtable hash_map = new Hashtable();
        hash_map.Add("hero_id", m_hero_id);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), hash_map);
    }
}
