/*
 * Draws the equipment summary window. view_init prepares the widget roots and registers the single
 * page tab, and it must run before the other methods use m_play_tween or the container. view_open
 * makes the window clickable, shows it, plays the tween forward and fills it from the
 * "hero_svr_equip" entry. Filling runs SetOthersEquipBriefPage, then SetBaseInfoRoot, then
 * SetEquipInfoRoot, which write the name, description, icons and up to four crystal slots.
 * view_close turns clicking off and plays the tween backward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ForgeOthersEquipBriefView : WindowBaseView 
{
    UIPlayTween m_play_tween;
    TabGroup m_forge_others_equip_brief_tab_group = new TabGroup();
	public ForgeOthersEquipBriefView()
    { 
    }

	static string[] needAddWidgetObj = new string[]
	{
        "others_equip_brief_page",
        "equip_info_root"
	};

    public override void view_init( Hashtable hash_param )
    {
        base.view_init( hash_param );
        m_ui_container.Prepare( needAddWidgetObj );

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // Pointing the tween at the window's own GameObject makes Play(true) and Play(false)
        // animate the whole window.
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_forge_others_equip_brief_tab_group.AddTab(m_ui_container["others_equip_brief_page"].transform );
    }

    public override IEnumerator view_open( Hashtable hash_param )
    {
        UiUtil.SetClickable( m_trans, true );

        m_ui_container[ m_trans ].active = true;
        m_play_tween.Play( true );

        // page_state is fixed at 0, so the switch always fills the brief page.
        int page_state = 0;
        switch ( page_state )
        {
            case 0: SetOthersEquipBriefPage( hash_param ); break;
        }

        yield break;
    }

    public override IEnumerator view_close( Hashtable hash_param )
    {
        BoxCollider max_box_collider = UiUtil.SetClickable( transform, false );
        if ( max_box_collider != null ) { max_box_collider.enabled = true; }

        // When there is no tween, the window root is hidden directly instead of being animated
        // out.
        if ( m_play_tween != null )
        {
            m_play_tween.Play( false );
        }
        else
        {
            m_ui_container[ m_trans ].active = false;
        }

        // The parameterless CancelInvoke stops every pending Invoke on this component, including
        // UpdateOthersEquipBriefPage.
        CancelInvoke();
        yield break;
    }

    void SetOthersEquipBriefPage( Hashtable hash_param )//设置页面
    {
        CancelInvoke( "UpdateOthersEquipBriefPage" );
        m_forge_others_equip_brief_tab_group.SetTab( "others_equip_brief_page" );
        SetBaseInfoRoot( hash_param );
    }

    /// <summary>
    /// Once the page is inactive, this stops its own repeated invocation; while the page is active
    /// it does nothing.
    /// </summary>
    void UpdateOthersEquipBriefPage()
    {
        if ( !m_ui_container["others_equip_brief_page"].active )
        {
            CancelInvoke( "UpdateOthersEquipBriefPage" );
            return;
        }
    }

    public void view_close_btn( Hashtable hash_param )
    {

    }

    void SetBaseInfoRoot( Hashtable hash_param )//设置信息
    {
        // The cast assumes the table holds a HeroSvrEquipment under "hero_svr_equip", as
        // action_open stores it.
        HeroSvrEquipment hse = (HeroSvrEquipment)hash_param["hero_svr_equip"];
        m_ui_container["others_equip_brief_page"]["equip_title_desc"].text = hse.m_ge.m_baisc.m_name;

        m_ui_container["base_info_root"]["desc"].text = hse.m_ge.m_baisc.m_desc;

        SetEquipInfoRoot( hse );
    }

    void SetEquipInfoRoot( HeroSvrEquipment hse )
    {
        m_ui_container[ "equip_info_root" ][ "icon" ].icon = hse.m_ge.m_baisc.m_icon_name;
        m_ui_container[ "equip_info_root" ][ "quality_icon" ].icon = hse.m_ge.m_baisc.m_quality_icon;


        // At most four slots are written: with 6 crystals only indices 0 to 3 are shown, and with
        // 2 crystals slots 2 and 3 keep whatever they held before.
        for ( int i = 0; i < hse.m_crystal_list.Count && i < 4; ++i )
        {
            // Each slot widget is found by putting Util.AddParam(i) in front of
            // "slot_crystal_info".
            string key = Util.AddParam( i ) + "slot_crystal_info";
            Matter matter = hse.m_crystal_list[ i ];
            // A crystal with m_id -1 is an empty slot, so its icon is hidden rather than set.
            if ( matter.m_id == -1 )
            {
                m_ui_container[ "equip_info_root" ][ key ][ "icon" ].active = false;
            }
            else
            {
                m_ui_container[ "equip_info_root" ][ key ][ "icon" ].active = true;
                m_ui_container[ "equip_info_root" ][ key ][ "icon" ].icon = matter.m_icon_name;
            }
        }
    }
}
