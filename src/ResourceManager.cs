/*
 * Loads and caches single assets by path, choosing between a downloaded asset bundle and
 * Resources, and frees them in UnLoad and UnInit. A path with an asset key uses its bundle name
 * with "/" turned into "%", so "ui/bg" becomes "ui%bg". If that bundle is downloaded, a
 * "ResourceManager:LoadAssetBundle" broadcast may return it, and its main asset is cached. If it
 * isn't downloaded yet, the path is queued in DynamicLoadPrefabHelp and the Resources copy is
 * loaded and cached. Init must run first, since it creates the tables.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class ResourceManager : Manager
{
    private static Hashtable s_asset_hash;  //asset_cache_key, AssetBundle
    private static Hashtable s_loaded_object; //path , object

    private static Hashtable s_param = null;

    private static string m_pkg_name = "asset_bundle";

    public static void Init(){
        s_asset_hash = new Hashtable();
        s_loaded_object = new Hashtable();
        s_param = new Hashtable();

        //init IconCtrl
        IconCtrl.Init();

        //init dynamic load prefab help
        GameObject game_obj = GetManagerObj();
        game_obj.AddComponent<DynamicLoadPrefabHelp>();
    }
    
    public static void UnInit() {
        s_param.Clear();
        // GameObjects and types rejected by CheckCanUnload are not unloaded, but the table is
        // cleared in every case.
        foreach (DictionaryEntry pair in s_loaded_object ) {
            if (pair.Value == null) {
                continue;
            }
            if (pair.Value.GetType() == typeof(UnityEngine.GameObject) ) {
                continue;
            } else {
                if (CheckCanUnload((UnityEngine.Object)pair.Value)) {
                    UnityEngine.Resources.UnloadAsset((UnityEngine.Object)pair.Value);
                }
            }
        }
        s_loaded_object.Clear();

        foreach (DictionaryEntry pair in s_asset_hash) {
            AssetBundle asset_bundle = (AssetBundle)pair.Value;
            asset_bundle.Unload(true);
        }
        s_asset_hash.Clear();
        //uninit IconCtrl
        
        IconCtrl.UnInit();

    }

    //返回的时UnityObject，改变material属性如change icon等
    //加载成功后都会缓存，需用UnLoad方法去掉缓存
    public static UnityEngine.Object Load(string path, string callback = "") {
        UnityEngine.Object return_obj = null;
        // A cached path returns at once, so a Resources copy cached while a download was pending
        // is still what later calls receive.
        if (s_loaded_object.ContainsKey(path)) {
            return_obj = (UnityEngine.Object)s_loaded_object[path];
        } else {
            s_param.Clear();
            string asset_bundle_path = path.Replace("/", "%");

            string message = "ResourceManager:LoadAssetBundle";
			bool has_asset_key = AssetUpdateManager.HasAssetKey(asset_bundle_path);

            LuaReturn lua_return = new LuaReturn();
			lua_return.m_is_cut = false;

			if (has_asset_key) 
            {
				if ( AssetUpdateManager.IsAssetDownloaded(m_pkg_name, asset_bundle_path + ".assetbundle", true) ) 
				{
					s_param.Add("asset_bundle_path", asset_bundle_path);
					lua_return = MsgManager.BroadcastWithReturn(message, s_param);
				
					//has ret_value to judge AssetBundle cut
					if (lua_return.m_is_cut) 
					{
						// A cut reply with no bundle only logs, and the method returns null with
						// no Resources fallback.
						if (lua_return.m_ret != null) 
						{
							AssetBundle asset_bundle = (AssetBundle)lua_return.m_ret;
							s_asset_hash.Add(path, asset_bundle);
							return_obj = asset_bundle.mainAsset;
							s_loaded_object.Add(path, return_obj);
						} 
						else 
						{
							//cut failed
							Debuger.LogError( "[Dynamic Resources Load Empty]: " + path);
						}
					}
				}
				else
				{
					//need to download and back and load
					DynamicLoadPrefabHelp.DownLoadPrefabPath(path, callback);

					Debuger.Log("[wait download prefab]: " + path);
				}
            }
            //can't cut ap to used
            if ( !has_asset_key || !lua_return.m_is_cut ) 
            {
                return_obj = UnityEngine.Resources.Load(path);
                if (return_obj != null) {
                    s_loaded_object.Add(path, return_obj);
                }
            }
        }
        return return_obj;
    }

    public static GameObject LoadInstantiate(string path, string callback = "") {
        GameObject tmp_obj = (GameObject)Load(path, callback);

        if (tmp_obj != null) {
            GameObject create_obj = GameObject.Instantiate(tmp_obj) as GameObject;
            // The copy keeps the asset's name instead of the one Unity gives a clone.
            create_obj.name = tmp_obj.name;

            return create_obj;
        }

        return null;
    }

    /// <summary>
    /// A bundle-loaded path unloads the bundle and all objects loaded from it. A Resources path is
    /// unloaded and uncached only for types CheckCanUnload accepts, and other types stay cached.
    /// </summary>
    public static void UnLoad(string path) {
        if (s_asset_hash.ContainsKey(path)) {
            AssetBundle asset_bundle = (AssetBundle)s_asset_hash[path];
            asset_bundle.Unload(true);
            s_asset_hash.Remove(path);
            if (s_loaded_object.ContainsKey(path)) {
                s_loaded_object.Remove(path);
            }
        } else if (s_loaded_object.ContainsKey(path)) {
            UnityEngine.Object tmp_obj = (UnityEngine.Object)s_loaded_object[path];
            if (CheckCanUnload(tmp_obj) ) {
                UnityEngine.Resources.UnloadAsset(tmp_obj);
                s_loaded_object.Remove(path);
            }
        }
    }

    /// <summary>
    /// Texture subclasses match through BaseType, while the other types must match exactly. For
    /// example, a Texture2D passes because its base is Texture, and a GameObject fails.
    /// </summary>
    private static bool CheckCanUnload(UnityEngine.Object obj) {
        if ( obj.GetType().BaseType == typeof(UnityEngine.Texture) || 
            obj.GetType() == typeof(UnityEngine.AudioClip) || 
            obj.GetType() == typeof(UnityEngine.TextAsset) || 
            obj.GetType() == typeof(UnityEngine.Sprite) ||
            obj.GetType() == typeof(UnityEngine.AnimationClip)) {
        
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// A null name is treated as empty. On failure the default icon is loaded with is_default true,
    /// so a DynamicLoadIcon still pending for the first icon isn't stopped.
    /// </summary>
    public static bool LoadIcon(Transform obj, string icon_name, string default_icon = "", bool is_default = false)
    {
        if (icon_name == null) {
            icon_name = string.Empty;
        }
        if (!IconCtrl.LoadIcon(obj, icon_name, is_default) ) {
            if (default_icon != string.Empty) {
                return IconCtrl.LoadIcon(obj, default_icon, true);
            } else {
                return false;
            }
        }
        return true;
    }
    
    public static void PlayMusic()
    {
    }
    /// <summary>
    /// Replaces any child named after the last path segment with a new instance reset under the
    /// parent. For example, "effect/fx_hit" gives the child "fx_hit".
    /// </summary>
    public static bool LoadAnimation(Transform parent, string anim_path) {

        string[] tmp = anim_path.Split('/');
        string name = tmp[tmp.Length - 1];

        Transform temp = Util.GetTrans(parent, name);

        if (temp != null)
        {
            UnityEngine.Object.DestroyImmediate(temp.gameObject);
        }

        GameObject load_object = Load(anim_path) as GameObject;
        GameObject go = UnityEngine.Object.Instantiate(load_object) as GameObject;
        go.name = name;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;		
        NGUITools.SetLayer(go, parent.gameObject.layer);
        Util.AdaptParticles(go.transform);

        Util.AdjustRenderQueue(go.transform, 4000, -1);

        return true;
    }

}
