/*
 * Popup showing one item's icon, name and owned versus needed counts above a scrolling list of
 * related items. view_init sets up the list and registers SetItemListValue as the callback that
 * fills each row. view_open and view_refresh_item_list then only store a new list and set the row
 * count; the rows are filled through that callback. The window animates in and out with a
 * UIPlayTween on its root when one is present.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LevelUpItemView : WindowBaseView {

    private UIPlayTween play_tween;
    private List<Item> m_item_list;

    private InstantianObjList m_item_list_panel_inst = new InstantianObjList();

    public LevelUpItemView()
        : base()
    {
    }

    public override void view_init(Hashtable map)
    {
        m_ui_container.Prepare(new string[] { "item_title", "item_icon", "item_desc", "gem_num" });
        play_tween = m_trans.GetComponent<UIPlayTween>();
        m_item_list_panel_inst.Init(m_ui_container["items_list_panel"].transform, m_ui_container["items_list_root"].transform,
          null, 0.0f, 0.0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_item_list_panel_inst.SetDynamic(SetItemListValue);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        if (play_tween != null)
        {
            play_tween.Play(true);
        }
        Item UseItem = (Item)map["item"];
        // The map must hold "item" as an Item and "owned_num" and "needed_num" as boxed ints, or
        // these casts throw.
        int owned_num = (int)map["owned_num"];
        int needed_num = (int)map["needed_num"];

        m_ui_container["item_icon"].icon = UseItem.m_icon_name;
        m_ui_container["window_title_desc"].text = GetItemName(UseItem.m_name);
        m_ui_container["own_desc"].text = owned_num.ToString();
        m_ui_container["need_desc"].text = DocmData.GetLabel(89) + needed_num.ToString();

        m_item_list = (List<Item>)map["item_list"];

        m_item_list_panel_inst.SetLayerMaxIdx(m_item_list.Count, true, false);

        yield break;
    }


    private void SetItemListValue(Transform trans, int index) {
        Item item = m_item_list[index];
        trans.name = Util.AddParam(item.m_id) + "items_list_item";
        m_ui_container[trans]["item_icon"].icon = item.m_icon_name;
        m_ui_container[trans]["item_name"].text = item.m_name;
        m_ui_container[trans]["item_desc"].text = item.m_desc;

        // Only owned items of category 4 show the owned count. Every other item, including owned
        // items of other categories, shows the buy state with its sale price.
        if (item.m_own > 0 && item.m_category == 4)
        {
            m_ui_container[trans]["have_item_status"].SetTab();
            m_ui_container[trans]["own_lb"].text = DocmData.GetEscLabel(26013, item.m_own.ToString());
        } else {
            m_ui_container[trans]["buy_item_status"].SetTab();            
            m_ui_container[trans]["need_lb"].text = Util.LongValueToCommaString(item.m_sale_price);
        }
    }

    public override IEnumerator view_close(Hashtable map)
    {

        if (play_tween != null)
        {
            play_tween.Play(false);
        } else
        {
            // Without a tween the root is hidden at once; with one, hiding is left to the reverse
            // animation.
            m_ui_container[m_trans].active = false;
        }

        yield return false;
    }


    private void view_refresh_item_list(Hashtable map)
    {
        int owned_num = (int)map["owned_num"];
        int needed_num = (int)map["needed_num"];
        m_ui_container["own_desc"].text = owned_num.ToString();
        m_ui_container["need_desc"].text = DocmData.GetLabel(89) + needed_num.ToString(); 
        m_item_list = (List<Item>)map["item_list"];
        m_item_list_panel_inst.SetLayerMaxIdx(m_item_list.Count, false, false);
    }


    private string GetItemName(string name)
    {

        // Returns the text after the first '-': "A-B" gives "B", "A-B-C" gives "B-C" and "A-"
        // gives an empty string. Names without '-', empty names and null come back unchanged.
        if (!string.IsNullOrEmpty(name) && name.Contains("-"))
        {
            int start = name.IndexOf('-');
            if (name.Length > start + 1)
            {
                name = name.Substring(start + 1);
            }
            else
            {
                name = string.Empty;
            }
        }

        return name;

    }

}
