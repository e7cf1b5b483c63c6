/*
 * Declares the shared enums and plain data structs that carry game state: reports and their
 * payloads, ranks, quests, resources, research, rewards, servers, players, rally slots and
 * pathfinding callbacks. No struct or enum here declares methods; the structs hold only public
 * fields and a few constants, and copying one copies its fields while List, Dictionary and object
 * fields still point at the same instance. Most status and kind fields are plain int, so comparing
 * them with an enum member needs a cast and any integer fits. Enums mix implicit numbering, which
 * shifts later values when a member is inserted, with pinned explicit values.
 */
using System.Collections.Generic;

public enum PAGE_STATE {
	WAR_PAGE = 0,
	WAR_DETAIL_PAGE,
	HISTORY_PAGE,
}

public enum RANK_CLASS {
	PLAYER_RANK = 0,
	ALLIANCE_RANK,
}

public enum RANK_ACCURATE_STATUS {
	FUZZY = 0,
	ACCURATE,
}

/// <summary>
/// Player kinds run 0 to 6 and alliance kinds start at 100, so each shared kind sits exactly 100
/// above its player counterpart, e.g. PLAYER_TROOPS_KDR 4 and ALLIANCE_TROOPS_KDR 104; the
/// alliance-only kinds take 107 to 109.
/// </summary>
public enum RANK_TYPE {
	PLAYER_CHAMPION = 0,
	PLAYER_FORCE_KILL = 1,
	PLAYER_TROOPS_KILL = 2,
	PLAYER_FORCE = 3,
	PLAYER_TROOPS_KDR = 4,
	PLAYER_BATTLE_WON = 5,
	PLAYER_BWLR = 6,
	ALLIANCE_CHAMPION = 100,
	ALLIANCE_FORCE_KILL = 101,
	ALLIANCE_TROOPS_KILL = 102,
	ALLIANCE_FORCE = 103,
	ALLIANCE_TROOPS_KDR = 104,
	ALLIANCE_BATTLE_WON = 105,
	ALLIANCE_BWLR = 106,
	ALLIANCE_HELP = 107,
	ALLIANCE_FUND = 108,
    ALLIANCE_GIFT_POINT = 109,
};

public enum REPORT_CATEGORY {
	ALL =0,
	OUTGOING,
	INCOMING,
	RESOURCE,
};

/// <summary>
/// Members are implicitly numbered from ATTACK 0, so TOLLAGE is 19; INVILAD is pinned at 100,
/// outside that run, and keeps 100 even when members are appended before it.
/// </summary>
public enum REPORT_DISPLAY_TYPE {
	ATTACK = 0,
	BATTLE,
	TRIBE,
	SCOUT_CITY,
	SCOUT_WILD,
	SCOUT_BATTLE_TRIBE,
	REINFORCE,
	TRANSPORT,
	OCCUPY,
	HERO_FIGHT,
	HERO_COLLECT,
	RALLY_WAR,
	RALLY_REINFORCE,
	HERO_RELEASE,
    HERO_KILLED,
    SCOUT_THRONE,
    HERO_ASSIGN,
    VISIT,
    COLLECT_TAX,
    TOLLAGE,

	INVILAD = 100,
};

public enum REPORT_ENTRY {
	PLAYER = 0,
	ALLIANCE,
};

/// <summary>
/// Every value is explicit and the run is sparse: 10 to 17 and 19 to 23 name no member, so casting
/// such a number gives an unnamed value whose ToString is just the digits.
/// </summary>
public enum REPORT_ICON {
	ATTACK_WIN=1,
	ATTACK_LOSE=2,
	SCOUT = 3,
	BE_SCOUT = 4,
	REINFORCE = 5,
	OCCUPY_TRANSPORT = 6,
	INVALID = 7,
	HERO_RELEASE = 8,
	HERO_KILLED = 9,
    VISIT = 18,
    COLLECT_TAX = 24,
    GET_THRONE_OR_PROVINCE = 25,
    HERO_CAPTIVED = 26,
};

public enum REPORT_MAIL_TAB {
	MAIL = 0,
	REPORT,
};

/// <summary>
/// Codes follow declaration order from WIN 0 to NO_EMBASSY 20, e.g. SELF_PEACETIME is 10; inserting
/// a member mid-list renumbers everything after it, so stored codes keep their meaning only if new
/// members go at the end.
/// </summary>
public enum REPORT_RESULT {
	WIN = 0,
	LOSE,						// war
	TARGET_CHANGE,				// scout
	TARGET_PEACETIME,
	SAME_ALLIANCE,
	DIFF_ALLIANCE,
	TARGET_COLLECTED_OUT,		// for transport
	TARGET_HAS_OCCUPIED,
	TARGET_REINFORCE_FULL,
	TARGET_IS_FRIEND,
	SELF_PEACETIME,
	BE_DISMISSED,
	RECALL,
    TROOP_LIMIT,
    HERO_ESCAPE,
    HERO_RESCUE,
    HERO_RELEASE,
    RALLY_WAR_END,
    NOT_IN_ALLIANCE, //没有联盟
    EXIST_HERO, //已有英雄
    NO_EMBASSY, //没有大使馆
}

