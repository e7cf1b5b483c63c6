//-----------------------------------system message-----------------------------

using System;

/// <summary>
/// Buff kinds have explicit numbers from 1 to 213, and END is 500, so a test such as value &gt;
/// BEGIN &amp;&amp; value &lt; END accepts every named kind, including the ones declared after END.
/// It also accepts the unnamed gaps 174, 177–183 and 185. Use Enum.IsDefined where a value must be
/// a real member.
/// </summary>
public enum BUFF_TYPE
{
    /// <summary>
    /// BEGIN is 0 and no buff uses 0, so default(BUFF_TYPE), or an int field that was never
    /// assigned, reads as BEGIN rather than as a real buff.
    /// </summary>
    BEGIN			= 0,

    /// <summary>
    /// The five percent-production members run gold, food, wood, stone, ore at 1–5, and the same
    /// order is used by the capacity block (73–77) and the flat production block (86–90). For
    /// example, ore is 5, 77 and 90, always fourth after gold.
    /// </summary>
    GOLD_PRODUCTION_PERCENT = 1,	//previous production_temp  金矿产量 +X%
    FOOD_PRODUCTION_PERCENT	= 2,	//农场产量 +X%
    WOOD_PRODUCTION_PERCENT	= 3,	//伐木厂产量 +X%
    STON_PRODUCTION_PERCENT	= 4,	//采石厂产量 +X%
    ORE_PRODUCTION_PERCENT	= 5,	//铁矿产量 +X%
    /// <summary>
    /// RESOURCE_CAPACITY (6) and ALL_RESOURCE_CAPACITY (37) are unrelated numbers, as are
    /// RESOURCE_PROTECTION (7) and ALL_RESOURCE_PROTECTION (38), so handling one member of a pair
    /// does not cover the other.
    /// </summary>
    RESOURCE_CAPACITY	= 6,		//资源储量 +X（数值加成）
    RESOURCE_PROTECTION = 7,		//资源保护量 +X（数值加成)
    BUILDING_SPEED_UP_PERCENT = 8,	//建造消耗 +X%

    RESEARCH_SPEED_UP_PERCENT = 9,	//研究消耗 +X%
    SIEGE_ATTACK = 10,		        // previous atk_percent 攻城车 +X%
    SIEGE_LIFE = 11,		        //previous life_percent 攻城员 +X%
    SOWAR_ATTACK = 12,			//previous archer_atk_percent 骑兵  +X%
    SOWAR_LIFE = 13,			//previous archer_life_percent 弓兵 +X%
    INFANTRY_ATTACK = 14,		//previous soldier_atk_percent 步兵攻击 +X%
    INFANTRY_LIFE = 15,			//previous soldier_life_percent 步兵生命 +X%
    REMOTE_ATTACK = 16,			//神箭手 +X%
    REMOTE_LIFE = 17,			//神箭手生命 + X%


    /// <summary>
    /// The sixteen promote members are contiguous from 18 to 33, so the member for troop type n (1
    /// to 16) is (BUFF_TYPE)(17 + n). For example, n = 5 gives 22, PROMOTE_TROOP_TYPE_5, while n =
    /// 17 would land on TROOP_LOAD (34), so n must stay within 1..16.
    /// </summary>
    PROMOTE_TROOP_TYPE_1 = 18,		//根据塔兵的排序，research promote_troop_type_1  se
    PROMOTE_TROOP_TYPE_2 = 19,
    PROMOTE_TROOP_TYPE_3 = 20,
    PROMOTE_TROOP_TYPE_4 = 21,
    PROMOTE_TROOP_TYPE_5 = 22,
    PROMOTE_TROOP_TYPE_6 = 23,
    PROMOTE_TROOP_TYPE_7 = 24,
    PROMOTE_TROOP_TYPE_8 = 25,
    PROMOTE_TROOP_TYPE_9 = 26,
    PROMOTE_TROOP_TYPE_10= 27,
    PROMOTE_TROOP_TYPE_11= 28,
    PROMOTE_TROOP_TYPE_12= 29,
    PROMOTE_TROOP_TYPE_13= 30,
    PROMOTE_TROOP_TYPE_14= 31,
    PROMOTE_TROOP_TYPE_15= 32,
    PROMOTE_TROOP_TYPE_16= 33,		//兵种管理平台设定的兵种数

    TROOP_LOAD			= 34,	//部队负重 +X%
    MARCH_SPEED			= 35,	//部队行军速度 +X%

    ALL_RESOURCE_PRODUCTION_PERCENT = 36,	//所有资源类产量 +X%
    ALL_RESOURCE_CAPACITY			= 37,	//所有资源类储量 +X%
    ALL_RESOURCE_PROTECTION		    = 38,	//所有资源类保护量 +X%

    ALL_TROOP_TRAIN_SPEED		= 39,	//所有兵种训练速度提升 +X%
    ALL_TROOP_TRAIN_COST		= 40,	//所有兵种训练消耗 +X%

    ALL_TROOP_ATTACK		= 41,	//所有兵种攻击 +X%
    ALL_TROOP_LIFE			= 42,	//所有兵种生命 +X%
    ALL_TROOP_UPKEEP		= 43,	//部队维护费用 +X%

    QUEUE_NUM				= 44,	//研究队列 + X
    PEACE_TIME				= 45,	//免战时间延长加速 + X%

    COLLECT_SPEED			= 46,	//previous collect_speedup 命令点强化效果和(/会有上限) +X
    VIP_ACTIVATE			= 47,	//VIP状态
    TROOP_SIZE				= 48,	//带兵量 +X

    /// <summary>
    /// The collect-speed block orders resources food, wood, stone, ore, gold (49–53), unlike the
    /// gold-first blocks. Gold is 53 here but 73 in the capacity block, so one resource offset
    /// cannot index both.
    /// </summary>
    FOOD_COLLECT_SPEED		= 49,	//夺取速度+X% previous food_collect_speed
    WOOD_CLLECT_SPEED		= 50,	//夺取速度+X% previous wood_collect_speed
    STONE_COLLECT_SPEED		= 51,	//夺取速度+X%previous stone_collect_speed
    ORE_COLLECT_SPEED		= 52,	//夺取速度+X% previous ore_collect_speed
    GOLD_COLLECT_SPEED		= 53,	//夺取速度+X% preiovs gold_collect_speed

