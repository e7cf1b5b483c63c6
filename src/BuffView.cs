/*
 * Renders the buff window's two pages: a scrolling list of buffs with countdown bars, and a detail
 * page with one of four top tabs plus a list of items for that buff. view_open places or removes
 * the advert block above the list and then builds the list from the controller's parameters. The
 * view_ methods answer the controller's refresh and click messages. Two one-second repeating
 * invokes keep countdowns current, one for the list and one for an active buff's detail. Each
 * stops itself when its page is hidden and, when a buff runs out, asks the controller to rebuild
 * the data. Row and item transform names carry ids that the controller parses back out of clicked
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffView : WindowBaseView{

    private UIPlayTween m_play_tween = null;

    /// <summary>
    /// Scroll panel positions captured at init; advert layouts offset from these rather than from
    /// the current position, so repeated opens do not drift.
    /// </summary>
    Vector3 m_scroll_view_default_pos;
    Vector3 m_scroll_view_bottom_right_default_pos;

    AdvDetail m_adv_detail;

    // window page
    TabGroup m_window_page_tab_group = new TabGroup();

    // top tab
    TabGroup m_top_tab_group = new TabGroup();

    #region "List items"
    InstantianObjList m_buff_normal_list_obj = new InstantianObjList();
    #endregion

    public override void view_init(Hashtable map)
    {
        m_ui_container.Prepare(new string[]{
            "buff_list_page", 
            "buff_list_tab",
            "buff_normal_list_panel",
            "buff_normal_list_root",
            "buff_detail_page",
            "buff_detail_page_title",
            "top_tab_root",
            "can_buy_tab",
            "normal_tab",
            "active_tab",
            "manor_tab",
            "buff_items_list_tab",
            "buff_items_list_panel",
            "buff_items_list_root"});

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_window_page_tab_group.AddTab(m_ui_container["buff_list_page"].transform);
        m_window_page_tab_group.AddTab(m_ui_container["buff_detail_page"].transform);

        m_top_tab_group.AddTab(m_ui_container["can_buy_tab"].transform);
        m_top_tab_group.AddTab(m_ui_container["normal_tab"].transform);
        m_top_tab_group.AddTab(m_ui_container["active_tab"].transform);
        m_top_tab_group.AddTab(m_ui_container["manor_tab"].transform);

        string view_name = "buff_normal_list_item";
        float item_height = 165;

        // Both lists scroll vertically with rows 165 units tall, built under their panel and root
        // transforms.
        m_buff_normal_list_obj.Init(
            m_ui_container["buff_normal_list_panel"].transform,
            m_ui_container["buff_normal_list_root"].transform, null,
            item_height, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);

        view_name = "buff_items_list_item";
        item_height = 165;

        m_buff_detail_list_obj.Init(
            m_ui_container["buff_items_list_panel"].transform,
            m_ui_container["buff_items_list_root"].transform, null,
            item_height, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);

        m_scroll_view_default_pos = m_ui_container["buff_normal_list_panel"].transform.localPosition;
        m_scroll_view_bottom_right_default_pos = m_ui_container["buff_normal_list_panel"]
            ["bottom_right"].transform.localPosition;
    }

    public override IEnumerator view_open(Hashtable map)
    {
        string empire_name = UserData.GetUserName();
        #region "change container"
        // container root
        Util.SetActive(m_trans, true);
        
        if (m_play_tween != null)
            m_play_tween.Play(true);
        #endregion

        #region "ad data"
        DealWithAD(map);
        #endregion

        #region "Set info"
        SetBuffNormalList(map);
        #endregion

        yield break;
    }

    void DealWithAD(Hashtable map)
    {
        bool refresh_adv = true;
        if (map.ContainsKey("refresh_adv"))
            refresh_adv = (bool)map["refresh_adv"];

        // With refresh_adv false the previous m_adv_detail is kept, so the first open must pass
        // true along with an adv_detail entry.
        if (refresh_adv)
            m_adv_detail = (AdvDetail)map["adv_detail"];

        // An id other than AdvModel.INVALID_ID means there is an advert to show.
        if (m_adv_detail.m_id != AdvModel.INVALID_ID)
            SetHasAdvStatus();
        else
            SetNoAdvStatus();

        // Only newly supplied advert data is forwarded through action_set_adv_info, together with
        // the plugin name.
        if (refresh_adv)
        {
            Hashtable hashtable = new Hashtable();
            hashtable.Add("adv_detail", m_adv_detail); 
            hashtable.Add("cur_plugin", "Buff");
            MsgManager.Broadcast(MsgHelper.Action("Buff", "action_set_adv_info"), hashtable);
        }
    }

    void SetHasAdvStatus()
    {
        m_ui_container["adv_info_content_root"].active = true;

        string name_append = string.Empty;
        // The first name param of the existing advert child is compared with the advert type; when
        // they match, the child is reused and the layout is left as it is.
        if (m_ui_container["adv_info_content_root"].transform.childCount > 0)
        {
            Transform adv_item_trans = m_ui_container["adv_info_content_root"].transform.GetChild(0);

            List<string> param_name = Util.GetParamList(adv_item_trans.name);

            if (param_name.Count > 0)
                name_append = param_name[0];
        }

        // 重新创建ADV
        if (name_append == m_adv_detail.m_type.ToString())
        {
            // nothing need to do
        }
        else
        {
            if (m_ui_container["adv_info_content_root"].transform.childCount > 0)
            {
                Transform adv_item_trans = m_ui_container["adv_info_content_root"].transform.GetChild(0);
                adv_item_trans.gameObject.SetActive(false);
                // DestroyImmediate removes the old child now rather than at the end of the frame,
                // so the bounds measured below include only the new advert.
                Object.DestroyImmediate(adv_item_trans.gameObject);
            }

            GameObject adv_item_object =
                AdvUtil.GetAdItemObject(m_adv_detail.m_type,
                m_trans.gameObject.layer,
                                        m_ui_container["adv_info_content_root"].transform);

            // Without an object for this type, the root stays empty and the list panel keeps its
            // previous offsets.
            if (adv_item_object == null)
            {
                Debug.Log("Can't find " + AdvUtil.adv_item_name + "_" + m_adv_detail.m_type + "prefab!");
                return;
            }

            m_ui_container["adv_info_content_root"].active = true;
            // The height of the whole root sets the layout: the advert moves down half the height,
            // the panel down by the full height, and its bottom_right up by the same amount. For a
            // height of 120 the panel sits at its default y minus 120 and bottom_right at its
            // default y plus 120.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["adv_info_content_root"].transform);
            float height = bounds.size.y;
            adv_item_object.transform.localPosition = new Vector3(0, -height * 0.5f, 0);

            m_ui_container["buff_normal_list_panel"].transform.localPosition =
                m_scroll_view_default_pos + new Vector3(0, -height, 0);

            m_ui_container["buff_normal_list_panel"]["bottom_right"].transform.localPosition =
                m_scroll_view_bottom_right_default_pos + new Vector3(0, height, 0);
        }
    }

    void SetNoAdvStatus()
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["adv_info_content_root"].transform);
        float height = bounds.size.y;
        // Restores both positions captured in view_init, then destroys any advert child.
        m_ui_container["buff_normal_list_panel"].transform.localPosition =
            m_scroll_view_default_pos;

        m_ui_container["buff_normal_list_panel"]["bottom_right"].transform.localPosition =
            m_scroll_view_bottom_right_default_pos;

        if (m_ui_container["adv_info_content_root"].transform.childCount > 0)
        {
            Transform adv_item_trans = m_ui_container["adv_info_content_root"].transform.GetChild(0);
            adv_item_trans.gameObject.SetActive(false);
            Object.DestroyImmediate(adv_item_trans.gameObject);
        }
    }

    public override IEnumerator view_close(Hashtable map)
    {

        if (m_play_tween != null)
            m_play_tween.Play(false);
        else            
            Util.SetActive(m_trans, false);

        yield break;
    }

    void view_refresh_buff_list(Hashtable hash_param)
    {
        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
            re_pos = (bool)hash_param["re_pos"];

        SetBuffNormalList(hash_param, re_pos);
    }

    /// <summary>
    /// Called when a list row is clicked; the controller has already put the buff detail into
    /// hash_param.
    /// </summary>
    void view__d__d_buff_normal_list_item(Hashtable hash_param)
    {
        SetBuffDetail(hash_param);
    }

    void view_refresh_buff_detail(Hashtable hash_param)
    {
        SetBuffDetail(hash_param);
    }

    List<BuffInfoBrief> m_buff_info_list;
    List<Transform> m_buff_trans_list;
    
    void SetBuffNormalList(Hashtable hash_param, bool re_pos = true)
    {
        // Switches to the list page and fills one row per brief; the brief and transform lists
        // stay paired by index for the timer.
        m_window_page_tab_group.SetTab(m_ui_container["buff_list_page"].transform);

        m_buff_info_list = (List<BuffInfoBrief>)hash_param["buff_brief_list"];
        m_buff_trans_list = new List<Transform>();
        // re_pos is passed to GopInstantiate; the back button from the detail page sends false.
        m_buff_normal_list_obj.GopInstantiate(m_buff_info_list.Count, ref m_buff_trans_list, re_pos);

        for (int i = 0; i < m_buff_info_list.Count; ++i)
        {
            SetBuffNormalListItemValue(m_buff_trans_list[i], m_buff_info_list[i]);
        }

        // Cancelling first keeps at most one repeating update, since each rebuild would otherwise
        // add another.
        CancelInvoke("UpdateBuffNormalListValue");
        InvokeRepeating("UpdateBuffNormalListValue", 1f, 1f);
    }

    void SetBuffNormalListItemValue(Transform trans, BuffInfoBrief cur_brief)
    {
        // The row name holds the buff id followed by 0 for a manor buff or 1 otherwise, which the
        // controller's list item action parses back out.
        m_ui_container[trans].transform.name =
            Util.AddParam(cur_brief.m_id) + Util.AddParam((cur_brief.m_is_manor ? 0 : 1)) + "buff_normal_list_item";

        UITransform ui_container = m_ui_container[trans];

        ui_container["buff_icon"].icon = cur_brief.m_icon_name;

        ui_container["name_desc"].text = cur_brief.m_name;

        ui_container["info_desc"].text = cur_brief.m_desc;

        // The countdown block shows only for a buff in bonus with time left; an expired one shows
        // its normal block until the timer triggers a rebuild.
        if (cur_brief.m_in_bonus && (cur_brief.m_end_time - TimerManager.GameTime()) > 0)
        {
            ui_container["active_status"].active = true;
            ui_container["normal_status"].active = false;

            long count = cur_brief.m_end_time - TimerManager.GameTime();

            // The bar fills as time passes: with 3600 seconds in total and 900 left it is 1 -
            // 900/3600 = 0.75.
            ui_container["active_status"]["progress_bar"].sliderValue = 1f - (float)count / (float)cur_brief.m_time_total;

            ui_container["active_status"]["progress_bar"].text = Util.SecToDHMS(count);
        }
        else
        {
            ui_container["active_status"].active = false;
            ui_container["normal_status"].active = true;
        }

        // detail
        if (cur_brief.m_show_detail)
        {
            // Rows open a detail page only when the brief allows it, and the arrow follows the
            // same flag.
            m_ui_container[trans].clickable = true;
            m_ui_container[trans]["arrow_sp"].active = true;
        }
        else
        {
            m_ui_container[trans].clickable = false;
            m_ui_container[trans]["arrow_sp"].active = false;
        }
    }

    void UpdateBuffNormalListValue()
    {
        // Stops updating once the detail page replaces the list.
        if (!m_ui_container["buff_list_page"].active)
        {
            CancelInvoke("UpdateBuffNormalListValue");
            return;
        }

        for (int i = 0, len = m_buff_info_list.Count; i < len; ++i)
        {
            if (m_buff_info_list[i].m_in_bonus)
            {
                UITransform ui_trans = m_ui_container[m_buff_trans_list[i]];

                long count = m_buff_info_list[i].m_end_time - TimerManager.GameTime();

                // A count of zero is still painted; the first negative count stops the timer, asks
                // the controller for a fresh list and ends the loop, since the rebuild restarts
                // the timer.
                if (count >= 0)
                {
                    ui_trans["progress_bar"].text = Util.SecToDHMS(count);

                    ui_trans["progress_bar"].sliderValue = 1f - (float)count / (float)m_buff_info_list[i].m_time_total;
                }
                else
                {
                    CancelInvoke("UpdateBuffNormalListValue");

                    MsgManager.Broadcast(MsgHelper.Action("Buff", "action_refresh_buff_list"), new Hashtable());

                    break;
                }
            }
        }
    }


    #region "Buff Detail"

    InstantianObjList m_buff_detail_list_obj = new InstantianObjList();

    BuffinfoDetail m_buff_detail;

    void SetBuffDetail(Hashtable hash_param)
    {
        m_window_page_tab_group.SetTab(m_ui_container["buff_detail_page"].transform);

        m_buff_detail = (BuffinfoDetail)hash_param["buff_detail"];

        m_ui_container["buff_detail_page_title"].text = m_buff_detail.m_brief.m_name;

        // Tab choice follows a fixed priority: an active bonus first, then m_is_show_alliance,
        // then a manor buff, and otherwise the normal tab.
        if (m_buff_detail.m_brief.m_in_bonus)
        {
            m_top_tab_group.SetTab(m_ui_container["active_tab"].transform);

            // Stops any earlier detail countdown before this buff's timer is decided.
            CancelInvoke("UpdateBuffDetailValue");

            m_ui_container["active_tab"]["icon"].icon = m_buff_detail.m_brief.m_icon_name;

            m_ui_container["active_tab"]["info_desc"].text = m_buff_detail.m_brief.m_desc;

            // The buff with id 45 shows the peacetime block in place of an effect value.
            if (m_buff_detail.m_brief.m_id == 45)
            {
                m_ui_container["active_tab"]["peacetime_status"].active = true;
                m_ui_container["active_tab"]["non_peacetime_status"].active = false;
            }
            else
            {
                m_ui_container["active_tab"]["peacetime_status"].active = false;
                m_ui_container["active_tab"]["non_peacetime_status"].active = true;

                // Bound type 0 prints the bonus as it is, and type 1 uses integer division by 100,
                // so 2550 prints as 25; any other type leaves the label unchanged.
                int value = m_buff_detail.m_brief.m_bonus;
                if (m_buff_detail.m_brief.m_bound_type == 0)//0代表类型0。
                    m_ui_container["active_tab"]["non_peacetime_status"]["effect_desc"].text =
                        DocmData.GetEscLabel(13010, value.ToString());
                else if (m_buff_detail.m_brief.m_bound_type == 1)//1代表类型1。
                    m_ui_container["active_tab"]["non_peacetime_status"]["effect_desc"].text =
                        DocmData.GetEscLabel(13003, (value / 100).ToString());
            }

            long count = m_buff_detail.m_brief.m_end_time - TimerManager.GameTime();
            // A buff already past its end time gets no timer; a detail refresh is requested
            // instead.
            if (count >= 0)
            {
                m_ui_container["active_tab"]["progress_bar"].sliderValue =
                                1f - (float)count / (float)m_buff_detail.m_brief.m_time_total;

                m_ui_container["active_tab"]["progress_bar"].text = Util.SecToDHMS(count);

                CancelInvoke("UpdateBuffDetailValue");
                InvokeRepeating("UpdateBuffDetailValue", 1f, 1f);
            }
            else
            {
                MsgManager.Broadcast(MsgHelper.Action("Buff", "action_refresh_buff_detail"), new Hashtable());
            }
        }
        else if (m_buff_detail.m_is_show_alliance)
        {
            m_top_tab_group.SetTab(m_ui_container["can_buy_tab"].transform);

            m_ui_container["can_buy_tab"]["icon"].icon = m_buff_detail.m_brief.m_icon_name;

            m_ui_container["can_buy_tab"]["info_desc"].text = m_buff_detail.m_brief.m_desc;
        }
        else if (m_buff_detail.m_brief.m_is_manor)
        {
            m_top_tab_group.SetTab(m_ui_container["manor_tab"].transform);

            m_ui_container["manor_tab"]["icon"].icon = m_buff_detail.m_brief.m_icon_name;

            m_ui_container["manor_tab"]["info_desc"].text = m_buff_detail.m_brief.m_desc;
        }
        else
        {
            m_top_tab_group.SetTab(m_ui_container["normal_tab"].transform);

            m_ui_container["normal_tab"]["icon"].icon = m_buff_detail.m_brief.m_icon_name;

            m_ui_container["normal_tab"]["info_desc"].text = m_buff_detail.m_brief.m_desc;
        }

        // The list fills each row through SetBuffDetailItemsValue, passing the row transform and
        // its item index, for m_item_list.Count items.
        m_buff_detail_list_obj.SetDynamic(SetBuffDetailItemsValue);
        m_buff_detail_list_obj.SetLayerMaxIdx(m_buff_detail.m_item_list.Count, true, false);
    }

    void SetBuffDetailItemsValue(Transform trans, int index)
    {
        Item item = m_buff_detail.m_item_list[index];

        UITransform ui_transform = m_ui_container[trans];
        // The controller's use and buy buttons read this item id from the row three parents above
        // them.
        ui_transform.transform.name = Util.AddParam(item.m_id) + "buff_items_list_item";

        ui_transform["icon"].icon = item.m_icon_name;

        ui_transform["name_desc"].text = item.m_name;

        ui_transform["info_desc"].text = item.m_desc;

        // An owned item shows its owned count under the use block; otherwise the buy-and-use block
        // shows the current price.
        if (item.m_own > 0)
        {
            ui_transform["can_use_status"].active = true;
            ui_transform["buy_use_status"].active = false;

            ui_transform["can_use_status"]["own_num_desc"].text =
                DocmData.GetEscLabel(13005, Util.LongValueToCommaString(item.m_own));
        }
        else
        {
            ui_transform["can_use_status"].active = false;
            ui_transform["buy_use_status"].active = true;

            ui_transform["buy_use_status"]["gem_num_desc"].text =
                Util.LongValueToCommaString(ItemModel.GetItemNowPrice(item.m_id));
        }
    }

    void UpdateBuffDetailValue()
    {
        // Stops when the detail page or the active tab is hidden, or when the buff is no longer in
        // bonus.
        if (!m_ui_container["buff_detail_page"].active || !m_ui_container["active_tab"].active ||
            !m_buff_detail.m_brief.m_in_bonus)
        {
            CancelInvoke("UpdateBuffDetailValue");
            return;
        }

        long count = m_buff_detail.m_brief.m_end_time - TimerManager.GameTime();
        if (count >= 0)
        {
            m_ui_container["active_tab"]["progress_bar"].sliderValue =
                            1f - (float)count / (float)m_buff_detail.m_brief.m_time_total;

            m_ui_container["active_tab"]["progress_bar"].text = Util.SecToDHMS(count);
        }
        else
        {
            // On expiry the timer stops and a detail refresh is requested, which reloads the buff
            // from the controller.
            CancelInvoke("UpdateBuffDetailValue");

            MsgManager.Broadcast(MsgHelper.Action("Buff", "action_refresh_buff_detail"), new Hashtable());
        }
    }

    #endregion
}
