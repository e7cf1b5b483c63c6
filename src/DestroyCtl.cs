/*
 * Controls the building demolition window. Opening it loads the building at the given position and
 * stores optional callback message names. Each of the three demolish buttons sends a synchronous
 * remove request; on success it plays a sound, refreshes build progress, closes the window and
 * fires the stored callbacks. Other buttons open a gem-payment window for the current build action
 * or reload the building state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DestroyCtl : WindowBaseCtl
{
    // - 基本数据
    private BuildingDetail m_building_detail = new BuildingDetail();
    private string m_destroy_callback = string.Empty;       // 是否有拆除后的回调
    private string m_pre_win_callback = string.Empty;		// 在拆除窗口之前需要打开的回调

    public override IEnumerator action_init(Hashtable map) {
        yield return StartCoroutine(base.action_init(map));
    }

    /// <summary>
    /// A missing "building_pos" key makes the unboxing cast throw. Both callbacks are reset before
    /// being read so values from an earlier opening do not carry over.
    /// </summary>
    public override IEnumerator action_open(Hashtable map) {
        yield return StartCoroutine(base.action_open(map));
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        int pos = (int)map["building_pos"];
        m_building_detail = BuildingModel.GetBuildingDetailByPos(pos);
        m_destroy_callback = string.Empty;
        m_pre_win_callback = string.Empty;
        if(map.ContainsKey("destroy_callback"))
            m_destroy_callback = (string)map["destroy_callback"];
        if(map.ContainsKey("pre_win_callback"))
            m_pre_win_callback = (string)map["pre_win_callback"];
        Item item_info = ItemModel.GetItemById(9); // DestroyId
        ClearParam(map);
        AddParam(map, "item_info", item_info);
        AddParam(map, "building_detail", m_building_detail);
        RenderView(map);
        yield return false;
    }

    /// <summary>
    /// Clears the view parameters and renders again, so the view draws with no building data.
    /// </summary>
    public override IEnumerator action_close(Hashtable map) {
        ClearParam(map);
        RenderView(map);
        yield return null;
    }

    // - 关闭
    public IEnumerator action_close_btn(Hashtable map) {
        ClearParam(map);
        // 派发消息
        yield return MsgManager.Broadcast(MsgHelper.Action("Destroy", "action_close"), null);
    }

    // - 可强拆
    public IEnumerator action_can_destory_btn(Hashtable map) {
        // The third argument picks the removal mode: 0 here, 1 with an owned item and 2 for
        // buy-and-use. Only error code 0 runs the success steps; on any other code the window
        // stays open.
        MdNetParam net_param = BuildingModel.RequestRemove(m_building_detail.m_id, m_building_detail.m_pos_id, 0, m_building_detail.m_remove_time);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param);
        if(err_code == 0) {
            MusicManager.Play(Enum_Music.cuihui.ToString());
            // 派发消息
            MsgManager.Broadcast(MsgHelper.Action("system", "action_refresh_build_progress"), new Hashtable());
            // 关闭拆除窗口
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
            // 拆除回调
            DestroyCallback();
        }
    }

    // - 已有拆除符
    public IEnumerator action_use_btn(Hashtable map) {
        MdNetParam net_param = BuildingModel.RequestRemove(m_building_detail.m_id, m_building_detail.m_pos_id, 1, m_building_detail.m_remove_time);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param);
        if(err_code == 0) {
            MusicManager.Play(Enum_Music.cuihui.ToString());
            // 派发消息
            MsgManager.Broadcast(MsgHelper.Action("system", "action_refresh_build_progress"), new Hashtable());
            // 关闭拆除窗口
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
            // 拆除回调
            DestroyCallback();
        }
    }

    // - 即买即用
    public IEnumerator action_buy_and_use_btn(Hashtable map) {
        MdNetParam net_param = BuildingModel.RequestRemove(m_building_detail.m_id, m_building_detail.m_pos_id, 2, m_building_detail.m_remove_time);
        yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
        int err_code = NetProtocol.GetErrCode(net_param);
        if(err_code == 0) {
            MusicManager.Play(Enum_Music.cuihui.ToString());
            // 派发消息
            MsgManager.Broadcast(MsgHelper.Action("system", "action_refresh_build_progress"), new Hashtable());
            // 关闭拆除窗口
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
            // 拆除回调
            DestroyCallback();
        }
    }

    // - 拆除状态
    public IEnumerator action_refresh(Hashtable map) {
        // Receives the building detail broadcast by action_refresh_status and renders it again.
        m_building_detail = (BuildingDetail)map["building_detail"];
        RenderView(map);
        yield return null;
    }

    // - 花费金币拆除
    public IEnumerator action_can_not_destory_btn(Hashtable hash_param) {
        Hashtable map = new Hashtable();
        Item item = new Item();
        List<ActionDetail> building_list = ActionModel.GetBuildList();
        if (building_list.Count > 0)
        {
            // Gem cost uses the first build action's remaining time minus the free instant time,
            // with at least 1 charged. For example, an end of 1200, a current time of 1000 and 300
            // free gives -100, so 1 is used.
            int time = (int)(building_list[0].m_time_end - TimerManager.GameTime() - GameData.GetFreeInstantTime());
            if (time <= 0)
            {
                time = 1;
            }

            item.m_price = DataUtil.TimeToGem(time);
            map.Add("action_id", building_list[0].m_action_id);
            map.Add("status", InstantType.Remove_Goldnot);
            map.Add("type", true);
            map.Add("cost_gems", item.m_price);
            MsgManager.Broadcast(MsgHelper.Action("QueueAdd", "action_open"), map);
        }
        yield break;
    }

    // - 刷新
    public IEnumerator action_refresh_status(Hashtable map) {
        // Re-reads the building and routes it through the Destroy action_refresh message, so the
        // view updates through the same path as outside refreshes.
        m_building_detail = BuildingModel.UpdateBuildingDetail(m_building_detail);
        Hashtable table = new Hashtable();
        table.Add("building_detail", m_building_detail);
        MsgManager.Broadcast(MsgHelper.Action("Destroy", "action_refresh"), table);
        yield break;
    }

    /// <summary>
    /// Fires the demolish callback first and the pre-window callback second. Each is nulled after
    /// sending, so a second success does not fire it again.
    /// </summary>
    private void DestroyCallback()
    {
        if (!string.IsNullOrEmpty(m_destroy_callback))
        {
            MsgManager.Broadcast(m_destroy_callback, new Hashtable());
            m_destroy_callback = null;
        }
        if (!string.IsNullOrEmpty(m_pre_win_callback))
        {
            MsgManager.Broadcast(m_pre_win_callback, new Hashtable());
            m_pre_win_callback = null;
        }
    }
}
