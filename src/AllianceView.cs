/*
 * Drives the alliance window: it switches among six pages (main, help, management, gift, comment
 * wall and join requests) and fills each one from alliance, player and list data passed in
 * Hashtables or read from the models. view_init must run first, because it builds every tab group,
 * list instantiator and scroll camera that the other methods use. preview_open and view_open pick
 * the main or help page from a "status" value, and the view_* handlers redraw one page each from
 * their map. Some state carries across redraws: the help list, the gift rows and their remembered
 * display order, the comment list with its per-message translate toggles, and the request rows. A
 * repeating one-second timer counts down the gift page while that page is active.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The window's pages are GameObjects under m_ui_container; every method here only shows, hides or
/// fills them, and the data comes from the map or the models.
/// </summary>
public class AllianceView : WindowBaseView
{
    //动画对象
    UIPlayTween m_play_tween = null;
    //联盟旗帜页签组
    TabGroupGameobject m_alliance_flag_tab_group = null;
    //联盟帮助list item预置
    GameObject m_help_item;
    //礼盒的镜头
    CameraView m_gift_camera = null;
    //联盟礼盒列表的预置
    GameObject m_gift_item;
    //联盟宣言的预置
    GameObject m_comment_item;
    //联盟成员管理审批预置
    GameObject m_apply_item;

    // 镜头
    public CameraView m_camera_view = null;
    /// <summary>
    /// Scroll camera of the management page, created in view_init and updated by view_manage_btn
    /// with the map's "repos" flag.
    /// </summary>
    CameraView m_manage_camera = null;
	public AllianceView ()
	{
	}


    #region 状态组
    //联盟主功能面板切换组
    TabGroup m_alliance_tab_group = new TabGroup();
    //联盟礼盒获得状态
    TabGroup m_gift_num_status = new TabGroup();
    //联盟编辑权限状态
    TabGroup m_edit_notice_status = new TabGroup();
    //联盟有没有宣言
    TabGroup m_comment_status = new TabGroup();
    //联盟有没有帮助
    TabGroup m_help_status = new TabGroup();
    //联盟有没有协助
    TabGroup m_assitance_status = new TabGroup();
    //联盟有没有管理
    TabGroup m_mangage_status = new TabGroup();
    //联盟帮助列表状态 
    TabGroup m_help_list_status = new TabGroup();
    //联盟帮助按钮状态
    TabGroup m_all_hlep_btn_status = new TabGroup();
    //联盟帮助列表
    InstantianObjList m_action_help_obj_list = new InstantianObjList();
    /// <summary>
    /// Data source of the help list; SetAllianceActionHelpItemValue reads it by row index, so it is
    /// replaced by the map's "help_list" before SetLayerMaxIdx sets the row count.
    /// </summary>
    System.Collections.Generic.List<ActionDetail> m_action_help_list = new System.Collections.Generic.List<ActionDetail>();
    //联盟礼盒底部按钮状态
    TabGroup m_gift_foot_btn_status = new TabGroup();
    /// <summary>
    /// Builds every gift row at once into m_gift_tran_list; unlike the help list, no per-row
    /// callback fills the rows.
    /// </summary>
    ObjInstantian m_gift_obj_list = new ObjInstantian();
    System.Collections.Generic.List<AllianceGift> m_gift_list = new System.Collections.Generic.List<AllianceGift>();
    /// <summary>
    /// Row i here always shows gift i of m_gift_list_temp; UpdateAllianceGiftTime depends on that
    /// pairing when it writes countdowns.
    /// </summary>
    System.Collections.Generic.List<Transform> m_gift_tran_list = new System.Collections.Generic.List<Transform>();
    //联盟宣言列表
    InstantianObjList m_comment_obg_list = new InstantianObjList();
    /// <summary>
    /// Comment wall messages, paired by index with m_comment_tran_list; kept between refreshes when
    /// a map carries no "wall_msg_list".
    /// </summary>
    System.Collections.Generic.List<AllianceWallMsg> m_comment_list = new System.Collections.Generic.List<AllianceWallMsg>();
    System.Collections.Generic.List<Transform> m_comment_tran_list = new System.Collections.Generic.List<Transform>();
    //成员管理类型
    TabGroup m_manage_roots_status = new TabGroup();
    //成员人数
    TabGroup m_leaver_status = new TabGroup();
    //成员审批列状态组
    TabGroup m_request_num_status = new TabGroup();
    #endregion

    //联盟宣言翻译集合
    System.Collections.Hashtable m_no_translate_table = new System.Collections.Hashtable();
    //联盟审批列表
    InstantianObjList m_apply_obj_list = new InstantianObjList();
    /// <summary>
    /// Join requests from the map's "apply_list", paired by index with the rows in
    /// m_apply_tran_list.
    /// </summary>
    System.Collections.Generic.List<PlayerBrief> m_apply_list = new System.Collections.Generic.List<PlayerBrief>();
    System.Collections.Generic.List<Transform> m_apply_tran_list = new System.Collections.Generic.List<Transform>();

    //镜头位置
    Vector3 m_main_camera_pos = new Vector3();

    #region 礼盒重排
    /// <summary>
    /// Maps gift id to the row position the gift had when the order was first recorded, so that
    /// later refreshes keep gifts in place as others disappear; cleared on leaving the gift page or
    /// when the alliance has no gifts.
    /// </summary>
    System.Collections.Hashtable m_gift_display_order = new System.Collections.Hashtable();
    /// <summary>
    /// The ordered gift list that is actually shown; either m_gift_list itself on a fresh order or
    /// a rebuilt list placed by m_gift_display_order.
    /// </summary>
    System.Collections.Generic.List<AllianceGift> m_gift_list_temp = new System.Collections.Generic.List<AllianceGift>();
    #endregion

    
  
    /// <summary>
    /// One-time setup that every other method depends on: it registers the page and have/no state
    /// pairs in their TabGroups, binds the list instantiators to their panels and roots, and
    /// creates the three scroll cameras.
    /// </summary>
    public override void view_init(System.Collections.Hashtable map)
    {
        // The lines below read m_trans and m_ui_container, so the base setup runs before them.
        base.view_init(map);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // All six pages go into one TabGroup; the rest of the class changes page by calling SetTab
        // with one of these transforms.
        m_alliance_tab_group.AddTab(m_ui_container["alliance_help_page"].transform);
        m_alliance_tab_group.AddTab(m_ui_container["alliance_management_page"].transform);
        m_alliance_tab_group.AddTab(m_ui_container["alliance_gift_page"].transform);
        m_alliance_tab_group.AddTab(m_ui_container["alliance_comment_page"].transform);
        m_alliance_tab_group.AddTab(m_ui_container["alliance_main_page"].transform);
        m_alliance_tab_group.AddTab(m_ui_container["request_page"].transform);

        // Each two-tab group below holds a "have" and a "no" variant; later code picks one of the
        // pair from a count or a permission.
        m_gift_num_status.AddTab(m_ui_container["have_gift_status"].transform);
        m_gift_num_status.AddTab(m_ui_container["no_gift_status"].transform);
        m_edit_notice_status.AddTab(m_ui_container["can_edit_status"].transform);
        m_edit_notice_status.AddTab(m_ui_container["not_edit_status"].transform);
        m_comment_status.AddTab(m_ui_container["have_comment_tab"].transform);
        m_comment_status.AddTab(m_ui_container["no_comment_tab"].transform);
        m_help_status.AddTab(m_ui_container["have_help_tab"].transform);
        m_help_status.AddTab(m_ui_container["no_help_tab"].transform);
        m_assitance_status.AddTab(m_ui_container["have_assistance_tab"].transform);
        m_assitance_status.AddTab(m_ui_container["no_assistance_tab"].transform);
        m_mangage_status.AddTab(m_ui_container["have_manage_tab"].transform);
        m_mangage_status.AddTab(m_ui_container["no_manage_tab"].transform);

        m_help_list_status.AddTab(m_ui_container["have_alliance_help_tab"].transform);
        m_help_list_status.AddTab(m_ui_container["no_alliance_help_tab"].transform);
        m_all_hlep_btn_status.AddTab(m_ui_container["can_help_all_btn_status"].transform);
        m_all_hlep_btn_status.AddTab(m_ui_container["no_help_all_btn_status"].transform);
        // The help list is dynamic: rows are not filled here but by
        // SetAllianceActionHelpItemValue, registered just below, with a row transform and an index
        // into m_action_help_list.
        m_action_help_obj_list.Init(m_ui_container["have_alliance_help_list_panel"].transform,
            m_ui_container["have_alliance_help_list_root"].transform, m_help_item, 154, 0, 1, 
            InstantianObjList.ScrollDirection.Vertical, false);
        m_action_help_obj_list.SetDynamic(SetAllianceActionHelpItemValue);

        // The gift footer has three states: some gifts expired, none expired, and no gifts at all.
        m_gift_foot_btn_status.AddTab(m_ui_container["have_expired_gift_tab"].transform);
        m_gift_foot_btn_status.AddTab(m_ui_container["no_expired_gift_tab"].transform);
        m_gift_foot_btn_status.AddTab(m_ui_container["no_gift_tab"].transform);
        m_request_num_status.AddTab(m_ui_container["have_request_tab"].transform);
        m_request_num_status.AddTab(m_ui_container["no_request_tab"].transform);

        // The gift list uses ObjInstantian with only a root, so its rows are created in full by
        // SetAllianceGiftInfo.
        m_gift_obj_list.Init(m_ui_container["alliance_gift_list_root"].transform, 156, 0, 1);


        // The comment list has no per-row callback; HandleAllianceNoticeDetail fills and stacks
        // each row itself after GopInstantiate.
        m_comment_obg_list.Init(m_ui_container["alliance_comment_list_panel"].transform, 
            m_ui_container["alliance_comment_list_root"].transform, m_comment_item, 120, 0, 1,
            InstantianObjList.ScrollDirection.Vertical, false);


        // Management page root: the plain member view or the view for players who can manage the
        // alliance.
        m_manage_roots_status.AddTab(m_ui_container["members_management_tab"].transform);
        m_manage_roots_status.AddTab(m_ui_container["chancellor_people_in_alliance_tab"].transform);

        // Chosen in view_manage_btn from the member count and the champion check.
        m_leaver_status.AddTab(m_ui_container["over_one_people_tab"].transform);
        m_leaver_status.AddTab(m_ui_container["only_one_people_tab"].transform);

        //初始化成员列表
        m_apply_obj_list.Init(m_ui_container["request_list_panel"].transform, 
            m_ui_container["request_list_root"].transform, m_apply_item, 64, 
            0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        
        // Unlike the TabGroups above, the flag switcher is a component found on the scene object,
        // so it must already exist under alliance_flag_tab_root.
        m_alliance_flag_tab_group = m_ui_container["alliance_flag_tab_root"].transform.GetComponent<TabGroupGameobject>();

        // Main page scroll camera; view_open updates it with the map's "re_pos" flag and
        // PreviewResearchItem scrolls it to a named item.
        m_camera_view = new CameraView();
        m_camera_view.Init(m_ui_container["alliance_main_scroll_view"].transform, 
            CameraView.ScrollDirection.Vertical);

        m_manage_camera = new CameraView();
        m_manage_camera.Init(m_ui_container["alliance_management_scroll_view"].transform,
            CameraView.ScrollDirection.Vertical);

        m_gift_camera = new CameraView();
        m_gift_camera.Init(m_ui_container["alliance_gift_scroll_view"].transform, 
            CameraView.ScrollDirection.Vertical);
    }





    /// <summary>
    /// Opens the window at once, before data for the page is in: it plays the tween forward and
    /// shows the main page for status 0, or the help page in its preview state for status 1; a
    /// missing "status" counts as 0, and any other value only shows the window.
    /// </summary>
    public void preview_open(System.Collections.Hashtable map)
    {
        Util.SetActive(m_trans, true);
        m_play_tween.Play(true);
        int status = 0;
        if (map.ContainsKey("status"))
        {
            status = (int)map["status"];
        }
        if (status == 0)
        {
            m_alliance_tab_group.SetTab(m_ui_container["alliance_main_page"].transform);
        }
        else if (status == 1)
        {
            m_alliance_tab_group.SetTab(m_ui_container["alliance_help_page"].transform);
            SetPreAllianceHelpPageContent(map);
        }
    }

    /// <summary>
    /// Fills the opened window; with "need_open" set to false it hides the window and returns
    /// before anything else. The page content is drawn only when AllianceModel.HasJoin is true.
    /// </summary>
    public override IEnumerator view_open(System.Collections.Hashtable map)
    {
        bool need_open = true;
        if (map.ContainsKey("need_open"))
        {
            need_open = (bool)map["need_open"];
            if (!need_open)
            {
                Util.SetActive(m_trans, false);
                yield break;
            }
        }
        if (AllianceModel.HasJoin())
        {
            int status = 0;
            if (map.ContainsKey("status"))
            {
                status = (int)map["status"];
            }
            // Status 0 draws the main page, and status 1 draws the help page with the real list;
            // other values leave the current page as it is.
            switch (status)
            {
                case 0:
                        SetAllianceMainPageContent();
                    break;
                case 1:
                        m_alliance_tab_group.SetTab(m_ui_container["alliance_help_page"].transform);
                        SetAllianceHelpPageContent(map);
                    break;
            }
        }
        // The map must hold a bool under "re_pos" in every case that gets this far, including when
        // the player has joined no alliance.
        bool re_pos = (bool)map["re_pos"];
        m_camera_view.UpdateView(re_pos, false, true);
        yield break;
    }
    /// <summary>
    /// Plays the same tween as opening, backward.
    /// </summary>
    public override IEnumerator view_close(System.Collections.Hashtable map)
    {
        //作关闭过程中的动画
        m_play_tween.Play(false);
        yield break;
    }


    /*
     * 获得联盟王座的描述
     */
    string GetHivePos(AllianceDetail ad, bool main_page = true)
    {
        string ret;
        if (!ad.m_can_set_hive)
        {
            ret = UiUtil.InsertColorForString(0, DocmData.GetLabel(28318));
        }
        else
        {
            int color;
            // The coordinates get color 13 on the main page and color 0 elsewhere (the management
            // page passes false).
            if (main_page)
            {
                color = 13;
            }
            else
            {
                color = 0;
            }
            int server = ad.m_hive_svr;
            Coord coord = CityModel.IdToCoord(ad.m_hive_pos);
            int x = coord.m_x;
            int y = coord.m_y;
            // Label arguments are joined with "&"; e.g. server 5 and coordinate (120, 340) are
            // passed as "5&120&340".
            ret = UiUtil.InsertColorForString(0, DocmData.GetEscLabel(28317, UiUtil.InsertColorForString(color, DocmData.GetEscLabel(86, server + "&" + x + "&" + y))));
        }
        return ret;
    }

    #region 主页面
    /*
     *联盟主页面
     */
    void SetAllianceMainPageContent()
    {
        m_alliance_tab_group.SetTab(m_ui_container["alliance_main_page"].transform);
        AllianceDetail ad = AllianceModel.GetSelfAlliance();
        m_ui_container["alliance_main_page"]["alliance_name_lb"].text = DocmData.GetEscLabel(76, ad.m_nick_name + "&" + ad.m_name);
        // Force is shown with thousands separators through Util.LongValueToCommaString.
        m_ui_container["alliance_main_page"]["alliance_force_lb"].text = Util.LongValueToCommaString(ad.m_force);
        m_ui_container["alliance_main_page"]["alliance_leader_lb"].text = DocmData.GetEscLabel(28088, ad.m_owner_name);
        // Shown as "members/limit", e.g. "37/50".
        m_ui_container["alliance_main_page"]["alliance_member_lb"].text = ad.m_member_num + "/" + ad.m_member_limit;
        m_ui_container["alliance_main_page"]["language_lb"].text = DocmData.GetLanguageDesc(ad.m_language_id);

        // The hive button only reacts to clicks when the alliance can set a hive, matching the
        // text from GetHivePos.
        m_ui_container["alliance_main_page"]["hive_pos_btn"].clickable = ad.m_can_set_hive;
        m_ui_container["alliance_main_page"]["hive_pos_btn"].text = GetHivePos(ad, true);

        //联盟礼盒
        if (ad.m_gift_num > 0)
        {
            m_gift_num_status.SetTab(m_ui_container["alliance_main_page"]["have_gift_status"].transform);
            m_ui_container["alliance_main_page"]["have_gift_status"].text = ad.m_gift_num.ToString();
            m_ui_container["alliance_main_page"]["gift_info"].active = false;
			ResourceManager.LoadAnimation(m_ui_container ["alliance_main_page"] ["gift_anim"].transform,
			                              "animation/alliance_gift/alliance_gift");
			m_ui_container ["alliance_main_page"] ["alliance_gift"].depth = 22;
        }
        else
        {
            m_gift_num_status.SetTab(m_ui_container["alliance_main_page"]["no_gift_status"].transform);
            m_ui_container["alliance_main_page"]["gift_anim_root"].active = false;
            m_ui_container["alliance_main_page"]["gift_info"].active = true;
        }
        m_ui_container["alliance_main_page"]["gift_level_lb"].text = DocmData.GetEscLabel(6, ad.m_gift_level.ToString());
        float pro;
        // A zero level-up target would divide by zero, so the bar shows 0; otherwise e.g. 300 of
        // 1200 points gives 0.25.
        if (ad.m_gift_level_up_point == 0)
        {
            pro = 0;
        }
        else
        {
            pro = (float)ad.m_gift_cur_level_point / (float)ad.m_gift_level_up_point;
        }
        m_ui_container["alliance_main_page"]["gift_progress"].sliderValue = pro;

        SetAllianceNoticeDisplay(ad.m_notice);
        //联盟旗帜

        UITransform al_level_root = m_ui_container["alliance_main_page"]["alliance_level_root"];
        AllianceModel.SetAllianceStar(al_level_root.transform, ad.m_al_star);

        // Managers get the editable notice area and the editable flag tab; everyone else gets the
        // read-only variants, and both show the alliance's small flag icon.
        if (AllianceModel.CanManageAlliance())
        {
            m_edit_notice_status.SetTab(m_ui_container["can_edit_status"].transform);
            Transform target_can_edit = m_ui_container["alliance_flag_tab_root"]["can_edit_tab"].transform;
            m_alliance_flag_tab_group.SetTab(target_can_edit);
            m_ui_container[target_can_edit]["alliance_icon"].icon = AllianceModel.GetSelfAlliance().m_flag_small_icon_name;
        }
        else
        {
            m_edit_notice_status.SetTab(m_ui_container["not_edit_status"].transform);
            Transform target_can_not_edit = m_ui_container["alliance_flag_tab_root"]["can_not_edit_tab"].transform;
            m_alliance_flag_tab_group.SetTab(target_can_not_edit);
            m_ui_container[target_can_not_edit]["alliance_icon_not_edit"].icon = AllianceModel.GetSelfAlliance().m_flag_small_icon_name;
        }
        // The list item layout runs last, after the counts and texts that decide which items
        // exist.
        SetMainPageIcon();
        SetMainPageNum(ad);
        SetListItemPos(ad);

    }

    /// <summary>
    /// Assigns fixed icons to the main page entries through DataUtil.GetIconName, by alliance
    /// function enum, and the force icon by army type.
    /// </summary>
    void SetMainPageIcon()
    {
        m_ui_container["alliance_main_page"]["gift_info"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.APPLY_BTN));
        m_ui_container["alliance_main_page"]["alliance_store_list_item"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.STORE_BTN));
        m_ui_container["alliance_main_page"]["alliance_report_list_item"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.REPORT_BTN));
        m_ui_container["alliance_main_page"]["alliance_store_list_item"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.STORE_BTN));
        m_ui_container["alliance_main_page"]["alliance_help_list_item"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.HELP_BTN));
        m_ui_container["alliance_main_page"]["alliance_comment_list_item"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.ALLANDNOTICE_BTN));
        m_ui_container["alliance_main_page"]["alliance_war_item"]["normal_tab"]["war_sp"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.RALLYWAR_BTN));
        m_ui_container["alliance_main_page"]["member_info"]["alliance_member_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FUNCTION, (int)(AllianceModel.AllianceFunctionIconEnum.MEMBER_ICON));
        m_ui_container["alliance_main_page"]["force_info"]["alliance_force_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ARMY_TYPE, (int)(ArmyModel.ArmyTypeEnum.COMPLEX));
		m_ui_container ["alliance_main_page"] ["alliance_request_list_item"] ["icon"].icon = DataUtil.GetIconName (ICON_TYPE.ALLIANCE_FUNCTION,
			(int)(AllianceModel.AllianceFunctionIconEnum.REQUEST_ICON));
    }

    /// <summary>
    /// Shows the alliance notice in the manager or member area and makes it a marquee when it is
    /// wider than its clipping panel.
    /// </summary>
    void SetAllianceNoticeDisplay(string content)
    {
        UITransform target;
        if (AllianceModel.CanManageAlliance())
        {
            target = m_ui_container["write_info"]["manager_root"];
        }
        else
        {
            target = m_ui_container["write_info"]["member_root"];
        }
        target.SetTab();
        // Newlines become spaces so the notice stays on one line and its measured width is the
        // full text length.
        content = content.Replace("\n", " ");

        target["alliance_notice_desc"].text = content;

        //设置宣言宽度
        UIPanel panel = target["alliance_notice_panel"].transform.GetComponent<UIPanel>();
        float panel_width = panel.width;
        Bounds notice_wh = NGUIMath.CalculateRelativeWidgetBounds(target["alliance_notice_desc"].transform);
        float notice_width = notice_wh.size.x;
        Vector3 pos = target["alliance_notice_desc"].transform.localPosition;
        TweenPosition tweep = target["alliance_notice_desc"].transform.GetComponent<TweenPosition>();
        // The read button is shown whatever the notice length.
        target["read_notice_btn"].active = true;
        // Text that fits is pinned at x = 0 and the tween is turned off, so a notice that scrolled
        // before stops moving.
        if (notice_width <= panel_width)
        {
            //设置宣言label的左边和文本框对齐
            pos.x = 0;
            target["alliance_notice_desc"].transform.localPosition = pos;
            tweep.enabled = false;
        }
        else
        {
            tweep.enabled = true;
            // The from and to points are mirrored around the clip region's x, each half a panel
            // plus half the text away; e.g. panel 400 and text 600 give +500 and -500, a 1000-unit
            // run.
            tweep.from = new Vector3(panel.baseClipRegion.x + panel_width / 2 + notice_width / 2, pos.y, 0);
            tweep.to = new Vector3(panel.baseClipRegion.x - panel_width / 2 - notice_width / 2, pos.y, 0);
            //以区域1s走百分之二移动文本，整个文本总共移动时间为（文本框一半加文本一半)*2/2
            tweep.duration = (panel_width + notice_width) / 100;
        }
        // The panel is refreshed after the label is moved and its tween changed.
        UiUtil.UpdatePanel(target["alliance_notice_panel"].transform);
    }

    /// <summary>
    /// Sets the four badges on the main page; each one shows its number only when the count is
    /// above zero.
    /// </summary>
    void SetMainPageNum(AllianceDetail ad)
    {
        if (ad.m_can_help_num > 0)
        {
            m_help_status.SetTab(m_ui_container["have_help_tab"].transform);
            m_ui_container["have_help_tab"].text = ad.m_can_help_num.ToString();
        }
        else
        {
            m_help_status.SetTab(m_ui_container["no_help_tab"].transform);
        }
        if (ad.m_msg_wall_num > 0)
        {
            m_comment_status.SetTab(m_ui_container["have_comment_tab"].transform);
            m_ui_container["have_comment_tab"].text = ad.m_msg_wall_num.ToString();
        }
        else
        {
            m_comment_status.SetTab(m_ui_container["no_comment_tab"].transform);
        }
        int invite_num = AllianceModel.GetInviteNum();
        // The management badge adds pending invites and applications; e.g. 2 applications and 1
        // invite show "3", and it is hidden only when both are zero.
        if (ad.m_apply_num > 0 || invite_num > 0)
        {
            m_mangage_status.SetTab(m_ui_container["have_manage_tab"].transform);
            int total_count = invite_num + ad.m_apply_num;
            m_ui_container["have_manage_tab"].text = total_count.ToString();
        }
        else
        {
            m_mangage_status.SetTab(m_ui_container["no_manage_tab"].transform);
        }
        if (ad.m_assistance_num > 0)
        {
            m_assitance_status.SetTab(m_ui_container["have_assistance_tab"].transform);
            m_ui_container["have_assistance_tab"].text = ad.m_assistance_num.ToString();

        }
        else
        {
            m_assitance_status.SetTab(m_ui_container["no_assistance_tab"].transform);
        }
    }

    /// <summary>
    /// Stacks the lower main page items under write_info: an optional manor item, then the rally
    /// war item and the normal root, in an order that depends on whether any rally war is running.
    /// </summary>
    void SetListItemPos(AllianceDetail ad)
    {
        bool hava_war = RallyWarModel.GetCurWarNum() > 0;
        bool have_manor = ad.m_throne_status > 0;

        // pre_obj is the last placed widget; each item shown is put under it and then becomes the
        // new anchor.
        Transform pre_obj = m_ui_container["write_info"].transform;
        if (have_manor)
        {
            int svr = UserData.KindomId;
            // The throne position packs x and y as x * 1000 + y; e.g. 123456 gives x = 123 and y =
            // 456. The server shown is UserData.KindomId.
            int x = ad.m_throne_pos / 1000;
            int y = ad.m_throne_pos % 1000;
            
            m_ui_container["alliance_manor_item"]["manor_pos_btn"].text = DocmData.GetEscLabel(86, svr + "&" + x + "&" + y);

            // A throne gets labels 60074/60075 and the kingdom's throne name; any other manor gets
            // 60076/60077 and the province name for that position.
            bool is_throne = MapModel.PosToManorType(ad.m_throne_pos) == (int)MapModel.MANOR_TYPE.THRONE;

            int monor_label_id = is_throne ? 60074 : 60076;
            int desc_label_id = is_throne ? 60075 : 60077;
            string cur_province = is_throne ? DocmData.GetThroneName(svr) : DocmData.GetProvinceName(svr, ad.m_throne_pos);
            m_ui_container["alliance_manor_item"]["kindom_desc"].text = DocmData.GetEscLabel(desc_label_id, cur_province);
            m_ui_container["alliance_manor_item"]["throne_desc"].text = DocmData.GetLabel(monor_label_id);
            UiUtil.SetWidgetUpDown(pre_obj, m_ui_container["alliance_manor_item"].transform, 10, true);
            pre_obj = m_ui_container["alliance_manor_item"].transform;

            int icon_id = is_throne == true ? (int)ICON_TYPE.MAP_THRONE_ICON : (int)ICON_TYPE.MAP_PROVINCE_ICON;
            string icon_name = is_throne == true ? DataUtil.GetIconName(ICON_TYPE.MAP_THRONE_ICON, svr) : DataUtil.GetIconName(ICON_TYPE.MAP_PROVINCE_ICON, 0);
			m_ui_container["alliance_manor_item"]["icon"].icon = icon_name;
        }
        else
        {
            // With no manor the item is hidden and pre_obj stays at write_info, so the next item
            // goes straight under it.
            m_ui_container["alliance_manor_item"].active = false;
        }
        // During a war the war item, in its count tab, comes first and the normal root 10 below
        // it; otherwise the normal root comes first and the war item, in its normal tab, goes 10
        // below.
        if (hava_war)
        {
            m_ui_container["alliance_war_item"]["ikon_tab"].SetTab();
            m_ui_container["alliance_war_item"]["ikon_tab"]["num"].text = RallyWarModel.GetCurWarNum().ToString();
            m_ui_container["alliance_war_item"]["ikon_tab"]["ikon_icon"].icon = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, (int)(ReportModel.ReportIllustEnum.ALLIANCERALLYWAR));
            UiUtil.SetWidgetUpDown(pre_obj, m_ui_container["alliance_war_item"].transform, 0, true);
            UiUtil.SetWidgetUpDown(m_ui_container["alliance_war_item"].transform, m_ui_container["alliance_normal_root"].transform, 10, true);
        }
        else
        {
            m_ui_container["alliance_war_item"]["normal_tab"].SetTab();
            UiUtil.SetWidgetUpDown(pre_obj, m_ui_container["alliance_normal_root"].transform, 0, true);
            UiUtil.SetWidgetUpDown(m_ui_container["alliance_normal_root"].transform, m_ui_container["alliance_war_item"].transform, 10, true);
        }

    }
    #endregion

    #region 宣言页面
    /*
     * 预览宣言
     */
    void preview_alliance_comment_list_item(System.Collections.Hashtable map)
    {
        m_alliance_tab_group.SetTab(m_ui_container["alliance_comment_page"].transform);
        m_ui_container["alliance_comment_page_title"].text = DocmData.GetLabel(28093);
        m_ui_container["alliance_comment_page"]["status_root"].active = false;
    }

    /*
     * 宣言进入
     */
    public void view_alliance_comment_list_item(System.Collections.Hashtable map)
    {
        HandleAllianceNoticeDetail(map);
    }

    #endregion

    #region 管理页面
    /*
     * 进入管理页面
     */
    public void view_manage_btn(System.Collections.Hashtable map)
    {
        bool repos = (bool)map["repos"];
        int lang = (int)map["language_id"];
        m_alliance_tab_group.SetTab(m_ui_container["alliance_management_page"].transform);
        m_ui_container["alliance_management_page_title"].text = DocmData.GetLabel(28160);
        m_manage_camera.UpdateView(repos, false, true);

        // Only players who can manage the alliance see the chancellor view with invites, requests,
        // hive, auto-approve and language controls.
        if (AllianceModel.CanManageAlliance())
        {
            m_manage_roots_status.SetTab(m_ui_container["chancellor_people_in_alliance_tab"].transform);
            AllianceDetail ad = AllianceModel.GetSelfAlliance();
            //如果有操作权限
            if (AllianceModel.IsAllianceChampions())
            {
                if (ad.m_member_num > 1)
                {
                    m_leaver_status.SetTab(m_ui_container["over_one_people_tab"].transform);
                }
                else
                {
                    m_leaver_status.SetTab(m_ui_container["only_one_people_tab"].transform);
                }
            }
            else
            {
                m_leaver_status.SetTab(m_ui_container["only_one_people_tab"].transform);
            }

            int invite_num = AllianceModel.GetInviteNum();
            if (invite_num > 0)
            {
                m_ui_container["invite_num_tab_root"]["have_invite_tab"].SetTab();
                m_ui_container["invite_num_tab_root"]["have_invite_tab"].text = invite_num.ToString();
            }
            else
            {
                m_ui_container["invite_num_tab_root"]["no_invite_tab"].SetTab();
            }
            
            if (ad.m_apply_num > 0)
            {
                m_request_num_status.SetTab(m_ui_container["have_request_tab"].transform);
                m_ui_container["have_request_tab"]["request_num"].text = ad.m_apply_num.ToString();
            }
            else
            {
                m_request_num_status.SetTab(m_ui_container["no_request_tab"].transform);
            }

            m_ui_container["hive_select_info"]["lb"].text = GetHivePos(ad, false);

            UITransform ap = m_ui_container["chancellor_people_in_alliance_tab"]["auto_approve_btn"];
            // Needing verification shows the off label, otherwise the on label;
            // view_auto_approve_btn keeps the same mapping.
            ap["off_lb"].active = ad.m_need_verify;
            ap["on_lb"].active = !ad.m_need_verify;

            // The language select button is hidden for newcomer alliances.
            if (ad.m_for_newhand == true)
            {
                m_ui_container["chancellor_people_in_alliance_tab"]["langauge_select_btn"].active = false;
            }
            m_ui_container["chancellor_people_in_alliance_tab"]["language_lb"].text = DocmData.GetLanguageDesc(lang);
        }
        else
        {
            m_manage_roots_status.SetTab(m_ui_container["members_management_tab"].transform);
            m_ui_container["members_management_tab"]["language_lb"].text = DocmData.GetLanguageDesc(lang);
        }
    }
    #endregion

    #region 帮助页面
    /*
     * 联盟成员帮助列表页
     */
    public void view_alliance_help_list_item(System.Collections.Hashtable map)
    {
        m_alliance_tab_group.SetTab(m_ui_container["alliance_help_page"].transform);
        SetAllianceHelpPageContent(map);
        
    }

    /*
     * 联盟帮助按钮更新
     */
    public void view_alliance_item_help_btn(System.Collections.Hashtable map)
    {
        SetAllianceHelpPageContent(map);
    }

    /*
     * 加速所有按钮更新
     */
    public void view_Help_all_btn(System.Collections.Hashtable map)
    {
        SetAllianceHelpPageContent(map);
    }

    /// <summary>
    /// The help page's preview state: loyalty text and bar, and the list from the map, but it
    /// always shows the list tab and a disabled help-all button without checking counts or owners.
    /// </summary>
    void SetPreAllianceHelpPageContent(System.Collections.Hashtable map)
    {
        m_ui_container["alliance_help_page_title"].text = DocmData.GetLabel(28095);

        PlayerDetail ud = PlayerModel.GetSelfPlayerDetail();
        m_ui_container["loyalty_lb"].text = DocmData.GetEscLabel(28011, Util.LongValueToCommaString(ud.m_today_loyalty) + "&" + Util.LongValueToCommaString(ud.m_daily_loyalty));
        // Today's loyalty over the daily amount; e.g. 150 of 600 fills a quarter of the bar.
        m_ui_container["alliance_help_loyalty_progress_bar"].sliderValue = (float)ud.m_today_loyalty / (float)ud.m_daily_loyalty;


        if (map.ContainsKey("help_list"))
        {
            m_action_help_list = (System.Collections.Generic.List<ActionDetail>)map["help_list"];
        }
        else
        {
            m_action_help_list = new System.Collections.Generic.List<ActionDetail>();
        }
        m_help_list_status.SetTab(m_ui_container["have_alliance_help_tab"].transform);
        m_action_help_obj_list.SetLayerMaxIdx(m_action_help_list.Count, true, false);
        m_all_hlep_btn_status.SetTab(m_ui_container["no_help_all_btn_status"].transform);
    }
    /// <summary>
    /// Draws the help page: loyalty, then the list or its empty tab, then decides whether the
    /// help-all button can be pressed.
    /// </summary>
    void SetAllianceHelpPageContent(System.Collections.Hashtable map)
    {
        m_ui_container["alliance_help_page_title"].text = DocmData.GetLabel(28095);

        PlayerDetail ud = PlayerModel.GetSelfPlayerDetail();
        m_ui_container["loyalty_lb"].text = DocmData.GetEscLabel(28011, Util.LongValueToCommaString(ud.m_today_loyalty) + "&" + Util.LongValueToCommaString(ud.m_daily_loyalty));
        m_ui_container["alliance_help_loyalty_progress_bar"].sliderValue = (float)ud.m_today_loyalty / (float)ud.m_daily_loyalty;


        if (map.ContainsKey("help_list"))
        {
            m_action_help_list = (System.Collections.Generic.List<ActionDetail>)map["help_list"];
        }
        else
        {
            m_action_help_list = new System.Collections.Generic.List<ActionDetail>();
        }
        // An empty list shows the empty tab and leaves the list row count unchanged.
        if (m_action_help_list.Count < 1)
        {
            m_help_list_status.SetTab(m_ui_container["no_alliance_help_tab"].transform);
        }
        else
        {
            m_help_list_status.SetTab(m_ui_container["have_alliance_help_tab"].transform);
            m_action_help_obj_list.SetLayerMaxIdx(m_action_help_list.Count, true, false);
        }
        // Counts only the player's own requests at the front of the list and stops at the first
        // request from someone else.
        int count = 0;
        for (int i = 0; i < m_action_help_list.Count; i++)
        {
            if (ud.m_user_id == m_action_help_list[i].m_source_user_id)
            {
                count++;
            }
            else
            {
                break;
            }
        }
        // Help-all is enabled when any entry lies past that leading run; e.g. [self, self, other]
        // gives 2 < 3 and enables it, [self, self] gives 2 = 2 and disables it, and an empty list
        // disables it.
        if (count < m_action_help_list.Count)
        {
            m_all_hlep_btn_status.SetTab(m_ui_container["can_help_all_btn_status"].transform);
        }
        else
        {
            m_all_hlep_btn_status.SetTab(m_ui_container["no_help_all_btn_status"].transform);
        }
    }

    /// <summary>
    /// Fills one help row from m_action_help_list[idx]: owner state, icon and description by action
    /// type, and help progress.
    /// </summary>
    void SetAllianceActionHelpItemValue(Transform tran, int idx)
    {
        ActionDetail ad = m_action_help_list[idx];
        // The action id is put into the row name via Util.AddParam, ahead of a fixed suffix.
        tran.name = Util.AddParam(ad.m_action_id) + "alliance_help_item";
        UITransform trans = m_ui_container[tran];
        PlayerDetail my_pd = PlayerModel.GetSelfPlayerDetail();
        // The item background is turned off first and only the equipment case turns it back on.
        trans["item_bg_icon"].active = false;
        // The player's own request shows the no-help state and label 28186 in place of a name;
        // others show the sender's name cut to 45 by ConstrainStringSafe.
        if (my_pd.m_user_id == ad.m_source_user_id)
        {
            trans["can_help_status"].active = false;
            trans["no_help_status"].active = true;
            trans["name_desc"].text = DocmData.GetLabel(28186);
        }
        else
        {
            trans["no_help_status"].active = false;
            trans["can_help_status"].active = true;
            trans["name_desc"].text = UiUtil.ConstrainStringSafe(ad.m_source_user_name, 45, true);
        }

        string help_icon;
        string help_desc;
        switch ((ActionTypeEnum)ad.m_action_type)
        {
            case ActionTypeEnum.BUILDING_UPGRADE:
                ActionParamBuild pb = (ActionParamBuild)ad.m_param;
                BuildingAttribute ba = BuildingModel.GetBuildingAttribute((int)pb.m_id);
                help_icon = DataUtil.GetIconName(ICON_TYPE.BUILDING, (int)(ba.m_icon_id));
                // A target level of 1 uses label 28188 and any other level 28189, with the level
                // and building name as arguments.
                if (pb.m_target_level == 1)
                {
                    help_desc = DocmData.GetEscLabel(28188, pb.m_target_level + "&" + DocmData.GetBuildingName(pb.m_id));
                }
                else
                {
                    help_desc = DocmData.GetEscLabel(28189, pb.m_target_level + "&" + DocmData.GetBuildingName(pb.m_id));
                }
                break;
            case ActionTypeEnum.DEMOLISH_BARRIER:
                pb = (ActionParamBuild)ad.m_param;
                ba = BuildingModel.GetBuildingAttribute((int)pb.m_id);
                help_icon = DataUtil.GetIconName(ICON_TYPE.BUILDING, (int)(ba.m_icon_id));
                help_desc = DocmData.GetEscLabel(28205, pb.m_target_level + "&" + DocmData.GetBuildingName(pb.m_id));
                break;
            case ActionTypeEnum.CREATE_BUILDING:
                pb = (ActionParamBuild)ad.m_param;
                // A building not yet created uses the missing-icon building image, not an icon
                // from BuildingModel.
                help_icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, (int)ICONMISSING.BUILDING);
                help_desc = DocmData.GetEscLabel(28209, DocmData.GetBuildingName(pb.m_id));
                break;
            case ActionTypeEnum.RESEARCH:
                ActionParamResearch pr = (ActionParamResearch)ad.m_param;
                help_icon = DataUtil.GetIconName(ICON_TYPE.RESEARCH, (int)pr.m_id);
                help_desc = DocmData.GetEscLabel(28187, pr.m_target_level + "&" + DocmData.GetResearchName(pr.m_id));
                break;
            case ActionTypeEnum.EQUIPMENT_FORGING:
                ActionParamEquip pe = (ActionParamEquip)ad.m_param;
                GameEquipment ge = EquipmentModel.GetGameEquipment((int)pe.m_game_id);
                trans["item_bg_icon"].active = true;
                help_icon = ge.m_baisc.m_icon_name;
                help_desc = DocmData.GetEscLabel(28206, ge.m_baisc.m_name);
                break;
            case ActionTypeEnum.TROOP_TRAIN:
            case ActionTypeEnum.TROOP_UPGRADE:
                ActionParamTroop py = (ActionParamTroop)ad.m_param;
                TroopBrief tb = TrainModel.GetTroopBrief(py.m_id);
                help_icon = tb.m_icon_name;
                // Troop and wall actions share labels: 28322 for training and 28323 for upgrading,
                // with the unit count and name as arguments.
                int idm = (ActionTypeEnum)ad.m_action_type == ActionTypeEnum.TROOP_TRAIN ? 28322 : 28323;
                help_desc = DocmData.GetEscLabel(idm, py.m_num + "&" + tb.m_name);
                break;
            case ActionTypeEnum.WALL_TRAIN:
            case ActionTypeEnum.WALL_UPGRADE:
                py = (ActionParamTroop)ad.m_param;
                CityWallBrief wb = CityWallModel.GetCityWallBrief(py.m_id);
                help_icon = wb.m_icon_name;
                idm = (ActionTypeEnum)ad.m_action_type == ActionTypeEnum.WALL_TRAIN ? 28322 : 28323;
                help_desc = DocmData.GetEscLabel(idm, py.m_num + "&" + wb.m_name);
                break;
            // Action types not listed leave the icon and description empty.
            default:
                help_icon = string.Empty;
                help_desc = string.Empty;
                break;
        }
        trans["item_icon"].icon = help_icon;
        trans["help_info"].text = help_desc;

        trans["progress_bar"]["count_desc"].text = DocmData.GetEscLabel(28195, ad.m_cur_get_help + "&" + ad.m_total_can_help);
        // Help received over help allowed; e.g. 3 of 10 sets the bar to 0.3.
        trans["progress_bar"].sliderValue = (float)ad.m_cur_get_help / (float)ad.m_total_can_help;
    }
    #endregion

    #region 礼盒页面
    /*
     * 
     * 礼盒页面的返回按钮
     */
    IEnumerator view_alliance_gift_page_back_btn(System.Collections.Hashtable map)
    {
        m_gift_display_order.Clear();
        yield break;
    }

    /*
     * 联盟礼盒页面
     */
    public void view_gift_btn(System.Collections.Hashtable map)
    {
        m_alliance_tab_group.SetTab(m_ui_container["alliance_gift_page"].transform);
        m_ui_container["alliance_gift_page_title"].text = DocmData.GetLabel(28034);
        AllianceDetail ad = (AllianceDetail)map["alliance_detail"];
        SetAllianceGiftInfo(ad, map);
    }

    /// <summary>
    /// Draws the gift page: level progress, then the gift rows in a stable order, the footer state
    /// and the countdown timer.
    /// </summary>
    void SetAllianceGiftInfo(AllianceDetail ad, System.Collections.Hashtable map)
    {
        // At the top gift level the bar is full and shows label 38000 in place of point numbers.
        if (ad.m_is_top_gift_level == true)
        {
            m_ui_container["alliance_gift_progress_bar"].sliderValue = 1;
            m_ui_container["alliance_gift_progress_bar"].text = DocmData.GetLabel(38000);
        }
        else
        {
            float pro = (float)ad.m_gift_cur_level_point / (float)ad.m_gift_level_up_point;
            m_ui_container["alliance_gift_progress_bar"].sliderValue = pro;
            m_ui_container["alliance_gift_progress_bar"].text = DocmData.GetEscLabel(28035, ad.m_gift_level + "&" + Util.LongValueToCommaString(ad.m_gift_cur_level_point) + "&" + Util.LongValueToCommaString(ad.m_gift_level_up_point));
        }
        bool re_position = (bool)map["re_position"];
        // Stops any running countdown first so that redrawing never leaves two timers going.
        CancelInvoke("UpdateAllianceGiftTime");
        m_gift_list = AllianceModel.GetAllianceGiftList();
        if (m_gift_list.Count == 0)
        {
            m_gift_display_order.Clear();
        }
        // The scroll position is reset when a new order is recorded or when the map asks for it.
        bool ps_flag = (m_gift_display_order.Count <= 0 || (bool)map["re_position"]);
        // With no recorded order, each gift's current index is stored by id and the model list is
        // shown as it is.
        if (m_gift_display_order.Count <= 0)
        {
            for (int i = 0, maxi = m_gift_list.Count; i < maxi; i++)
            {
                m_gift_display_order.Add(m_gift_list[i].m_gift_id, i);
            }
            m_gift_list_temp = m_gift_list;
        }
        else
        {
            // Otherwise each gift goes back to its recorded slot; gifts whose ids were not
            // recorded are left out until the order is cleared.
            AllianceGift empty_gift = new AllianceGift();
            
            int keys_count = m_gift_display_order.Keys.Count;
            m_gift_list_temp = new System.Collections.Generic.List<AllianceGift>();
            // Every slot starts as the same placeholder object, with one slot beyond the recorded
            // count.
            for (int i = 0; i < keys_count + 1; i++)
            {
                m_gift_list_temp.Add(empty_gift);
            }
            for (int i = 0, maxi = m_gift_list.Count; i < maxi; i++)
            {
                if (m_gift_display_order.ContainsKey(m_gift_list[i].m_gift_id))
                {
                    int idx = (int)m_gift_display_order[m_gift_list[i].m_gift_id];
                    m_gift_list_temp[idx] = m_gift_list[i];
                }
            }
            // Slots still holding the placeholder are removed from the back so earlier indices
            // stay valid; e.g. order {A:0, B:1, C:2} with current gifts [A, C] gives [A, -, C, -]
            // and then [A, C].
            for (int i = m_gift_list_temp.Count - 1; i >= 0; i--)
            {
                if (m_gift_list_temp[i].Equals(empty_gift))
                {
                    m_gift_list_temp.RemoveAt(i);
                }
            }
        }
        // With nothing to show, the footer switches to no_gift_tab, the list root is hidden and
        // the empty notice is moved to -4 on the y axis.
        if (m_gift_list_temp.Count == 0)
        {
            m_gift_foot_btn_status.SetTab(m_ui_container["no_gift_tab"].transform);
            m_ui_container["alliance_gift_list_root"].active = false;
            m_ui_container["no_alliance_gift"].transform.localPosition = -4f * Vector3.up;
        }
        else
        {
            m_ui_container["alliance_gift_list_root"].active = true;
            // Rows are created to match the shown list, keeping m_gift_tran_list paired with
            // m_gift_list_temp.
            m_gift_obj_list.Instantiate(m_gift_list_temp.Count, ref m_gift_tran_list, true);
            // The empty notice is placed 10 below the list root.
            UiUtil.SetWidgetUpDown(m_ui_container["alliance_gift_list_root"].transform, m_ui_container["no_alliance_gift"].transform, 10, true);

            // Any row reporting true switches the footer to have_expired_gift_tab.
            bool get_expire = false;
            for (int i = 0, maxi = m_gift_list_temp.Count; i < maxi; i++)
            {
                bool has_expire = SetAllianceGiftItemValue(m_gift_tran_list[i], m_gift_list_temp[i]);
                if (has_expire == true)
                {
                    get_expire = true;
                }
            }
            if (get_expire)
            {
                m_gift_foot_btn_status.SetTab(m_ui_container["have_expired_gift_tab"].transform);
            }
            else
            {
                m_gift_foot_btn_status.SetTab(m_ui_container["no_expired_gift_tab"].transform);
            }
            //开启倒数计时
            InvokeRepeating("UpdateAllianceGiftTime", 1, 1);
        }
        
        // Runs for both the empty and the filled list.
        m_gift_camera.UpdateView(ps_flag, false, true);
    }

    /// <summary>
    /// Once a second, writes the remaining time of each gift that is neither opened nor expired.
    /// </summary>
    void UpdateAllianceGiftTime()
    {
        // Hiding the gift page stops the timer on its next tick.
        if (!m_ui_container["alliance_gift_page"].active)
        {
            CancelInvoke("UpdateAllianceGiftTime");
            return;
        }
        bool no_expire = false;
        bool has_expire = false;
        for (int i = 0, maxi = m_gift_list_temp.Count; i < maxi; i++)
        {
            if (m_gift_list_temp[i].m_opened == true
                || m_gift_list_temp[i].m_is_expire == true)
            {
                continue;
            }
            no_expire = true;
            // Seconds left are the end time minus game time; e.g. end 1000 at time 940 leaves 60.
            long total_sec = m_gift_list_temp[i].m_end_time - TimerManager.GameTime();
            m_ui_container[m_gift_tran_list[i]]["time_left"].text = Util.SecToDHMS((int)total_sec);
            if (total_sec <= 0)
            {
                has_expire = true;
            }
        }
        // When any countdown reaches zero, the timer stops and action_gift_btn is broadcast with
        // "re_position" false, so the page is redrawn with its rows kept in place.
        if (has_expire)
        {
            CancelInvoke("UpdateAllianceGiftTime");
            System.Collections.Hashtable map = new System.Collections.Hashtable();
            map.Add("re_position", false);
            MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_gift_btn"), map);
        }
        // The timer also stops when no gift is still counting down.
        if (no_expire == false)
        {
            CancelInvoke("UpdateAllianceGiftTime");
        }
    }

    /*
     * 设置礼盒每个Item的值
     */
    bool SetAllianceGiftItemValue(Transform tran, AllianceGift ag)
    {
        bool has_expire = true;
        tran.name = Util.AddParam(ag.m_gift_id) + "alliance_gift_item";
        // Only an opened gift with at least one reward shows the cleared state; an opened gift
        // with no rewards takes the other branch.
        if (ag.m_opened == true
            && ag.m_reward_list.Count > 0)
        {
            m_ui_container[tran]["alliance_gift_list_open_status"].active = false;
            m_ui_container[tran]["alliance_gift_list_clear_status"].active = true;
            m_ui_container[tran]["alliance_gift_list_clear_status"]["gift_title_lb"].text = ag.m_type_desc;
            m_ui_container[tran]["alliance_gift_list_clear_status"]["gift_reward_lb"].text = GetAlGiftReward(ag);
            m_ui_container[tran]["alliance_gift_list_clear_status"]["gift_point_lb"].text = DocmData.GetEscLabel(28207, Util.LongValueToCommaString(ag.m_point));

            //这里只显示一个图标，属性是随机的
            Transform reward_img_tran = m_ui_container[tran]["alliance_gift_list_clear_status"]["gift_img"].transform;
            // The first reward stands for the whole gift in the image.
            RewardUtil.SetReward(reward_img_tran, ag.m_reward_list[0], true, true);
            m_ui_container[tran]["alliance_gift_open_btn"].active = false;
        }
        else
        {
            m_ui_container[tran]["alliance_gift_list_open_status"].active = true;
            m_ui_container[tran]["alliance_gift_list_clear_status"].active = false;
            UITransform open_gift_img = m_ui_container[tran]["alliance_gift_list_open_status"]["gift_img"];
            if (ag.m_is_expire)
            {
                //已过期
                m_ui_container[tran]["alliance_gift_list_open_status"]["gift_open_status"]["gift_title_lb"].text = ag.m_type_desc;
                m_ui_container[tran]["gift_open_status"].active = false;
                // The expired and counting states both read m_reward_list[0], so they need a gift
                // with at least one reward.
                RewardUtil.SetReward(open_gift_img.transform, ag.m_reward_list[0], true, true);
                m_ui_container[tran]["gift_expired_status"]["gift_reward_lb"].text = GetAlGiftReward(ag);
            }
            else
            {
                m_ui_container[tran]["alliance_gift_list_open_status"]["gift_open_status"]["gift_title_lb"].text = ag.m_type_desc;
                has_expire = false;
                m_ui_container[tran]["gift_expired_status"].active = false;
                long total_sec = ag.m_end_time - TimerManager.GameTime();
                m_ui_container[tran]["time_left"].text = Util.SecToDHMS((int)total_sec);
                // After the time text changes, the description is laid 10 beside the time label.
                UiUtil.SetWidgetLeftRight(m_ui_container[tran]["time_left"]["lb"].transform, m_ui_container[tran]["time_left"]["desc"].transform, 10, true);
                RewardUtil.SetReward(open_gift_img.transform, ag.m_reward_list[0], false, true);
            }
        }
        return has_expire;
    }

    /// <summary>
    /// Joins every reward as label 51 (name and amount) with ", " between them; e.g. two rewards
    /// give "first, second", and an empty reward list gives an empty string.
    /// </summary>
    string GetAlGiftReward(AllianceGift ag)
    {
        string all_reward_desc = string.Empty;
        for (int i = 0; i < ag.m_reward_list.Count; i++)
        {
            if (i == 0)
            {
                all_reward_desc += DocmData.GetEscLabel(51, ag.m_reward_list[i].m_name + "&" + ag.m_reward_list[i].m_num); 
            }
            else
            {
                all_reward_desc = all_reward_desc + ", " + DocmData.GetEscLabel(51, ag.m_reward_list[i].m_name + "&" + ag.m_reward_list[i].m_num);
            }
        }
        return all_reward_desc;
    } 

    /*
     * 点击礼盒
     */
    IEnumerator view_alliance_gift_open_btn(System.Collections.Hashtable map)
    {
        yield break;
    }

    #endregion
    #region 宣言详情页
    /*
     * 宣言详情
     */
    void HandleAllianceNoticeDetail(System.Collections.Hashtable map)
    {
        m_ui_container["alliance_comment_page"]["status_root"].active = true;
        // Without "wall_msg_list" the last list is drawn again, as on a translate refresh.
        if (map.ContainsKey("wall_msg_list"))
        {
            m_comment_list = (System.Collections.Generic.List<AllianceWallMsg>)map["wall_msg_list"];
        }
        // Scroll reset is on unless the map sets "re_pos" to false.
        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }

        // With no list ever received nothing is drawn, but the status area stays visible.
        if (m_comment_list == null)
        {
            return;
        }
        if (m_comment_list.Count > 0)
        {
            m_ui_container["alliance_comment_page"]["has_comment"].SetTab();
            m_comment_obg_list.GopInstantiate(m_comment_list.Count, ref m_comment_tran_list, re_pos, false);
            for (int i = 0, maxi = m_comment_list.Count; i < maxi; i++)
            {
                SetAllianceCommentItemValue(m_comment_tran_list[i], i);
                if (i > 0)
                {
                    // Rows are stacked after filling, each under the one before with no gap,
                    // because each row's height depends on its text.
                    UiUtil.SetWidgetUpDown(m_comment_tran_list[i - 1], m_comment_tran_list[i], 0, true);
                }
            }
        }
        else
        {
            m_ui_container["alliance_comment_page"]["no_comment"].SetTab();
        }
    }
    /*
     * 翻译按钮
     */
    IEnumerator view_translate_btn(System.Collections.Hashtable map)
    {
        long msg_id = (long)map["msg_id"];
        if (m_no_translate_table.ContainsKey(msg_id))
        {
            m_no_translate_table.Remove(msg_id);
        }
        else
        {
            m_no_translate_table.Add(msg_id, string.Empty);
        }
        System.Collections.Hashtable hash_param = new System.Collections.Hashtable();
        hash_param.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_refresh_comment_list"), hash_param);
        yield break;
    }
    /*
     * 刷新宣言列表
     */
    IEnumerator view_refresh_comment_list(System.Collections.Hashtable map)
    {
        HandleAllianceNoticeDetail(map);
        yield break;
    }

    
    /*
     * 设置回复列表item展示内容
     */
    void SetAllianceCommentItemValue(Transform tran, int idx)
    {
        AllianceWallMsg awm = m_comment_list[idx];
        tran.name = Util.AddParam(awm.m_msg_id) + "alliance_comment_item";
        m_ui_container[tran]["hero_icon"].icon = awm.m_player_icon_name;
        bool manager = AllianceModel.CanManageAlliance();

        bool my_comment = awm.m_user_id == UserData.GetUserId();
        AllianceDetail ad = AllianceModel.GetSelfAlliance();
        m_ui_container[tran]["champion_name_desc"].text = UiUtil.ConstrainStringSafe(awm.m_name, 15, true);
        m_ui_container[tran]["champion_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_POSITION, (int)awm.m_position);
        UITransform go_oper;
        UITransform go_other;
        // Managers get the top/untop control, chosen by whether the message is already on top;
        // members get the member layout, with delete shown only on their own messages.
        if (manager)
        {
            go_other = m_ui_container[tran]["top_status_root"]["manage_status"];
            go_other.SetTab();
            go_oper = m_ui_container[tran]["bot_status_root"]["manage_status"];
            m_ui_container[tran]["bot_status_root"]["member_status"].active = false;
            if (awm.m_is_top == true)
            {
                go_other["untop_btn"].SetTab();
            }
            else
            {
                go_other["top_btn"].SetTab();
            }
        }
        else
        {
            go_other = m_ui_container[tran]["top_status_root"]["member_status"];
            go_other.SetTab();
            go_oper = m_ui_container[tran]["bot_status_root"]["member_status"];
            m_ui_container[tran]["bot_status_root"]["manage_status"].active = false;
            go_oper["alliance_comment_delete_btn"].active = my_comment;
        }
        go_oper["translate_root"].active = !my_comment;
        
        if (!my_comment)
        {
            // The original text is shown with no translate control when there is no translation,
            // when it equals the original, or when the message is already in the player's
            // language.
            if (string.IsNullOrEmpty(awm.m_translate_content) == true
                || awm.m_translate_content == awm.m_content
                || awm.m_raw_language == UserData.GetLanguageId())
            {
                m_ui_container[tran]["content_lb"].text = awm.m_content;
                go_oper["translate_root"].active = false;
            }
            else if (!m_no_translate_table.ContainsKey(awm.m_msg_id))
            {
                m_ui_container[tran]["content_lb"].text = awm.m_translate_content;
                go_oper["translate_root"]["translate_desc"].text = DocmData.GetEscLabel(28310, DocmData.GetLanguageName(awm.m_raw_language));
            }
            else
            {
                m_ui_container[tran]["content_lb"].text = awm.m_content;
                go_oper["translate_root"]["translate_desc"].text = DocmData.GetLabel(28311);
            }
        }
        else
        {
            m_ui_container[tran]["content_lb"].text = awm.m_content;
        }
        // Age in seconds is game time minus the message's time, formatted by
        // Util.TimeToFormatString.
        go_other["champion_daycount_desc"].text = Util.TimeToFormatString((int)(TimerManager.GameTime() - awm.m_time));

        
        // The controls are placed right under the text, whose height varies.
        UiUtil.SetWidgetUpDown(m_ui_container[tran]["content_lb"].transform, go_oper.transform, 0, true);

        //设置背景框的区域
        m_ui_container[tran]["bg_sp"].active = false;
        m_ui_container[tran]["top_sp"].active = false;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(tran);
        Vector2 bg_size = m_ui_container[tran]["bg_sp"].tex_size;
        bg_size.y = bounds.size.y + 8;
        m_ui_container[tran]["bg_sp"].tex_size = bg_size;
        Vector3 bg_pos = m_ui_container[tran]["bg_sp"].transform.localPosition;
        bg_pos.y = bounds.center.y;
        m_ui_container[tran]["bg_sp"].transform.localPosition = bg_pos;
        m_ui_container[tran]["bg_sp"].active = true;
        m_ui_container[tran]["top_sp"].active = awm.m_is_top;
    }

    /// <summary>
    /// Leaving the comment page resets every message to its default translated view.
    /// </summary>
    void view_alliance_comment_page_back_btn(System.Collections.Hashtable map)
    {
        m_no_translate_table.Clear();
    }
    #endregion


    #region 盟成员邀请页面
    /*
     * 联盟成员申请页面
     */
    void view_alliance_request_btn(System.Collections.Hashtable map)
    {
        bool init = (bool) map["init"];
        m_alliance_tab_group.SetTab(m_ui_container["request_page"].transform);
        m_ui_container["request_page_title"].text = DocmData.GetLabel(28100);
        m_ui_container["request_page"]["title_info"]["all_select_status"].active = false;
        if (init)
        {
            m_ui_container["request_page"]["content"].active = false;
        }
        else
        {
            m_apply_list = (System.Collections.Generic.List<PlayerBrief>)map["apply_list"];
            bool re_pos = (bool)map["re_pos"];
            bool is_all_select = (bool)map["is_all_select"];

            m_ui_container["request_page"]["content"].active = true;
            if (m_apply_list.Count > 0)
            {
                m_ui_container["request_page"]["no_request_lb"].active = false;
                m_ui_container["request_page"]["request_list_panel"].active = true;
                m_apply_obj_list.GopInstantiate(m_apply_list.Count, ref m_apply_tran_list, re_pos, false);
                for (int i = 0; i < m_apply_list.Count; i++ )
                {
                    PlayerBrief pb = m_apply_list[i];
                    Transform tran = m_apply_tran_list[i];
                    // The row name carries the user id and user name via Util.AddParam, ahead of a
                    // fixed suffix.
                    tran.name = Util.AddParam(pb.m_user_id) + Util.AddParam(pb.m_user_name) + "alliance_apply_item";
                    m_ui_container[tran]["name_desc"].text = UiUtil.ConstrainStringSafe(pb.m_user_name, 10, true);
                    m_ui_container[tran]["level_desc"].text = pb.m_level.ToString();
                    m_ui_container[tran]["force_desc"].text = pb.m_force.ToString();
                    // Every row starts in the same state as the select-all flag from the map.
                    m_ui_container[tran]["select_status"].active = is_all_select;
                    m_ui_container[tran]["unselect_status"].active = !is_all_select;
                }
            }
            else
            {
                m_ui_container["request_page"]["request_list_panel"].active = false;
                m_ui_container["request_page"]["no_request_lb"].active = true;
            }
        }
    }

    /*
     * 点击item切换选中状态
     */
    void view__d__d_alliance_apply_item(System.Collections.Hashtable map)
    {
        Transform tran = (Transform)map["trans"];
        bool is_all_select = (bool)map["is_all_select"];
        m_ui_container[tran]["select_status"].active = !m_ui_container[tran]["select_status"].active;
        m_ui_container[tran]["unselect_status"].active = !m_ui_container[tran]["unselect_status"].active;
        m_ui_container["request_page"]["all_select_status"].active = is_all_select;
        m_ui_container["request_page"]["all_unselect_status"].active = !is_all_select;
    }

    /*
     * 全选接口
     */
    void view_all_click_under_btn(System.Collections.Hashtable map)
    {
        bool is_all_select = (bool) map["is_all_select"];
        m_ui_container["request_page"]["all_select_status"].active = is_all_select;
        m_ui_container["request_page"]["all_unselect_status"].active = !is_all_select;
        for (int i = 0; i < m_apply_tran_list.Count; i++)
        {
            Transform tran = m_apply_tran_list[i];
            m_ui_container[tran]["select_status"].active = is_all_select;
            m_ui_container[tran]["unselect_status"].active = !is_all_select;
        }
    }

    /*
     * 自动批准切换确认
     */
    void view_auto_approve_btn(System.Collections.Hashtable map)
    {
        if (map.ContainsKey("need_verify"))
        {
            bool need_verify = (bool)map["need_verify"];
            UITransform ap = m_ui_container["chancellor_people_in_alliance_tab"]["auto_approve_btn"];
            ap["off_lb"].active = need_verify;
            ap["on_lb"].active = !need_verify;
        }
    }


    #endregion
	/*
	 * 点击研究所
	 */ 
    public void PreviewResearchItem(string item_id)
    {
        CameraView view = m_camera_view;
        Transform target = m_ui_container["alliance_main_page"][item_id].transform;
        view.LookAtVertical(target);
    }
}
