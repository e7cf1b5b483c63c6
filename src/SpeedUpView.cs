/*
 * Displays the speed-up window: a tab group with a normal and a free tab, a vertical list whose
 * rows are filled on demand from the controller's item list, and a progress bar with a
 * remaining-time label. view_open and view_refresh_window store the action id, type and items from
 * the table, resize the list and restart a once-per-second CheckTaskStatus timer. Each tick
 * reloads the SpeedUpBase. It refreshes the window in guide mode, closes it when the action ends
 * or changes, switches tabs by speed-up type, and then updates the progress. Each row shows one of
 * three status tabs depending on the item's owned count and visibility flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedUpView : WindowBaseView
{
    /// <summary>
    /// Optional; when it is missing, view_close hides the window with SetActive instead.
    /// </summary>
    private UIPlayTween play_tween;

    /// <summary>
    /// The row last filled with a free item whose speed-up type is not 0; UpdateGemsAndProgress
    /// rewrites its countdown on each tick.
    /// </summary>
    private Transform m_tran;
    private List<Item> m_item_list;

    private int march_speed_up_item_height = 170;
    private string m_march_speed_up_item_name_prefab = "speedup_list_item";
    private InstantianObjList march_speed_up_list = new InstantianObjList();

    private string m_action_callback = string.Empty;
    private long m_action_id = -1;
    private int m_action_type = -1;

    private TabGroup m_speedup_tabgrp = new TabGroup();

    public SpeedUpView()
    {

    }
     /// <summary>
     /// Widget names passed to Prepare before view_init looks up the list panel, root and row.
     /// </summary>
     static string[] needAddWidgetObj = new string[]
    {
        "speedup_list_panel",
        "speedup_list_root",
        "speedup_list_item"
    };

     /// <summary>
     /// Registers both tabs and builds a vertical list with 170-high rows. SetDynamic makes the
     /// list call SetSpeedUpItemValue with each row's transform and index.
     /// </summary>
     public override void view_init(Hashtable map)
     {
         m_ui_container.Prepare(needAddWidgetObj);

         play_tween = m_trans.GetComponent<UIPlayTween>();

         m_speedup_tabgrp.AddTab(m_ui_container["normal_tab"].transform);
         m_speedup_tabgrp.AddTab(m_ui_container["free_tab"].transform);

         march_speed_up_list.Init(m_ui_container["speedup_list_panel"].transform,
             m_ui_container["speedup_list_root"].transform, null,
             march_speed_up_item_height, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);

         march_speed_up_list.SetDynamic(SetSpeedUpItemValue);
     }

    public override IEnumerator view_open(Hashtable map)
    {
        // view_open casts these keys without checking, so the table must contain them. action_type
        // is optional and keeps its previous value when it is absent.
        bool re_pos = (bool)map["re_pos"];

        m_action_id = (long)map["action_id"];
        m_action_callback = (string)map["action_callback"];

        SpeedUp speed_up = (SpeedUp)map["speed_up"];

        if (map.ContainsKey("action_type"))
        {
            m_action_type = (int)map["action_type"];
        }

        m_item_list = speed_up.m_item_list;

        Util.SetActive(m_trans, true);

        if (play_tween != null)
        {
            play_tween.Play(true);
        }

        // Always opens on the normal tab; the first CheckTaskStatus tick may switch to the free
        // tab.
        InitNormalSpeedupView(false, re_pos);
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            Util.SetActive(m_trans, false);
        }

        yield break;
    }

    /// <summary>
    /// Chooses the row state from m_own: -1 is a free speed-up row, any other nonzero value is an
    /// owned item with a use button, 0 with m_is_show is a buy row, and otherwise the use button is
    /// disabled.
    /// </summary>
    void SetSpeedUpItemValue(Transform trans, int idx)
    {
        Item item = m_item_list[idx];

        m_ui_container[trans]["icon"].icon = item.m_icon_name;

        // The controller's use and buy handlers parse the first param of this name to get the item
        // id.
        trans.name = Util.AddParam(item.m_id) + trans.name;

        SpeedUpBase speed_up_base = SpeedUpModel.GetSpeedUpBase(m_action_id, -1);

        if (item.m_own == -1)
        {
            m_ui_container[trans]["speedup_free_status"].SetTab();

            long left_time = speed_up_base.m_end_time - TimerManager.GameTime();

            m_ui_container[trans]["speedup_free_status"]["desc"].text = item.m_desc;

            // Type 0 enables the free button. Otherwise the free button is disabled and a
            // countdown to the free point is shown; example: 400 seconds left with a free time of
            // 300 shows 100 seconds.
            if (speed_up_base.m_speedup_type == 0)
            {
                m_ui_container[trans]["free_btn"].active = true;
                m_ui_container[trans]["can_not_free_btn"].active = false;
                m_ui_container[trans]["speedup_free_status"]["desc1"].active = false;
            }
            else
            {
                m_ui_container[trans]["free_btn"].active = false;
                m_ui_container[trans]["can_not_free_btn"].active = true;

                m_ui_container[trans]["speedup_free_status"]["desc1"].text = DocmData.GetEscLabel(48008, Util.SecToDHMS(left_time - speed_up_base.m_free_time));

                m_tran = trans;

                int vip_level = PlayerModel.GetSelfPlayerDetail().m_vip_level;

                // With an active VIP, the label receives the VIP level and the free time joined by
                // "&"; otherwise it receives only the free time.
                if (VipModel.IsSelfVipActive())
                {
                    m_ui_container[trans]["speedup_free_status"]["desc"].text = DocmData.GetEscLabel(48014, vip_level.ToString() + "&" + Util.SecToString(speed_up_base.m_free_time));
                }
                else
                {
                    m_ui_container[trans]["speedup_free_status"]["desc"].text = DocmData.GetEscLabel(48015, Util.SecToString(speed_up_base.m_free_time));
                }
            }
        }
        else if (item.m_own != 0)
        {
            m_ui_container[trans]["speedup_use_status"].SetTab();

            m_ui_container[trans]["speedup_use_status"]["desc"].text = item.m_desc;
            m_ui_container[trans]["use_item_btn"].active = true;
            m_ui_container[trans]["can_not_use_item_btn"].active = false;
            m_ui_container[trans]["own_num_label"].text = DocmData.GetEscLabel(48005, Util.LongValueToCommaString(item.m_own));
        }
        else if (item.m_is_show)
        {
            m_ui_container[trans]["speedup_buy_status"].SetTab();

            m_ui_container[trans]["speedup_buy_status"]["desc"].text = item.m_desc;
            m_ui_container[trans]["gem_num"].text = Util.LongValueToCommaString(item.m_sale_price);
        }
        else
        {
            m_ui_container[trans]["speedup_use_status"].SetTab();

            m_ui_container[trans]["speedup_use_status"]["desc"].text = item.m_desc;
            m_ui_container[trans]["use_item_btn"].active = false;
            m_ui_container[trans]["can_not_use_item_btn"].active = true;

            m_ui_container[trans]["own_num_label"].text = DocmData.GetEscLabel(48005, Util.LongValueToCommaString(item.m_own));
        }

        m_ui_container[trans]["title"].text = item.m_name;
    }

    /// <summary>
    /// m_force_int true selects the free tab. Cancelling first keeps a single repeating
    /// CheckTaskStatus; it restarts after 0.01 s and repeats every second.
    /// </summary>
    void InitNormalSpeedupView(bool m_force_int = false, bool re_pos = true)
    {
        CancelInvoke("CheckTaskStatus");

        if (m_force_int)
        {
            m_speedup_tabgrp.SetTab(m_ui_container["free_tab"].transform);
        }
        else
        {
            m_speedup_tabgrp.SetTab(m_ui_container["normal_tab"].transform);
        }
        march_speed_up_list.SetLayerMaxIdx(m_item_list.Count, re_pos);

        InvokeRepeating("CheckTaskStatus", 0.01f, 1f);
    }

    /// <summary>
    /// 引导刷新窗口判定
    /// </summary>
    public  bool CheckGuideRefreshWindow(SpeedUpBase speed_up_base)
    {
        bool result = false;

        //处于引导状态 行为id相同 时间已到 窗口开着
        if (GuideModel.IsGuideing() && speed_up_base.m_action_id == m_action_id && 0 >= speed_up_base.m_end_time - TimerManager.GameTime() && Util.GetActive(m_trans.gameObject))
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// 检测是否能关闭加速窗口
    /// </summary>
    public  bool CheckNeedClose(SpeedUpBase speed_up_base)
    {
        // Each check can only set result to true, so any single condition closes the window.
        bool result = false;

        //窗口停止
        if (!Util.GetActive(m_trans.gameObject))
        {
            result = true;
        }

        //时间已到
        if (0 >= speed_up_base.m_end_time - TimerManager.GameTime())
        {
            result = true;
        }

        // 行为id不同
        if (speed_up_base.m_action_id != m_action_id)
        {
            result = true;
        }

        switch (speed_up_base.m_action_status)
        {
            case ActionModel.STATUS_FINISHED:
            case ActionModel.STATUS_STOPPED:
            case ActionModel.STATUS_FAILED:
            case ActionModel.STATUS_MERGED:
            case ActionModel.STATUS_DELETED:
            case ActionModel.STATUS_RUNNING_COMPLETED:
            case ActionModel.STATUS_RUNNING_FAILED:
            case ActionModel.STATUS_RUNNING_STOPPED:
            case ActionModel.STATUS_SELF_DELETE:
                result = true;
                break;
        }

        return result;
    }

    /// <summary>
    /// The guide check runs before the close check, so when time runs out during a guide with the
    /// window open, the window refreshes instead of closing. Both paths stop the timer first;
    /// view_refresh_window restarts it.
    /// </summary>
    public void CheckTaskStatus()
    {
        SpeedUpBase speed_up_base = SpeedUpModel.GetSpeedUpBase(m_action_id, m_action_type);

        // guiding refresh window
        if (CheckGuideRefreshWindow(speed_up_base))
        {
            CancelInvoke("CheckTaskStatus");
            Hashtable map = new Hashtable();
            map.Add("action_id", m_action_id);
            // Only action_id is sent, so the controller keeps its other stored fields and uses the
            // default re_pos of true.
            MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_refresh_window"), map);
            return;
        }

        if (CheckNeedClose(speed_up_base))
        {
            CancelInvoke("CheckTaskStatus");
            MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_close"), null);
            return;
        }

        switch (speed_up_base.m_speedup_type)
        {
            case SpeedUpModel.NORMAL_SPEEDUP_TYPE_0:
            case SpeedUpModel.NORMAL_SPEEDUP_TYPE_1:

                // InitNormalSpeedupView(false) also repositions the list, because its re_pos
                // default is true.
                if (!m_ui_container["normal_tab"].active)
                {
                    InitNormalSpeedupView(false);
                }

                break;

            case SpeedUpModel.FREE_SPEEDUP_TYPE:
                if (speed_up_base.m_action_type == ActionModel.ACTION_TYPE_BUILD ||
                    speed_up_base.m_action_type == ActionModel.ACTION_TYPE_BUILD_FORTRESS ||
                    speed_up_base.m_action_type == ActionModel.ACTION_TYPE_RESEARCH ||
                    speed_up_base.m_action_type == ActionModel.ACTION_TYPE_TRAIN ||
                    speed_up_base.m_action_type == ActionModel.ACTION_TYPE_CURE)
                {
                    // Example: 250 seconds left with a free time of 300 switches to the free tab;
                    // 350 left stays on the normal tab.
                    if (speed_up_base.m_end_time - TimerManager.GameTime() <= speed_up_base.m_free_time)
                    {
                        if (!m_ui_container["free_tab"].active)
                        {
                            InitNormalSpeedupView(true, true);
                        }
                    }
                }
                break;

            default:
                break;
        }

        UpdateGemsAndProgress(speed_up_base);
    }

    public  void UpdateGemsAndProgress(SpeedUpBase speed_up_base)
    {

        // Example: cost time 600 with 150 seconds left gives a slider value of 1 - 150/600 = 0.75.
        long left_time = speed_up_base.m_end_time - TimerManager.GameTime();

        if (speed_up_base.m_speedup_type == SpeedUpModel.FREE_SPEEDUP_TYPE)
        {
            m_ui_container["free_tab"]["progress_bar"].text = Util.SecToDHMS(left_time);
            m_ui_container["free_tab"].sliderValue = 1f - left_time * 1f / speed_up_base.m_cost_time;
        }
        else
        {
            m_ui_container["normal_tab"]["progress_bar"].text = Util.SecToDHMS(left_time);
            m_ui_container["normal_tab"].sliderValue = 1f - left_time * 1f / speed_up_base.m_cost_time;

            if (m_tran != null)
            {
                m_ui_container[m_tran]["speedup_free_status"]["desc1"].text = DocmData.GetEscLabel(48008, Util.SecToDHMS(left_time - speed_up_base.m_free_time));
            }
        }
    }

    /// <summary>
    /// Needs the same keys as view_open but does not reset the tabs or play the tween; it resizes
    /// the list and restarts the timer.
    /// </summary>
    public void view_refresh_window(Hashtable map)
    {
        bool re_pos = (bool)map["re_pos"];

        m_action_id = (long)map["action_id"];
        m_action_callback = (string)map["action_callback"];

        SpeedUp speed_up = (SpeedUp)map["speed_up"];

        if (map.ContainsKey("action_type"))
        {
            m_action_type = (int)map["action_type"];
        }

        m_item_list = speed_up.m_item_list;

        CancelInvoke("CheckTaskStatus");

        march_speed_up_list.SetLayerMaxIdx(m_item_list.Count, re_pos);

        InvokeRepeating("CheckTaskStatus", 0.01f, 1f);
    }
}
