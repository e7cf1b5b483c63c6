/*
 * Drives a multi-page window where the player sets up a march toward a map tile, checks the
 * choices and sends the march request. action_open takes the target tile, builds or restores the
 * shared MarchSelectParam, and asks initSelectMap for the ordered page list that cur_tab walks
 * through. Page actions pass the current state to the view, selection actions change
 * m_march_param, and UpdateTileBase rewrites the tile's hero, knight and troop limits whenever the
 * hero choice changes. action_next_btn checks the current page and either moves to the next page
 * or, on the last page, runs per-type checks and sends the request. All moves between pages and
 * windows go through MsgManager broadcasts of plugin and action names.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Its fields carry the march being set up from one message-driven action to the next, and
/// action_open resets them each time the window opens.
/// </summary>
public class MarchSelectCtl : WindowBaseCtl
{
    /// <summary>
    /// Each string is stored in m_select_tab_map as a page id and is also broadcast as an action
    /// name to the "MarchSelect" plugin. Each one therefore has to match the name of a page method
    /// in this class.
    /// </summary>
    public static class PAGE_TYPE
    {
        public static string SELECT_HERO = "action_select_hero_page";

        public static string SELECT_TROOPS = "action_select_troops_page";

        public static string SELECT_RESOURCE = "action_select_resources_page";
    }

    /// <summary>
    /// Index of the current page in m_select_tab_map. It is reset to 0 on open and moved only by
    /// getNextPage and getBackPage, which clamp it to the list bounds.
    /// </summary>
    private int cur_tab;

    /// <summary>
    /// Flips on each press of the quick-select button and is reset to false on open.
    /// </summary>
    private bool has_quick_select;

    /// <summary>
    /// The march being set up. Selection actions change it, the checks read it, and
    /// MarchSelectModel.RequestMarch sends it.
    /// </summary>
    private MarchSelectParam m_march_param = default(MarchSelectParam);

    private List<string> m_select_tab_map = new List<string>();

    /// <summary>
    /// Target tile, obtained through GetClone. UpdateTileBase writes new limit values into this
    /// object.
    /// </summary>
    private MapTileBase m_map_tile_base = default(MapTileBase);

    /// <summary>
    /// Message name broadcast with m_hash after a successful march. When it is empty, other map
    /// windows are closed instead.
    /// </summary>
    private string m_call_back = string.Empty;

    private Hashtable m_hash = new Hashtable();

    /// <summary>
    /// Routes the hero-icon-changed refresh message to action_refresh_hero_icon on the MarchSelect
    /// plugin. It is static, so it has to be called once before those messages should reach this
    /// window.
    /// </summary>
    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_icon_changed"), MsgHelper.Action("MarchSelect", "action_refresh_hero_icon"), false);
    }

    private IEnumerator action_refresh_hero_icon(Hashtable hash_param)
    {
        // Reads the icon from the player's own detail instead of the message payload, so the view
        // always gets the current value.
        int hero_icon_id = PlayerModel.GetSelfPlayerDetail().m_hero_icon_id;
        AddParam(hash_param, "hero_icon_id", hero_icon_id);
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_open(Hashtable map)
    {
        // "tile" takes precedence over "pos". When neither key is given, m_map_tile_base keeps the
        // tile from the previous open, and the code below still reads it.
        if (map.ContainsKey("tile"))
        {
            m_map_tile_base = ((MapTileBase)map["tile"]).GetClone();
        }
        else if (map.ContainsKey("pos"))
        {
            m_map_tile_base = MapModel.GetTile(CityModel.IdToCoord((int)map["pos"])).GetClone();
        }
        // Without a "type" key the window only logs and renders nothing, and the state from any
        // earlier open stays in place.
        if (!map.ContainsKey("type"))
        {
            Debug.LogError("have no march type");
        }
        else
        {
            // A caller that passes "m_call_back" also supplies the "m_hash" payload that is
            // broadcast with it after a successful march.
            if (map.ContainsKey("m_call_back"))
            {
                m_call_back = (string)map["m_call_back"];
                m_hash = (Hashtable)map["m_hash"];
            }
            else
            {
                m_call_back = string.Empty;
                m_hash = new Hashtable();
            }
            // action_boost_callback reopens the window with "m_march_param" so that earlier
            // choices survive. Otherwise a fresh march aims at the tile's coordinate with the
            // requested type.
            if (map.ContainsKey("m_march_param"))
            {
                m_march_param = (MarchSelectParam)map["m_march_param"];
            }
            else
            {
                m_march_param = new MarchSelectParam(false);
                m_march_param.m_troop_list = new List<TroopSize>();
                m_march_param.m_resource_list = new List<Resource>();
                m_march_param.m_target_coord = m_map_tile_base.m_tile_coord;
                m_march_param.m_march_type = (int)map["type"];
            }
            // The page state is rebuilt before getFirstPage is called, because that call reads the
            // new list. The quick-select toggle also starts over on every open.
            m_select_tab_map.Clear();
            cur_tab = 0;
            initSelectMap();
            has_quick_select = false;
            AddParam(map, "first_page", getFirstPage());
            RenderView(map);
        }
        yield break;
    }

    /// <summary>
    /// Besides the close button, this action is the target broadcast after a successful march and
    /// by the back button on the first page.
    /// </summary>
    private IEnumerator action_close_btn(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// Returns true only when every check passes, and shows an error on each false result. The
    /// checks run in order: nothing selected, below the tile's lower limit, zero capacity, then
    /// over capacity. Over capacity with an unused item of function 110 in the bag opens
    /// MarchEffect with status 1 instead of an error. Example: 1200 troops against a limit of 1000
    /// returns false.
    /// </summary>
    private bool HasOverTroopLimit()
    {
        long troopLimit = MarchSelectModel.GetTroopsLimit(m_march_param.m_has_hero);
        int troopNum = GetTroopsNum();
        if (troopNum == 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10173));
            return false;
        }
        if (troopNum < m_map_tile_base.m_troop_limit.m_lower_limit_num)
        {
            SetErrorWindow(DocmData.GetErrorDesc(20010));
            return false;
        }
        if (troopLimit == 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(20177));
            return false;
        }
        if (troopNum > troopLimit)
        {
            if (ItemModel.GetItemsByFunction(110, false, false).Count > 0 && !MarchSelectModel.HasUseMaxBuffItem(110))
            {
                Hashtable hash = new Hashtable();
                hash.Add("status", 1);
                MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_open"), hash);
            }
            else
            {
                // The error text depends on whether the highest building of function 6 has reached
                // the game's maximum level for that function.
                SetErrorWindow((BuildingModel.GetMaxLevelByFunction(6) >= BuildingModel.GetGameMaxLvByFunction(6)) ? DocmData.GetErrorDesc(10108) : DocmData.GetErrorDesc(10118));
            }
            return false;
        }
        return true;
    }

    private IEnumerator action_next_btn(Hashtable map)
    {
        // On the last page the whole march is checked and sent. On any other page only the current
        // page is checked before moving on.
        if (getCurPage() == getLastPage())
        {
            // This zero-troop check runs before the per-type checks, so its error appears instead
            // of the one HasOverTroopLimit would show for zero troops.
            if (GetTroopsNum() <= 0)
            {
                SetErrorWindow(DocmData.GetErrorDesc(10028));
                yield break;
            }

            // Types not listed here, such as 11, skip straight to the shared checks below.
            switch (m_march_param.m_march_type)
            {
                case 7:
                    // Type 7 needs the hero on board when the tile's hero limit has select type 0.
                    if (m_map_tile_base.m_hero_limit.m_select_type == 0 && !m_march_param.m_has_hero)
                    {
                        SetErrorWindow(DocmData.GetErrorDesc(10111));
                        yield break;
                    }
                    if (!HasOverTroopLimit())
                    {
                        yield break;
                    }
                    break;
                case 3:
                    if (!HasOverTroopLimit())
                    {
                        yield break;
                    }
                    break;
                case 8:
                    {
                        if (!HasOverTroopLimit())
                        {
                            yield break;
                        }
                        // Type 8 adds a second cap that depends on the side and the rally action.
                        // Example: with 500 troops and maxNum 400, error 10163 is shown with "400"
                        // filled in.
                        int maxNum = RallyWarModel.GetRallyReinforceLimit(m_march_param.m_side, m_march_param.m_rally_action_id);
                        if (GetTroopsNum() > maxNum)
                        {
                            SetErrorWindow(DocmData.GetErrorDesc(10163, maxNum.ToString()));
                            yield break;
                        }
                        break;
                    }
                case 0:
                case 4:
                    if (!HasOverTroopLimit())
                    {
                        yield break;
                    }
                    // Types 0 and 4 store the load that the chosen troops and hero can carry
                    // before the request is built.
                    m_march_param.m_occupy_load_value = MarchSelectModel.GetLoadNum(m_march_param.m_troop_list, m_march_param.m_has_hero);
                    break;
                case 2:
                    {
                        if (!HasOverTroopLimit())
                        {
                            yield break;
                        }
                        // The capacity is the lower of the troops' load and the market transport
                        // limit, and is_market_limit records which one applied so that the
                        // matching error is shown. Example: load 50000 and market 30000 give a
                        // limit of 30000, so 40000 selected shows 10115. With a load of 20000,
                        // selecting 40000 shows 10005.
                        bool is_market_limit = false;
                        long resourceLimit = MarchSelectModel.GetLoadNum(m_march_param.m_troop_list, m_march_param.m_has_hero);
                        int marketLimit = MarketplaceModel.GetMarketplaceBrief().m_transport_limit;
                        if (marketLimit == 0)
                        {
                            SetErrorWindow(DocmData.GetErrorDesc(10115));
                            yield break;
                        }
                        if (resourceLimit >= marketLimit)
                        {
                            is_market_limit = true;
                            resourceLimit = marketLimit;
                        }
                        long resource = GetSelectedResourceNum();
                        if (resource > resourceLimit)
                        {
                            if (is_market_limit)
                            {
                                SetErrorWindow(DocmData.GetErrorDesc(10115));
                            }
                            else
                            {
                                SetErrorWindow(DocmData.GetErrorDesc(10005));
                            }
                            yield break;
                        }
                        // The empty-selection check comes after the capacity check, so a zero
                        // total is rejected here.
                        if (resource <= 0)
                        {
                            SetErrorWindow(DocmData.GetErrorDesc(10114));
                            yield break;
                        }
                        break;
                    }
            }

            // The limit on the number of marches applies to every type. The error text is chosen
            // the same way as in HasOverTroopLimit.
            if (MarchSelectModel.HasReachMarchSizeLimit())
            {
                SetErrorWindow((BuildingModel.GetMaxLevelByFunction(6) >= BuildingModel.GetGameMaxLvByFunction(6)) ? DocmData.GetErrorDesc(10107) : DocmData.GetErrorDesc(10004));
                yield break;
            }
            // Types 0, 7, 3 and 8 are blocked outright under new-player protection. During peace
            // time the error window gets an ok_callback to action_broke_peace_time, so confirming
            // sends the march anyway.
            if ((m_march_param.m_march_type == 0 || m_march_param.m_march_type == 7 || m_march_param.m_march_type == 3 || m_march_param.m_march_type == 8) && UserData.IsNewHandProtecting())
            {
                SetErrorWindow(DocmData.GetErrorDesc(20016));
            }
            else if ((m_march_param.m_march_type == 0 || m_march_param.m_march_type == 7 || m_march_param.m_march_type == 3 || m_march_param.m_march_type == 8) && MarchSelectModel.IsInPeaceTime())
            {
                SetErrorWindow(DocmData.GetErrorDesc(20025), MsgHelper.Action("MarchSelect", "action_broke_peace_time"), string.Empty, 1);
            }
            else
            {
                int max_march_distance = GameData.GetBasicFactor(81);
                // The distance is rounded up before the comparison. For example, 12.2 becomes 13,
                // which fails against a maximum of 12. The tile must also be on the player's own
                // server.
                int distace = Mathf.CeilToInt(MarchSelectModel.GetDistance(CityModel.IdToCoord(UserData.GetCityId()), m_march_param.m_target_coord));
                if (max_march_distance < distace || m_map_tile_base.m_server_id != UserData.GetServerId())
                {
                    SetErrorWindow(DocmData.GetErrorDesc(10185));
                }
                else
                {
                    // GetMarchTime receives m_buff by ref, so it can update the buff inside the
                    // param before RequestMarch builds the request from it.
                    m_march_param.m_cost_time = MarchSelectModel.GetMarchTime(m_march_param, ref m_march_param.m_buff);
                    MdNetParam mdnp = MarchSelectModel.RequestMarch(m_march_param);
                    // The coroutine waits for the server's reply. On a nonzero error code the
                    // window stays open with the current choices.
                    yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
                    if (NetProtocol.GetErrCode(mdnp, true) != 0)
                    {
                        yield break;
                    }
                    // After a successful request, control goes either to the caller's callback or
                    // to closing the other map windows. This window then closes itself.
                    if (m_call_back.Equals(string.Empty))
                    {
                        MdUtil.CloseOtherMapWindow(null);
                    }
                    else
                    {
                        MsgManager.Broadcast(m_call_back, m_hash);
                    }
                    MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_close_btn"), null);
                }
            }
        }
        else
        {
            if (getCurPage() == MarchSelectCtl.PAGE_TYPE.SELECT_HERO)
            {
                // This is the same hero rule that the last-page check applies to type 7.
                if (m_map_tile_base.m_hero_limit.m_select_type == 0 && !m_march_param.m_has_hero)
                {
                    SetErrorWindow(DocmData.GetErrorDesc(10111));
                    yield break;
                }
            }
            else if (getCurPage() == MarchSelectCtl.PAGE_TYPE.SELECT_TROOPS)
            {
                // The troops page rejects counts below the tile's lower limit, a zero cap, counts
                // over the hero-dependent cap, and counts over the tile's upper limit. Both
                // over-cap cases show error 10118.
                long troop_limit = MarchSelectModel.GetTroopsLimit(m_march_param.m_has_hero);
                int troop_capacity = GetTroopsNum();
                if (troop_capacity < m_map_tile_base.m_troop_limit.m_lower_limit_num)
                {
                    SetErrorWindow(DocmData.GetErrorDesc(20010));
                    yield break;
                }
                if (troop_limit == 0)
                {
                    SetErrorWindow(DocmData.GetErrorDesc(20177));
                    yield break;
                }
                if (troop_capacity > troop_limit)
                {
                    SetErrorWindow(DocmData.GetErrorDesc(10118));
                    yield break;
                }
                if (troop_capacity > m_map_tile_base.m_troop_limit.m_upper_limit_num)
                {
                    SetErrorWindow(DocmData.GetErrorDesc(10118));
                    yield break;
                }
            }
            // getNextPage advances cur_tab before the broadcast, so the page action that runs
            // reads the new current page.
            MsgManager.Broadcast(MsgHelper.Action("MarchSelect", getNextPage()), null);
            RenderView(map);
        }
    }

    /// <summary>
    /// Reached only through the ok_callback of the peace-time error window. It repeats the send
    /// steps of action_next_btn, from the march time through the close.
    /// </summary>
    private IEnumerator action_broke_peace_time(Hashtable map)
    {
        m_march_param.m_cost_time = MarchSelectModel.GetMarchTime(m_march_param, ref m_march_param.m_buff);
        MdNetParam mdnp = MarchSelectModel.RequestMarch(m_march_param);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }
        if (m_call_back.Equals(string.Empty))
        {
            MdUtil.CloseOtherMapWindow(null);
        }
        else
        {
            MsgManager.Broadcast(m_call_back, m_hash);
        }
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_close_btn"), null);
        yield break;
    }

    private IEnumerator action_back_btn(Hashtable map)
    {
        // On the first page, back closes the window. Otherwise getBackPage steps back one page and
        // that page's action is broadcast.
        if (cur_tab == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_close_btn"), null);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("MarchSelect", getBackPage()), null);
        }
        yield break;
    }

    /// <summary>
    /// A limit whose m_select_type is 2 leaves out the troops page. Types 0 and 7 drop it only when
    /// both the hero and troop limits are 2. Type 2 always ends with the resources page. Type 11
    /// and unlisted types leave the list empty.
    /// </summary>
    private void initSelectMap()
    {
        switch (m_march_param.m_march_type)
        {
            case 0:
            case 7:
                m_select_tab_map.Clear();
                if (m_map_tile_base.m_hero_limit.m_select_type != 2 || m_map_tile_base.m_troop_limit.m_select_type != 2)
                {
                    m_select_tab_map.Add(MarchSelectCtl.PAGE_TYPE.SELECT_TROOPS);
                }
                break;
            case 3:
            case 8:
                m_select_tab_map.Clear();
                if (m_map_tile_base.m_troop_limit.m_select_type != 2)
                {
                    m_select_tab_map.Add(MarchSelectCtl.PAGE_TYPE.SELECT_TROOPS);
                }
                break;
            case 2:
                m_select_tab_map.Clear();
                if (m_map_tile_base.m_troop_limit.m_select_type != 2)
                {
                    m_select_tab_map.Add(MarchSelectCtl.PAGE_TYPE.SELECT_TROOPS);
                }
                m_select_tab_map.Add(MarchSelectCtl.PAGE_TYPE.SELECT_RESOURCE);
                break;
            case 4:
                m_select_tab_map.Clear();
                if (m_map_tile_base.m_troop_limit.m_select_type != 2)
                {
                    m_select_tab_map.Add(MarchSelectCtl.PAGE_TYPE.SELECT_TROOPS);
                }
                break;
            case 11:
                m_select_tab_map.Clear();
                break;
        }
    }

    /// <summary>
    /// Writes per-type limits into the tile, with the troop upper limit taken from
    /// GetTroopsLimit(has_hero), so every hero toggle must be followed by this call. Types 0, 2, 3
    /// and 7 change only tiles with a nonzero owner id, types 4 and 8 always change, and types 1
    /// and 11 never change.
    /// </summary>
    private void UpdateTileBase(bool has_hero)
    {
        switch (m_march_param.m_march_type)
        {
            case 0:
                if (m_map_tile_base.m_owner_id != 0)
                {
                    m_map_tile_base.m_knight_limit.m_select_type = 0;
                    m_map_tile_base.m_knight_limit.m_lower_limit_num = 1;
                    m_map_tile_base.m_knight_limit.m_upper_limit_num = int.MaxValue;
                    m_map_tile_base.m_hero_limit.m_select_type = 1;
                    m_map_tile_base.m_hero_limit.m_lower_limit_num = 0;
                    m_map_tile_base.m_hero_limit.m_upper_limit_num = int.MaxValue;
                    m_map_tile_base.m_troop_limit.m_select_type = 0;
                    m_map_tile_base.m_troop_limit.m_lower_limit_num = 1;
                    m_map_tile_base.m_troop_limit.m_upper_limit_num = (int)MarchSelectModel.GetTroopsLimit(has_hero);
                }
                break;
            case 1:
                break;
            case 3:
                if (m_map_tile_base.m_owner_id != 0)
                {
                    m_map_tile_base.m_knight_limit.m_select_type = 0;
                    m_map_tile_base.m_knight_limit.m_lower_limit_num = 1;
                    m_map_tile_base.m_knight_limit.m_upper_limit_num = int.MaxValue;
                    // Select type 2 with bounds 0 to 0 takes the hero out for this type.
                    // initSelectMap and the quick-select checks treat a value of 2 the same way.
                    m_map_tile_base.m_hero_limit.m_select_type = 2;
                    m_map_tile_base.m_hero_limit.m_lower_limit_num = 0;
                    m_map_tile_base.m_hero_limit.m_upper_limit_num = 0;
                    m_map_tile_base.m_troop_limit.m_select_type = 0;
                    m_map_tile_base.m_troop_limit.m_lower_limit_num = 1;
                    m_map_tile_base.m_troop_limit.m_upper_limit_num = (int)MarchSelectModel.GetTroopsLimit(has_hero);
                }
                break;
            case 2:
                if (m_map_tile_base.m_owner_id != 0)
                {
                    m_map_tile_base.m_knight_limit.m_select_type = 2;
                    m_map_tile_base.m_knight_limit.m_lower_limit_num = 0;
                    m_map_tile_base.m_knight_limit.m_upper_limit_num = 0;
                    m_map_tile_base.m_hero_limit.m_select_type = 2;
                    m_map_tile_base.m_hero_limit.m_lower_limit_num = 0;
                    m_map_tile_base.m_hero_limit.m_upper_limit_num = 0;
                    m_map_tile_base.m_troop_limit.m_select_type = 0;
                    m_map_tile_base.m_troop_limit.m_lower_limit_num = 1;
                    m_map_tile_base.m_troop_limit.m_upper_limit_num = (int)MarchSelectModel.GetTroopsLimit(has_hero);
                }
                break;
            case 4:
                m_map_tile_base.m_hero_limit.m_select_type = 1;
                m_map_tile_base.m_hero_limit.m_lower_limit_num = 0;
                m_map_tile_base.m_hero_limit.m_upper_limit_num = int.MaxValue;
                m_map_tile_base.m_troop_limit.m_select_type = 0;
                m_map_tile_base.m_troop_limit.m_lower_limit_num = 1;
                m_map_tile_base.m_troop_limit.m_upper_limit_num = (int)MarchSelectModel.GetTroopsLimit(has_hero);
                break;
            case 11:
                break;
            case 7:
                if (m_map_tile_base.m_owner_id != 0)
                {
                    m_map_tile_base.m_hero_limit.m_select_type = 0;
                    // Type 7 requires at least one hero on an owned tile, which the hero checks in
                    // action_next_btn enforce.
                    m_map_tile_base.m_hero_limit.m_lower_limit_num = 1;
                    m_map_tile_base.m_hero_limit.m_upper_limit_num = int.MaxValue;
                    m_map_tile_base.m_troop_limit.m_select_type = 0;
                    m_map_tile_base.m_troop_limit.m_lower_limit_num = 1;
                    m_map_tile_base.m_troop_limit.m_upper_limit_num = (int)MarchSelectModel.GetTroopsLimit(has_hero);
                }
                break;
            case 8:
                m_map_tile_base.m_hero_limit.m_select_type = 2;
                m_map_tile_base.m_hero_limit.m_lower_limit_num = 0;
                m_map_tile_base.m_hero_limit.m_upper_limit_num = 0;
                m_map_tile_base.m_troop_limit.m_select_type = 0;
                m_map_tile_base.m_troop_limit.m_lower_limit_num = 1;
                m_map_tile_base.m_troop_limit.m_upper_limit_num = (int)MarchSelectModel.GetTroopsLimit(has_hero);
                break;
        }
    }

    /// <summary>
    /// Clamped, so on the last page it keeps returning the last page. Example: with 2 pages and
    /// cur_tab at 1, the increment to 2 is clamped back to 1.
    /// </summary>
    private string getNextPage()
    {
        cur_tab++;
        if (cur_tab >= m_select_tab_map.Count)
        {
            cur_tab = m_select_tab_map.Count - 1;
        }
        return m_select_tab_map[cur_tab];
    }

    /// <summary>
    /// Clamped at 0, so going back from the first page stays on the first page.
    /// </summary>
    private string getBackPage()
    {
        cur_tab--;
        if (cur_tab < 0)
        {
            cur_tab = 0;
        }
        return m_select_tab_map[cur_tab];
    }

    /// <summary>
    /// These readers expect the page list to hold at least one entry.
    /// </summary>
    private string getFirstPage()
    {
        return m_select_tab_map[0];
    }

    private string getLastPage()
    {
        return m_select_tab_map[m_select_tab_map.Count - 1];
    }

    private string getCurPage()
    {
        return m_select_tab_map[cur_tab];
    }

    /// <summary>
    /// Packs the march and the current page name into a new table.
    /// </summary>
    private Hashtable getParam()
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("march_param", m_march_param);
        hashtable.Add("cur_page", getCurPage());
        return hashtable;
    }

    /// <summary>
    /// Hands the view the unassigned knights, the player's detail and the tile limits.
    /// is_first_page and is_end_page are found by comparing page names.
    /// </summary>
    private IEnumerator action_select_hero_page(Hashtable map)
    {
        List<KnightDetail> knight_list = KnightModel.GetUnAssignKnightList();
        PlayerDetail hero_info = PlayerModel.GetSelfPlayerDetail();
        ClearParam(map);
        AddParam(map, "knight_list", knight_list);
        AddParam(map, "hero_info", hero_info);
        AddParam(map, "march_param", m_march_param);
        AddParam(map, "hero_limit", m_map_tile_base.m_hero_limit);
        AddParam(map, "knight_limit", m_map_tile_base.m_knight_limit);
        AddParam(map, "is_first_page", getCurPage() == getFirstPage());
        AddParam(map, "is_end_page", getCurPage() == getLastPage());
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// The knight id is the second token of the button's parent name. Clicking the knight that is
    /// already selected clears it to -1.
    /// </summary>
    private IEnumerator action_select_box_btn(Hashtable map)
    {
        Transform button_widget = (Transform)map["button"];
        List<string> param_list = Util.GetParamList(button_widget.parent.name);
        ClearParam(map);
        int knight_id = int.Parse(param_list[1]);
        if (m_march_param.m_knight_id == knight_id)
        {
            knight_id = -1;
        }
        AddParam(map, "knight_id", knight_id);
        m_march_param.m_knight_id = knight_id;
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// Flips the hero choice and then calls UpdateTileBase, because the troop upper limit depends
    /// on it. The new cap is sent to the view.
    /// </summary>
    private IEnumerator action_hero_select_box_btn(Hashtable map)
    {
        m_march_param.m_has_hero = !m_march_param.m_has_hero;
        UpdateTileBase(m_march_param.m_has_hero);
        long max_troop_num = MarchSelectModel.GetTroopsLimit(m_march_param.m_has_hero);
        AddParam(map, "march_param", m_march_param);
        AddParam(map, "max_troop_num", max_troop_num);
        RenderView(map);
        yield break;
    }

    private IEnumerator action_select_troops_page(Hashtable map)
    {
        List<TroopBrief> troop_brief_list = MarchSelectModel.GetTroopBriefList();
        PlayerDetail hero_info = PlayerModel.GetSelfPlayerDetail();
        // For type 7 with an available hero (status 0) and a hero-required tile, the hero is added
        // automatically on entering this page.
        if (hero_info.m_hero_status == 0 && m_map_tile_base.m_hero_limit.m_select_type == 0 && m_march_param.m_march_type == 7)
        {
            m_march_param.m_has_hero = true;
        }
        // Types 4 and 2 sort by occupy order and then ascending id. All other types sort by attack
        // order and then descending id.
        if (m_march_param.m_march_type == 4 || m_march_param.m_march_type == 2)
        {
            troop_brief_list.Sort((TroopBrief x, TroopBrief y) =>
            {
                if (x.m_occupy_order != y.m_occupy_order)
                {
                    return x.m_occupy_order.CompareTo(y.m_occupy_order);
                }
                return x.m_id.CompareTo(y.m_id);
            });
        }
        else
        {
            troop_brief_list.Sort((TroopBrief x, TroopBrief y) =>
            {
                if (x.m_attack_order != y.m_attack_order)
                {
                    return x.m_attack_order.CompareTo(y.m_attack_order);
                }
                return y.m_id.CompareTo(x.m_id);
            });
        }
        UpdateTileBase(m_march_param.m_has_hero);
        ClearParam(map);
        AddParam(map, "brief_list", troop_brief_list);
        AddParam(map, "march_param", m_march_param);
        AddParam(map, "hero_info", hero_info);
        AddParam(map, "hero_limit", m_map_tile_base.m_hero_limit);
        AddParam(map, "max_troop_num", MarchSelectModel.GetTroopsLimit(m_march_param.m_has_hero));
        AddParam(map, "is_first_page", getCurPage() == getFirstPage());
        AddParam(map, "is_end_page", getCurPage() == getLastPage());
        // The load shown for type 2 is the market transport limit and for type 4 the supply left
        // on the tile. Other types show none.
        if (m_march_param.m_march_type == 2)
        {
            AddParam(map, "load_max_num", MarketplaceModel.GetMarketplaceBrief().m_transport_limit);
        }
        else if (m_march_param.m_march_type == 4)
        {
            AddParam(map, "load_max_num", m_map_tile_base.m_supply_left_num);
        }
        RenderView(map);
        yield break;
    }

    private IEnumerator action_troop_fit_btn(Hashtable map)
    {
        Transform button_widget = (Transform)map["button"];
        List<string> param_list = Util.GetParamList(button_widget.parent.name);
        // The first token of the parent name is sent as troop_idx and the second as troop_id. The
        // incoming map is not cleared first.
        int troop_id = int.Parse(param_list[0]);
        int id = int.Parse(param_list[1]);
        AddParam(map, "troop_idx", troop_id);
        AddParam(map, "troop_id", id);
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// Each press flips has_quick_select. The hero choice follows it only when the tile allows a
    /// hero and the hero status is 0, after which the limits are refreshed.
    /// </summary>
    private IEnumerator action_quick_select_btn(Hashtable map)
    {
        PlayerDetail hero_info = PlayerModel.GetSelfPlayerDetail();
        if (!has_quick_select)
        {
            if (m_map_tile_base.m_hero_limit.m_select_type != 2 && hero_info.m_hero_status == 0)
            {
                m_march_param.m_has_hero = true;
            }
            has_quick_select = true;
        }
        else
        {
            if (m_map_tile_base.m_hero_limit.m_select_type != 2 && hero_info.m_hero_status == 0)
            {
                m_march_param.m_has_hero = false;
            }
            has_quick_select = false;
        }
        UpdateTileBase(m_march_param.m_has_hero);
        AddParam(map, "march_param", m_march_param);
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// Opens the same MarchEffect view, with status 1, that HasOverTroopLimit opens on overflow.
    /// </summary>
    private IEnumerator action_plus_btn(Hashtable map)
    {
        Hashtable marchEffectData = new Hashtable { { "status", 1 } };
        MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_open"), marchEffectData);
        yield break;
    }

    private IEnumerator action_refresh_troop_capacity(Hashtable map)
    {
        // Recomputes the cap from the current hero choice, so the view picks up any change in it.
        long troop_limit = MarchSelectModel.GetTroopsLimit(m_march_param.m_has_hero);
        AddParam(map, "max_troop_num", troop_limit);
        RenderView(map);
        yield break;
    }

    /// <summary>
    /// Opens MarchEffect with status 2. Its close_callback points at action_boost_callback on the
    /// current plugin.
    /// </summary>
    private IEnumerator action_boost_btn(Hashtable map)
    {
        ClearParam(map);
        map.Add("status", 2);
        map.Add("close_callback", MsgHelper.Action(m_cur_plugin, "action_boost_callback"));
        MsgManager.Broadcast(MsgHelper.Action("MarchEffect", "action_open"), map);
        yield break;
    }

    /// <summary>
    /// Reopens the window through action_open with the current tile, type, callback and
    /// m_march_param. Choices survive through the "m_march_param" branch, but the page list and
    /// cur_tab reset to the first page.
    /// </summary>
    private IEnumerator action_boost_callback(Hashtable map)
    {
        Hashtable hash_param = new Hashtable();
        hash_param.Add("tile", m_map_tile_base);
        hash_param.Add("type", m_march_param.m_march_type);
        hash_param.Add("m_call_back", m_call_back);
        hash_param.Add("m_hash", m_hash);
        hash_param.Add("m_march_param", m_march_param);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), hash_param);
        yield break;
    }

    private IEnumerator action_resource_max_btn(Hashtable map)
    {
        Transform button_widget = (Transform)map["button"];
        List<string> param_list = Util.GetParamList(button_widget.parent.name);
        ClearParam(map);
        // The resource index is the first token of the button's parent name.
        int resource_id = int.Parse(param_list[0]);
        AddParam(map, "resource_idx", resource_id);
        RenderView(map);
        yield break;
    }

    private IEnumerator action_select_resources_page(Hashtable map)
    {
        List<Resource> resourceList = MarchSelectModel.GetResourceList();
        ClearParam(map);
        // This is the same cap as the type 2 check in action_next_btn, the lower of the load and
        // the market limit.
        long resourceLimit = MarchSelectModel.GetLoadNum(m_march_param.m_troop_list, m_march_param.m_has_hero);
        int marketLimit = MarketplaceModel.GetMarketplaceBrief().m_transport_limit;
        if (resourceLimit > marketLimit)
        {
            resourceLimit = marketLimit;
        }
        AddParam(map, "resource_list", resourceList);
        AddParam(map, "march_param", m_march_param);
        AddParam(map, "resource_limit", resourceLimit);
        AddParam(map, "march_time", MarchSelectModel.GetMarchTime(m_march_param, ref m_march_param.m_buff));
        // The total buff is divided by 100f, so a total of 25 reaches the view as 0.25.
        AddParam(map, "tax_rate", BuffModel.GetTotalBuff(83, true) / 100f);
        AddParam(map, "is_first_page", getCurPage() == getFirstPage());
        AddParam(map, "is_end_page", getCurPage() == getLastPage());
        RenderView(map);
        yield break;
    }

    private IEnumerator action_item_icon(Hashtable map)
    {
        Transform button_widget = (Transform)map["button"];
        List<string> param_list = Util.GetParamList(button_widget.parent.name);
        ClearParam(map);
        // The troop id is the second token of the parent name, and TroopDetail opens with
        // dismissal hidden.
        int troop_id = int.Parse(param_list[1]);
        Debug.Log("troop_id:" + troop_id);
        map.Add("display_dismiss_status", false);
        map.Add("troop_id", troop_id);
        MsgManager.Broadcast(MsgHelper.Action("TroopDetail", "action_open"), map);
        yield break;
    }

    /// <summary>
    /// Sums m_num over every chosen troop entry into an int, and an empty list gives 0.
    /// </summary>
    private int GetTroopsNum()
    {
        int number = 0;
        for (int i = 0; i < m_march_param.m_troop_list.Count; i++)
        {
            int current_num = m_march_param.m_troop_list[i].m_num;
            number += current_num;
        }
        return number;
    }

    /// <summary>
    /// Sums m_own over the chosen resources into a long, and an empty list gives 0.
    /// </summary>
    private long GetSelectedResourceNum()
    {
        long resource = 0L;
        for (int i = 0; i < m_march_param.m_resource_list.Count; i++)
        {
            resource += m_march_param.m_resource_list[i].m_own;
        }
        return resource;
    }

    /// <summary>
    /// Opens the Error plugin with the text and status, where the status defaults to 0.
    /// </summary>
    private void SetErrorWindow(string content, int status = 0)
    {
        Hashtable hash = new Hashtable();
        hash.Add("status", status);
        hash.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
    }

    /// <summary>
    /// This overload also passes ok_callback, which the Error window receives as the message to
    /// broadcast on confirm.
    /// </summary>
    private void SetErrorWindow(string content, string ok_callback, string cancel_callback = "", int status = 0)
    {
        Hashtable hash = new Hashtable();
        hash.Add("status", status);
        hash.Add("content", content);
        hash.Add("ok_callback", ok_callback);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
    }
}
