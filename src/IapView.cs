/*
 * Builds the scrolling IAP store list. SetIapDetail lays out three sections in order: theme
 * promotions (each with its own loaded prefab), normal promotions, then plain IAP items. It fills
 * m_data_list and an id list index by index and hands the id list to DynamicScrollObjList. That
 * list calls SetAllIapItemValue for each shown row, and the row's name picks the filler. Promotion
 * rows carry their instant id, project id and end time in their names. RefreshTimeLeft parses
 * these every second to update countdowns, and reopens the Iap window once any row has expired.
 * view_init must run before SetIapDetail so the templates and the list exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IapView : WindowBaseView
{
	private const string c_item_root_path = "prefab/ui/ui_use_item/";
	private const string c_theme_promote_item_name = "theme_item";
	private const string c_normal_promote_item_name = "normal_item";
    private const string c_default_promote_item_name = "default";
    private const string c_iap_item_name = "iap_item";
    /// <summary>
    /// Caps on how many bonus rewards one card shows: 6 on a theme card, 3 on a normal promotion
    /// card.
    /// </summary>
    private const int c_max_theme_show_num = 6;
    private const int c_max_normal_show_num = 3;

    private UIPlayTween m_play_tween;
	/// <summary>
	/// Replaced by a fresh instance in view_init before any use.
	/// </summary>
	private DynamicScrollObjList m_iap_obj_list = new DynamicScrollObjList();
	/// <summary>
	/// Index i here matches entry i of the id list built in SetIapDetail, and is the index passed
	/// to SetAllIapItemValue.
	/// </summary>
	private List<System.Object> m_data_list;

	private Transform m_iap_item;
	private Transform m_normal_promote_item;

	public IapView()
	{

	}

	public override void view_init(Hashtable map)
	{
		m_ui_container.Prepare(new string[]{
			"iap_list_panel",
			"iap_list_root",
			"iap_promote_reward_root"});

		m_play_tween = m_trans.GetComponent<UIPlayTween>();

		m_iap_obj_list = new DynamicScrollObjList();
		// SetAllIapItemValue is the per-row callback the list calls with a row's transform and
		// data index.
		m_iap_obj_list.Init(
			m_ui_container["iap_list_panel"].transform,
			m_ui_container["iap_list_panel"]["iap_list_root"].transform,
			SetAllIapItemValue,
			DynamicScrollObjList.ScrollDirection.Vertical,
			null, null, null, 0, 50);

        InitRootChildItem();
	}

    /// <summary>
    /// Finds the templates by exact child name under iap_list_root; a duplicate name means the last
    /// match wins, and a missing one leaves the field null.
    /// </summary>
    private void InitRootChildItem()
    {
        for (int i = 0; i < m_ui_container["iap_list_root"].transform.childCount; i++)
        {
            if (m_ui_container["iap_list_root"].transform.GetChild(i).name == c_iap_item_name)
            {
                m_iap_item = m_ui_container["iap_list_root"].transform.GetChild(i);
            }
            else if (m_ui_container["iap_list_root"].transform.GetChild(i).name == c_normal_promote_item_name)
            {
                m_normal_promote_item = m_ui_container["iap_list_root"].transform.GetChild(i);
            }
        }
    }
	
	public override IEnumerator view_open(Hashtable map)
	{
		m_ui_container[m_trans].active = true;
		
		m_play_tween.Play(true);

		SetIapDetail(map);

		yield break;
	}
	
	public override IEnumerator view_close(Hashtable hash_param)
	{
		m_play_tween.Play(false);

		yield break;
	}

	private void view_refresh_window(Hashtable map)
	{
		SetIapDetail(map);
	}

	private void SetIapDetail(Hashtable map)
	{
		// The map must hold ib_list, ipd_dict and re_pos, and ipd_dict must contain keys 1 and 2,
		// or the indexers below throw.
		List<IapBrief> r_ib_list = (List<IapBrief>)map["ib_list"];
        Dictionary<int, IapPromoteDetail> r_ipd_dict = (Dictionary<int , IapPromoteDetail>)map["ipd_dict"];
        bool is_ignore_op = (bool)map["re_pos"];

		List<Transform> ib_prefab_list = new List<Transform>();
		List<string> id_list = new List<string>();

        //初始化data_list
        m_data_list = new List<object>();

        //添加专题促销
        int promote_style = 1;
        IapPromoteDetail ipd = r_ipd_dict[promote_style];
        if (ipd.m_is_available)
        {
            //add to prefab list
            for (int i = 0; i < ipd.m_ipb_list.Count; i++)
            {
                // Each theme promotion gets its own instantiated prefab, and that prefab's name
                // becomes its id entry.
                Transform theme_trans = GetIapThemePromoteTrans(ipd.m_ipb_list[i]);
                ib_prefab_list.Add(theme_trans);

                //add to item list
                id_list.Add(theme_trans.name);

                //add to data list
                m_data_list.Add(ipd.m_ipb_list[i]);
            }
        }

        //添加促销（非专题）
        promote_style = 2;
        ipd = r_ipd_dict[promote_style];
        if (ipd.m_is_available)
        {
            for (int i = 0; i < ipd.m_ipb_list.Count; i++)
            {
                // Normal promotions all reuse the single normal_item template, so only its name is
                // recorded.
                id_list.Add(c_normal_promote_item_name);

                m_data_list.Add(ipd.m_ipb_list[i]);
            }
        }

        //添加原先的ui item
        ib_prefab_list.Add(m_normal_promote_item);
        // The shared templates are appended after any theme prefabs. Example: 2 theme, 1 normal
        // and 3 plain items give ids [themeA, themeB, normal_item, iap_item, iap_item, iap_item],
        // with data indexes 0 to 5 lining up.
        ib_prefab_list.Add(m_iap_item);

        //添加ib_list
        for (int i = 0; i < r_ib_list.Count; i++)
		{
			//add to item list
            id_list.Add(c_iap_item_name);

			//add to data list
			m_data_list.Add(r_ib_list[i]);
		}

        // Only when re_pos is true are the prefabs handed to the list's pool; the same flag is
        // then passed to SetItemListByMaxIdx.
        if (is_ignore_op)
        {
            m_iap_obj_list.AddItemToPool(ib_prefab_list);
        }

        m_iap_obj_list.SetItemListByMaxIdx(id_list, is_ignore_op, false, null);


        // The old timer is cancelled first so repeated refreshes don't stack timers; the first
        // tick comes after 0.01s, then one each second.
        CancelInvoke("RefreshTimeLeft");
        InvokeRepeating("RefreshTimeLeft", 0.01f, 1f);
	}

    /// <summary>
    /// 获取专题item
    /// </summary>
    /// <param name="ipb"></param>
    /// <returns></returns>
    private Transform GetIapThemePromoteTrans(IapPromoteBrief ipb)
    {
        Transform res_trans;
        // For example, style "x" loads "prefab/ui/ui_use_item/x_theme_item". If that returns null,
        // "default_theme_item" is loaded instead and an error is logged.
        GameObject game_obj = ResourceManager.LoadInstantiate(c_item_root_path + ipb.m_ui_style + "_" + c_theme_promote_item_name, string.Empty);
        if (game_obj == null)
        {
            res_trans = ResourceManager.LoadInstantiate(c_item_root_path + c_default_promote_item_name + "_" + c_theme_promote_item_name, string.Empty).transform;
            Debug.LogError(ipb.m_ui_style + " not exist!");
        }
        else
        {
            res_trans = game_obj.transform;
        }

        return res_trans;
    }

	/// <summary>
	/// 设置item内容
	/// </summary>
	/// <param name="go">Go.</param>
	private void SetAllIapItemValue(Transform go, int index)
	{
	    // Matches by substring because rows get id prefixes added to their names. The theme check
	    // runs first, so a name containing theme_item is never treated as another kind.
	    bool is_iap_item = go.name.Contains(c_iap_item_name);
		bool is_iap_theme = go.name.Contains(c_theme_promote_item_name);
        bool is_iap_normal_promote = go.name.Contains(c_normal_promote_item_name);
	    if (is_iap_theme)
	    {
	        Hashtable map = new Hashtable();
            map.Add("go", go);
	        map.Add("data", m_data_list[index]);

            // Theme rows are filled by broadcasting the row and its data to the IapPromote plugin
            // rather than by a method of this view.
            MsgManager.Broadcast(MsgHelper.Action("IapPromote", "action_SetIapThemePromoteItemValue"), map);
	    }
        else if (is_iap_normal_promote)
        {
            SetIapNormalPromoteItemValue(go, index);
        }
	    else if(is_iap_item)
		{
			SetIapItemValue(go, index);
		}
	}

    /// <summary>
    /// 设置促销专题item值
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="index"></param>
    private void SetIapThemePromoteItemValue(Transform trans, int index)
    {
        // The name gets the ids and end time prefixed while its old name is kept, so the substring
        // checks still match. RefreshTimeLeft reads the third parameter back as the end time.
        IapPromoteBrief ipb = (IapPromoteBrief)m_data_list[index];
        
        //set item name
        trans.name = Util.AddParam(ipb.m_instant_id) +
                     Util.AddParam(ipb.m_project_id) +
                     Util.AddParam(ipb.m_end_time) +
                     trans.name;

        m_ui_container[trans]["win_title"].text = ipb.m_name;
        m_ui_container[trans]["description"].text = ipb.m_desc;
        m_ui_container[trans]["gems_icon"].icon = ipb.m_icon_name;
        m_ui_container[trans]["gems_icon"].MakePixelPerfect();

		m_ui_container[trans]["item_value_desc"].text = DocmData.GetEscLabel(37027, Util.LongValueToCommaString(ipb.m_present_gems));

        m_ui_container[trans]["promote_buy_btn"]["buy_btn_desc"].text = ipb.m_price.ToString();
        m_ui_container[trans]["promote_buy_btn"]["buy_lb"].text = DocmData.GetLabel(26005);

        SetReward(trans, ipb, true);
    }

    /// <summary>
    /// 设置促销一般专题值 
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="index"></param>
    private void SetIapNormalPromoteItemValue(Transform trans, int index)
    {
        //set item name
        IapPromoteBrief ipb = (IapPromoteBrief)m_data_list[index];
        // Rebuilt from the constant rather than the current name, so a row that is bound again
        // doesn't keep gaining prefixes.
        trans.name = Util.AddParam(ipb.m_instant_id) +
                     Util.AddParam(ipb.m_project_id) +
                     Util.AddParam(ipb.m_end_time) +
                     c_normal_promote_item_name;

        m_ui_container[trans]["more_btn"].text = DocmData.GetLabel(10015) + "...";
        // Rounds up the percentage of bonus value to gems. For example, 150 of 1000 gives 15, and
        // 155 of 1000 gives 15.5, which becomes 16.
        int normal_rate = Mathf.CeilToInt(ipb.m_present_item_value * 100f / ipb.m_get_gems);

        m_ui_container[trans]["gem_icon"].icon = ipb.m_icon_name;
        m_ui_container[trans]["gem_icon"].MakePixelPerfect();
        m_ui_container[trans]["item_value_desc"].text = DocmData.GetEscLabel(37029, normal_rate.ToString());
        m_ui_container[trans]["promote_buy_btn"]["buy_btn_desc"].text = ipb.m_price.ToString();
        m_ui_container[trans]["promote_buy_btn"]["buy_lb"].text = DocmData.GetLabel(26005);

        SetReward(trans, ipb, false); 
    }

    /// <summary>
    /// 设置促销专题礼物
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="ipb"></param>
    /// <param name="is_theme"></param>
    private void SetReward(Transform trans, IapPromoteBrief ipb, bool is_theme)
    {
        List<Transform> cur_list = new List<Transform>();

        int count = ipb.m_bonus_list.Count;
        // Example: a theme card with 8 bonuses shows 6 and turns more_btn on; a normal card with 3
        // shows all 3 and hides it.
        int max_show_num = is_theme ? c_max_theme_show_num : c_max_normal_show_num;
        if (count > max_show_num)
        {
            count = max_show_num;
        }

        ObjInstantian objInstantian = new ObjInstantian();
        objInstantian.Init(m_ui_container[trans]["iap_onsale_list_root"].transform, 65f, 0f, ObjInstantian.RowCol.ROW);
        // Fills cur_list with count instances under iap_onsale_list_root, which the loop below
        // indexes from 0 to count-1.
        objInstantian.Instantiate(count, ref cur_list, true);

        for (int i = 0; i < count; i++)
        {
            SetRewardValue(cur_list[i], ipb.m_bonus_list[i]);
        }

        //特殊处理
        if (ipb.m_bonus_list.Count > max_show_num)
        {
            m_ui_container[trans]["more_btn"].active = true;
            // Positions more_btn against the list panel through UiUtil.SetWidgetUpDown with a 10f
            // spacing.
            UiUtil.SetWidgetUpDown(m_ui_container[trans]["iap_onsale_list_panel"].transform, m_ui_container[trans]["more_btn"].transform, 10f, true);
        }
        else
        {
            m_ui_container[trans]["more_btn"].active = false;
        }
    }

	private void SetIapItemValue(Transform trans, int index)
	{
		IapBrief ib = (IapBrief)m_data_list[index];
		// Plain items carry only their key in the name and are not tracked by the countdown.
		trans.name = Util.AddParam(ib.m_key) + c_iap_item_name;
		
		m_ui_container[trans].active = true;
		m_ui_container[trans]["gem_icon"].icon = ib.m_icon_name;
		m_ui_container[trans]["gem_icon"].MakePixelPerfect();
		m_ui_container[trans]["buy_btn_desc"].text = ib.m_price.ToString();
	}

	private void SetRewardValue(Transform cur_trans, Reward reward)
	{
		// Each reward instance is renamed with its reward id before its icon, name and
		// comma-formatted amount are set.
		cur_trans.name = Util.AddParam(reward.m_id) + "reward_item";
		m_ui_container[cur_trans]["iap_onsale_icon"].reward = reward;
		m_ui_container[cur_trans]["iap_onsale_name_lb"].text = reward.m_name;
		m_ui_container[cur_trans]["iap_onsale_cost_lb"].text = Util.LongValueToCommaString(reward.m_num);
	}

	private void RefreshTimeLeft()
	{
		// The timer stops itself once the window root is inactive, so it does not keep ticking
		// while hidden.
		if (!m_ui_container[m_trans].active)
		{
			CancelInvoke("RefreshTimeLeft");
			return;
		}

		List<Transform> trans_list = m_iap_obj_list.GetTransfromList();

		bool refresh = false;
		foreach (Transform trans in trans_list)
		{
			// Only promotion rows have end times; plain IAP rows are skipped.
			if (trans.name.Contains(c_theme_promote_item_name) || trans.name.Contains(c_normal_promote_item_name))
			{
				List<string> param_list = Util.GetParamList(trans.name);

				if (param_list.Count == 0)
				{
					continue;
				}
				
				long time_left;
				// If parsing fails, time_left stays 0, so cur_left goes negative and the row
				// counts as expired.
				long.TryParse(param_list[2], out time_left);

				// Example: an end time of 1000 with GameTime 940 leaves 60, shown through
				// SecToDHMS.
				long cur_left = time_left - TimerManager.GameTime();
				m_ui_container[trans]["time_left_desc"].text = Util.SecToDHMS((int)cur_left);

				if (cur_left <= 0)
				{
                    refresh = true;
				}
			}
		}

		// However many rows expired, the Iap window is reopened just once, after every row on
		// screen has had its countdown updated.
		if (refresh)
		{
			CancelInvoke("RefreshTimeLeft");
			MsgManager.Broadcast(MsgHelper.Action("Iap", "action_open"), null);
			return;
		}
	}
}