public struct ParamItem {
	public string m_param;
	public string m_affix_param;
	public string m_type;
}

/// <summary>
/// m_troop_num and m_troop_force are stored beside m_troop_list rather than computed from it, so
/// they agree only as far as whoever fills the struct keeps them so.
/// </summary>
public struct ParamRallyCityInfo {
	public string m_alnick;
	public bool m_has_hero;
	public HeroBrief m_hero;
	public List<TroopSize> m_troop_list;
	public int m_troop_force;
	public int m_troop_num;
	public int m_uid;
	public string m_name;
}

public struct PlayerItem {
	public int m_id;
	public int m_category;
	public string m_name;
	public bool m_can_use_direct;
	public int m_own;
	public string m_desc;
	public int m_display_order;
	public string m_icon_name;
	public int m_icon_id;
	public int m_icon_type;
}

public enum QUEST_CATEGORY {
	ECONOMY = 0,
	RESEARCH, 
	ARMY,
	WAR,
	OTHER,
}

public enum QUEST_RECOMMEND_TYPE {
	NONE = 0,
	ARM_RECOMMEND,
	ECONOMY_RECOMMEND,
	RESEARCH_RECOMMEND,
	WAR_RECOMMEND,
	OTHER_RECOMMEND,
}

public enum QUEST_STATUS {
	UNAVAILABLE = 0,
	ONGOING,
	FINISHED,
	CLAIMED,
	WAIT_START,
}

/// <summary>
/// Explicit and implicit values are interleaved, and each implicit member takes the previous
/// member's value plus one, not its position: TRAIN_TROOP is 5, INCREASE_PRODUCTION resets to 3,
/// INCREASE_CITY_BASE becomes 4, AK_PLAYER is 6, and the run climbs to POPULATION 14, so
/// TRAIN_CITYWALL at 15 collides with nothing.
/// </summary>
enum QUEST_RELATE_TYPE {
	UPGRADE_BUILDING = 0,
	CONSTRUCT_BUILDING,
	UPGRADE_RESEARCH,
	TRAIN_TROOP = 5,
    TRAIN_CITYWALL = 15,
	INCREASE_PRODUCTION = 3,
	INCREASE_CITY_BASE,
	AK_PLAYER = 6,
	ROB_RESOURCE,
	LEVEL_UP,
	MISC,
	QUEST_NUM,
    BEGIN_TRAIN,
    BEGIN_RESEARCH,
    BEGIN_BUILDING,
	POPULATION,
}

public struct Quest {
	public int m_id;
	public string m_name;
	public int m_status;
	public int m_recommend_order;
	public string m_icon_name;
}

public struct QuestDetail {
	public int m_id;
	public string m_short_desc;
	public string m_desc;
	public int m_status;
    public string m_icon_name;
	public string m_name;
	public int m_relate_id;
	public int  m_objective_value;
	/// <summary>
	/// Like every List field in these structs, m_reward_list is null in default(QuestDetail) until
	/// assigned, so iterating an unfilled instance throws.
	/// </summary>
	public List<Reward> m_reward_list;
    public int m_relate_type;
	public int m_character_id;
    public int m_reward_get_type;
}

public struct ResourceItemBrief {
	public int m_id;
	public string m_name;
	public string m_icon_name;
	public int m_production;
	/// <summary>
	/// m_own is long while m_production, m_upkeep and m_capacity are int, so an expression mixing
	/// them is evaluated as long.
	/// </summary>
	public long m_own;
	public int m_upkeep;
	public int m_capacity;
	public bool m_is_upkeep;
	public long m_bonus_begin_time;
	public long m_bonus_end_time;
	public bool m_in_bonus;
	public bool m_is_unlock;
}
public struct ResourceListBrief {
	public int m_all_population;
	public int m_idle_population;
	public long m_protect_limit;
	/// <summary>
	/// Copying this struct copies the list reference, so both copies edit one shared list; its
	/// elements are structs, so list[i].m_own cannot be assigned directly and an element must be
	/// read, changed and stored back.
	/// </summary>
	public List<ResourceItemBrief> m_resource_list;
}

public struct ResourceProductionBreif {
	public int m_base_id;
	public string m_icon_name;
	public string m_base_name;
	public int m_production;
}
public struct ResourceBuildingBrief {
	public int m_id;
	public bool m_is_upkeep;
	public int m_upkeep;
	public int m_self_production;
	public long m_total_production;
	public float m_total_bonus;
	public int m_total_capacity;
}

public struct ResourceTypeDetail {
	public ResourceItemBrief m_brief;
	public List<Item> m_item_list;
}

public struct ResourceReport {
	public long m_id;
	public long m_time;
	public string m_source_wild_name;
	public int m_source_wild_level;
	public Coord m_target_coord;
	public List<Resource> m_resource_list;
	public int m_result;
	public string m_result_desc;
	public int m_target_server_id;
	public bool m_has_reward;
	/// <summary>
	/// Rewards sit in two separate lists; nothing here merges them or ties m_has_reward to whether
	/// either list is filled.
	/// </summary>
	public List<Reward> m_reward_list;
	public List<Reward> m_extra_reward_list;
}