    BUILD_WALL_SPEED		= 54,	//城墙建造速度+X%
    WALL_ATTACK				= 55,	//城墙攻击 +X%
    WALL_DEFENSE			= 56,	//城墙防御 +X%
    WALL_LIFE					= 57,	//城墙生命力 +X%
    SIEGE_DEFENSE				= 58,	//攻城车防御 +X%
    SOWAR_DEFENSE				= 59,	//骑兵防御 +X%
    REMOTE_DEFENSE				= 60,	//弓兵防御 +X
    INFANTRY_DEFENSE				= 61,	//步兵防御 +X%
    ALL_TROOP_DEFENSE				= 62,	//兵种防御 +X%
    ASSIGN_QUEUE_NUM				= 63,	//派遣部队上限 +X
    EACH_TROOP_SIZE					= 64,	//单次派遣部队上限
    REINFORCE_QUEUE_NUM					= 65,	//协防队列 + X
    REINFORCE_SPEED_UP_PERCENT					= 66,	//协防速度 + X%
    /// <summary>
    /// Protection for food, wood, stone and ore is contiguous at 67–70, but gold protection sits
    /// apart as GOLD_PROTECTION at 99, so a loop over 67–70 never reaches gold.
    /// </summary>
    FOOD_PROTECTION					= 67,  //食物免战保护量
    WOOD_PROTECTION= 68,
    STONE_PROTECTION= 69,
    ORE_PROTECTION= 70,
    POPULATION_CAPICATY   = 71,  // 人口上限+X%
    HOSPITAL_CAPICATY = 72,  // 医院人口上限
    GOLD_CAPICATY = 73,  // 金币储量上限+X%
    FOOD_CAPICATY = 74,   // 食物储量上限+X%
    WOOD_CAPICATY = 75,  // 木材储量上限+X%
    STONE_CAPICATY= 76,//  石矿储量上限+X%
    ORE_CAPICATY= 77,  // 铁矿储量上限+X%
    REDUCE_ALTER_RESOURCE= 78,  // 转职消耗资源减少 +X%
    REDUCE_ALTER_GEM= 79,  // 转职消耗钻石减少 +X%
    HERO_NUM= 80,  // 英雄容量 +X
    OUT_CITY_BLOCK= 81,  // 城外科技\地块开启等级-X
    IN_CITY_BLOCK= 82,  // 城内建筑\地块开启等级-X
    REDUCE_TRANSPORT_RATE= 83,  // 运输过程损失资源减少+X%
    ADD_FORCE= 84,  // 战斗力 +X
    WALL_CAPICATY= 85,
    /// <summary>
    /// GOLD_PRODUCTION through ORE_PRODUCTION (86–90) are separate values from the
    /// *_PRODUCTION_PERCENT members at 1–5, so a case for one never matches the other.
    /// </summary>
    GOLD_PRODUCTION= 86,
    FOOD_PRODUCTION= 87,
    WOOD_PRODUCTION= 88,
    STRON_PRODUCTION= 89,
    ORE_PRODUCTION= 90,
    FREE_INSTANT_FINISH_TIME=91,   //在限定时间内免费的完成建造、治疗、训练、锻造
    ALLIANCE_HELP_NUM = 92,//联盟帮助次数
    DAILY_QUEST_NUM = 93,//每日任务数量 +X
    ALLIANCE_NUM = 94,//战术数量
    VIP_QUEST_NUM = 95,//武魂试炼次数
    AUTO_FINISH_DAILY = 96,//在线时长每日任务自动完成且提升领取数量
    AUTO_FINISH_ALLIANCE = 97,//自动完成提升领取数
    UPGRADE_EQUIP_SPEED = 98, // 装备强化速度+X%
    GOLD_PROTECTION    = 99,   // 金币保护上限 +X%

    ASSIGN_TROOP_TOTAL_SIZE = 100,//单城派出去的总兵量(城内城外所有屯驻及出征的兵，除采集、攻城兵外）
    CAN_REFINFORCE_TROOP_TOTAL_SIZE = 101,//可驻扎的总兵量
    TROOP_TRAINING_QUEUE_NUM = 102,//城内兵队列数
    TROOP_HEALING_QUEUE_NUM = 103,//城内治疗中兵队列数
    FORT_TRAINING_QUEUE_NUM = 104,//箭塔兵队列数
    TRANSPORT_LIMIT = 105,//运输
    SECOND_BUILD = 106,//第二座主城的建造列队，队列属性同建筑建造队列

    FORT_HOSPITAL_CAPICATY = 107,
    DEFNESE_TROOP_SIZE = 108,

    UNLOCK_BLOCK_LIMIT = 109,
    MARCH_QUEUE_SIZE = 110,
    INFANTRY_TRAIN_SPEED = 111,
    REMOTE_TRAIN_SPEED = 112,
    SOWAR_TRAIN_SPEED = 113,
    SIEGE_TRAIN_SPEED = 114,

    INFANTRY_POPULATION = 115,
    REMOTE_POPULATION = 116,
    SOWAR_POPULATION = 117,
    SIEGE_POPULATION = 118,

    OBSTACLE_LEVEL = 119,//清除障碍等级 - X

    HERO_ATTACK = 120,
    HERO_CRIT = 121,
    MONSTER_DEFENSE_DOWN = 122,

    HERO_MARCH_TIME = 123,

    HERO_COLLECT = 124,
    HERO_COMBO = 125,
    HERO_STAMINA_RECOVER = 126,
    HERO_STAMINA_USE = 127,
    HERO_STAMINA_LIMIT = 128,
    JAIL_LIMIT = 129,
    RALLY_WAR_SIZE = 130,
    EXECUTE_TIME = 131,

    INFANTRY_TRAIN_SPEED_ONLY = 132,
    INFANTRY_HEAL_SPEED_ONLY = 133,
    INFANTRY_MARCH_SPEED_ONLY = 134,

    REMOTE_TRAIN_SPEED_ONLY = 135,
    REMOTE_HEAL_SPEED_ONLY = 136,
    REMOTE_MARCH_SPEED_ONLY = 137,

    SOWAR_TRAIN_SPEED_ONLY = 138,
    SOWAR_HEAL_SPEED_ONLY = 139,
    SOWAR_MARCH_SPEED_ONLY = 140,

    SIEGE_TRAIN_SPEED_ONLY = 141,
    SIEGE_HEAL_SPEED_ONLY = 142,
    SIEGE_MARCH_SPEED_ONLY = 143,

    SRATEGIC_INFANTRY_ATTACK = 144,
    SRATEGIC_INFANTRY_DEFENSE = 145,
    SRATEGIC_INFANTRY_LIFE = 146,

    SRATEGIC_REMOTE_ATTACK = 147,
    SRATEGIC_REMOTE_DEFENSE = 148,
    SRATEGIC_REMOTE_LIFE = 149,

