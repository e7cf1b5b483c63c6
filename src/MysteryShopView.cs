/*
 * Drives a shop window with two tabs: a list of goods priced in purple coins, and a mercenary
 * list. Each tab is drawn from a detail object passed in a hashtable. view_init prepares the
 * widgets and two pooled lists. view_open stores the shop detail, draws the tab named by its m_tab
 * field and starts a one-second countdown. view_close stops every Invoke timer. The public and
 * coroutine refresh entries swap in a new detail and redraw. The animated refresh raises a mask,
 * slides the rows out, rebinds them and slides them back before lowering the mask.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using System.Linq;

public class MysteryShopView : WindowBaseView
{
    /// <summary>
    /// Pool of rows for the goods list, configured in view_init. SetShopTabStatus fills it through
    /// GopInstantiate, and the animated refresh later reads those rows back as the children of
    /// mystery_list_root.
    /// </summary>
    InstantianObjList m_mystery_list_panel_inst = new InstantianObjList();
    /// <summary>
    /// Pool of rows for the mercenary list, filled by SetMercenaryTabStatus.
    /// </summary>
    InstantianObjList m_mercenary_list_panel_inst = new InstantianObjList();

    /// <summary>
    /// Timings in seconds for the animated refresh. Each row moves for 0.1s, the next row starts
    /// 0.05s later, and there is a 0.15s pause after the last row. With 4 rows, the exit phase
    /// waits 4 × 0.05 + 0.15 = 0.35s before rebinding.
    /// </summary>
    private const float ANIM_PLAY_TIME = 0.1f;
    private const float ANIM_WAIT_TIME = 0.05f;
    private const float ANIM_WAIT_AT_END = 0.15f;

    private const float ANIM_EXIT_TIME = 0.1f;
    private const float ANIM_EXIT_WAIT_TIME = 0.05f;

    private UIPlayTween		m_play_tween        = null;
    /// <summary>
    /// Seconds left until the shop's next refresh. It is set to the detail's refresh time minus
    /// TimerManager.GameTime() and reduced by one on each tick of UpdateMysteryshopPage. It may go
    /// below zero.
    /// </summary>
    private long m_last_refresh_time;
    private MysteryShopDetail m_mystery_shop_detail;
    private MercenaryDetail m_mercenary_detail;

    /// <summary>
    /// Local position of the scroll camera at init; the animated refresh tweens the camera back to
    /// it.
    /// </summary>
    private Vector3 m_camera_start_pos;

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init, before any lookup.
    /// </summary>
    private static string[] needAddWidgetObj = 
        {
          "mysteryshop_page", 
          "shop_mercenary_btn_group",
		  "shop_mercenary_tab_group",
          "shop_tab_status", "mercenary_tab_status",
          "footer",
		  "mystery_list_root", "mystery_list_panel",
        };
    /// <summary>
    /// base.view_init runs first so that m_ui_container and m_trans are available before Prepare
    /// and the lookups below.
    /// </summary>
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

		m_ui_container.Prepare(needAddWidgetObj);
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

        // Both pools use the vertical direction; the goods list is given 1 where the mercenary
        // list is given 3, along with different size values.
        m_mystery_list_panel_inst.Init(m_ui_container["mystery_list_panel"].transform,
			m_ui_container["mystery_list_root"].transform, null, 150f, 0f, 1,
            InstantianObjList.ScrollDirection.Vertical, false);

        m_mercenary_list_panel_inst.Init(m_ui_container["mercenary_list_panel"].transform,
			m_ui_container["mercenary_list_root"].transform, null, 234f, 198f, 3,
            InstantianObjList.ScrollDirection.Vertical, false);

        // Read after the panels are set up; reused later as the target that returns the camera.
        m_camera_start_pos = m_ui_container["mystery_list_panel"]["mystery_list_panel_scroll_camera"].transform.localPosition;
    }

    /// <summary>
    /// Expects key "mystery_shop" to hold a MysteryShopDetail, since the cast throws if the type
    /// differs. The mercenary status widget is hidden before the page is drawn.
    /// </summary>
    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        m_mystery_shop_detail = (MysteryShopDetail)hash_param["mystery_shop"];
        m_ui_container["mercenary_tab_status"].active = false;
        SetMysteryshopPage(hash_param);
        yield break;
    }
    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Clicks are turned off for the window, but the collider returned by SetClickable, if
        // there is one, is enabled again.
        BoxCollider maxBC = UiUtil.SetClickable(this.transform, false);
        if(maxBC != null)
        {
            maxBC.enabled = true;
        }
        // With no UIPlayTween, the root is hidden directly instead of by the reverse tween.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        // CancelInvoke with no argument stops every Invoke on this behaviour, including the
        // repeating countdown.
        CancelInvoke();
        yield break;
    }

    private void SetMysteryshopPage(Hashtable hash_param)
    {
        // Stopping any running countdown first keeps repeated calls from stacking ticks that would
        // subtract more than one second per second.
        CancelInvoke("UpdateMysteryshopPage");
        m_ui_container["window_top_root"]["window_title_desc"].text = DocmData.GetLabel(57001);
        // In non-release builds the title is prefixed with the result of
        // BuildingModel.GetPosByType(201) and the number 60.
        if(!Const.IS_RELEASE)
            m_ui_container["window_top_root"]["window_title_desc"].text = BuildingModel.GetPosByType(201) + ": " + 60 + ": " + m_ui_container["window_top_root"]["window_title_desc"].text;
        m_ui_container["purple_btn"]["desc"].text = Util.LongValueToCommaString(m_mystery_shop_detail.m_own_purple_coin);
        SetShopMercenaryBtnGroup(hash_param);
        SetStaticInfoRoot(hash_param);
        // The first tick runs after one second, then once each second.
        InvokeRepeating("UpdateMysteryshopPage", 1f, 1f);
    }
    private void UpdateMysteryshopPage()
    {
        // The countdown stops itself once the shop page is hidden, so it does not run while the
        // page is off screen.
        if(!m_ui_container["mysteryshop_page"].active)
        {
            CancelInvoke("UpdateMysteryshopPage");
            return;
        }
        // Example: 125 becomes 124, and both time labels show SecToString(124).
        m_last_refresh_time = m_last_refresh_time- 1;
        m_ui_container["refresh_time_root"]["refresh_time_desc"].text = Util.SecToString(m_last_refresh_time);
        m_ui_container["static_info_root"]["next_refresh_time_desc"].text = Util.SecToString(m_last_refresh_time);
        // Once the value reaches zero or below, a refresh action is broadcast on every tick while
        // the page is valid or m_max_num > 0, until new data resets the value.
        if(m_last_refresh_time <= 0)
        {
            if(m_mystery_shop_detail.m_is_curpage_vaild|| m_mystery_shop_detail.m_max_num>0)
            {
                MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_time_to_refresh"), new Hashtable());
            }
        }
    }
    private void SetShopMercenaryBtnGroup(Hashtable hash_param)
    {
        // The enum is compared as an int against the MysteryShopTab constants; any other value
        // leaves the tab area as it was.
        int tab = (int)m_mystery_shop_detail.m_tab;       //current tab
        switch (tab)
        {
            case MysteryShopTab.TAB_SHOP:
                SetShopGroupBtn(hash_param);
                break;
            case MysteryShopTab.TAB_TRANING:
                SetMercenaryGroupBtn(hash_param);
                break;
        }
    }

    /// <summary>
    /// Replaces the shop detail and redraws the shop tab. The countdown value and timer are left
    /// alone.
    /// </summary>
    public void view_shop_group_btn(Hashtable hash_param)
    {
        m_mystery_shop_detail = (MysteryShopDetail)hash_param["mystery_shop"];
        SetShopGroupBtn(hash_param);
    }
    /// <summary>
    /// SetShopGroupBtn and SetShopGroupStatus only pass the call through to SetShopTabStatus.
    /// </summary>
    private void SetShopGroupBtn(Hashtable hash_param)
    {
        SetShopGroupStatus(hash_param);
    }
    private void SetShopGroupStatus(Hashtable hash_param)
    {
        SetShopTabStatus(hash_param);
    }

    /// <summary>
    /// Needs key "need_mercenary_data". SetMercenaryTabStatus reads m_mercenary_detail, so it must
    /// be set before that call.
    /// </summary>
    public void view_mercenary_group_btn(Hashtable hash_param)
    {
        m_mercenary_detail = (MercenaryDetail)hash_param["need_mercenary_data"];
        SetMercenaryGroupBtn(hash_param);
    }
    /// <summary>
    /// SetMercenaryGroupBtn and SetMercenaryGroupStatus only pass the call through to
    /// SetMercenaryTabStatus.
    /// </summary>
    private void SetMercenaryGroupBtn(Hashtable hash_param)
    {
        SetMercenaryGroupStatus(hash_param);
    }
    private void SetMercenaryGroupStatus(Hashtable hash_param)
    {
        SetMercenaryTabStatus(hash_param);
    }
    private void SetStaticInfoRoot(Hashtable hash_param)
    {
        m_ui_container["static_info_root"]["businessman_icon"].icon = DataUtil.GetIconName(IconId.character, 0);
        m_ui_container["static_info_root"]["background_icon"].icon = DataUtil.GetIconName(IconId.common_bg, 15);
        long next_refresh_time = m_mystery_shop_detail.m_refresh_time;
        // Example: a refresh time of 10000 and a game time of 9400 give 600 seconds, which
        // SecToString formats for both labels.
        m_last_refresh_time = next_refresh_time - TimerManager.GameTime();
        m_ui_container["refresh_time_root"]["refresh_time_desc"].text = Util.SecToString(m_last_refresh_time);
        m_ui_container["static_info_root"]["next_refresh_time_desc"].text = Util.SecToString(m_last_refresh_time);
    }

    /// <summary>
    /// Redraws the shop tab from m_mystery_shop_detail: the progress text, the coin count, the pass
    /// button state and the goods rows.
    /// </summary>
    private void SetShopTabStatus(Hashtable hash_param)
    {
        m_ui_container["static_info_root"]["shop_info"].SetTab();
        m_ui_container["static_info_root"]["onsale_status"].SetTab();
		m_ui_container["mercenary_tab_status"].active = false;
        m_ui_container["footer"].active = true;
        int cur_index = m_mystery_shop_detail.m_index_num;
        int max_index = m_mystery_shop_detail.m_max_num;
		// The current and max page numbers, joined by "&", are passed to GetEscLabel with label
		// 57018.
		string progress_str = cur_index.ToString() + "&" + max_index.ToString();
		m_ui_container["static_info_root"]["shop_info"]["progress_desc"].text = DocmData.GetEscLabel(57018, progress_str);
        m_ui_container["window_top_root"]["purple_btn"]["desc"].text = Util.LongValueToCommaString(m_mystery_shop_detail.m_own_purple_coin);
		// A valid page shows the goods and a pass button; otherwise the not-on-sale state is
		// shown.
		if (m_mystery_shop_detail.m_is_curpage_vaild)
		{
            m_ui_container["shop_mercenary_tab_group"]["shop_tab_status"]["onsale_root"].active = true;
            //set pass btn type
            if (m_mystery_shop_detail.m_is_pass_btn_vaild && m_mystery_shop_detail.m_own_purple_coin >= m_mystery_shop_detail.m_refresh_price)
            {
                // pass_btn is used only when passing is allowed and coins ≥ the refresh price. A
                // price of 0 shows the free root with label 57024. Example: coins 50, price 30
                // gives pass_btn with 30 shown.
                m_ui_container["static_info_root"]["onsale_status"]["pass_btn"].SetTab();
                if(m_mystery_shop_detail.m_refresh_price == 0)
                {
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["pass_button_lb"].text = DocmData.GetLabel(57024);
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["free_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["gem_pass_root"].active = false;
                }
                else
                {
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["free_pass_root"].active = false;
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["gem_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["gem_num_lb"].text = m_mystery_shop_detail.m_refresh_price.ToString();
                }
            }
            else
            {
                // Reached when passing is not allowed, or coins < price. If not allowed, the free
                // root is shown whatever the price. Example: coins 20, price 30 gives
                // cant_pass_btn with 30 shown.
                m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"].SetTab();
                if(!m_mystery_shop_detail.m_is_pass_btn_vaild)
                {
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["free_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["gem_pass_root"].active = false;
                }
                else
                {
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["free_pass_root"].active = false;
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["gem_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["gem_num_lb"].text = m_mystery_shop_detail.m_refresh_price.ToString();
                }
            }
            //            set need_res list
            List<Reward> need_reward_list = m_mystery_shop_detail.m_need_list;
            List<Transform> mystery_list = new List<Transform>();
            // The returned transforms are indexed alongside need_reward_list, so the pool must
            // yield at least Count rows.
            m_mystery_list_panel_inst.GopInstantiate(need_reward_list.Count, ref mystery_list, true);
            for (int i = 0, max = need_reward_list.Count; i < max; i++)
            {
                SetMysteryListItem(mystery_list[i], need_reward_list[i], i, true);
            }
        }
        else
        {
            // Hides the goods list, switches to the not-on-sale tab and hides the header's refresh
            // timer.
            m_ui_container["shop_mercenary_tab_group"]["shop_tab_status"]["onsale_root"].active = false;
            m_ui_container["static_info_root"]["not_onsale_status"].SetTab();
            m_ui_container["header"]["onsale_status"]["refresh_time_root"].active = false;
        }
    }

    // Set own num ext
    private bool IsOwnNumShow(int type)
    {
		// Returns false for every type, so SetMysteryListItem always hides item_num_desc.
		return false;
    }

    /// <summary>
    /// Looks up the owned count for item, material and crystal rewards by id cast to int; any other
    /// type gives 0.
    /// </summary>
    private long GetRewardOwnNum(Reward reward)
    {
        if (reward.m_type == RewardGetType.ITEM)
        {
            return ItemModel.GetItemOwn((int)reward.m_id);
        }
        else if (reward.m_type == RewardGetType.MATERIAL)
        {
            return UserData.GetUserMaterialNum((int)reward.m_id);
        }
        else if (reward.m_type == RewardGetType.CRYSTAL)
        {
            return UserData.GetUserCrystalNum((int)reward.m_id);
        }
        return 0;
    }

    /// <summary>
    /// When allow_download is true the real icon is always set. When false, the real icon is set
    /// only if the big icon's asset bundle is already downloaded; otherwise a missing-icon
    /// placeholder is shown.
    /// </summary>
    private void SetMysteryListItem(Transform trans, Reward need_reward, int i, bool allow_download = true)
    {
        //set need_reward
        if (allow_download || AssetUpdateManager.IsAssetDownloaded("dyn_resource_icon", need_reward.m_big_icon_name + ".assetbundle"))
        {
            m_ui_container[trans]["item_item_icon"].active = true;
            m_ui_container[trans]["item_default_icon"].active = false;
            // Character rewards go through RewardUtil.SetReward; other types assign the reward to
            // the icon widget.
            if (need_reward.m_type == RewardGetType.CHARACTER)
            {
                RewardUtil.SetReward(m_ui_container[trans]["item_item_icon"].transform, need_reward, true);
            }
            else
            {
                m_ui_container[trans]["item_item_icon"].reward = need_reward;
            }
        }
        else
        {
            m_ui_container[trans]["item_item_icon"].active = false;
            m_ui_container[trans]["item_default_icon"].active = true;
            m_ui_container[trans]["item_default_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 1);
        }
        m_ui_container[trans]["item_desc"].text = need_reward.m_desc;
        m_ui_container[trans]["item_name_desc"].text = need_reward.m_name + " * " + need_reward.m_num;
        // The row's name is prefixed with Util.AddParam(i), the row index.
        trans.name = Util.AddParam(i) + trans.name;
        if (IsOwnNumShow(need_reward.m_type))
        {
            m_ui_container[trans]["item_num_desc"].text = GetRewardOwnNum(need_reward).ToString();
        }
        else
        {
            m_ui_container[trans]["item_num_desc"].active = false;
        }
        // Equal amounts count as affordable. Example: coins 100 and price 100 give buy_btn with
        // yellow text; coins 99 give cant_buy_btn with red text.
        if (m_mystery_shop_detail.m_own_purple_coin < need_reward.m_purple_price)
        {
            m_ui_container[trans]["cant_buy_btn"].SetTab();
            m_ui_container[trans]["item_price"]["purple_price_desc"].color = UiUtil.GetEnumColor(EnumColor.Red);
        }
        else
        {
            m_ui_container[trans]["buy_btn"].SetTab();
            m_ui_container[trans]["item_price"]["purple_price_desc"].color = UiUtil.GetEnumColor(EnumColor.Yellow);
        }
        m_ui_container[trans]["item_price"]["purple_price_desc"].text = Util.LongValueToCommaString(need_reward.m_purple_price);
    }

    /// <summary>
    /// Draws from m_mercenary_detail: coin count, info tab, and either the list or the closed
    /// state. The footer is hidden on this tab.
    /// </summary>
    private void SetMercenaryTabStatus(Hashtable hash_param)
    {
        m_ui_container["window_top_root"]["purple_btn"]["desc"].text = Util.LongValueToCommaString(m_mercenary_detail.m_own_purple_coin);
        m_ui_container["static_info_root"]["mercenary_info"].SetTab();
        m_ui_container["footer"].active = false;
        if(m_mercenary_detail.m_is_mercenary_open)
        {
            m_ui_container["shop_mercenary_tab_group"]["mercenary_tab_status"]["can_mercenary_root"].SetTab();
            List<TroopBrief> mercenary_list = m_mercenary_detail.m_need_list;
            List<Transform> can_mercenary_list = new List<Transform>();
            // As with the goods list, the pool must return at least mercenary_list.Count rows.
            m_mercenary_list_panel_inst.GopInstantiate(mercenary_list.Count, ref can_mercenary_list, true);
            for (int i = 0, max = mercenary_list.Count; i < max; i++)
            {
                SetMercenaryListItem(can_mercenary_list[i], mercenary_list[i], i);
            }
        }
        else
        {
            // When closed, the closed root is shown and the info widget is hidden.
            m_ui_container["shop_mercenary_tab_group"]["mercenary_tab_status"]["cant_mercenary_root"].SetTab();
            m_ui_container["static_info_root"]["mercenary_info"].active = false;
        }
    }

    private void SetMercenaryListItem(Transform trans, TroopBrief index, int i)
    {
        SetItemInfoRoot(trans, index, i);
		// Rows that cannot train switch to the lock tab, and the lock icon shows the troop's icon.
		if (index.m_can_train)
		{
			m_ui_container[trans]["item_status_root"]["normal_status"].SetTab();
		}
		else
		{
			m_ui_container[trans]["item_status_root"]["lock_status"].SetTab();
            m_ui_container[trans]["item_status_root"]["lock_icon"].icon = index.m_icon_name;
		}
	}
	private void SetItemInfoRoot(Transform trans, TroopBrief index, int i)
	{
        m_ui_container[trans]["item_info_root"]["item_icon"].icon = index.m_icon_name;
        m_ui_container[trans]["item_own_bg"]["item_own_desc"].text = Util.LongValueToCommaString(index.m_own);
        m_ui_container[trans]["item_info_root"]["item_name_desc"].text = index.m_desc;
        // Unlike goods rows, the prefix here is the troop id, not the row index.
        trans.name = Util.AddParam(index.m_id) + trans.name;
	}

    /// <summary>
    /// Coroutine form of view_mercenary_group_btn: it replaces the mercenary detail and redraws.
    /// </summary>
    private IEnumerator view_refresh_mercenary(Hashtable hash_param)
    {
        m_mercenary_detail = (MercenaryDetail)hash_param["need_mercenary_data"];
        SetMercenaryGroupBtn(hash_param);
        yield break;
    }

    private IEnumerator view_normal_refresh_mysteryshop(Hashtable hash_param)
    {
        m_mystery_shop_detail = (MysteryShopDetail)hash_param["mystery_shop"];
        // The remaining time is recomputed here, but the timer is not restarted; the existing tick
        // continues from the new value.
        m_last_refresh_time = m_mystery_shop_detail.m_refresh_time - TimerManager.GameTime();
        if(m_last_refresh_time <= 0)
        {
            // If the new refresh time has already passed, a close action is broadcast, yet the tab
            // is still redrawn below.
            MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_close"), new Hashtable());
        }
        SetShopTabStatus(hash_param);
        yield break;
    }

    private IEnumerator view_anim_refresh_mysteryshop(Hashtable hash_param)
    {
        // Waits, checking at each frame end, until any open Mask window closes, then opens its own
        // mask with MASK_TYPE_ALL_CAN_CLICK.
        while (WindowManager.GetAtive("Mask"))
        {
            yield return new WaitForEndOfFrame();
        }
        Hashtable map = new Hashtable();
        map.Add("status", MaskType.MASK_TYPE_ALL_CAN_CLICK);
        MsgManager.Broadcast(MsgHelper.Action("Mask", "action_open"), map);

        //add animate
        //start pos
        List<Transform> trans_list = new List<Transform>();
        List<Vector3> pos_list = new List<Vector3>();
        // The rows and their positions are captured before anything moves, so rows can return to
        // their original slots.
        Vector3 start_pos = m_ui_container["mystery_list_panel"]["start_pos"].transform.position;
        for(int i = 0, max = m_ui_container["mystery_list_root"].transform.childCount; i < max; i++)
        {
            trans_list.Add(m_ui_container["mystery_list_root"].transform.GetChild(i));
            pos_list.Add(m_ui_container["mystery_list_root"].transform.GetChild(i).position);
        }
        for (int i = 0, max = trans_list.Count; i < max; i++)
        {
            // Exit phase: each row moves to its own tween_end_pos, staggered by ANIM_WAIT_TIME.
            trans_list[i].DOMove(m_ui_container[trans_list[i]]["tween_end_pos"].transform.position, ANIM_PLAY_TIME).SetEase(Ease.Linear);
            yield return new WaitForSeconds(ANIM_WAIT_TIME);      //test dont't too fast
        }
        yield return new WaitForSeconds(ANIM_WAIT_AT_END);
        // The new detail is read only after the exit phase, so the old rows stay visible while
        // they move out.
        m_mystery_shop_detail = (MysteryShopDetail)hash_param["mystery_shop"];
        //last refresh time
        m_ui_container["static_info_root"]["shop_info"].SetTab();
        m_ui_container["static_info_root"]["onsale_status"].SetTab();
		// Unlike view_open, this path does not redraw the static icons or the time labels; the
		// next tick updates the labels.
		m_last_refresh_time = m_mystery_shop_detail.m_refresh_time - TimerManager.GameTime();
        int cur_index = m_mystery_shop_detail.m_index_num;
        int max_index = m_mystery_shop_detail.m_max_num;
		string progress_str = cur_index.ToString() + "&" + max_index.ToString();
		m_ui_container["static_info_root"]["shop_info"]["progress_desc"].text = DocmData.GetEscLabel(57018, progress_str);
        m_ui_container["window_top_root"]["purple_btn"]["desc"].text = Util.LongValueToCommaString(m_mystery_shop_detail.m_own_purple_coin);
		if (m_mystery_shop_detail.m_is_curpage_vaild)
		{
			m_ui_container["shop_mercenary_tab_group"]["shop_tab_status"]["onsale_root"].active = true;
            //set pass btn type
            if (m_mystery_shop_detail.m_is_pass_btn_vaild && m_mystery_shop_detail.m_own_purple_coin >= m_mystery_shop_detail.m_refresh_price)
            {
                m_ui_container["static_info_root"]["onsale_status"]["pass_btn"].SetTab();
                if (m_mystery_shop_detail.m_refresh_price == 0)
                {
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["pass_button_lb"].text = DocmData.GetLabel(57024);
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["free_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["gem_pass_root"].active = false;
                }
                else
                {
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["free_pass_root"].active = false;
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["gem_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["pass_btn"]["gem_num_lb"].text = m_mystery_shop_detail.m_refresh_price.ToString();
                }

            }
            else
            {
                m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"].SetTab();
                if (!m_mystery_shop_detail.m_is_pass_btn_vaild)
                {
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["free_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["gem_pass_root"].active = false;
                }
                else
                {
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["free_pass_root"].active = false;
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["gem_pass_root"].active = true;
                    m_ui_container["static_info_root"]["onsale_status"]["cant_pass_btn"]["gem_num_lb"].text = m_mystery_shop_detail.m_refresh_price.ToString();
                }
            }
            //inactive trans
            for (int i = 0; i < trans_list.Count; i++)
            {
                // Every row is placed at start_pos so that it slides back in from there.
                trans_list[i].position = start_pos;
            }
            //replace goods
            List<Reward> need_reward_list = m_mystery_shop_detail.m_need_list;
            for (int i = 0, max = need_reward_list.Count; i < max; i++)
            {
                
                // The reward list is indexed into trans_list, so it must not be longer than the
                // captured rows. With allow_download false, icons that are not yet downloaded show
                // the placeholder during the slide.
                SetMysteryListItem(trans_list[i], need_reward_list[i], i, false);
                
            }
            //action
            for (int i = trans_list.Count; i > 0 ; i--)
            {
				// Enter phase runs in reverse order. With 3 rows, row 2 starts at 0s, row 1 at
				// 0.05s and row 0 at 0.1s.
				trans_list [i - 1].DOMove(pos_list [i - 1], ANIM_PLAY_TIME).SetEase(Ease.Linear);
                yield return new WaitForSeconds(ANIM_WAIT_TIME);      //test dont't too fast
            }

            yield return new WaitForSeconds(ANIM_WAIT_AT_END);

            //download
            for (int i = 0, max = need_reward_list.Count; i < max; i++)
            {
                // After the rows settle, they are bound again with downloads allowed, which
                // replaces any placeholders.
                SetMysteryListItem(trans_list[i], need_reward_list[i], i, true);
            }
        }
        else
        {
            // Hides the goods list, switches to the not-on-sale tab and hides the header's refresh
            // timer.
            m_ui_container["shop_mercenary_tab_group"]["shop_tab_status"]["onsale_root"].active = false;
            m_ui_container["static_info_root"]["not_onsale_status"].SetTab();
            m_ui_container["header"]["refresh_time_root"].active = false;
        }

		// In both branches the scroll camera is tweened back to the position recorded in
		// view_init.
		m_ui_container["mystery_list_panel"]["mystery_list_panel_scroll_camera"].transform.DOLocalMove(m_camera_start_pos, ANIM_PLAY_TIME).SetEase(Ease.Linear);

        // Closes the mask opened at the start, in both branches.
        MsgManager.Broadcast(MsgHelper.Action("Mask", "action_close"), new Hashtable());
        yield break;
    }
}
