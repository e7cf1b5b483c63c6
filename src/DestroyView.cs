/*
 * Shows a window for removing a building, together with an item that is offered alongside it.
 * view_open reads "item_info" and "building_detail" from the map, and then refresh_window fills in
 * every label. When the action model's build list is not empty, the view shows the blocked tab and
 * a countdown to the building's end time, which UpdateLackSlotTime repeats each second. Otherwise
 * it shows the building's removal time. The item half shows the owned count when at least one is
 * owned, and the price otherwise. When the countdown reaches zero, the view reloads the building
 * detail and broadcasts Destroy's refresh action with it.
 */
using UnityEngine;
using System.Collections;

public class DestroyView : WindowBaseView {
	private UIPlayTween play_tween;
	/// <summary>
	/// Each group holds two roots, and refresh_window picks one of them with SetTab: a
	/// destroy-state pair and an item-state pair.
	/// </summary>
	private TabGroup m_destroy_tab_group = new TabGroup();
    private TabGroup m_item_tab_group = new TabGroup();
    private Item m_item_info = new Item();
    private BuildingDetail m_building_detail = default(BuildingDetail);
	
	public override void view_init (Hashtable map) {
		// Registers the names that the container indexer looks up later; refresh_window reads
		// every named entry except the window root.
		m_ui_container.Prepare(new string[] {
			"win_title",
			"win_info_desc",
            string.Empty,
            "item_icon", 
            "item_name", 
            "item_desc",
            "can_destory_tab_root",
			"can_not_destory_tab_root",
            "buy_and_use_tab_root",
            "use_tab_root",
            "time_left_lb",
            "avail_time_left_lb",
			"own_num_lb",
			"gem_num_lb",
		});
		m_destroy_tab_group.AddTab(m_ui_container["can_destory_tab_root"].transform);
		m_destroy_tab_group.AddTab(m_ui_container["can_not_destory_tab_root"].transform);
        m_item_tab_group.AddTab(m_ui_container["buy_and_use_tab_root"].transform);
        m_item_tab_group.AddTab(m_ui_container["use_tab_root"].transform);
        // This may be null, so open and close check it, and close falls back to hiding the root
        // directly.
        play_tween = m_trans.GetComponent<UIPlayTween>();
    }
	
	public override IEnumerator view_open (Hashtable map) {
		Util.SetActive(m_trans, true);
        if (play_tween != null)
        {
            play_tween.Play(true);
        }
        m_item_info = (Item)map["item_info"];
		m_building_detail = (BuildingDetail)map["building_detail"];
		// Runs after both map values are assigned, because refresh_window reads the item and the
		// building detail.
		refresh_window();
		yield return false;
	}

	public override IEnumerator view_close (Hashtable map) {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            // With no tween, the root is switched off here; with a tween, hiding is left to the
            // tween played backwards.
            m_ui_container[m_trans].active = false;
        }
        yield return false;
    }

	public IEnumerator view_refresh (Hashtable map) {
		refresh_window();
		yield return false;
	}

	private void refresh_window () {
		m_ui_container["win_title"].text = DocmData.GetLabel(40001);
		m_ui_container["win_info_desc"].text = DocmData.GetLabel(40006);
		if (ActionModel.GetBuildList().Count > 0) {
			m_destroy_tab_group.SetTab(m_ui_container["can_not_destory_tab_root"].transform);
			// The remaining seconds are the end time minus the current game time; for example, an
			// end time of 5000 at game time 1400 gives 3600 seconds to format.
			m_ui_container["avail_time_left_lb"].text = DocmData.GetEscLabel(40004, Util.SecToDHMS(m_building_detail.m_end_time - TimerManager.GameTime()));
			// InvokeRepeating adds a new schedule on every call, so the cancel first keeps
			// repeated refreshes from stacking several one-second timers.
			this.CancelInvoke("UpdateLackSlotTime");
			this.InvokeRepeating("UpdateLackSlotTime", 1, 1);
		} else {
			m_destroy_tab_group.SetTab(m_ui_container["can_destory_tab_root"].transform);
			m_ui_container["time_left_lb"].text = Util.SecToDHMS(m_building_detail.m_remove_time);
		}
        m_ui_container["item_icon"].icon = m_item_info.m_icon_name;
        m_ui_container["item_name"].text = m_item_info.m_name;
        m_ui_container["item_desc"].text = m_item_info.m_desc;
        if (m_item_info.m_own > 0)
        {
            m_item_tab_group.SetTab(m_ui_container["use_tab_root"].transform);
            m_ui_container["own_num_lb"].text = DocmData.GetEscLabel(40005, m_item_info.m_own.ToString());
        }
        else
        {
            m_item_tab_group.SetTab(m_ui_container["buy_and_use_tab_root"].transform);
            // The sale price replaces the list price only while the item is on sale; for example,
            // with a price of 100, a sale price of 80 and a sale on, the label shows 80.
            int price = (m_item_info.m_is_sale) ? m_item_info.m_sale_price : m_item_info.m_price;
            m_ui_container["gem_num_lb"].text = price.ToString();
        }
    }

	private void UpdateLackSlotTime () {
		// Stops the repeats once the window root is inactive; the rest of this call still runs.
		if (!m_ui_container[m_trans].active) {
			this.CancelInvoke("UpdateLackSlotTime");
		}
		long remain_time = m_building_detail.m_end_time - TimerManager.GameTime();
		// At zero or below, the detail is reloaded and sent in a Destroy refresh broadcast instead
		// of updating the label on this tick.
		if (remain_time <= 0) {
			m_building_detail = BuildingModel.UpdateBuildingDetail(m_building_detail);
			Hashtable param = new Hashtable ();
			param.Add("building_detail",m_building_detail);
			MsgManager.Broadcast(MsgHelper.Action("Destroy", "action_refresh"), param);
		} else {
			m_ui_container["avail_time_left_lb"].text = DocmData.GetEscLabel(40004, Util.SecToDHMS(remain_time));
		}
	}
}
