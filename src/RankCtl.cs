/*
 * Runs a ranking window in which each action_ coroutine answers one UI event. Where data is
 * needed, an action builds a request with RankModel.Request, waits on NetProtocol.SyncRequest,
 * refills the map with ClearParam and AddParam, and passes it to RenderView. The fields hold the
 * state that actions share: the rank class and type choose which ranking is fetched, and the page
 * number and search text are read by action_get_detail. The paging, search and clear actions
 * therefore only change those fields and broadcast a Rank action_get_detail message. When the
 * group, item or get-detail requests fail, a Rank action_close message is broadcast; the add-more
 * actions just stop without rendering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankCtl : WindowBaseCtl
{
    /// <summary>
    /// Set to 0 by the kingdom group button and 1 by the alliance group button. It is passed to the
    /// view as rank_class and chooses the help page in action_info_btn.
    /// </summary>
    private int m_rank_class;

    /// <summary>
    /// Sent with every request. It starts at 3, becomes 100 or 0 from the group buttons, or takes
    /// the number parsed from a rank item's button name.
    /// </summary>
    private int m_rank_type = 3;

    /// <summary>
    /// Total page count from the latest detail response; it is the upper bound checked by the last
    /// and next page buttons.
    /// </summary>
    private int m_total_page;
    /// <summary>
    /// Current page, starting at 1; reset to 1 when a ranking is opened, searched or cleared.
    /// </summary>
    private int m_page_num = 1;

    /// <summary>
    /// Name filter sent with detail requests; cleared when a ranking is opened or the clear button
    /// is used.
    /// </summary>
    private string m_search_match = string.Empty;

    private List<RankBrief> m_alli_rank_list = new List<RankBrief>();

    private List<RankBrief> m_kingdom_rank_list = new List<RankBrief>();

	public override IEnumerator action_open(Hashtable map)
	{
		// The base open runs to completion before the object is activated and rendered.
		yield return StartCoroutine(base.action_open(map));

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        RenderView(map);

        yield break;
	}

    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);

        yield break;
    }

    /// <summary>
    /// Switches to the alliance group list, class 1 with type 100, and fetches its first page.
    /// </summary>
    IEnumerator action_alliance_group_btn(Hashtable map)
    {
        m_rank_class = 1;
        m_rank_type = 100;

        // Defaults to true unless the caller supplies a re_pos entry, which must then be a bool.
        bool re_pos = true;

        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }

        MdNetParam net_param = RankModel.Request(m_rank_type, 1);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

        int err_code = NetProtocol.GetErrCode(net_param, true);

        if (err_code != 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("Rank", "action_close"), new Hashtable());
            yield break;
        }

        m_alli_rank_list = RankModel.GetChampionRankList(m_rank_type);

        // The incoming map is reset and refilled, so RenderView gets only the fresh list and the
        // re_pos flag.
        ClearParam(map);
        AddParam(map, "rank_list", m_alli_rank_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);

        yield return false;
    }

    /// <summary>
    /// Same flow as the alliance group button, but with class 0 and type 0 for the kingdom list.
    /// </summary>
    IEnumerator action_kingdom_group_btn(Hashtable map)
    {
        m_rank_class = 0;
        m_rank_type = 0;

        bool re_pos = true;

        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }

        MdNetParam net_param = RankModel.Request(m_rank_type, 1);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

        int err_code = NetProtocol.GetErrCode(net_param, true);

        if (err_code != 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("Rank", "action_close"), new Hashtable());
            yield break;
        }

        m_kingdom_rank_list = RankModel.GetChampionRankList(m_rank_type);

        ClearParam(map);
        AddParam(map, "rank_list", m_kingdom_rank_list);
        AddParam(map, "re_pos", re_pos);
        RenderView(map);

        yield return false;
    }

    IEnumerator action_back_btn(Hashtable map)
    {
        RenderView(map);

        yield return false;
    }

    /// <summary>
    /// Goes back from a ranking to its group list, passing the stored class and re_pos false.
    /// </summary>
    IEnumerator action_rank_detail_back_btn(Hashtable map)
    {
        ClearParam(map);

        AddParam(map, "rank_class", m_rank_class);
        AddParam(map, "re_pos", false);

        RenderView(map);

        yield return false;
    }

    /// <summary>
    /// A request is made only when need_request is present, in which case request_page must hold an
    /// int. On a failed response nothing is rendered; if the list comes back empty, the map is
    /// rendered without rank_list or page.
    /// </summary>
    IEnumerator action_add_more_rank_item(Hashtable map)
    {
        if(map.ContainsKey("need_request"))
        {
            int page = (int)map["request_page"];

            MdNetParam net_param = RankModel.Request(m_rank_type, page);
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

            int err_code = NetProtocol.GetErrCode(net_param, true);
            List<Rank> rank_list = new List<Rank>();
            if (err_code != 0)
            {
                yield break;
            }

            rank_list = RankModel.GetRankDetail(m_rank_type).m_rank_list;

            if (rank_list.Count > 0)
            {
                AddParam(map, "rank_list", rank_list);
                AddParam(map, "page", page);
            }
        }

        RenderView(map);

        yield return false;
    }
    /// <summary>
    /// Follows the same steps as action_add_more_rank_item and also requests with the current
    /// m_rank_type.
    /// </summary>
    IEnumerator action_add_more_alliance_rank_item(Hashtable map)
    {
        if (map.ContainsKey("need_request"))
        {
            int page = (int)map["request_page"];

            MdNetParam net_param = RankModel.Request(m_rank_type, page);
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

            int err_code = NetProtocol.GetErrCode(net_param, true);
			List<Rank> rank_list=new List<Rank>() ;
            if (err_code != 0)
            {
                yield break;
            }
			rank_list = RankModel.GetRankDetail(m_rank_type).m_rank_list;
			
			if (rank_list.Count > 0)
			{
				AddParam(map, "rank_list", rank_list);
				AddParam(map, "page", page);
			}
        }

        RenderView(map);

        yield return false;
    }

    /// <summary>
    /// Opens one ranking whose type is the first element that Util.GetParamList returns for the
    /// button's name. It renders in two phases: PreRenderView first shows an empty detail with one
    /// page and requesting true, then RenderView shows the fetched detail with requesting false.
    /// </summary>
    IEnumerator action__d_rank_item(Hashtable map)
    {
        Transform cur_tran = (Transform)map["button"];
        List<string> param = Util.GetParamList(cur_tran.name);
        m_rank_type = int.Parse(param[0]);

        m_page_num = 1;
        m_search_match = string.Empty;

        RankDetail rank_detail = new RankDetail
        {
            m_rank_list = new List<Rank>(),
            m_rank_type_name = RankModel.GetRankTypeName(m_rank_type)
        };

        // The newhand flag of the player's own alliance is read again for each phase.
        AddParam(map, "newhand_alliance", AllianceModel.GetSelfAlliance().m_for_newhand);
        AddParam(map, "rank_class", m_rank_class);
	    AddParam(map, "total_page", 1);
	    AddParam(map, "rank_detail", rank_detail);
        AddParam(map, "page", m_page_num);
        AddParam(map, "requesting", true);

        PreRenderView(map);

        MdNetParam net_param = RankModel.Request(m_rank_type, m_page_num, m_search_match);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param, true);

        if (err_code != 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("Rank", "action_close"), new Hashtable());
            yield break;
        }

        // The stored total page count bounds the last and next page buttons.
        rank_detail = RankModel.GetRankDetail(m_rank_type);
        m_total_page = rank_detail.m_total_page_num;

        ClearParam(map);
		AddParam(map, "newhand_alliance", AllianceModel.GetSelfAlliance().m_for_newhand);
        AddParam(map, "rank_class", m_rank_class);
        AddParam(map, "total_page", m_total_page);
        AddParam(map, "rank_detail", rank_detail);
        AddParam(map, "page", m_page_num);
        AddParam(map, "requesting", false);

        RenderView(map);

        yield return false;
    }

    /// <summary>
    /// The search text comes from the search_input_lable child of the button's parent.
    /// </summary>
    IEnumerator action_search_btn(Hashtable map)
    {
        UITransform tran = new UITransform(((Transform)map["button"]).parent);
        m_search_match = tran["search_input_lable"].text;

        // The name is checked with 3 as the second argument; result values other than the four
        // listed cases do nothing.
        EnumErrType type = Util.CheckInputName(m_search_match, 3);


        switch (type)
        {
            case EnumErrType.name_empty_err:
            case EnumErrType.name_short_err:
            case EnumErrType.name_sp_char_err:
                {
                    // For an empty, short or special-character name, error description 10008 is
                    // opened in the Error window with status 0.
                    int error_code_tip_container_type = 0;

                    string content = DocmData.GetErrorDesc(10008);
                    Hashtable hash = new Hashtable();
                    hash.Add("status", error_code_tip_container_type);
                    hash.Add("content", content);
                    MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);

                    yield break;
                }
            case EnumErrType.none:
                {
                    // The search restarts at page 1; action_get_detail then sends the new
                    // m_search_match.
                    m_page_num = 1;

                    Hashtable detail_param = new Hashtable();
                    MsgManager.Broadcast(MsgHelper.Action("Rank", "action_get_detail"), detail_param);

                    yield break;
                }
            default:

                yield break;
        }
    }

    IEnumerator action_clear_btn(Hashtable map)
    {
        UITransform tran = new UITransform(((Transform)map["button"]).parent);
        m_search_match = tran["search_input_lable"].text;

        // If the label is already empty there is nothing to clear, and no request is made.
        if (string.IsNullOrEmpty(m_search_match))
        {
            yield break;
        }

        Hashtable param = new Hashtable();
        m_page_num = 1;
        m_search_match = string.Empty;

        MsgManager.Broadcast(MsgHelper.Action("Rank", "action_get_detail"), param);
		yield return false;
    }

    /// <summary>
    /// Page 1 is already shown, so no request is needed; otherwise the page jumps to 1 and is
    /// refetched.
    /// </summary>
    IEnumerator action_first_page_btn(Hashtable map)
    {
        if (m_page_num == 1)
        {
            yield break;
        }

         m_page_num = 1;

         Hashtable detail_param = new Hashtable();
         MsgManager.Broadcast(MsgHelper.Action("Rank", "action_get_detail"), detail_param);

    }

    /// <summary>
    /// For example, with a total of 7 and page 3, the page becomes 7 and is refetched; at page 7
    /// nothing happens.
    /// </summary>
    IEnumerator action_last_page_btn(Hashtable map)
    {
        if (m_page_num == m_total_page)
        {
            yield break;
        }

        m_page_num = m_total_page;

        Hashtable detail_param = new Hashtable();
        MsgManager.Broadcast(MsgHelper.Action("Rank", "action_get_detail"), detail_param);

    }

    /// <summary>
    /// For example, page 3 becomes 2 and is refetched; on page 1 the action stops.
    /// </summary>
    IEnumerator action_pre_page_btn(Hashtable map)
    {
        if (m_page_num == 1)
        {
            yield break;
        }

         m_page_num = m_page_num - 1;

         Hashtable detail_param = new Hashtable();
         MsgManager.Broadcast(MsgHelper.Action("Rank", "action_get_detail"), detail_param);

    }

    /// <summary>
    /// For example, page 3 becomes 4 and is refetched; on the last page the action stops.
    /// </summary>
    IEnumerator action_next_page_btn(Hashtable map)
    {
        if (m_page_num == m_total_page)
        {
            yield break;
        }

         m_page_num = m_page_num + 1;

         Hashtable detail_param = new Hashtable();
         MsgManager.Broadcast(MsgHelper.Action("Rank", "action_get_detail"), detail_param);
    }

    IEnumerator action_go_btn(Hashtable map)
    {
        RenderView(map);

        yield return false;
    }

    /// <summary>
    /// Opens AllianceDetails with the alliance id parsed from the first parameter of the button's
    /// name.
    /// </summary>
    IEnumerator action__d_alliance(Hashtable map)
    {
        Transform cur_tran = (Transform)map["button"];
        List<string> par = Util.GetParamList(cur_tran.name);

        int aid = int.Parse(par[0]);

        Hashtable param = new Hashtable();
		param.Add("aid", aid);
		MsgManager.Broadcast(MsgHelper.Action("AllianceDetails", "action_open"), param);

        yield break;
    }

    /// <summary>
    /// Opens PlayerInfo for the uid taken from the button's name, with status 1 and
    /// need_open_alliance false.
    /// </summary>
    IEnumerator action__d_player(Hashtable map)
    {
        Transform cur_tran = (Transform)map["button"];
        List<string> par = Util.GetParamList(cur_tran.name);
        int uid = int.Parse(par[0]);

        Hashtable param = new Hashtable();
        param.Add("status", 1);
        param.Add("player_id", uid);
        param.Add("need_open_alliance", false);
        MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), param);

        yield break;
    }

    /// <summary>
    /// Optional name and page entries in the map override the current search and page. Both values
    /// are written back, so later paging keeps the same filter.
    /// </summary>
    IEnumerator action_get_detail(Hashtable map)
    {
        string name = map.ContainsKey("name") ? (string)map["name"] : m_search_match;
        int page_num = map.ContainsKey("page") ? (int)map["page"] : m_page_num;

        m_page_num = page_num;
        m_search_match = name;

        MdNetParam net_param = RankModel.Request(m_rank_type, m_page_num, m_search_match);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));

        int err_code = NetProtocol.GetErrCode(net_param, true);

        RankDetail rank_detail = new RankDetail
        {
            m_rank_list = new List<Rank>()
        };

        if (err_code != 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("Rank", "action_close"), new Hashtable());
            yield break;
        }

        // On success, the stored detail and its total page count replace the placeholder.
        rank_detail = RankModel.GetRankDetail(m_rank_type);
        m_total_page = rank_detail.m_total_page_num;

        ClearParam(map);

        AddParam(map, "rank_class", m_rank_class);
        AddParam(map, "page", m_page_num);
        AddParam(map, "total_page", m_total_page);
        AddParam(map, "rank_detail", rank_detail);
        AddParam(map, "search_match", m_search_match);
        RenderView(map);

        yield break;
    }


    /// <summary>
    /// Opens help with src_type 8 for class 0 and 9 for any other class.
    /// </summary>
    IEnumerator action_info_btn(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();

        if (m_rank_class == 0)
        {
            hash_table.Add("src_type", 8);
        }
        else
        {
            hash_table.Add("src_type", 9);
        }
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }
}
