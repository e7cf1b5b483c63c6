/*
 * Wild tile kinds. NORMAL and GLASSLAND are both 0, and the values then come in groups: 1 to 5, 7,
 * 10, 101 to 105, 106 to 109, and 111 to 112.
 */
using UnityEngine;

public enum WILD_NORMAL_TYPE
{
    NORMAL = 0,
    GLASSLAND = 0,
    PLAIN,
    WOOD,
    HILL,
    MOUNTAIN,
    NONE,
    // 因为序列化问题，使WILD_PROTECT 占一个未定义的值
    CITY = 7,

    LAKE = 10,

    GOLD_STATION = 101,
    FOOD_STATION,
    WOOD_STATION,
    STONE_STATION,
    IRON_STATION,

    TRIBE = 106,
    BATTLE,
    HERO_COLLECT,
    MONSTER,

    PROVINCE = 111,
    THRONE
}
