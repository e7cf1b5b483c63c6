/*
 * Runs a popup for an item needed to level something up. Opening requires item_id and needed_num
 * and stores optional buy and close callback actions with their parameters. It then renders the
 * item with the alternatives that share its function type, and the owned and needed counts. The
 * use and buy buttons send item requests keyed by the clicked row. After success,
 * action_refresh_item_list fires the buy callback, re-reads the owned count, and either closes the
 * popup or re-renders it. Closing fires the close callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpItemCtl : WindowBaseCtl
{
    /// <summary>
    /// These callbacks are overwritten only when the matching key is present, so values from an
    /// earlier open stay in place otherwise.
    /// </summary>
    string buy_action = string.Empty;
    string close_action = string.Empty;
    bool m_op_buy = false;
    Hashtable buy_param;
    Hashtable close_param;

    int m_item_id;
    int m_owned_num;
    int m_needed_num;
    /// <summary>
    /// Set by the use and buy buttons. action_buy_btn_callback reads it later, after any
    /// confirmation dialog, so it has to be stored before ConsumeRemind is called.
    /// </summary>
    int m_click_item_id;

    public override IEnumerator action_init(Hashtable map)
    {
        yield return StartCoroutine(base.action_init(map));
    }

    //3 - 执行打开交互界面的行为
    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (map.Contains("buy_callback"))
        {
            this.buy_action = (string)map["buy_callback"];
        }

        if (map.Contains("buy_param"))
        {
            this.buy_param = (Hashtable)map["buy_param"];
        }

        if (map.Contains("close"))
        {
            this.close_action = (string)map["close"];
        }

        if (map.Contains("close_param"))
        {
            this.close_param = (Hashtable)map["close_param"];
        }

        ClearParam(map);
        // item_id and needed_num must be present as ints, because unboxing a missing key's null
        // throws.
        m_item_id = (int)map["item_id"];

        //获取传进来的升级需求的物品
        Item item = ItemModel.GetItemById(m_item_id);
        AddParam(map, "item", item);

        //获取相关的类型商品
        List<Item> item_list;
        // An item of the NoTypeReward type is listed on its own. Any other type lists every item
        // that shares its function type.
        if (item.m_function_type == (int)ItemModel.FuncType.NoTypeReward)
        {
            item_list = new List<Item>();
            item_list.Add(item);
        }
        else
        {
            item_list = ItemModel.GetItemsByFunction(item.m_function_type);
        }

        AddParam(map, "item_list", item_list);

        m_needed_num = (int)map["needed_num"];
        m_owned_num = ItemModel.GetItemOwn(m_item_id);

        AddParam(map, "needed_num", m_needed_num);
        AddParam(map, "owned_num", m_owned_num);

        RenderView(map);

    }

    //4 - 从根父类的重载继承，执行关闭交互界面的行为
    public override IEnumerator action_close(Hashtable map)
    {
        ClearParam(map);

        //orgin的关掉回调
        if (!string.IsNullOrEmpty(close_action))
        {
            if (close_param != null)
            {
                MsgManager.Broadcast(close_action, close_param);
            }
            else
            {
                MsgManager.Broadcast(close_action, new Hashtable());
            }
        }
        RenderView(map);

        yield return null;
    }

    //5 - 界面行为：关闭按钮
    public IEnumerator action_close_btn(Hashtable map)
    {
        ClearParam(map);
        yield return MsgManager.Broadcast(MsgHelper.Action("LevelUpItem", "action_close"));
    }

    //5 - 界面行为：使用按钮
    public IEnumerator action_use_btn(Hashtable map)
    {
        Transform button = (Transform)map["button"];

        // The row three levels above the button carries the item id at index 0 of its name.
        List<string> param_list = Util.GetParamList(button.parent.parent.parent.name);

        // A row name with no parameters makes the click do nothing.
        if (param_list.Count > 0)
        {
            m_click_item_id = int.Parse(param_list[0]);

            MdNetParam net_param = ItemModel.ItemUse(m_click_item_id);
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

            int err_code = NetProtocol.GetErrCode(net_param);

            if (err_code != (int)NetErrorCode.SUCCESS)
            {
                yield break;
            }
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_item_list"));
        }
    }

    //5 - 界面行为：购买按钮
    public IEnumerator action_buy_btn(Hashtable map)
    {
        Transform button = (Transform)map["button"];

        List<string> param_list = Util.GetParamList(button.parent.parent.parent.name);

        if (param_list.Count > 0)
        {
            m_click_item_id = int.Parse(param_list[0]);

            // A price below the GetConsumeRemind threshold skips the confirmation. With a price of
            // 50 and a threshold of 100, the callback is broadcast directly. At 100 or above,
            // ConsumeRemind asks first.
            if (ItemModel.GetItemNowPrice(m_click_item_id) < GameData.GetConsumeRemind())
            {
                MsgManager.Broadcast(MsgHelper.Action("LevelUpItem", "action_buy_btn_callback"), new Hashtable());
                yield break;
            }

            string call_back = MsgHelper.Action("LevelUpItem", "action_buy_btn_callback");
            string content = DocmData.GetLabel(16023);
            MdUtil.ConsumeRemind(call_back, content, new Hashtable(), string.Empty);
            yield return false;

        }
    }

    IEnumerator action_buy_btn_callback(Hashtable map)
    {
        Item click_item = ItemModel.GetItemById(m_click_item_id);

        MdNetParam net_param;

        // Equipment is bought with ItemBuyUse at its sale price. Other categories use ItemBuy.
        if (click_item.m_category == ItemModel.Category.Equip)
        {
            net_param = ItemModel.ItemBuyUse(m_click_item_id, click_item.m_sale_price);
        }
        else
        {
            net_param = ItemModel.ItemBuy(m_click_item_id);
        }

        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param);
        if (err_code != (int)NetErrorCode.SUCCESS)
        {
            yield break;
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_item_list"));
    }

    //刷面板
    IEnumerator action_refresh_item_list(Hashtable map)
    {
        // The buy callback runs on every successful use or buy, whether or not the popup then
        // closes.
        if (!string.IsNullOrEmpty(buy_action))
        {
            if (buy_param != null)
            {
                MsgManager.Broadcast(buy_action, buy_param);
            }
            else
            {
                MsgManager.Broadcast(buy_action, new Hashtable());
            }
        }

        m_owned_num = ItemModel.GetItemOwn(m_item_id);
        // Closes as soon as enough is owned. For example, needed 3 and owned 3 closes the popup,
        // while owned 2 rebuilds the list with the new count.
        if (m_owned_num >= m_needed_num)
        {
            MsgManager.Broadcast(MsgHelper.Action("LevelUpItem", "action_close"));
        }
        else
        {
            ClearParam(map);
            Item need_item = ItemModel.GetItemById(m_item_id);
            List<Item> item_list;
            if (need_item.m_function_type == (int)ItemModel.FuncType.NoTypeReward)
            {
                item_list = new List<Item>();
                item_list.Add(need_item);
            }
            else
            {
                item_list = ItemModel.GetItemsByFunction(need_item.m_function_type);
            }

            AddParam(map, "item_list", item_list);
            AddParam(map, "owned_num", m_owned_num);
            AddParam(map, "needed_num", m_needed_num);
            RenderView(map);
        }

        yield break;
    }
}
