/*
 * Controls the hero look picker. action_open takes the first owned look-change item (or an empty
 * Item), the current look id and the icon list, and hands them to the view. A tapped cell or a
 * dragged big icon sets m_select_id through SelectIcon. The use button pays with the item. The buy
 * button pays with premium currency, going either straight to its callback or through
 * MdUtil.ConsumeRemind first. ChangeIcon sends the request and, on success, broadcasts
 * hero_icon_changed and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller for the hero look picker: the selected look is bought with premium currency or
/// changed with an owned change item.
/// </summary>
public class HeroChangeCtl : WindowBaseCtl
{
    /// <summary>
    /// The look-change item used for paying; it is an empty Item when the player owns none.
    /// </summary>
    Item m_item = new Item();
    /// <summary>
    /// The look the player has now, read on open; use and buy do nothing while the selection equals
    /// it.
    /// </summary>
    int m_using_id;
    int m_select_id;

    public static void Init()
    {
        // Routes the global hero_icon_changed message to action_refresh_hero_icon, so the
        // broadcast in ChangeIcon also redraws this window's preview.
        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_icon_changed"), MsgHelper.Action("HeroChange", "action_refresh_hero_icon"), false);
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        List<Item> item_list = ItemModel.GetItemsByFunction((int)ITEM_FUNCTION.CHANGE_HERO_ICON, false, true);
        // Only the first matching item is kept; its id goes into the request on the use path.
        m_item = item_list.Count > 0 ? item_list[0] : new Item();
        m_using_id = PlayerModel.GetSelfPlayerDetail().m_hero_icon_id;
        // The selection starts at the current look, so both buttons stay inert until another look
        // is picked.
        m_select_id = m_using_id;
        AddParam(hash_param, "item", m_item);
        AddParam(hash_param, "icon_list", HeroModel.GetHeroIconList());
        AddParam(hash_param, "using_idx", m_using_id);
        AddParam(hash_param, "select_idx", m_select_id);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_topright_button(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// A cell's name carries its list index and hero id.
    /// </summary>
    IEnumerator action__d__d_Herochange_hero_list_item(Hashtable hash_param)
    {
        SelectIcon(hash_param);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_drag_big_icon(Hashtable hash_param)
    {
        SelectIcon(hash_param);
        RenderView(hash_param);
        yield break;
    }

    void SelectIcon(Hashtable hash_param)
    {
        List<string> param_list = Util.GetParamList(((Transform)hash_param["button"]).name);
        // The cell name's params hold the list index first and the hero id second; params "3" and
        // "12" give cur_idx 3 and a selected id of 12.
        m_select_id = int.Parse(param_list[1]);
        AddParam(hash_param, "cur_idx", int.Parse(param_list[0]));
        AddParam(hash_param, "cur_id", m_select_id);
    }

    /// <summary>
    /// A hero model loaded late is shown in the preview of the selected look.
    /// </summary>
    IEnumerator action_refresh_hero_icon(Hashtable hash_param)
    {
        AddParam(hash_param, "hero_icon_id", m_select_id);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_use_btn(Hashtable hash_param)
    {
        if (m_select_id == m_using_id)
        {
            yield break;
        }
        // Unlike the buy path, this passes zeros and the owned item's id, where the buy path
        // passes 1, the current price and -1.
        MdNetParam mdnp = HeroModel.RequestChangeHeroIcon(m_select_id, 0, 0, m_item.m_id);
        yield return StartCoroutine(ChangeIcon(mdnp));
    }

    IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        if (m_select_id == m_using_id)
        {
            yield break;
        }
        // Below the consume_remind amount the callback is broadcast at once; with a threshold of
        // 100, a price of 50 skips the reminder.
        if (ItemModel.GetItemNowPrice(m_item.m_id) < GameData.GetConsumeRemind())
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_buy_use_btn_callback"), new Hashtable());
            yield break;
        }
        // At or above the threshold, the callback goes through MdUtil.ConsumeRemind with label
        // 16023 instead.
        MdUtil.ConsumeRemind(MsgHelper.Action(m_cur_plugin, "action_buy_use_btn_callback"), DocmData.GetLabel(16023), new Hashtable(), string.Empty);
    }

    IEnumerator action_buy_use_btn_callback(Hashtable hash_param)
    {
        // The price is read again when the callback runs, not when the button was pressed.
        MdNetParam mdnp = HeroModel.RequestChangeHeroIcon(m_select_id, 1, ItemModel.GetItemNowPrice(m_item.m_id), -1);
        yield return StartCoroutine(ChangeIcon(mdnp));
    }

    IEnumerator ChangeIcon(MdNetParam mdnp)
    {
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        // On a nonzero error code the window stays open and the selection is kept.
        if (NetProtocol.GetErrCode(mdnp, true) == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_icon_changed"), null);
            MsgManager.Broadcast(MsgHelper.Action("HeroChange", "action_close"), null);
        }
    }
}
