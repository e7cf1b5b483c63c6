/*
 * Keeps one instance per plugin scene, stored under "<plugin>_scene". Each is created on demand
 * from "prefab/scene/<plugin>/<plugin>_scene" through ResourceManager, left inactive and announced
 * with an "action_init" broadcast for the plugin. UnInit sends "action_uninit" to each scene and
 * destroys them. Init must run first, since it creates the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager : Manager
{
    //name trans create way,now only prefab
    public static Hashtable s_scene_hash;

    public static string s_root_name = "prefab/UI_root";
    public static string s_scene_path = "prefab/scene/";

    public static string SCENE_END = "_scene";

    public static void Init()
    {
        s_scene_hash = new Hashtable();
    }

    public static void UnInit()
    {
        foreach (DictionaryEntry pair in s_scene_hash ) {
            Transform value = (Transform) pair.Value;
            //send uninit msg to scene base
            MsgManager.Broadcast(MsgHelper.Action( ((string)pair.Key).Replace(SCENE_END, string.Empty), "action_uninit"), null );
            if (value != null) {
                GameObject.DestroyImmediate(value.gameObject);
            }
        }
        s_scene_hash.Clear();
    }

    public static Transform GetPluginTrans(string plugin_name, bool force)
    {
        Transform ret_trans = null;
        string scene_name = plugin_name + SCENE_END;
        // Without force, a missing scene is not created, and the lookup below returns null.
        if (!s_scene_hash.Contains(scene_name)  && force)
        {
            GameObject tmp_obj = ResourceManager.LoadInstantiate(s_scene_path + plugin_name + "/" + scene_name, string.Empty) ;
            if (tmp_obj == null)
            {
                Debuger.LogError("[GetPluginTrans]: Scene not exist! : " + plugin_name);
                return null;
            }
            ret_trans = tmp_obj.transform;
            ret_trans.localScale = Vector3.one;
            ret_trans.localPosition = Vector3.zero;
            // The scene starts inactive, and callers decide when to show it.
            Util.SetActive(ret_trans, false);
            s_scene_hash.Add(scene_name, ret_trans);

            //send create msg to scene base
            Hashtable param = new Hashtable();
            param.Add("trans", ret_trans);
            MsgManager.Broadcast(MsgHelper.Action( scene_name.Replace(SCENE_END, string.Empty), "action_init"), param);
        }
        ret_trans = (Transform)s_scene_hash[scene_name];
        return ret_trans;
    }

    /// <summary>
    /// Hashtable order is not defined, so when several scenes are active any one of them may be
    /// returned.
    /// </summary>
    public static string GetCurScene()
    {
        foreach (DictionaryEntry pair in s_scene_hash)
        {
            Transform temp_tran = (Transform)pair.Value;
            if (temp_tran != null && temp_tran.gameObject.activeSelf )
            {
                return ((string)pair.Key).Replace(SCENE_END, string.Empty);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Walks up from trans to the first object, itself included, whose name ends in "_scene". For
    /// example, "btn" under "shop_scene" gives "shop", and the result is empty when no such object
    /// exists.
    /// </summary>
    public static string GetSecneName(Transform trans) {
        
        string trans_name = trans.name;
        //end at _scene
        while (!trans_name.EndsWith( SCENE_END ) ) {
            trans = trans.parent;
            if (trans == null)
            {
                break;
            }
            trans_name = trans.name;
        }
        if (trans != null && trans_name.EndsWith( SCENE_END) ) {
            return trans_name.Replace(SCENE_END, string.Empty);
        }

        return string.Empty;
    }

    public static List<Transform> GetAllScene() {
        List<Transform> ret = new List<Transform>();
        foreach (DictionaryEntry pair in s_scene_hash) {
            Transform tmp_tran = (Transform)pair.Value;

            // Unity's null check also skips scenes that have been destroyed but are still stored.
            if (tmp_tran != null)
                ret.Add(tmp_tran);
        }

        return ret;
    }

}
