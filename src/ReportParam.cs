/*
 * Declares value-type containers for battle report data: paged lists of brief and detailed
 * reports, and parameter blocks for player battles, scouting, hero attacks, alliance battles and
 * hero capture handling. A default struct leaves every reference field null, so blocks whose lists
 * must exist get either an Init method or a constructor taking a bool. ResetFlag methods clear
 * only the show flags and leave the data lists as they are.
 */
using UnityEngine;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////
//                        主戰報列表
//////////////////////////////////////////////////////////////
public struct MainReportList
{
	public List<ReportBrief> m_report_brief_list;
	public int m_sum;
	public int m_unread_num;
	public int m_cur_page;
	public long m_update_time;
	/// <summary>
	/// Init must run before Clear. On a default struct the list is null, and Clear would throw
	/// NullReferenceException.
	/// </summary>
	public void Init()
	{
		m_report_brief_list = new List<ReportBrief>();
		m_sum = 0;
		m_unread_num = 0;
		m_cur_page = 0;
		m_update_time = 0;
	}
	/// <summary>
	/// Clear empties the same list instance instead of allocating a new one. Because the struct is
	/// copied by value, clearing a copy still empties the list that the original shares.
	/// </summary>
	public void Clear()
	{
		m_report_brief_list.Clear();
		m_sum = 0;
		m_unread_num = 0;
		m_cur_page = 0;
		m_update_time = 0;
	}
};

//////////////////////////////////////////////////////////////
//                        副戰報列表
//////////////////////////////////////////////////////////////
public struct DetailReportList
{
	public List<ReportDetail> m_report_detail_list;
	public int m_sum;
	public int m_unread_num;
	public int m_cur_page;
	public long m_update_time;
	public void Init()
	{
		m_report_detail_list = new List<ReportDetail>();
		m_sum = 0;
		m_unread_num = 0;
		m_cur_page = 0;
		m_update_time = 0;
	}
	public void Clear()
	{
		m_report_detail_list.Clear();
		m_sum = 0;
		m_unread_num = 0;
		m_cur_page = 0;
		m_update_time = 0;
	}
};

//////////////////////////////////////////////////////////////
//                        玩家 VS 玩家
//////////////////////////////////////////////////////////////
#region
//戰鬥
public struct ReportParamDispatch
{
	public List<TroopSize> m_troop_list;
	public List<Resource> m_resource_list;
	public List<Reward> m_reward_list;
	public List<Reward> m_extra_reward_list;
	public ReportKnight m_knight;
	public ReportHero m_hero;
    /// <summary>
    /// Any value of init gives the same result. The parameter only selects this constructor over
    /// the default one, which would leave every list and report member unset.
    /// </summary>
    public ReportParamDispatch(bool init)
	{
		m_troop_list = new List<TroopSize>();
		m_resource_list = new List<Resource>();
		m_reward_list = new List<Reward>();
		m_extra_reward_list = new List<Reward>();
		m_knight = new ReportKnight();
		m_hero = new ReportHero();
	}
};

//偵查
public struct ReportParamScout
{
	public int m_scout_level;

	/// <summary>
	/// These flags choose which sections of a scout report are shown; ResetFlag sets them all to
	/// off or 0.
	/// </summary>
	public bool m_show_scout_desc;
	public bool m_show_resource;
	public bool m_show_building;
	public bool m_show_research;
	public int m_show_troop_type;		// 0:無 1;trop 2:领土
	public int m_show_citywall_type;	// 0:無 1;trop 2:领土
	public bool m_show_knight;
	public int m_show_hero_type;		// 0:無 1:重傷 2:陣亡
	public bool m_show_hero;
	public int m_show_reinforce_troop;	// 0:無 1;trop 2:领土

	public List<Resource> m_resource_list;
	public List<BuildingBasic> m_building_list;
	public List<ResearchBasic> m_research_list;
	public List<TroopSize> m_target_troop_list;
	public List<TroopSize> m_target_citywall_list;
	public List<ReportKnight> m_knight;
	public ReportHero m_hero;
    public List<ReportBuff> m_buff_list;
	public List<ReportWarHelper> m_helper_list;
	public List<TroopSize> m_reinforce_troop_list;

	/// <summary>
	/// Only the show flags are reset. m_scout_level and all the lists and data fields keep their
	/// values.
	/// </summary>
	public void ResetFlag()
	{
		m_show_scout_desc = false;
		m_show_resource = false;
		m_show_building = false;
		m_show_research = false;
		m_show_hero = false;
		m_show_troop_type = 0;
		m_show_citywall_type = 0;
		m_show_reinforce_troop = 0;
        m_show_knight = false;
        m_show_hero_type = 0;
	}
};

#endregion

//////////////////////////////////////////////////////////////
//                        野蛮人攻击
//////////////////////////////////////////////////////////////
#region

//出征战斗
public struct ReportParamHeroAttack
{
	public bool m_show_attack_reward;
	public bool m_show_extra_reward;
	public bool m_show_combo_effect;
	public bool m_show_hero_maxlevel;
	public bool m_show_next_bonus;

	public ReportHero m_hero;
	public HeroAttackInfo m_hero_attack_info;
	public List<Reward> m_reward_list;
	public List<Reward> m_extra_list;
	/// <summary>
	/// m_cur_bonus and m_next_bonus are not touched by ResetFlag, and neither are the reward lists.
	/// </summary>
	public float m_cur_bonus;
	public float m_next_bonus;
	public ReportMonster m_monster;

	public void ResetFlag()
	{
		m_show_attack_reward = false;
		m_show_hero_maxlevel = false;
		m_show_extra_reward = false;
		m_show_combo_effect = false;
		m_show_next_bonus = false;
	}

};

#endregion

////////////////////////////////////////////////////////////////
////                        联盟战
////////////////////////////////////////////////////////////////
#region

// 联盟战
public struct ReportParamTribeBattle
{
	public ReportWarTroopsResult m_source_troop_result;
	public ReportWarTroopsResult m_defender_troop_result;
	public List<Resource> m_resource_list;
	public List<Reward> m_reward_list;
	public ReportKnight m_source_knight;
	public bool m_show_reward_item;

	/// <summary>
	/// m_show_reward_item is the only flag this block has, so it is the only field reset.
	/// </summary>
	public void ResetFlag()
	{
		m_show_reward_item = false;
	}
};

#endregion

#region 英雄处理
public struct ReportParamHeroDispose
{
	public ReportParamPlayerHero m_captor;
	public ReportParamPlayerHero m_rescue;
	public Dictionary<int, ReportParamCaptorHero> m_hero_hash;
	public bool m_is_self;

	/// <summary>
	/// m_hero_hash starts empty, and m_is_self starts false until the report is parsed.
	/// </summary>
	public ReportParamHeroDispose(bool init)
	{
		m_captor = new ReportParamPlayerHero();
		m_rescue = new ReportParamPlayerHero();
		m_hero_hash = new Dictionary<int, ReportParamCaptorHero>();
		m_is_self = false;
	}
};


#endregion
