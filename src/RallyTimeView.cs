/*
 * Builds the list of rally time choices. It creates one row per entry of the rally time list, tags
 * each row's name with its index so the controller can recover it, shows the duration, and marks
 * the first row as selected. view_select_box_btn moves that marker to the index chosen by the
 * controller. Like the lock window, it starts a one-second repeating timer that cancels itself
 * once the page is hidden. Closing reverses the open tween, or deactivates the window when there
 * is no tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RallyTimeView : WindowBaseView
{
    UIPlayTween m_play_tween;

    private static string[] needAddWidgetObj = new string[]{
                                                                "rally_time_page",
                                                         };
    TabGroup m_rally_time_tab_group = new TabGroup();

    ObjInstantian m_time_item = new ObjInstantian();
    /// <summary>
    /// Row transforms filled by Instantiate. Position i in this list corresponds to entry i of the
    /// time list.
    /// </summary>
    List<Transform> m_item_tran_list = new List<Transform>();

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_rally_time_tab_group.AddTab(m_ui_container["rally_time_page"].transform);
        m_time_item.Init(m_ui_container["item_list_root"].transform, 80, 0, 1);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play();

        int page_state = (int)RallyLockPageStatus.RALLYLOCK_PAGE_STATE;

        switch (page_state)
        {
            case (int)RallyLockPageStatus.RALLYLOCK_PAGE_STATE:
                SetRallyTimePage(hash_param);
                break;
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (null != max_box_collider)
        {
            max_box_collider.enabled = true;
        }

        if (null != m_play_tween)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    private void SetRallyTimePage(Hashtable hash_param)
    {
        // The old timer is cancelled first, so reopening does not stack repeating calls.
        CancelInvoke("UpdateRallyTimePage");
        List<int> time_list = MarchSelectModel.GetRallyTimelist();
        m_rally_time_tab_group.SetTab("rally_time_page");
        // The loop below indexes time_list with the row index, so the row count must not exceed
        // time_list.Count.
        m_time_item.Instantiate(time_list.Count, ref m_item_tran_list);

        for (int i = 0; i < m_item_tran_list.Count; i++)
        {
            Transform tran = m_item_tran_list[i];

            // A name already starting with "[" is treated as tagged and left alone, so reused rows
            // are not prefixed twice when the window reopens.
            if (!tran.name.StartsWith("["))
            {
                tran.name = Util.AddParam(i) + tran.name;
            }
            m_ui_container[tran]["time_desc"].text = Util.SecToHourTime(time_list[i]);

            // Row 0 is marked selected, matching the controller's default of m_rally_time[0].
            if (i == 0)
            {
                m_ui_container[tran]["select_box_btn"]["select_sp"].active = true;
            }
            else
            {
                m_ui_container[tran]["select_box_btn"]["select_sp"].active = false;
            }
        }
        // First tick after one second, then every second until the page is hidden.
        InvokeRepeating("UpdateRallyTimePage", 1.0f, 1.0f);
    }

    void UpdateRallyTimePage()
    {
        if (!m_ui_container["rally_time_page"].active)
        {
            CancelInvoke("UpdateRallyTimePage");
            return;
        }
    }


    public void view_close_btn(Hashtable hash_param)
    {

    }

    public void view_select_box_btn(Hashtable hash_param)
    {
        // Set by the controller. For example, idx 2 leaves only the third row's marker active.
        int idx = (int)hash_param["idx"];

        for(int i = 0; i < m_item_tran_list.Count; i++)
        {
            Transform tran = m_item_tran_list[i];
            if(i == idx)
            {
                m_ui_container[tran]["select_box_btn"]["select_sp"].active = true;
            }
            else
            {
                m_ui_container[tran]["select_box_btn"]["select_sp"].active = false;
            }
        }
    }

    public void view_cancel_btn(Hashtable hash_param)
    {

    }


    public void view_set_btn(Hashtable hash_param)
    {

    }


}