/// <summary>
/// Nothing in this struct computes m_final_production, m_total_bonus or m_total_bonus_amount from
/// the individual bonus fields, so each holds only what was stored in it.
/// </summary>
public struct ResourceBonusDetail {
	public Resource m_resource_base;
	public int m_base_production;
	public int m_final_production;
	public float m_research_bonus;
	public float m_item_bonus;
	public long m_item_bonus_end_time;
	public float m_total_bonus;
	public long m_total_bonus_amount;
	public float m_hero_bonus;
	public int m_limit_type;
	public float m_knight_bonus;
	public float m_vip_bonus;
    public float m_other_bonus;
}

public struct PlayerLanguageItem {
	public int m_id;
	public int m_status;
	public string m_name;
	public string m_icon_name;
}

public struct PlayerMail {
	public PlayerId m_player_id;
	public bool m_star;
	public string m_playname;
	public int m_cur_page;
	public int m_total_num;
	public int m_unread_num;
	public List<MailChat> m_mail_detail_list;
	public long m_receive_id;
	public bool m_block;
}

public struct SendMail {
	public int m_send_type;
	public List<string> m_user_list;
	public string m_alliance_name;
	public string m_content;
}

public struct ResearchBasic {
	public int m_id;
	public int m_category;
	public int m_level;
	public bool m_need_show_level_buff;
	public string m_name;
	public string m_icon_name;
}

public struct ResearchBrief {
	public int m_id;
	public int m_category;
	public int m_level;
	public int m_top_level;
	public string m_name;
	public string m_short_desc;
	public bool m_is_unlock;
	public string m_icon_name;
	public int m_display_order;
	public bool m_is_researching;
	public long m_end_time;
	public long m_action_id;
}
public enum RESEARCH_CATEGORY {
	ECONOMY = 0,
	FORT, 
	TROOP,
}

/// <summary>
/// Values are explicit research ids with gaps, e.g. nothing between SCOUT 62 and FOUTH_PARTS_SLOT
/// 125; the six soul master ids 130 to 135 and the five special slot ids 142 to 146 are each
/// consecutive.
/// </summary>
public enum RESEARCH_ID {
	SCOUT = 62,
	FOUTH_PARTS_SLOT = 125,
	FIVTH_PARTS_SLOT = 126,
	SIXTH_PARTS_SLOT = 127,
	FIRST_SOUL_MASTER = 130,
	SECOND_SOUL_MASTER = 131,
	THIRD_SOUL_MASTER = 132,
	FOUTH_SOUL_MASTER = 133,
	FIVTH_SOUL_MASTER = 134,
	SIXTH_SOUL_MASTER = 135,
	SOUL_HEAD_SPECIAL_SLOT = 142,
	SOUL_CHEST_SPECIAL_SLOT = 143,
	SOUL_WEAPON_SPECIAL_SLOT = 144,
	SOUL_LEG_SPECIAL_SLOT = 145,
	SOUL_WIDGET_SPECIAL_SLOT = 146,
	HERO_COMBAT_MODE1 = 205,
}

public struct ResearchCategoryBrief {
	public int m_category;
	public string m_desc;
	public bool m_can_research;
	public string m_icon_name;
	public int m_display_order;
	public string m_not_meet_desc;
}

public struct ResearchDetail {
	public int m_id;
	public int m_category;
	public int m_level;
	public int m_next_level;
	public int m_top_level;
	public bool m_need_show_level_buff;
	public float m_cur_level_buff_value;
	public float m_next_level_buff_value;
	public int m_cur_level_bonus_type;
	public int m_next_level_bonus_type;
	public string m_name;
	public string m_short_desc;
	public string m_desc;
	public string m_icon_name;
	public long m_end_time;
	public int m_basic_upgrade_time;
	public int m_upgrade_time;
	public int m_gem_cost;
	public List<Requirement> m_requirement;
	public int m_research_status;
	public bool m_is_unlock;
	public long m_action_id;
	public List<Reward> m_reward_list;
	/// <summary>
	/// m_requirement, m_reward_list and m_buff_list are all null in default(ResearchDetail).
	/// </summary>
	public List<BuffReward> m_buff_list;
};
public enum RESEARCH_PAGE_TYPE {
	RESEARCH_LIST_PAGE = 0,
	RESEARCH_TREE_PAGE,
	RESEARCH_DETAIL_PAGE,
}

public enum SOUL_EQUIP_FORGE_TYPE
{
    FREE = 0,
    MISTERY = 1,
}

public struct SoulEquip {
	public bool m_is_mystery_meeted;
	public long m_effect_time;
	public List<Requirement> m_mystery_require_list;
	public List<EquipBuffBrief> m_buff_list;
	public EquipCost m_mystery_equip_cost;
	public long m_up_effect_time;
}

public struct Resource {
	public int m_id;
	public string m_name;
	public long m_own;
	public string m_icon_name;
	public bool m_is_unlock;
}

