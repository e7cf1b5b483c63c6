/*
 * Drives the mystery shop window: each action_ coroutine answers a button or message by loading a
 * fresh MysteryShopDetail or MercenaryDetail from MysteryShopModel, adding it to the map and
 * redrawing. Buying and skipping first check the player's purple coins locally. They then send a
 * synchronous request and, on error code 0, broadcast a MysteryShop refresh message that redraws
 * from the updated tables. m_tab carries the current tab between actions and is reset to the shop
 * tab on every open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mystery shop: goods of the current step bought with purple coins, skipping a step, and the
/// mercenary tab.
/// </summary>
public class MysteryShopCtl : WindowBaseCtl
{
    // "Not enough purple coins."
    private const int LABEL_LACK_PURPLE_COIN = 57014;

    /// <summary>
    /// Passed to GetMysteryShopDetail, which copies it into detail.m_tab; switching to the
    /// mercenary tab sets it to TAB_TRANING.
    /// </summary>
    private int m_tab = MysteryShopTab.TAB_SHOP;

    public override IEnumerator action_open(Hashtable map)
    {
        // Waits for the base open to finish before the shop detail is added and drawn.
        yield return StartCoroutine(base.action_open(map));
        m_tab = MysteryShopTab.TAB_SHOP;
        AddParam(map, "mystery_shop", MysteryShopModel.GetMysteryShopDetail(m_tab));
        RenderView(map);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    private IEnumerator action_close_btn(Hashtable map)
    {
        // Broadcast turns the null map into an empty Hashtable.
        MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_close"), null);
        yield break;
    }

    private IEnumerator action_shop_group_btn(Hashtable map)
    {
        m_tab = MysteryShopTab.TAB_SHOP;
        AddParam(map, "mystery_shop", MysteryShopModel.GetMysteryShopDetail(m_tab));
        RenderView(map);
        yield break;
    }

    private IEnumerator action_mercenary_group_btn(Hashtable map)
    {
        // Later shop refreshes still pass this value, so a refresh while on the mercenary tab
        // builds a shop detail tagged with tab 1.
        m_tab = MysteryShopTab.TAB_TRANING;
        AddParam(map, "need_mercenary_data", MysteryShopModel.GetMercenaryDetail());
        RenderView(map);
        yield break;
    }

    private IEnumerator action_refresh_mercenary(Hashtable map)
    {
        AddParam(map, "need_mercenary_data", MysteryShopModel.GetMercenaryDetail());
        RenderView(map);
        yield break;
    }

    private IEnumerator action_normal_refresh_mysteryshop(Hashtable map)
    {
        AddParam(map, "mystery_shop", MysteryShopModel.GetMysteryShopDetail(m_tab));
        RenderView(map);
        yield break;
    }

    private IEnumerator action_anim_refresh_mysteryshop(Hashtable map)
    {
        AddParam(map, "mystery_shop", MysteryShopModel.GetMysteryShopDetail(m_tab));
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// The step's time is up: the shop is drawn again from the data, which closes it while the
    /// step is still over.
    /// </summary>
    private IEnumerator action_time_to_refresh(Hashtable map)
    {
        // Sent with an empty map and redraws without animation, unlike the pass confirmation.
        MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_normal_refresh_mysteryshop"), new Hashtable());
        yield break;
    }

    /// <summary>
    /// Buy button of a goods row, named [index]...
    /// </summary>
    private IEnumerator action_buy_btn(Hashtable map)
    {
        Transform item = (Transform)map["button"];
        // Climbs from the pressed button to the nearest ancestor whose name yields parameters. If
        // none has any, it stops at the root, whose empty list makes the index lookup below fail.
        while (item.parent != null && Util.GetParamList(item.name).Count == 0)
        {
            item = item.parent;
        }
        int index = int.Parse(Util.GetParamList(item.name)[0]);
        MysteryShopDetail detail = MysteryShopModel.GetMysteryShopDetail(m_tab);
        // The price comes from freshly loaded data, and index must be within m_need_list.
        int price = detail.m_need_list[index].m_purple_price;
        // A shortfall shows the error and sends no request.
        if (detail.m_own_purple_coin < price)
        {
            ShowLackCoin();
            yield break;
        }
        MdNetParam net_param = MysteryShopModel.RequestBuy(index, price);
        // Resumes only after the answer's tables are stored, so the error code and the refresh
        // below see the new data.
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        if (NetProtocol.GetErrCode(net_param) == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_normal_refresh_mysteryshop"), new Hashtable());
        }
    }

    private IEnumerator action_cant_buy_btn(Hashtable map)
    {
        ShowLackCoin();
        yield break;
    }

    private IEnumerator action_pass_btn(Hashtable map)
    {
        MysteryShopDetail detail = MysteryShopModel.GetMysteryShopDetail(m_tab);
        Hashtable box_param = new Hashtable();
        // The box gets the coins owned and needed, plus the message name MysteryShop:action_pass,
        // which runs action_pass here when broadcast.
        box_param.Add("own_coin", detail.m_own_purple_coin);
        box_param.Add("need_coin", detail.m_refresh_price);
        box_param.Add("callback", MsgHelper.Action("MysteryShop", "action_pass"));
        MsgManager.Broadcast(MsgHelper.Action("MysteryShopPassCurBox", "action_open"), box_param);
        yield break;
    }

    private IEnumerator action_cant_pass_btn(Hashtable map)
    {
        // Behaves exactly like the pass button and opens the same confirmation box.
        yield return StartCoroutine(action_pass_btn(map));
    }

    /// <summary>
    /// Confirmed in MysteryShopPassCurBox: skip to the next step, whose goods come in animated.
    /// </summary>
    private IEnumerator action_pass(Hashtable map)
    {
        // The skip price is read again at confirmation time rather than taken from the box.
        MdNetParam net_param = MysteryShopModel.RequestPass(MysteryShopModel.GetMysteryShopDetail(m_tab).m_refresh_price);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        if (NetProtocol.GetErrCode(net_param) == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_anim_refresh_mysteryshop"), new Hashtable());
        }
    }

    private void ShowLackCoin()
    {
        Hashtable err_param = new Hashtable();
        err_param.Add("content", DocmData.GetLabel(LABEL_LACK_PURPLE_COIN));
        // The lack-of-coins text is looked up by label id and shown through the Error window.
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
    }
}
