/*
 * Renders the experience item window: a scrolling list with one row per item, plus the hero's
 * level and experience bar. The item list and hero detail come from the controller's params on
 * each open. Rows are filled through the SetDynamic callback, which looks up each item by its row
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpUseView : WindowBaseView
{
    private UIPlayTween m_play_tween;
    private List<Item> m_item_list;
    private KnightDetail m_knight_detail;
    private InstantianObjList m_add_exp_item_list = new InstantianObjList();

    public ExpUseView() { }

    public override void view_init(Hashtable map)
    {
        m_ui_container.Prepare(new string[]
        {
            "exp_item_list_panel",
            "exp_item_list_root",
            "progress_bar",
            "knight_level_lb"
        });

        m_play_tween = m_trans.GetComponent<UIPlayTween>();

        m_add_exp_item_list.Init(m_ui_container["exp_item_list_panel"].transform,
                                    m_ui_container["exp_item_list_root"].transform,
                                    null, 150, 0, 1, 
                                    InstantianObjList.ScrollDirection.Vertical, false);
        // The list calls SetExpItemInfo with each row it fills and that row's item index.
        m_add_exp_item_list.SetDynamic(SetExpItemInfo);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        m_ui_container[m_trans].active = true;

        if (m_play_tween != null)
            m_play_tween.Play(true);

        m_item_list = (List<Item>)map["item_list"];
        m_knight_detail = (KnightDetail)map["knight_detail"];

        // Sets the row count to the item count, to match the indices SetExpItemInfo reads from
        // m_item_list.
        m_add_exp_item_list.SetLayerMaxIdx(m_item_list.Count);

        SetKnightInfo();

        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        if (m_play_tween != null)
            m_play_tween.Play(false);

        yield break;
    }

    private void SetExpItemInfo(Transform cur_trans, int idx)
    {
        Item item = m_item_list[idx];
        // ExpUseCtl's button handlers recover which item a click belongs to from the id put at the
        // front of the row name.
        cur_trans.name = Util.AddParam(item.m_id) + cur_trans.name;

        m_ui_container[cur_trans]["exp_item_name_desc"].text = item.m_name;
        m_ui_container[cur_trans]["exp_item_info_desc"].text = item.m_desc;
        m_ui_container[cur_trans]["exp_item_icon"].icon =  item.m_icon_name;

        // A row for an owned item shows the owned-count panel; otherwise it shows the buy panel
        // with the price.
        if (item.m_own > 0)
        {
            m_ui_container[cur_trans]["need_buy_status"].active = false;
            m_ui_container[cur_trans]["owned_item_status"].active = true;
            m_ui_container[cur_trans]["own_num_desc"].text = DocmData.GetEscLabel(20002, item.m_own.ToString());
        }
        else
        {
            m_ui_container[cur_trans]["need_buy_status"].active = true;
            m_ui_container[cur_trans]["owned_item_status"].active = false;
            m_ui_container[cur_trans]["price_desc"].text = item.m_price.ToString();
        }
    }

    private void SetKnightInfo()
    {
        // Current and needed experience are joined with "&" into the single argument that label 8
        // fills in.
        m_ui_container["progress_bar"]["label"].text = DocmData.GetEscLabel(8, m_knight_detail.m_exp + "&" + m_knight_detail.m_level_up_exp);
        m_ui_container["knight_level_lb"].text = DocmData.GetEscLabel(6, m_knight_detail.m_level.ToString());

        // When the needed experience is 0 or less, the bar is set empty instead of dividing by it;
        // for example, 300 of 1200 gives 0.25.
        if (m_knight_detail.m_level_up_exp > 0)
        {
            m_ui_container["progress_bar"].sliderValue = ((float)m_knight_detail.m_exp / (float)m_knight_detail.m_level_up_exp);
        }
        else
        {
            m_ui_container["progress_bar"].sliderValue = 0;
        }
    }
}