/// <summary>
/// Implicit numbering gives GOLD 0 through GEM 5, so each member's position is its id; inserting
/// one changes the ids of all that follow.
/// </summary>
public enum RESOURCE_ID {
	GOLD = 0,
	FOOD,
	WOOD,
	STRONE,
	ORE,
	GEM,
}

public enum REQUIREMENT_STATUS {
	OK = 0,
	LACK_RESOURCE,
	LACK_ITEM,
	LACK_PRECONDITION,
	LACK_SKILL_LEVEL,
}

/// <summary>
/// Numbering starts at 1, so the zero held by a default enum or fresh int field matches no member
/// here.
/// </summary>
public enum REWARD_WINDOW_GET_TYPE {
	OPEN_CHEST = 1,
	COMPOSE,
	DESTROY_EQUIP,
}

public struct RewardShowBrief {
	public int m_show_type;
	public List<Reward> reward_list;
	public Chest m_chest;
	public int m_get_type;
	public int m_chest_num;
}

/// <summary>
/// Declared without an access modifier, this top-level enum is internal, as are QUEST_RELATE_TYPE
/// and REWARD_GET_TYPE, so none of them can appear in the signature of a public member.
/// </summary>
enum REWARD_BIG_ID {
	GEM = 1,
}
/// <summary>
/// Implicit values run ITEM 0 to MONSTER_SKILL_LEVEL 36; GAME_AGES is pinned at 38, leaving 37
/// unnamed, then PLAYER_REG_TIMES is 39, OTHER 100 and END 101.
/// </summary>
public enum REWARD_TYPE {
	ITEM = 0,
	GEM,
	HONOR,
	RESOURCE,
	TROOP,
	EXP,
	POPULATION,
	BUILDING_LEVEL,
	RESEARCH_LEVEL,
	PLAYER_LEVEL,
	AL_GIFT,
    VIP_POINT,
	RATE,
    HAPPYNESS,
	VIP_LV,
    VIP_TIME,
    FORT,
    KNIGHT_EXP, 
    KNIGHT_LV, 
    SPEEDUP_TIME, 
    SPEEDUP_PERCENT, 
    SKILL_LEVEL,
    HERO_LV,
    EQUIP,
    EQUIP_CRYSTAL,
    EQUIP_MATERIAL,
    FUND,
    LOYALTY,
    SKILL_POINT,
    INTEGRATION,
    BUILDING,
    BUILDING_LV_FUNC,
    EQUIP_SOUL,
    EQUIP_PARTS,
    HERO_ENERGY,
    EQUIP_SPECIAL_CRYSTAL,
    MONSTER_SKILL_LEVEL,
    GAME_AGES = 38,
    PLAYER_REG_TIMES,
	OTHER = 100,
	END,
}
public enum REWARD_GET_WAY {
	DRAW = 0,
	ATTACK,
}

enum REWARD_GET_TYPE {
	ALL = 0,
	PART,
	ONLY_ONE,
}

public enum REWARD_GET_STATUS {
	NOT_FINISH = 0,
	FINISHED,
	CLAIMED,
}

/// <summary>
/// m_id is long while m_type, m_num and m_price are int; default(Reward) has m_type 0 and every
/// string null.
/// </summary>
public struct Reward {
	public int m_type;
	public long m_id;
	public int m_num;
	public int m_rate;
	public string m_name;
	public string m_desc;
	public int m_price;
	public string m_icon_name;
	public string m_big_icon_name;
    public int m_dispaly_order;
    public int m_level;
    public string m_quality_icon;
    public int m_purple_price;
}

/// <summary>
/// IS_ENOUGH is an alias, so it and ENOUGH are both 1 and compare equal; converting 1 back to a
/// name may produce either one.
/// </summary>
public enum REQUIRE_STATUS {
	NOT_ENOUGH = 0,
	ENOUGH,
	IS_ENOUGH = ENOUGH,
}


/// <summary>
/// ONE_EQUIP is pinned at 3, so 2 is unnamed and the rest follow on: PARTS is 9, ONE_SP_CRYSTAL 10
/// and SP_CRYSTAL 11.
/// </summary>
public enum RewardResultType {
    ONE_CRYSTAL=0,
    ONE_MATERIAL,
    ONE_EQUIP = 3,
    ONE_SOUL,
    ONE_PARTS,
    CRYSTAL,
    MATERIAL,
    SOUL,
    PARTS,

    ONE_SP_CRYSTAL,
    SP_CRYSTAL,
}

public enum SPIN_TYPE {
	NORMAL = 0,
	ONCE,
	CRAZY,
};

public struct PlayerStatement {
	public int m_task_id;
	public int m_pre_character_id;
	public string m_statement_desc;
}

public struct SelectedMercenaryNeedData
{
    public TroopDetail m_troop_detail;
    public int m_own_purple_coin;
    public List<int> m_train_num_list;
};

public enum ScrollBlockAllignment {
	UPPER =0,
	CENTER = 1,
	LOWER = 2,
};

public enum SCOUT_TROOP_SHOW_TYPE{
	HIDE = 0,
	ROUGH  = 1,
	MAGNITUDE = 2,
	NUMBER = 3,
}

