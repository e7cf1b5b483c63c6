/*
 * Fills the march item window with one row per item for the speed-up, recall or buff case. Opening
 * and the refresh action both run SetItemList on a hashtable that must hold an int "status" and a
 * List<Item> "item_list". view_init must run first, because it prepares the container names and
 * the row pool that SetItemList uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarchEffectView : WindowBaseView
{
    private ObjInstantian m_item_list = new ObjInstantian();
    /// <summary>
    /// Filled by m_item_list.Instantiate; entry i is the row for item_list[i].
    /// </summary>
    private List<Transform> m_item_tran_list = new List<Transform>();

    public override void view_init(Hashtable hash_param)
    {
        m_ui_container.Prepare(new string[] { "title_root", "item_list_root" });
        m_item_list.Init(m_ui_container["item_list_root"].transform, 120f);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        Util.SetActive(m_trans, true);
        SetItemList(hash_param);
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        Util.SetActive(m_trans, false);
        yield break;
    }

    private void view_refresh_item_list(Hashtable hash_param)
    {
        SetItemList(hash_param);
    }

    /// <summary>
    /// Each row is named (index)(item id): the use and buy buttons sit three levels under it, where
    /// the controller reads the id back. An owned item is used, a missing one is bought.
    /// </summary>
    private void SetItemList(Hashtable hash_param)
    {
        int status = (int)hash_param["status"];
        List<Item> item_list = (List<Item>)hash_param["item_list"];
        // 0 speed-up, 1 recall, 2 march buff items: only one of the three titles shows.
        m_ui_container["title_root"]["speed_up_title"].active = status == 0;
        m_ui_container["title_root"]["recall_title"].active = status == 1;
        m_ui_container["title_root"]["buff_title"].active = status == 2;
        // "re_pos" is optional. The && test keeps the bool cast from running when the key is
        // missing, where unboxing null would throw, so a missing key counts as false.
        m_item_list.Instantiate(item_list.Count, ref m_item_tran_list, hash_param.ContainsKey("re_pos") && (bool)hash_param["re_pos"]);
        for (int i = 0; i < item_list.Count; i++)
        {
            Item item = item_list[i];
            Transform row = m_item_tran_list[i];
            // The index comes first and the item id second, so a button under the row can recover
            // both from the row's name.
            row.name = Util.AddParam(i) + Util.AddParam(item.m_id) + "march_effect_item";
            m_ui_container[row]["item_icon"].icon = item.m_icon_name;
            m_ui_container[row]["item_name_desc"].text = item.m_name;
            m_ui_container[row]["item_desc"].text = item.m_desc;
            m_ui_container[row]["own_num_desc"].text = Util.LongValueToCommaString(item.m_own);
            // A count of zero shows the buy panel with the item's current price; any positive
            // count shows the use panel instead.
            bool owned = item.m_own > 0;
            m_ui_container[row]["btn_root"]["use_status"].active = owned;
            m_ui_container[row]["btn_root"]["buy_status"].active = !owned;
            // This runs for every row on each fill, so a pooled row never keeps a hidden use
            // button.
            m_ui_container[row]["btn_root"]["use_status"]["use_btn"].active = true;
            m_ui_container[row]["btn_root"]["buy_status"]["buy_btn"]["price_desc"].text = Util.LongValueToCommaString(ItemModel.GetItemNowPrice(item.m_id));
        }
    }
}
