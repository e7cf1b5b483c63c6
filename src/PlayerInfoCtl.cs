using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller for a player's profile: the own one (no player_id) from svr_player, another player's
/// (player_id) from the server; hero, mail, block, alliance, invite, rank and the boost page.
/// </summary>
public class PlayerInfoCtl : WindowBaseCtl
{
    private PlayerDetail m_player_detail = new PlayerDetail();
    private string m_mail_call_back = string.Empty;
    private bool m_from_invite_list = false;
    private bool m_invited = false;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        m_mail_call_back = hash_param.ContainsKey("mail_call_back") ? (string)hash_param["mail_call_back"] : string.Empty;
        m_from_invite_list = hash_param.ContainsKey("from_invite_list") && (bool)hash_param["from_invite_list"];
        m_invited = false;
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
        AddProfileParam(hash_param);
        RenderView(hash_param);
    }

    /// <summary>
    /// The profile page also offers the invite to a player opened from the invite list, until invited.
    /// </summary>
    private void AddProfileParam(Hashtable hash_param)
    {
        AddParam(hash_param, "m_player_detail", m_player_detail);
        AddParam(hash_param, "from_invite_list", m_from_invite_list);
        AddParam(hash_param, "invited", m_invited);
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
        AddProfileParam(hash_param);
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

    /// <summary>
    /// The own profile's alliance button leads to the own alliance.
    /// </summary>
    public IEnumerator action_alliance_btn(Hashtable hash_param)
    {
        if (m_player_detail.m_user_id == UserData.GetUserId())
        {
            MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), new Hashtable());
        }
        yield break;
    }

    /// <summary>
    /// Shown for another player without an alliance: there is none to open.
    /// </summary>
    public IEnumerator action_no_allaince_btn(Hashtable hash_param)
    {
        yield break;
    }

    /// <summary>
    /// Once the invite is sent, the invite list (if the profile came from it) and the profile are
    /// drawn again, the profile without its invite button.
    /// </summary>
    public IEnumerator action_invite_btn(Hashtable hash_param)
    {
        MdNetParam mdnp = AllianceModel.RequestInvite(m_player_detail.m_user_id, m_from_invite_list);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }
        m_invited = true;
        if (m_from_invite_list)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceInvite", "action_invite_item_call_back"), new Hashtable());
        }
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_back_btn"), new Hashtable());
    }

    /// <summary>
    /// An ally the player may manage gets a new rank, as from the member dialog.
    /// </summary>
    public IEnumerator action_manage_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("player", m_player_detail);
        MsgManager.Broadcast(MsgHelper.Action("AllianceManagePosition", "action_open"), param);
        yield break;
    }

    /// <summary>
    /// The own portrait, like its change button, opens the portrait picker.
    /// </summary>
    public IEnumerator action_king_icon_btn(Hashtable hash_param)
    {
        if (m_player_detail.m_user_id == UserData.GetUserId())
        {
            MsgManager.Broadcast(MsgHelper.Action("HeroChange", "action_open"), new Hashtable());
        }
        yield break;
    }

    public IEnumerator action_king_change_icon_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("HeroChange", "action_open"), new Hashtable());
        yield break;
    }

    /// <summary>
    /// A new name (player_name) replaces the shown one.
    /// </summary>
    public IEnumerator action_refresh_player_name(Hashtable hash_param)
    {
        if (hash_param.ContainsKey("player_name"))
        {
            m_player_detail.m_user_name = (string)hash_param["player_name"];
            AddParam(hash_param, "player_name", m_player_detail.m_user_name);
        }
        RenderView(hash_param);
        yield break;
    }
}
