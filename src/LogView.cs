/*
 * Shows a debug window with two tabs: one lists account, city, server and alliance details read
 * from UserData and AccountUtil, the other lists recorded log lines. On its first visit the log
 * tab builds two toggle items, one per log type, each with its type index stored in its name;
 * clicking an item flips that type's flag in show_type_list. FillContent rebuilds the whole log
 * text from LogManager each time it is called, keeping only entries whose type flag is on and
 * whose message matches keyword_filter. The log tab, the toggles, the filter button and
 * view_refresh all rebuild the text through FillContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class LogView : WindowBaseView
{
    /// <summary>
    /// Horizontal spacing between toggle items: item i sits at x = 120 * i, so the two items land
    /// at 0 and 120.
    /// </summary>
    private readonly static int PRE_X = 120;

    private readonly static string TYPE_ITEM_LIST_ROOT = "type_item_list_root";
    private readonly static string TYPE_ITEM = "type_item";
    private readonly static string TYPE_ITEM_LB = "type_item_lb";
    private readonly static string LOG_CONTENT_SCROLL_VIEW = "log_content_scroll_view";
    private readonly static string LOG_CONTENT_LB = "log_content_lb";
    private readonly static string CHECKED_STATUS = "checked_status";
    private readonly static string UNCHECKED_STATUS = "unchecked_status";
    private readonly static string KEYWORD_INPUT = "keyword_input";
    private readonly static string KEYWORD_LB = "keyword_lb";

    /// <summary>
    /// Element names registered with Prepare in view_init before the container is indexed by them.
    /// </summary>
    private static string[] names = new string[] {
        TYPE_ITEM_LIST_ROOT,
        TYPE_ITEM,
        LOG_CONTENT_SCROLL_VIEW,
        LOG_CONTENT_LB,
        KEYWORD_INPUT,
        KEYWORD_LB,
    };

    private bool is_klog_init = false;
    /// <summary>
    /// One visibility flag per log type, indexed by the numeric type parsed from each log entry;
    /// view_init sets both to true.
    /// </summary>
    private bool[] show_type_list = new bool[2];
    private ObjInstantian obj_instantian = new ObjInstantian();
    private CameraView log_content = new CameraView(); // log content scroll view
    private StringBuilder content = new StringBuilder();
    
    private ButtonGroup content_type_btn_group = new ButtonGroup(); // button group
    private TabGroup content_tab_group = new TabGroup(); // tab group

    // keyword filter
    private string keyword_filter = string.Empty;

    public LogView()
    {
    }

    public override void view_init(Hashtable param)
    {
        base.view_init(param);

        m_ui_container.Prepare(names);

        // The instantiator creates the toggle items under the type list root when the log tab
        // first opens.
        obj_instantian.Init(m_ui_container[TYPE_ITEM_LIST_ROOT].transform, 0, 0, 1);
        log_content.Init(m_ui_container[LOG_CONTENT_SCROLL_VIEW].transform, CameraView.ScrollDirection.Vertical);

        // Every log type starts out visible.
        for (int i = 0; i < show_type_list.Length; i++)
        {
            show_type_list[i] = true;
        }

        content_type_btn_group.InitGroup(UiUtil.StaticColor.White, UiUtil.StaticColor.White);
        content_type_btn_group.AddButtonInGroup(m_ui_container["basic_info_group_btn"].transform);
        content_type_btn_group.AddButtonInGroup(m_ui_container["log_group_btn"].transform);

        content_tab_group.AddTab(m_ui_container["log_tab"].transform);
        content_tab_group.AddTab(m_ui_container["basic_info_tab"].transform);
    }

    public override IEnumerator view_open(Hashtable param)
    {
        m_ui_container[m_trans].active = true;

        MsgManager.Broadcast(MsgHelper.Action("Log", "action_basic_info_group_btn"), null);

        yield break;
    }

    public void view_basic_info_group_btn(Hashtable param)
    {
        content_tab_group.SetTab(m_ui_container["basic_info_tab"].transform);
        content_type_btn_group.ClickOnObject(m_ui_container["basic_info_group_btn"].transform);

        m_ui_container["uid_desc"].text = UserData.GetUserId().ToString();
        m_ui_container["did_desc"].text = Util.GetDeviceId();
        m_ui_container["cid_desc"].text = UserData.GetCityId().ToString();
        m_ui_container["sid_desc"].text = UserData.GetServerId().ToString();
        m_ui_container["aid_desc"].text = UserData.GetAllianceId().ToString();
        m_ui_container["aname_desc"].text = UserData.GetAllianceName();
        m_ui_container["uname_desc"].text = UserData.GetUserName();
        m_ui_container["cname_desc"].text = UserData.GetCityName();
        m_ui_container["hero_lv_desc"].text = UserData.GetUserLevel().ToString();
        m_ui_container["ly_account_desc"].text = AccountUtil.curHolder;
        m_ui_container["ly_password_desc"].text = AccountUtil.lastPassword;
    }

    public void view_log_group_btn(Hashtable param)
    {
        content_tab_group.SetTab(m_ui_container["log_tab"].transform);
        content_type_btn_group.ClickOnObject(m_ui_container["log_group_btn"].transform);
        
        // The toggle items are built only once; is_klog_init stops later visits to the tab from
        // creating duplicates.
        if (!is_klog_init)
        {
            List<Transform> list = new List<Transform>();
            obj_instantian.Instantiate(2, ref list);

            for (int i = 0; i < 2; i++)
            {
                // The type index is encoded into the item name so that view__d_type_item can parse
                // it back from the clicked button.
                list[i].name = Util.AddParam(i) + TYPE_ITEM;
                m_ui_container[list[i]][TYPE_ITEM_LB].text = ((LOG_TYPE)(i)).ToString();
                m_ui_container[list[i]].transform.localPosition = new Vector3(PRE_X * i, 0, 0);
            }

            is_klog_init = true;
        }

        // Brings the checked and unchecked visuals in line with the current flags each time the
        // tab is shown.
        for (int i = 0; i < 2; i++)
        {
            m_ui_container[(Util.AddParam(i) + TYPE_ITEM)][CHECKED_STATUS].active = show_type_list[i];
            m_ui_container[(Util.AddParam(i) + TYPE_ITEM)][UNCHECKED_STATUS].active = !show_type_list[i];
        }

        FillContent();
        log_content.UpdateView(false, false, true);
    }

    public IEnumerator view__d_type_item(Hashtable param)
    {
        Hashtable hash_param = param;
        Transform btn = (Transform)hash_param["button"];
        // Recovers the type index from the clicked item's name; for example, the item built for i
        // = 1 gives index 1, which flips show_type_list[1].
        int index = int.Parse(Util.GetParamList(btn.name)[0]);

        show_type_list[index] = !show_type_list[index];
        m_ui_container[btn][CHECKED_STATUS].active = show_type_list[index];
        m_ui_container[btn][UNCHECKED_STATUS].active = !show_type_list[index];

        FillContent();
        yield break;
    }

    public override IEnumerator view_close(Hashtable param)
    {
        m_ui_container[m_trans].active = false;

        yield break;
    }

    public IEnumerator view_refresh(Hashtable param)
    {
        // The text is rebuilt only while the window is active, so refreshes that arrive while it
        // is hidden do no work.
        if (m_ui_container[m_trans].active)
        {
            FillContent();
        }
        yield break;
    }

    /// <summary>
    /// fill log content
    /// </summary>
    public void FillContent()
    {
        // Empties the reused builder so each call starts from an empty text.
        this.content.Remove(0, this.content.Length);
        string str = LogManager.instance.GetAllLog();
        // In each match, group 1 holds the numeric type, group 2 the timestamp and group 3 the
        // message text.
        MatchCollection mc = LogManager.LOG_REGEX.Matches(str);
        int log_type = 0;

        for (int i = 0; i < mc.Count; i++)
        {
            log_type = int.Parse(mc[i].Groups[1].Value);
            // The parsed type indexes show_type_list, so only types 0 and 1 fit that two-element
            // array.
            if (show_type_list[log_type])
            {
                // The keyword match is a case-insensitive substring test made by upper-casing both
                // sides; an empty filter lets every entry through.
                if (this.keyword_filter == string.Empty || (mc[i].Groups[3].Value.ToUpper().Contains(this.keyword_filter.ToUpper())))
                {
                    long time_stamp = long.Parse(mc[i].Groups[2].Value);
                    this.content.Append("<" + ((LOG_TYPE)(log_type)).ToString() + ">"
                        + "<" + Util.GetYearMonthDayTime(time_stamp) + ">\n"
                        + mc[i].Groups[3].Value + "\n"
                        + "\n");
                }
            }
        }

        m_ui_container[LOG_CONTENT_LB].text = this.content.ToString();
    }

    private void KeywordCallback()
    {
        // Empty input gives an empty filter, which turns keyword filtering off in FillContent.
        this.keyword_filter = m_ui_container[KEYWORD_LB].text.Length > 0 ? m_ui_container[KEYWORD_LB].text : string.Empty;
        this.FillContent();
    }

    public IEnumerator view_filter_btn(Hashtable param)
    {
        // Works the same way as KeywordCallback: it takes the keyword label text as the filter and
        // then rebuilds the log text.
        this.keyword_filter = m_ui_container[KEYWORD_LB].text.Length > 0 ? m_ui_container[KEYWORD_LB].text : string.Empty;
        this.FillContent();
        yield break;
    }
}
