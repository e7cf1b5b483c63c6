/*
 * Drives a window for taking the crystal out of one slot of a server-side equipment record. On
 * open it reads the equipment, slot index and optional callback message from the parameter table,
 * looks up removal items by the crystal's level and hands all three to the view. Three button
 * handlers send the removal request in different ways: free, with an owned item, or by paying a
 * price. The paid path goes through a confirmation step before action_buy_use_item_btn_callback
 * sends the request. Each successful request broadcasts action_close, and closing broadcasts the
 * stored callback once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForgeRemoveCrystalCtl : WindowBaseCtl
{
    /// <summary>
    /// Slot in m_svr_equip.m_crystal_list whose crystal is being removed; set on open and reused by
    /// every request below.
    /// </summary>
    private int m_slot_index;
    private SvrEquipment m_svr_equip = new SvrEquipment();
    /// <summary>
    /// Message name broadcast on close; null when the opener gave none, and cleared after closing
    /// so it fires at most once per open.
    /// </summary>
    private string m_callback;

    public ForgeRemoveCrystalCtl()
    {
    }

    private IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        m_svr_equip = (SvrEquipment)hash_param["svr_equip"];
        m_slot_index = (int)hash_param["slot_index"];
        m_callback = null;
        if (hash_param.ContainsKey("callback"))
        {
            m_callback = (string)hash_param["callback"];
        }
        // The crystal level in the chosen slot selects which removal items the view lists.
        List<Item> item_list = MatterModel.GetRemoveCrystalItem(m_svr_equip.m_crystal_list[m_slot_index].m_level);

        AddParam(hash_param, "svr_equip", m_svr_equip);
        AddParam(hash_param, "slot_index", m_slot_index);
        AddParam(hash_param, "item_list", item_list);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        // Fires the opener's message only if one was given, then clears it so a second close does
        // not repeat it.
        if (!string.IsNullOrEmpty(m_callback))
        {
            MsgManager.Broadcast(m_callback, new Hashtable());
        }
        m_callback = null;
        RenderView(hash_param);
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_use_item_btn(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        // The view names each row with its item id as the first parameter, and the button sits
        // three levels below that row, so param_list[0] is the item id; changing the row hierarchy
        // breaks this lookup.
        List<string> param_list = Util.GetParamList(tran.parent.parent.parent.name);
        int item_id = 0;
        if (!int.TryParse(param_list[0], out item_id))
        {
            Debug.LogError("param error");
            yield break;
        }

        // If the equipment record is no longer valid, the window closes instead of sending a
        // request.
        if (!EquipmentModel.CheckSvrEquipValid(m_svr_equip.m_svr_equip_id))
        {
            Debug.LogError("the svr_equip id invalid, id = " + m_svr_equip.m_svr_equip_id);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break;
        }

        // Price is 0 and the item id is passed, so this path pays with an owned item rather than a
        // price.
        MdNetParam mdnp = EquipmentModel.RequestRemoveCyrstal(m_svr_equip.m_svr_equip_id, m_slot_index, 0, item_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        // A nonzero error code stops here and leaves the window open.
        if (err_code != 0)
        {
            yield break;
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        RenderView(hash_param);
    }

    public IEnumerator action_buy_use_item_btn(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        List<string> param_list = Util.GetParamList(tran.parent.parent.parent.name);
        int item_id = 0;
        if (!int.TryParse(param_list[0], out item_id))
        {
            Debug.LogError("param error");
            yield break;
        }
        if (!EquipmentModel.CheckSvrEquipValid(m_svr_equip.m_svr_equip_id))
        {
            Debug.LogError("the svr_equip id invalid, id = " + m_svr_equip.m_svr_equip_id);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break;
        }
        int price = ItemModel.GetItemNowPrice(item_id);
        // Prices under the consume-remind threshold skip confirmation and go straight to the
        // callback; with a threshold of 50, a price of 30 is sent at once, while a price of 80
        // shows the prompt.
        if (price < GameData.GetConsumeRemind())
        {
            Hashtable map = new Hashtable();
            map.Add("price", price);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_buy_use_item_btn_callback"), map);
             yield break;
        }

        string call_back = MsgHelper.Action(m_cur_plugin, "action_buy_use_item_btn_callback");
        string content = DocmData.GetLabel(16023);
        Hashtable data = new Hashtable();
        data.Add("price", price);
        // The prompt receives the callback action name and a table carrying the price, the same
        // shape the direct branch above broadcasts.
        MdUtil.ConsumeRemind(call_back, content, data, string.Empty);
    }

    public IEnumerator action_buy_use_item_btn_callback(Hashtable hash_param)
    {
        int price = (int)hash_param["price"];
        // Only the price from the table is sent; the item id argument is 0 on this paid path.
        MdNetParam mdnp = EquipmentModel.RequestRemoveCyrstal(m_svr_equip.m_svr_equip_id, m_slot_index, price, 0);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        if (err_code != 0)
        {
            yield break;
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        RenderView(hash_param);
    }

    public IEnumerator action_free_btn(Hashtable hash_param)
    {
        if (!EquipmentModel.CheckSvrEquipValid(m_svr_equip.m_svr_equip_id))
        {
            Debug.LogError("the svr_equip id invalid, id = " + m_svr_equip.m_svr_equip_id);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break;
        }

        // Both price and item id are 0 for the free removal offered by the list's first row.
        MdNetParam mdnp = EquipmentModel.RequestRemoveCyrstal(m_svr_equip.m_svr_equip_id, m_slot_index, 0, 0);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        if (err_code != 0)
        {
            yield break;
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        RenderView(hash_param);
    }
}
