/*
 * Renders the queue window from the hash_param prepared by its controller, choosing the visible
 * button, the title, the description and the cost text by status. The buy and use states show the
 * buy button, a description built from the total duration, and the item price times the quantity.
 * The instant state shows the instant button and the gem cost instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QueueAddView : WindowBaseView
{
    /// <summary>
    /// Empty, so Prepare registers no extra widgets for this window.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]{
                                                         };
    /// <summary>
    /// Holds the two action buttons, so each status can select which one is current.
    /// </summary>
    TabGroup btn_tab_group = new TabGroup();
    public override void view_init(Hashtable hash_param)
    {        m_ui_container.Prepare(needAddWidgetObj);
        btn_tab_group.AddTab(m_ui_container["buy_btn"].transform);
        btn_tab_group.AddTab(m_ui_container["instant_btn"].transform);
    }
    public override IEnumerator view_open(Hashtable hash_param)
    {
        m_ui_container[m_trans].active = true;
        // Defaults to the buy state if the key is missing. A status that matches none of the
        // cases, such as the controller's null status, leaves every widget as it was.
        int status = (int)ItemStatus.ITEM_STATUS_BUY;

        Item item = new Item();

        int item_num = 0;
        if (hash_param.ContainsKey("status"))
        {
            status = (int)hash_param["status"];
        }
        if (hash_param.ContainsKey("item"))
        {
            item = (Item)hash_param["item"];
        }
        if (hash_param.ContainsKey("item_num"))
        {
            item_num = (int)hash_param["item_num"];
        }
        // Read without a key check, which relies on the controller always adding cost_gems.
        int cost_gems = (int)hash_param["cost_gems"];
        //计算道具耗费的时间
        int waste_time = item.m_function_last_time * item_num;
        switch (status)
        {
            case (int)ItemStatus.ITEM_STATUS_BUY:
                btn_tab_group.SetTab(m_ui_container["buy_btn"].transform);
                m_ui_container["window_title_desc"].text = DocmData.GetLabel(16006);//“建造队列”
                m_ui_container["desc"].text = DocmData.GetEscLabel(16007, Util.SecToDay(waste_time));

                m_ui_container["buy_btn_lb"].text = DocmData.GetLabel(16008);// "购买";
                // Cost is price times quantity. For example, a price of 100 and a quantity of 3
                // displays the value 300.
                m_ui_container["need_lb"].text = Util.LongValueToCommaString(item.m_price*item_num);
                break;
            case (int)ItemStatus.ITEM_STATUS_USE:
                btn_tab_group.SetTab(m_ui_container["buy_btn"].transform);
                m_ui_container["window_title_desc"].text = DocmData.GetLabel(16003);//"建造队列2";
                m_ui_container["desc"].text = DocmData.GetEscLabel(16004, Util.SecToDay(waste_time));

                // In the use state the label is reached through the buy_btn child path and uses a
                // different label id than the buy state.
                m_ui_container["buy_btn"]["buy_btn_lb"].text = DocmData.GetLabel(16005);
                m_ui_container["need_lb"].text = Util.LongValueToCommaString(item.m_price*item_num);
                break;
            case (int)ItemStatus.ITEM_STATUS_INSTATNT_ACTION:
                btn_tab_group.SetTab(m_ui_container["instant_btn"].transform);
                m_ui_container["window_title_desc"].text = DocmData.GetLabel(16015);
                m_ui_container["desc"].text =DocmData.GetLabel(16016);
                m_ui_container["instant_btn"]["instant_btn_lb"].text = DocmData.GetLabel(16017);
                // The instant state shows the gem cost from the controller rather than the item
                // price.
                m_ui_container["need_lb"].text = Util.LongValueToCommaString(cost_gems);
                break;
        }
        yield break;
    }
    public override IEnumerator view_close(Hashtable map)
    {
        // Closing only deactivates the window. No tween is played here.
        m_ui_container[m_trans].active = false;
        yield break;

    }
}
