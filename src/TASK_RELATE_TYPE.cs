/// <summary>
/// 任务指向类型
/// </summary>
public enum TASK_RELATE_TYPE
{
    /// <summary>
    /// Numbering starts at 1 with no member for 0, so a zero value, such as a default field,
    /// matches no task type. Values run without gaps from 1 to 96. Keep every number fixed, because
    /// moving one changes what an already stored value means.
    /// </summary>
    CONSTRUCT_BUILDING = 1,             //  建造建筑
    UPGRADE_BUILDING = 2,               //  升级建筑
    UNLOCK_PLACE = 3,                   //  解锁空地指定
    RESEARCH = 4,                       //  某某研究达到N级
    /// <summary>
    /// The IN_PROGRESS tags exist only in the comments. Nothing in the enum values tells tagged
    /// members apart from untagged ones.
    /// </summary>
    DAILY_QUEST_FINISH = 5,             //  每日任务           IN_PROGRESS
    ALLIANCE_QUEST_FINISH = 6,          //  联盟任务           IN_PROGRESS
    VIP_QUEST_FINISH = 7,               //  vip任务            IN_PROGRESS
    TRAIN_TROOPS = 8,                   //  训练N名士兵        IN_PROGRESS           
    TREAT_TROOPS = 9,                   //  治疗N名士兵        IN_PROGRESS   
    TRAIN_CITYWALL = 10,                //  训练N名城市守卫者  IN_PROGRESS   
    TREAT_CITYWALL = 11,                //  治疗N名城市守卫者  IN_PROGRESS  
    VISIT_WORLD_MAP = 12,               //  访问野外
    JOIN_ALLIANCE = 13,                 //  加入一个联盟
    CHECK_MAIL = 14,                    //  查看邮件
    SEND_MAIL = 15,                     //  发送邮件
    CHECK_REPORT = 16,                  //  查看报告
    USE_ITEMS = 17,                     //  使用道具包含6种 IN_PROGRESS  
    BUY_GEMS = 18,                      //  购买钻石
    CHANGE_PLAYER_NAME = 19,            //  修改玩家名称
    CHANGE_CITY_NAME = 20,              //  修改城市名称
    CHANGE_PLAYER_ICON = 21,            //  修改玩家头像
    CHECK_HELP = 22,                    //  首页查看帮助
    ALLIANCE_TRANSPORT = 23,            //  联盟运输资源 
    ALLIANCE_REINFORCE = 24,            //  联盟增援资源
    ALLIANCE_CONSTRUCT = 25,            //  联盟建造信息         
    ALLIANCE_COMMENT = 26,              //  联盟首页进行1次任意留言
    GET_ALLIANCE_CONTRIBUTION = 27,     //  获得联盟贡献值      IN_PROGRESS  PARAMS1:CONTIRBUTION
    SEND_ALLIANCE_MAIL = 28,            //  发送联盟邮件
    COLLECT_ALLIANCE_GIFT = 29,         //  领取联盟城市动态奖励
    CHECK_WORLD_MAP_TILE = 30,          //  访问野外城市、联盟城市、出兵
    /// <summary>
    /// The first parameter picks the resource by index: 0 food, 1 wood, 2 stone, 3 iron ore, 4
    /// gold. This order differs from TILE_RESOURCE_TYPE, which starts at gold, so do not map one
    /// onto the other by position.
    /// </summary>
    GET_RESOURCE = 31,                  //  占领 IN_PROGRESS                      PARAMS1: 0:food 1:wood 2: stone 3: ironore 4:gold
    GET_ALL_RESOURCE = 32,              //  占领 IN_PROGRESS  一个模糊的指标
    OCCUPY_RESOURCE_PATCH = 33,         //  占领资源点
    ROB_RESOURCE = 34,                  //  掠夺资源
    CHANGE_HERO_ICON = 35,              //  修改领主头像
    CHANGE_HERO_NAME = 36,              //  修改领主名称
    UPGRADE_HERO = 37,                  //  领主升一级 IN_PROGRESS
    ASSIGN_HERO_SKILLS = 38,            //  分配领主技能点 IN_PROGRESS
    HERO_WEAR_EQUIPMENT = 39,           //  佩戴领主装备
    RAISE_POPULATION = 40,              //  提高城市上限人口
    INCREASE_HOSPITAL_CAPCITY = 41,     //  提高医院治疗容量上限
    RESEARCH_SUM = 42,                  //  研究N次科技             IN_PROGRESS
    ENHANCE_EQUIPMENT = 43,             //  装备强化多少次
    MERGE_EQUIPMENT = 44,               //  装备合成
    ABSORB_EQUIPMENT = 45,              //  装备吞噬
    INCREASE_RESOURCE_CAPCITY = 46,     //  提高城市收获仓库容量上限
    RAISE_ALLIANCE_MARCH_SPEED = 47,    //  提高联盟奇袭速度
    GET_ALL_KNIGHT = 48,                //  获得所有骑士
    UPGRADE_KNIGHT = 49,                //  升级n名骑士到x级
    ASSIGN_KNIGHT = 50,                 //  为骑士分配属性
    ASSIGN_KNIGHT_POSITION = 51,        //  将骑士分配到n列
    RAISE_MARCH_SUM = 52,               //  提高出征队伍上限到n支          IN_PROGRESS
    RAISE_MARCH_TROOPS = 53,            //  提高出征上限到n名士兵          IN_PROGRESS
    INCREASE_FOOD_PRODUCTION = 54,      //  提高粮食产量
    INCREASE_WOOD_PRODUCTION = 55,      //  提高木头产量
    INCREASE_STONE_PRODUCTION = 56,     //  提高石材产量
    INCREASE_IRON_PRODUCTION = 57,      //  提高铁矿石产量
    INCREASE_GOLD_PRODUCTION = 58,      //  提高金币产量
    RESOURCE_PRODUCTION_BUFF = 59,      //  城市资源产量buff增加
    TROOPS_SUM = 60,                    //  合计N名士兵           IN_PROGRESS
    /// <summary>
    /// The first parameter is the result type, 0 through 5. The IN_PROGRESS tag on the next comment
    /// line belongs to this member, not to GET_GOLD_RESOURCE.
    /// </summary>
    KILL_TROOPS_SUM = 61,               //  杀死N名敌方士兵       参数1：结果类型    0：普通东西 1：部落 2: 野蛮人 3: 玩家 4: 龙 5: 玩家城市    
                                        //  IN_PROGRESS 
    GET_GOLD_RESOURCE = 62,             //  获得N点金币        攻击成功后可以返还30%(60%、90%)的金币。参数1： 点数
    /// <summary>
    /// As with GET_GOLD_RESOURCE, the first parameter is the amount gained; the same holds through
    /// GET_IRON_RESOURCE.
    /// </summary>
    GET_FOOD_RESOURCE = 63,             //  获得N点粮食        参数1： 点数
    GET_WOOD_RESOURCE = 64,             //  获得N点木头        参数1： 点数
    GET_STONE_RESOURCE = 65,            //  获得N点石材        参数1： 点数
    GET_IRON_RESOURCE = 66,             //  获得N点铁石        参数1： 点数
    USE_SPEED_UP_ITEMS = 67,           //  使用n个加速道具
    USE_RESOURCE_ITEMS = 68,            //  使用n个生产或者采集道具
    /// <summary>
    /// Takes two parameters: the type first, then the count.
    /// </summary>
    GET_EQUIPMENT = 69,                 //  获得n专武      参数1： 专武类型 参数2：获得数量
    COMBINE_MATERIAL = 70,              //  合成n次材料    参数1： 合成次数
    BUILDING_SUM = 71,                  //  同时建造n级建筑
    USE_GEMS = 72,                      //  使用钻石
    COLLECT_CITY_RESOURCE = 73,         //  收取城市内建筑所生产的资源
    COLLECT_CITY_GEMS = 74,             //  收取城市里城墙生产的钻石
    ENTER_AGE = 75,                     //  晋级某个阶段