    SRATEGIC_SOWAR_ATTACK = 150,
    SRATEGIC_SOWAR_DEFENSE = 151,
    SRATEGIC_SOWAR_LIFE = 152,

    FORT_HEAL_SPEED = 153,

    HERO_LEAD_TROOP_ATTACK = 154,
    HERO_LEAD_TROOP_DEFENSE = 155,
    HERO_LEAD_TROOP_LIFE = 156,

    EQUIPMENT_CRAFT_SPEED = 157,
    EQUIPMENT_CRAFT_COST = 158,
    CORE_GATHERING_RATE = 159,
    PARTS_GATHERING_RATE = 160,
    MATERIAL_GATHERING_RATE = 161,
    CRYSTAL_GATHERING_RATE = 162,

    CORE_EQUIPMENT_DURATION = 163,
    CORE_EQUIPMENT_LUCK = 164,

    RALLY_WAR_SPEED = 165,
    RALLY_WAR_INFANTRY_SPEED = 166,
    RALLY_WAR_REMOTE_SPEED = 167,
    RALLY_WAR_SOWAR_SPEED =168,
    RALLY_WAR_SIEGE_SPEED = 169,

    FORT_QUEUE_NUM = 170,
    THRONE_BUFF = 171,
    PROVINCE_BUFF = 172,
    CITY_OTHER_BLOCK = 173,

    TRADE_QUEUE_NUM_MEANWHILE = 175,
    MARKET_REQUEST_RESOURCE = 176,
    EX_HERO_SKILL_POINT = 184,
    // Tier 4和5兵种节约值
    TIER_4_GRD_TRAIN_TIME_SAVE = 186,  // 4级步兵优化后-X秒（制作与救治时间降低X%，配置形式为固定秒）
    /// <summary>
    /// Train-time saves for tier 4 take 186–188 and cost saves for tiers 4 and 5 take 189–194. The
    /// tier 5 train-time members are declared after END as 211–213, away from this block.
    /// </summary>
    TIER_4_RAN_TRAIN_TIME_SAVE = 187,  // 4级弓手优化后-X秒（制作与救治时间降低X%，配置形式为固定秒）
    TIER_4_CAV_TRAIN_TIME_SAVE = 188,  // 4级骑兵优化后-X秒（制作与救治时间降低X%，配置形式为固定秒）
    TIER_4_GRD_TRAIN_COST_SAVE = 189,  // 4级步兵优化后降低X%
    TIER_4_RAN_TRAIN_COST_SAVE = 190,  // 4级弓手优化后降低X%
    TIER_4_CAV_TRAIN_COST_SAVE = 191,  // 4级骑兵优化后降低X%
    TIER_5_GRD_TRAIN_COST_SAVE = 192,  // 5级步兵优化后降低X%
    TIER_5_RAN_TRAIN_COST_SAVE = 193,  // 5级弓手优化后降低X%
    TIER_5_CAV_TRAIN_COST_SAVE = 194,  // 5级骑兵优化后降低X%

    TIER_4_GRD_FOR_STRATEGY_TRAIN_TIME_SAVE = 195,  // 4级塔步兵优化后-X秒（制作与救治时间降低X%，配置形式为固定秒）
    TIER_4_RAN_FOR_STRATEGY_TRAIN_TIME_SAVE = 196,  // 4级塔弓手优化后-X秒（制作与救治时间降低X%，配置形式为固定秒）
    TIER_4_CAV_FOR_STRATEGY_TRAIN_TIME_SAVE = 197,  // 4级塔骑兵优化后-X秒（制作与救治时间降低X%，配置形式为固定秒）
    TIER_4_GRD_FOR_STRATEGY_TRAIN_COST_SAVE = 198,  // 4级塔步兵优化后降低X%
    TIER_4_RAN_FOR_STRATEGY_TRAIN_COST_SAVE = 199,  // 4级塔弓手优化后降低X%
    TIER_4_CAV_FOR_STRATEGY_TRAIN_COST_SAVE = 200,  // 4级塔骑兵骑兵优化后降低X%

    KVK_MOVE_END_TIME = 201,    // KVK 移城截止时间
    RALLYWAR_REINFORCE_SPEED_UP = 202,      // 战斗集结队伍支援速度
    RALLYWAR_SPEED_UP = 203,			    // 	战斗集结队伍行军速度
    OCCUPY_SPEED_UP = 204,                  // 据点占领速度
    ATTACK_SPEED_UP = 205,                  // 据点攻击速度
    TRANSPORT_SPEED_UP = 206,               // 运输速度
    HERO_PLAN_NUM			            = 207,   // 英雄方案数 +X
    /// <summary>
    /// END = 500 is declared in the middle of the list, and the members after it keep their own
    /// explicit numbers. END is therefore neither the last member declared nor a count. The largest
    /// named value is 213, so anything sized or bounded by END still covers every member.
    /// </summary>
    END				                = 500,
    /// <summary>
    /// Each of these names is an alias that shares the number of an earlier member. A switch cannot
    /// list both an alias and its original as case labels, because duplicate case values do not
    /// compile. ToString or Enum.GetName on such a value may return either name.
    /// </summary>
    GOLD_BONUS = GOLD_PRODUCTION_PERCENT,
    FOOD_BONUS = FOOD_PRODUCTION_PERCENT,
    WOOD_BONUS = WOOD_PRODUCTION_PERCENT,
    MINE_BONUS = STON_PRODUCTION_PERCENT,
    ELEC_BONUS = ORE_PRODUCTION_PERCENT,
    ALL_PRODUCTION_BONUS = ALL_RESOURCE_PRODUCTION_PERCENT,
    HOS_TROOPS_RESERVE = HOSPITAL_CAPICATY,
    ALL_TROOPS_TRAIN_SPEED = ALL_TROOP_TRAIN_SPEED,
    ADD_ALL_PEOPLE_CAPACITY = POPULATION_CAPICATY,
    INF_TRAIN_TIME_T4_TROOPS = TIER_4_GRD_TRAIN_TIME_SAVE,
    ARC_TRAIN_TIME_T4_TROOPS = TIER_4_RAN_TRAIN_TIME_SAVE,
    CAV_TRAIN_TIME_T4_TROOPS = TIER_4_CAV_TRAIN_TIME_SAVE,
    /// <summary>
    /// 208–213 continue the numbering after HERO_PLAN_NUM (207) even though they are declared after
    /// END and the aliases.
    /// </summary>
    ADD_PEOPLE_BONUS_FOR_ALL_HOUSES = 208,
    ADD_PEOPLE_BONUS_FOR_ONE_HOUSE = 209,
    ADD_PEOPLE_CAPACITY_FOR_ONE_HOUSE = 210,
    INF_TRAIN_TIME_T5_TROOPS = 211,
    ARC_TRAIN_TIME_T5_TROOPS = 212,
    CAV_TRAIN_TIME_T5_TROOPS = 213,
};

