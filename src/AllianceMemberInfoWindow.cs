/*
 * Lets the user pick a new alliance position for another member, or start a kick, from a list of
 * positions. The controller stores the target player and the chosen position; row clicks change
 * that choice. The assign button runs a confirmation case and a limit check before sending the
 * change, and success closes the window. The view builds one row per assignable position, with the
 * set based on the viewing user's own position, and enables assigning only when the selection
 * differs from the member's current position. A closing message supplied by the caller is
 * broadcast with its parameters on close.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;
#region AllianceManagePositionCtl
public class AllianceManagePositionCtl : WindowBaseCtl
{
    private PlayerDetail m_player;
    private int m_target_user_pos;

    private string m_action_callback;
    private Hashtable m_call_back_param;
    public AllianceManagePositionCtl(){
	}
    public static void Init()
    {
        // Either data change closes this window, so a completed position change or kick dismisses
        // it.
        MsgManager.AddListener(MsgHelper.Action("data", "action_alliance_pos_change"), MsgHelper.Action("AllianceManagePosition", "action_close"));
        MsgManager.AddListener(MsgHelper.Action("data", "action_alliance_kick_member"), MsgHelper.Action("AllianceManagePosition", "action_close"));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        // player is required. The chosen position starts as the player's current one, and callback
        // and callback_param are optional values kept for action_close.
        m_player = (PlayerDetail)hash_param["player"];
        m_target_user_pos = m_player.m_alliance_position_id;
        m_action_callback = string.Empty;
        if(hash_param.ContainsKey("callback")){
            m_action_callback = (string)hash_param["callback"];
        }
        m_call_back_param = new Hashtable();
        if (hash_param.ContainsKey("callback_param"))
        {
            m_call_back_param = (Hashtable)hash_param["callback_param"];
        }
        ClearParam(hash_param);
        AddParam(hash_param, "player", m_player);
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // The stored callback is broadcast on each close when one was given, including the close
        // after a successful change.
        if (!string.IsNullOrEmpty(m_action_callback))
        {
            MsgManager.Broadcast(m_action_callback, m_call_back_param);
        }
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_close_button(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("AllianceManagePosition", "action_close"), new Hashtable());
        yield break;
    }

    IEnumerator action_kick_btn(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("user_id", m_player.m_user_id);
        MsgManager.Broadcast(MsgHelper.Action("AllianceKickMembers", "action_open"), hash_table);
        yield break;
    }

    IEnumerator action__d_pos_item(Hashtable map)
    {
        Transform tran = (Transform)map["button"];
        string item_name = tran.name;
        List<string> param_list = Util.GetParamList(item_name);
        int pos = 0;
        // The row name carries its position id, set by SetPosInfo; if it does not parse, TryParse
        // leaves pos at 0.
        int.TryParse(param_list[0], out pos);
        m_target_user_pos = pos;
        AddParam(map, "pos", pos);
        RenderView(map);
        yield break;
    }

    IEnumerator action_assign_btn(Hashtable map)
    {
        // Position 6 asks for confirmation first: the error window gets two buttons, and its right
        // button calls action_change_pos.
        if (m_target_user_pos == 6)
        {
            Hashtable hash = new Hashtable();
            hash.Add("content", DocmData.GetErrorDesc(10149));
            hash.Add("button_num", 2);
            hash.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_change_pos"));
            MsgManager.Broadcast(MsgHelper.Action("Error","action_open"), hash);
        }
        else if (AllianceModel.GetAlliancePosNum(m_target_user_pos) >= AllianceModel.GetAlliancePosNumLimit(m_target_user_pos))
        {
            Hashtable hash = new Hashtable();
            hash.Add("content", DocmData.GetEscLabel(DocmData.GetErrorDesc(10152),DocmData.GetAlliancePostDesc(m_target_user_pos)));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_change_pos"), null);
        }
        yield break;
    }

    IEnumerator action_change_pos(Hashtable map){
        // Sends the user id, the current position and the target position.
        MdNetParam mdnp = AllianceModel.RequestMemberPosition(m_player.m_user_id, m_player.m_alliance_position_id,
           m_target_user_pos);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int ret = NetProtocol.GetErrCode(mdnp);
        // On error code 0 the data change message is broadcast, which Init also routes to
        // action_close, and the window is closed directly as well.
        if (ret == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("data", "action_alliance_pos_change"), new Hashtable());
            MsgManager.Broadcast(MsgHelper.Action("AllianceManagePosition", "action_close"), new Hashtable());
        }
    }
}
#endregion
#region AllianceManagePositionView
public class AllianceManagePositionView : WindowBaseView
{
    UIPlayTween m_play_tween;
    PlayerDetail m_player;
    List<Transform> m_trans_list;

    ObjInstantian m_obj = new ObjInstantian();

    public override void view_init(Hashtable map)
    {
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // Row instantiation is set up once on pos_list_root; SetContent creates the rows on each
        // open.
        m_obj.Init(m_ui_container["pos_list_root"].transform, 58f, 0f, 1);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        if (m_play_tween != null)
            m_play_tween.Play(true);
        SetContent(map);
        yield return false;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        if (m_play_tween != null)
            m_play_tween.Play(false);
        yield return false;
    }

    private void SetContent(Hashtable map)
    {
        m_player = (PlayerDetail)map["player"];
        int pos_id = UserData.GetAlliancePos();
        m_trans_list = new List<Transform>();
        int pos_num;
        // A viewer with position 6 gets six position ids and the list aligned to chancellor_pos;
        // any other viewer gets four, aligned to vice_chancellor_pos.
        switch (pos_id)
        {
            case 6:
                pos_num = 6;
                Vector3 pos = m_ui_container["pos_list_root"].transform.localPosition;
                pos.y = m_ui_container["chancellor_pos"].transform.localPosition.y;
                m_ui_container["pos_list_root"].transform.localPosition = pos;
                break;
            default:
                pos_num = 4;
                Vector3 pos1 = m_ui_container["pos_list_root"].transform.localPosition;
                pos1.y = m_ui_container["vice_chancellor_pos"].transform.localPosition.y;
                m_ui_container["pos_list_root"].transform.localPosition = pos1;
                break;
        }
        // Position 2 is never listed, so one fewer row than pos_num is created.
        int num = pos_num - 1;
        m_obj.Instantiate(num, ref m_trans_list, true);
        // Rows are filled in reverse order. With pos_num 6 there are 5 rows, and ids 1, 3, 4, 5, 6
        // get n 0 to 4 and rows 4, 3, 2, 1, 0, so the highest id is the first row. With pos_num 4,
        // ids 1, 3, 4 go to rows 2, 1, 0.
        for (int i = 1; i <= pos_num; i++)
        {
            int n = i;
            if (n == 2)
            {
                continue;
            }
            else if (n > 2)
            {
                n = n - 2;
            }
            else
            {
                n = n - 1;
            }
            SetPosInfo(m_trans_list[num - 1 - n], i);
        }
        // Assigning starts disabled, since the initial choice is the member's current position.
        m_ui_container["cant_assign_btn"].active = true;
        m_ui_container["assign_btn"].active = false;
    }

    private void SetPosInfo(Transform trans, int pos)
    {
        // The name prefix holds the position id that action__d_pos_item and view__d_pos_item parse
        // back; the member's current position starts highlighted.
        trans.name = Util.AddParam(pos) + "pos_item";
        m_ui_container[trans]["select_sp"].active = (m_player.m_alliance_position_id == pos);
        m_ui_container[trans]["pos_desc"].text = DocmData.GetAlliancePostDesc(pos);
        m_ui_container[trans]["pos_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_POSITION, pos);
    }

    #region view__d_pos_item
    void view__d_pos_item(Hashtable map)
    {
        // Highlights only the row whose parsed id matches the selection, and enables assign only
        // when the selection differs from the member's current position.
        int select_pos_id = (int)map["pos"];

        foreach (Transform item in m_trans_list)
        {
            string item_name = item.name;
            List<string> param_list = Util.GetParamList(item_name);
            int pos = 0;
            int.TryParse(param_list[0], out pos);
            m_ui_container[item]["select_sp"].active = (select_pos_id == pos);
        }

        bool b = m_player.m_alliance_position_id == select_pos_id;
        m_ui_container["cant_assign_btn"].active = b;
        m_ui_container["assign_btn"].active = !b;
    }
    #endregion
}
#endregion
