/*
 * Shows the reward details of a map tile in a help window. view_init caches four reward slot
 * transforms under the reward detail page. Each open sets the prompt and reward text from the tile
 * passed in and fills the slots from that tile's reward list. Slots beyond the available rewards
 * are hidden, and closing either reverses the tween or deactivates the root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NestHelpView : WindowBaseView
{	
    private UIPlayTween m_play_tween;
    private TabGroup m_world_pve_reward_tab_group = new TabGroup();

    static string[] needAddWidgetObj = new string[]
    {
        "reward_detail_page",
    };

    /// <summary>
    /// Fixed slot count, so collected rewards after the fourth are never displayed.
    /// </summary>
    private int reward_trans_count = 4;
    private List<Transform> m_reward_trans_list = new List<Transform>();

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;
        m_world_pve_reward_tab_group.AddTab(m_ui_container["reward_detail_page"].transform);

        for (int i = 0; i < reward_trans_count; i++)
        {
            // Each slot name is built from the index through Util.AddParam, followed by
            // reward_item.
            m_reward_trans_list.Add(m_ui_container["reward_detail_page"]["reward_list_info"][Util.AddParam(i) + "reward_item"].transform);
        }
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // With page_state fixed at 0, the switch always fills the reward detail page.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
                SetRewardDetailPage(hash_param);
                break;
            default:
                break;
        }

        yield break;
    }


    public override IEnumerator view_close(Hashtable hash_param)
    {
        // SetClickable returns a collider, and that collider is switched back on here after
        // clickability is turned off.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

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
    void SetRewardDetailPage(Hashtable hash_param)
    {
        m_world_pve_reward_tab_group.SetTab("reward_detail_page");

        // Relies on the controller having received a tile at least once; a null tile makes the
        // m_tile_name access throw.
        MapTileBase mtb = (MapTileBase)hash_param["map_tile_base"];

        m_ui_container["detail_info"]["prompt_desc"].text = DocmData.GetEscLabel(61002, mtb.m_tile_name);

        List<Reward> reward_list = new List<Reward>();

        // Copying starts at index 1, so the first entry is not shown: with 6 entries, indices 1 to
        // 5 are collected and the four slots show indices 1 to 4.
        for (int i = 1; i < mtb.m_wild_base.m_reward_list.Count; i++)
        {
            Reward reward = mtb.m_wild_base.m_reward_list[i];
            reward_list.Add(reward);
        }

        if (reward_list.Count > 0)
        {
            // The tile name and the first collected reward's name are joined with & into one
            // argument for label 61001.
            m_ui_container["detail_info"]["reward_desc"].text = DocmData.GetEscLabel(61001, mtb.m_tile_name + "&" + reward_list[0].m_name);
        }
        else
        {
            m_ui_container["detail_info"]["reward_desc"].active = false;
        }

        SetRewardDetailInfo(m_reward_trans_list, reward_list);


    }
    void SetRewardDetailInfo(List<Transform> trans_list, List<Reward> reward_list)
    {
        for (int i = 0; i < trans_list.Count; i++)
        {
            Transform tran = trans_list[i];
            if (i < reward_list.Count)
            {
                Reward reward = reward_list[i];

                m_ui_container[tran].active = true;

                m_ui_container[tran]["reward_item_name_desc"].text = reward.m_name;

                // Type 1 rewards are drawn through RewardUtil.SetReward; any other type is
                // assigned to the icon widget's reward property.
                if (reward.m_type == 1)
                {
                    RewardUtil.SetReward(m_ui_container[tran]["reward_item_icon"].transform, reward, true, true);
                }
                else
                {
                    m_ui_container[tran]["reward_item_icon"].reward = reward;
                }
            }
            else
            {
                m_ui_container[tran].active = false;

            }
        }
    }
    void UpdateRewardDetailPage()
    {
        // Cancels its own Invoke scheduling once the detail page is hidden; while the page is
        // visible it does nothing more.
        if (!m_ui_container["reward_detail_page"].active)
        {
            CancelInvoke("UpdateRewardDetailPage");
            return;
        }
    }

    public void view_close_btn(Hashtable hash_param)
    {

    }

    public void view_back_btn(Hashtable hash_param)
    {

    }

    public void view_get_crystal_material_btn(Hashtable hash_param)
    {

    }

}
