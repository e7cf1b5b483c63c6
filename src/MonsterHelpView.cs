/*
 * Shows the monster help window. Init registers monster_help_page, points the play tween at the
 * window root and makes that page the single tab. Open makes the window clickable, plays the tween
 * forward and fills the page from the tile the controller passes. Close turns clicks off, plays
 * the tween backward, or hides the root directly when there is no tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterHelpView : WindowBaseView 
{
    /// <summary>
    /// Names that Prepare registers so m_ui_container can index them.
    /// </summary>
    private static string[] needAddWidgetObj = {"monster_help_page"};
	private UIPlayTween		m_play_tween;
	private TabGroup		m_monster_help_tab_group = new TabGroup();
	private MapTileBase		m_map_tile;
	private int				m_position_id;

	public override void view_init(Hashtable hash_param)
	{
		base.view_init (hash_param);
	    m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween				= m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget	= m_trans.gameObject;
		m_monster_help_tab_group.AddTab(m_ui_container["monster_help_page"].transform);
	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);
		// Fixed at 0, so open always fills the monster help page.
		int page_state = 0;
		switch(page_state)
		{
		case 0:
			SetMonsterHelpPage(hash_param);
			break;
		default:
			break;
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		// The collider SetClickable returns is switched back on, so it alone stays enabled after
		// clicks are turned off.
		BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
		if(max_box_collider != null)
		{
			max_box_collider.enabled = true;
		}
		if(m_play_tween != null)
		{
			m_play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		yield break;
	}

	private void SetMonsterHelpPage(Hashtable hash_param)
	{
		m_monster_help_tab_group.SetTab("monster_help_page");
		// Both casts throw if the controller omitted the keys, and SetBasicInfoRoot needs
		// m_map_tile set first.
		m_map_tile = (MapTileBase)hash_param["map_tile_base"];
		m_position_id = (int)hash_param["position_id"];
		SetBasicInfoRoot(hash_param);
	}

	private void UpdateMonsterHelpPage()
	{
		if(!m_ui_container["monster_help_page"].active)
		{
			// Cancels pending Invoke calls of this method once the page is inactive.
			CancelInvoke("UpdateMonsterHelpPage");
			return;
		}
	}

	#region monster             基础信息根
	private void SetBasicInfoRoot(Hashtable hash_param)
	{
		m_ui_container["basic_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.MAP_MONSTER_ICON, m_map_tile.m_tile_type);
		// Level and name are joined with '&' before the lookup; level 5 and name Wolf give
		// "5&Wolf".
		m_ui_container["basic_info_root"]["title_name_desc"].text = DocmData.GetEscLabel(ESC_TYPE.LABEL, m_map_tile.m_tile_level + "&" + m_map_tile.m_tile_name);
		m_ui_container["basic_info_root"]["desc"].text = m_map_tile.m_tile_desc;
	}
	#endregion

	#region 其他
	/// <summary>
	/// Closes the view button.
	/// </summary>
	/// <param name="hash_param">Hash_param.</param>
	public void view_close_btn(Hashtable hash_param)
	{

	}
    #endregion

}
