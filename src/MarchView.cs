/*
 * Shows the player's marches as two pages: a scrolling list of march rows and a detail page for
 * one march with its hero, knight and troop entries. The list page is filled from
 * map["march_list"]. Each row gets a progress bar, a load bar or a static text, chosen by the
 * march's action status, and speed-up/recall buttons are chosen by status and action type. A
 * one-second repeating timer updates the rows. When a timer runs out or loading completes, it
 * broadcasts a list refresh, so the page is rebuilt and the timer restarted. m_march_list and
 * m_march_tran_list are index-aligned, and SetInPending relies on that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarchView : WindowBaseView
{
    /// <summary>
    /// Optional tween on the window root; when it is absent, close deactivates the root directly.
    /// </summary>
    private UIPlayTween play_tween;
    private TabGroupGameobject m_detail_progress_bar_tab_group;
    private TabGroup m_page_tab_group = new TabGroup();
    /// <summary>
    /// Created here but not used by the methods shown.
    /// </summary>
    private TabGroup m_march_detail_tab_groop = new TabGroup();
    private string m_march_list_list_item_prefab = "march_list_list_item";
    private string m_march_detail_list_item_prefab = "march_detail_list_item";
    /// <summary>
    /// Pool for list-page rows; SetMarchList fills m_march_tran_list from it.
    /// </summary>
    private InstantianObjList m_march_list_list = new InstantianObjList();
    private InstantianObjList m_march_detail_list = new InstantianObjList();
    /// <summary>
    /// March shown on the detail page, replaced on every SetMarchDetail.
    /// </summary>
    private ActionDetail m_cur_march = new ActionDetail();
    private List<ActionDetail> m_march_list = new List<ActionDetail>();
    /// <summary>
    /// Row transforms in the same order as m_march_list, so index i of one belongs to index i of
    /// the other.
    /// </summary>
    private List<Transform> m_march_tran_list = new List<Transform>();
    /// <summary>
    /// Row height handed to each InstantianObjList.Init below.
    /// </summary>
    private int march_list_list_item_height = 145;
    private int march_detail_list_item_height = 145;

    public override void view_init(Hashtable map)
    {
        // Registers these names with the container so the lookups below can find them; other names
        // such as "no_desc" and "detail_info_*" are also looked up later.
        m_ui_container.Prepare(new string[] {"march_list_page_title",  //行军列表标题
                                               "march_detail_page_title",  //行军详情标题
                                               "march_list_page",  //行军列表页面
                                               "march_detail_page",  //行军详情页面
                                               "can_speed_up_status", 
                                               "can_recall_status", 
                                               "no_operate_status" ,
                                               //行军列表panel,滚动条等控件
                                                "march_list_list_panel",
                                                "march_list_list_root",
                                                //行军列表单条信息
                                                "march_list_icon",
                                                "march_list_type",
                                                "march_list_target",
                                                "march_list_location",
                                                "march_list_troop_num",
                                                // 行军详情panel,滚动条的控件
                                                "march_detail_list_panel",
                                                "march_detail_list_root",
                                                // 行军详情的条目控件
                                                "detail_list_icon",
                                                "detail_list_name",
                                                "detail_list_lv_or_num",
                                                "have_progress_bar_status",
                                                "no_progress_bar_status",
                                                "march_list_status"
        });

        // 获取单条行军列表信息的条目模型
        GameObject march_list_list_item = (GameObject)ResourceManager.Load(m_item_path + m_march_list_list_item_prefab, string.Empty);

        // 获取单条行军详情信息的条目模型
        GameObject march_detail_list_item = (GameObject)ResourceManager.Load(m_item_path + m_march_detail_list_item_prefab, string.Empty);

        // 创建 行军列表列表  
        m_march_list_list.Init(m_ui_container["march_list_list_panel"].transform, m_ui_container["march_list_list_root"].transform, march_list_list_item, march_list_list_item_height, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);

        // 创建 行军详情列表
        m_march_detail_list.Init(m_ui_container["march_detail_list_panel"].transform, m_ui_container["march_detail_list_root"].transform, march_detail_list_item, march_detail_list_item_height, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);

        // 页面切换的Tab
        m_page_tab_group.AddTab(m_ui_container["march_list_page"].transform);
        // The two pages act as tabs, so SetTab on one is used to switch between the list and
        // detail views.
        m_page_tab_group.AddTab(m_ui_container["march_detail_page"].transform);

        // 播放开启动画
        play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    /**
     *  显示Dlg
     */
    public override IEnumerator view_open(Hashtable map)
    {
        // Activated before the tween plays so the forward tween runs on a visible object.
        Util.SetActive(m_trans, true);
        if (play_tween != null)
        {
            play_tween.Play(true);
        }

        // Yields once and ends; the open tween is not awaited.
        yield return false;
    }


    /**
     *  隐藏Dlg
     */
    public override IEnumerator view_close(Hashtable map)
    {
        // With a tween, the reverse play handles hiding; without one, the root is switched off at
        // once.
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        yield return false;
    }

    /**
     * 刷新行军列表信息
     */
    private void view_refresh_march_list_page(Hashtable map)
    {
        // 默认打开行军列表页面
        m_page_tab_group.SetTab(m_ui_container["march_list_page"].transform);
        m_ui_container["march_list_page_title"].text = DocmData.GetEscLabel(36001, UserData.GetUserName());

        // The header text depends on whether the highest building of function 6 is below the
        // game's maximum for that function: label 36009 if so, 36020 otherwise.
        if (BuildingModel.GetMaxLevelByFunction(6) < BuildingModel.GetGameMaxLvByFunction(6))
        {
            m_ui_container["march_list_page"]["header_lb"].text = DocmData.GetLabel(36009);
        }
        else
        {
            m_ui_container["march_list_page"]["header_lb"].text = DocmData.GetLabel(36020);
        }

        // The cast requires the key to hold a List<ActionDetail>; the list is kept for
        // SetInPending.
        m_march_list = (List<ActionDetail>)map["march_list"];
        // An empty list hides the scroll root and shows text 36015 instead; no rows are built.
        if (m_march_list.Count <= 0)  // 如果没有行军列表，则显示 "威武的大头目..... “ 
        {
            m_ui_container["no_desc"].active = true;
            m_ui_container["march_list_list_root"].active = false;
            m_ui_container["no_desc"].text = DocmData.GetLabel(36015);
        }
        else
        {
            m_ui_container["no_desc"].active = false;
            m_ui_container["march_list_list_root"].active = true;

            SetMarchList();
        }

        //------定时器---------
        CancelInvoke("SetInPending");  //取消之前创建的定时器
        // Cancelling first keeps only one repeating timer; it first fires one second from now and
        // then every second.
        InvokeRepeating("SetInPending", 1, 1);
        //------定时器---------
    }

    private void SetMarchList()
    {
        Transform cur_transform = null;
        ActionDetail cur_march = new ActionDetail();

        //显示出来所有的行军队列条目
        m_march_list_list.GopInstantiate(m_march_list.Count, ref m_march_tran_list);

        for (int i = 0, count = m_march_list.Count; i < count; i++)
        {
            // 获取行军信息
            cur_march = m_march_list[i];
            cur_transform = m_march_tran_list[i];
            // The row name encodes the action id and type with Util.AddParam.
            cur_transform.name = Util.AddParam(cur_march.m_action_id) + Util.AddParam(cur_march.m_action_type) + "march_item";

            //当前行军队列的已经部队移动信息
            ActionParamMarch index_progress = (ActionParamMarch)cur_march.m_param;

            //图表
            m_ui_container[cur_transform]["march_list_icon"].icon = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, cur_march.m_march_type);

            //操作类型
            m_ui_container[cur_transform]["march_list_type"].text = DocmData.GetMarchTypeLabel(cur_march.m_action_type);

            //目标地
            if (index_progress.m_target_wild_type == 7)
            {
                m_ui_container[cur_transform]["march_list_target"].text = DocmData.GetEscLabel(36003, cur_march.m_target_base_name);
            }
            else
            {
                m_ui_container[cur_transform]["march_list_target"].text = DocmData.GetEscLabel(36003, DocmData.TileName(index_progress.m_target_wild_type));
            }

            //部队人数
            m_ui_container[cur_transform]["march_list_troop_num"].text = DocmData.GetEscLabel(36004, Util.LongValueToCommaString(index_progress.m_total_num));

            m_ui_container[cur_transform]["march_list_status"].text = DocmData.GetMarchStatusLabel(cur_march.m_action_status);
            // Coordinates are joined as "x&y" and prefixed with the server id, giving three
            // '&'-separated values for label 86.
            string str_location = cur_march.m_target_crood.m_x.ToString() + '&' + cur_march.m_target_crood.m_y.ToString();
            m_ui_container[cur_transform]["march_list_location"].text = DocmData.GetEscLabel(86, cur_march.m_svr_id + "&" + str_location);
            // The location text gets a collider 20 units wider and taller than its text, so the
            // tap area follows the text size.
            SetBoxcllider(m_ui_container[cur_transform]["march_list_location"].transform, new Vector2(20f, 20f));
            Transform march_list_status_transform = m_ui_container[cur_transform]["march_list_status"].transform;
            Transform march_list_location_transform = m_ui_container[cur_transform]["march_list_location"].transform;
            // Places the location widget 10 units from the status widget so the two texts do not
            // overlap at any length.
            UiUtil.SetWidgetLeftRight(march_list_status_transform, march_list_location_transform, 10, true);

            //判断行为状态
            switch (cur_march.m_action_status)
            {
                //进行中
                case 0:
                    SetProgress(cur_transform, cur_march);
                    // Action type 31 disables both buttons even while moving; other types can
                    // speed up and recall with gems.
                    if (cur_march.m_action_type == 31)
                    {
                        m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                        m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();
                    }
                    else
                    {
                        m_ui_container[cur_transform]["speedup_status_root"]["speed_up_btn"].SetTab();
                        m_ui_container[cur_transform]["recall_btn_status_root"]["recall_use_gem_btn"].SetTab();
                    }
                    break;

                //返回中
                case 2:
                    SetProgress(cur_transform, cur_march);
                    if (cur_march.m_action_type == 31)
                    {
                        m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                        m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();
                    }
                    else
                    {
                        m_ui_container[cur_transform]["speedup_status_root"]["speed_up_btn"].SetTab();
                        // A returning march can still be sped up but not recalled.
                        m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();
                    }
                    break;

                //掠夺资源中 掠夺积分中 调查中
                case 4:
                    // Status 4 shows a load bar instead of a time bar; SetInPending also treats
                    // status 4 this way.
                    SetLoadProgress(cur_transform, cur_march);
                    m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                    m_ui_container[cur_transform]["recall_btn_status_root"]["recall_use_noting_btn"].SetTab();

                    break;
                //驻扎中 取消行军 屯田中
                case 3:
                    SetNoProgress(cur_transform, cur_march);
                    m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();

                    //驻扎 
                    if (cur_march.m_action_type == 25 && !cur_march.m_can_recall)
                    {
                        m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();
                    }
                    else
                    {
                        m_ui_container[cur_transform]["recall_btn_status_root"]["recall_use_noting_btn"].SetTab();
                    }

                    break;
                //战斗胜利等待迁回
                case 8:
                    // For status 8, recallable type 25 is static with recall enabled. Type 24
                    // keeps a time bar with both buttons off. Every other type is static with both
                    // off.
                    if (cur_march.m_action_type == 25 && cur_march.m_can_recall)
                    {
                        SetNoProgress(cur_transform, cur_march);
                        m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                        m_ui_container[cur_transform]["recall_btn_status_root"]["recall_use_noting_btn"].SetTab();
                    }
                    else if (cur_march.m_action_type == 24)
                    {
                        m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                        m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();
                        SetProgress(cur_transform, cur_march);
                    }
                    else
                    {
                        m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                        m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();
                        SetNoProgress(cur_transform, cur_march);
                    }


                    break;
                //已立即返回 已召回 被占领中 没部队站在该地时 部队已经原路撤退
                case 1:
                case 5:
                case 6:
                case 7:
                case 9:
                    SetNoProgress(cur_transform, cur_march);
                    m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                    m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();

                    break;
                case 12:
                    {
                        SetProgress(cur_transform, cur_march);
                        m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                        m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();

                    }
                    break;
                default:
                    // Unknown statuses show text 36017 instead of a bar, and both buttons are
                    // disabled.
                    m_ui_container[cur_transform]["no_progress_bar_status"].selfActive = true;
                    m_ui_container[cur_transform]["no_progress_bar_status"]["march_list_progress_desc"].text = DocmData.GetLabel(36017);
                    m_ui_container[cur_transform]["have_progress_bar_status"].selfActive = false;

                    m_ui_container[cur_transform]["speedup_status_root"]["can_not_speed_up_btn"].SetTab();
                    m_ui_container[cur_transform]["recall_btn_status_root"]["can_not_recall_btn"].SetTab();
                    break;
            }
        }
    }
    /**
     *  设置加速的滚动条 
     */
    private void SetProgress(Transform cur_transform, ActionDetail cur_march)
    {
        m_ui_container[cur_transform]["no_progress_bar_status"].selfActive = false;
        // 计算剩余行军时间
        long time_duration = cur_march.m_time_end - TimerManager.GameTime();

        // When time is up, the time bar is not touched here and the static text stays hidden;
        // SetInPending detects this and asks for a refresh.
        if (time_duration >= 0)
        {
            m_ui_container[cur_transform]["have_progress_bar_status"].selfActive = true;
            m_ui_container[cur_transform]["no_progress_bar_status"].selfActive = false;

            // 计算时间  设置时间
            m_ui_container[cur_transform]["have_progress_bar_status"].sliderValue = this.ConvertSliderValue((float)time_duration / (float)cur_march.m_time_cost);

            m_ui_container[cur_transform]["have_progress_bar_status"].text = Util.SecToDHMS(time_duration);

        }
    }
    /**
        *  设置资源掠夺的滚动条
        */
    private bool SetLoadProgress(Transform cur_transform, ActionDetail cur_march)
    {
        m_ui_container[cur_transform]["no_progress_bar_status"].selfActive = false;

        // Current load value from ActionModel, compared below against the march's total load.
        long loading_res = ActionModel.GetCurLoadingRes(cur_march);
        if (loading_res <= cur_march.m_load_total_num)
        {
            m_ui_container[cur_transform]["have_progress_bar_status"].selfActive = true;
            m_ui_container[cur_transform]["no_progress_bar_status"].selfActive = false;

            // The fraction is inverted twice, so the bar fills with the load: 300 of 1000 gives 1
            // - 0.3 = 0.7, and ConvertSliderValue turns that into 0.3.
            m_ui_container[cur_transform]["have_progress_bar_status"].sliderValue = this.ConvertSliderValue(1f - (float)loading_res / (float)cur_march.m_load_total_num);

            m_ui_container[cur_transform]["have_progress_bar_status"].text = DocmData.GetEscLabel(33048, Util.LongValueToString(loading_res, 1) + "&" + Util.LongValueToString(cur_march.m_load_total_num, 1));

        }

        // True while loading is still under the total; SetInPending treats false as finished and
        // refreshes the page.
        return loading_res < cur_march.m_load_total_num;
    }

    /**
     *  设置静态行军条目
     */
    private void SetNoProgress(Transform cur_transform, ActionDetail cur_march)
    {
        m_ui_container[cur_transform]["no_progress_bar_status"].selfActive = true;
        // The static text shows the same status label as the row's status field.
        m_ui_container[cur_transform]["no_progress_bar_status"]["march_list_progress_desc"].text = DocmData.GetMarchStatusLabel(cur_march.m_action_status);
        m_ui_container[cur_transform]["have_progress_bar_status"].selfActive = false;
    }

    /**
     *  刷新当前行军信息
     */
    private void view_refresh_march_detail_page(Hashtable map)
    {
        SetMarchDetail(map);

        CancelInvoke("SetDetailInPending");  //取消之前创建的定时器
        // Restarted like the list timer so only one detail timer runs at a time.
        InvokeRepeating("SetDetailInPending", 1, 1);
    }

    private void SetMarchDetail(Hashtable map)
    {
        // Both keys must be present with these types, or the casts throw.
        m_cur_march = (ActionDetail)map["march_detail"];
        bool is_self_action = (bool)map["is_self_action"];

        // 设置界面为：行军详情页面
        m_page_tab_group.SetTab(m_ui_container["march_detail_page"].transform);

        //行军详情页面的标题部分
        m_ui_container["march_detail_page_title"].text = DocmData.GetEscLabel(36001, UserData.GetUserName());  // 标题为: 【 玩家名 】 的行军队列

        // A non-positive action id means the march is gone: the view asks for the list page to be
        // reloaded and fills no details.
        if (m_cur_march.m_action_id <= 0)  //当行军队列不存在的时候
        {
            MsgManager.Broadcast(MsgHelper.Action("March", "action_refresh_march_list_page"), null);

            return;
        }

        //行军部分
        ActionParamMarch index_progress = (ActionParamMarch)m_cur_march.m_param;
        m_ui_container["detail_info_icon"]["sp"].icon = DataUtil.GetIconName(ICON_TYPE.MARCH_TYPE, m_cur_march.m_march_type);
        m_ui_container["detail_info_title"].text = DocmData.GetMarchTypeLabel(m_cur_march.m_action_type);


        // Base names are passed to ConstrainStringSafe with 9 and tile names with 13.
        if (index_progress.m_target_wild_type == 7)
        {
            m_ui_container["detail_info_target"].text = DocmData.GetEscLabel(36003, UiUtil.ConstrainStringSafe(m_cur_march.m_target_base_name, 9, true));
        }
        else
        {
            m_ui_container["detail_info_target"].text = DocmData.GetEscLabel(36003, UiUtil.ConstrainStringSafe(DocmData.TileName(index_progress.m_target_wild_type), 13, true));          //行军目标
        }

        //行军状态
        m_ui_container["detail_info_status"].text = DocmData.GetEscLabel(36005, DocmData.GetMarchStatusLabel(m_cur_march.m_action_status));

        //行军目标坐标
        string str_location = m_cur_march.m_target_crood.m_x.ToString() + '&' + m_cur_march.m_target_crood.m_y.ToString();
        m_ui_container["detail_info_target_loc"].text = DocmData.GetEscLabel(86, m_cur_march.m_svr_id + "&" + str_location);
        // The same collider sizing as the list rows, applied to the detail page's location text.
        SetBoxcllider(m_ui_container["detail_info_target_loc"].transform, new Vector2(20f, 20f));

        // 行军队列的所属者
        m_ui_container["detail_info_owner"].text = DocmData.GetEscLabel(36006, m_cur_march.m_source_user_name);

        SetMarchDetailList();
    }

    private void SetMarchDetailList()
    {
        ActionParamMarch cur_detail = (ActionParamMarch)m_cur_march.m_param;   //强转数据

        List<TroopSize> troop_list = cur_detail.m_troop_list;  // 部队列表信息
        List<Transform> tran_list = new List<Transform>();
        TroopSize cur_troop_size = new TroopSize();

        Transform cur_tran = null;

        // First pass counts the rows to create: hero, knight and each troop with a non-zero count.
        // Example: hero only plus troops [5, 0, 12] gives 3.
        int item_count = 0;
        if (cur_detail.m_has_hero)
        {
            item_count++;
        }

        if (cur_detail.m_has_knight)
        {
            item_count++;
        }

        for (int i = 0, count = troop_list.Count; i < count; i++)
        {
            cur_troop_size = troop_list[i];
            if (cur_troop_size.m_num == 0)
            {
                continue;
            }
            else
            {
                item_count++;
            }

        }

        // With no entries at all, the detail list panel is hidden and no rows are created.
        if (item_count > 0)
        {
            m_ui_container["march_detail_list_panel"].active = true;
            m_march_detail_list.GopInstantiate(item_count, ref tran_list);
            // Reset so the same counter now serves as the write index into tran_list, in the order
            // hero, knight, troops.
            item_count = 0;

            //判断是否有英雄和骑士
            if (cur_detail.m_has_hero)
            {
                cur_tran = tran_list[item_count++];

                HeroBrief cur_hero = cur_detail.m_hero;
                m_ui_container[cur_tran]["detail_list_icon"].icon = cur_hero.m_icon_name;
                m_ui_container[cur_tran]["detail_list_name"].text = cur_hero.m_name;
                m_ui_container[cur_tran]["detail_list_lv_or_num"].text = DocmData.GetEscLabel(6, cur_hero.m_level.ToString());

                // hero_bg_sp is turned on only for the hero row and set off explicitly on every
                // other row.
                m_ui_container[cur_tran]["hero_bg_sp"].active = true;
            }

            if (cur_detail.m_has_knight)
            {
                cur_tran = tran_list[item_count++];
                KnightBrief cur_knight = cur_detail.m_knight;
                m_ui_container[cur_tran]["detail_list_icon"].icon = cur_knight.m_icon_name;
                m_ui_container[cur_tran]["detail_list_name"].text = cur_knight.m_name;
                m_ui_container[cur_tran]["detail_list_lv_or_num"].text = DocmData.GetEscLabel(6, cur_knight.m_level.ToString());

                m_ui_container[cur_tran]["hero_bg_sp"].active = false;
            }

            for (int i = 0, count = troop_list.Count; i < count; i++)
            {
                cur_troop_size = troop_list[i];
                // Must skip the same zero-count troops as the counting pass, or the write index
                // would run past tran_list.
                if (cur_troop_size.m_num == 0)
                {
                    continue;
                }

                cur_tran = tran_list[item_count++];
                m_ui_container[cur_tran]["detail_list_icon"].icon = cur_troop_size.m_icon_name;
                m_ui_container[cur_tran]["detail_list_name"].text = cur_troop_size.m_name;
                m_ui_container[cur_tran]["detail_list_lv_or_num"].text = Util.LongValueToCommaString(cur_troop_size.m_num);
                m_ui_container[cur_tran]["hero_bg_sp"].active = false;
            }
        }
        else
        {
            m_ui_container["march_detail_list_panel"].active = false;
        }

    }

    /**
    * 定时器
    * */
    private void SetInPending()
    {
        // The timer stops itself once the list page is no longer active, such as after switching
        // to the detail page.
        if (!m_ui_container["march_list_page"].active)
        {
            CancelInvoke("SetInPending");  //取消之前创建的定时器
            return;
        }

        Transform c_transform = null;
        ActionDetail c_march = new ActionDetail();

        for (int i = 0, count = m_march_list.Count; i < count; i++)
        {
           
                // 获取行军信息
                c_march = m_march_list[i];
                c_transform = m_march_tran_list[i];

                // Statuses other than 4 use the time bar; status 4 uses the load bar.
                if (c_march.m_action_status != 4)
                {
                    // 计算剩余行军时间
                    long time_duration = c_march.m_time_end - TimerManager.GameTime();

                    if (time_duration >= 0)
                    {
                        // Only rows that currently show a time bar are updated, so static rows are
                        // left alone.
                        if (m_ui_container[c_transform]["have_progress_bar_status"].active)
                        {
                            // 计算时间  设置时间
                            m_ui_container[c_transform]["have_progress_bar_status"].sliderValue = this.ConvertSliderValue((float)time_duration / (float)c_march.m_time_cost);
                            m_ui_container[c_transform]["have_progress_bar_status"].text = Util.SecToDHMS(time_duration);
                        }

                    }
                    else if (m_ui_container[c_transform]["have_progress_bar_status"].active)
                    {
                        MsgManager.Broadcast(MsgHelper.Action("March", "action_refresh_march_list_page"), null);
                        break;
                    }
                }
                else
                {
                    // The load bar is redrawn each tick; once loading reaches the total the page
                    // is refreshed and the loop stops.
                    if (!SetLoadProgress(c_transform, c_march))  //设置资源掠夺的数据
                    {
                        MsgManager.Broadcast(MsgHelper.Action("March", "action_refresh_march_list_page"), null);
                        break;
                    }
                }

        }
    }

    /// <summary>
    /// Does no per-tick work; it only cancels itself once the detail page is hidden.
    /// </summary>
    private void SetDetailInPending()
    {
        if (!m_ui_container["march_detail_page"].active)
        {
            CancelInvoke("SetDetailInPending");
            return;
        }
    }

    /// <summary>
    /// UISlider比例 与时间成反比
    /// </summary>
    private float ConvertSliderValue(float left)
    {
        // Turns a remaining share into an elapsed share: 0.25 left becomes 0.75.
        return 1f - left;
    }

    private void SetBoxcllider(Transform tran, Vector2 offset)
    {
        // Requires a BoxCollider on the given transform.
        BoxCollider cur_collider = tran.GetComponent<BoxCollider>();
        Bounds cur_bounds = NGUIMath.CalculateRelativeWidgetBounds(tran);
        // The collider covers the widget bounds plus the offset: 100×30 text with a 20×20 offset
        // gives 120×50, centred on the bounds.
        cur_collider.size = new Vector3(cur_bounds.size.x + offset.x, cur_bounds.size.y + offset.y);
        cur_collider.center = cur_bounds.center;
    }
}