/// <summary>
/// Shares member names with SCOUT_TROOP_SHOW_TYPE but not all values: NUMBER is 2 here and 3 there,
/// so a value cast from one enum to the other changes meaning.
/// </summary>
public enum SCOUT_HERO_SHOW_TYPE {
	HIDE = 0,
	OPTION = 1,
	NUMBER = 2,
}

/// <summary>
/// Values above zero are distinct powers of two, so they can be combined with bitwise OR, e.g.
/// PUSH_CITY | PUSH_MY_WAR gives 10, and each one picked out with AND; PUSH_ALL is 0 and sets no
/// bit.
/// </summary>
public enum PUSH_NOTI_TYPE {
	PUSH_ALL = 0,
	PUSH_CITY = 2 ,
	PUSH_GIFT = 4,
	PUSH_MY_WAR = 8,
	PUSH_RALLY_WAR = 16,
}

public enum SERIES_ID{
	BASE = 1,
	MONSTER = 2,
	SUIT = 3,
}

public struct SeriesBrief {
	public int m_id;
	public string m_name;
	public string m_icon_name;
	public List<int> m_free_type_list;
	public List<int> m_suit_id_list;
	public int m_display_order;
	public List<int> m_sub_series_list;
}

public struct SelectIconItem {
	public int m_id;
	public string m_icon_name;
}

public struct SelfResult
{
    public int m_id;
    public int m_rank;
    public long m_score;
    public int m_sid;
    public string m_world_name;
    public string m_name;
    public string m_al_short_name;
};

	public enum SECOND_BUILDING {
		INACTIVE = 0,
		ACTIVE,
		INSTANT_FINISH,
	}

	/// <summary>
	/// In default(ServerBrief) m_is_valid, m_is_current and m_has_created are false, every number
	/// is 0 and every string null.
	/// </summary>
	public struct ServerBrief {
		public int m_tile_id;
		public Coord m_tile_coord;
		public int m_id;
		public string m_name;
		public string m_language;
		public bool m_is_current;
		public bool m_has_created;
		public long m_open_time;
		public int m_server_status;
		public bool m_is_protected;
		public string m_main_asset;
		public string m_alliance;
		public string m_alliance_short;
		public string m_king;
		public int m_min_lv;
		public int m_max_lv;
		public int m_type;
        public int m_city_heart_type;
        public int m_block_size;
        public int m_alliance_flag_id;
        public int m_al_sid;
        public bool m_is_valid;
	}

	public struct PlayerBrief {
		public int m_user_id;
		public int m_alliance_id;
		public int m_alliance_position_id;
		public string m_user_name;
		public int m_city_pos;
		public long m_force;
		public long m_force_kill;
		public int m_level;
		public int m_svr_id;
		public long m_last_online_time;
		public int m_player_icon_id;
		public string m_player_icon_name;
		public bool m_is_on_line;
		public int m_beg_alliance_id;
		public int m_cur_loyalty;
		public int m_total_loyalty;
	}
	/// <summary>
	/// m_title_list and m_stat_data are references, so a copy of this struct shares them with the
	/// original.
	/// </summary>
	public struct PlayerDetail {
		public int m_user_id;
		public int m_alliance_id;
		public int m_alliance_position_id;
        public int m_beg_alliance_id;
		public string m_user_name;
		public int m_city_pos;
		public string m_alliance_nick_name;
		public string m_alliance_name;
		public long m_force;
		public long m_force_got;
		public long m_force_kill;
		public int m_level;
		public int m_svr_id;
		public int m_exp;
		public int m_level_up_exp;
		public long m_last_online_time;
		public  long m_resource;
		public  long m_resource_point;
		public  long m_reinforce;
		public   long m_reinforce_point;
		public  long m_contribution;
		public int m_share_star;
		public int m_cur_loyalty;
		public int m_daily_loyalty;
		public int m_today_loyalty;
		public int m_total_loyalty;
		public int m_vip_level;
		public int m_vip_point;
		public long m_vip_end_time;
		public string m_user_icon_name;
        public int m_player_icon_id;
        public string m_player_icon_name;
		public string m_hero_name;
		public int m_hero_icon_id;
		public string m_hero_icon_name;
		public int m_hero_status;
		public bool m_is_on_line;
		public int m_age;
		public JSONObject m_equip_json;
		public string m_hero_icon_name_big;
		public int m_remain_point;
		public int m_remain_monster_point;
		public int m_total_point;
		public int m_cur_level_exp;
		public int m_next_level_exp;
		public int m_top_level;
		public List<int> m_title_list;
		public HeroCaptorBrief m_hero_captor_brief;
		public string m_player_desc;
        /// <summary>
        /// Maps an int key to a list of long values; it is null until assigned, so any lookup on a
        /// default instance throws.
        /// </summary>
        public Dictionary<int,List<long>> m_stat_data;
        public int m_newhand_alliance_status;
        public int m_purple_coin_num;
        public bool m_can_invite;
        public int m_kid;
        public int m_hero_plan_id;
	}

	public struct RankPlayerInfo {
		public string m_user_name;
		public int m_force;
		public int m_level;
		public string m_alliance_name;
		public string m_alliance_nick_name;
		public int m_position;
		public int m_uid;
		public int m_aid;
	}


	public struct Rank {
		public int m_rank;
		public int m_user_id;
		public int m_user_level;
		public string m_user_name;
		public string m_user_alliance;
		public string m_user_al_nick_name;
		public int m_user_aid;
		public long m_might;
		public int m_type;
	}

	/// <summary>
	/// Rank is a struct, so m_Champion is held inline and assigning it copies every field.
	/// </summary>
	public struct RankBrief {
		public Rank m_Champion;
		public string m_rank_type_name; 
		public long m_last_refresh_time;
	}

	/// <summary>
	/// m_user_rank is one Rank held inline beside the page list m_rank_list; nothing here ties it
	/// to an entry of that list.
	/// </summary>
	public struct RankDetail {
		public long m_last_refresh_time;
		public string m_rank_type_name;
		public string m_desc;
		public Rank m_user_rank;
		public int m_total_page_num;
		public List<Rank> m_rank_list;
	}


	/// <summary>
	/// These constants mirror SLOT_STATUS as ints, OCCUPY 0 through LIMIT 4, so the int m_status
	/// can be compared without a cast; they are compile-time values and follow any renumbering of
	/// SLOT_STATUS on rebuild.
	/// </summary>
	public struct RallyWarSlot {
		public const int SLOT_STATUS_OCCUPY = (int)SLOT_STATUS.OCCUPY;
		public const int SLOT_STATUS_PRIVATE = (int)SLOT_STATUS.PRIVATE;
		public const int SLOT_STATUS_PUBLIC = (int)SLOT_STATUS.PUBLIC;
		public const int SLOT_STATUS_LOCKED = (int)SLOT_STATUS.LOCK;
		public const int SLOT_STATUS_LIMITED = (int)SLOT_STATUS.LIMIT;
		public long m_uid;
		public long m_action_id;
		public string m_uname;
		public int m_status;
		public int m_display_order;
	}

	public struct ReportBrief {
		public long m_id;
		public int m_type;
		public int m_unread_num;
		public string m_title;
		public long m_time;
		public string m_icon_name;
		public string m_resource_icon;
		public int m_total_num;
		public string m_content;
		public int m_result;
		public string m_result_icon;
	}

	public struct ReportBuff {
		public int m_id;
		public float m_bouns;
		public int m_type;
		public string m_name;
		public string m_icon_name;
	}

	/// <summary>
	/// INVALID is -1 mid-list, so DEFEND must be pinned at 15: left implicit it would become 0 and
	/// equal ATTACK. Before it the run ends at TOLLAGE 14; after it SCOUT_DEFEND is 16 through
	/// COLLECT_FAIL 18.
	/// </summary>
	public enum REPORT_TYPE {
		ATTACK = 0,
		SCOUT,
		TRANSPORT,
		REINFORCE,
		OCCUPY,
		RALLY_WAR,
		RALLY_REINFORCE,
		HERO_RELEASE,
		HERO_KILLED,
		HERO_FIGHT,
		HERO_COLLECT,
		HERO_ASSIGN,
		VISIT,
		COLLECT_TAX,
		TOLLAGE,
		INVALID = -1,
		DEFEND = 15,
		SCOUT_DEFEND,
		COLLECT_SUCCESS,
		COLLECT_FAIL,
	}

	public enum REPORT_TITLE_TYPE {
		REASSIGN = 0,
		BATTLE,
		RELIC,
		INVALID,
	}

