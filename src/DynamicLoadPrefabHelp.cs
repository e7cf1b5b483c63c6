/*
 * Holds prefab paths that are waiting for download. Every fifth frame after login it checks each
 * one against the asset bundle package, and when one is downloaded it drops the entry and
 * broadcasts its stored callback message, if it has one. ResourceManager adds this component and
 * queues paths through DownLoadPrefabPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DynamicLoadPrefabHelp : MonoBehaviour
{
    private static string m_pkg_name = "asset_bundle";
        
    //prefab path, callback(prefab -> msg)
    private static Dictionary<string, string> down_load_prefab_dic= new Dictionary<string, string>();

    private static Hashtable m_param = new Hashtable();

    public static void DownLoadPrefabPath(string prefab_path, string callback = "")
    {
        // Queuing a path again replaces its earlier callback message.
        if (down_load_prefab_dic.ContainsKey(prefab_path))
        {
            down_load_prefab_dic.Remove(prefab_path);
        }
        down_load_prefab_dic.Add(prefab_path, callback);
    }

    private void Update()
    {
        if (Time.frameCount % 5 == 0 && DataManager.LoginOver)
        {
            // Iterates over a copy of the keys because entries are removed inside the loop.
            foreach (string key in new List<string>(down_load_prefab_dic.Keys))
            {
                string asset_bundle_path = key.Replace("/", "%");

				if (AssetUpdateManager.IsAssetDownloaded(m_pkg_name, asset_bundle_path + ".assetbundle", false))
				{
					string msg = down_load_prefab_dic[key];

					down_load_prefab_dic.Remove(key);

					//do callback msg if callback is not empty
					if (!string.IsNullOrEmpty(msg) )
					{
						MsgManager.Broadcast(msg, null);
					}
				}

            }
        }
    }
}
