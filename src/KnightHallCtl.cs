/*
 * Drives the knight hall screen, which has a knights tab and a positions tab. Opening passes on a
 * "status" value, and KnightHallView.view_open uses it to broadcast either action_heroes_btn or
 * action_position_btn. Those two actions load the matching list from KnightModel and put it in the
 * map under "hero_list" or "position_list" before calling RenderView. Row buttons get their id
 * from the name of an ancestor row transform, which the view's row setters prefix with
 * Util.AddParam. After the add-experience, assign and unassign flows, one of the two list actions
 * runs again to refresh the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KnightHallCtl : BuildingBaseCtl
{
    //3 - 通过action_open入口初始化交互界面
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        ClearParam(hash_param);

        // Status defaults to 0 when the caller gives none. The view opens the knights tab for 0
        // and the positions tab for any other value.
        int status = 0;
        if (hash_param.ContainsKey("status"))
        {
            status = (int)hash_param["status"];
        }

        AddParam(hash_param, "status", status);

        RenderView(hash_param);
    }

    //5 - 执行关闭交互界面的行为和界面刷新逻辑
    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        ClearParam(hash_param);

        RenderView(hash_param);

        yield break;
    }

    IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"));
        yield break;
    }

    IEnumerator action_add_exp_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        // The clicked button sits five levels below the knight row, so this parent chain has to
        // change if the row prefab's nesting changes.
        Transform btn_trans = (Transform)hash_param["button"];
        Transform item_trans = btn_trans.parent.parent.parent.parent.parent;
        // Index 0 is the knight id that SetHeroListInfo put at the front of the row name.
        int hero_id = int.Parse(Util.GetParamList(item_trans.name)[0]);

        Hashtable param = new Hashtable();
        param.Add("hero_id", hero_id);
        // ExpUse gets this plugin's action_heroes_btn as its op_callback, so the knight list can
        // be rebuilt after experience is used.
        param.Add("op_callback", MsgHelper.Action(m_cur_plugin, "action_heroes_btn"));

        MsgManager.Broadcast(MsgHelper.Action("ExpUse", "action_open"), param);
        yield break;
    }

    IEnumerator action_assign_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        Transform btn_trans = (Transform)hash_param["button"];
        // Position rows put the status first and the id second in their name, so index 1 here is
        // the position id set by SetPositionListInfo.
        Transform item_trans = btn_trans.parent.parent.parent;
        int pos_id = int.Parse(Util.GetParamList(item_trans.name)[1]);

        Hashtable param = new Hashtable();
        param.Add("pos_id", pos_id);
        param.Add("call_back", MsgHelper.Action(m_cur_plugin, "action_position_btn"));
        // The re_pos flag and a callback to action_position_btn go to the KnightAssign screen with
        // the chosen position id.
        param.Add("re_pos", true);

        MsgManager.Broadcast(MsgHelper.Action("KnightAssign", "action_open"), param);

        yield break;
    }

    IEnumerator action_unassign_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        Transform btn_trans = (Transform)hash_param["button"];
        Transform item_trans = btn_trans.parent.parent.parent;

        // Index 1 of the position row name is the position id written by SetPositionListInfo.
        int pos_id = int.Parse(Util.GetParamList(item_trans.name)[1]);

        KnightDetail knight_detail = KnightModel.GetKnightDetailByPosition(pos_id);

        // Only an assigned position needs a server request to unassign. For an unassigned one, the
        // code goes straight to refreshing the position list.
        if (knight_detail.m_is_assigned)
        {
            MdNetParam net_param = KnightModel.RequestUnAssignKnight(knight_detail.m_id);
            yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
            int err_code = NetProtocol.GetErrCode(net_param);
            // On a failed request the coroutine ends and the position list is not refreshed.
            if (err_code != (int)NetErrorCode.SUCCESS)
            {
                yield break;
            }
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_position_btn"));
    }

    IEnumerator action_heroes_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        // re_pos is passed on only when the caller set it. Otherwise view_heroes_btn uses true.
        if (hash_param.ContainsKey("re_pos"))
        {
            AddParam(hash_param, "re_pos", (bool)hash_param["re_pos"]);
        }

        //请求侍卫列表
        List<KnightDetail> hero_list = KnightModel.GetKnightList();
        AddParam(hash_param, "hero_list", hero_list);

        RenderView(hash_param);

        yield break;
    }

    IEnumerator action_position_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        //请求官职列表
        List<KnightPosition> hp_list = KnightModel.GetKnightPositionList();
        AddParam(hash_param, "position_list", hp_list);

        RenderView(hash_param);

        yield break;
    }
}
