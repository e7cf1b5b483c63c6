/*
 * Building upgrade kinds, in listed order: NORMAL is 0, INSTANT is 1 and BUY is 2.
 */
using UnityEngine;

// 建筑一般升级分为即时/一般/购买升级（由QUEUE_TYPE替代）
public enum UPGRADE_TYPE
{
    NORMAL = 0,

    INSTANT,

    // 购买升级
    BUY,
}
