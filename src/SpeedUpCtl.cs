/*
 * Drives a speed-up window for one timed action. On open or refresh, it reads the action id, type,
 * callback and rally fields from the message table. It then asks SpeedUpModel for the timing base
 * and the speed-up data, and passes them to the view through RenderView. Button handlers send item
 * use, buy-and-use, gem, free or help requests through NetProtocol.SyncRequest, then broadcast
 * action_refresh_window or action_close. The instance fields carry the current action between
 * handlers, so action_open or action_refresh_window must have run first. Three static counters
 * track repeated presses of one item and can force a purchase confirmation.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SpeedUpCtl : WindowBaseCtl
{
    public SpeedUpCtl()
    {

    }

    /// <summary>
    /// Seconds remaining, computed as the base end time minus the current game time and passed to
    /// SpeedUpModel.GetSpeedUp.
    /// </summary>
    private long m_left_time = 0;
    /// <summary>
    /// Stays -1 until an open or refresh message supplies action_id; every button handler looks up
    /// the action by this id.
    /// </summary>
    private long m_action_id = -1;
    /// <summary>
    /// Rally side and rally action are only sent by the item requests when the action is a rally
    /// reinforce; action_close resets both.
    /// </summary>
    private int m_side = 0;
    private int m_action_type = -1;
    private long m_rally_war_action = 0;
    /// <summary>
    /// Message name broadcast once by action_close, then cleared.
    /// </summary>
    private string m_action_callback = string.Empty;

    /// <summary>
    /// Static, so shared by all instances: the last item id pressed with the use button, its press
    /// count, and the game time that starts the current group of three presses.
    /// </summary>
    private static int m_last_use_item_id = 0;
    private static int m_use_item_times = 0;
    private static long m_start_use_item_time = 0;

    /// <summary>
    /// Makes a successful purchase message trigger action_refresh, so the item list is rebuilt with
    /// new owned counts.
    /// </summary>
    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("system", "action_iap_purchase_success"),
            MsgHelper.Action("SpeedUp", "action_refresh"),
            false);

    }

    public override IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Defaults to true when the table has no re_pos key; it is read before ClearParam runs and
        // added back afterwards so the view still receives it.
        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        ClearParam(hash_param);

        if (hash_param.ContainsKey("action_callback"))
        {
            m_action_callback = (string)hash_param["action_callback"];
        }

        if (hash_param.ContainsKey("action_id"))
        {
            m_action_id = (long)hash_param["action_id"];
        }

        if (hash_param.ContainsKey("action_type"))
        {
            m_action_type = (int)hash_param["action_type"];
        }

        if (hash_param.ContainsKey("rally_war_side"))
        {
            m_side = (int)hash_param["rally_war_side"];
        }

        if (hash_param.ContainsKey("rally_war_action"))
        {
            m_rally_war_action = (long)hash_param["rally_war_action"];
        }

        // Example: an end time of 1000 and a game time of 940 give m_left_time 60.
        SpeedUpBase base_info = SpeedUpModel.GetSpeedUpBase(m_action_id, m_action_type);

        // Remaining seconds at open time; refresh_window recomputes this value on each refresh.
        m_left_time = base_info.m_end_time - TimerManager.GameTime();

        // Open passes true as the last argument, while action_refresh_window passes false.
        SpeedUp speed_up = SpeedUpModel.GetSpeedUp(m_action_id, m_action_type, m_left_time, true);

        // SpeedUpView.view_open casts re_pos, action_id, action_callback and speed_up without
        // checking for them, so all of these keys must be added here.
        AddParam(hash_param, "action_type", m_action_type);
        AddParam(hash_param, "action_id", m_action_id);
        AddParam(hash_param, "action_callback", m_action_callback);
        AddParam(hash_param, "re_pos", re_pos);
        AddParam(hash_param, "speed_up", speed_up);
        
        RenderView(hash_param);
    }

    /// <summary>
    /// Reached through the purchase-success listener; the message has no action keys, so
    /// action_refresh_window keeps the stored id, type and callback and keeps the list position.
    /// </summary>
    IEnumerator action_refresh(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_refresh_window"), hash_table);
        yield break;
    }

    /// <summary>
    /// Callers send either re_pos false, or only action_id (from the view's guide check); in the
    /// second case re_pos defaults to true and the list repositions.
    /// </summary>
    public IEnumerator action_refresh_window(Hashtable hash_param)
    {
        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        ClearParam(hash_param);

        if (hash_param.ContainsKey("action_callback"))
        {
            m_action_callback = (string)hash_param["action_callback"];
        }

        if (hash_param.ContainsKey("action_id"))
        {
            m_action_id = (long)hash_param["action_id"];
        }

        if (hash_param.ContainsKey("action_type"))
        {
            m_action_type = (int)hash_param["action_type"];
        }

        // Unlike action_open, action_type and action_id stay unchanged when the message omits
        // them; m_left_time is recomputed from the current game time.
        m_left_time = SpeedUpModel.GetSpeedUpBase(m_action_id, m_action_type).m_end_time - TimerManager.GameTime();
        SpeedUp speed_up = SpeedUpModel.GetSpeedUp(m_action_id, m_action_type, m_left_time, false);

        AddParam(hash_param, "action_type", m_action_type);
        AddParam(hash_param, "action_id", m_action_id);
        AddParam(hash_param, "action_callback", m_action_callback);
        AddParam(hash_param, "re_pos", re_pos);
        AddParam(hash_param, "speed_up", speed_up);

        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Renders the close first, then broadcasts the stored callback with an empty table; clearing
    /// it means a later close does not broadcast it again.
    /// </summary>
    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);

        if (!string.IsNullOrEmpty(m_action_callback))
        {
            MsgManager.Broadcast(m_action_callback, new Hashtable());
        }

        m_action_callback = string.Empty;

        // m_action_id and m_left_time are not reset here.
        m_side = 0;
        m_action_type = -1;
        m_rally_war_action = 0;

        yield break;
    }

    /// <summary>
    /// Passes a null table, which action_close then hands to RenderView.
    /// </summary>
    IEnumerator action_speedup_page_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_close"), null);
        yield break;
    }

    /// <summary>
    /// SpeedUpView.SetSpeedUpItemValue prefixes each row name with the item id; the button must sit
    /// three levels below that row for the first parsed param to be the id.
    /// </summary>
    IEnumerator action_use_item_btn(Hashtable hash_param)
    {
        Transform btn_tran = (Transform)hash_param["button"];

        int item_id = int.Parse(Util.GetParamList(btn_tran.parent.parent.parent.name)[0]);

        // Example with the same item pressed repeatedly: count 1 sets the start time, 2 and 3
        // leave it, 4 resets it (4 % 3 == 1), so the start time marks the first press of each
        // group of three.
        if (item_id != m_last_use_item_id)
        {
            m_last_use_item_id = item_id;
            m_use_item_times = 1;

            m_start_use_item_time = TimerManager.GameTime();
        }
        else
        {
            m_use_item_times++;

            if (m_use_item_times % 3 == 1)
            {
                m_start_use_item_time = TimerManager.GameTime();
            }
        }

        // When the server cache has no such action, the rally reinforce action with the same id is
        // used instead.
        ActionDetail ad = ActionModel.GetActionDetail(m_action_id, ActionModel.CACHE_SERVER);

        if (ad.m_action_id == ActionDetail.INVALID_ACTION_ID)
        {
            ad = RallyWarModel.GetRallyReinforceAction(m_action_id);
        }

        MdNetParam mdnp = null;

        // Only rally reinforce actions send the rally action and side; all others pass 0.
        if (ad.m_action_type == ActionModel.ACTION_TYPE_RALLY_REINFORCE)
        {
            mdnp = ItemModel.ItemUse(item_id, m_action_id, ad.m_second_class, m_rally_war_action, m_side);
        }
        else
        {
            mdnp = ItemModel.ItemUse(item_id, m_action_id, ad.m_second_class, 0);
        }

        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int err_code = NetProtocol.GetErrCode(mdnp);

        // On a nonzero error code the window is neither refreshed nor re-rendered.
        if (err_code != 0)
        {
            yield break;
        }

        // re_pos false keeps the list scrolled where it is after the owned count changes.
        Hashtable hash_table = new Hashtable();
        hash_table.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_refresh_window"), hash_table);
        RenderView(hash_param);
    }

    /// <summary>
    /// Example: same item, count 3, start time 100, game time 108; 8 ≤ 10, so confirmation is
    /// always asked. Otherwise it is asked only when the price reaches the consume-remind
    /// threshold.
    /// </summary>
    IEnumerator action_buy_and_use_item_btn(Hashtable hash_param)
    {
        Transform btn_tran = (Transform)hash_param["button"];

        int item_id = int.Parse(Util.GetParamList(btn_tran.parent.parent.parent.name)[0]);

        if ((item_id == m_last_use_item_id) &&
            (m_use_item_times > 2) &&
            (TimerManager.GameTime() - m_start_use_item_time <= 10))
        {
            // The counters are cleared on both paths, so the next use press starts a new group at
            // count 1.
            ResetStatus();

            string call_back = MsgHelper.Action(m_cur_plugin, "action_buy_and_use_item_btn_callback");
            string content = DocmData.GetLabel(16023);
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);

            MdUtil.ConsumeRemind(call_back, content, map);

            yield break;
        }

        ResetStatus();

        int price = ItemModel.GetItemById(item_id).m_price;

        // Below the threshold the purchase goes ahead without a prompt, by broadcasting the same
        // callback message the confirmation would deliver.
        if (price < GameData.GetConsumeRemind())
        {
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);

            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_buy_and_use_item_btn_callback"), map);

            yield break;
        }

        {
            string call_back = MsgHelper.Action(m_cur_plugin, "action_buy_and_use_item_btn_callback");
            string content = DocmData.GetLabel(16023);
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);

            MdUtil.ConsumeRemind(call_back, content, map);
        }
    }

    /// <summary>
    /// item_id falls back to 0 when the table lacks it. The price is read again from the item so
    /// that it can be sent with ItemBuyUse.
    /// </summary>
    IEnumerator action_buy_and_use_item_btn_callback(Hashtable hash_param)
    {
        int item_id = 0;

        if (hash_param.Contains("item_id"))
        {
            item_id = (int)hash_param["item_id"];
        }

        int price = ItemModel.GetItemById(item_id).m_price;

        // Same action lookup and rally reinforce fallback as action_use_item_btn.
        ActionDetail ad = ActionModel.GetActionDetail(m_action_id, ActionModel.CACHE_SERVER);

        if (ad.m_action_id == ActionDetail.INVALID_ACTION_ID)
        {
            ad = RallyWarModel.GetRallyReinforceAction(m_action_id);
        }

        MdNetParam mdnp = null;

        if (ad.m_action_type == ActionModel.ACTION_TYPE_RALLY_REINFORCE)
        {
            mdnp = ItemModel.ItemBuyUse(item_id, price, m_action_id, ad.m_second_class, m_rally_war_action, m_side);
        }
        else
        {
            mdnp = ItemModel.ItemBuyUse(item_id, price, m_action_id, ad.m_second_class, 0);
        }

        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int err_code = NetProtocol.GetErrCode(mdnp);

        if (err_code != 0)
        {
            yield break;
        }

        Hashtable hash_table = new Hashtable();
        hash_table.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_refresh_window"), hash_table);
        RenderView(hash_param);
    }

    /// <summary>
    /// The action detail is fetched before the request so the collect effect can still use it after
    /// the speed-up completes.
    /// </summary>
    IEnumerator action_instant_btn(Hashtable hash_param)
    {
        ActionDetail action_detail = ActionModel.GetActionDetail(m_action_id, ActionModel.CACHE_SERVER);

        int cost_gems = SpeedUpModel.GetSpeedUpBase(m_action_id, -1).m_cost_gem;

        // Asks SpeedUpModel with type -1 and zero left time, and sends the gem cost from its
        // m_speedup_base.
        MdNetParam mdnp = ActionModel.RequestGemSpeedUp(m_action_id, SpeedUpModel.GetSpeedUp(m_action_id, -1, 0, true).m_speedup_base.m_cost_gem);

        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int err_code = NetProtocol.GetErrCode(mdnp);

        if (err_code != 0)
        {
            yield break;
        }

        // On success the effect plays before the close broadcast.
        PlayCollectEffect(action_detail);

        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_close"), null);
        RenderView(hash_param);
    }

    /// <summary>
    /// Only build, research and fortress actions broadcast an Effect collect message; other action
    /// types show nothing.
    /// </summary>
    void PlayCollectEffect(ActionDetail action_detail)
    {
        CollectEffectParam action_param = new CollectEffectParam();

        if (action_detail.m_action_type == ActionModel.ACTION_TYPE_BUILD)
        {
            // Build and fortress actions both carry an ActionParamBuild in m_param; build uses its
            // place id directly, while fortress first loads the building detail.
            ActionParamBuild build_param = (ActionParamBuild)action_detail.m_param;

            action_param = EffectModel.GetBuildingCollectParam(build_param.m_place_id);

            Hashtable map = new Hashtable();
            map.Add("collect_effect_parma", action_param);

            MsgManager.Broadcast(MsgHelper.Action("Effect", "action_collect_effect"), map);
        }
        else if (action_detail.m_action_type == ActionModel.ACTION_TYPE_RESEARCH)
        {
            // Research effects are placed at the laboratory building's position.
            int position = BuildingModel.GetPosByType(BuildingModel.BUIIDING_TYPE_LABORATORY);

            ActionParamResearch action_param_research =
                       (ActionParamResearch)action_detail.m_param;

            action_param = EffectModel.GetResearchCollectParam(position, action_param_research);

            Hashtable map = new Hashtable();
            map.Add("collect_effect_parma", action_param);

            MsgManager.Broadcast(MsgHelper.Action("Effect", "action_collect_effect"), map);
        }
        else if (action_detail.m_action_type == ActionModel.ACTION_TYPE_BUILD_FORTRESS)
        {
            ActionParamBuild build_param = (ActionParamBuild)action_detail.m_param;

            BuildingDetail building_detail = BuildingModel.GetBuildingDetail(build_param.m_id, BuildingModel.CACHE_LOCAL, build_param.m_place_id);

            action_param = EffectModel.GetBuildingCollectParam(building_detail);

            Hashtable map = new Hashtable();
            map.Add("collect_effect_parma", action_param);

            MsgManager.Broadcast(MsgHelper.Action("Effect", "action_collect_effect"), map);
        }
    }

    IEnumerator action_free_btn(Hashtable hash_param)
    {
        ActionDetail action_detail = ActionModel.GetActionDetail(m_action_id, ActionModel.CACHE_SERVER);

        MdNetParam mdnp = ActionModel.RequestFreeSpeedUp(m_action_id);

        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int err_code = NetProtocol.GetErrCode(mdnp);

        if (err_code != 0)
        {
            yield break;
        }

        // Here the close is broadcast before the effect plays, the reverse of action_instant_btn.
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_close"), null);

        PlayCollectEffect(action_detail);

        RenderView(hash_param);
    }

    /// <summary>
    /// Opens the Error window with the given content; status defaults to 0.
    /// </summary>
    void SetErrorWindow(string content, int status = 0)
    {
        Hashtable map = new Hashtable();
        map.Add("status", status);
        map.Add("content", content);

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
    }

    /// <summary>
    /// Requests alliance help for the current action, then broadcasts action_refresh_window with
    /// re_pos false.
    /// </summary>
    IEnumerator action_help_btn(Hashtable map)
    {
        ActionDetail action = ActionModel.GetActionDetail(m_action_id, ActionModel.CACHE_SERVER);
        MdNetParam param = AllianceModel.RequestHelpSelf(action.m_action_id);

        yield return StartCoroutine(NetProtocol.SyncRequest(param));
        int err_code = NetProtocol.GetErrCode(param);

        if (err_code != 0)
        {
            yield return false;
        }

        Hashtable hash_table = new Hashtable();
        hash_table.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_refresh_window"), hash_table);

    }

    /// <summary>
    /// Public so other code can clear the shared press counters.
    /// </summary>
    public void ResetStatus()
    {
        m_last_use_item_id = 0;
        m_use_item_times = 0;
        m_start_use_item_time = 0;
    }
}
