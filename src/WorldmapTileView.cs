/*
 * Shows the info window for one world-map tile. view_open and view_refresh pass a Hashtable to
 * SetMapTip, which stores the tile in m_map_tile and picks one of three pages (empty space, player
 * city, resource station) from the tile's server type. It then fills that page and updates the
 * bookmark button. Nested TabGroups pick one status panel inside each page. Resource-station
 * progress, a moved city's war-fire countdown and the owner's VIP expiry are polled once per
 * second through InvokeRepeating. Each of those callbacks stops itself when its page is inactive;
 * on expiry it closes the window, refreshes the tile in MapModel and broadcasts a map re-fetch.
 * Every fill and timer reads m_map_tile, so SetMapTip must run before any of them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WorldmapTileView : WindowBaseView
{
    //const
    private static int city_name_length = 12;
    private static int city_location_length = 24;
    private static int hero_name_length = 9;
    private static int force_num_length = 15;
    private static int alliance_name_length = 25;
    private static int resource_name_length = 12;

    private static int reward_show_count = 4;
    private static int tribe_reward_count = 5;

    //var
    private UIPlayTween m_play_tween;
    /// <summary>
    /// Written only when the incoming map holds "position_id"; otherwise the value from an earlier
    /// open is kept, starting at 0.
    /// </summary>
    private int m_position_id = 0;
    //tabs
    private TabGroup m_page_tabs = new TabGroup();
    private TabGroup m_space_status_tabs = new TabGroup();
    private TabGroup m_city_status_tab = new TabGroup();
    private TabGroup m_resource_station_tabs = new TabGroup();
    private TabGroup m_throne_btn_tab_group = new TabGroup();
    private TabGroup m_throne_detail_tab_group = new TabGroup();

    /// <summary>
    /// The tile currently on screen, replaced on every SetMapTip. The once-per-second callbacks and
    /// SetBookMark read it, so they always act on the most recently shown tile.
    /// </summary>
    private MapTileBase m_map_tile = null;

    //野怪掉落预览和军团挑战预览展示对象
    private List<Transform> m_monster_reward_trans_list = new List<Transform>();
    private List<Transform> m_battle_reward_trans_list = new List<Transform>();
	
	/// <summary>
	/// Registers the named widgets with the container, then sorts them into tab sets: the three
	/// pages, and for each page the status panels that SetTab can select. Some prepared names, such
	/// as "hostile_city_status" and "resource_occupied_other_status", are not added to any tab
	/// group here.
	/// </summary>
	public override void view_init(Hashtable map)
    {
        window_depth = 4;
        m_ui_container.Prepare(
            "space_tile_page",
            "terrain_name_desc",
            "location_desc",
            "space_status",
            "reserved_status",

            "player_city_page",
            "hostile_city_status",
            "unfriend_join_city_status",
            "alliance_diplomacy_pending_status",
            "other_player_not_join_status",
            "member_city_status",
            "other_player_join_status",
            "friendly_city_status",
            "city_join_alliance_status",
            "city_not_join_status",

            "resource_station_page",
            "resource_unoccupied_status",
            "resource_occupied_friend_status",
            "resource_occupied_other_status",
            "resource_occupied_unfriend_status",
            "resource_occupied_myself_status",
            "process_val_desc"
        );

        m_page_tabs.AddTab(m_ui_container["space_tile_page"].transform);
        m_page_tabs.AddTab(m_ui_container["player_city_page"].transform);
        m_page_tabs.AddTab(m_ui_container["resource_station_page"].transform);

        m_space_status_tabs.AddTab(m_ui_container["space_status"].transform);
        m_space_status_tabs.AddTab(m_ui_container["reserved_status"].transform);

        m_city_status_tab.AddTab(m_ui_container["unfriend_join_city_status"].transform);
        m_city_status_tab.AddTab(m_ui_container["other_player_not_join_status"].transform);
        m_city_status_tab.AddTab(m_ui_container["member_city_status"].transform);
        m_city_status_tab.AddTab(m_ui_container["friendly_city_status"].transform);
        m_city_status_tab.AddTab(m_ui_container["city_join_alliance_status"].transform);
        m_city_status_tab.AddTab(m_ui_container["city_not_join_status"].transform);

        m_resource_station_tabs.AddTab(m_ui_container["resource_unoccupied_status"].transform);
        m_resource_station_tabs.AddTab(m_ui_container["resource_occupied_friend_status"].transform);
        m_resource_station_tabs.AddTab(m_ui_container["resource_occupied_unfriend_status"].transform);
        m_resource_station_tabs.AddTab(m_ui_container["resource_occupied_myself_status"].transform);
        

        // Can be null when the root has no UIPlayTween; view_open and view_close both test for
        // that before playing.
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }
	
	/// <summary>
	/// Shows the root, plays the opening tween forward, then fills the window. The map must hold a
	/// MapTileBase under "map_tile_base"; a missing key gives a null tile, and SetMapTip then
	/// throws when it reads the server type.
	/// </summary>
	public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);

        if (m_play_tween != null)
        {
            m_play_tween.Play(true);
        }

        SetMapTip(map);

        // The coroutine ends after this single step; the page has already been filled
        // synchronously above.
        yield return false;
    }

    /// <summary>
    /// Refills the open window for a new tile, without re-activating the root or replaying the
    /// tween.
    /// </summary>
    private void view_refresh(Hashtable map)
    {
        SetMapTip(map);
    }
	
	/// <summary>
	/// Only reverses the tween. Running repeat callbacks are not cancelled here; each one checks
	/// its own page's active flag on every tick.
	/// </summary>
	public override IEnumerator view_close(Hashtable map)
    {
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }

        yield return false;
    }

    private void SetMapTip(Hashtable map)
    {
        MapTileBase tile = (MapTileBase)map["map_tile_base"];
        m_map_tile = tile;
        // The value must be a boxed int, or the unboxing cast throws.
        if (map.ContainsKey("position_id"))
        {
            m_position_id = (int)map["position_id"];
        }

        // A server type other than space, city or resource station matches no case. The page
        // selected earlier then stays on screen with its old content, but the bookmark update
        // below still runs.
        switch (tile.m_server_type)
        {
            case (int)WorldmapTileType.WORLDMAP_TILE_SPACE:
                {
                    m_page_tabs.SetTab(m_ui_container["space_tile_page"].transform);

                    FillSpaceData(tile);
                    break;
                }
            case (int)WorldmapTileType.WORLDMAP_TILE_CITY:
                {
                    m_page_tabs.SetTab(m_ui_container["player_city_page"].transform);

                    // Takes no argument because it reads m_map_tile, which was assigned above.
                    FillCityData();
                    break;
                }
            case (int)WorldmapTileType.WORLDMAP_TILE_RESOURCE_STATION:
                {
                    m_page_tabs.SetTab(m_ui_container["resource_station_page"].transform);

                    FillResourceStationData(tile);
                    break;
                }
        }

        //设置收藏界面显示与信息
        SetBookMark();
    }

    //书签界面通知天降界面有bookmark被修改
    private void view_refresh_bookmark(Hashtable map)
    {
        SetBookMark();
    }

    /// <summary>
    /// First clears all six marked/not_mark icons across the three pages, so afterwards at most the
    /// current page's pair is visible. The bookmark is looked up by the tile's server id and tile
    /// id.
    /// </summary>
    private void SetBookMark()
    {
        BookmarkBrief bookmark = BookmarkModel.GetBookmark(m_map_tile.m_server_id, m_map_tile.m_tile_id);
        m_ui_container["space_tile_page"]["book_mark_btn"]["marked"].active = false;
        m_ui_container["space_tile_page"]["book_mark_btn"]["not_mark"].active = false;
        m_ui_container["player_city_page"]["book_mark_btn"]["marked"].active = false;
        m_ui_container["player_city_page"]["book_mark_btn"]["not_mark"].active = false;
        m_ui_container["resource_station_page"]["book_mark_btn"]["marked"].active = false;
        m_ui_container["resource_station_page"]["book_mark_btn"]["not_mark"].active = false;

        // The player's own city gets no bookmark button at all. The else branch re-shows it,
        // because the same view is reused for whichever tile is opened next.
        if (m_map_tile.m_belong_type == (int)BelongType.OWN_CITY &&
            m_map_tile.m_server_type == (int)WorldmapTileType.WORLDMAP_TILE_CITY)
        {
            m_ui_container["player_city_page"]["book_mark_btn"].active = false;
            return;
        }
        else
        {
            m_ui_container["player_city_page"]["book_mark_btn"].active = true;
        }
        switch (m_map_tile.m_server_type)
        {
            case (int)WorldmapTileType.WORLDMAP_TILE_SPACE:
                {
                    // Any bookmark type other than TILE_MARK_TYPE_NONE counts as marked. The
                    // marked icon then shows the bookmark's own icon, capped at 66 by
                    // limit_tex_size. The same rule repeats for the city and resource-station
                    // pages below.
                    if (bookmark.m_type != (int)TileMarkType.TILE_MARK_TYPE_NONE)
                    {
                        m_ui_container["space_tile_page"]["book_mark_btn"]["marked"].active = true;
                        m_ui_container["space_tile_page"]["book_mark_btn"]["not_mark"].active = false;
                        m_ui_container["space_tile_page"]["book_mark_btn"]["marked"].icon = bookmark.m_icon_name;
                        m_ui_container["space_tile_page"]["book_mark_btn"]["marked"].limit_tex_size = 66;
                       
                    }
                    else
                    {
                        m_ui_container["space_tile_page"]["book_mark_btn"]["marked"].active = false;
                        m_ui_container["space_tile_page"]["book_mark_btn"]["not_mark"].active = true;
                    }
                    break;
                }
            case (int)WorldmapTileType.WORLDMAP_TILE_CITY:
                {
                    if (bookmark.m_type != (int)TileMarkType.TILE_MARK_TYPE_NONE)
                    {
                        m_ui_container["player_city_page"]["book_mark_btn"]["marked"].active = true;
                        m_ui_container["player_city_page"]["book_mark_btn"]["not_mark"].active = false;
                        m_ui_container["player_city_page"]["book_mark_btn"]["marked"].icon = bookmark.m_icon_name;
                        m_ui_container["player_city_page"]["book_mark_btn"]["marked"].limit_tex_size = 66;
                       
                    }
                    else
                    {
                        m_ui_container["player_city_page"]["book_mark_btn"]["marked"].active = false;
                        m_ui_container["player_city_page"]["book_mark_btn"]["not_mark"].active = true;
                    }
                    break;
                }
            case (int)WorldmapTileType.WORLDMAP_TILE_RESOURCE_STATION:
                {
                    if (bookmark.m_type != (int)TileMarkType.TILE_MARK_TYPE_NONE)
                    {
                        m_ui_container["resource_station_page"]["book_mark_btn"]["marked"].active = true;
                        m_ui_container["resource_station_page"]["book_mark_btn"]["not_mark"].active = false;
                        m_ui_container["resource_station_page"]["book_mark_btn"]["marked"].icon = bookmark.m_icon_name;
                        m_ui_container["resource_station_page"]["book_mark_btn"]["marked"].limit_tex_size = 66;
                    }
                    else
                    {
                        m_ui_container["resource_station_page"]["book_mark_btn"]["marked"].active = false;
                        m_ui_container["resource_station_page"]["book_mark_btn"]["not_mark"].active = true;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Computes the resource-station progress text, bar value and remaining supply from m_map_tile.
    /// progress_trans is passed only for the player's own station, so only then are the bar and
    /// recall button touched. is_refresh is true only from the per-second tick, and only then does
    /// a finished occupation close the window.
    /// </summary>
    private void SetResourceProcess(Transform progress_trans = null, bool is_refresh = false)
    {
        // Defaults are empty text, a full bar and visible. The final else branch only turns show
        // off, so the bar is hidden with empty text.
        string desc = string.Empty;
        float process = 1f;
        bool show = true;

        // Unless the tile is being occupied, the label shows the stored supply as it is. During
        // occupation it is replaced with the estimated remainder.
        string cur_num = Util.LongValueToCommaString(m_map_tile.m_supply_left_num);

        if (m_map_tile.m_action_status == (int)WorldmapActionScheduleType.ACTION_OCCUPY)
        {
            // Amount gathered so far, at m_draw_speed per 3600 time units, computed in float and
            // truncated by the cast. Example: occupy_time 1000, now 2800, draw_speed 600 gives
            // 1800*600/3600 = 300. End time 4600 gives a cap of 3600*600/3600 = 600 on the next
            // line.
            long gain_rate = (long)((TimerManager.GameTime() - m_map_tile.m_occupy_time) * m_map_tile.m_draw_speed / 3600.0f);
            long max_supply_num = (long)((m_map_tile.m_end_time - m_map_tile.m_occupy_time) * m_map_tile.m_draw_speed / 3600.0f);

            // The cap is also limited to what the station still holds. Continuing the example,
            // supply_left 500 lowers 600 to 500, so the remainder is 200, the bar is 300/500 = 0.6
            // and the label arguments are "300&500".
            if (m_map_tile.m_supply_left_num < max_supply_num)
            {
                max_supply_num = m_map_tile.m_supply_left_num;
            }

            long remain_num = m_map_tile.m_supply_left_num - gain_rate;
            if (remain_num < 0)
            {
                remain_num = 0;
            }

            // Once gathering reaches the cap, the text shows cap&cap and the bar is full. A cap of
            // 0 always takes this branch when gain_rate is not negative, so the division in the
            // else branch has a non-zero divisor.
            if (gain_rate >= max_supply_num)
            {
                desc = DocmData.GetEscLabel(33048, Util.LongValueToString(max_supply_num, 1) + "&" + Util.LongValueToString(max_supply_num, 1));
                process = 1f;
            }
            else
            {
                desc = DocmData.GetEscLabel(33048, Util.LongValueToString(gain_rate, 1) + "&" + Util.LongValueToString(max_supply_num, 1));
                process = gain_rate / (float)max_supply_num;
            }

            //显示当前要塞剩余资源
            cur_num = Util.LongValueToCommaString(remain_num);
            // Only the timed refresh closes the window when occupation completes. The first fill
            // passes false, so the finished state is drawn instead. The return skips the label
            // writes below.
            if (gain_rate >= max_supply_num && is_refresh)
            {
                //占领完毕,刷新地图要塞信息
                CancelInvoke("FreshResourceProcess");
                MsgManager.Broadcast(MsgHelper.Action("WorldmapTile", "action_close"), new Hashtable());
                MapModel.Fresh(m_map_tile.m_tile_id);
                MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
                return;
            }
        }
        else if (m_map_tile.m_action_status == (int)WorldmapActionScheduleType.ACTION_RETURN ||
            m_map_tile.m_action_status == (int)WorldmapActionScheduleType.ACTION_NONE)
        {
            desc = DocmData.GetLabel(10045);
            process = 1f;
        }
        else if (m_map_tile.m_action_status == (int)WorldmapActionScheduleType.ACTION_RESPONSE ||
            m_map_tile.m_action_status == (int)WorldmapActionScheduleType.ACTION_ATTACK)
        {
            desc = DocmData.GetLabel(10054);
            process = 1f;
        }
        else
        {
            show = false;
        }

        // Without a progress transform (a friendly or foreign occupier), only the supply count at
        // the end is updated.
        if (progress_trans != null)
        {
            m_ui_container[progress_trans]["process_val_desc"].text = desc;
            m_ui_container[progress_trans].sliderValue = process;
            m_ui_container[progress_trans].active = show;

            // The recall button is shown only while the action status is occupy and hidden for any
            // other status. The active check avoids re-setting a flag that is already on.
            if (m_map_tile.m_action_status == (int)WorldmapActionScheduleType.ACTION_OCCUPY)
            {
                if (!m_ui_container["resource_station_page"]["resource_occupied_myself_status"]["recall_btn"].active)
                {
                    m_ui_container["resource_station_page"]["resource_occupied_myself_status"]["recall_btn"].active = true;
                }
            }
            else
            {
                m_ui_container["resource_station_page"]["resource_occupied_myself_status"]["recall_btn"].active = false;
            }
        }

        m_ui_container["resource_station_page"]["supply_num_desc"].text = cur_num;
    }

    /// <summary>
    /// Runs every second once FillResourceStationData has started it. It stops itself when the
    /// station page is no longer active.
    /// </summary>
    private void FreshResourceProcess()
    {
        if (!m_ui_container["resource_station_page"].active)
        {
            CancelInvoke("FreshResourceProcess");
            return;
        }

        // An end time of 0 skips the expiry check. Example: end_time 5000 and now 5001 gives
        // left_s -1, so the timer stops and an "action_refresh" is broadcast with a null map
        // instead of redrawing.
        long left_s = m_map_tile.m_end_time - TimerManager.GameTime();
        if (m_map_tile.m_end_time > 0 && left_s <= 0)
        {
            CancelInvoke("FreshResourceProcess");
            MsgManager.Broadcast(MsgHelper.Action("WorldmapTile", "action_refresh"), null);
            return;
        }

        // Only the player's own station gets the short progress bar; for other owners only the
        // supply text is redrawn.
        if (m_map_tile.m_belong_type == (int)BelongType.OWN_CITY)
        {
            SetResourceProcess(m_ui_container["resource_occupied_myself_status"]["progress_bar_short"].transform, true);
        }
        else
        {
            SetResourceProcess(null, true);
        }
    }

    /// <summary>
    /// Fills the resource-station page. The resource icons come from the first entry of the tile's
    /// wild-base reward list, so that list must not be empty. An owner id above 0 marks the station
    /// as occupied.
    /// </summary>
    private void FillResourceStationData(MapTileBase mtb)
    {
        m_ui_container["resource_station_page"]["city_name_desc"].text = DocmData.GetEscLabel(43, mtb.m_tile_level + "&" + mtb.m_tile_name);
        m_ui_container["resource_station_page"]["city_location_desc"].text = DocmData.GetEscLabel(60020, m_map_tile.m_server_id + "&" + m_map_tile.m_tile_coord.m_x + "&" + m_map_tile.m_tile_coord.m_y);
        m_ui_container["resource_station_page"]["resource_icon"].icon = mtb.m_wild_base.m_reward_list[0].m_icon_name;
        m_ui_container["resource_station_page"]["supply_icon"].icon = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, (int)mtb.m_wild_base.m_reward_list[0].m_id);
        m_ui_container["resource_station_page"]["supply_icon"].limit_tex_size = 34;
        // A valid alliance id wraps the nickname and name through label 76 before label 33002.
        // Otherwise the raw alliance name goes straight into 33002.
        if(AllianceModel.IsValidId(mtb.m_alliance_id))
        {
            m_ui_container["resource_station_page"]["detail_info"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetEscLabel(76, mtb.m_alliance_nick_name + "&" + mtb.m_alliance_name));
        }else
        {
            m_ui_container["resource_station_page"]["detail_info"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, mtb.m_alliance_name);
        }

        if (mtb.m_owner_id > 0)
        {
            CancelInvoke("FreshResourceProcess");
            m_ui_container["resource_station_page"]["resource_name_desc"].text = mtb.m_owner_name;
            m_ui_container["resource_station_page"]["detail_info"]["alliance_name_desc"].active = true;
            // For other-alliance or other-kingdom owners, the friendly panel is used only when the
            // player is in an alliance, the owner's alliance id is valid and the relation is
            // CENFED. Belong types outside these cases change no status tab.
            switch (mtb.m_belong_type)
            {
                case (int)BelongType.OWN_CITY:
                    {
                        m_resource_station_tabs.SetTab(m_ui_container["resource_occupied_myself_status"].transform);
                        SetResourceProcess(m_ui_container["resource_occupied_myself_status"]["progress_bar_short"].transform, false);
                        break;
                    }

                case (int)BelongType.OWN_ALLIANCE:
                    {
                        m_resource_station_tabs.SetTab(m_ui_container["resource_occupied_friend_status"].transform);
                        SetResourceProcess(null, false);
                        break;
                    }

                case (int)BelongType.OTHER_ALLIANCE:
                case (int)BelongType.OTHER_KINGDOM:
                    {
                        SetResourceProcess(null, false);

                        if (AllianceModel.HasJoin() && AllianceModel.IsValidId(mtb.m_alliance_id) && mtb.m_alliance_relation == (int)AllianceRelation.CENFED)
                        {
                            m_resource_station_tabs.SetTab(m_ui_container["resource_occupied_friend_status"].transform);
                        }
                        else
                        {
                            m_resource_station_tabs.SetTab(m_ui_container["resource_occupied_unfriend_status"].transform);
                        }
                        break;
                    }
            }

            // Cancelling before InvokeRepeating keeps at most one FreshResourceProcess repeating
            // per instance, so reopening the window does not stack extra ticks. The first tick
            // runs after 1 second, then every second.
            CancelInvoke("FreshResourceProcess");
            InvokeRepeating("FreshResourceProcess", 1, 1);
        }
        else
        {
            // An unoccupied station shows the stored supply directly and hides the alliance line.
            // No refresh timer is started for it.
            m_resource_station_tabs.SetTab(m_ui_container["resource_unoccupied_status"].transform);
            m_ui_container["resource_station_page"]["supply_num_desc"].text = Util.LongValueToCommaString(mtb.m_supply_left_num);
            m_ui_container["resource_station_page"]["resource_name_desc"].text = DocmData.GetLabel(33015);
            m_ui_container["resource_station_page"]["detail_info"]["alliance_name_desc"].active = false;
        }

        //跨服暂时不容许攻击
        if (UserData.GetServerId() != m_map_tile.m_server_id)
        {
            // The status area is hidden whenever the tile's server id differs from the player's
            // server id.
            m_ui_container["resource_station_page"]["resource_status_root"].active = false;
        }
        else
        {
            m_ui_container["resource_station_page"]["resource_status_root"].active = true;
        }
    }

    /// <summary>
    /// Fills the empty-space page. Label 90 takes server id, x, y and province joined by "&amp;",
    /// for example server 3 at (120, 45) gives "3&amp;120&amp;45&amp;" plus the province. The
    /// reserved subtype selects the reserved panel; every other subtype selects the normal space
    /// panel.
    /// </summary>
    private void FillSpaceData(MapTileBase mtb)
    {
        m_ui_container["terrain_name_desc"].text = mtb.m_tile_name;
        m_ui_container["location_desc"].text = DocmData.GetEscLabel(90, mtb.m_server_id + "&" + mtb.m_tile_coord.m_x + "&" + mtb.m_tile_coord.m_y + "&" + mtb.m_province);

        if (mtb.m_tile_type == (int)WorldmapTileSubType.WORLDMAP_TILE_RESERVED)
        {
            m_space_status_tabs.SetTab(m_ui_container["reserved_status"].transform);
        }
        else
        {
            m_space_status_tabs.SetTab(m_ui_container["space_status"].transform);
        }
        
    }

    private void FillCityData()
    {
        // Both city timers are cancelled first, so a countdown from a previously shown city cannot
        // keep running. Further down they are restarted only when the new tile needs them.
        CancelInvoke("RefreshCityWarStatus");
        CancelInvoke("UpdatePlayerVip");
        m_ui_container["player_city_page"]["city_name_desc"].text = DocmData.GetEscLabel(43, m_map_tile.m_tile_level + "&" + m_map_tile.m_tile_name);
        m_ui_container["player_city_page"]["city_location_desc"].text = DocmData.GetEscLabel(60020, m_map_tile.m_server_id + "&" + m_map_tile.m_tile_coord.m_x + "&" + m_map_tile.m_tile_coord.m_y);
        m_ui_container["player_city_page"]["player_icon"].icon = m_map_tile.m_player_icon_name;
        m_ui_container["player_city_page"]["hero_name_desc"].text = m_map_tile.m_owner_name;
        string force_value = DocmData.GetEscLabel(33001, m_map_tile.m_force.ToString());
        m_ui_container["player_city_page"]["force_num_desc"].text = DocmData.GetEscLabel(33001, Util.LongValueToCommaString(m_map_tile.m_force));
        m_ui_container["player_city_page"]["kindom_name_desc"].text = DocmData.GetEscLabel(60019, DocmData.GetServerName(m_map_tile.m_kid));
        // The title list is fetched once and used three times: for the title line, the governor
        // check and the status panel setup.
        List<Title> owner_title_list = ManorModel.GetTargetUserTitleList(m_map_tile.m_owner_id);
        if (owner_title_list.Count > 0)
        {
            // Label 33066 is followed by the titles joined with commas; this runs only when at
            // least one title exists.
            m_ui_container["player_city_page"]["hero_title_desc"].text = DocmData.GetLabel(33066) + GetTileListStr(owner_title_list);
            m_ui_container["player_city_page"]["hero_title_desc"].active = true;
        }
        else
        {
            m_ui_container["player_city_page"]["hero_title_desc"].active = false;
        }

        if (UserData.GetServerId() != m_map_tile.m_server_id)
        {
            SetOtherServerCityStatus(owner_title_list);
        }
        else
        {
            SetSelfServerCityStatus(owner_title_list);
        }

        bool if_has_vip = true;
        bool if_has_alliance_pos = true;
        // The VIP icon is shown only while the VIP end time has not passed and the level is above
        // 0. In that case UpdatePlayerVip then polls every second for expiry.
        if (m_map_tile.m_owner_vip_end_time >= TimerManager.GameTime() && m_map_tile.m_owner_vip_level > 0)
        {
            UiUtil.SetVipLevelIcon(m_ui_container["player_city_page"]["player_vip_icon"].transform, m_map_tile.m_owner_vip_level, true, true);

            CancelInvoke("UpdatePlayerVip");
            InvokeRepeating("UpdatePlayerVip", 1, 1);
        }
        else
        {
            m_ui_container["player_city_page"]["player_vip_icon"].active = false;
            if_has_vip = false;
        }

        // The position icon needs both a valid alliance id and a position other than
        // POSITION_NONE.
        if (AllianceModel.IsValidId(m_map_tile.m_alliance_id) && m_map_tile.m_owner_alliance_pos != (int)AlliancePosition.POSITION_NONE)
        {
            m_ui_container["player_city_page"]["alliance_pos_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_POSITION, m_map_tile.m_owner_alliance_pos);
            m_ui_container["player_city_page"]["alliance_pos_icon"].active = true;
        }
        else
        {
            m_ui_container["player_city_page"]["alliance_pos_icon"].active = false;
            if_has_alliance_pos = false;
        }

        // Chains the widgets from left to right: player_base_pos, then the VIP icon, the alliance
        // position icon and the hero name, skipping any icon that is hidden. The first gap is 0
        // and later gaps are 2. Example: no VIP but a position gives base to position icon at 0,
        // then position icon to name at 2.
        if (if_has_vip)
        {
            UiUtil.SetWidgetLeftRight(m_ui_container["player_city_page"]["player_base_pos"].transform, m_ui_container["player_city_page"]["player_vip_icon"].transform, 0f);

            if (if_has_alliance_pos)
            {
                UiUtil.SetWidgetLeftRight(m_ui_container["player_city_page"]["player_vip_icon"].transform, m_ui_container["player_city_page"]["alliance_pos_icon"].transform, 2f);

                UiUtil.SetWidgetLeftRight(m_ui_container["player_city_page"]["alliance_pos_icon"].transform, m_ui_container["player_city_page"]["hero_name_desc"].transform, 2f);
            }
            else
            {
                UiUtil.SetWidgetLeftRight(m_ui_container["player_city_page"]["player_vip_icon"].transform, m_ui_container["player_city_page"]["hero_name_desc"].transform, 2f);
            }
        }
        else
        {
            if (if_has_alliance_pos)
            {
                UiUtil.SetWidgetLeftRight(m_ui_container["player_city_page"]["player_base_pos"].transform, m_ui_container["player_city_page"]["alliance_pos_icon"].transform, 0f);

                UiUtil.SetWidgetLeftRight(m_ui_container["player_city_page"]["alliance_pos_icon"].transform, m_ui_container["player_city_page"]["hero_name_desc"].transform, 2f);
            }
            else
            {
                UiUtil.SetWidgetLeftRight(m_ui_container["player_city_page"]["player_base_pos"].transform, m_ui_container["player_city_page"]["hero_name_desc"].transform, 0f);
            }
        }
    }

    //非本服城市
    private void SetOtherServerCityStatus(List<Title> owner_title_list)
    {
        // Switches the city page to the other-server panel, toggles the capture sub-panels from
        // m_has_capture_hero and shows the alliance name, or label 25 when there is no valid
        // alliance.
        m_ui_container["player_city_page"]["self_server_status"].active = false;
        m_ui_container["player_city_page"]["other_server_status"].active = true;
        m_ui_container["player_city_page"]["other_server_status"]["has_capture_status"]["default_capture_desc"].text = DocmData.GetEscLabel(33135, m_map_tile.m_owner_name);
        m_ui_container["player_city_page"]["other_server_status"]["has_capture_status"].active = m_map_tile.m_has_capture_hero;
        m_ui_container["player_city_page"]["other_server_status"]["no_capture_status"].active = !m_map_tile.m_has_capture_hero;

        if (AllianceModel.IsValidId(m_map_tile.m_alliance_id))
        {
            m_ui_container["player_city_page"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetEscLabel(76, m_map_tile.m_alliance_nick_name + "&" + m_map_tile.m_alliance_name));
        }
        else
        {
            m_ui_container["player_city_page"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetLabel(25));
        }

        bool can_grant = false;
        PlayerDetail my_detail = PlayerModel.GetSelfPlayerDetail();
        //判断自己是否是国王和总管
        if (m_map_tile.m_belong_type != (int)BelongType.OWN_CITY)
        {
            // Granting needs all of these: the target is not the player's own city, the player
            // holds at least one title, the tile's kingdom is the player's kingdom, and the tile's
            // server id equals its kingdom id. A king may then grant. A governor may grant only to
            // a city in the player's own alliance whose owner is not also a governor.
            if (my_detail.m_title_list.Count > 0 &&
                m_map_tile.m_kid == UserData.KindomId &&
                m_map_tile.m_server_id == m_map_tile.m_kid)
            {
                if (ManorModel.IsKing(my_detail.m_title_list))
                {
                    can_grant = true;
                }
                else if (ManorModel.IsGovernor(my_detail.m_title_list) &&
                    !ManorModel.IsGovernor(owner_title_list))
                {
                    if (m_map_tile.m_belong_type == (int)BelongType.OWN_ALLIANCE)
                    {
                        can_grant = true;
                    }
                }
            }
        }
        m_ui_container["player_city_page"]["other_server_status"]["grant_title_btn"].active = can_grant;

        // The single shared fire-info widget is moved onto the position marker inside the active
        // panel before being shown.
        m_ui_container["player_city_page"]["city_fire_info"].transform.position = m_ui_container["player_city_page"]["other_server_status"]["city_fire_info_pos"].transform.position;
        m_ui_container["player_city_page"]["city_fire_info"].active = true;

        // Only a moved city shows the countdown. The remaining time is clamped at 0 for display,
        // and RefreshCityWarStatus then updates it every second.
        if (m_map_tile.m_is_move_city)
        {
            long time_left = m_map_tile.m_war_fire_end_time - TimerManager.GameTime();
            if (time_left < 0)
            {
                time_left = 0;
            }
            m_ui_container["city_fire_info"]["city_fire_time_left_desc"].text = Util.SecToString(time_left);
            CancelInvoke("RefreshCityWarStatus");
            InvokeRepeating("RefreshCityWarStatus", 1f, 1f);
        }
        else
        {
            m_ui_container["player_city_page"]["city_fire_info"].active = false;
        }
    }

    //本服城市
    private void SetSelfServerCityStatus(List<Title> owner_title_list)
    {
        // Same grant rule as the other-server version, then picks the status panel from ownership
        // and alliance membership. Each branch assigns switch_trans, so the panel lookups at the
        // end always have a transform.
        m_ui_container["player_city_page"]["self_server_status"].active = true;
        m_ui_container["player_city_page"]["other_server_status"].active = false;

        PlayerDetail my_detail = PlayerModel.GetSelfPlayerDetail();
        bool can_grant = false;
        //判断自己是否是国王和总管
        if (m_map_tile.m_belong_type != (int)BelongType.OWN_CITY)
        {
            if (my_detail.m_title_list.Count > 0 && 
                m_map_tile.m_kid == UserData.KindomId &&
                m_map_tile.m_server_id == m_map_tile.m_kid)
            {
                if (ManorModel.IsKing(my_detail.m_title_list))
                {
                    can_grant = true;
                }
                else if (ManorModel.IsGovernor(my_detail.m_title_list) &&
                    !ManorModel.IsGovernor(owner_title_list))
                {
                    if (m_map_tile.m_belong_type == (int)BelongType.OWN_ALLIANCE)
                    {
                        can_grant = true;
                    }
                }
            }
        }
        m_ui_container["player_city_page"]["self_server_status"]["grant_title_btn"].active = can_grant;

        Transform switch_trans = null;
        // The player's own city: the panel and alliance line follow the player's own alliance data
        // rather than the tile's.
        if (m_map_tile.m_owner_id == my_detail.m_user_id)
        {
            m_ui_container["player_city_page"]["alliance_relationship_desc"].active = false;
            if (AllianceModel.IsValidId(my_detail.m_alliance_id))
            {
                m_city_status_tab.SetTab(m_ui_container["city_join_alliance_status"].transform);
                m_ui_container["player_city_page"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetEscLabel(76, my_detail.m_alliance_nick_name + "&" + my_detail.m_alliance_name));
                switch_trans = m_ui_container["city_join_alliance_status"].transform;
            }
            else
            {
                m_city_status_tab.SetTab(m_ui_container["city_not_join_status"].transform);
                m_ui_container["player_city_page"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetLabel(25));
                switch_trans = m_ui_container["city_not_join_status"].transform;
            }
        }
        else
        {
            if (!AllianceModel.IsValidId(m_map_tile.m_alliance_id))
            {
                m_city_status_tab.SetTab(m_ui_container["other_player_not_join_status"].transform);
                m_ui_container["player_city_page"]["alliance_relationship_desc"].active = false;
                m_ui_container["player_city_page"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetLabel(25));
                switch_trans = m_ui_container["other_player_not_join_status"].transform;
            }
            else
            {
                m_ui_container["player_city_page"]["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetEscLabel(76, m_map_tile.m_alliance_nick_name + "&" + m_map_tile.m_alliance_name));
                // A viewer without an alliance sees any allied city as unfriendly, with no
                // relationship text.
                if (!AllianceModel.IsValidId(my_detail.m_alliance_id))
                {
                    m_city_status_tab.SetTab(m_ui_container["unfriend_join_city_status"].transform);
                    switch_trans = m_ui_container["unfriend_join_city_status"].transform;
                    m_ui_container["player_city_page"]["alliance_relationship_desc"].active = false;
                }
                else if (m_map_tile.m_alliance_id == my_detail.m_alliance_id)
                {
                    m_city_status_tab.SetTab(m_ui_container["member_city_status"].transform);
                    m_ui_container["player_city_page"]["alliance_relationship_desc"].active = false;

                    switch_trans = m_ui_container["member_city_status"].transform;
                }
                else
                {
                    // The relationship text uses the relation stored on the tile. The tab choice
                    // uses the relation returned by AllianceModel, and only CENFED gives the
                    // friendly panel.
                    int my_alliance_relation = AllianceModel.GetAllianceRelation(m_map_tile.m_alliance_id);
                    m_ui_container["player_city_page"]["alliance_relationship_desc"].text = DocmData.GetEscLabel(28168, GetAllianceRelationDesc(m_map_tile.m_alliance_relation));
                    if (my_alliance_relation == (int)AllianceRelation.CENFED)
                    {
                        m_city_status_tab.SetTab(m_ui_container["friendly_city_status"].transform);
                        switch_trans = m_ui_container["friendly_city_status"].transform;
                    }
                    else
                    {
                        m_city_status_tab.SetTab(m_ui_container["unfriend_join_city_status"].transform);
                        switch_trans = m_ui_container["unfriend_join_city_status"].transform;
                    }
                }
            }
        }

        // The capture and fire-position children are looked up inside the chosen panel, so each
        // selectable city panel must contain "has_capture_status", "no_capture_status" and
        // "city_fire_info_pos".
        m_ui_container[switch_trans]["has_capture_status"]["default_capture_desc"].text = DocmData.GetEscLabel(33135, m_map_tile.m_owner_name);
        m_ui_container[switch_trans]["has_capture_status"].active = m_map_tile.m_has_capture_hero;
        m_ui_container[switch_trans]["no_capture_status"].active = !m_map_tile.m_has_capture_hero;

        m_ui_container["player_city_page"]["city_fire_info"].transform.position = m_ui_container[switch_trans]["city_fire_info_pos"].transform.position;
        m_ui_container["player_city_page"]["city_fire_info"].active = true;

        if (m_map_tile.m_is_move_city)
        {
            long time_left = m_map_tile.m_war_fire_end_time - TimerManager.GameTime();
            if (time_left < 0)
            {
                time_left = 0;
            }
            m_ui_container["city_fire_info"]["city_fire_time_left_desc"].text = Util.SecToString(time_left);;
            CancelInvoke("RefreshCityWarStatus");
            InvokeRepeating("RefreshCityWarStatus", 1f, 1f);
        }
        else
        {
            m_ui_container["player_city_page"]["city_fire_info"].active = false;
        }
    }

    /// <summary>
    /// Per-second countdown for a moved city. It stops when the city page is hidden or the tile is
    /// no longer a moved city. Example: end time 1000 at game time 1000 leaves 0, so the window
    /// closes, the tile is refreshed and the map is requested again.
    /// </summary>
    private void RefreshCityWarStatus()
    {
        if (!m_ui_container["player_city_page"].active)
        {
            CancelInvoke("RefreshCityWarStatus");
            return;
        }

        if (m_map_tile.m_is_move_city)
        {
            long time_left = m_map_tile.m_war_fire_end_time - TimerManager.GameTime();
            if (time_left <= 0)
            {
                CancelInvoke("RefreshCityWarStatus");
                MsgManager.Broadcast(MsgHelper.Action("WorldmapTile", "action_close"), new Hashtable());
                MapModel.Fresh(m_map_tile.m_tile_id);
                MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
                return;
            }

            m_ui_container["city_fire_info"]["city_fire_time_left_desc"].text = Util.SecToString(time_left); ;
        }
        else
        {
            CancelInvoke("RefreshCityWarStatus");
            return;
        }
        
    }

    /// <summary>
    /// Joins title names with a comma and no space, so ["A","B","C"] becomes "A,B,C". An empty list
    /// returns label 25.
    /// </summary>
    private string GetTileListStr(List<Title> title_list)
    {
        string desc = string.Empty;
        if (title_list.Count <= 0)
        {
            desc = DocmData.GetLabel(25);
            return desc;
        }

        for (int i=0; i<title_list.Count; i++)
        {
            if (i == 0)
            {
                desc = title_list[i].m_name;
            }
            else
            {
                desc = desc + "," + title_list[i].m_name;
            }
        }

        return desc;
    }

    /// <summary>
    /// Maps each of the four known relation values to its label; any other value returns an empty
    /// string.
    /// </summary>
    private string GetAllianceRelationDesc(int alliance_relation)
    {
        string desc = string.Empty;
        switch (alliance_relation)
        {
            case (int)AllianceRelation.DEFAULT:
                {
                    desc = DocmData.GetLabel(28128);
                    break;
                }

            case (int)AllianceRelation.NEUTRAL:
                {
                    desc = DocmData.GetLabel(28127);
                    break;
                }

            case (int)AllianceRelation.CENFED:
                {
                    desc = DocmData.GetLabel(28126);
                    break;
                }

            case (int)AllianceRelation.HOSTILE:
                {
                    desc = DocmData.GetLabel(28202);
                    break;
                }
        }

        return desc;
    }

    /// <summary>
    /// Returns while the VIP end time is still at or after game time. Example: end time 500 keeps
    /// the icon at 500, and at 501 the timer stops and the window closes so the map can redraw the
    /// city without VIP.
    /// </summary>
    private void UpdatePlayerVip()
    {
        if (!m_ui_container["player_city_page"].active)
        {
            CancelInvoke("UpdatePlayerVip");
            return;
        }

        if (m_map_tile.m_owner_vip_end_time >= TimerManager.GameTime())
        {
            return;
        }

        CancelInvoke("UpdatePlayerVip");
        MsgManager.Broadcast(MsgHelper.Action("WorldmapTile", "action_close"), new Hashtable());
        MapModel.Fresh(m_map_tile.m_tile_id);
        MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
    }
}