/// <summary>
/// Function types fall into three numeric bands: 0–24, then 101–105 for the stone, tree-root, tree,
/// stone-group and grove kinds, then 201 for SPECIAL. A band can be chosen by comparing the value
/// with 101 and 201.
/// </summary>
public enum BUILDING_FUNCTION_TYPE
{
    CASTLE				= 0,
    FORT					= 1,
    RESEARCH			= 2,
    KNIGHT_HALL			= 3,
    CONSULATE			= 4,
    WAREHOUSE			= 5,
    RALLY_FIELD			= 6,
    WATCH_TOWER			= 7,
    BLACKSMITH			= 8,
    JAIL				= 9,
    MARKETPLACE			= 10,
    ALTAR				= 11,
    HOUSE				= 12,
    MILITARY_CAMP		= 13,
    HOSPITAL			= 14,
    FARM				= 15,
    LUMBERMILL			= 16,
    QUARRY				= 17,
    MINE				= 18,
    CAMP_INF			= 19,
    CAMP_ARC			= 20,
    CAMP_CAV			= 21,
    CAMP_SIE			= 22,
    HOTEL 				= 23,

    HELP				= 24, //帮助使用

    STONE				= 101,
    TREE_ROOT 			= 102,
    TREE				= 103,
    STONE_GROUP 		= 104,
    GROVE				= 105,
    SPECIAL				= 201,
    /// <summary>
    /// GOVERNMENT_HALL is a second name for CASTLE (0), with the same switch and ToString limits as
    /// the BUFF_TYPE aliases.
    /// </summary>
    GOVERNMENT_HALL = CASTLE,
};

/// <summary>
/// Ids are grouped per building with one member per tier suffix, in the order STONE, TOOL, BRONZE,
/// IRON. Not every building has every tier: WAREHOUSE starts at TOOL (8), QUARRY at BRONZE (18) and
/// MINE has only IRON (20). Adding a tier offset to a base id therefore only works inside a group
/// that lists that tier.
/// </summary>
public enum BUILDING_ID
{
    CASTLE_STONE = 0,		//石头城堡
    CASTLE_TOOL	= 1,
    CASTLE_BRONZE = 2,
    CASTLE_IRON = 3,

    HOUSE_STONE = 4,		//石头房子
    HOUSE_TOOL = 5,
    HOUSE_BRONZE = 6,
    HOUSE_IRON = 7,

    WAREHOUSE_TOOL = 8,
    WAREHOUSE_BRONZE = 9,
    WAREHOUSE_IRON = 10,

    FARM_STONE = 11,		//农场(玉米地)
    FARM_TOOL = 12,
    FARM_BRONZE = 13,
    FARM_IRON = 14,

    LUMBERMILL_TOOL = 15, // 伐木厂
    LUMBERMILL_BRONZE = 16,
    LUMBERMILL_IRON = 17,

    QUARRY_BRONZE = 18,  // 采石场
    QUARRY_IRON = 19,

    MINE_IRON = 20, // 金矿

    CAMP_INF_STONE = 21,  // 营帐(步兵)
    CAMP_INF_TOOL = 22,
    CAMP_INF_BRONZE = 23,
    CAMP_INF_IRON = 24,

    /// <summary>
    /// CAMP_ARC, CAMP_CAV and CAMP_SIE have one id each with no tier suffix, unlike the four
    /// CAMP_INF ids at 21–24.
    /// </summary>
    CAMP_ARC = 25,        // 兽栏
    CAMP_CAV = 26,        // 骑兵帐
    CAMP_SIE = 27,        // 攻城帐

    MARKET_BRONZE = 28,    // 集市
    MARKET_IRON = 29,

    RALLY_FIELD_BRONZE = 30,    // 校场
    RALLY_FIELD_IRON = 31,

    KNIGHT_HALL_BRONZE = 32,    // 骑士馆
    KNIGHT_HALL_IRON = 33,

    CONSULATE_BRONZE = 34,  // 行辕
    CONSULATE_IRON = 35,

    DEFENSE_TOOL = 36, // 箭塔
    DEFENSE_BRONZE = 37,
    DEFENSE_IRON = 38,

    WATCH_TOWER = 39,  // 城墙

    HOTEL = 40,  // 宾馆

    BLACKSMITH = 41,  // 铁匠铺

    ALTAR = 42,   // 神庙

    HOSPITAL = 43,  // 医院

    RESEARCH = 44,  // 学院

    HELP = 45 ,// 帮助箭头

    /// <summary>
    /// Ids 46–58 list two or three numbered variants per obstacle kind. They match the
    /// BUILDING_FUNCTION_TYPE obstacle kinds by name only and use different numbers: STONE_ONE is
    /// 46 while BUILDING_FUNCTION_TYPE.STONE is 101. Casting a value from one enum to the other
    /// gives a different member.
    /// </summary>
    STONE_ONE = 46,        //石头,只用来替换通过UID管理控制
    STONE_TWO = 47,        //石头,只用来替换通过UID管理控制

    TREE_ROOT_ONE = 48,    //树根,只用来替换通过UID管理控制
    TREE_ROOT_TWO = 49,    //树根,只用来替换通过UID管理控制

    TREE_ONE = 50,          //树,只用来替换通过UID管理控制
    TREE_TWO = 51,          //树,只用来替换通过UID管理控制
    TREE_THREE = 52,        //树,只用来替换通过UID管理控制

    STONE_GROUP_ONE = 53,        //石头ID,树桩只用来替换通过UID管理控制
    STONE_GROUP_TWO = 54,        //石头ID,树桩只用来替换通过UID管理控制
    STONE_GROUP_THREE = 55,        //石头ID,树桩只用来替换通过UID管理控制

    GROVE_ONE = 56,          //树丛ID,树丛只用来替换通过UID管理控制
    GROVE_TWO = 57,          //树丛ID,树丛只用来替换通过UID管理控制
    GROVE_THREE = 58,     //树从

    /// <summary>
    /// JAIL and MYSTERY_SHOP come after the obstacle block at 59 and 60, so a test like id &gt;= 46
    /// also catches these two.
    /// </summary>
    JAIL = 59,     //监狱
    MYSTERY_SHOP = 60, //商城
};

/// <summary>
/// BUILDING is 0, which is also the value of an unset BUILDING_TYPE field.
/// </summary>
public enum BUILDING_TYPE
{
    BUILDING = 0,
    OBSTACLE = 1,
};

