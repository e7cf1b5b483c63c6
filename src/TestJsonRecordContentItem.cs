using UnityEngine;

/// <summary>
/// json录制内容项
/// </summary>
public struct TestJsonRecordContentItem
{
    public string m_record_dir;     // 录制文件路径
    /// <summary>
    /// Seconds; multiply by 1000 before comparing with a time in milliseconds.
    /// </summary>
    public long m_record_time;      // 录制的时间戳 //单位：s  
    public JSONObject m_json_con;   // json数据实体
}
