using UnityEngine;

/// <summary>
/// 窗口的简略信息
/// </summary>
public struct TestWinBrief
{
    public string m_win_name;               // win的名字
    public string m_plugin_name;            // 插件名字
    public bool m_is_active;                // 是否激活显示
    /// <summary>
    /// These three fields refer to live Unity objects. Copying the struct copies the references,
    /// not the objects.
    /// </summary>
    public Transform m_plugin_trans;        // 插件的transform
    public BaseController m_plugin_ctl;     // 插件的控制器
    public BaseView m_plugin_view;          // 插件的视图
}
