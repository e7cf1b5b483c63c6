/*
 * Debug window view with two tabs: a basic info page showing account, server and quick-login
 * values, and a log page that lists parsed log entries. The log page is filtered by two type
 * toggles and a keyword. view_init builds the widgets once, and view_open shows the window and
 * broadcasts the basic info action, so the window opens on that tab. The log tab creates its two
 * type buttons lazily on the first visit. Every filter change goes through FillContent, which
 * rebuilds the whole log text from LogManager each time instead of appending.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class DebugView : WindowBaseView {
	
	public DebugView() : base() {
	}

    // 一个页签的宽度
    static readonly int ITEM_WIDTH = 120;
    static readonly string TYPE_ITEM_LIST_ROOT = "type_item_list_root";
    static readonly string TYPE_ITEM = "type_item";
    static readonly string TYPE_ITEM_LB = "type_item_lb";
    static readonly string LOG_CONTENT_SCROLL_VIEW = "log_content_scroll_view";
    static readonly string LOG_CONTENT_LB = "log_content_lb";
    static readonly string CHECKED_STATUS = "checked_status";
    static readonly string UNCHECKED_STATUS = "unchecked_status";
    static readonly string KEYWORD_INPUT = "keyword_input";
    static readonly string KEYWORD_LB = "keyword_lb";

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init; the tab and group button names
    /// are looked up without being in this list.
    /// </summary>
    private static string[] needAddWidgetObj = { TYPE_ITEM_LIST_ROOT, TYPE_ITEM, LOG_CONTENT_SCROLL_VIEW,
        LOG_CONTENT_LB, KEYWORD_INPUT, KEYWORD_LB };

    private bool m_type_list_init = false; // 类型列表是否已经初始化
    /// <summary>
    /// Slots 0 and 1 match the LOG_TYPE values shown on the two type buttons; view_init sets both
    /// to true, so every entry shows at first.
    /// </summary>
    private bool[] m_type_check_status = new bool[2]; // 类型的选择状态
    private ObjInstantian m_type_list = new ObjInstantian(); // 类型横向列表
    private CameraView m_log_content_view = new CameraView(); // 日志内容的视图
    private StringBuilder m_content = new StringBuilder(); // 日志内容
    private string m_keyword = string.Empty; // 日志的关键字
    ButtonGroup m_type_btn_group = new ButtonGroup(); // 团体按钮的处理
    TabGroup m_item_list_tab_group = new TabGroup(); // 主体界面的页签的处理

    public override void view_init(Hashtable hash_param) {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);

        // 初始化类型列表
        m_type_list.Init(m_ui_container[TYPE_ITEM_LIST_ROOT].transform, 0f, 0f, 1);

        // 初始化日志内容的滚动视图
        m_log_content_view.Init(m_ui_container[LOG_CONTENT_SCROLL_VIEW].transform, CameraView.ScrollDirection.Vertical);

        // 初始化类型的选择状态
        for (int i = 0; i < m_type_check_status.Length; ++i) {
            m_type_check_status[i] = true;
        }

        // 初始化按钮组和主体继界面页签
        m_type_btn_group.InitGroup(UiUtil.StaticColor.White, UiUtil.StaticColor.White);
        m_type_btn_group.AddButtonInGroup(m_ui_container["basic_info_group_btn"].transform);
        m_type_btn_group.AddButtonInGroup(m_ui_container["log_group_btn"].transform);
        m_item_list_tab_group.AddTab(m_ui_container["log_tab"].transform);
        m_item_list_tab_group.AddTab(m_ui_container["basic_info_tab"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param) {

        m_ui_container[m_trans].active = true;

        MsgManager.Broadcast(MsgHelper.Action("Debug", "action_basic_info_group_btn"), null);

        yield break;
    }

    public void view_basic_info_group_btn(Hashtable hash_param)
    {
        // 基本信息界面相关的处理
        m_item_list_tab_group.SetTab(m_ui_container["basic_info_tab"].transform);

        m_type_btn_group.ClickOnObject(m_ui_container["basic_info_group_btn"].transform);

        // 填充基本信息
        {
            m_ui_container["uid_desc"].text = UserData.GetUserId().ToString();
            m_ui_container["did_desc"].text = Util.GetDeviceId();
            m_ui_container["cid_desc"].text = UserData.GetCityId().ToString();
            m_ui_container["sid_desc"].text = UserData.GetServerId().ToString();
            m_ui_container["aid_desc"].text = UserData.GetAllianceId().ToString();

            m_ui_container["aname_desc"].text = UserData.GetAllianceName();
            m_ui_container["uname_desc"].text = UserData.GetUserName();
            m_ui_container["cname_desc"].text = UserData.GetCityName();
            m_ui_container["hero_lv_desc"].text = UserData.GetUserLevel().ToString();

            m_ui_container["ly_account_desc"].text = AccountUtil.AccountMail;
            m_ui_container["ly_password_desc"].text = AccountUtil.AccountPassword;
            m_ui_container["umeng_desc"].text = DebugModel.GetUMengTsetId();

            // Shows the stored quick-login key, which reads 0 after the clear UID button has run.
            m_ui_container["login_uid_input"].input.value = ConfigUtil.GetIntField(ConfigType.QUICK_LOGIN_KEY).ToString();
        }
    }

    public void view_log_group_btn(Hashtable hash_param)
    {
        // 日志界面相关的处理
        m_item_list_tab_group.SetTab(m_ui_container["log_tab"].transform);

        m_type_btn_group.ClickOnObject(m_ui_container["log_group_btn"].transform);
        
        // The two type buttons are created only on the first visit; later visits reuse them and
        // only resync their checked markers.
        if (!m_type_list_init) {

            // 填充类型列表
            List<Transform> temp_list = new List<Transform>();
            m_type_list.Instantiate(2, ref temp_list, true);
            for (int i = 0; i < 2; ++i) {
                // The index is written into the name with Util.AddParam so view__d_type_item can
                // read it back with Util.GetParamList. Item i sits at x = 120 * i, which puts the
                // two items at 0 and 120.
                temp_list[i].name = Util.AddParam(i) + TYPE_ITEM;
                m_ui_container[temp_list[i]][TYPE_ITEM_LB].text = ((LOG_TYPE)i).ToString();
                m_ui_container[temp_list[i]].transform.localPosition = new Vector3(ITEM_WIDTH * i, 0f, 0f);
            }
            
            m_type_list_init = true;
        }

        // 填充按钮的选择状态，填充列表区域
        for (int i = 0; i < 2; ++i) {
            m_ui_container[Util.AddParam(i) + TYPE_ITEM][CHECKED_STATUS].active = m_type_check_status[i];
            m_ui_container[Util.AddParam(i) + TYPE_ITEM][UNCHECKED_STATUS].active = !m_type_check_status[i];
        }

        FillContent();
        
        m_log_content_view.UpdateView(false, false,  true);
    }

    public override IEnumerator view_close(Hashtable hash_param) {
        m_ui_container[m_trans].active = false;

        yield break;
    }

    public IEnumerator view_refresh(Hashtable hash_param) {
        // The rebuild is skipped while the window is hidden; the log tab refills on its own when
        // it is opened.
        if (m_ui_container[m_trans].active) {
            FillContent();
        }
        yield break;
    }

    public IEnumerator view__d_type_item(Hashtable hash_param) {
        Transform button = (Transform)hash_param["button"];
        // Reads the index written into the name in view_log_group_btn, toggles that filter and
        // flips the two status markers to match before rebuilding the text.
        int type_id = int.Parse(Util.GetParamList(button.name)[0]);
        m_type_check_status[type_id] = !m_type_check_status[type_id];

        m_ui_container[button][CHECKED_STATUS].active = m_type_check_status[type_id];
        m_ui_container[button][UNCHECKED_STATUS].active = !m_type_check_status[type_id];

        FillContent();

        yield break;
    }

    /// <summary>
    /// 根据筛选类型的条件填充日志的内容
    /// </summary>
    public void FillContent() {
        // Empties the builder in place so each call starts from scratch and no entry appears
        // twice.
        m_content.Remove(0, m_content.Length);

        string content = LogManager.Instance.GetAllLog();

        MatchCollection match_result = LogManager.LOG_REGEX.Matches(content);

        int type = 0;
        for (int i = 0; i < match_result.Count; ++i) {
            // Group 1 is the type index and must parse to 0 or 1, the only slots in
            // m_type_check_status. Group 3 is the message text that the keyword is tested against.
            type = int.Parse(match_result[i].Groups[1].Value);

            // 筛选日志的类型
            if (m_type_check_status[type]) {

                // 筛选日志的关键字
                if (m_keyword == string.Empty || 
                    match_result[i].Groups[3].Value.ToUpper().Contains(m_keyword.ToUpper())) {

                    // The timestamp group is the game time in unix seconds.
                    long time_stamp = long.Parse(match_result[i].Groups[2].Value);

                    // Each kept entry is the type name and the formatted time in angle brackets,
                    // then the message, then a blank line.
                    m_content.Append("<" + ((LOG_TYPE)type) + ">" + "<" + Util.GetYearMonthDayTime(time_stamp) + ">" + "\n" + 
                        match_result[i].Groups[3].Value + "\n\n");
                }
            }
        }

        m_ui_container[LOG_CONTENT_LB].text = m_content.ToString();
    }

    /// <summary>
    /// 输入框关键字的回调
    /// </summary>
    private void KeywordCallback() {
        // Copies the keyword label into m_keyword, with empty text giving string.Empty, then
        // rebuilds; view_filter_btn does the same on a button press.
        m_keyword = m_ui_container[KEYWORD_LB].text.Length > 0 ? m_ui_container[KEYWORD_LB].text : string.Empty;
        FillContent();
    }

    public IEnumerator view_filter_btn(Hashtable hash_param) {
        m_keyword = m_ui_container[KEYWORD_LB].text.Length > 0 ? m_ui_container[KEYWORD_LB].text : string.Empty;
        FillContent();
        yield break;
    }
}
