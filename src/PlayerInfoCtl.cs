using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller for a player's profile: the own one (no player_id) from svr_player, another player's
/// (player_id) from the server; hero, mail, block and the boost page.
/// </summary>
public class PlayerInfoCtl : WindowBaseCtl
{
    private PlayerDetail m_player_detail = new PlayerDetail();
    private string m_mail_call_back = string.Empty;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        m_mail_call_back = hash_param.ContainsKey("mail_call_back") ? (string)hash_param["mail_call_back"] : string.Empty;
        if (hash_param.ContainsKey("player_id") && (int)hash_param["player_id"] != UserData.GetUserId())
        {
            MdNetParam mdnp = PlayerModel.RequestPlayerInfo((int)hash_param["player_id"]);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            if (NetProtocol.GetErrCode(mdnp, true) != 0)
            {
                Util.SetActive(gameObject, false);
                yield break;
            }
            m_player_detail = PlayerModel.GetPlayerDetail();
        }
        else
        {
            m_player_detail = PlayerModel.GetSelfPlayerDetail();
        }
        AddParam(hash_param, "m_player_detail", m_player_detail);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    /// <summary>
    /// From the boost page back to the profile.
    /// </summary>
    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        AddParam(hash_param, "m_player_detail", m_player_detail);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_boost_btn(Hashtable hash_param)
    {
        AddParam(hash_param, "m_profile_buff", BuffModel.GetProfileBuff());
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_hero_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("hero_detail", m_player_detail);
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_open"), param);
        yield break;
    }

    public IEnumerator action_mail_btn(Hashtable hash_param)
    {
        List<string> address_list = new List<string>();
        address_list.Add(m_player_detail.m_user_name);
        Hashtable param = new Hashtable();
        param.Add("uid", m_player_detail.m_user_id);
        param.Add("can_addr_edit", false);
        param.Add("address_list", address_list);
        param.Add("type", MAIL_SEND_TYPE.PLAYER_TO_PLAYERS);
        if (m_mail_call_back != string.Empty)
        {
            param.Add("call_back", m_mail_call_back);
        }
        MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), param);
        yield break;
    }

    public IEnumerator action_block_btn(Hashtable hash_param)
    {
        MdNetParam mdnp = BlackListModel.RequestInsertBlackList(m_player_detail.m_user_id, m_player_detail.m_user_name, m_player_detail.m_player_icon_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        RenderView(hash_param);
    }

    public IEnumerator action_unblock_btn(Hashtable hash_param)
    {
        MdNetParam mdnp = BlackListModel.RequestRemoveBlackList(m_player_detail.m_user_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        RenderView(hash_param);
    }
}
