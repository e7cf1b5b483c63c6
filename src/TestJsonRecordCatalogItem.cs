using UnityEngine;

/// <summary>
/// json录制目录项
/// </summary>
public struct TestJsonRecordCatalogItem
{
    public string m_cur_dir;        // 当前录制目录
    /// <summary>
    /// False in a default item, so recording starts off.
    /// </summary>
    public bool m_is_recording;     // 是否进入了录制状态
}
