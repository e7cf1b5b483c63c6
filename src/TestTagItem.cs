using UnityEngine;

/// <summary>
/// tag信息
/// </summary>
public struct TestTagItem
{
    public CMD_MODEL m_cur_model;       //  (cmd,win)
    /// <summary>
    /// Holds the request or response marker as a string, not as an enum.
    /// </summary>
    public string m_cur_cmd;            //  request,response
    public string m_cur_dir;            //  model地址
}
