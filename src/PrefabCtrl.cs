/*
 * Instantiates prefabs by path, caching each loaded prefab in a size-limited pool and keeping the
 * instances made from it. A pool miss broadcasts a message built from the path's folders. If the
 * reply is marked cut, the asset comes from the returned AssetBundle, which is then held in
 * m_source_hash; otherwise it comes from Resources. When the pool evicts a prefab, its instances
 * are destroyed and its bundle is unloaded, but eviction is refused while any instance is active.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PrefabCtrl
{
    private ObjectPool<string,UnityEngine.Object> m_gameObject_pool;
    private int m_object_pool_size = 30;

    /// <summary>
    /// Maps path to the instances made from that prefab, and m_source_hash maps path to its
    /// AssetBundle.
    /// </summary>
    private Hashtable m_tran_hash = new Hashtable();
    private Hashtable m_source_hash = new Hashtable();

    //for lua request
    private Hashtable m_param = new Hashtable();
    public PrefabCtrl(int pool_size)
    {
        m_object_pool_size = pool_size;
        m_gameObject_pool = new ObjectPool<string, UnityEngine.Object>(m_object_pool_size);
        m_gameObject_pool.HandleRemove = RemovePrefab;
        m_gameObject_pool.CanRemove = CanRemovePrefab;
    }

    public void UnInit()
    {
        foreach (DictionaryEntry pair in m_source_hash) {
            if (pair.Value.GetType() == typeof(UnityEngine.AssetBundle) ) {
                UnityEngine.AssetBundle asset_bundle = (AssetBundle)pair.Value;
                asset_bundle.Unload(true);
            }
        }
        m_source_hash.Clear();
    }

    public UnityEngine.GameObject LoadPrefab(string path)
    {
        //get cache prefab
        UnityEngine.Object ret_obj = null;

        if (!m_gameObject_pool.GetObject(path, ref ret_obj)) {
            m_param.Clear();
            // For example, "ui/shop/item" sends "PrefabCtrl:LoadPrefab:ui:shop" with "item" under
            // the key "path:string".
            string[] strs = path.Split('/');
            m_param.Add("path:string", strs[strs.Length - 1] );
            string message = "PrefabCtrl:LoadPrefab";
            for (int i = 0; i < strs.Length - 1; i++) {
                message += ":";
                message += strs[i];
            }
            Debuger.LogError("message: " + message);
            LuaReturn lua_return = MsgManager.BroadcastWithReturn(message, m_param);
            // Not cut means a Resources load. Cut means m_ret is treated as an AssetBundle and the
            // asset is named by the last path segment.
            if (!lua_return.m_is_cut) {
                ret_obj = LoadLocalPrefab(path);
            } else {
                m_source_hash.Add(path, lua_return.m_ret);
                AssetBundle asset_bundle = (AssetBundle)lua_return.m_ret;
                string[] tmp_strs = path.Split('/');
                string mainAssetName = tmp_strs[ tmp_strs.Length - 1];
                ret_obj = asset_bundle.LoadAsset(mainAssetName);
                
            }
        }
        
        if ( ret_obj == null) {
            Debuger.LogError("[AssetBundle and prefab not exist]: " + path);
            return null;
        }

        GameObject out_trans = (GameObject)GameObject.Instantiate(ret_obj);

        BetterList<GameObject> list = null;

        // Every instance is recorded under its path, so eviction can destroy it later.
        if (m_tran_hash.Contains(path)) {
            list = (BetterList<GameObject>)m_tran_hash[path];
        } else {
            list = new BetterList<GameObject>();
            m_tran_hash.Add(path, list);    
        }

        list.Add(out_trans);
        if (!m_gameObject_pool.ContainsKey(path) ) {
            m_gameObject_pool.AddObject(path, ret_obj);
        }

        //NOTE:check add must behand of AddObject
        m_gameObject_pool.ForceCheckDel(path);

        return out_trans;
    }

    private GameObject LoadLocalPrefab(string path)
    {
        GameObject ret = Resources.Load<GameObject>(path);

        return ret;
    }

    /// <summary>
    /// Unload(true) also unloads objects already loaded from the bundle, and every instance is
    /// destroyed, so references callers still hold now point to destroyed objects.
    /// </summary>
    private void RemovePrefab(string path, UnityEngine.Object obj)
    {
        //NOTE: too frequently
        if (!m_tran_hash.Contains(path)) {
            Debuger.LogError("[RemovePrefab error. Not exist list.]: " + path);
            return;
        }

        if (m_source_hash.Contains(path) && m_source_hash[path].GetType() == typeof(UnityEngine.AssetBundle)) {
            AssetBundle asset_bundle = (AssetBundle)m_source_hash[path];
            m_source_hash.Remove(path);
            asset_bundle.Unload(true);
        }

        BetterList<GameObject> list = (BetterList<GameObject>)m_tran_hash[path];
        for (int i = 0; i < list.size; i++) {
            if (list[i] != null) {
                GameObject.Destroy(list[i]);
                list[i] = null;
            }
        }

        m_tran_hash.Remove(path);
        return;
    }

    /// <summary>
    /// Returns true after logging when no instance list exists, or when every instance is destroyed
    /// or inactive.
    /// </summary>
    private bool CanRemovePrefab(string path, UnityEngine.Object obj)
    {
        //NOTE: too frequently
        if (!m_tran_hash.Contains(path)) {
            Debuger.LogError("[CanRemovePrefab error. Not exist list.]: " + path);
            return true;
        }

        BetterList<GameObject> list = (BetterList<GameObject>)m_tran_hash[path];
        for (int i = 0; i < list.size; i++) {
            if (list[i] != null && list[i].activeSelf) {
                Debuger.LogError("[Can't be remove]: " + path);
                return false;
            }
        }
        return true;
    }
}