public struct BaseDetail
{
    public int m_id;
    public BaseBasic m_base;
    public int m_protect_status;
}

/// <summary>
/// The constants form groups that reuse the same small numbers: NONE, MIDDLE and BOTTON are 0, 1
/// and 2; BUILDING_LIST and TRAIN are 1 and 2; RES is also 2. Comparing a field with a constant
/// from the wrong group compiles and can still match. Action constants take their values from
/// BASE_GUIDE_ACTION_TYPE members whose names differ from theirs, for example SHOW_ARROW is
/// CLICK_OBJ_BY_ID, so read the right-hand member to know the real value.
/// </summary>
public struct BaseGuideStep
{
    /// <summary>
    /// INVALID uses INVAILD_ACTION_TYPE, which is declared further down. C# lets a constant refer
    /// to one declared later in the same type, so both are -1.
    /// </summary>
    public const int INVALID = INVAILD_ACTION_TYPE;
    public const int BUTTON_CLICK = (int)BASE_GUIDE_ACTION_TYPE.CLICK_OBJ;
    public const int SHOW_ARROW = (int)BASE_GUIDE_ACTION_TYPE.CLICK_OBJ_BY_ID;
    public const int BUTTON_CLICK_WITH_CAPTION = (int)BASE_GUIDE_ACTION_TYPE.CLICK_OBJ_BY_GUIDE_TYPE;
    public const int SET_CAMERA_MOVE = (int)BASE_GUIDE_ACTION_TYPE.MOVE_CAMERA;
    public const int ASSITANT_MOVE = (int)BASE_GUIDE_ACTION_TYPE.MOVE_CAMERA_BY_GUIDE_TYPE;
    public const int SHOW_NEW_HAND_ARROW = (int)BASE_GUIDE_ACTION_TYPE.SHOW_CAPTION;
    public const int SET_ASSITANT_MOVE = (int)BASE_GUIDE_ACTION_TYPE.MOVE_SCROLL_CAMERA;
    public const int SET_SCROLL_PANEL = (int)BASE_GUIDE_ACTION_TYPE.MOVE_SCROLL_PANEL;
    public const int SWITCH_TO_WORLD_MAP = (int)BASE_GUIDE_ACTION_TYPE.SWITCH_TO_WORLD_MAP;
    public const int MAIN_CITY = (int)GUIDESCENETYPE.MAINSCENE;
    public const int WORLD_MAP = (int)GUIDESCENETYPE.WORLDMAP;
    public const int RES = 2;
    public const int NONE = 0;
    public const int MIDDLE = 1;
    public const int BOTTON = 2;
    public const int MAIN = (int)GUIDEBASE.MAINBASE;
    public const int BUILDING_LIST = 1;
    public const int TRAIN = 2;
    public const int INVAILD_ACTION_TYPE = -1;
    /// <summary>
    /// In default(BaseGuideStep) or new BaseGuideStep(), m_action_type is 0, not INVALID (-1). A
    /// step only holds INVALID when code assigns it explicitly. The string fields start null and
    /// the bool fields start false.
    /// </summary>
    public int		m_action_type;
    public int 		m_scene_type;
    public int		m_base_id;
    public string	m_target_click_obj;
    public string	m_sub_target_click_obj;
    public bool		m_force_check;
    public string	m_camera;
    public string 	m_scroll_camera_name;
    public float	m_scroll_camera_pos;
    public int 		m_srcoll_camera_direction;
    public bool		m_black_layer;
    public int		m_label_id;
    public string	m_people_icon_name;
    public int 		m_caption_status;
    public int 		m_click_button_type;
    public string	m_param;
    public string	m_msg_recev_obj;
    public int 		m_arrow_direction;
    public bool		m_show_arrow;
};

public struct BaseQuestGuide
{
    public int m_quest_guide_type;
    public int m_target_id;
    public int m_level_up_type;
    public int m_target_num;
    public int m_target_level;
}

public struct BasicSpaceInfo
{
    public int m_id;
    public int m_building_id;
    public int m_building_level;
};

public struct BlackListBrief
{
    public int m_uid;
    public string m_player_name;
    public string m_player_icon_name;
    public long m_add_time;
};

public struct BlockParam
{
    public int m_start_item_idx;
    public int m_item_num;
    public float m_interval;
    public float m_size;
    public ScrollBlockAllignment m_allignment;  
}

public struct BookmarkBrief
{
    public long m_id;
    public string m_name;
    public int m_pos;
    public Coord m_coord;
    public int m_type;
    public long m_time;
    public bool m_editable;
    public string m_icon_name;
    public int m_sid;
};

/// <summary>
/// Copying this struct, like any struct here that holds a List, copies the list reference. Changes
/// made to m_star_list or m_reward_list through one copy appear in every copy, while the int fields
/// are copied by value.
/// </summary>
public struct BountyBrief
{
    public int m_cur_star;
	public int m_total_star;
	public System.Collections.Generic.List<int> m_star_list;
    public int m_cur_stage;

    // only used for star is full, it has bad performance design
    public System.Collections.Generic.List<Reward> m_reward_list;
};

public struct BountyReward
{
    public int m_status;
    public Reward m_reward;
};


//---------------------------buff--------------------------
public struct BuffBasic
{
    public int m_buff_id;
    public string m_buff_name;
    public int m_buff_bound;
    public int m_buff_bound_type;
};

public struct BuffInfoBrief
{
    public int m_id;
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    public bool m_in_bonus;
    public long m_end_time;
    public long m_time_total;
    public int m_bonus;
    public int m_display_order;
    public int m_bound_type;
    public System.Collections.Generic.List<int> m_function_list;
    public bool m_show_detail;
    public bool m_is_manor;
};

public struct BuffReward
{

    public int m_id;
    public int m_type;
    public int m_val;
    /// <summary>
    /// m_val and m_display_val are independent fields of different types; nothing in the struct
    /// derives one from the other.
    /// </summary>
    public float m_display_val;
    public int m_category;
    public string m_name;
    public string m_icon_name;
    public int m_display_order;
    public bool m_is_display;
};



public struct BuffinfoDetail
{
    public BuffInfoBrief m_brief;
    public System.Collections.Generic.List<Item> m_item_list;
    public bool m_is_show_alliance;
};

public struct BuildingAbout
{
    public int m_id;
    public int m_level;
    public int m_own;
    public string m_name;
    public bool m_without_level;
};

