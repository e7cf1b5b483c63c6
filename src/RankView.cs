/*
 * Drives a ranking window with two pages: a summary page with one champion row per rank type,
 * switchable between kingdom and alliance lists, and a detail page listing the entries of one rank
 * type. The view_ coroutines take a Hashtable, pick the current tabs and hand row counts to
 * InstantianObjList lists, whose SetDynamic callbacks fill each row by index from m_rank_item_list
 * or m_search_item_list. Detail lists grow in steps as the user drags to the bottom: AddMore*
 * decides whether a further page must be requested and broadcasts, and view_add_more_* appends the
 * arrived page and raises the shown count. view_init must run first, since it builds every list
 * and tab group the other methods use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankView : WindowBaseView
{
    /// <summary>
    /// Optional tween on the window root; when it is absent, open and close just toggle the root's
    /// active state.
    /// </summary>
    UIPlayTween m_tween;
    /// <summary>
    /// Switches the detail page's column header between the kingdom and alliance layouts; fetched
    /// as a component in view_init.
    /// </summary>
    TabGroupGameobject m_rank_detail_list_title_tab_group;

    ButtonGroup m_rank_btn_group = new ButtonGroup();
    /// <summary>
    /// Each tab group is switched with SetTab to one of its registered transforms: summary list
    /// kingdom or alliance, summary or detail page, and kingdom or alliance detail list.
    /// </summary>
    TabGroup m_rank_list_tab_group = new TabGroup();
    TabGroup m_page_list_tab_group = new TabGroup();
    TabGroup m_rank_detail_list_tab_group = new TabGroup();

    /// <summary>
    /// Prefab names appended to m_item_path to load the row template of each of the four lists.
    /// </summary>
    string rank_alliance_list_item = "rank_alliance_list_item";
    string rank_kingdom_list_item = "rank_kingdom_list_item";
    string rank_alliance_detail_list_item = "rank_alliance_detail_list_item";
    string rank_kingdom_detail_list_item = "rank_kingdom_detail_list_item";

    InstantianObjList m_rank_alliance_list = new InstantianObjList();
    InstantianObjList m_rank_kingdom_list = new InstantianObjList();
    InstantianObjList m_rank_alliance_detail_list = new InstantianObjList();
    InstantianObjList m_rank_kingdom_detail_list = new InstantianObjList();

    float m_item_height = 115f;
    float m_detail_height = 70f;

    /// <summary>
    /// Page count from the last detail result; page requests stop once rank_dic holds this many
    /// pages.
    /// </summary>
    int m_total_page;

    /// <summary>
    /// Summary rows for whichever of the kingdom or alliance lists was shown last; replaced each
    /// time either is shown.
    /// </summary>
    List<RankBrief> m_rank_item_list = new List<RankBrief>();
    /// <summary>
    /// Every loaded detail entry across pages in arrival order; the detail row callbacks index into
    /// it.
    /// </summary>
    List<Rank> m_search_item_list = new List<Rank>();

    /// <summary>
    /// Loaded detail pages keyed by page number; only its key count is read, as the number of pages
    /// held. Key 1 holds the same list object as m_search_item_list.
    /// </summary>
    Dictionary<int, List<Rank>> rank_dic = new Dictionary<int, List<Rank>>();

    /// <summary>
    /// Paging counts, overwritten from RankModel in view_init: default_num rows shown first,
    /// refresh_num rows added per bottom drag, request_num entries per page, and show_max_num
    /// loaded entries after which no page is requested.
    /// </summary>
    int default_num = 20;
    int refresh_num = 20;
    int request_num = 100;
    int show_max_num = 100;
    /// <summary>
    /// Rows currently shown in the active detail list; each assignment clamps it to
    /// m_search_item_list.Count.
    /// </summary>
    int cur_add_num;

    public RankView()
    {
    }

    public override void view_init(Hashtable map)
    {
        // GetComponent yields null when the root has no UIPlayTween, and each use of m_tween below
        // checks for that.
        m_tween = m_trans.GetComponent<UIPlayTween>();

        string[] widget_string =
        {
            "rank_page",
            "rank_detail_page",

            "kingdom_group_btn",
            "alliance_group_btn",

            "rank_alliance_list_tab",
            "rank_kingdom_list_tab",

            "rank_alliance_list_root",
            "rank_kingdom_list_root",
          	       
            "rank_kingdom_detail_tab",
            "rank_alliance_detail_tab",

            "rank_kingdom_detail_list_root",
            "rank_alliance_detail_list_root",

            "page_num_bar",
            "page_num_label",

            "search_input_bar",
            "search_input_lable",
            "back_btn",
            "rank_detail_back_btn",
            "rank_page_title",
            "rank_detail_page_title",

            "rank_detail_list_title_tab_group",
            "rank_kingdom_detail_list_title",
            "rank_alliance_detail_list_title",

            "kingdom_detail_title_points",
            "alliance_detail_title_points"
        };
        m_ui_container.Prepare(widget_string);

        // Each loaded asset is cast to GameObject and serves as the row template of one list.
        GameObject rank_alliance_list_go = (GameObject)(ResourceManager.Load(m_item_path + rank_alliance_list_item));
        GameObject rank_kingdem_list_go = (GameObject)(ResourceManager.Load(m_item_path + rank_kingdom_list_item));
        GameObject rank_alliance_detail_list_go = (GameObject)ResourceManager.Load(m_item_path + rank_alliance_detail_list_item);
        GameObject rank_kingdom_detail_list_go = (GameObject)ResourceManager.Load(m_item_path + rank_kingdom_detail_list_item);

        // All four lists scroll vertically in one column; summary lists use m_item_height rows and
        // detail lists m_detail_height rows.
        m_rank_alliance_list.Init
        (
        m_ui_container["rank_alliance_list_panel"].transform,
        m_ui_container["rank_alliance_list_root"].transform,
        rank_alliance_list_go, m_item_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);

        m_rank_kingdom_list.Init
        (
       m_ui_container["rank_kingdom_list_panel"].transform,
       m_ui_container["rank_kingdom_list_root"].transform,
       rank_kingdem_list_go, m_item_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);

        m_rank_alliance_detail_list.Init
        (
        m_ui_container["rank_alliance_detail_list_panel"].transform,
        m_ui_container["rank_alliance_detail_list_root"].transform,
        rank_alliance_detail_list_go, m_detail_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);

        m_rank_kingdom_detail_list.Init
        (
       m_ui_container["rank_kingdom_detail_list_panel"].transform,
       m_ui_container["rank_kingdom_detail_list_root"].transform,
       rank_kingdom_detail_list_go, m_detail_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);

        // Buttons are registered kingdom first, then alliance; ClickOnObject later selects one by
        // its transform.
        m_rank_btn_group.InitGroup(UiUtil.StaticColor.White, UiUtil.StaticColor.Color_Grey);
        m_rank_btn_group.AddButtonInGroup(m_ui_container["kingdom_group_btn"].transform);
        m_rank_btn_group.AddButtonInGroup(m_ui_container["alliance_group_btn"].transform);

        m_page_list_tab_group.AddTab(m_ui_container["rank_page"].transform);
        m_page_list_tab_group.AddTab(m_ui_container["rank_detail_page"].transform);

        m_rank_list_tab_group.AddTab(m_ui_container["rank_alliance_list_tab"].transform);
        m_rank_list_tab_group.AddTab(m_ui_container["rank_kingdom_list_tab"].transform);

        m_rank_detail_list_tab_group.AddTab(m_ui_container["rank_kingdom_detail_tab"].transform);
        m_rank_detail_list_tab_group.AddTab(m_ui_container["rank_alliance_detail_tab"].transform);

        m_rank_detail_list_title_tab_group = m_ui_container["rank_detail_list_title_tab_group"].transform.GetComponent<TabGroupGameobject>();

        // default_num and refresh_num take the same configured value, so the first screen and each
        // drag step add equal row counts.
        default_num = RankModel.GetRankDragShowNum();
        refresh_num = RankModel.GetRankDragShowNum();
        show_max_num = RankModel.GetRankShowMaxNum();
        request_num = RankModel.GetRankRequestNum();
    }

    public override IEnumerator view_open(Hashtable map)
    {
        // The root is made active before the optional tween plays forward.
        m_ui_container[m_trans].active = true;
        if (m_tween != null)
        {
            m_tween.Play(true);
        }
        m_page_list_tab_group.SetTab(string.Empty);
        // Opening starts on the kingdom list by rebroadcasting the open map as the kingdom button
        // action; view_kingdom_group_btn draws only from a map that carries rank_list.
        MsgManager.Broadcast(MsgHelper.Action("Rank", "action_kingdom_group_btn"), map);
        yield return false;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        // With a tween the root is not deactivated here; without one it is hidden at once.
        if (m_tween != null)
        {
            m_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield return false;
    }

    /// <summary>
    /// Closes exactly as view_close does.
    /// </summary>
    IEnumerator view_back_btn(Hashtable map)
    {
        if (m_tween != null)
        {
            m_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield return false;
    }

    IEnumerator view_rank_detail_back_btn(Hashtable map)
    {
        // rank_class 1 returns to the alliance summary and any other value to the kingdom summary;
        // the key must be present, since unboxing a missing entry throws.
        int rank_class = (int)map["rank_class"];
        if (rank_class == 1)
        {
            MsgManager.Broadcast(MsgHelper.Action("Rank", "action_alliance_group_btn"), map);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("Rank", "action_kingdom_group_btn"), map);
        }
        yield break;
    }

    IEnumerator view_alliance_group_btn(Hashtable map)
    {
        bool re_pos = false;
        // A map without rank_list leaves the view unchanged.
        if (!map.ContainsKey("rank_list"))
        {
            yield break;
        }
        // re_pos is optional, defaults to false and is passed on to SetLayerMaxIdx with the row
        // count.
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        m_page_list_tab_group.SetTab(m_ui_container["rank_page"].transform);
        m_rank_list_tab_group.SetTab(m_ui_container["rank_alliance_list_tab"].transform);
        m_rank_btn_group.ClickOnObject(m_ui_container["alliance_group_btn"].transform);

        m_rank_item_list = (List<RankBrief>)map["rank_list"];
        m_ui_container["rank_page_title"].text = DocmData.GetLabel(30006);

        // The fill callback is set before SetLayerMaxIdx gets one row per RankBrief; rows are
        // filled by index through SetRankAllianceItemValue.
        m_rank_alliance_list.SetDynamic(SetRankAllianceItemValue);
        m_rank_alliance_list.SetLayerMaxIdx(m_rank_item_list.Count, re_pos, false);
        yield return false;
    }

    /// <summary>
    /// Mirrors view_alliance_group_btn for the kingdom list, button and row callback.
    /// </summary>
    IEnumerator view_kingdom_group_btn(Hashtable map)
    {
        bool re_pos = false;
        if (!map.ContainsKey("rank_list"))
        {
            yield break;
        }
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
        m_page_list_tab_group.SetTab(m_ui_container["rank_page"].transform);
        m_rank_list_tab_group.SetTab(m_ui_container["rank_kingdom_list_tab"].transform);
        m_rank_btn_group.ClickOnObject(m_ui_container["kingdom_group_btn"].transform);

        m_rank_item_list = (List<RankBrief>)map["rank_list"];
        m_ui_container["rank_page_title"].text = DocmData.GetLabel(30006);
        m_rank_kingdom_list.SetDynamic(SetRankKingdomItemValue);
        m_rank_kingdom_list.SetLayerMaxIdx(m_rank_item_list.Count, re_pos, false);
        yield return false;
    }

    /// <summary>
    /// Switches to the detail page before any check, so with no rank_detail in the map only the
    /// page switch happens.
    /// </summary>
    void preview__d_rank_item(Hashtable map)
    {
        m_page_list_tab_group.SetTab(m_ui_container["rank_detail_page"].transform);
        view_get_detail(map);
    }

    IEnumerator view__d_rank_item(Hashtable map)
    {
        // Unlike the preview, this skips even the page switch when rank_detail is missing.
        if (!map.ContainsKey("rank_detail"))
        {
            yield break;
        }
        m_page_list_tab_group.SetTab(m_ui_container["rank_detail_page"].transform);
        view_get_detail(map);
        yield return false;
    }

    /// <summary>
    /// Fills the detail page from one RankDetail and resets paging: page 1 becomes the only key in
    /// rank_dic and the active detail list shows at most default_num rows. total_page, rank_class,
    /// requesting and newhand_alliance must all accompany rank_detail, since unboxing a missing
    /// entry throws.
    /// </summary>
    void view_get_detail(Hashtable map)
    {
        if (!map.ContainsKey("rank_detail"))
        {
            return;
        }
        m_total_page = (int)map["total_page"];
        int rank_class = (int)map["rank_class"];
        RankDetail rank_detail = (RankDetail)map["rank_detail"];
        bool requesting = (bool)map["requesting"];
        // m_search_item_list now refers to rank_detail's own list, so later AddRange calls grow
        // that list too.
        m_search_item_list = rank_detail.m_rank_list;

        // Drops pages of the previous detail so the page count restarts at one.
        rank_dic.Clear();
        if (rank_dic.ContainsKey(1))
        {
            rank_dic.Remove(1);
        }

        rank_dic.Add(1, m_search_item_list);
        bool newhand_alliance = (bool)map["newhand_alliance"];
        // When newhand_alliance is set and rank_class is 1, fixed labels replace the user's own
        // rank and points.
        if (newhand_alliance == true && rank_class == 1)
        {
            m_ui_container["details_rank_lable"].text = DocmData.GetLabel(28262);
            m_ui_container["details_points_lable"].text = DocmData.GetLabel(28263);
        }
        else
        {
            m_ui_container["details_rank_lable"].text = DocmData.GetEscLabel(30001, rank_detail.m_user_rank.m_rank.ToString());
            // The n0 format groups digits with no decimals, e.g. 1234567 becomes 1,234,567 under
            // an English culture.
            m_ui_container["details_points_lable"].text = DocmData.GetEscLabel(30002, rank_detail.m_user_rank.m_might.ToString("n0"));
        }

        // While requesting is true, the refresh-time label gets an empty time instead of
        // m_last_refresh_time.
        if (requesting)
        {
            m_ui_container["details_last_refresh_time_lable"].text = DocmData.GetEscLabel(30003, string.Empty);
        }
        else
        {
            m_ui_container["details_last_refresh_time_lable"].text = DocmData.GetEscLabel(30003, Util.SecToYMDHMS(rank_detail.m_last_refresh_time));
        }
        m_ui_container["rank_detail_page_title"].text = rank_detail.m_rank_type_name;
        // rank_class 0 selects the kingdom detail list; any other value selects the alliance one.
        if (rank_class == 0)
        {
            m_rank_detail_list_tab_group.SetTab(m_ui_container["rank_kingdom_detail_tab"].transform);
            m_rank_detail_list_title_tab_group.SetTab(m_ui_container["rank_kingdom_detail_list_title"].transform);

            m_ui_container["kingdom_detail_title_points"].text = rank_detail.m_rank_type_name;
            // Rows come from SetPlayerSearchItemValue; a drag past the bottom calls
            // AddMoreRankItem, and drag and release at the bottom call the two status loggers.
            m_rank_kingdom_detail_list.SetDynamic(SetPlayerSearchItemValue);
            m_rank_kingdom_detail_list.SetDragBottomCallback(AddMoreRankItem, 50);
            m_rank_kingdom_detail_list.SetDragReleaseBottom(RankDragStatus, RankReleaseStatus, 50);

            // Shows the smaller of default_num and the loaded entries: with default_num 20, 7
            // entries give 7 rows and 100 entries give 20; cur_add_num keeps this for the next
            // step.
            int max_idx = default_num;
            if (default_num > m_search_item_list.Count)
            {
                max_idx = m_search_item_list.Count;
            }
            cur_add_num = max_idx;
            m_rank_kingdom_detail_list.SetLayerMaxIdx(max_idx, true, false);
        }
        else
        {
            m_rank_detail_list_tab_group.SetTab(m_ui_container["rank_alliance_detail_tab"].transform);
            m_rank_detail_list_title_tab_group.SetTab(m_ui_container["rank_alliance_detail_list_title"].transform);

            m_ui_container["alliance_detail_title_points"].text = rank_detail.m_rank_type_name;
            // Same setup as the kingdom branch, with alliance rows and AddMoreAllianceRankItem.
            m_rank_alliance_detail_list.SetDynamic(SetAllianceSearchItemValue);
            m_rank_alliance_detail_list.SetDragBottomCallback(AddMoreAllianceRankItem, 50);
            m_rank_alliance_detail_list.SetDragReleaseBottom(RankDragStatus, RankReleaseStatus, 50);

            int max_idx = default_num;
            if (default_num > m_search_item_list.Count)
            {
                max_idx = m_search_item_list.Count;
            }
            cur_add_num = max_idx;
            m_rank_alliance_detail_list.SetLayerMaxIdx(max_idx, true, false);
        }
    }

    /// <summary>
    /// Requests the next page only while fewer than show_max_num entries are loaded, loaded entries
    /// plus one step exceed request_num times pages held, and pages remain. With request_num 100,
    /// refresh_num 20 and one full page of 100, 100 + 20 &gt; 100, so page 2 is asked for if
    /// m_total_page is at least 2; with 200 loaded, 220 &gt; 200 asks for page 3. The broadcast
    /// goes out either way, with an empty map when no page is needed.
    /// </summary>
    public void AddMoreRankItem()
    {
        Hashtable map = new Hashtable();
        if (m_search_item_list.Count < show_max_num && m_search_item_list.Count + refresh_num > request_num * rank_dic.Keys.Count && rank_dic.Keys.Count < m_total_page)
        {
            map.Add("need_request", true);
            map.Add("request_page", (rank_dic.Keys.Count + 1));
        }
        MsgManager.Broadcast(MsgHelper.Action("Rank", "action_add_more_rank_item"), map);
    }

    /// <summary>
    /// Alliance counterpart of AddMoreRankItem with the same page rule, broadcasting the alliance
    /// action.
    /// </summary>
    public void AddMoreAllianceRankItem()
    {
        Hashtable map = new Hashtable();
        if (m_search_item_list.Count < show_max_num && m_search_item_list.Count + refresh_num > request_num * rank_dic.Keys.Count && rank_dic.Keys.Count < m_total_page)
        {
            Debug.Log("request page === " + (rank_dic.Keys.Count + 1));
            map.Add("need_request", true);
            map.Add("request_page", (rank_dic.Keys.Count + 1));
        }
        MsgManager.Broadcast(MsgHelper.Action("Rank", "action_add_more_alliance_rank_item"), map);
    }

    /// <summary>
    /// Callbacks for dragging at and releasing from the list bottom; both only log.
    /// </summary>
    public void RankDragStatus()
    {
        Debug.Log("RankDragStatus");
    }
    public void RankReleaseStatus()
    {
        Debug.Log("RankReleaseStatus");
    }

    /// <summary>
    /// Adds an arrived page when the map has one, then raises the shown kingdom rows by
    /// refresh_num. A page number already in rank_dic is replaced there, but its entries are still
    /// appended again to m_search_item_list. Without a page, rows still grow up to what is loaded.
    /// </summary>
    IEnumerator view_add_more_rank_item(Hashtable map)
    {
        if (map.ContainsKey("page"))
        {
            List<Rank> rank_list = (List<Rank>)map["rank_list"];
            int page = (int)map["page"];
            if (rank_dic.ContainsKey(page))
            {
                rank_dic.Remove(page);
            }
            rank_dic.Add(page, rank_list);
            m_search_item_list.AddRange(rank_list);
        }
        // The step is clamped to the loaded count: from 20 shown with 100 loaded one step gives
        // 40; with 30 loaded it stops at 30 and stays there until a page arrives.
        cur_add_num += refresh_num;
        int max_idx = cur_add_num;
        if (max_idx > m_search_item_list.Count)
        {
            max_idx = m_search_item_list.Count;
        }
        cur_add_num = max_idx;
        Debug.Log("view_add_more_rank_item === " + max_idx);
        // Passes false where view_get_detail passes true.
        m_rank_kingdom_detail_list.SetLayerMaxIdx(max_idx, false, false);
        yield break;
    }

    /// <summary>
    /// Same as view_add_more_rank_item, but extends the alliance detail list.
    /// </summary>
    IEnumerator view_add_more_alliance_rank_item(Hashtable map)
    {
        if (map.ContainsKey("page"))
        {
            List<Rank> rank_list = (List<Rank>)map["rank_list"];
            int page = (int)map["page"];

            Debug.Log("get page === " + page);

            if (rank_dic.ContainsKey(page))
            {
                rank_dic.Remove(page);
            }
            rank_dic.Add(page, rank_list);
            m_search_item_list.AddRange(rank_list);
        }
        cur_add_num += refresh_num;
        int max_idx = cur_add_num;
        if (max_idx > m_search_item_list.Count)
        {
            max_idx = m_search_item_list.Count;
        }
        cur_add_num = max_idx;
        Debug.Log("view_add_more_alliance_rank_item === " + max_idx);
        m_rank_alliance_detail_list.SetLayerMaxIdx(max_idx, false, false);
        yield break;
    }

    /// <summary>
    /// idx must be below the count given to SetLayerMaxIdx. With no champion user name the row
    /// shows label 76 built from the alliance nickname and alliance name, otherwise the user name;
    /// either is cut to 20.
    /// </summary>
    void SetRankAllianceItemValue(Transform cur_tran, int idx)
    {
        RankBrief rank_brief = m_rank_item_list[idx];
        cur_tran.name = Util.AddParam(rank_brief.m_Champion.m_type) + "rank_item";

        m_ui_container[cur_tran]["alliance_list_points"].text = rank_brief.m_Champion.m_might.ToString("n0");
        m_ui_container[cur_tran]["alliance_list_type"].text = rank_brief.m_rank_type_name;
        // Comparing with == before the null test is harmless, since string equality does not
        // dereference a null operand.
        if (rank_brief.m_Champion.m_user_name == string.Empty || rank_brief.m_Champion.m_user_name == null)
        {
            m_ui_container[cur_tran]["alliance_list_rank"].text = DocmData.GetEscLabel(37, UiUtil.ConstrainStringSafe(DocmData.GetEscLabel(76, rank_brief.m_Champion.m_user_al_nick_name + "&" + rank_brief.m_Champion.m_user_alliance), 20));
        }
        else
        {
            m_ui_container[cur_tran]["alliance_list_rank"].text = DocmData.GetEscLabel(37, UiUtil.ConstrainStringSafe(rank_brief.m_Champion.m_user_name, 20));
        }
    }

    /// <summary>
    /// The champion name is chosen three ways: no user name shows the alliance name cut to 10; a
    /// user without alliance nickname shows the user name cut to 10; otherwise label 76 joins
    /// nickname and user name, cut to 20.
    /// </summary>
    void SetRankKingdomItemValue(Transform cur_tran, int idx)
    {
        RankBrief rank_brief = m_rank_item_list[idx];
        cur_tran.name = Util.AddParam(rank_brief.m_Champion.m_type) + "rank_item";
        m_ui_container[cur_tran]["kingdom_list_points"].text = rank_brief.m_Champion.m_might.ToString("n0");
        m_ui_container[cur_tran]["kingdom_list_type"].text = rank_brief.m_rank_type_name;
        if (rank_brief.m_Champion.m_user_name == string.Empty || rank_brief.m_Champion.m_user_name == null)
        {
            m_ui_container[cur_tran]["kingdom_list_rank"].text = DocmData.GetEscLabel(37, UiUtil.ConstrainStringSafe(rank_brief.m_Champion.m_user_alliance, 10));
        }
        else if (rank_brief.m_Champion.m_user_al_nick_name == string.Empty || rank_brief.m_Champion.m_user_al_nick_name == null)
        {
            //user
            m_ui_container[cur_tran]["kingdom_list_rank"].text = DocmData.GetEscLabel(37, UiUtil.ConstrainStringSafe(rank_brief.m_Champion.m_user_name, 10));
        }
        else
        {
            //user with alliance
            m_ui_container[cur_tran]["kingdom_list_rank"].text = DocmData.GetEscLabel(37, UiUtil.ConstrainStringSafe(DocmData.GetEscLabel(76, rank_brief.m_Champion.m_user_al_nick_name + "&" + rank_brief.m_Champion.m_user_name), 20));
        }
    }

    void SetAllianceSearchItemValue(Transform cur_tran, int idx)
    {
        Rank rank = m_search_item_list[idx];
        cur_tran.name = Util.AddParam(rank.m_user_aid) + "alliance";
        m_ui_container[cur_tran]["alliance_detail_list_name"].text = UiUtil.ConstrainStringSafe(DocmData.GetEscLabel(76, rank.m_user_al_nick_name + "&" + rank.m_user_alliance), 20);
        m_ui_container[cur_tran]["alliance_detail_list_points"].text = rank.m_might.ToString("n0");
        // Ranks 1 to 3 show an icon chosen by rank minus one, e.g. rank 2 calls GetIconName(92,
        // 1), and hide the number; other ranks show the number and hide the icon.
        if (rank.m_rank >= 1 && rank.m_rank <= 3)
        {
            m_ui_container[cur_tran]["alliance_detail_list_rank_sp"].active = true;
            m_ui_container[cur_tran]["alliance_detail_list_rank_sp"].icon = DataUtil.GetIconName(92, rank.m_rank - 1);
            m_ui_container[cur_tran]["alliance_detail_list_rank"].active = false;
        }
        else
        {
            m_ui_container[cur_tran]["alliance_detail_list_rank"].active = true;
            m_ui_container[cur_tran]["alliance_detail_list_rank"].text = rank.m_rank.ToString();
            m_ui_container[cur_tran]["alliance_detail_list_rank_sp"].active = false;
        }
    }

    void SetPlayerSearchItemValue(Transform cur_tran, int idx)
    {
        // A row named drag_item is left untouched, neither renamed nor filled.
        if (cur_tran.name.Equals("drag_item")) { return; }

        Rank rank = m_search_item_list[idx];
        cur_tran.name = Util.AddParam(rank.m_user_id) + "player";
        // Players without an alliance get an empty alliance line, clearing whatever text the row
        // held before.
        if (string.IsNullOrEmpty(rank.m_user_alliance))
        {
            m_ui_container[cur_tran]["kingdom_detail_list_player_name"].text = rank.m_user_name;
            m_ui_container[cur_tran]["kingdom_detail_list_alliance_name"].text = string.Empty;
        }
        else
        {
            m_ui_container[cur_tran]["kingdom_detail_list_player_name"].text = rank.m_user_name;
            m_ui_container[cur_tran]["kingdom_detail_list_alliance_name"].text = UiUtil.ConstrainStringSafe(DocmData.GetEscLabel(76, rank.m_user_al_nick_name + "&" + rank.m_user_alliance), 20);
        }

        m_ui_container[cur_tran]["kingdom_detail_list_points"].text = rank.m_might.ToString("n0");

        // Same rank 1 to 3 icon rule as the alliance rows.
        if (rank.m_rank >= 1 && rank.m_rank <= 3)
        {
            m_ui_container[cur_tran]["kingdom_detail_list_rank_sp"].active = true;
            m_ui_container[cur_tran]["kingdom_detail_list_rank_sp"].icon = DataUtil.GetIconName(92, rank.m_rank - 1);
            m_ui_container[cur_tran]["kingdom_detail_list_rank"].active = false;
        }
        else
        {
            m_ui_container[cur_tran]["kingdom_detail_list_rank"].active = true;
            m_ui_container[cur_tran]["kingdom_detail_list_rank"].text = rank.m_rank.ToString();
            m_ui_container[cur_tran]["kingdom_detail_list_rank_sp"].active = false;
        }
    }

    /// <summary>
    /// Broadcasts an open request to the Error window with status 0 and the text of error 10008.
    /// </summary>
    void SetErrorWindow()
    {
        string content = DocmData.GetErrorDesc(10008);
        int status = 0;
        Hashtable map = new Hashtable();
        map.Add("status", status);
        map.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
    }
}