/// <summary>
/// Implicit codes run BASE 0 to BROADCAST_GET 31; CHECK_TIMER and NONE are pinned at 1000 and 1001,
/// so members appended before them leave those two unchanged.
/// </summary>
public enum REQUEST_TYPE {
		BASE = 0,
		INIT,
		CONFIG,
		MAIL,
		MAP,
		LAKE,
		UPDATE,
		IAP_PROMOTE,
		CHAT_GET,
		CHAT_SEND,
		EVENT,
		TOKEN_UPDATE,
		LOG,
		BOOKMARK,
		ALLIANCE,
		UPDATE_ASSET_META,
		GET_DATA,
		RALLY_WAR_INFO,
		RALLY_WAR_HISTORY,
		MANOR_INFO,
		SVR_LIST,
		REPORT,
		WORLD_MAP_JAIL,
		PLAYER_INFO,
		ACCOUNT,
		MAP_TASK,
        RANK,
        CB_LOG,
        ALLIANCE_RECOMMEND,
        ADVERTISE,
        TRADE,
        BROADCAST_GET,


		CHECK_TIMER = 1000,
		NONE = 1001,
	}


	public struct ReportDetail {
		/// <summary>
		/// A const of -1 marks an id that names no report; m_id starts at 0 in a default instance,
		/// not at this value, so it must be set explicitly to mean invalid.
		/// </summary>
		public const long INVAILD_ID = -1;
		public long m_id;
		public long m_time;
		public int m_type;
		public string m_illust_icon_name;
		public string m_title;
		public string m_desc;
		public bool m_has_read;

		public int m_category;

		public int m_source_user_id;
		public int m_source_city_id;
		public Coord m_source_coord;
		public int m_source_alliance_id;
		public int m_source_wild_type;
		public int m_source_wild_level;
		public string m_source_user_name;
		public string m_source_city_name;
		public string m_source_alliance_name;
		public string m_source_server_name;
		public int m_source_sever_id;
		public int m_source_kindom_id;
		public int m_target_user_id;
		public int m_target_city_id;
		public Coord m_target_coord;
		public int m_target_alliance_id;
		public int m_target_wild_type;
		public int m_target_wild_level;
		public string m_target_user_name;
		public string m_target_city_name;
		public string m_target_alliance_name;
		public string m_target_server_name;
		public int m_target_server_id;
		public int m_target_kindom_id;
		public float m_distance;
		public bool m_is_self_active;
		public int m_result;

	/// <summary>
	/// Typed as object, so readers must cast to the payload's concrete type; a struct stored here
	/// is boxed, and unboxing returns a copy, so edits to that copy do not reach the stored value.
	/// </summary>
	public object m_param;

		public string m_type_icon_name;
		public string m_self_result_icon_name;
		public string m_al_result_icon_name;

		public int m_unread_num;
		public int m_total_num;

		/// <summary>
		/// Unlike the int codes elsewhere this field is typed as REPORT_DISPLAY_TYPE; its default
		/// is 0, ATTACK, not INVILAD.
		/// </summary>
		public REPORT_DISPLAY_TYPE m_display_type; 
	}

	public struct ReportKnight {
		public int m_id;
		public int m_level;
		public string m_name;
		public string m_icon_name;
		public int m_add_exp;
		public bool m_has_knight;
		public bool m_max_level;
	}
	public struct ReportHero {
		public int m_id;
		public int m_level;
		public string m_name;
		public string m_icon_name;
		public bool m_has_hero;
		public int m_add_exp;
		public bool m_max_level;
	}
	public struct ReportMonster {
		public int m_wild_id;
		public int m_level;
		public int m_defense;
		public string m_icon_name;
		public int m_total_hp;
		public int m_current_hp;
		public int m_loss_hp;
		public float m_loss_hp_percent;
	}

	/// <summary>
	/// Each list has its own count field; nothing here computes m_raw_num or the others from their
	/// lists, so they agree only if the filler keeps them so.
	/// </summary>
	public struct ReportWarTroopsResult {
		public List<TroopSize> m_raw;
		public int m_raw_num;
		public List<TroopSize> m_survive;
		public int m_survive_num;
		public List<TroopSize> m_died;
		public int m_died_num;
		public List<TroopSize> m_wounded;
		public int m_wounded_num;
		public long m_force_diff;
	}

	public struct ReportWarHelper {
		public int m_user_id;
		public string m_name;
		public Coord m_coord;
		public ReportWarTroopsResult m_troop;
		public ReportKnight m_knight;
		public long m_kill_troop_num;
		public long m_kill_fort_num;
	}

	/// <summary>
	/// The four ReportWarTroopsResult fields are nested structs held inline, so assigning one
	/// copies its counts but shares its four lists.
	/// </summary>
	public struct ReportParamAggression {
		public ReportWarTroopsResult m_source_troop_result;
		public ReportWarTroopsResult m_target_troop_result;
		public ReportWarTroopsResult m_attacker_troop_result;
		public ReportWarTroopsResult m_defender_troop_result;
		public List<Resource> m_resource_list;
		public List<Reward> m_reward_list;
		public List<Reward> m_extra_reward_list;
		public List<ReportWarHelper> m_helper_list;
		public List<ReportWarHelper> m_attacker_helper_list;
		public ReportKnight m_source_knight;
		public ReportKnight m_target_knight;
		public ReportHero m_source_hero;
		public ReportHero m_target_hero;
        public bool m_source_hero_status;
        public bool m_target_hero_status;
        public long m_source_troop_num;
        public long m_source_fort_num;
        public long m_target_troop_num;
        public long m_target_fort_num;
    }

	public struct ReportParamVisit {
		public bool m_visit_result;
		public int m_source_reward_num;
		public int m_source_avatar;
		public int m_target_reward_num;
		public int m_target_avatar;
	}

	/// <summary>
	/// Unlike the List&lt;Resource&gt; payloads elsewhere, this list holds bare long amounts with
	/// no id or name beside them.
	/// </summary>
	public struct ReportParamTax {
		public List<long> m_resource_list;
		public long m_king_uid;
		public int m_king_avatar;
		public int m_king_vip_level;
		public int m_king_pos;
		public string m_king_alnick;
		public string m_king_name;
	}