public struct BuildingAttribute
{
    public int  m_id;
    public int m_display_order;
    /// <summary>
    /// m_can_multiple and m_can_deconstruct store their flag as int, while m_without_level in the
    /// same struct is a real bool, so values cannot move between the two kinds without a
    /// conversion.
    /// </summary>
    public int m_can_multiple; //（boolean）
    public int m_can_deconstruct; //（boolean）
    public int m_area_type;
    public int m_function_type;
    public int m_icon_id;
    public int m_in_used;
    public int m_changed_to;
    public int m_size;
    public  int m_type;
    public System.Collections.Generic.List<string> m_icon_list;
    public int m_age;
    public int m_top_level;
    public bool m_without_level;
};

public struct BuildingBasic
{
    public int m_id;
    public int m_level;
    public int m_pos;
    public int m_top_level;
    public string m_name;
    public string m_icon_name;
    public string m_extra_str;              // optional
};

public struct BuildingBrief
{
    public int m_id;
    public string m_name;
    public string m_short_desc;
    public bool m_can_build;
    public bool m_recommend;
    public string m_icon_name;
    public int m_display_order;
    public int m_area_type;
    public int m_own;
};

public struct BuildingDetail
{
    public int m_id;                            //building 的全局id
    public string m_name;                       //building 的名字
    public string m_desc;
    public int m_level;                         //当前building所处等级
    /// <summary>
    /// A default BuildingDetail has m_next_level 0, not -1, so a struct that was never filled does
    /// not read as being at the top level.
    /// </summary>
    public int m_next_level;                    //下一level的id，如果为-1则表示已经达到最大的等级
    public int m_top_level;
    public long m_end_time;                      //对应事件的结束时间
    public int m_basic_build_time;
    public int m_build_time;                    //解读m_end_time获取的剩下的building时间
    public int m_remove_time;                   //解决building需要的时间
    public int m_building_gem_cost;                      //解决building
    public System.Collections.Generic.List < Requirement> m_requirement;     //获得building的条件
    public int m_build_status;                  //对应事件当前的状态，开始建造，中间（不可操控）， 建造完成，开始加速成为建造完成
    public bool m_can_remove;                  //是否可以移除
    public string m_icon_name;
    public long m_action_id;
    public int m_pos_id;

    public System.Collections.Generic.List<Reward> m_reward_list;
    public System.Collections.Generic.List<BuffReward> m_buff_list;
    public int m_area_type;
    public int m_type;
    public int m_function_type;
    public int m_unblock_num;
    public int m_unblock_limit;
};

public enum CAPTIONSTATUS
{
    /// <summary>
    /// Only CLOSE is numbered explicitly; SHOWARROWSTYLE and SHOWOKSTYLE follow as 1 and 2.
    /// </summary>
    CLOSE = 0,
    SHOWARROWSTYLE,											// just show the caption				
    SHOWOKSTYLE,											// show the OK button
};

public enum CHAT_BROCAST_TYPE
{
    /// <summary>
    /// BEGIN takes the implicit value 0 and AL_MEMBER_JOIN is explicitly 0 as well, so the two
    /// names share 0. Numbering then runs AL_MEMBER_LEAVE 1, AL_MEMBER_KICK 2 and END 3, so a loop
    /// from BEGIN up to END visits three values.
    /// </summary>
    BEGIN,
    AL_MEMBER_JOIN = 0,
    AL_MEMBER_LEAVE,                //离开盟，被踢
    AL_MEMBER_KICK,

    END
};

public enum CHAT_CATEGORY
{
    WORLD = 0,
    ALLIANCE,
};
/// <summary>
/// With no access modifier, this enum is internal to its assembly; the same holds for CITY_STATUS
/// and ENUM_GAMECENTER_OPERATOR.
/// </summary>
enum CHAT_POP_TYPE
{
    SELF_ALLIANCE_TYPE = 0,
    OTHER_TYPE,
}
/// <summary>
/// Numbering starts at ITEM = 1 and runs to MONSTER_MATTER = 7, so default(CHEST_TYPE), which is 0,
/// has no name.
/// </summary>
public enum CHEST_TYPE
{
    ITEM = 1,
    MATERAIL,
    CRYSTAL,
    EQUIPMENT,
    SOUL,
    PARTS,
    MONSTER_MATTER
};

/// <summary>
/// Most members are single bits (1, 2, 4, 8, 16, 64, 128, 512, 1024), so one status value can hold
/// several of them and is tested with &amp;. For example, 1 | 64 = 65 is AVOID_WAR together with
/// IN_WAR. END is 17, not a single bit. PROTECTED and NEWBIE_PROTECT are aliases of AVOID_WAR and
/// NEW_PROTECTION. There is no Flags attribute, so ToString on 65 prints the number rather than the
/// names.
/// </summary>
enum CITY_STATUS
{
    NORMAL = 0,
    AVOID_WAR = 1,
    AVOID_SCOUT = 2,
    NEW_PROTECTION = 4,
    NEW_PROTECTION_CANCEL = 8,
    FIRST_ALLIANCE_REWARD = 16,    //首次加联盟奖励
    END = 17,
    PROTECTED = AVOID_WAR,
    NEWBIE_PROTECT = NEW_PROTECTION,
    IN_WAR = 64,
    IN_FIRE = 128,
    THRONE_OCCUPYING = 512,
    PROVINCE_OCCUPYING = 1024,
};

public enum CLICK_TYPE
{
    BUTTON = 0,
    BUTTONINLIST,
    BUILDPLACE
};

public enum CLIENT_MAP_TYPE { WORLD_MAP = 0, SERVER_MAP = 1 };

//---------------------------cmd--------------------------------
public struct CMDDetail
{
    public string m_from;
    public string m_to;
    public string m_title;
    public string m_content;
    public long m_time;
    public int m_type;
    public int m_from_uid;
    public int m_to_uid;
    public string m_icon_name;
};


public enum CMD_AFFIX
{
    NONE = 0,
    DIR = 1,
    CNT = 2,
    END = 3
};

/// <summary>
/// Codes are explicit from 0 to 8, with END = 8 placed after PARAM_ERR (7).
/// </summary>
public enum CMD_ERR_CODE
{
    NONE = 0,
    UNKNOW = 1,
    NO_CMD = 2,
    NO_MODEL = 3,
    ID_INVALID = 4,
    MAILID_INVALID = 5,
    WIN_NAME_NULL = 6,
    PARAM_ERR = 7,
    END = 8
}; 

public enum CMD_MODEL
{
    NORMAL = 0,
    JSONMD = 1,
};

public enum CMD_PAGE
{
    MAIN_PAGE = 0,
    EDIT_PAGE = 1
};

public enum CMD_TYPE
{
    SEND = 0,
    RECEIVE = 1,
};
//---------------------------collect-----------------------

