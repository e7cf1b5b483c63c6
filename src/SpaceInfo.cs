/*
 * Value record for one building space: its status and countdown, the building's id, function type,
 * level and tech age, its icons, status overlays and bubble, and flags for recommendation,
 * level-up and completion. The fields after m_is_building_done are used by the main screen for its
 * size, kind, images and base style.
 */
using System.Collections.Generic;
using UnityEngine;

// 空间属性的字典结构
public struct SpaceInfo
{
    public int m_id;                                // 空间的id
    public int m_status;                            // 状态
    public long m_timeleft;                         // 还需要倒计时
    public int m_building_id;                       // 建筑id
    public int m_function_type;                     // 建筑功能类型
    public int m_building_level;                    // 建筑等级
    public int m_icon_id;                           // 图标id
    public int m_age;                               // 建筑科技等级
    /// <summary>
    /// This list, like m_icon_list, is null in a default instance, and copies of the struct share
    /// the same list object, so a change made through one copy shows in all of them.
    /// </summary>
    public List<int> m_extra_list;                  // 正面状态icon列表
    public int m_extra_anim_mask;                   // 正面状态的动画mask
    public int m_show_bubble;                       // 气泡值
    public Vector2 m_bubble_offset;                 // 气泡偏移量
    public bool m_is_recommend;                     // 是否推荐建造
    public bool m_is_mutex_extra;                   // 正面状态位数组比较
    public bool m_can_level_up;                     // 是否能升级
    public bool m_without_level;                    // 不带等级号
    public bool m_is_building_done;                 // 是否已建造了
   
    // 主界面使用
    public int m_size;                              // 占用格数
    public int m_type;                              // 建筑种类
    public List<string> m_icon_list;                // 建筑图片列表
    public string m_cur_icon;                       // 当前图片
    public int m_under_type;                        // 底座样式类型
}
