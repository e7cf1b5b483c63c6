/*
 * Decides whether the player has enough purple coins to pay for a pass and shows a confirm box to
 * match. action_open stores the caller's callback message name and parameters in static fields,
 * compares owned coins against needed coins, and hands a label, a can-pass flag and the cost to
 * the view. The pass button closes this window and then broadcasts the stored callback with its
 * stored parameters. The cancel button only closes the window.
 */
using System.Collections;
using System.Collections.Generic;


public class MysteryShopPassCurBoxCtl : WindowBaseCtl
{
    /// <summary>
    /// Static, so the name survives between openings: an open without a callback key reuses the
    /// previous caller's name.
    /// </summary>
    static string                   m_action_name = string.Empty;
    static Hashtable                m_action_hash;
    
    static int                      m_own_purple_coin;
    static int                      m_need_purple_coin;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if(hash_param.Contains("callback")) {
            m_action_name = (string)hash_param["callback"];
        }
        
        // Reset on every open, so a missing callback_param gives an empty table rather than the
        // last caller's parameters.
        m_action_hash = new Hashtable ();
        if(hash_param.Contains("callback_param")) {
            m_action_hash = (Hashtable)hash_param["callback_param"];
        }
        if(hash_param.Contains("own_coin")) {
            m_own_purple_coin = (int)hash_param["own_coin"];
        }
        if(hash_param.Contains("need_coin")) {
            m_need_purple_coin = (int)hash_param["need_coin"];
        }

        ClearParam(hash_param);

        // Equal amounts count as enough: own 300 and need 300 takes this branch, with label 57015
        // and is_can_pass true.
        if (m_own_purple_coin >= m_need_purple_coin) {
            string content = DocmData.GetLabel(57015);
            bool is_can_pass = true;
            AddParam(hash_param, "content", content);
            AddParam(hash_param, "is_can_pass", is_can_pass);
            AddParam(hash_param, "need_coin", m_need_purple_coin);
        } else {
            string content = DocmData.GetLabel(57014);
            bool is_can_pass = false;
            AddParam(hash_param, "content", content);
            AddParam(hash_param, "is_can_pass", is_can_pass);
            AddParam(hash_param, "need_coin", m_need_purple_coin);
        }
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_topright_btn (Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_cancel_btn (Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin,"action_close"),new Hashtable());
        yield break;
    }

    IEnumerator action_pass_btn (Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin,"action_close"),new Hashtable());
        // Sent after the close request, using the values captured when the window was opened.
        MsgManager.Broadcast(m_action_name,m_action_hash);
        yield break;
    }

}