public enum COLLECT_EFFECT_TYPE
{
    HERO_EXP = 0,
    FORCE = 1,
    GEMS = 2,
    ITEM = 3,

    RESOURCE_FOOD = 4,
    RESOURCE_WOOD = 5,
    RESOURCE_STONE = 6,
    RESOURCE_IRON = 7,
    RESOURCE_GOLD = 8,
    /// <summary>
    /// Err takes the implicit value 9, one past RESOURCE_GOLD (8).
    /// </summary>
    Err
};

public enum COLLECT_STATUS
{
    NOT_COLLECT = 0,
    COLLECTED_MINE = 1,
    COLLECTED_OTHERS = 2,
};

//----------------------consulate----------------------
public enum CONSULATE_PAGE
{
    /// <summary>
    /// INVALID_PAGE is -1, apart from the pages CONSULATE_PAGE 0, REINFORCE_PAGE 1 and
    /// ENCAMPED_TROOPS_DETAILS_PAGE 2, the last two numbered implicitly.
    /// </summary>
    INVALID_PAGE = -1,
    CONSULATE_PAGE = 0,
    REINFORCE_PAGE,
    ENCAMPED_TROOPS_DETAILS_PAGE
};
public enum CONTENT_TYPE
{
    /// <summary>
    /// INVALID is -1, so neither 0 (ALLIANCE) nor the default value stands for "unset".
    /// </summary>
    INVALID = -1,
    ALLIANCE = 0,
    PERSONAL = 1,
};
//-----------------------------callback------------------

public delegate void Callback();
/// <summary>
/// Callback2&lt;K&gt; and Callback2&lt;K, T&gt; return a K, while the Callback family returns void.
/// C# allows one name for delegates of different generic arity, so each of these is a distinct type
/// chosen by the number of type arguments. In Callback2&lt;K, T&gt; the return type comes first and
/// the parameter type second, the reverse of Func&lt;T, TResult&gt;.
/// </summary>
public delegate K Callback2<K>();
public delegate K Callback2<K, T>(T arg1);
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Counts come as separate cur_ and max_ fields; nothing in the struct keeps a cur_ value at or
/// below its max_. troops_num and fort_num are long, while the other counts are int.
/// </summary>
public struct CastleListBrief
{
    public long troops_num;
    public long fort_num;

    public int cur_defend_num;
    public int max_defend_num;
    public int total_marches;
    public ResourceListBrief resource_list_brief;

    public int cur_can_unlock_space;
    public int max_can_unlock_space;
    public int cur_can_building_outside;
    public int max_can_building_outside;
    public int cur_can_building_inside;
    public int max_can_building_inside;
    public int cur_can_building_special;
    public int max_can_building_special;
};

//----------------------------chest----------------------
public struct Chest
{
    /// <summary>
    /// CHEST_EVENT is nested, so code outside the struct names it Chest.CHEST_EVENT.RECOVERY, whose
    /// value is 8.
    /// </summary>
    public enum CHEST_EVENT
    {
        RECOVERY = 8,
    }
    public int m_id;
    public int m_type;
    public string m_name;
    public string m_desc; 
    public int m_get_type;                         //获取途径
    public int m_price;                            //宝箱价格
    public int m_sale_price;
    public bool m_is_sale;
    public int m_own;
    public bool m_can_buy;
    public string m_icon_name;
    public System.Collections.Generic.List<Reward> m_reward_list;   //宝箱包含的奖励
    public int m_function_type;
    public System.Collections.Generic.List<int> m_open_item_list;
    public int m_display_order;
};
//---------------------------city wall-------------------
public struct CityWallAttribute
{
    public int m_category;   //类型
    public int m_star_health;
    public int m_star_attack;
    public int m_star_denfense;
    public int m_star_speed;
    public int m_load;
    public int m_tier;       //等级
    public bool m_can_train;  //(Boolean)
    public int m_force;
    public int m_upkeep;

    public string m_weak_vs;             //被XX兵克制
    public string m_strong_vs;           //克制XX兵
    public string m_category_desc;                  //分类介绍
    public int m_display_order;

};

public struct CityWallBrief
{
    public int m_id;
    public string m_name;
    public string m_desc;  
    public int m_own;   //已拥有的数量
    public bool m_can_train;
    public int m_category;
    public int m_display_order;
    public string m_icon_name;
    public string m_category_icon_name;
    public int m_tier;        //等级

};

public struct CityWallDetail
{
    public int m_id;
    public string m_name;
    public string  m_desc;  
    public int m_own;
    public int m_time_cost;
    public int m_max_train_num;
    public int m_max_population_num;
    public int m_max_train_time;
    public System.Collections.Generic.List< Requirement> m_requirement;
    public CityWallAttribute m_attribute;
    public int m_requirement_status;
    public string m_icon_name;
};

public struct CityWallSpace
{
    
    /// <summary>
    /// m_max, m_used and m_left are three stored fields, not derived from each other, so whoever
    /// fills the struct sets all three. ConsulateSpace below has the same shape, with m_total in
    /// place of m_max.
    /// </summary>
    public int m_max;          // < 最大空间数
    public int m_used;         // < 已用空间数
    public int m_left;         // < 剩余可用空间数
};

public struct CityWallTrain
{
    public int m_id;
    public string m_name;
    public int m_num;
    public long m_action_id;
    public string m_icon_name;

    public int action_btn_type; //for event wall train use
}
//-----------------------debug cmd--------------------------
public struct CmdDetail
{
    public  CMD_MODEL m_cur_model;
    public string m_cur_cmd;
    public  TEST_CMD m_normal_cmd;          // for model normal
    public  JSONMODEL_CMD m_json_cmd;       // for model json
    public System.Collections.Generic.List<ParamItem> m_param_list;
}

//-------------------------collect effect-------------------
public struct CollectEffectBrief
{
    public int collect_efffect_type;   //类型
    /// <summary>
    /// UnityEngine.Vector3 is written with its namespace because this file imports only System.
    /// </summary>
    public UnityEngine.Vector3 wrold_pos_start;               //世界位置
    public string icon_name;                     //icon路径
    public string m_prefab_name;           //特效prefab名称
    public UnityEngine.Vector3 wrold_pos_end;                 //特效的结束位置
    public int m_collect_count;
};

