/*
 * Renders both tabs of the assistance window. The requirement tab fills a dynamic scroll list with
 * a title row followed by one transport row per request. The request tab either lets the player
 * pick amounts for five resources with paired inputs and sliders, or, while the player's last
 * request is still cooling down, shows progress toward it and a per-second countdown that asks for
 * a refresh when it ends. Amounts in m_resource_dic are in thousands, and the input and slider
 * callbacks clamp each one so the total stays within m_capacity. The send button hands that
 * dictionary to the controller, which reaches the tabs again through view_requirement_tab_btn and
 * view_request_tab_btn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllianceAssistanceView : WindowBaseView
{
    //ui component
    private UIPlayTween m_play_tween;

    //share
    private AllianceResourceHelp m_self_help;
    /// <summary>
    /// Cooldown length compared against the difference in TimerManager.GameTime values.
    /// </summary>
    private long m_interval_time;

    //data list
    private Dictionary<int, int> m_resource_dic;
    /// <summary>
    /// Capacity in thousands: the controller's value divided by 1000.
    /// </summary>
    private int m_capacity;

    //list
    private DynamicScrollObjList m_obj_list = new DynamicScrollObjList();
    /// <summary>
    /// Indexes line up with the scroll list items. Index 0 is a plain object standing for the title
    /// row.
    /// </summary>
    private List<object> m_data_list = new List<object>();

    //button group
    private ButtonGroup m_alliance_btn_group = new ButtonGroup();

    //const
    private const string c_title_item_name = "title_item";
    private const string c_transport_item_name = "transport_item";

    private CameraView m_request_scroll_view = new CameraView();

    /// <summary>
    /// These names are prepared by the container before any lookup in view_init.
    /// </summary>
    static string[] needAddWidgetObj = new string[] { "assistance_page", "slider_bar", "input" };
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // The tween targets the window itself, so Play(true) and Play(false) animate opening and
        // closing.
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_alliance_btn_group.AddButtonInGroup(m_ui_container["requirement_tab_btn"].transform);
        m_alliance_btn_group.AddButtonInGroup(m_ui_container["request_tab_btn"].transform);

        m_request_scroll_view.Init(m_ui_container["request_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        // SetAllItemValue is called back with each row's transform and its index into m_data_list.
        m_obj_list.Init(m_ui_container["requirement_list_panel"].transform,
            m_ui_container["requirement_list_root"].transform,
            SetAllItemValue
                );
    }

    /// <summary>
    /// Hides both tab pages and highlights the tab button that matches page_state.
    /// </summary>
    void preview_open(Hashtable hash_param)
    {
        m_ui_container["request_page_tab"].active = false;
        m_ui_container["requirement_page_tab"].active = false;
        int page_state = (int)hash_param["page_state"];
        switch (page_state)
        {
            case 0:
                m_alliance_btn_group.ClickOnObject(m_ui_container["requirement_tab_btn"].transform);
                break;
            case 1:
                m_alliance_btn_group.ClickOnObject(m_ui_container["request_tab_btn"].transform);
                break;
        }
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        // Clears amounts left over from an earlier opening of the window.
        ResetResource();
        // page_state must be present in the hash; the controller's action_open always adds it.
        int page_state = (int)hash_param["page_state"];
        //show panel
        switch (page_state)
        {
            case 0:
                // Tab content is requested from the controller, which loads the data and calls
                // back through RenderView.
                MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_requirement_tab_btn"));
                break;
            case 1:
                MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_request_tab_btn"));
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider bc = UiUtil.SetClickable(transform, false);
        if (bc != null)
        {
            bc.enabled = true;
        }
        // Without a tween the window is hidden at once.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    void SetRequirementTab(Hashtable hash_param)
    {
        m_alliance_btn_group.ClickOnObject(m_ui_container["requirement_tab_btn"].transform);
        m_ui_container["requirement_page_tab"].SetTab();
        SetRequirementScrollView(hash_param);
    }

    void SetRequestTab(Hashtable hash_param)
    {
        m_alliance_btn_group.ClickOnObject(m_ui_container["request_tab_btn"].transform);
        m_ui_container["request_page_tab"].SetTab();
        SetRequestScrollView(hash_param);
        // Refreshes the request scroll view after its content has changed.
        m_request_scroll_view.UpdateView(true, false, true);
    }

    void view_send_btn(Hashtable hash_param)
    {
        Hashtable hash = new Hashtable();
        // Passes the dictionary itself, with values in thousands. action_send_request multiplies
        // them by 1000.
        hash.Add("res_dic", m_resource_dic);
        MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_send_request"), hash);
    }

    public void view_requirement_tab_btn(Hashtable hash_param)
    {
        SetRequirementTab(hash_param);
    }

    public void view_request_tab_btn(Hashtable hash_param)
    {
        SetRequestTab(hash_param);
    }

    void SetRequestScrollView(Hashtable hash_param)
    {
        m_self_help = (AllianceResourceHelp)hash_param["arh"];
        m_interval_time = (long)hash_param["interval_time"];
        // Integer division: 25500 becomes 25, and anything below 1000 becomes 0, which blocks
        // sending further down.
        m_capacity = (int)hash_param["capacity"] / 1000;

        bool reset_res = (bool)hash_param["reset_res"];
        if (reset_res)
        {
            ResetResource();
        }

        // Sending is open when there is no request (m_id is -1) or the cooldown has passed. For
        // example, with m_time 1000 and an interval of 3600, sending opens once GameTime exceeds
        // 4600; at exactly 4600 the countdown is still shown.
        if (m_self_help.m_id == -1 || TimerManager.GameTime() - m_self_help.m_time > m_interval_time)
        {
            m_ui_container["can_send_status"].SetTab();
            UITransform cur_ct = m_ui_container["can_send_status"];
            int total_select_resource_num = 0;
            for (int i = 0; i < 5; i++)
            {
                // Callbacks are detached while values are written, so these writes do not run
                // InputCallBack or SliderCallBack and rewrite the dictionary. They are attached
                // again afterward.
                cur_ct["resource_item[" + i + "]"]["input"].inputCallBack = null;
                cur_ct["resource_item[" + i + "]"]["slider_bar"].sliderCallBack = null;
                cur_ct["resource_item[" + i + "]"]["input"].input.value = m_resource_dic[i].ToString();
                float progress = 0f;
                if (m_capacity > 0)
                {
                    // The slider position is the amount divided by capacity, so 10 of 40 gives
                    // 0.25. Zero capacity leaves 0 and avoids dividing by zero.
                    progress = (float)m_resource_dic[i] / m_capacity;
                }
                cur_ct["resource_item[" + i + "]"]["slider_bar"].sliderValue = progress;
                cur_ct["resource_item[" + i + "]"]["input"].inputCallBack = InputCallBack;
                cur_ct["resource_item[" + i + "]"]["slider_bar"].sliderCallBack = SliderCallBack;

                cur_ct["resource_item[" + i + "]"]["resource_icon"].icon = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, i);
                total_select_resource_num += m_resource_dic[i];
            }

            cur_ct["capacity_desc"].text = UiUtil.InsertColorForString(0, DocmData.GetEscLabel(28268, UiUtil.InsertColorForString(1, Util.LongValueToCommaString(total_select_resource_num)) + "&" + Util.LongValueToCommaString(m_capacity)));
            cur_ct["ikon_icon"].icon = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 6);
            // Sending is blocked when capacity is zero, or when UserData.KindomId differs from the
            // current server id. Each case shows its own error text in market_hint.
            if (m_capacity == 0)
            {
                cur_ct["can_not_send_btn"].SetTab();
                cur_ct["market_hint"].active = true;
                cur_ct["market_hint"].text = DocmData.GetErrorDesc(10197);
            }
            else if (UserData.KindomId != UserData.GetServerId())
            {
                cur_ct["can_not_send_btn"].SetTab();
                cur_ct["market_hint"].active = true;
                cur_ct["market_hint"].text = DocmData.GetErrorDesc(10210);
            }
            else
            {
                cur_ct["send_btn"].SetTab();
                cur_ct["market_hint"].active = false;
            }
        }
        else
        {
            // Stops any earlier countdown before a new InvokeRepeating starts, so two countdowns
            // never run together.
            CancelInvoke("UpdateRefreshTime");
            m_ui_container["can_not_send_request_status"].SetTab();
            UITransform cur_ct = m_ui_container["can_not_send_request_status"];
            for (int i = 0; i < 5; i++)
            {
                // Received is need minus lack, shown in thousands rounded down. For example, need
                // 50000 and lack 12500 give 37500 received, shown as 37 of 50 with progress 0.74.
                int received_resource = m_self_help.m_need_resource_list[i] - m_self_help.m_lack_resource_list[i];
                int cur_capacity = Mathf.FloorToInt(received_resource / 1000f);
                int max_capacity = m_self_help.m_need_resource_list[i] / 1000;
                UITransform cur_res_ct = cur_ct["resource_item[" + i + "]"];
                cur_res_ct["resource_icon"].icon = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, i);
                // Resources with a need of at least 1000 hide no_requirement; the rest hide
                // has_requiremnt.
                if (max_capacity > 0)
                {
                    cur_res_ct["no_requirement"].active = false;
                    float progress = 0f;
                    if (cur_capacity > 0)
                    {
                        progress = ((float)cur_capacity / max_capacity);
                    }
                    cur_res_ct["cur_resource_desc"].text = DocmData.GetEscLabel(28269, Util.LongValueToCommaString(cur_capacity) + "&" + Util.LongValueToCommaString(max_capacity));
                    cur_res_ct["slider_bar"].sliderValue = progress;
                }
                else
                {
                    cur_res_ct["has_requiremnt"].active = false;
                }
            }
            cur_ct["ikon_icon"].icon = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 6);

            // Remaining seconds are m_time plus the interval minus the current game time.
            long refresh_time = m_self_help.m_time + m_interval_time - TimerManager.GameTime();
            cur_ct["refresh_time_desc"].text = Util.SecToDHMS(refresh_time);

            UiUtil.SetWidgetLeftRight(m_ui_container["refresh_time_lb"].transform, m_ui_container["refresh_time_desc"].transform, 10, true);
            UiUtil.SetWidgetUpDown(m_ui_container["request1_lb"].transform, m_ui_container["request2_lb"].transform, 10, true);

            // Runs UpdateRefreshTime every second, starting one second from now.
            InvokeRepeating("UpdateRefreshTime", 1, 1);
        }
    }

    void InputCallBack()
    {
        // The first parameter parsed from the row's name is taken as the resource id; int.Parse
        // throws if it is not an integer.
        Transform parent = UIInput.current.transform.parent;
        List<string> str_list = Util.GetParamList(parent.name);
        int resource_id = int.Parse(str_list[0]);
        // Reads the row's desc text and strips the commas. An empty result counts as 0.
        string res_val = m_ui_container[parent]["desc"].text;
        res_val = Util.CommaStringToLongValue(res_val).ToString();
        int final_num = 0;
        if (string.IsNullOrEmpty(res_val))
        {
            res_val = "0";
        }
        int.TryParse(res_val, out final_num);
        // The cap is capacity minus the other four amounts. With capacity 40 and others totalling
        // 25, typing 20 becomes 15, and a negative entry becomes 0.
        int cur_max_capacity = m_capacity - GetSelectCapacity(resource_id);
        if (final_num < 0)
        {
            final_num = 0;
        }
        else if (final_num >= cur_max_capacity)
        {
            final_num = cur_max_capacity;
        }

        // Remove then Add replaces the entry for this resource.
        if (m_resource_dic.ContainsKey(resource_id))
        {
            m_resource_dic.Remove(resource_id);
        }
        m_resource_dic.Add(resource_id, final_num);
        m_ui_container["can_send_status"]["capacity_desc"].text = UiUtil.InsertColorForString(0, DocmData.GetEscLabel(28268, UiUtil.InsertColorForString(1, Util.LongValueToCommaString(GetSelectCapacity())) + "&" + Util.LongValueToCommaString(m_capacity)));

        float max_val = 0f;
        if (m_capacity > 0)
        {
            max_val = (float)final_num / m_capacity;
        }
        m_ui_container[parent]["slider_bar"].sliderValue = max_val;
        // Writes the clamped amount back to the input, comma-formatted.
        UIInput.current.value = Util.LongValueToCommaString(final_num);
    }

    void SliderCallBack()
    {
        Transform parent = UIProgressBar.current.transform.parent;
        List<string> str_list = Util.GetParamList(parent.name);
        int resource_id = int.Parse(str_list[0]);
        // Applies the same cap as on input, but as a fraction. With capacity 40 and others
        // totalling 25, the maximum progress is 0.375, so a drag to 0.5 is cut to 0.375 and gives
        // round(40 × 0.375) = 15.
        int cur_max_capacity = m_capacity - GetSelectCapacity(resource_id);
        float real_max_progress = 0;
        if (m_capacity > 0)
        {
           real_max_progress = (float)cur_max_capacity / m_capacity;
        }
        
        float progress = m_ui_container[parent]["slider_bar"].sliderValue;
        progress = Mathf.Min(progress, real_max_progress);
        int num = Mathf.RoundToInt(m_capacity * progress);

        if (m_resource_dic.ContainsKey(resource_id))
        {
            m_resource_dic.Remove(resource_id);
        }
        m_resource_dic.Add(resource_id, num);
        m_ui_container["can_send_status"]["capacity_desc"].text = UiUtil.InsertColorForString(0, DocmData.GetEscLabel(28268, UiUtil.InsertColorForString(1, Util.LongValueToCommaString(GetSelectCapacity())) + "&" + Util.LongValueToCommaString(m_capacity)));

        // Snaps the slider back to the clamped position and shows the matching amount in the
        // input.
        m_ui_container[parent]["slider_bar"].sliderValue = progress;
        m_ui_container[parent]["input"].input.value = Util.LongValueToCommaString(num);
    }

    void UpdateRefreshTime()
    {
        // Stops the countdown once its panel is no longer active.
        if (!m_ui_container["can_not_send_request_status"].active)
        {
            CancelInvoke("UpdateRefreshTime");
        }
        long refresh_time = m_self_help.m_time + m_interval_time - TimerManager.GameTime();
        // At zero or below, the countdown stops and asks the controller to refresh. The request
        // tab is then rendered again from fresh data.
        if (refresh_time <= 0)
        {
            CancelInvoke("UpdateRefreshTime");
            MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_refresh_window"), new Hashtable());
        }

        m_ui_container["can_not_send_request_status"]["refresh_time_desc"].text = Util.SecToDHMS(refresh_time);
    }

    void SetRequirementScrollView(Hashtable hash_param)
    {
        List<AllianceResourceHelp> arh_list = (List<AllianceResourceHelp>)hash_param["arh_list"];
        if (arh_list.Count > 0)
        {
            m_ui_container["no_require_lb"].active = false;
            m_ui_container["requirement_list_panel"].active = true;
            //load scroll view
            bool re_pos = (bool)hash_param["re_pos"];
            m_data_list = new List<object>();
            List<string> item_name_list = new List<string>();
            List<Transform> list_item_prefab = new List<Transform>();
            // A placeholder at index 0 keeps data indexes aligned with item names; the title row
            // carries no data.
            object title_item = new object();
            m_data_list.Add(title_item);
            item_name_list.Add(c_title_item_name);
            foreach (AllianceResourceHelp param in arh_list)
            {
                m_data_list.Add(param);
                item_name_list.Add(c_transport_item_name);
            }
            // The controller passes re_pos true on a tab click and false on a refresh.
            m_obj_list.SetItemListByMaxIdx(item_name_list, re_pos);
        }
        else
        {
            // With no requests the list panel is hidden and "no_require_lb" is shown.
            m_ui_container["requirement_list_panel"].active = false;
            m_ui_container["no_require_lb"].active = true;
        }
    }

    /// <summary>
    /// Only transport rows are filled from data; title rows are left as they are.
    /// </summary>
    void SetAllItemValue(Transform trans, int index)
    {
        if (trans.name.Contains(c_transport_item_name))
        {
            SetTransportItem(trans, index);
        }
    }

    void SetTransportItem(Transform trans, int index)
    {
        AllianceResourceHelp arh = (AllianceResourceHelp)m_data_list[index];
        // The row name encodes city position, distance and server id. action_transport_btn reads
        // them back from the button's parent, so the button is expected to sit directly under this
        // row.
        trans.name = Util.AddParam(arh.m_city_pos) + Util.AddParam(arh.m_distance) + Util.AddParam(arh.m_sid) + c_transport_item_name;
        m_ui_container[trans]["name_desc"].text = arh.m_name;
        // The player's own request shows the disabled button. Transport is offered only for other
        // players on the same server.
        m_ui_container[trans]["can_not_transport_btn"].active = UserData.GetUserId() == arh.m_user_id;
        m_ui_container[trans]["transport_btn"].active = UserData.GetUserId() != arh.m_user_id && UserData.GetServerId() == arh.m_sid;
        // Distance is shown only for rows on the player's server; other servers get a fixed label.
        if (arh.m_sid == UserData.GetServerId())
        {
            m_ui_container[trans]["distance_desc"].text = DocmData.GetEscLabel(64, Util.LongValueToCommaString(arh.m_distance));
        }
        else
        {
            m_ui_container[trans]["distance_desc"].text = DocmData.GetLabel(28328);
        }

        for (int i = 0; i < arh.m_lack_resource_list.Count; i++)
        {
            // The lacking amount is shown in thousands, rounded up, so 12500 shows as 13. Zero
            // shows label 109 instead.
            int temp = Mathf.CeilToInt(arh.m_lack_resource_list[i] / 1000f);
            m_ui_container[trans]["resource_item[" + i + "]"]["resource_icon"].icon = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, i);
            string desc = temp == 0 ? DocmData.GetLabel(109) : Util.LongValueToCommaString(temp) + DocmData.GetLabel(28270);
            m_ui_container[trans]["resource_item[" + i + "]"]["resource_desc"].text = desc;
            m_ui_container[trans]["time_desc"].text = Util.TimeToFormatString((int)(TimerManager.GameTime() - arh.m_time));
            m_ui_container[trans]["distance_sp"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, 105);
        }
    }

    /// <summary>
    /// Creates entries 0 to 4 at zero; the send and slider loops index these keys directly.
    /// </summary>
    void ResetResource()
    {
        m_resource_dic = new Dictionary<int, int>();
        for (int i = 0; i < 5; i++)
        {
            m_resource_dic.Add(i, 0);
        }
    }

    /// <summary>
    /// Sums every amount except res_id's. The default of -1 matches no key, so it sums all five.
    /// </summary>
    int GetSelectCapacity(int res_id = -1)
    {
        int capacity = 0;
        foreach (KeyValuePair<int, int> kvp in m_resource_dic)
        {
            if (kvp.Key != res_id)
            {
                capacity += kvp.Value;
            }
        }
        return capacity;
    }
}
