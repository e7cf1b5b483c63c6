/*
 * Login and loading controller, opened on game_load, whose action_open coroutine runs the start-up
 * sequence and sends progress values to the loading view through PreRenderView. The steps are an
 * optional game center sign-in, the init request, a maintenance check, the asset update loop, Lua
 * packages, the server switch and model setup. It then opens the map, main and effect plugins and
 * waits until the map plugin reports that its open has ended. On failure it opens the Error window
 * or the account input page, and both paths end in action_error_commit, which runs the sequence
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class LoginCtl : WindowBaseCtl
{
    /// <summary>
    /// Maps each plugin name to a done flag for the plugins the load waits on; a flag stays false
    /// until that plugin's action_open:end message arrives.
    /// </summary>
    private Hashtable m_waiting_plugin;

    public LoginCtl()
        : base()
    {
    }

    public static void Init()
    {

        // The type name "LoginCtl" minus "Ctl" gives "Login", the plugin name that both listeners
        // route to.
        string model_name = typeof(LoginCtl).ToString().Replace("Ctl", "");
        MsgManager.AddListener("system:game_load", MsgHelper.Action(model_name, "action_open"), true);
        MsgManager.AddListener(MsgHelper.Action("system", "action_maintain_over"), MsgHelper.Action(model_name, "action_maintain_over"), false);
    }

    public override IEnumerator action_init(Hashtable map)
    {

        // The base init is started without being awaited, so the lines below run as soon as it
        // first yields or ends.
        StartCoroutine(base.action_init(map));

        ThreePartModel.Instance.Init();
        // 初始化音乐数据，注意，此处为初始化
        AudioModel.InitMusicData();
        yield return false;
    }
    
    public override IEnumerator action_open(Hashtable map) {
       
        MusicManager.Play(Enum_Music.start_music.ToString(), false, 1f, true);
        
        // Hashtable.Add throws on an existing key, so the incoming map must not already hold
        // "close_sound"; the reopen paths in this class always pass a new Hashtable.
        map.Add("close_sound", true);
        yield return StartCoroutine(base.action_open(map));

        m_waiting_plugin = new Hashtable();

        ClearParam(map);
        // 初始化
        {
            // Progress runs in three bands: 0 to 0.2 at the start, 0.2 to 0.8 for the init request
            // and asset update, and 0.8 to 0.99 for the final setup.
            int total_step = 3;
            AddParam(map, "step", total_step);
            AddParam(map, "rate", 0.04f);
            AddParam(map, "net", false);
            AddParam(map, "progress", 0.0f);
            AddParam(map, "max_progress", 0.2f);
            PreRenderView(map);

            if (Const.WITH_GAME_CENTER) {
                CGameCenter.LogIn();
                // Polls every 0.1 seconds and continues only once the sign-in reports done;
                // SetLastUser is called once at that point.
                while (true) {
                    if (CGameCenter.IsLogInDone()) {
                        CGameCenter.SetLastUser();
                        break;
                    }
                    yield return new WaitForSeconds(0.1f);
                }
            }

            // If an account replacement is in progress, the init request is skipped: the account
            // input flow runs on its own coroutine, this open ends, and it is run again through
            // action_error_commit.
            if (AccountUtil.IsAccountReplace == true)
            {
                StartCoroutine(CheckSymeraAccountReplace());
                yield break;
            }

            MdNetParam param = new MdNetParam(Const.s_static_url, "init", 1, false, false);

            param.SetIsLogin();
            param.SetTimeOut(30);
            param.AddParam("key0", AccountUtil.AccountRid);
            param.AddParam("key1", AccountUtil.AccountMail);
            param.AddParam("key2", AccountUtil.AccountPassword);
            param.AddParam("key3", string.Empty);
            // key4 is "1" only for a new game and empty otherwise; key3 is always empty.
            param.AddParam("key4", AccountModel.AccountNewGame ? "1" : string.Empty);

            AddParam(map, "progress", 0.2f);
            AddParam(map, "max_progress", 0.8f);
            AddParam(map, "net", false);
            PreRenderView(map);

            yield return StartCoroutine(NetProtocol.SyncRequest(param));

            int ret = NetProtocol.GetErrCode(param,true);
            // A nonzero error code, or a replacement flag set during the request, stops the load
            // and hands over to SetErrorWindow with the default network text.
            if (ret != 0 || AccountUtil.IsAccountReplace) {
                SetErrorWindow(ret, true);
                yield break;
            }

            // 检查维护状态(第一次初始化的时候也需要)
            MaintainInfo m_maintain = MaintainModel.GetMaintain();
            // Status 2 or 3 broadcasts the maintenance update and stops here. When the system
            // action_maintain_over message arrives, action_maintain_over reopens this plugin and
            // the sequence starts again.
            if (m_maintain.m_status == 3 || m_maintain.m_status == 2)
            {
                MsgManager.Broadcast(MsgHelper.Action("data", "action_op_maintain_update"), new Hashtable());
                yield break;
            }
            
        }

        // 资源更新下载
        {
            // 开始处理表数据 边下载表边处理
            AssetUpdateManager.AdjustmentDownload(10, 1f);
            AssetUpdateManager.LoadMeta(new Hashtable());

            float cur_min_progress = 0.2f;
            float cur_max_progress = 0.8f;
            bool need_update = false;
            int loaded_size = 0;
            int loaded_size_new = 0;
            int total_size = 0;

            while (!AssetUpdateManager.IsFinishedInitUpdate())
            {
                need_update = true;
                AssetUpdateManager.GetUpdateProgress(ref loaded_size_new, ref total_size);
                // loaded_size only grows, so a lower report from the update manager never moves
                // the bar backwards.
                if (loaded_size_new >= loaded_size)
                {
                    loaded_size = loaded_size_new;
                }
                AddParam(map, "loaded_size", loaded_size);
                AddParam(map, "total_size", total_size);

                // Example: a total of 200 with 50 loaded gives 0.2 + 0.6 / 200 * 50 = 0.35. With
                // total_size 0 the float division gives Infinity, and NaN when loaded_size is also
                // 0.
                float cur_load_progress = cur_min_progress + (cur_max_progress - cur_min_progress) / total_size * loaded_size;

                AddParam(map, "progress", cur_min_progress);
                AddParam(map, "rate", 0.001f);
                AddParam(map, "max_progress", cur_load_progress);
                AddParam(map, "net", false);
                PreRenderView(map);

                yield return new WaitForSeconds(0.05f);
               
            }
            // The final 100 of 100 frame, which places the bar at 0.8, is shown only when the loop
            // ran at least once.
            if (need_update)
            {
                AddParam(map, "loaded_size", 100);
                AddParam(map, "total_size", 100);

                float cur_load_progress = cur_min_progress + (cur_max_progress - cur_min_progress);
                AddParam(map, "progress", cur_min_progress);
                AddParam(map, "rate", 0.001f);
                AddParam(map, "max_progress", cur_load_progress);
                AddParam(map, "net", false);
                PreRenderView(map);

                yield return new WaitForSeconds(0.05f);
            }
            // Unity's overloaded equality makes a destroyed object compare equal to null, so the
            // coroutine ends here if the controller was destroyed during the waits above.
            if (this == null)
            {
                Debug.LogError("reloading");
                yield break;
            }

            AssetUpdateManager.HandleCacheAsset();
            AssetUpdateManager.AdjustmentDownload(2, 1f);
        }

        // 初始化lua包
        MainLua.LoadAllPkg();

        {
            // The player detail is read again after SwitchServer, so the kingdom id is taken after
            // the switch.
            PlayerDetail self_player = PlayerModel.GetSelfPlayerDetail();
            UserData.SwitchServer(self_player.m_svr_id);
            PlayerDetail local_player = PlayerModel.GetSelfPlayerDetail();
            UserData.KindomId = local_player.m_kid;
        }

        AddParam(map, "progress", 0.8f);
        AddParam(map, "max_progress", 0.99f);
        AddParam(map, "net", false);
        PreRenderView(map);

        {

            BaseLocalize.SetGet(DocmData.GetLabel);

            ModelInit();

            UmengStat.Init();
            AppsFlyer.AppLaunch();
            FlurryStat.InitFacebook();
            MATStat.InitMATStat(UserData.GetUserId().ToString());
            MATStat.TrackDailyFirstOpen();
        }
        
        {
            // 初始化需要等待的插件
            this.m_waiting_plugin = new Hashtable();
            AddWaitPlugin("FreeMap");

            // 读取存储的状态
            UserData.ShowKvkEvent = ConfigUtil.GetBoolField(ConfigType.KVK_EVNT_ANIM_OPEN);
        
            Hashtable open_hash = new Hashtable();
            open_hash.Add("login", true);
			
            MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_open"), open_hash);
            MsgManager.Broadcast(MsgHelper.Action("Main", "action_open"), open_hash);

            MsgManager.Broadcast(MsgHelper.Action("Effect", "action_open"), open_hash);
        }
        // 主插件全部初始化完毕
        // 等待插件所有步骤完成
        while(true) {
            // Rechecks the table every 0.05 seconds and leaves only when every entry is true,
            // which here means FreeMap has reported the end of its open.
            bool all_over = true;
            foreach (DictionaryEntry de in m_waiting_plugin) {
                bool over = (bool)de.Value;
                if (!over) {
                    all_over = false;
                }
            }
            if (all_over) {
                break;
            }
            yield return new WaitForSeconds(0.05f);
        }

        DataManager.LoginOver = true;
        yield return new WaitForSeconds(0.05f);
       
        // After LoginOver is set and one more short wait, load_over goes out, chat and event data
        // are requested, and this window closes.
        MsgManager.Broadcast(MsgHelper.Action("system", "load_over"), new Hashtable());
        
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_load_chat_data"), new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(map);

        yield return false;
    }


    IEnumerator action_load_chat_data(Hashtable hash_param)
    {
        // Both requests are sent asynchronously, and the coroutine ends without waiting for their
        // responses.
        MdNetParam param = null;
        param = ChatModel.RequestGetMessage(true);
        NetProtocol.AsyncRequest(param);
        param = EventModel.RequestAllEventInfo();
        NetProtocol.AsyncRequest(param);
        yield break;
    }

	private void ModelInit() {

        // Runs after SwitchServer in action_open, so MapModel.SetMapSvrId below gets the id of the
        // switched server.
        AudioModel.Init();
        IapUtil.Initialize();
        CityModel.Init();
        MapModel.Init();
        MapModel.SetMapSvrId(UserData.GetServerId());


        TaskModel.Init();
        EquipmentModel.Init();

        ReportModel.Init();
        PlayerModel.Clear();
        ActionModel.Clear();
        MailModel.Init();
        TipModel.Init();
        MainModel.Init();
        EventModel.Initialize();
        AllianceModel.Initialize();
        ChatModel.Initialize();

        GameData.Init();
        EditModel.Init();
        Md5Model.Init();
        BuildingModel.Init();
        ServerModel.Init();
        EffectModel.Init();
        AccountModel.Init();
        ResearchModel.Init();
        BroadcastModel.Init();
        GuideModel.Init();
        MarchSelectModel.Init();
		BlackListModel.Init();


        if (!Const.IS_RELEASE && Const.ENABLE_CMD) {
            TestUtil.Init();
        }
    }

    public IEnumerator CheckSymeraAccountReplace() {
        // Opens the account input page on its change page and waits frame by frame until the
        // replacement flag clears. It then sends action_error_commit so the whole login runs
        // again.
        if (AccountUtil.IsAccountReplace) {

            Hashtable account_param = new Hashtable();
            account_param.Add("page_state", ACCOUNT_INPUT_TYPE.CHANGE_PAGE_TYPE);
            MsgManager.Broadcast(MsgHelper.Action("AccountInput", "action_open"), account_param);
            while (true) {
                if (!AccountUtil.IsAccountReplace) {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            MsgManager.Broadcast(MsgHelper.Action("Login", "action_error_commit"), null);
        }

        yield break;
    }

    public override IEnumerator action_close(Hashtable map) {

        MusicManager.Stop(Enum_Music.start_music.ToString());
        RenderView(map);
        yield break;
    }
    
    public IEnumerator action_error_commit(Hashtable map)
    {
        Debuger.LogWarning("action_error_commit --");
        // Reopens with a fresh Hashtable, so action_open restarts from its first step and its Add
        // of "close_sound" succeeds.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), new Hashtable());
        yield return false;
    }
    
    private void SetErrorWindow(int ret, bool use_default)
    {
        // Codes of 40000 and up, or the replacement flag, go to the account replacement flow
        // instead of an error window: 40001 goes there, while 500 shows the error.
        if (ret >= 40000|| AccountUtil.IsAccountReplace)
        {
            AccountUtil.ReplaceAccount();
            StartCoroutine(CheckSymeraAccountReplace());
            return;
        }


        Hashtable map = new Hashtable();
        string desc = DocmData.GetErrorDesc(ret);
        // With use_default, the text from DocmData.GetErrorDesc is replaced by a fixed network
        // message. The OK button leads to action_error_commit and a fresh login run.
        if (use_default )
        {
            desc = "Network Error!\nPlease check your network.";
        }

        map.Add("status", 0);
        map.Add("content", desc);
        map.Add("ok_callback", MsgHelper.Action("Login", "action_error_commit"));

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
    }

    private void AddWaitPlugin(string plugin) {
        // Hashtable.Add rejects a duplicate name, and action_open builds a new table before each
        // AddWaitPlugin call.
        m_waiting_plugin.Add(plugin, false);
        MsgManager.AddListener(plugin + ":action_open:end", PluginInitCallBack);
    }
    /// <summary>
    /// 插件初始化完毕之后的回调
    /// </summary>
    /// <param name="map"></param>
    private void PluginInitCallBack(Hashtable map) {
        string plugin = (string)map["plugin"];
        // End messages from plugins that are not in the table are ignored.
        if (m_waiting_plugin.ContainsKey(plugin)) {
            // 恢复等待表中对应插件的状态
            m_waiting_plugin.Remove(plugin);
            m_waiting_plugin.Add(plugin, true);

            // 如果插件没有对应的消息了，就取消监听
            MsgManager.RemoveListener(plugin + ":action_open:end", PluginInitCallBack);
        }
    }

    public void action_maintain_over(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), new Hashtable());
    }

    private void SetDocAndGameTabel()
    {
        // Both builders are reused for the two decrypts; setting Length to RESPONSE_LENGTH before
        // each call pads or cuts them to that size.
        StringBuilder resp_stream = new StringBuilder(DataManager.RESPONSE_LENGTH);
        StringBuilder signature_stream = new StringBuilder(DataManager.RESPONSE_LENGTH);

        TextAsset doc_data = (TextAsset)(ResourceManager.Load("Config/document_english", string.Empty));
        
        if (doc_data != null)
        {
            resp_stream.Length = DataManager.RESPONSE_LENGTH;
            signature_stream.Length = DataManager.RESPONSE_LENGTH;

            ExternalLib.DecryptContent(doc_data.text, doc_data.text.Length, resp_stream, DataManager.RESPONSE_LENGTH, signature_stream, DataManager.RESPONSE_LENGTH, true);
            JSONObject doc_json_data = new JSONObject(resp_stream.ToString());
            // The table is registered only when the decrypted text parses as valid JSON holding
            // the expected field; otherwise only an error is logged.
            if(JSONObject.IsValid(doc_json_data) && doc_json_data.HasField("op_doc_data"))
                DataManager.SetTable("op_doc_data", doc_json_data["op_doc_data"], null);
            else
                Debug.LogError("load Config/document_english failed");
        }
        else
        {
            Debug.LogError("load Config/document_english failed");
        }

        TextAsset game_data = (TextAsset)(ResourceManager.Load("Config/game", string.Empty));
        
        if (game_data != null)
        {

            resp_stream.Length = DataManager.RESPONSE_LENGTH;
            signature_stream.Length = DataManager.RESPONSE_LENGTH;

            ExternalLib.DecryptContent(game_data.text, game_data.text.Length, resp_stream, DataManager.RESPONSE_LENGTH, signature_stream, DataManager.RESPONSE_LENGTH, true);
            JSONObject game_data_json = new JSONObject(resp_stream.ToString());

            if (JSONObject.IsValid(game_data_json) && game_data_json.HasField("op_game_data"))
                DataManager.SetTable("op_game_data", game_data_json["op_game_data"], null);
            else
                Debug.LogError("load Config/game failed");

        }
        else
        {
            Debug.LogError("load Config/game failed");
        }
    }

    private void LoadUIAtlas()
    {
        GameObject normal_atlas_obj = (GameObject)(ResourceManager.Load("Atlas/AltasPrefab/UIAtlas", string.Empty));
        GameObject real_atlas_obj = (GameObject)(ResourceManager.Load("Atlas/AltasPrefab/UIAtlas_Real", string.Empty));
        GameObject local_atlas_obj = (GameObject)(Resources.Load("Atlas/AltasPrefab/UIAtlas"));

        // Only a loaded real atlas is used. NGUI's replacement field makes both the normal and the
        // local atlas forward to it. If the real prefab has no UIAtlas component, nothing changes
        // and nothing is logged.
        if (real_atlas_obj != null)
        {
            UIAtlas real_atlas = real_atlas_obj.GetComponent<UIAtlas>();
            if (real_atlas != null)
            {
                if (normal_atlas_obj != null)
                {
                    UIAtlas normal_atlas = normal_atlas_obj.GetComponent<UIAtlas>();
                    if (normal_atlas != null)
                    {
                        normal_atlas.replacement = real_atlas;
                    }
                    else
                    {
                        Debug.LogError("the atlas is null");
                    }
                }
                else
                {
                    Debug.LogError("load Atlas/AltasPrefab/UIAtlas failed");
                }

                if (local_atlas_obj != null)
                {
                    UIAtlas local_atlas = local_atlas_obj.GetComponent<UIAtlas>();
                    if (local_atlas != null)
                    {
                        local_atlas.replacement = real_atlas;
                    }
                    else
                    {
                        Debug.LogError("the local uiatlas is null");
                    }
                }
                else
                {
                    Debug.LogError("load local resource Atlas/AltasPrefab/UIAtlas failed");
                }

            }
        }
        else
        {
            Debug.LogError("load Atlas/AltasPrefab/UIAtlas_Real failed");
        }
    }
}
