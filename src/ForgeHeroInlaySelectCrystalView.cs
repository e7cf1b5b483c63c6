/*
 * Renders the crystal-selection window for the controller's actions. view_init wires the page tab,
 * a crystal tab group with three states (has crystals, no crystals, no special crystals) and two
 * virtual lists. The item callbacks of these lists read the cached m_crystal_list and
 * m_cur_select_crystal. view_open shows the window and broadcasts action_select_crystal_page, and
 * the result comes back through view_select_crystal_page, which fills those caches. That call must
 * run before list clicks or buff rows are handled, because those paths index into the cached data.
 * A selection id of -1 hides the detail panel and shows the cannot-inlay state.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class ForgeHeroInlaySelectCrystalView : WindowBaseView
{
	private UIPlayTween m_play_tween;

	private TabGroup m_forge_hero_inlay_select_crystal_tab_group = new TabGroup();
	private TabGroup m_crystal_tab_group = new TabGroup();

	private InstantianObjList m_crystal_list_panel_inst = new InstantianObjList();
	private InstantianObjList m_crystal_buff_list_panel_inst = new InstantianObjList();

	private List<Matter> m_crystal_list = new List<Matter>();
	private Matter m_cur_select_crystal = new Matter();

	private SvrEquipment m_svr_equip = new SvrEquipment();

	public ForgeHeroInlaySelectCrystalView()
	{
	}

	/// <summary>
	/// These widget names are passed to Prepare before any of them are looked up through
	/// m_ui_container.
	/// </summary>
	private static string []needAddWidgetObj = new string[]{"select_crystal_page", "crystal_tab_group", "has_crystal_tab_status", "no_crystal_tab_status"};
	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);

        m_ui_container.Prepare(needAddWidgetObj);
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

		// The transforms added here are the tabs that later SetTab calls switch between by name.
		m_forge_hero_inlay_select_crystal_tab_group.AddTab(m_ui_container["select_crystal_page"].transform);
		m_crystal_tab_group.AddTab(m_ui_container["crystal_tab_group"]["has_crystal_tab_status"].transform);
		m_crystal_tab_group.AddTab(m_ui_container["crystal_tab_group"]["no_crystal_tab_status"].transform);
		m_crystal_tab_group.AddTab(m_ui_container["crystal_tab_group"]["no_special_crystal_tab_status"].transform);

        // Rows are filled on demand: crystal rows by SetCrystalListItem and buff rows by
        // SetCrystalBuffListItem, each reading the cached fields.
        m_crystal_list_panel_inst.Init(m_ui_container["crystal_list_panel"].transform, m_ui_container["crystal_list_root"].transform, null, 0, 114, 5, InstantianObjList.ScrollDirection.Vertical, false);
		m_crystal_list_panel_inst.SetDynamic(SetCrystalListItem);

		m_crystal_buff_list_panel_inst.Init(m_ui_container["crystal_buff_list_panel"].transform, m_ui_container["crystal_buff_list_root"].transform, null, 0, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_crystal_buff_list_panel_inst.SetDynamic(SetCrystalBuffListItem);
	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(m_trans, true);

		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);

        // page_state is fixed at 0, so every open requests the select page.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
				// The controller adds the crystal list and flags to hash_param, and its RenderView
				// hands them back to view_select_crystal_page.
				MsgManager.Broadcast(MsgHelper.Action("ForgeHeroInlaySelectCrystal", "action_select_crystal_page"), hash_param);
				break;
            default:
                break;
        }
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
        //将点击区域置为false
		BoxCollider cb = UiUtil.SetClickable(base.transform, false);
        if (cb != null)
        {
			cb.enabled = true;
        }

		// Without a tween the window is hidden directly instead of tweened out.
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

	public void view_select_crystal_page(Hashtable hash_param)
	{
		SetSelectCrystalPage(hash_param);
	}

	private void SetSelectCrystalPage(Hashtable hash_param)
	{
		// Stops any repeating UpdateSelectCrystalPage before the page is rebuilt.
		CancelInvoke("UpdateSelectCrystalPage");

		m_forge_hero_inlay_select_crystal_tab_group.SetTab("select_crystal_page");

		m_crystal_list = (List<Matter>)hash_param["crystal_list"];
		m_cur_select_crystal = (Matter)hash_param["cur_select_crystal"];
		m_svr_equip = (SvrEquipment)hash_param["svr_equip"];

		bool is_special_crystal = (bool)hash_param["is_special_crystal"];
        // The title label depends on the slot type; after it is set, a non-empty crystal list
        // shows the has-crystal tab and an empty one shows a no-crystal tab.
        if (is_special_crystal)
        {
			//稀晶石镶嵌
			m_ui_container["select_crystal_page"]["window_title_desc"].text = DocmData.GetLabel(49281);
		}
        else
        {
			//水晶镶嵌
			m_ui_container["select_crystal_page"]["window_title_desc"].text = DocmData.GetLabel(49221);
		}

		//根据数量判断是否有水晶
        if (m_crystal_list.Count > 0)
        {
			//有水晶
			SetHasCrystalTabStatus(hash_param);
        }
        else
        {
			//无水晶
			SetNoCrystalTabStatus(hash_param);
		}
	}


	private void UpdateSelectCrystalPage()
	{
        // The repeat cancels itself once the page is no longer active.
        if (!m_ui_container["select_crystal_page"].active)
        {
			CancelInvoke("UpdateSelectCrystalPage");
			return;
		}
	}

	public void view_close_btn(Hashtable hash_param)
    {

    }

	//拥有水晶情况
	private void SetHasCrystalTabStatus(Hashtable hash_param)
	{
		m_crystal_tab_group.SetTab("has_crystal_tab_status");

		// The item count comes from m_crystal_list, which SetCrystalListItem indexes into, so both
		// must come from the same cached list.
		m_crystal_list_panel_inst.SetLayerMaxIdx(m_crystal_list.Count, true, true);
		SetSelectCrystalInfoRoot(hash_param);
		SetInlayStatusRoot(hash_param);

		// An equipment category of 1 shows the soul-equip status widget; any other value shows the
		// normal one.
		bool is_soul_equip = (m_svr_equip.m_ge.m_category == 1) ? true : false;
		m_ui_container["soul_equip_status"].active = is_soul_equip;
		m_ui_container["normal_equip_status"].active = !is_soul_equip;
	}

	public void view__d_crystal_list_item(Hashtable hash_param)
	{

		m_cur_select_crystal = (Matter)hash_param["cur_select_crystal"];
        // Rows are refreshed so the highlight moves to the new selection.
        m_crystal_list_panel_inst.SetLayerMaxIdx(m_crystal_list.Count, false, true);
		SetSelectCrystalInfoRoot(hash_param);
		SetInlayStatusRoot(hash_param);
	}

	private void SetCrystalListItem(Transform trans, int index)
	{
		Matter matter = m_crystal_list[index];

		// The id is encoded into the name so action__d_crystal_list_item can parse it back from
		// the clicked button.
		m_ui_container[trans].transform.name = Util.AddParam(matter.m_id) + "crystal_list_item";

		m_ui_container[trans]["icon"].icon = matter.m_icon_name;
		m_ui_container[trans]["num_info"]["num_desc"].text = matter.m_num.ToString();

		// Example: with selected id 7, only the row for matter 7 shows tab_selected_bg; with -1,
		// no row is highlighted.
		bool is_cur_select = (m_cur_select_crystal.m_id != -1 && m_cur_select_crystal.m_id == matter.m_id) ? true : false;
		m_ui_container[trans]["tab_selected_bg"].active = is_cur_select;
		m_ui_container[trans]["tab_unselect_bg"].active = !is_cur_select;
	}

	private void SetSelectCrystalInfoRoot(Hashtable hash_param)
    {
        if (m_cur_select_crystal.m_id != -1)
        {
			m_ui_container["select_crystal_info_root"].active = true;
			// Name and level are joined with "&" and passed to label 84.
			m_ui_container["select_crystal_info_root"]["crystal_name_desc"].text = DocmData.GetEscLabel(84, m_cur_select_crystal.m_name + "&" + m_cur_select_crystal.m_level);
			m_ui_container["select_crystal_info_root"]["crystal_info_desc"].text = m_cur_select_crystal.m_desc;

			// One buff row is shown per entry in the selected crystal's m_ebb_list.
			m_crystal_buff_list_panel_inst.SetLayerMaxIdx(m_cur_select_crystal.m_ebb_list.Count, true, true);
		}
		else
        {
			m_ui_container["select_crystal_info_root"].active = false;
		}
	}

	public void view_crystal_buff_list_item(Hashtable hash_param)
	{

	}

	private void SetCrystalBuffListItem(Transform trans, int index)
	{
		EquipBuffBrief equip_buff_brief = m_cur_select_crystal.m_ebb_list[index];

		m_ui_container[trans]["name_desc"].text = equip_buff_brief.m_name;
		// The shown value is the buff's m_min_num converted by GetBuffRewardRealVal for its type,
		// then passed through label 2.
		m_ui_container[trans]["num_desc"].text = DocmData.GetEscLabel(2, DataUtil.GetBuffRewardRealVal(equip_buff_brief.m_type, equip_buff_brief.m_min_num).ToString());

		// Rows 0, 2, 4 show even_bg and odd rows hide it; rows without that widget are skipped.
		bool is_even = (index % 2 == 0);
		if (m_ui_container[trans]["even_bg"].transform != null)
		{
			m_ui_container[trans]["even_bg"].active = is_even;
		}
	}

	//无水晶情况
	private void SetNoCrystalTabStatus(Hashtable hash_param)
	{
		// Special slots use their own empty tab with get_crystal_btn hidden; normal slots use
		// no_crystal_tab_status as laid out.
		bool is_special_crystal = (bool)hash_param["is_special_crystal"];
        if (is_special_crystal)
        {
			//稀晶石镶嵌
			m_crystal_tab_group.SetTab("no_special_crystal_tab_status");
			m_ui_container["crystal_tab_group"]["no_special_crystal_tab_status"]["get_crystal_btn"].active = false;
		}
		else
        {
			//水晶镶嵌
			m_crystal_tab_group.SetTab("no_crystal_tab_status");
		}

		SetInlayStatusRoot(hash_param);
	}

	private void SetInlayStatusRoot(Hashtable hash_param)
	{
		// The can-inlay state is shown only when a crystal is selected (id other than -1).
		bool can_inlay = (m_cur_select_crystal.m_id != -1) ? true : false;
		m_ui_container["inlay_status_root"]["can_inlay_status"].active = can_inlay;
		m_ui_container["inlay_status_root"]["cannot_inlay_status"].active = !can_inlay;
	}

	public void view_get_crystal_btn(Hashtable hash_param)
	{

	}

	public void view_cancel_btn(Hashtable hash_param)
	{

	}

	public void view_inlay_btn(Hashtable hash_param)
	{

	}


}
