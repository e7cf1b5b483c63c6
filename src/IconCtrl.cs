/*
 * Puts textures on NGUI UITexture components and shares them through a texture pool of 70 entries.
 * It tracks which transforms show each texture name so that a texture is unloaded only when none
 * of its users is active. LoadIcon first tries a dynamic texture keyed with the "dyn_" prefix. It
 * relies on a "LoadIcon" broadcast filling the shared texture field, which SetTexture sets. If the
 * asset isn't ready it attaches DynamicLoadIcon to retry later; otherwise it falls back to
 * Resources under "texture/". Emptied transform lists are recycled through a free list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IconCtrl : MonoBehaviour 
{
    public static string TEXTURE_PATH = "texture/";

    private static int s_icon_pool_size = 70;

    private static List<BetterList<Transform> > s_free_list = new List<BetterList<Transform> >();

    //sp_name, trans list
    private static Hashtable s_tran_list = new Hashtable();
    
    private static ObjectPool<string, Texture> s_texture_pool;

    public static string s_dyn_prefix = "dyn_";

    /// <summary>
    /// Shared by LoadIcon and SetTexture. LoadIcon resets it to null before each lookup, so a
    /// texture from an earlier call can't be taken as a new result.
    /// </summary>
    private static Texture texture = null;

    private static Hashtable s_param = new Hashtable();
    
    public static void Init()
    {
        UnInit();
    }

    public static void UnInit()
    {
        foreach (DictionaryEntry tmp_pair in s_tran_list) {
            DelBetterList( (BetterList<Transform>)tmp_pair.Value );
        }
        s_tran_list.Clear();

        if (s_texture_pool != null) {
            foreach (KeyValuePair<string, Texture> pair in s_texture_pool.GetObjectHash() ) {
                Resources.UnloadAsset(pair.Value);
            }
            s_texture_pool.Clear();
        }
    }

    public static bool LoadIcon(Transform obj, string sp_name, bool is_default = false) {
        // The pool is created on first use, with the removal hooks below attached.
        if (s_texture_pool == null) {
            s_texture_pool = new ObjectPool<string, Texture>(s_icon_pool_size);
            s_texture_pool.HandleRemove = RemoveIconTexture;
            s_texture_pool.CanRemove = CanRemoveIconTexture;
        }

        if (obj == null) {
            Debuger.LogError("[Load Icon obj null]: " + sp_name);
            return false;
        }

        BetterList<Transform> tran_list = null;
        texture = null;

        UITexture ui_texture = obj.gameObject.GetComponent<UITexture>();
        if (ui_texture == null) {
            ui_texture = obj.gameObject.AddComponent<UITexture>();
        }
        bool is_dyn_loaded = true;
        DynamicLoadIcon dyn_icon_obj = obj.GetComponent<DynamicLoadIcon>();

        //dynamic
        if (!s_texture_pool.GetObject(GetDynTextureName(sp_name), ref texture) ) {
            s_param.Clear();
            s_param.Add("sp_name", sp_name);

            //have key to judge asset from which
            bool have_asset = AssetUpdateManager.HasAssetKey(sp_name);

            // Falls back to a plain load when the name has no asset key or the broadcast returns
            // false. A DynamicLoadIcon left from an earlier request is stopped unless this is a
            // default-icon load.
            if ( !have_asset || (!MsgManager.Broadcast("LoadIcon", s_param))) {
                is_dyn_loaded = false;
                if (dyn_icon_obj != null && !is_default) {
                    dyn_icon_obj.StopSetIcon();
                }
            } else if (texture == null) {  //dynamic load delay
                // The broadcast accepted the name but supplied no texture yet, so a
                // DynamicLoadIcon polls until the download finishes and then calls LoadIcon again.
                is_dyn_loaded = false;

                if (dyn_icon_obj == null) {
                    dyn_icon_obj = obj.gameObject.AddComponent<DynamicLoadIcon>();
                }
                dyn_icon_obj.SetIcon(sp_name);
            } else {                //dynamic icon success
                if (dyn_icon_obj != null && !is_default) {
                    dyn_icon_obj.StopSetIcon();
                }
            }
        }

        // The plain name is looked up in the pool before falling back to Resources.
        if (!is_dyn_loaded && !s_texture_pool.GetObject(sp_name, ref texture) ) {
            texture = LoadTexture(sp_name);
        }

        if (texture == null) {
            Debuger.LogError("[LoadIcon not exist]: " + sp_name);
            return false;
        }
        // From here on the texture's own name is the key, so tracking uses texture.name rather
        // than the requested name.
        sp_name = texture.name;

        if (is_dyn_loaded && dyn_icon_obj != null && !is_default) {
            dyn_icon_obj.StopSetIcon();
        }

        if (ui_texture == null) {
            ui_texture = obj.gameObject.AddComponent<UITexture>();
        } else if (ui_texture.mainTexture != null && s_tran_list.ContainsKey(ui_texture.mainTexture.name)) {
            if (ui_texture.mainTexture.name != sp_name) {
                tran_list = (BetterList<Transform>)s_tran_list[ui_texture.mainTexture.name];

                if (tran_list.Contains(obj) ) {
                    tran_list.Remove(obj);

                    if (tran_list.size == 0) {
                        s_tran_list.Remove(ui_texture.mainTexture.name);
                        DelBetterList(tran_list);
                    }
                }
            } else {
                tran_list = (BetterList<Transform>)s_tran_list[sp_name];
                if (!tran_list.Contains(obj) ) {
                    tran_list.Add(obj);
                }
                s_texture_pool.GetObject(sp_name, ref texture);
                return true;
            }
        }
        
        ui_texture.mainTexture = null;

        tran_list = (BetterList<Transform>)s_tran_list[sp_name];

        if (tran_list != null) {
            if (!tran_list.Contains(obj) ) {
                tran_list.Add(obj);
            }
        } else {
            tran_list = GetBetterList();

            tran_list.Add(obj);
            s_tran_list.Add(sp_name, tran_list);
        }
        // Adds the texture to the pool only when nothing is pooled under this name yet.
        if (!s_texture_pool.GetObject(sp_name, ref texture)) {
            s_texture_pool.AddObject(sp_name, texture);
        }
        // A UISprite found by Util.GetOneWidget passes its depth and size to the UITexture and is
        // destroyed, so the texture takes the sprite's place.
        UISprite uisp = Util.GetOneWidget<UISprite>(obj);
        if (uisp != null)
        {
            ui_texture.depth = uisp.depth;
            ui_texture.width = uisp.width;
            ui_texture.height = uisp.height;
            GameObject.DestroyImmediate(uisp);
        }
        ui_texture.mainTexture = texture;

        return true;
    }

    /// <summary>
    /// For example, "icon_a" becomes "dyn_icon_a".
    /// </summary>
    public static string GetDynTextureName(string sp_name) {
        return s_dyn_prefix + sp_name;
    }

    public static void SetTexture(object tex) {
        texture = (Texture)tex;
    }

    private static Texture LoadTexture(string sp_name) {
        Texture ret = null;

        UnityEngine.Object load_obj = Resources.Load(TEXTURE_PATH + sp_name, typeof(Texture));

        ret = (Texture)load_obj;

        return ret;
    }

    /// <summary>
    /// Walks the users of obj's name. Null entries are dropped, inactive ones lose their
    /// mainTexture and are dropped, and any active one blocks removal. The index steps back after
    /// each RemoveAt so the next item isn't skipped. For example, the list [active, inactive]
    /// shrinks to [active] and the method returns false. It returns true when no list exists.
    /// </summary>
    private static bool CanRemoveIconTexture(string cur_key, Texture obj) {
        if (obj == null) {
            Debuger.LogError("error, remove obj is null");
            return false;
        }

        BetterList<Transform> invalid_list = (BetterList<Transform>)s_tran_list[obj.name];

        bool can_remove = true;
        if (invalid_list != null) {
            for (int i = 0; i < invalid_list.size; i++) {
                if (invalid_list[i] == null) {
                    invalid_list.RemoveAt(i);
                    i--;
                    continue;
                }

                if (invalid_list[i].gameObject.activeSelf) {
                    can_remove = false;
                } else {
                    UITexture ui_texture = invalid_list[i].GetComponent<UITexture>();
                    if (ui_texture != null) {
                        ui_texture.mainTexture = null;
                    }

                    invalid_list.RemoveAt(i);
                    i--;
                }
            }
        }


        return can_remove;
    }
    
    /// <summary>
    /// The pool calls this to evict a texture. If a user is still active, the texture is added back
    /// under the same key. Otherwise its user list is recycled and the asset is unloaded.
    /// </summary>
    private static void RemoveIconTexture(string cur_key, Texture obj) {
        if (obj == null) {
            return;
        }

        bool can_remove = CanRemoveIconTexture(cur_key, obj);

        if (can_remove) {
            BetterList<Transform> invalid_list = (BetterList<Transform>)s_tran_list[obj.name];

            if (invalid_list != null) {
                s_tran_list.Remove(obj.name);
                DelBetterList(invalid_list);
            }
            UnityEngine.Resources.UnloadAsset(obj);
        } else {
            s_texture_pool.AddObject(cur_key, obj);
        }
        return;
    }

    /// <summary>
    /// Takes a list from the front of the free list, or makes a new one when the free list is
    /// empty.
    /// </summary>
    private static BetterList<Transform> GetBetterList() {
        BetterList<Transform> ret = null;

        if (s_free_list.Count > 0) {
            ret = s_free_list[0];
            s_free_list.RemoveAt(0);
        } else {
            ret = new BetterList<Transform>();
        }

        return ret;
    }
    private static void DelBetterList( BetterList<Transform> list) {
        // Cleared before storing, so a reused list always starts empty.
        list.Clear();

        s_free_list.Add(list);
    }
}