public struct CollectEffectParam
{
    /// <summary>
    /// One parameter carries both reward_list and buff_list, and either list reference may be null
    /// in a default value.
    /// </summary>
    public UnityEngine.Vector3 wrold_pos_start;
    public System.Collections.Generic.List<Reward> reward_list; 
    public System.Collections.Generic.List<BuffReward> buff_list;
};
//--------------------------- config ----------------------
public enum ConfigType
{
    /// <summary>
    /// Every member has an explicit number from 0 to 14 with no gaps, so an int from 0 to 14 casts
    /// to a named setting.
    /// </summary>
    REMOTE_NOTIFICATION = 0,
    SOUND = 1,
    MUSIC = 2,
    LANGUAGE = 3,
    URL_TYPE = 4,
    VERSION = 5,
    ACCOUNT = 6,
    IS_ACCOUNT_REPLACE = 7,
    MAIN_SCENE_BUBBLE = 8,
    USE_QUICK_LOGIN = 9,
    QUICK_LOGIN_KEY = 10,
    MAIN_SCENE_TASK = 11,
    MAIN_SCENE_RALLY_WAR = 12,
    MAIN_SCENE_BROADCAST = 13,
    KVK_EVNT_ANIM_OPEN = 14,
};
//--------------------------- connlog in ------------------

public struct ConnLoginInfo
{
    public int m_conn_login_days;
    public System.Collections.Generic.List<ConnLoginItem> m_item_list;
}

public struct ConnLoginItem
{
    public int m_day_idx;
    public int m_status;
    public int m_type;
    public Reward m_reward;
}

public enum ConnectionType
{
    Connection = 0,
    ModifyNode = 1,
};
//---------------------------consulate---------------------
public struct ConsulateSpace
{
    public int m_used;
    public int m_left;
    public int m_total;
};
public enum DAILYLOGIN_ITEM_TYPE
{
    SMALL,
    BIG
}

public enum DAILYLOGIN_STATUS
{
    UNLOGIN = 0,
    LOGINED,
    COLLECTED
}
//--------------------------data manager error --------------------
public enum DATA_ERROR
{
    /// <summary>
    /// All codes are negative, from -1 down to -6, so none of them equals zero or a positive
    /// number.
    /// </summary>
    PARAM_NULL = -1,
    PARSE_NULL = -2,
    HEADER_NULL = -3,
    NO_RET_CODE = -4,
    NO_RET_TIME = -5,
    NO_DATD     = -6
};

public enum DATA_TYPE
{
    /// <summary>
    /// Implicit numbering gives 0 to 5. The numbers in the trailing comments are not the member
    /// values; for example, (int)DATA_TYPE.STRENGTH is 1, not 8.
    /// </summary>
    WAR_DATA = 0,   //war_data
    STRENGTH, // 8 strength
    HERO_ATTRIBUTE,  // 10
    RESOURCE,    //14
    OTHER, //20
    RANK
};

public struct DeadKnightDetail
{
    public int m_id;
    public int m_level;
    public long m_need_time;
    public string m_name;
    public long m_killed_time;
    public bool m_can_reviv;
    public string m_icon_name;
    public System.Collections.Generic.List< Requirement> m_requirement;
};

public struct DisplayRely
{
    public int m_type;
    //1/obstacle
    // 2 / castle_stone
    public int m_id;
    public int m_min_num;
    public int m_max_num;
};

public enum EDIT_STATUS
{
    FREE_EDIT = 0,
    SINGLE_EDIT
};

enum ENUM_GAMECENTER_OPERATOR
{
    OPEN_LEADER_BOARD = 0,
    OPEN_ACHIEVEMENT,
    LOG_IN,
    FINISH_ACHIEVEMENT,
    REPORT_SCORE,
    UNKOWN
}

/// <summary>
/// NO, YES and UNCHANGE are 0, 1 and 2, so default(ENUM_GUIDE_STATUS) is NO.
/// </summary>
public enum ENUM_GUIDE_STATUS {  NO = 0, YES, UNCHANGE };

public enum ENUM_IAP_PROMOTE_TYPE
{
    /// <summary>
    /// The promote kinds run 0 to 5, and NONE jumps to 100, leaving 6–99 unnamed.
    /// </summary>
    IAP_PROMOTE_FIRST = 0,
    IAP_PROMOTE_SINGLE,
    IAP_PROMOTE_MULTI,
    IAP_PROMOTE_ACCUM,
    IAP_PROMOTE_CHANCE,
    IAP_PROMOTE_LIMITE,
    NONE = 100,
};

//---------------------equipment---------------------
public enum EQUIPMENT_STATUS
{
    /// <summary>
    /// Apart from NORMAL, the members are bits (1, 2, 4, 8, 16, 32) combined with |. For example,
    /// ON_HERO | CAN_UPGRADE is 34. NORMAL is 0, so status &amp; NORMAL is always 0, and NORMAL is
    /// tested with ==. WEAR is an alias of ON_HERO (2).
    /// </summary>
    NORMAL					= 0,	// Normal show icon
    UPGRADING				= 1,	// show duration icon
    ON_HERO					= 2,	// show frame icon
    LOCK					= 4,	// show lock icon
    EMPTY					= 8,	// show empty icon
    SHOW_UPGRADE			= 16,	// 2013-12-17为is_show_upgrade新增
    CAN_UPGRADE             = 32,   //2014-05-30 为can_upgrade新增
    WEAR = ON_HERO,
};

public enum EQUIP_CATEORY
{
    NORMAL = 0,
    SOUL,
};

public enum EQUIP_CRYSTAL
{
    /// <summary>
    /// The enum's single member stands for the number 5 and needs a cast to int, as in
    /// (int)EQUIP_CRYSTAL.MAX_CRYSTAL_NUM.
    /// </summary>
    MAX_CRYSTAL_NUM = 5,
};

public enum EQUIP_FORGE_TYPE
{
    NORMAL_FREE = 0,
    SOUL_MYSTERY,
    SOUL_FREE,
};

public enum EQUIP_POS
{
    /// <summary>
    /// ALL is 0 and the named positions HEAD through WIDGET3 take 1 to 7, with END at 8, so a loop
    /// from HEAD while below END visits seven positions.
    /// </summary>
    ALL = 0,
    HEAD = 1,   
    CHEST,  
    LEG,    
    WEAPON, 
    WIDGET1,  
    WIDGET2,  
    WIDGET3,  
    END,
};  

public enum EQUIP_STATUS
{
    /// <summary>
    /// EQUIP_STATUS uses different numbers from EQUIPMENT_STATUS: LOCK is 2 here but 4 there, so
    /// values must not be cast between the two enums.
    /// </summary>
    NORMAL = 0,
    NO_EQUIP=1,
    LOCK,
};
public enum EQUIP_SUIT_TYPE
{
    /// <summary>
    /// NONE, FIVE_SUIT and SEVEN_SUTI are 0, 1 and 2, so an unset field reads as NONE.
    /// </summary>
    NONE = 0,
    FIVE_SUIT,
    SEVEN_SUTI,
};
