/*
 * Links a space id to the kind of area it lies in.
 */
using UnityEngine;

// 空间位置坐标的字典结构
public struct SpacePosition
{
    public int m_id;                        // 空间的id
    public int m_area_type;                 // 区域类型
}
