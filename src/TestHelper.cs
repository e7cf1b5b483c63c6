/*
 * A Unity component that asks the game server to change the current player's state (gems,
 * resources, building and player levels, troops) or to clear an account. Each public method starts
 * a coroutine that packs its arguments as strings into a key list. GetRequestUrl turns the command
 * and keys into a query URL, and SendRequest fetches it with a 15-second limit. The result goes to
 * the two optional callbacks, and after a failure GetErrCode and GetErrString each return their
 * value once and then reset it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TestHelper : MonoBehaviour
{
    /// <summary>
    /// Invoked when a request finishes with no error and within the time limit; the response body
    /// is not read.
    /// </summary>
    public Callback m_suc_callback;
    public Callback m_fail_callback;

    /// <summary>
    /// Holds the last failure until GetErrCode reads it; a later failure overwrites it.
    /// </summary>
    private NET_ERR_CODE m_last_err_code;

    private string m_ss_base_url = string.Empty;

    private string m_ss_pre_url = string.Empty;

    private string m_ss_gt_acc_base_url = string.Empty;

    private string m_last_err_str = string.Empty;

    public TestHelper()
    {
        Init();
    }

    /// <summary>
    /// Static, so every TestHelper instance shares it; it is true only once Init has seen a nonzero
    /// user id.
    /// </summary>
    private static bool m_has_init = false;
    public void Init()
    {
        ///////////////////////////////////////////////////////////////
        //
        // 测试服
        //
        /////////////////////////////////////////////////////////////////

        // The test server is a setting (Const.s_server_url), not a fixed address.
        m_ss_base_url = Const.s_server_url + "?";
        m_ss_gt_acc_base_url = Const.s_server_url + "?";

        // Prefix shared by most commands, to which GetRequestUrl appends the lowercased command
        // name and its key parameters. The server and user ids are fixed into the string at this
        // moment.
        m_ss_pre_url = m_ss_base_url + "did=self-system&sid=" + UserData.GetServerId()
                     + "&uid=" + UserData.GetUserId() + "&command=";


        // While no user id is known the flag stays false, so the next GetRequestUrl calls Init
        // again and picks up the ids once they exist. Once the flag is true, the prefix built then
        // is kept.
        if (UserData.GetUserId() == 0)
        {
            m_has_init = false;
        }
        else
        {
            m_has_init = true;
        }
    }

	// 获取错误代码
    public NET_ERR_CODE GetErrCode()
    {
        // Read-and-clear: a second call with no new failure in between returns NONE.
        NET_ERR_CODE cmd = m_last_err_code;
        m_last_err_code = NET_ERR_CODE.NONE;
        return cmd;
    }

    // 获取错误提示语
    public string GetErrString()
    {
        string output = m_last_err_str;
        m_last_err_str = string.Empty;
        return output;
    }

    // 设置gem数量
    public void SetGems(long gem_num)
    {
        StartCoroutine(s_set_gems(gem_num));
    }

    public void SetResource(int res_id,long num)
    {
        StartCoroutine(s_set_resource(res_id,num));
    }

	// 清除账号
    public void ClearAccount(int uid,int sid)
    {
        StartCoroutine(s_clear_account(uid,sid));
    }

	// 设置某一建筑等级
    public void SetBuildingLevel(int pos, int level)
    {
        StartCoroutine(s_set_bulding_level(pos,level));
    }

	// 设置所有建筑等级
    public void SetAllBuildingLevel(int level)
    {
        StartCoroutine(s_set_all_bulding_level(level));
    }

    // 设置玩家等级
    public void SetPlayerLevel(int level)
    {
        StartCoroutine(s_set_player_level(level));
    }

	// 设置军队类型
    public void SetTroop(int type, int num)
    {
        StartCoroutine(s_set_troop(type,num));
    }

	// 生成请求地址
    private string GetRequestUrl(NET_REQ_CMD cmd, List<string> keys = null)
    {
        // Null keys and any command without a case below both yield an empty string, which
        // SendRequest reports as URL_NULL.
        string output = string.Empty;
        if (keys == null)
        {
            return output;
        }
        if (m_has_init == false)
        {
            Init();
        }

        switch (cmd)
        {
            case NET_REQ_CMD.OP_SELF_SET_GEM:
                // The command value is the enum name lowercased, so OP_SELF_SET_GEM with keys
                // ["100"] gives the prefix followed by op_self_set_gem&key0=100.
                output = m_ss_pre_url + NET_REQ_CMD.OP_SELF_SET_GEM.ToString().ToLower()
                       + "&key0=" + keys[0];
                break;
            case NET_REQ_CMD.OP_SELF_SET_RESOURCE:
                output = m_ss_pre_url + NET_REQ_CMD.OP_SELF_SET_RESOURCE.ToString().ToLower()
                       + "&key0=" + keys[0] 
                       + "&key1=" + keys[1];
                break;
            // This case alone builds sid and uid from keys[0] and keys[1] instead of using the
            // prefix, so a mail can target any player. It needs all nine keys, or the list indexer
            // throws.
            case NET_REQ_CMD.OP_SELF_SEND_MAIL:
                // 发送自定义邮件的时候，这里传入的Keys是精确顺序的
                // 顺序: server_id, user_id, mail_type, is_get_itm, res_type, res_num, gem_num, mail_title, main_info
                output = m_ss_base_url + "did=self-system&sid=" + keys[0] + "&uid=" + keys[1] + "&command=" + NET_REQ_CMD.OP_SELF_SEND_MAIL.ToString().ToLower()
                       + "&key0=" + keys[2]
                       + "&key1=" + keys[3]
                       + "&key2=" + keys[4]
                       + "&key3=" + keys[5]
                       + "&key4=" + keys[6]
                       + "&key5=" + keys[7]
                       + "&key6=" + keys[8];
                break;
            case NET_REQ_CMD.CLEAR_ACCOUNT:
                // Uses the account base URL rather than the per-player prefix, so the uid passed
                // in keys[0] picks the account, and appends the current game time.
                output = m_ss_gt_acc_base_url + "request=command=" + NET_REQ_CMD.CLEAR_ACCOUNT.ToString().ToLower() + "&key0=" + keys[0]
                       + "&key1=YOUR_APP_ID&key2=IOS"
                       + "&time=" + TimerManager.GameTime();
                break;
            case NET_REQ_CMD.OP_SELF_SET_POS_BUILDING_LV:
                output = m_ss_pre_url + NET_REQ_CMD.OP_SELF_SET_POS_BUILDING_LV.ToString().ToLower()
                       + "&key0=" + keys[0]
                       + "&key1=" + keys[1];
                break;
            case NET_REQ_CMD.OP_SELF_SET_ALL_BUILDING_LV:
                output = m_ss_pre_url + NET_REQ_CMD.OP_SELF_SET_ALL_BUILDING_LV.ToString().ToLower()
                       + "&key0=" + keys[0];
                break;            
            case NET_REQ_CMD.OP_SET_PLAYER_LV:
                output = m_ss_pre_url + NET_REQ_CMD.OP_SET_PLAYER_LV.ToString().ToLower()
                       + "&key0=" + keys[0];
                break;
            case NET_REQ_CMD.OP_SELF_SET_TROOP:
                output = m_ss_pre_url + NET_REQ_CMD.OP_SELF_SET_TROOP.ToString().ToLower()
                       + "&key0=" + keys[0]
                       + "&key1=" + keys[1];
                break;
            default:
                break;
        }

        return output;
    }

    IEnumerator s_set_resource(int res_id, long num)
    {
        List<string> keys = new List<string>();
        keys.Add(res_id.ToString());
        keys.Add(num.ToString());

        string url = GetRequestUrl(NET_REQ_CMD.OP_SELF_SET_RESOURCE, keys);

        // Yielding the started coroutine makes this coroutine wait until the request has completed
        // or timed out.
        yield return StartCoroutine(SendRequest(url));
    }

    IEnumerator s_set_gems(long gem_num)
    {
        List<string> keys = new List<string>();
        keys.Add(gem_num.ToString());

        string url = GetRequestUrl(NET_REQ_CMD.OP_SELF_SET_GEM, keys);

        yield return StartCoroutine(SendRequest(url));
    }

    IEnumerator s_clear_account(int uid,int sid)
    {
        List<string> keys = new List<string>();
        keys.Add(uid.ToString());
        keys.Add(sid.ToString());

        string url = GetRequestUrl(NET_REQ_CMD.CLEAR_ACCOUNT, keys);

        yield return StartCoroutine(SendRequest(url));
    }


    IEnumerator s_set_bulding_level(int pos,int level)
    {

        List<string> keys = new List<string>();
        keys.Add(pos.ToString());
        keys.Add(level.ToString());

        string url = GetRequestUrl(NET_REQ_CMD.OP_SELF_SET_POS_BUILDING_LV, keys);

        yield return StartCoroutine(SendRequest(url));
    }

    IEnumerator s_set_all_bulding_level(int level)
    {

        List<string> keys = new List<string>();
        keys.Add(level.ToString());

        string url = GetRequestUrl(NET_REQ_CMD.OP_SELF_SET_ALL_BUILDING_LV, keys);

        yield return StartCoroutine(SendRequest(url));
    }

    IEnumerator s_set_player_level(int level)
    {
        List<string> keys = new List<string>();
        keys.Add(level.ToString());

        string url = GetRequestUrl(NET_REQ_CMD.OP_SET_PLAYER_LV,keys);

        yield return StartCoroutine(SendRequest(url));
    }

    IEnumerator s_set_troop(int type,int num)
    {
        // 如果传进来的军队类型小于0，则全部军队类型都处理一边
        if (type < 0)
        {
            // A negative type fans out to every index of the troop list, and each request is
            // awaited before the next starts. With three troop types and type -1, types 0, 1 and 2
            // are set to num in turn.
            for (int i = 0; i < GameData.GetTroopJson().list.Count; i++)
            {
                yield return StartCoroutine(s_set_troop(i, num));
            }
        }
        else
        {
            List<string> keys = new List<string>();
            keys.Add(type.ToString());
            keys.Add(num.ToString());

            string url = GetRequestUrl(NET_REQ_CMD.OP_SELF_SET_TROOP,keys);
            yield return StartCoroutine(SendRequest(url));
        }
    }

	// 发送请求
    IEnumerator SendRequest(string url)
    {
        // 如果地址为空，则不执行请求
        if (string.IsNullOrEmpty(url))
        {
            SetErrorString(NET_ERR_CODE.URL_NULL);
            if (m_fail_callback != null)
            {
                m_fail_callback();
            }
            yield break;
        }

        // Time.realtimeSinceStartup and WaitForSecondsRealtime ignore Time.timeScale, so the
        // 15-second limit holds even while the game is paused.
        float begin_time = Time.realtimeSinceStartup;
        float curr_time = begin_time;
        bool is_time_out = false;

        WWW www = new WWW(url);
        // Polls roughly every 0.1 s. Once more than 15 s have passed, the loop ends with
        // is_time_out set even if the download is still running.
        while (!www.isDone && !is_time_out)
        {
            curr_time = Time.realtimeSinceStartup;
            
            if (curr_time - begin_time > 15f)
            {
                Debuger.LogError("async request time out, cost: " + (curr_time - begin_time));
                is_time_out = true;
            }
            yield return new WaitForSecondsRealtime(0.1f);
        }

        if (www.error != null || is_time_out)
        {
            Debuger.LogError(Time.realtimeSinceStartup + ":[Net error]: " + url
                + " , err= " + www.error + " , time_out = " + is_time_out);

            if(www.error != null)
            {
                SetErrorString(NET_ERR_CODE.NET_ERR, www.error);
            }

            // Checked after the network error, so when both apply the stored code and message end
            // up as TIME_OUT.
            if (is_time_out)
            {
                SetErrorString(NET_ERR_CODE.TIME_OUT);
            }


            if (m_fail_callback != null)
            {
                m_fail_callback();
            }
        }
        else
        {
            if (m_suc_callback != null)
            {
                m_suc_callback();
            }
        }
    }

    /// <summary>
    /// Records the code first and sets a message only for the four listed codes; for any other code
    /// the previous message stays.
    /// </summary>
    private void SetErrorString(NET_ERR_CODE err_code = NET_ERR_CODE.NONE,string param1 = null,string param2 = null, string param3 = null)
    {
        m_last_err_code = err_code;
        switch(err_code)
        {
            case NET_ERR_CODE.UNKNOW:
                {
                    // The three params are shown only here; NET_ERR uses param1 alone, after its
                    // prefix.
                    m_last_err_str = "unknow test error! param1 = " + param1 + ", param2 = " + param2 + ", param3 = " + param3;
                }
                break;
            case NET_ERR_CODE.URL_NULL:
                {
                    m_last_err_str = "the url to request is null or empty";
                }
                break;
            case NET_ERR_CODE.NET_ERR:
                {
                    m_last_err_str = "net error: " + param1;
                }
                break;
            case NET_ERR_CODE.TIME_OUT:
                {
                    m_last_err_str = "time out!";
                }
                break;
            default:
                break;
        }
    }
}
