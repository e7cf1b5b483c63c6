/*
 * Controls the newhand alliance quit tip. Opening and closing render the view after the base step,
 * and closing also clears PopTipsCtl.PopTipsShowing. The OK button opens AllianceRecommend and
 * then closes this window, while the close button only closes it.
 */
using System.Collections;
using UnityEngine;

public class AllianceNewhandQuitTipCtl : WindowBaseCtl
{
    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
        yield break;
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
        // Cleared on every close, whichever button triggered it.
        PopTipsCtl.PopTipsShowing = false;
        yield break;
    }

    public IEnumerator action_ok_btn(Hashtable hash_param)
    {
        //请求加入联盟建议
        MsgManager.Broadcast(MsgHelper.Action("AllianceRecommend", "action_open"), new Hashtable());

        //退出新手联盟提示
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }
}