    UPGRADE_VIP = 76,                   // 升级到vip等级
    EDIT_CITY = 77,                     // 编辑城市
    CHAT = 78,                          // 聊天(世界聊天，联盟聊天)

    // 悬赏任务
    BOUNTY_BUILD_BUILDINGS = 79,         // 建造n个Lv.X以上的建筑
    /// <summary>
    /// The bounty group fills 79 through 96 in one block. Append new members after 96 so no
    /// existing number is reused.
    /// </summary>
    BOUNTY_UPGRADE_BUILDINGS = 80,       // 升级建筑到等级X
    BOUNTY_RESEARCH = 81,                // 研发科技
    BOUNTY_TRAIN = 82,                   // 训练n名士兵
    BOUNTY_CITYWALL = 83,                // 训练n名城市守卫者
    BOUNTY_SCOUNT_CITY = 84,             // 侦查敌方主城n次
    BOUNTY_ATTACK_CITY = 85,             // 出征攻击n次
    BOUNTY_KILL_TROOPS = 86,             // 消灭敌方士兵n名
    BOUNTY_KILL_FORT = 87,               // 击杀敌方城墙工n名
    BOUNTY_ADD_HERO_EXP = 88,            // 增加领主经验
    BOUNTY_COMPOSE_EQUIP = 89,           // 合成装备n次
    BOUNTY_GET_RESOURCE = 90,            // 攻击获得资源
    BOUNTY_KILL_MONSTER = 91,            // 击杀野蛮人
    BOUNTY_KILL_HERO = 92,               // 击杀敌方领主n名
    BOUNTY_REINFORCE = 93,               // 给好友增援n次
    BOUNTY_TRANSPOST = 94,               // 给好友运送资源n次
    BOUNTY_BECOME_KING = 95,             // 成为领主n次
    BOUNTY_BECOME_GOVERNOR = 96,         // 成为郡主n次
}
