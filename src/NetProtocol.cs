/*
 * Turns a NetParam into an HTTP request and applies the answer. SyncRequest or AsyncRequest
 * registers the param through NetProtoBase, then Request either lets GuideModel answer it offline
 * or sends it with WWW and waits, with a timeout. Request reduces the outcome to an error code,
 * and Finish reports it. ApplyResponse stores every table of the answer in DataManager before any
 * update message is sent. Finish first removes the param from the in-flight table, then runs the
 * callbacks and broadcasts system messages, with extra ones for sync requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends requests to the game server and applies the answer: the tables of res_data go into
/// DataManager, then the header and table update messages, then the callbacks and the
/// success/error messages. Tutorial requests are answered offline by GuideModel.
/// </summary>
public class NetProtocol : NetProtoBase
{
    /// <summary>
    /// Transport failures are negative so they stay apart from the positive server codes.
    /// </summary>
    public static class ErrCode
    {
        public const int EC_OK = 0;
        public const int EC_NET_ERROR = -101;
        public const int EC_TIME_OUT = -102;
    }

    /// <summary>
    /// Run with yield return StartCoroutine(...); it ends once the answer has been applied.
    /// </summary>
    public static IEnumerator SyncRequest(NetParam param)
    {
        // SyncRequest is not an iterator itself, so the sequence number and in-flight entry are
        // assigned as soon as it is called. Request's body starts only once the caller runs the
        // returned enumerator.
        BeginRequest(param, true);
        return Request(param);
    }

    /// <summary>
    /// Sends on the persistent runner; returns the request's sequence number.
    /// </summary>
    public static int AsyncRequest(NetParam param)
    {
        BeginRequest(param, false);
        // Runs on PluginManager.GetRunner() instead of a caller's MonoBehaviour, and the caller
        // does not wait for it.
        PluginManager.GetRunner().StartCoroutine(Request(param));
        // The long sequence number is cast to int for the caller.
        return (int)param.m_seq_num;
    }

    /// <summary>
    /// The request's error code: 0 success, positive from the server, DATA_ERROR for a bad answer,
    /// ErrCode.EC_NET_ERROR / EC_TIME_OUT for transport failures.
    /// </summary>
    public static int GetErrCode(NetParam param, bool clear = false)
    {
        return param.m_err_code;
    }

    private static IEnumerator Request(NetParam param)
    {
        if (param.m_sync)
        {
            // Only sync requests open the Mask window before anything is sent.
            MsgManager.Broadcast(MsgHelper.Action("Mask", "action_open"), new Hashtable());
        }

        // Evaluated left to right, so HandleRequest is consulted only while guiding and for
        // requests not yet finished. When it returns true, no HTTP request is made and whatever
        // error code it left on the param, for example through SetErrCode by sequence number, is
        // passed to Finish.
        if (GuideModel.IsGuideing() && !GuideModel.IsFinishRequest(param) && GuideModel.HandleRequest(param))
        {
            // HandleRequest already ran the callbacks of open_task_window.
            Finish(param, param.m_err_code, param.m_command != "open_task_window");
            yield break;
        }
        // Clears any code left over from the guide check before the real send.
        param.m_err_code = 0;

        // realtimeSinceStartup ignores Time.timeScale, so the timeout counts real seconds even
        // while the game is paused.
        float begin_time = Time.realtimeSinceStartup;
        WWW www = Send(param);
        bool is_time_out = false;
        while (!www.isDone)
        {
            // With the default m_time_out of 15, the wait ends on the first frame after more than
            // 15 seconds. The request is then reported as EC_TIME_OUT and its response is never
            // read.
            if (Time.realtimeSinceStartup - begin_time > param.m_time_out)
            {
                is_time_out = true;
                break;
            }
            yield return null;
        }
        // Recorded for timeouts and errors too, not just for answers.
        param.m_time_cost = Time.realtimeSinceStartup - begin_time;

        int err_code;
        if (is_time_out)
        {
            Debuger.LogError("[Net] time out: " + param.m_command);
            err_code = ErrCode.EC_TIME_OUT;
        }
        else if (www.error != null)
        {
            Debuger.LogError("[Net] " + param.m_command + ": " + www.error);
            err_code = ErrCode.EC_NET_ERROR;
        }
        else
        {
            // A transport success can still end in a DATA_ERROR or a server ret_code from the
            // parsed body.
            err_code = ApplyResponse(param, www.text);
        }
        Finish(param, err_code, true);
    }

    private static WWW Send(NetParam param)
    {
        // Fixed fields come first, in this order, followed by the request's own params.
        List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        fields.Add(new KeyValuePair<string, string>("did", Util.GetDeviceId()));
        fields.Add(new KeyValuePair<string, string>("sid", UserData.GetServerId().ToString()));
        int uid = UserData.GetUserId();
        // Before login, the Debug window's quick login stands in for the player with its uid.
        if (uid == 0 && ConfigUtil.GetBoolField(ConfigType.USE_QUICK_LOGIN))
        {
            uid = ConfigUtil.GetIntField(ConfigType.QUICK_LOGIN_KEY);
        }
        fields.Add(new KeyValuePair<string, string>("uid", uid.ToString()));
        fields.Add(new KeyValuePair<string, string>("command", param.m_command));
        fields.Add(new KeyValuePair<string, string>("seq", param.m_seq_num.ToString()));
        fields.Add(new KeyValuePair<string, string>("login", param.m_is_login.ToString()));
        fields.Add(new KeyValuePair<string, string>("rtype", param.m_request_type.ToString()));
        MdNetParam md_param = param as MdNetParam;
        // Only MdNetParam requests with a page above 0 send the page field.
        if (md_param != null && md_param.m_cur_page > 0)
        {
            fields.Add(new KeyValuePair<string, string>("page", md_param.m_cur_page.ToString()));
        }
        List<string> keys = new List<string>();
        foreach (object key in param.m_params.Keys)
        {
            keys.Add(key.ToString());
        }
        // The sort is ordinal, so key10 comes before key2 because '1' sorts below '2'.
        keys.Sort(string.CompareOrdinal);
        for (int i = 0; i < keys.Count; i++)
        {
            object value = param.m_params[keys[i]];
            // InvariantCulture keeps decimal points as '.' whatever the device locale.
            fields.Add(new KeyValuePair<string, string>(keys[i], Convert.ToString(value, CultureInfo.InvariantCulture)));
        }

        // POST puts every field in a form body; every other method appends them to the URL query.
        if (param.m_method == eNetHttpMethod.NET_POST)
        {
            WWWForm form = new WWWForm();
            for (int i = 0; i < fields.Count; i++)
            {
                form.AddField(fields[i].Key, fields[i].Value);
            }
            return new WWW(param.m_url, form);
        }

        StringBuilder url = new StringBuilder(param.m_url);
        // The joining character depends on whether m_url already carries a query string.
        url.Append(param.m_url.Contains("?") ? "&" : "?");
        for (int i = 0; i < fields.Count; i++)
        {
            if (i > 0)
            {
                url.Append('&');
            }
            // Values are escaped and a null value becomes empty; keys are appended as they are.
            url.Append(fields[i].Key).Append('=').Append(Uri.EscapeDataString(fields[i].Value ?? string.Empty));
        }
        return new WWW(url.ToString());
    }

    /// <summary>
    /// Checks the answer, stores its tables and sends the update messages; returns the error code.
    /// Tables of an error answer are applied too.
    /// </summary>
    private static int ApplyResponse(NetParam param, string text)
    {
        // A null body is parsed as an empty string.
        JSONObject json = new JSONObject(text ?? string.Empty);
        // The checks run in order: JSON object, res_header, ret_code, ret_time, and then res_data
        // only for successful answers. The first failure returns its DATA_ERROR and stores
        // nothing.
        if (json.type != JSONObject.Type.OBJECT)
        {
            return (int)DATA_ERROR.PARSE_NULL;
        }
        JSONObject header = json["res_header"];
        if (!JSONObject.IsValid(header))
        {
            return (int)DATA_ERROR.HEADER_NULL;
        }
        if (!header.HasField("ret_code"))
        {
            return (int)DATA_ERROR.NO_RET_CODE;
        }
        if (!header.HasField("ret_time"))
        {
            return (int)DATA_ERROR.NO_RET_TIME;
        }
        int ret_code = (int)header["ret_code"].l;
        long ret_time = header["ret_time"].l;
        JSONObject data = json["res_data"];
        // An error answer may omit res_data, but a successful one must carry it as an object.
        if (ret_code == 0 && (data == null || data.type != JSONObject.Type.OBJECT))
        {
            return (int)DATA_ERROR.NO_DATD;
        }

        // The header is stored and stamped with ret_time, as is each table below.
        DataManager.SetTable("res_header", header, param);
        DataManager.GetTable("res_header").m_timestamp = ret_time;
        List<string> names = new List<string>();
        if (data != null && data.type == JSONObject.Type.OBJECT)
        {
            names.AddRange(data.keys);
            for (int i = 0; i < names.Count; i++)
            {
                DataManager.SetTable(names[i], data[names[i]], param);
                DataManager.GetTable(names[i]).m_timestamp = ret_time;
            }
        }

        // Update messages go out only after every table of this answer is stored, so a listener
        // for one table already sees the others. The header is updated first, then the tables in
        // key order.
        DataManager.UpdateTable("res_header");
        for (int i = 0; i < names.Count; i++)
        {
            DataManager.UpdateTable(names[i]);
        }
        // A nonzero server code is returned after its tables have already been applied.
        return ret_code;
    }

    private static void Finish(NetParam param, int err_code, bool run_callbacks)
    {
        // The param leaves the in-flight table before any callback runs, so SetErrCode on its
        // sequence number no longer reaches it.
        EndRequest(param, err_code);
        if (err_code == ErrCode.EC_OK)
        {
            // Guide answers for open_task_window arrive with run_callbacks false because their
            // callbacks have already run.
            if (run_callbacks && param.m_suc_callback != null)
            {
                param.m_suc_callback(param);
            }
            if (param.m_sync)
            {
                Hashtable map = new Hashtable();
                map.Add("net_param", param);
                // Sync success is broadcast after the success callback, and async requests get no
                // success message.
                MsgManager.Broadcast(MsgHelper.Action("system", "action_sync_request_suc"), map);
            }
            return;
        }

        // On failure the fail callback runs first, then action_request_err for every request. Sync
        // requests also get action_sync_request_err.
        if (run_callbacks && param.m_fail_callback != null)
        {
            param.m_fail_callback(param);
        }
        Hashtable err_map = new Hashtable();
        err_map.Add("net_param", param);
        err_map.Add("err_code", err_code);
        MsgManager.Broadcast(MsgHelper.Action("system", "action_request_err"), err_map);
        if (param.m_sync)
        {
            Hashtable sync_map = new Hashtable();
            sync_map.Add("err_code", err_code);
            sync_map.Add("net_param", param);
            MsgManager.Broadcast(MsgHelper.Action("system", "action_sync_request_err"), sync_map);
        }
    }
}
