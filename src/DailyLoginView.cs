/*
 * Shows a 5×5 daily-login reward calendar and a detail popup for the box the user taps. view_init
 * finds the 25 gift-box transforms and builds a three-state TabGroup for each box, plus one for
 * the popup. view_open must run after view_init. It reads a ConnLoginInfo from the map's "info"
 * key to fill the title, the login count, the icons, the day numbers and each box's state and
 * pulse. view__d_item_giftbox reuses that stored info to fill the popup and place it beside the
 * tapped box. Closing plays the window tween in reverse, or hides the window at once when there is
 * no tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class DailyLoginView : WindowBaseView
{
	/// <summary>
	/// item_total_count matches column_num × line_num (5 × 5 = 25). offset_x and offset_y place the
	/// popup relative to the tapped box before any mirroring.
	/// </summary>
	public static int	item_total_count = 25,
						// 列数
						column_num = 5,
						// 行数
						line_num = 5,
						// 詳細說明表現偏移
						offset_x = 55,
						offset_y = -155;
	private UIPlayTween play_tween;
	private ConnLoginInfo m_dailylogin_info;
	private List<Transform> m_item_obj_list = new List<Transform>();
	private List<TabGroup> m_item_tab_list = new List<TabGroup>();
	//詳細說明
	private TabGroup m_detail_tabgroup = new TabGroup();

	public override void	view_init(Hashtable map)
	{
		m_ui_container.Prepare(	"title_lb",
								"login_count_desc",
								"item_info",	"item_detail_status_root",	"item_name_desc","item_count_desc" );

		m_detail_tabgroup.AddTab(m_ui_container["item_detail_status_root"]["login_no_get_status"].transform);
		m_detail_tabgroup.AddTab(m_ui_container["item_detail_status_root"]["login_have_get_status"].transform);
		m_detail_tabgroup.AddTab(m_ui_container["item_detail_status_root"]["no_login_status"].transform);

		for( int i = 0; i < item_total_count; i++ )
		{
			// Boxes are found by the names "[0]item_giftbox" to "[24]item_giftbox", so list index
			// i is shown as day i+1 in view_open.
			m_item_obj_list.Add( m_ui_container["[" + i + "]item_giftbox"].transform );
			m_item_tab_list.Add( new TabGroup() );
			// view_open and the popup later pick among these children by name through SetTab.
			m_item_tab_list[i].AddTab( m_ui_container[m_item_obj_list[i]]["no_login_status"].transform );
			m_item_tab_list[i].AddTab( m_ui_container[m_item_obj_list[i]]["have_login_status"].transform );
			m_item_tab_list[i].AddTab( m_ui_container[m_item_obj_list[i]]["box_have_opened_status"].transform );
		}
		play_tween = m_trans.GetComponent<UIPlayTween>();
	}

	public override void	view_uninit(Hashtable map)
	{
		base.view_uninit(map);
	}
	private void SetItemScaling(Transform item_trans, bool is_play)
	{
		// The TweenScale is added only on the first call, set to ping-pong between full and 90%
		// size. Later calls only turn it on or off.
		TweenScale scale = item_trans.GetComponent<TweenScale>();
		if(scale == null)
		{
			item_trans.gameObject.AddComponent<TweenScale>();
			scale = item_trans.GetComponent<TweenScale>();
			scale.style = UITweener.Style.PingPong;
			scale.from = new Vector3(1f, 1f, 1f);
			scale.to = new Vector3(0.9f, 0.9f, 0.9f);
			scale.Play();
		}
		scale.enabled = is_play;
		if(!is_play)
		{
			// When stopped, the scale goes back to 1 so the box is not left partly shrunk.
			item_trans.localScale = Vector3.one;
		}
	} 
	public override IEnumerator view_open(Hashtable map)
	{
		m_ui_container[m_trans].active = true;
		// Hides any popup still showing from an earlier opening.
		m_ui_container["item_detail_status_root"].active = false;
		if( play_tween != null )	play_tween.Play(true);

		DateTime dateTime = Util.UnixTimeToDateTime(TimerManager.GameTime());
		m_ui_container["title_lb"].text = DocmData.GetEscLabel( 54000, dateTime.ToString("MMM") +"." );

		m_dailylogin_info = (ConnLoginInfo)map["info"];
		m_ui_container["login_count_desc"].text = DocmData.GetEscLabel( 54001, m_dailylogin_info.m_conn_login_days.ToString() );

		// The loop stops at the shorter list. Items past 25 are ignored, and boxes with no item
		// keep whatever state they had.
		for( int idx = 0; idx < m_dailylogin_info.m_item_list.Count && idx < m_item_obj_list.Count; idx++ )
		{
			ConnLoginItem item = m_dailylogin_info.m_item_list[idx];
			RewardUtil.SetReward( m_ui_container[m_item_obj_list[idx]]["item_icon"].transform, item.m_reward, false, false );
			m_ui_container[m_item_obj_list[idx]]["day_number_lb"].text = ( idx+1 ).ToString();

			switch( item.m_status )
			{
			// Status 0 pulses only when m_type is 1, status 1 always pulses and status 2 stops.
			// The default case sets the tab but leaves the pulse unchanged.
			case 0:
				m_item_tab_list[idx].SetTab( "no_login_status" );
				if(item.m_type == 1)
				{
					SetItemScaling(m_item_obj_list[idx], true);
				}
				else
				{
					SetItemScaling(m_item_obj_list[idx], false);
				}
				break;
			case 1:
				m_item_tab_list[idx].SetTab("have_login_status");
				SetItemScaling(m_item_obj_list[idx], true);
				break;
			case 2:
				m_item_tab_list[idx].SetTab("box_have_opened_status");
				SetItemScaling(m_item_obj_list[idx], false);
				break;
			default:
				m_item_tab_list[idx].SetTab("no_login_status");
				break;
			}
		}

		yield return false;
	}

	public override IEnumerator	view_close(Hashtable map)
	{
		if( play_tween != null )	play_tween.Play(false);
		else						m_ui_container[m_trans].active = false;
		yield return false;
	}

// ==== ClickEvent===============================

	public IEnumerator	view_close_btn(Hashtable map)
	{
		if( play_tween != null )	play_tween.Play(false);
		else						m_ui_container[m_trans].active = false;
		yield return false;
	}
	// 詳細說明
	public IEnumerator view__d_item_giftbox(Hashtable map)
	{
		if( map.ContainsKey( "item_index" ) )
		{
			m_ui_container["item_detail_status_root"].active = true;
			int idx = (int)map["item_index"];

			// Needs view_open to have stored m_dailylogin_info first, and "item_index" to fall
			// within its item list.
			ConnLoginItem item = m_dailylogin_info.m_item_list[idx];
			Reward rwd = m_dailylogin_info.m_item_list[idx].m_reward;
			m_ui_container["item_detail_status_root"]["box_icon"].icon = rwd.m_icon_name;
			m_ui_container["item_detail_status_root"]["item_name_desc"].text = rwd.m_name;
			m_ui_container["item_detail_status_root"]["item_count_desc"].text = "X" + rwd.m_num;

			Vector3 item_pos = m_ui_container[m_item_obj_list[idx]].transform.localPosition;
			Vector3 dialog_offset = new Vector3(offset_x, offset_y, 0);
			Vector3 bg_scale = new Vector3( 1, 1, 1 );
			
			switch( item.m_status )
			{
			case 0:
				m_detail_tabgroup.SetTab( "no_login_status" );
				// Days still needed = m_day_idx − m_conn_login_days. For example, day 7 with 4
				// days logged shows 3.
				m_ui_container["item_detail_status_root"]["no_login_status"]["need_count_lb"].text = DocmData.GetEscLabel(54003 , ( item.m_day_idx - m_dailylogin_info.m_conn_login_days ).ToString()  );
				break;
			case 1:
				m_detail_tabgroup.SetTab( "login_no_get_status" );
				break;
			case 2:
				m_detail_tabgroup.SetTab( "login_have_get_status" );
				break;
			default:
				m_detail_tabgroup.SetTab( "login_no_get_status" );
				break;
			}

			// 如果在最末列 -> 對話框向左畫
			if( (idx % column_num) >= column_num-1 )
			{
				dialog_offset.x *= -1;
				bg_scale.x *= -1;
			}
			
			// 如果在最後兩行 -> 對話框向上畫
			if( (idx / column_num) >= line_num-2 )
			{
				dialog_offset.y *= -1;
				bg_scale.y *= -1;
			}

			m_ui_container["item_detail_status_root"].transform.localPosition = item_pos + dialog_offset;
			m_ui_container["item_detail_status_root"]["dialog"].transform.localScale	= bg_scale;
		}
		yield return false;
	}
}
