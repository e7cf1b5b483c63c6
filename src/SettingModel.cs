/*
 * Applies player settings. Every switch method writes the new value through ConfigUtil.ModifyField
 * before anything else. The toggle methods then broadcast a MsgManager action so listeners can
 * refresh, while SwitchLanguage only writes. The language helpers read the player language table
 * from DocmData, keep entries whose status is 1, and attach the icon DataUtil gives for each id.
 */
using System.Collections;
using System.Collections.Generic;

public class SettingModel
{
    public SettingModel()
    {
    }
    
    public static void SwitchKvkAnim(bool turn_on)
    {
        // Also mirrors the value into UserData.ShowKvkEvent, so code reading that flag sees it
        // without going through config.
        ConfigUtil.ModifyField(ConfigType.KVK_EVNT_ANIM_OPEN, new JSONObject(turn_on));
        UserData.ShowKvkEvent = turn_on;
        
        // The payload carries the new state under "turn_on" and sets force_refresh to true.
        Hashtable data = new Hashtable();
        data.Add("turn_on", turn_on);
        data.Add("force_refresh", true);
        MsgManager.Broadcast(MsgHelper.Action("kvk", "action_kvk_anim_switch_update"), data);
    }

    /// <summary>
    /// Music and sound share the "music" channel but use separate actions, each with the new state
    /// under "turn_on".
    /// </summary>
    public static void SwitchMusic(bool turn_on)
    {
        ConfigUtil.ModifyField(ConfigType.MUSIC, new JSONObject(turn_on));
        Hashtable data = new Hashtable();
        data.Add("turn_on", turn_on);
        MsgManager.Broadcast(MsgHelper.Action("music", "action_background_switch_update"), data);
    }

    public static void SwitchSound(bool turn_on)
    {
        ConfigUtil.ModifyField(ConfigType.SOUND, new JSONObject(turn_on));
        Hashtable data = new Hashtable();
        data.Add("turn_on", turn_on);
        MsgManager.Broadcast(MsgHelper.Action("music", "action_sound_switch_update"), data);
    }

    /// <summary>
    /// These four toggles send no payload and reuse general data update actions: the city list
    /// update for bubbles and the login update for task, rally war and broadcast. Listeners must
    /// therefore re-read the config themselves.
    /// </summary>
    public static void SwitchBubble(bool turn_on)
    {
        ConfigUtil.ModifyField(ConfigType.MAIN_SCENE_BUBBLE, new JSONObject(turn_on));
        MsgManager.Broadcast(MsgHelper.Action("data", "action_svr_city_list_update"), null);
    }

    public static void SwitchTask(bool turn_on)
    {
        ConfigUtil.ModifyField(ConfigType.MAIN_SCENE_TASK, new JSONObject(turn_on));
        MsgManager.Broadcast(MsgHelper.Action("data", "action_svr_login_update"), null);
    }

    public static void SwitchRallyWar(bool turn_on)
    {
        ConfigUtil.ModifyField(ConfigType.MAIN_SCENE_RALLY_WAR, new JSONObject(turn_on));
        MsgManager.Broadcast(MsgHelper.Action("data", "action_svr_login_update"), null);
    }

    public static void SwitchBroadcast(bool turn_on)
    {
        ConfigUtil.ModifyField(ConfigType.MAIN_SCENE_BROADCAST, new JSONObject(turn_on));
        MsgManager.Broadcast(MsgHelper.Action("data", "action_svr_login_update"), null);
    }
    
    /// <summary>
    /// Only persists the id; nothing is broadcast.
    /// </summary>
    public static void SwitchLanguage(int id)
    {
        ConfigUtil.ModifyField(ConfigType.LANGUAGE, new JSONObject(id));
    }

    /// <summary>
    /// Lists the languages whose status is 1. Each key is parsed as an int, and the entry's desc
    /// becomes the name.
    /// </summary>
    public static List<PlayerLanguageItem> GetPlayerLanguageList()
    {
        List<PlayerLanguageItem> ls = new List<PlayerLanguageItem>();
        PlayerLanguageItem item = new PlayerLanguageItem();
        JSONObject json = DocmData.GetPlayerLanguageJson();
        for (int i = 0, max = json.keys.Count; i < max; ++i)
        {
            // On a non-numeric key TryParse sets m_id to 0, so the fields below are then read from
            // entry "0".
            int.TryParse(json.keys[i], out item.m_id);
            item.m_status = (int)json[item.m_id.ToString()]["status"].l;
            item.m_name = json[item.m_id.ToString()]["desc"].str;
            item.m_icon_name = DataUtil.GetIconName(ICON_TYPE.LANGUAGE, item.m_id);
            if (item.m_status == 1)
            {
                ls.Add(item);
            }
        }
        return ls;
    }

    /// <summary>
    /// Returns the first entry whose key equals id and whose status is 1. With no match, m_id stays
    /// 0 and m_status keeps its default, so the name and icon come from entry "0".
    /// </summary>
    public static PlayerLanguageItem GetPlayerLanguageById(int id)
    {
        PlayerLanguageItem item = new PlayerLanguageItem();
        item.m_id = 0;
        JSONObject json = DocmData.GetPlayerLanguageJson();
        for (int i = 0, max = json.keys.Count; i < max; ++i)
        {
            int find_id;
            int.TryParse(json.keys[i], out find_id);

            int status = (int)json[find_id.ToString()]["status"].l;
            if (find_id == id && status == 1)
            {
                item.m_id = find_id;
                item.m_status = status;
                break;
            }
        }
        // The name is read after the loop whether or not a match was found.
        item.m_name = json[item.m_id.ToString()]["desc"].str;
        item.m_icon_name = DataUtil.GetIconName(ICON_TYPE.LANGUAGE, item.m_id);
        return item;
    }
    
    // 游戏内更改语言接口
    public static MdNetParam RequestLang(int language)
    {
	    // Builds a "getdata" request on the static URL with key0 set to "doc". The caller sends it
	    // and handles the reply.
	    MdNetParam param = new MdNetParam(
	    	Const.s_static_url, "getdata",
		    16,
		    false,
		    true);
        param.AddParam("key0", "doc");
        return param;
    }
}

