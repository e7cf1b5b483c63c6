/*
 * Controls the popup shown for one alliance member. action_open stores the PlayerDetail passed in
 * and renders the view, and each button handler then uses that stored player to open another
 * window through MsgManager broadcasts. The reinforce and transport handlers first check that the
 * member is on the same server and that a building with a given function exists, and send an Error
 * window broadcast if either check fails. When both checks pass, they build a MapTileBase for the
 * member's city and open MarchSelect. Each successful handler except the manage one also
 * broadcasts this dialog's own action_close, and action_open must run first because every handler
 * reads m_player.
 */
using System.Collections;
using UnityEngine;

public class AllianceMemberDialogCtl : WindowBaseCtl
{
    /// <summary>
    /// Set by action_open and read by every button handler, so it is null until the dialog has been
    /// opened once.
    /// </summary>
    private PlayerDetail m_player;

    /// <summary>
    /// Reset to false on each open; action_close re-renders the view only while it is false.
    /// </summary>
    private bool m_is_requesting = false;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        m_is_requesting = false;

        Transform trans = (Transform)hash_param["trans"];
        m_player = (PlayerDetail)hash_param["player"];
        // Passes the anchor transform and player on before RenderView, since the view's
        // SetCommonPage reads both keys from the table it receives.
        AddParam(hash_param, "trans", trans);
        AddParam(hash_param, "player", m_player);
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // The base close runs to completion before the view is re-rendered.
        yield return StartCoroutine(base.action_close(hash_param));
        if (!m_is_requesting)
        {
            RenderView(hash_param);
        }
        yield break;
    }

    public IEnumerator action_view_player_btn(Hashtable hash_param)
    {
        Hashtable table = new Hashtable();
        // PlayerInfo opens with this member's id and top set to true, then this dialog closes so
        // only the info window remains.
        table.Add("player_id", m_player.m_user_id);
        table.Add("top", true);
        MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), table);
        MsgManager.Broadcast(MsgHelper.Action("AllianceMemberDialog", "action_close"), null);

        yield break;
    }

    public IEnumerator action_reinforce_btn(Hashtable hash_param)
    {
        // Members on another server are rejected with an error window before any building check.
        if (m_player.m_svr_id != UserData.GetServerId())
        {
            print(m_player.m_user_id);
            SetErrorWindow(DocmData.GetErrorDesc(10205));
            yield break;
        }

        // A max level of 0 for building function 4 means no such building, which ends the handler
        // with an error window.
        bool has_embassy = BuildingModel.GetMaxLevelByFunction(4) > 0 ? true : false;
        if(!has_embassy)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10192));
            yield break;
        }

        Hashtable table = new Hashtable();

        // The target tile comes from the member's m_city_pos through Util.IntToCoord, with the
        // member as owner, server type 1 and the member's server id.
        MapTileBase mtb = new MapTileBase();
        mtb.m_tile_coord = Util.IntToCoord(m_player.m_city_pos);
        mtb.m_owner_id = m_player.m_user_id;
        mtb.m_server_type = 1;
        mtb.m_server_id = m_player.m_svr_id;
        table.Add("tile", mtb);
        // The type value, 3 here and 2 in action_transport_btn, is the only part of the table that
        // differs between the two handlers.
        table.Add("type", 3);
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_open"), table);
        MsgManager.Broadcast(MsgHelper.Action("AllianceMemberDialog", "action_close"), null);
        yield break;
    }

    public IEnumerator action_transport_btn(Hashtable hash_param)
    {
        if (m_player.m_svr_id != UserData.GetServerId())
        {
            print(m_player.m_user_id);
            SetErrorWindow(DocmData.GetErrorDesc(10205));
            yield break;
        }

        // Same flow as action_reinforce_btn, but it checks building function 10 and sends type 2.
        bool has_market = BuildingModel.GetMaxLevelByFunction(10) > 0 ? true : false;
        if (!has_market)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10193));
            yield break;
        }

        Hashtable table = new Hashtable();

        MapTileBase mtb = new MapTileBase();
        mtb.m_tile_coord = Util.IntToCoord(m_player.m_city_pos);
        mtb.m_owner_id = m_player.m_user_id;
        mtb.m_server_type = 1;
        mtb.m_server_id = m_player.m_svr_id;
        table.Add("tile", mtb);
        table.Add("type", 2);
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_open"), table);
        MsgManager.Broadcast(MsgHelper.Action("AllianceMemberDialog", "action_close"), null);
        yield break;
    }

    /// <summary>
    /// Shared error path: status defaults to 0 and content is the DocmData text, both handed to the
    /// Error window's action_open.
    /// </summary>
    private void SetErrorWindow(string content, int status = 0)
    {
        Hashtable table = new Hashtable();
        table.Add("status", status);
        table.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), table);
    }

    /// <summary>
    /// Opens AllianceManagePosition for the stored member without closing this dialog.
    /// </summary>
    IEnumerator action_manage_btn(Hashtable map)
    {
        Hashtable table = new Hashtable();
        table.Add("player", m_player);
        MsgManager.Broadcast(MsgHelper.Action("AllianceManagePosition", "action_open"), table);
        yield break;
    }
}
