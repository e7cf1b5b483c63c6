/*
 * Results of an upgrade check: CAN_UPGRADE is 0, and each state or blocking reason after it takes
 * the next value.
 */
using UnityEngine;

public enum UPGRADE_STATUS
{
    CAN_UPGRADE = 0,
    UPGRADING,
    DECONSTRUCTING,     // 拆除状态
    LACK_SLOT,
    LACK_SLOT_AND_RESOURCE,
    LACK_RESOURCE,
    LACK_ITEM,      // 所需道具不足
    LACK_PRECONDITION,  // 不满足需求条件

    BLOCK_REACH_LIMIT, 	                        // 达到区块数量上限
}
