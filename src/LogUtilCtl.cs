/*
 * Static bridge that listens for the system action_send_operate_log message and passes its
 * "log_content" string to LogUtil.OperateLog.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// LogUtil的封装
/// </summary>
public class LogUtilCtl
{


    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("system", "action_send_operate_log"), action_send_operate_log);
    }

    public static void action_send_operate_log(Hashtable hash_param)
    {
        string log_content = (string)hash_param["log_content"];
        LogUtil.OperateLog(log_content);
    }

}
