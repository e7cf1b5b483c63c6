/*
 * Controller for the debug window. Each action is a coroutine that either passes its parameters to
 * RenderView or acts directly through broadcasts and config writes. DebugView has a view_ method
 * with the same suffix for each action that goes to RenderView. Closing goes through the current
 * plugin's action_close message, and the command button opens the CMD plugin. The two UID buttons
 * edit the stored quick-login settings that the basic info tab shows.
 */
using UnityEngine;
using System.Collections;

public class DebugCtl : WindowBaseCtl {

	public DebugCtl() : base() {
    }
    
    public static void Init()
    {

    }

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {

        // Rendering waits until the base open coroutine has finished, so the view is filled only
        // after that setup.
        yield return StartCoroutine(base.action_open(hash_param));
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {

        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    IEnumerator action_left_close_btn(Hashtable hash_param) {
        Hashtable param = new Hashtable();
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), param);
        yield break;
    }

    public IEnumerator action_basic_info_group_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_log_group_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_refresh(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    public IEnumerator action__d_type_item(Hashtable hash_param)
    {
        // The clicked transform is put back under the "button" key through AddParam;
        // view__d_type_item reads that key and gets the filter index from the button's name.
        AddParam(hash_param, "button", (Transform)hash_param["button"]);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_filter_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_cmd_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("CMD", "action_open"), null);
        yield break;
    }

    public IEnumerator action_clear_uid_btn(Hashtable hash_param)
    {
        // Turns quick login off and resets the stored key to 0. The reload button accepts only
        // UIDs above 0, so any valid UID entered after this counts as a change.
        ConfigUtil.ModifyField(ConfigType.USE_QUICK_LOGIN, new JSONObject(false));
        ConfigUtil.ModifyField(ConfigType.QUICK_LOGIN_KEY, new JSONObject(0));
        yield break;
    }

    public IEnumerator action_reload_with_uid_btn(Hashtable hash_param)
    {
        string uid_str = (string) hash_param["login_uid_desc"];
        int uid = 0;
        Hashtable param = new Hashtable();
        param.Add("status", 0);

        // Only text that int.TryParse reads as a positive number is accepted: "abc", "0" and "-5"
        // open the format error. "123" reloads unless 123 is already the stored key, in which case
        // the unchanged-UID error opens instead.
        if (int.TryParse(uid_str, out uid) && uid > 0)
        {
            if (uid != ConfigUtil.GetIntField(ConfigType.QUICK_LOGIN_KEY))
            {
                ConfigUtil.ModifyField(ConfigType.USE_QUICK_LOGIN, new JSONObject(true));
                ConfigUtil.ModifyField(ConfigType.QUICK_LOGIN_KEY, new JSONObject(uid));
                MsgManager.Broadcast(MsgHelper.Action("system", "reload"), null);
            } else
            {
                param.Add("content", "UID没有发生变化");
                MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
            }
        }
        else
        {
            param.Add("content", "输入的UID格式不正确(全数字并且大于0，不做其他验证)。");
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
        }

        yield break;
    }

}
