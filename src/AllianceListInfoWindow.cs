/*
 * Shows a three-tab list of alliances (all, friendly, hostile) with a search box and paging. The
 * controller keeps the selected tab, the search text, the loaded rows and the page number. Each
 * tab action requests data through AllianceModel, builds the row list and passes it to RenderView.
 * The view handlers share the action names, such as view_all_tab_btn for action_all_tab_btn.
 * Opening the window renders the shell first and then broadcasts the tab action, so the rows
 * arrive in a second render. Only the all tab pages: dragging the list to its bottom loads the
 * next search page, which is appended and re-sorted, and row clicks map back to the list through
 * an index stored in each row's name.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;
#region AllianceListInfoCtl
public class AllianceListInfoCtl : WindowBaseCtl
{
    /// <summary>
    /// Tab values are stored as int in m_selected_tab and sent to the view under the
    /// "m_selected_tab" key, where they pick which tab button is highlighted.
    /// </summary>
    public enum ALLIANCE_INFO_TAB
    {
        ALL_TAB = 0,
        HOSTILITY_TAB = 1,
        FRIENDLY_TAB = 2,       
    }

    int m_selected_tab;

    /// <summary>
    /// Search text for tab requests; it survives a tab action only when keep_search is true or a
    /// search_match key supplies it, and it is reset to empty on close.
    /// </summary>
    string m_search_match = string.Empty;
    /// <summary>
    /// Rows in the order they were shown; each row name carries an index into this list, so the
    /// order must not change between rendering and a row click.
    /// </summary>
    List<AllianceBrief> m_alliance_info_list = new List<AllianceBrief>();
    /// <summary>
    /// Last search page loaded for the all tab; it returns to 1 whenever the all tab reloads and is
    /// raised only by action_add_more_item.
    /// </summary>
    int cur_page = 1;

    #region Init
    public AllianceListInfoCtl()
    {
    }

    public static void Init()
    {
        // Forwards the data layer's diplomacy change message to this window's own handler, so
        // relation changes made elsewhere reload the open list.
        MsgManager.AddListener(MsgHelper.Action("data", "action_alliance_diplomacy_change"), MsgHelper.Action("AllianceListInfo", "action_alliance_diplomacy_change"));
    }
    #endregion

    #region action
    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));
        // select_tab is optional; without it the tab kept in m_selected_tab is reopened, which is
        // ALL_TAB after a close.
        if (map.Contains("select_tab"))
        {
            m_selected_tab = (int)map["select_tab"];
        }
		bool re_pos = true;
		if (map.Contains("re_pos"))
		{			
			re_pos = (bool)map["re_pos"];
		}		
		// re_pos defaults to true, so a plain open drops any loaded pages and starts from page 1;
		// a caller passes false to leave list and page as they are.
		if(re_pos){
			m_alliance_info_list = new List<AllianceBrief>();
	        cur_page = 1;
		}
		
		bool keep_search = false;
		if (map.Contains("keep_search"))
		{			
			keep_search = (bool)map["keep_search"];
		}

        // The view reads this key in view_open to highlight the right tab button before any data
        // has arrived.
        AddParam(map, "m_selected_tab", m_selected_tab);

        RenderView(map);

        // re_pos and keep_search are forwarded to the tab action, so the tab handler keeps the
        // search text or the scroll position only when the caller asked for it.
        Hashtable hash_table = new Hashtable();
		hash_table.Add("re_pos",re_pos);
		hash_table.Add("keep_search",keep_search);
        switch (m_selected_tab)
        {
            case (int)ALLIANCE_INFO_TAB.ALL_TAB:
                MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_all_tab_btn"), hash_table);
                break;
            case (int)ALLIANCE_INFO_TAB.FRIENDLY_TAB:
                MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_friendly_tab_btn"), hash_table);
                break;
            case (int)ALLIANCE_INFO_TAB.HOSTILITY_TAB:
                MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_hostile_tab_btn"), hash_table);
                break;
        }

    }

    public override IEnumerator action_close(Hashtable map)
    {
        // Resets search, tab and page, so the next open starts on the all tab with no filter.
        m_search_match = string.Empty;
        m_selected_tab = (int)ALLIANCE_INFO_TAB.ALL_TAB;
        cur_page = 1;
        RenderView(map);
        
        yield break;
    }

    public IEnumerator action_back_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_close"), map);
        yield break;
    }

    IEnumerator action_alliance_diplomacy_change(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        // re_pos is true only when more than one page was loaded. With cur_page 3 the reopen
        // discards the loaded rows and scrolls back; with cur_page 1 it is false, so the view
        // refills without repositioning.
        bool re_pos = cur_page > 1;
        hash_table.Add("re_pos",re_pos);
		hash_table.Add("keep_search",true);
        MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_open"),hash_table);
        yield break; 
    }
    /// <summary>
    /// Rebuilds the all tab from page 1 of a server search and shows it sorted by force.
    /// </summary>
    IEnumerator action_all_tab_btn(Hashtable map)
    {
        bool has_net_error = false;
        m_selected_tab = (int)ALLIANCE_INFO_TAB.ALL_TAB;
		
		bool keep_search = false;
		if(map.ContainsKey("keep_search")){
			keep_search = (bool)map["keep_search"];
		}
		// keep_search only decides whether the stored text survives. A search_match key, read
		// below, always replaces it, which is how the search and clear handlers set the filter
		// without passing keep_search.
		if(!keep_search){
			m_search_match = string.Empty;
		}
		
		bool re_pos = true;
		if (map.Contains("re_pos"))
		{			
			re_pos = (bool)map["re_pos"];
		}
		
		if(map.ContainsKey("search_match")){
			m_search_match = (string)map["search_match"];
		}
        // List and page are reset before the request. On a network error the handler returns with
        // this empty list and does not render, so the view keeps the rows it already had.
        m_alliance_info_list = new List<AllianceBrief>();
        cur_page = 1;
        MdNetParam mdnp = AllianceModel.RequestSearch(2, cur_page, m_search_match);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        has_net_error = (NetProtocol.GetErrCode(mdnp) != 0);
        if (has_net_error)
        {
            yield break;
        }
        m_alliance_info_list = AllianceModel.GetAllianceBrieSearchfList(cur_page);
        ClearParam(map);

        // Sorted by m_force, highest first; action_add_more_item repeats the same sort after
        // appending, so row indices keep matching this order.
        m_alliance_info_list.Sort(delegate(AllianceBrief x ,AllianceBrief y){
            return y.m_force.CompareTo(x.m_force);
        });
        
        AddParam(map, "alliance_info_list", m_alliance_info_list);
        AddParam(map, "search_match", m_search_match);
		AddParam(map, "re_pos", re_pos);
        RenderView(map);
    }
    /// <summary>
    /// Friendly tab: cur_page is not reset and the result is not sorted. The search text is not
    /// part of the request; it is given to GetAllianceBriefFriendlyList when the rows are read.
    /// </summary>
    IEnumerator action_friendly_tab_btn(Hashtable map)
    {
        bool has_net_error = false;
        m_selected_tab = (int)ALLIANCE_INFO_TAB.FRIENDLY_TAB;
		
		bool keep_search = false;
		if(map.ContainsKey("keep_search")){
			keep_search = (bool)map["keep_search"];
		}
		if(!keep_search){
			m_search_match = string.Empty;
		}
		
		bool re_pos = true;
		if (map.Contains("re_pos"))
		{			
			re_pos = (bool)map["re_pos"];
		}
		if(map.ContainsKey("search_match")){
			m_search_match = (string)map["search_match"];
		}

        m_alliance_info_list = new List<AllianceBrief>();
        MdNetParam mdnp = AllianceModel.RequestGetRelation(3);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        has_net_error = (NetProtocol.GetErrCode(mdnp) != 0);
        if (has_net_error)
        {
            yield break;
        }
        m_alliance_info_list = AllianceModel.GetAllianceBriefFriendlyList(m_search_match);
        ClearParam(map);
        AddParam(map, "alliance_info_list", m_alliance_info_list);
        AddParam(map, "search_match", m_search_match);
		AddParam(map, "re_pos", re_pos);
        RenderView(map);
    }

    /// <summary>
    /// Same flow as the friendly tab, with relation request 1 and the hostile list from
    /// AllianceModel.
    /// </summary>
    IEnumerator action_hostile_tab_btn(Hashtable map)
    {
        bool has_net_error = false;
        m_selected_tab = (int)ALLIANCE_INFO_TAB.HOSTILITY_TAB;
		
		bool keep_search = false;
		if(map.ContainsKey("keep_search")){
			keep_search = (bool)map["keep_search"];
		}
		if(!keep_search){
			m_search_match = string.Empty;
		}
		
		bool re_pos = true;
		if (map.Contains("re_pos"))
		{			
			re_pos = (bool)map["re_pos"];
		}
		if(map.ContainsKey("search_match")){
			m_search_match = (string)map["search_match"];
		}
        m_alliance_info_list = new List<AllianceBrief>();
        MdNetParam mdnp = AllianceModel.RequestGetRelation(1);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        has_net_error = (NetProtocol.GetErrCode(mdnp) != 0);
        if (has_net_error)
        {
            yield break;
        }
        m_alliance_info_list = AllianceModel.GetAllianceBriefHostiliyList(m_search_match);

        ClearParam(map);
        AddParam(map, "alliance_info_list", m_alliance_info_list);
        AddParam(map, "search_match", m_search_match);
		AddParam(map, "re_pos", re_pos);
        RenderView(map);
    }

    IEnumerator action_search_btn(Hashtable map)
    {
        m_search_match = string.Empty;
        // The key name is spelled as the view sends it. The text is stored before validation, so a
        // rejected entry still stays in m_search_match.
        string search_param = (string)map["member_serach_lb"];
        m_search_match = search_param;
        // A failed name check opens the error window with error text 10008 and sends no request.
        EnumErrType error_type = Util.CheckInputName(search_param, 3);
        if (error_type != EnumErrType.none)
        {
            Hashtable m_table = new Hashtable();
            m_table.Add("content", DocmData.GetErrorDesc(10008));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), m_table);
            yield break;
        }

        ClearParam(map);

        Hashtable hash_table = new Hashtable();
        hash_table.Add("search_match", m_search_match);

        // Any tab other than all or friendly falls through to the hostile branch.
        if (m_selected_tab == (int)ALLIANCE_INFO_TAB.ALL_TAB)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_all_tab_btn"), hash_table);
        }
        else if (m_selected_tab == (int)ALLIANCE_INFO_TAB.FRIENDLY_TAB)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_friendly_tab_btn"), hash_table);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_hostile_tab_btn"), hash_table);
        }
       
    }

    /// <summary>
    /// Clears the filter, requests the current tab again with an empty search_match, and renders so
    /// the view empties the input field.
    /// </summary>
    IEnumerator action_input_clear_btn(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        m_search_match = string.Empty;
        hash_table.Add("search_match", m_search_match);
        if (m_selected_tab == (int)ALLIANCE_INFO_TAB.ALL_TAB)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_all_tab_btn"), hash_table);
        }
        else if (m_selected_tab == (int)ALLIANCE_INFO_TAB.FRIENDLY_TAB)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_friendly_tab_btn"), hash_table);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_hostile_tab_btn"), hash_table);
        }
        RenderView(map);
        yield break;
    }

    IEnumerator action__d_alliacne_info_item(Hashtable map)
    {
        // SetAllianceInfoItemValue put the row index first in the button's name. The first parsed
        // parameter indexes m_alliance_info_list, which must still be in the order the view drew.
        Transform tran = (Transform)map["button"];
        List<string> param_list = Util.GetParamList(tran.name);
        int idx = int.Parse(param_list[0]);
        Hashtable hash_table = new Hashtable();
        AllianceBrief ab = m_alliance_info_list[idx];
        hash_table.Add("alliance_brief",ab);
        MsgManager.Broadcast(MsgHelper.Action("AllianceDetails", "action_open"), hash_table);
        yield break;
    }

    IEnumerator action_add_more_item(Hashtable map)
    {
        // The page is raised before any check and lowered again only on a network error. For
        // example, with 3 total pages, drags load pages 2 and 3. The next drag makes cur_page 4,
        // which fails the check and returns, and every later drag stops there too.
        ++cur_page;
        if (m_selected_tab == (int)ALLIANCE_INFO_TAB.ALL_TAB)
        {
            if (cur_page > AllianceModel.GetSearchListTotalPage())
            {
                yield break;
            }
            MdNetParam mdnp = AllianceModel.RequestSearch(2, cur_page, m_search_match);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            bool has_net_error = (NetProtocol.GetErrCode(mdnp) != 0);
            if (has_net_error)
            {
                --cur_page;
                yield break;
            }
            List<AllianceBrief> m_temp_list = AllianceModel.GetAllianceBrieSearchfList(cur_page);
            for (int i = 0; i < m_temp_list.Count; ++i)
            {
                m_alliance_info_list.Add(m_temp_list[i]);
            }
        }
        else
        {
            // Friendly and hostile tabs do not page; a drag there returns without a request.
            yield break;
        }

        // The whole list is re-sorted, so rows from the new page can land between older rows.
        m_alliance_info_list.Sort(delegate(AllianceBrief x, AllianceBrief y)
        {
            return y.m_force.CompareTo(x.m_force);
        });

        // Only alliance_info_list is passed; view_add_more_item resizes the list without
        // repositioning the scroll.
        ClearParam(map);
        AddParam(map, "alliance_info_list", m_alliance_info_list);
        RenderView(map);
    }
    #endregion
}
#endregion
#region AllianceListInfoView
public class AllianceListInfoView : WindowBaseView
{
    UIPlayTween m_play_tween;
    ButtonGroup m_alliance_btn_group = new ButtonGroup();
	
    /// <summary>
    /// The view's own reference to the rows, used by SetAllianceInfoItemValue to fill a row by
    /// index.
    /// </summary>
    List<AllianceBrief> m_alliance_info_list = new List<AllianceBrief>();
    GameObject alliance_info_item;
    InstantianObjList m_alliance_instantobj_list = new InstantianObjList();
	
    public override void view_init(Hashtable map)
    {
        base.view_init(map);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
		
        m_alliance_btn_group.InitGroup(UiUtil.GetEnumColor(66), UiUtil.GetEnumColor(66));
        m_alliance_btn_group.AddButtonInGroup(m_ui_container["all_tab_btn"].transform);
        m_alliance_btn_group.AddButtonInGroup(m_ui_container["friendly_tab_btn"].transform);
        m_alliance_btn_group.AddButtonInGroup(m_ui_container["hostile_tab_btn"].transform);     
		
        // The list fills its rows through SetAllianceInfoItemValue, which gets a row transform and
        // an index, and calls AddMoreReportItem when dragged to the bottom.
        m_alliance_instantobj_list.Init(m_ui_container["member_list_panel"].transform, m_ui_container["member_list_root"].transform,
            alliance_info_item, 62f);
        m_alliance_instantobj_list.SetDynamic(SetAllianceInfoItemValue);
        m_alliance_instantobj_list.SetDragBottomCallback(AddMoreReportItem);
        // Touching the input hooks the native keyboard's done event, which sends the typed text to
        // action_search_btn.
        m_ui_container["member_input_item"].touchCallBack = SearchTouchCallBack;
    }
	
    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        m_play_tween.Play(true);
        // The list area stays hidden and the input empty until a tab view arrives and refills both
        // from its map.
        m_ui_container["member_tab_root"].active = false;
        m_ui_container["member_input_item"].input.value = string.Empty;
		
		// Defaults to the all tab when the controller sent no tab.
		int selected_tab = (int)AllianceListInfoCtl.ALLIANCE_INFO_TAB.ALL_TAB;
		if(map.Contains("m_selected_tab")){
			selected_tab = (int)map["m_selected_tab"];
		}
		switch(selected_tab){
		case (int)AllianceListInfoCtl.ALLIANCE_INFO_TAB.ALL_TAB:
			m_alliance_btn_group.ClickOnObject(m_ui_container["all_tab_btn"].transform);
			break;
        case (int)AllianceListInfoCtl.ALLIANCE_INFO_TAB.FRIENDLY_TAB:
            m_alliance_btn_group.ClickOnObject(m_ui_container["friendly_tab_btn"].transform);
			break;
        case (int)AllianceListInfoCtl.ALLIANCE_INFO_TAB.HOSTILITY_TAB:
            m_alliance_btn_group.ClickOnObject(m_ui_container["hostile_tab_btn"].transform);
			break;
		}
        yield break;
    }
	
    public override IEnumerator view_close(Hashtable map)
    {
        m_play_tween.Play(false);
        yield break;
    }
	
    void SearchTouchCallBack()
    {
        m_ui_container["member_input_item"].nativeEdit.SetClickDoneEvent(OnKeyBoardClickDone);
    }
	
    void OnKeyBoardClickDone()
    {
        Hashtable m_table = new Hashtable();
        m_table.Add("member_serach_lb", m_ui_container["member_input_item"].input.value);
        MsgManager.Broadcast(MsgHelper.Action("AllianceListInfo", "action_search_btn"), m_table);
    }

    void SetAllianceInfoItemValue(Transform tran, int idx)
    {
        AllianceBrief ab = m_alliance_info_list[idx];
        // The index prefix in the name is what action__d_alliacne_info_item reads back to find the
        // clicked alliance.
        tran.name = Util.AddParam(idx) + "alliacne_info_item";
        m_ui_container[tran]["chancellor_desc"].text = DocmData.GetEscLabel(28088,ab.m_owner_name);
        m_ui_container[tran]["name_desc"].text = DocmData.GetEscLabel(76,ab.m_nick_name + "&" + UiUtil.ConstrainStringSafe(ab.m_name,15,true));
        m_ui_container[tran]["count_desc"].text = ab.m_member_num + "/" + ab.m_member_limit;
        m_ui_container[tran]["force_desc"].text = Util.LongValueToCommaString(ab.m_force);
        m_ui_container[tran]["eng_desc"].text = DocmData.GetLanguageShortDesc(ab.m_language_id);
        m_ui_container[tran]["eng_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON,11);
        m_ui_container[tran]["count_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_ICON,8);
        m_ui_container[tran]["force_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,67);
        m_ui_container[tran]["flag_icon"].icon = ab.m_flag_small_icon_name;
		m_ui_container[tran]["flag_icon"].limit_tex_size = 88f;
        // Relation 0 hides the icon; any other value selects the relation icon by that value.
        if (ab.m_relation == 0)
        {
            m_ui_container[tran]["relation_icon"].active = false;
        }
        else
        {
            m_ui_container[tran]["relation_icon"].active = true;
            m_ui_container[tran]["relation_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_RELATION,ab.m_relation);
        }
    }

    /// <summary>
    /// Static so it can be given to the list as its drag-bottom callback; it only asks the
    /// controller for the next page.
    /// </summary>
    public static void AddMoreReportItem()
    {
        MsgManager.Broadcast(
            MsgHelper.Action("AllianceListInfo", "action_add_more_item"), new Hashtable());
    }

    #region view_add_more_item
    void view_add_more_item(Hashtable map)
    {
        m_alliance_info_list = (List<AllianceBrief>)map["alliance_info_list"];
        // Only the row count is updated, with re_pos false, so the scroll position is kept while
        // rows are added.
        m_alliance_instantobj_list.SetLayerMaxIdx(m_alliance_info_list.Count, false, false);
    }
    #endregion

    /// <summary>
    /// A map without alliance_info_list updates only the search text and the button highlight and
    /// keeps the current rows. An empty list hides member_tab and shows no_list_lb instead.
    /// </summary>
    void view_all_tab_btn(Hashtable map)
    {
        m_ui_container["member_tab_root"].active = true;
		string search_match = string.Empty;
		if(map.ContainsKey("search_match")){
			search_match = (string)map["search_match"];
		}
		bool re_pos = true;
		if (map.Contains("re_pos"))
		{			
			re_pos = (bool)map["re_pos"];
		}		
		m_ui_container["member_input_item"].input.value = search_match;
		
        m_alliance_btn_group.ClickOnObject(m_ui_container["all_tab_btn"].transform);
		
		if(map.ContainsKey("alliance_info_list")){
			m_alliance_info_list = (List<AllianceBrief>)map["alliance_info_list"];
			if(m_alliance_info_list.Count > 0){
				m_ui_container["member_tab"].active = true;
				m_ui_container["no_list_lb"].active = false;
				// re_pos true scrolls the list back when it is refilled; false keeps the position
				// during a reload.
				m_alliance_instantobj_list.SetLayerMaxIdx(m_alliance_info_list.Count, re_pos, false);
			}else{
                m_ui_container["member_tab"].active = false;
                m_ui_container["no_list_lb"].active = true;
			}
	    }
    }

    /// <summary>
    /// Same as view_all_tab_btn, but highlights the friendly tab button.
    /// </summary>
    void view_friendly_tab_btn(Hashtable map)
    {
        m_ui_container["member_tab_root"].active = true;
		string search_match = string.Empty;
		if(map.ContainsKey("search_match")){
			search_match = (string)map["search_match"];
		}
		bool re_pos = true;
		if (map.Contains("re_pos"))
		{			
			re_pos = (bool)map["re_pos"];
		}	
		m_ui_container["member_input_item"].input.value = search_match;
		m_alliance_btn_group.ClickOnObject(m_ui_container["friendly_tab_btn"].transform);
	    if(map.ContainsKey("alliance_info_list")){
			m_alliance_info_list = (List<AllianceBrief>)map["alliance_info_list"];
			if(m_alliance_info_list.Count > 0){
				m_ui_container["member_tab"].active = true;
				m_ui_container["no_list_lb"].active = false;
				m_alliance_instantobj_list.SetLayerMaxIdx(m_alliance_info_list.Count, re_pos, false);
	        }else{
                m_ui_container["member_tab"].active = false;
                m_ui_container["no_list_lb"].active = true;
	        }
    	}
    }

    /// <summary>
    /// Same as view_all_tab_btn, but highlights the hostile tab button.
    /// </summary>
    void view_hostile_tab_btn(Hashtable map)
    {
        m_ui_container["member_tab_root"].active = true;
		string search_match = string.Empty;
		if(map.ContainsKey("search_match")){
			search_match = (string)map["search_match"];
		}
		bool re_pos = true;
		if (map.Contains("re_pos"))
		{			
			re_pos = (bool)map["re_pos"];
		}	
		m_ui_container["member_input_item"].input.value = search_match;
        m_alliance_btn_group.ClickOnObject(m_ui_container["hostile_tab_btn"].transform);	
	    if(map.ContainsKey("alliance_info_list")){
			m_alliance_info_list = (List<AllianceBrief>)map["alliance_info_list"];
			if(m_alliance_info_list.Count > 0){
				m_ui_container["member_tab"].active = true;
				m_ui_container["no_list_lb"].active = false;
				m_alliance_instantobj_list.SetLayerMaxIdx(m_alliance_info_list.Count, re_pos, false);
			}else{
                m_ui_container["member_tab"].active = false;
                m_ui_container["no_list_lb"].active = true;
			}
	   	}
    }

    void view_input_clear_btn(Hashtable map)
    {
        m_ui_container["member_input_item"].input.value = string.Empty;
    }
}
#endregion
