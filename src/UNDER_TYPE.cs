/*
 * Base style kinds: BLOCK is 0 and GRASS is 1.
 */
using UnityEngine;

// 底座样式类型
public enum UNDER_TYPE
{
    BLOCK = 0,
    GRASS,
}