public struct ReportParamCaptorHero
{
    public string m_alnick;
    public string m_name;
    public int m_hero_lv;
    public string m_hero_name;
}

public struct ReportParamPlayerHero
{
    public long m_uid;
    public string m_alnick;
    public string m_name;
}

public struct RallyHistory {
	public string m_icon_name;
	public string m_source_al_nick_name;
	public string m_source_user_name;
	public int m_source_aid;
	public int m_source_wild_type;
	public string m_target_al_nick_name;
	public string m_target_user_name;
	public int m_target_aid;
	public int m_target_wild_type;
	public long m_reprot_id;
	public long m_time;
	public int m_result;
}

public struct RallyFieldBrief {
	public int m_march_count ;
	public int m_troops_num;
	public int m_max_march_size;
	public int m_rally_war_num;
}

	/// <summary>
	/// Only NORMAL uses 0; the others are pinned from 101 to 104, so a default field of this type
	/// reads as NORMAL.
	/// </summary>
	public enum SERVER_MAP_TYPE {
		NORMAL = 0,
		SERVER = 101,
		THRONE = 102,
		ARENA = 103,
		NONE  = 104,
	};

	/// <summary>
	/// Implicit codes run LOCK 0 to REMOVING_OBSTACLE 6, so default(SPACE_STATUS) is LOCK.
	/// </summary>
	public enum SPACE_STATUS {
		LOCK = 0,
		EMPTY,
		BUILDING,
		BUILDED,
		DECONSTRUCTING,
		PREPARE_BUILDING,
		REMOVING_OBSTACLE,

	};
	public enum SCENE_TYPE {
		MAIN = 0,
		WORLD_MAP,
		SERVER_MAP,
    };

    public struct SceneEffectParam
    {
        public string scene_effect_prefab;
        public string camera_effect_prefab;
        public float duration;
    }

	public enum SceneEffectType {
		MAIN_SCENE_EFFECT = 0,
		WORLD_MAP_SCENE_EFFECT,
	}

	/// <summary>
	/// The value is held as object beside a string naming its type; nothing here checks that the
	/// two agree, and a value type placed in m_field_value is boxed.
	/// </summary>
	public struct ScriptFieldsItem {
		public string m_field_name;
		public string m_field_type;
		public object m_field_value;
	}

	public enum SPEEDUP_TYPE {
		FREE_SPEED_UP =0,
		INSTANT_SPEED_UP,
		NO_INSTATNT_SPEED_UP,
	}

	public enum STATUS {
		ATTACKER = 0,
		DEFENDER,
	}

	public enum SKILL_TYPE {
		NORMAL = 0,
		MONSTER,
	}

	public enum SKILL_STATUS {
		NORMAL=0,
		LOCK,
		FULL,
		
	}

	/// <summary>
	/// RallyWarSlot copies these values into its int constants at compile time, so its
	/// SLOT_STATUS_* names follow this order: OCCUPY 0, PRIVATE 1, PUBLIC 2, LOCK 3, LIMIT 4.
	/// </summary>
	public enum SLOT_STATUS {
		OCCUPY = 0,
		PRIVATE,
		PUBLIC,
		LOCK,
		LIMIT,
	}

	/// <summary>
	/// END is 9, one past THRONE and equal to the number of named kinds before it, so it can serve
	/// as an exclusive loop bound.
	/// </summary>
	public enum SVR_WILD_TYPE {
		NORMAL = 0,
		CITY,
		RESOURCE_STATION,
		MONSTER,
		HERO_COLLECT,
		TRIBLE,
		BATTLE,
		PROVINCE,
		THRONE,
		END,
	};

	/// <summary>
	/// U3dObj is bit 0 (1) and NetObj bit 1 (2), so All is 3; testing (value &amp; ObjAmbig.NetObj)
	/// != 0 is true for both NetObj and All.
	/// </summary>
	public enum ObjAmbig {
		None = 0,
		U3dObj = 1 << 0,

		NetObj = 1 << 1,

		All = U3dObj | NetObj,
	}

	public enum PathLog {
		None,
		Normal,
		Heavy,
		InGame,
		OnlyErrors,
	}

	public enum PathState {
		Created = 0,
		PathQueue = 1,
		Processing =2,
		ReturnQueue = 3,
		Returned = 4,
	}


	public enum PathCompleteState {
		NotCalculated = 0,
		Error = 1,
		Complete = 2,
		Partial = 3,
	}

	/// <summary>
	/// Each callback shape takes one object from the Pathfinding namespace, or an AstarPath, and
	/// returns nothing; any method with the matching parameter can be assigned, and several can be
	/// chained with +=.
	/// </summary>
	public delegate void OnPathDelegate ( Pathfinding.Path p );
	public delegate void OnGraphDelegate ( Pathfinding.NavGraph graph );
	public delegate void OnScanDelegate ( AstarPath script );
	public delegate void OnScanStatus ( Pathfinding.Progress progress );

	/// <summary>
	/// END is 6, one past the last of the five members that follow NONE.
	/// </summary>
	public enum PARAM_TYPE {
		NONE = 0,
		I,
		L,
		F,
		D,
		S,
		END,
	}

/// <summary>
/// END is 4, the count of the levels LOW through FULL, so it can bound a loop over them.
/// </summary>
public enum SERVER_STATUS {
	LOW = 0,
	MEDIUM,
	HIGH,
    FULL,
	END,
};
