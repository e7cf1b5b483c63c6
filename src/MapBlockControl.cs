/*
 * Draws one world-map block. It parses the block root's name as a tile id, fetches that tile from
 * MapModel, then takes prefabs from the shared WorldMapCamera pool and parents them under named
 * roots: main art, water, name plate, flags, shield, smoke, fire, bubble, event effect, level icon
 * and selection marker. m_map_ins_obj records which pooled object now sits under each root, so
 * SetDepth can give them sort orders at the end of SetMapBlock. Init must run before SetMapBlock.
 * The selected tile id and the root holding the marker are static and shared by every block.
 * Once-a-second Invoke timers keep the shield, smoke, fire and monster countdown current, and each
 * timer cancels itself when the block root is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapBlockControl : CellControl
{
    /// <summary>
    /// Holds the pooled objects currently parented under this block's roots. A null field means
    /// nothing of that kind is shown. SetDepth reads every field to order them. m_map_ins_obj is a
    /// field, not a property, so assignments such as m_map_ins_obj.m_fire = null change the stored
    /// struct in place.
    /// </summary>
    public struct MapInstantObj
    {
        public GameObject m_main_asset;
        public GameObject m_extra_main_asset;
        public GameObject m_protect;
        public List<GameObject> m_animation_list;
        public GameObject m_conquest_flag;
        public GameObject m_level_obj;
        public GameObject m_alliance_flag;
        public GameObject m_smoking;
        public GameObject m_fire;
        public GameObject m_extra_bubble;
        public GameObject m_selected;
        public GameObject m_event_anim;
        /// <summary>
        /// The flag parameter is not read. This constructor exists so that m_animation_list is a
        /// real list; default(MapInstantObj) would leave it null, and SetMainAsset calls Clear and
        /// Add on it.
        /// </summary>
        public MapInstantObj(bool reset)
        {
            m_main_asset = null;
            m_extra_main_asset = null;
            m_animation_list = new List<GameObject>();
            m_level_obj = null;
            m_protect = null;
            m_alliance_flag = null;
            m_conquest_flag = null;
            m_smoking = null;
            m_fire = null;
            m_extra_bubble = null;
            m_selected = null;
            m_event_anim = null;
        }
    }

    /// <summary>
    /// Static and reassigned by every Init. The static GetChild builds load paths from
    /// m_asset_path, so at least one block must have run Init before the first load.
    /// </summary>
    public static string m_asset_path;
    public static string m_plugin_path;
    public static string m_ani_path;
    private TransContainer m_ui_container;
    /// <summary>
    /// Minimum width of a city name background in SetName. A label narrower than 128 gets exactly
    /// 128.
    /// </summary>
    private int m_my_min_length = 128;

    /// <summary>
    /// Pool asset placed under main_root on tiles whose m_is_valid is false, in place of the main
    /// art.
    /// </summary>
    private string empty_click_node = "empty_click_node";
    /// <summary>
    /// The select_root of whichever block last drew the selection marker. SetSelectFlag empties it
    /// when another block takes the marker.
    /// </summary>
    private static GameObject m_last_select_obj;
    /// <summary>
    /// Tile id that should show the selection marker. It is shared by all blocks, and a block draws
    /// the marker only when its own tile id matches.
    /// </summary>
    private static int m_last_select_coord;
    /// <summary>
    /// Set to true by SelectLocalPos.
    /// </summary>
    private static bool m_select_cur_pos;

    private MapTileBase m_map_tile;
    private Transform m_level_lb;
    private Transform m_level_sp;
    /// <summary>
    /// Name of the main prefab chosen by GetMainAssetName. GetAssetHeight looks up this name, so
    /// SetMainAsset must run before SetCityBubble.
    /// </summary>
    string main_asset;

    MapInstantObj m_map_ins_obj;

    public static int block_offset = 90;
    /// <summary>
    /// The tile's block size. It adds a "-N" suffix to asset names through scale_string and scales
    /// the level icon offset in SetLevelSp.
    /// </summary>
    private int m_scale_value;
    private MyUIAnimation m_flag_animation;

    /// <summary>
    /// Creates a fresh instance record and a container over this transform, and sets the shared
    /// load paths. Prepare registers the root names that later lookups such as
    /// m_ui_container["main_root"] rely on.
    /// </summary>
    public override void Init()
    {
        m_map_ins_obj = new MapInstantObj(true);
        m_ui_container = new TransContainer(this.transform);
        m_plugin_path = "prefab/scene/WorldMap/";
        m_asset_path = "prefab/scene/WorldMap/Prefab/";
        m_ani_path = "prefab/scene/WorldMap/Animation/";
        m_ui_container.Prepare(new string[] { "main_root", "city_name_root", "conquest_root", "protect_root", "select_root", "level_root", "alliance_root",
        "fire_root","smoking_root","bubble_root","event_anim_root"});
    }

    /// <summary>
    /// Broadcasts a WorldMap block-click action, with this block's GameObject under the key
    /// "block".
    /// </summary>
    void OnClick()
    {
        Hashtable pararms = new Hashtable();
        pararms.Add("block", this.gameObject);
        MsgManager.Broadcast(MsgHelper.Action("WorldMap", "action_block_click"), pararms);
    }

    /// <summary>
    /// Worked example: a block size of 2 gives "-2", so "city_name" becomes "city_name-2". A size
    /// of 1 or 0 gives the empty string, which selects the base asset.
    /// </summary>
    private string scale_string
    {
        get
        {
            if (m_scale_value > 1)
            {
                return "-" + m_scale_value;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Rebuilds the whole block from model data. The root's name must parse as an int tile id, or
    /// int.Parse throws.
    /// </summary>
    public override void SetMapBlock()
    {
        Coord coord = CityModel.IdToCoord(int.Parse(m_ui_container.root.transform.name));
        m_map_tile = MapModel.GetTile(coord);
        // Valid coordinates run from 1 to 800 inclusive on both axes. For an out-of-range tile,
        // only the root is hidden and nothing else is refreshed.
        if (m_map_tile.m_tile_coord.m_x < 1 || m_map_tile.m_tile_coord.m_x > 800 || m_map_tile.m_tile_coord.m_y < 1 || m_map_tile.m_tile_coord.m_y > 800)//无效的值代表是边界的点
        {
            m_ui_container.root.selfActive = false;
            return;
        }
        m_ui_container.root.selfActive = true;
        //湖泊或者冰湖略过
        if (m_map_tile.m_city_heart_type == (int)CITY_TYPE.LAKE)
        {
            // Lake tiles empty every root and reset the record. Only tile types 112 and 111 then
            // get the water asset, with the water 20 below the block depth; any other lake tile
            // stays empty.
            ReturnAllChild();
            m_map_ins_obj = new MapInstantObj(true);
            if (m_map_tile.m_tile_type == 112 || m_map_tile.m_tile_type == 111)
            {
                LoadLake();
                SetDepth(20);
            }
            return;
        }
        // Must be set before any setter below builds an asset name, because scale_string reads it.
        m_scale_value = m_map_tile.m_block_size;
		if(m_map_tile.m_server_type==(int)MAP_ASSET_TYPE.CITY)
        {
			// City tiles get their alliance relation recomputed, and their belong type updated
			// through the ref call. This happens before SetName and the flag setters read those
			// fields.
			m_map_tile.m_alliance_relation = AllianceModel.GetAllianceRelation(m_map_tile.m_alliance_id);
            MapModel.UpdateTileBelongType(ref m_map_tile);
        }
        // Order matters. SetMainAsset sets main_asset, which the bubble placement reads. SetZAxis
        // runs last, so SetDepth sees every object the other setters recorded.
        SetMainAsset();
        SetName();
        SetCityAsset();
        SetProtectFlag();
        SetSelectFlag();
        SetLevelSp();
        SetEventAnim();
        SetZAxis();
    }

    /// <summary>
    /// Each overlay setter empties its own root first, so calling this again never stacks
    /// duplicates.
    /// </summary>
    private void SetCityAsset()
    {
        SetConquestFlag();
        SetAllianceFlag();
        SetCityFire();
        SetCitySmoking();
        SetCityBubble();
    }

    /// <summary>
    /// Returns every root's children to the pool. The lake branch calls it before resetting the
    /// record, so no recorded object is left pointing at returned children.
    /// </summary>
    private void ReturnAllChild()
    {
        ReturnChild(m_ui_container["main_root"].transform);
        ReturnChild(m_ui_container["extra_main_root"].transform);
        ReturnChild(m_ui_container["city_name_root"].transform);
        ReturnChild(m_ui_container["protect_root"].transform);
        ReturnChild(m_ui_container["conquest_root"].transform);
        ReturnChild(m_ui_container["select_root"].transform);
        ReturnChild(m_ui_container["level_root"].transform);
        ReturnChild(m_ui_container["fire_root"].transform);
        ReturnChild(m_ui_container["smoking_root"].transform);
        ReturnChild(m_ui_container["alliance_root"].transform);
        ReturnChild(m_ui_container["bubble_root"].transform);
        ReturnChild(m_ui_container["event_anim_root"].transform);
    }

    /// <summary>
    /// Shows a small alliance flag for cities with an alliance, and for manor or throne tiles that
    /// are being occupied. The icon name comes from the tile's flag id plus the scale suffix, and
    /// the flag sits 60 units to the left. If the pool cannot supply the asset, the record stays
    /// null.
    /// </summary>
    private void SetAllianceFlag()
    {
        ReturnChild(m_ui_container["alliance_root"].transform);
        m_map_ins_obj.m_alliance_flag = null;
        if (IsCityAlliance() || this.IsThroneProvinceOccupy())
        {
			string flag = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_FLAG_SMALL, m_map_tile.m_alliance_flag_id);
            string assetName = flag + this.scale_string;
            Transform allianceFlag = GetChild(assetName);
            if (allianceFlag == null)
            {
                return;
            }
            m_map_ins_obj.m_alliance_flag = allianceFlag.gameObject;
            allianceFlag.parent = m_ui_container["alliance_root"].transform;
            allianceFlag.localPosition = Vector3.left * 60;
        }
    }

    bool IsCityAlliance()
    {
        return m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY && m_map_tile.m_alliance_id > 0;
    }

    /// <summary>
    /// True only for manor or throne tiles with a positive alliance id and at least one of the two
    /// occupying status bits set.
    /// </summary>
    bool IsThroneProvinceOccupy()
    {
        return (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.MANOR
            || m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.THRONE)
            && m_map_tile.m_alliance_id > 0
            && (IsStatusFit((int)CITY_STATUS.THRONE_OCCUPYING) || IsStatusFit((int)CITY_STATUS.PROVINCE_OCCUPYING));
    }

    /// <summary>
    /// Only city tiles flagged as holding a captured hero get a bubble. Worked example: server type
    /// 1, tile type 3 and block size 2 give "1-3-b-1-2". The bubble is placed at the per-asset
    /// height for main_asset, or at the origin if no height entry exists.
    /// </summary>
    private void SetCityBubble()
    {
        ReturnChild(m_ui_container["bubble_root"].transform);
        m_map_ins_obj.m_extra_bubble = null;
        if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY && m_map_tile.m_has_capture_hero)
        {
            string mainAssetName = m_map_tile.m_server_type + "-" + m_map_tile.m_tile_type + "-b-" + GetBubbleIndex() + this.scale_string;
            Transform allianceFlag = GetChild(mainAssetName);
            if (allianceFlag == null)
            {
                return;
            }
            m_map_ins_obj.m_extra_bubble = allianceFlag.gameObject;
            allianceFlag.parent = m_ui_container["bubble_root"].transform;
            allianceFlag.localPosition = GetAssetHeight();
        }
    }

    /// <summary>
    /// Returns 1 for every tile, so every bubble name ends in "-b-1".
    /// </summary>
    private int GetBubbleIndex()
    {
        int result = 1;
        return result;
    }

    /// <summary>
    /// Records this tile as the selected one, then redraws the marker. SetSelectFlag also removes
    /// the marker from whichever block held it before.
    /// </summary>
    public override void SetSelected()
    {
        m_last_select_coord = m_map_tile.m_tile_id;
        SetSelectFlag();
    }

    /// <summary>
    /// Only records the id. The marker appears when the block with that tile next runs
    /// SetSelectFlag.
    /// </summary>
    public static void SetSelectedChild(int tile_id)
    {
        m_last_select_coord = tile_id;
    }

    /// <summary>
    /// Returns v3 moved up by 508 (254 * 2) on the y axis.
    /// </summary>
    Vector3 SetMovePosition(Vector3 v3)
    {
        Vector3 startPosition = Vector3.zero;
        startPosition += Vector3.up * 254f * 2;
        v3 += startPosition;
        return v3;
    }

    /// <summary>
    /// Uses age + 1 and ignores level. For example, age 0 gives texture 1 and age 2 gives texture
    /// 3.
    /// </summary>
    private int GetCityTextureId(int age, int level)
    {
        int result = age + 1;
        return result;
    }

    /// <summary>
    /// Rounds level / 2 up and caps the result at 3. Level 1 gives 1, 4 gives 2, 5 gives 3 and 9
    /// gives 3; level 0 gives 0.
    /// </summary>
    private int GetStoreTextureId(int level)
    {
        int result = Mathf.CeilToInt(level / 2.0f);
        result = result > 3 ? 3 : result;
        return result;
    }

    /// <summary>
    /// Rounds level / 2 up and caps the result at 1, so any level of 1 or more gives 1 and level 0
    /// gives 0.
    /// </summary>
    private int GetBossTextureId(int level)
    {
        int result = Mathf.CeilToInt(level / 2.0f);
        result = result > 1 ? 1 : result;
        return result;
    }

    private int GetSpecialTextureId(int level)
    {
        int result = Mathf.CeilToInt(level / 2.0f);
        result = result > 1 ? 1 : result;
        return result;
    }

    /// <summary>
    /// The status argument is ignored. The texture is the current map server id plus one.
    /// </summary>
    private int GetManorTextureId(int status)
    {
		return MapModel.GetMapSvrId () + 1;
    }
    /// <summary>
    /// Fallback manor texture. For non-negative server ids it falls in 1..3; for example, server id
    /// 7 gives 7 % 3 + 1 = 2.
    /// </summary>
    private int GetManorDefaultTextureId(int status)
    {
        return MapModel.GetMapSvrId()%3 + 1;
    }

    private int GetTribeTextureId(int level)
    {
        int result = Mathf.CeilToInt(level / 2.0f);
        result = result > 3 ? 3 : result;
        return result;
    }

    /// <summary>
    /// Builds "&lt;server type&gt;-&lt;tile type&gt;-&lt;texture id&gt;&lt;scale suffix&gt;". The
    /// texture id rule depends on server type. Enemy cities use a fixed 5 and enemy manors a fixed
    /// 10000. Unlisted types fall back to the store rule.
    /// </summary>
    private string GetMainAssetName()
    {
        int textureId = 0;
        if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE2)
        {
            textureId = GetStoreTextureId(m_map_tile.m_tile_level);
        }
		else if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY)
        {
            // Cities are checked against the enemy list by m_kid, while manors are checked by
            // m_server_id.
            if(ThemeEventModel.IsEnemiesCity(m_map_tile.m_kid))
            {
                textureId = 5;
            }
            else
            {
                textureId = GetCityTextureId(m_map_tile.m_age, m_map_tile.m_tile_level);
            }
        }
        else if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE3)
        {
            textureId = GetBossTextureId(m_map_tile.m_tile_level);
        }
        else if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE4)
        {
            textureId = GetSpecialTextureId(m_map_tile.m_tile_level);
        }
        else if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.GROUND)
        {
            // Ground tiles return early, with no texture id and no scale suffix. The second part
            // comes from MapModel.GetLocalSpType for the coordinate and tile type.
            return m_map_tile.m_server_type + "-" + MapModel.GetLocalSpType(m_map_tile.m_tile_coord, m_map_tile.m_tile_type);
        }
		else if(m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.THRONE)
		{
            textureId = 1;
		}
		else if(m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.MANOR)
		{
            if(ThemeEventModel.IsEnemiesCity(m_map_tile.m_server_id))
            {
                textureId = 10000;
            }
            else
            {
                textureId = GetManorTextureId(m_map_tile.m_status);
            }
		}
        else
        {
            textureId = GetStoreTextureId(m_map_tile.m_tile_level);
        }
        // Worked example: server type 2, tile type 101, level 5 and block size 2 give store
        // texture 3, so the name is "2-101-3-2".
        string assetName = m_map_tile.m_server_type + "-" + m_map_tile.m_tile_type + "-" + textureId + this.scale_string;
        if(m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.MANOR)
        {
            // This load only checks whether a manor asset exists. If it does not, the name is
            // rebuilt with the default texture id. The loaded object is not pooled here; GetChild
            // loads it again through the pool.
            GameObject go = (GameObject)ResourceManager.Load(m_asset_path + assetName, string.Empty);
            if(go == null)
            {
                assetName = m_map_tile.m_server_type + "-" + m_map_tile.m_tile_type + "-" + GetManorDefaultTextureId(m_map_tile.m_status) + this.scale_string;
            }
        }
        return assetName;
    }

    /// <summary>
    /// Replaces the main art only when main_root does not already hold a child with the chosen
    /// name, or for water-bearing tiles, which are always rebuilt. When the asset is already
    /// present and the tile is valid, it is just reactivated and the water root emptied. An invalid
    /// tile whose asset is already present is left unchanged.
    /// </summary>
    private void SetMainAsset()
    {
        Transform main = m_ui_container["main_root"].transform;
        main_asset = GetMainAssetName();
        Transform extraMain = m_ui_container["extra_main_root"].transform;
        // The container lookup by name is compared with null. A null result means main_root has no
        // child of that name, so the art must be swapped.
        if (m_ui_container["main_root"][main_asset] == null || (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE2 && m_map_tile.m_tile_type == 101)
            || m_map_tile.m_tile_type == 112 || m_map_tile.m_tile_type == 111)
        {
            ReturnChild(main);
            ReturnChild(extraMain);
            m_map_ins_obj.m_main_asset = null;
            m_map_ins_obj.m_extra_main_asset = null;
            m_map_ins_obj.m_animation_list.Clear();
            // Valid tiles get the main art plus its animation overlays. Invalid tiles get only the
            // empty click node.
            if (m_map_tile.m_is_valid)
            {
                Transform mainChild = GetChild(main_asset);
                if (mainChild == null)
                {
                    return;
                }
                m_map_ins_obj.m_main_asset = mainChild.gameObject;
                m_ui_container[mainChild].parent = main.transform;
                m_ui_container[mainChild].clickable = true;
                // && binds tighter than ||, so this reads as (SPECIAL_TYPE2 and tile type 101) or
                // tile type 112 or tile type 111. Those tiles also get the water layer under the
                // main art.
                if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE2 && m_map_tile.m_tile_type == 101
                     || m_map_tile.m_tile_type == 112 || m_map_tile.m_tile_type == 111)
                {
                    LoadLake();
                }
                m_map_ins_obj.m_animation_list.Clear();
                // Every animation overlay is placed at the main prefab's position_root offset, so
                // it lines up with the art.
                Vector3 startPosition = m_ui_container[mainChild]["position_root"].transform.localPosition;
                // Loads "<main>-a1", "<main>-a2" and so on from the animation path until one is
                // missing. force_need is false, so the miss that ends the loop is not logged. If
                // a1 and a2 exist, two are added; a gap such as a1 then a3 stops at a2.
                int count = 1;
                while (true)
                {
                    Transform aniChild = GetAniChild(main_asset + "-a" + count, false);
                    if (aniChild == null)
                    {
                        break;
                    }
                    m_map_ins_obj.m_animation_list.Add(aniChild.gameObject);
                    m_ui_container[aniChild].parent = main.transform;
                    m_ui_container[aniChild].transform.localPosition = startPosition;
                    count++;
                }
                // The "-p" series is appended after the "-a" series. SetDepth numbers the list in
                // order, so every "-p" overlay sorts above every "-a" overlay.
                int count2 = 1;
                while(true)
                {
                    Transform aniChild = GetAniChild(main_asset + "-p" + count2, false);
                    if (aniChild == null)
                    {
                        break;
                    }
                    m_map_ins_obj.m_animation_list.Add(aniChild.gameObject);
                    m_ui_container[aniChild].parent = main.transform;
                    m_ui_container[aniChild].transform.localPosition = startPosition;
                    count2++;
                }
            }
            else
            {
                Transform emptyClickNode = GetChild(empty_click_node);
                if(emptyClickNode == null)
                {
                    return;
                }
                m_ui_container[emptyClickNode].parent = main.transform;
            }
        }
        else if (m_map_tile.m_is_valid)
        {
            // The art is kept and shown again. Only the water layer is dropped, since water tiles
            // never reach this branch.
            m_ui_container[main].selfActive = true;
            ReturnChild(extraMain);
            m_map_ins_obj.m_extra_main_asset = null;
        }
    }

    /// <summary>
    /// Loads the water asset "0-&lt;water type&gt;", with the type taken from MapCreater for the
    /// tile's coordinates, and puts it under extra_main_root. It is recorded as the extra main
    /// asset, so SetDepth draws it below the main art. It is clickable only when the tile type is
    /// neither 112 nor 111.
    /// </summary>
    private void LoadLake()
    {
        string mainAssetName = 0 + "-" + MapCreater.GetWaterType(m_map_tile.m_tile_coord.m_x, m_map_tile.m_tile_coord.m_y);
        Transform mainChild = GetChild(mainAssetName);
        if (mainChild == null)
        {
            return;
        }
        m_map_ins_obj.m_extra_main_asset = mainChild.gameObject;
        if (m_map_tile.m_tile_type == 112 || m_map_tile.m_tile_type == 111)
        {
            m_ui_container[mainChild].clickable = false;
        }
        else
        {
            m_ui_container[mainChild].clickable = true;
        }
        m_ui_container[mainChild].parent = m_ui_container["extra_main_root"].transform;
    }

    /// <summary>
    /// Cities and SPECIAL_TYPE4 tiles get a name plate. The player's own city uses the my_city_name
    /// plate with 20 units of padding instead of 5. SPECIAL_TYPE3 tiles get a monster plate with an
    /// HP bar and a countdown. Every other type clears the stored label and sprite references.
    /// </summary>
    private void SetName()
    {
        ReturnChild(m_ui_container["city_name_root"].transform);
        if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY ||
            m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE4)
        {
            int addValue = 5;
            string mainAssetName = "city_name" + this.scale_string;
            if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY && m_map_tile.m_belong_type == (int)TILE_BELONG_TYPE.SELF)
            {
                addValue = 20;
                mainAssetName = "my_city_name" + this.scale_string;
            }
            Transform cityName = GetChild(mainAssetName);
            if (cityName == null)
            {
                return;
            }
            m_ui_container[cityName].parent = m_ui_container["city_name_root"].transform;
            string cityNameStr = string.Empty;
            
            if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY)
            {
                m_ui_container[cityName].text = DataUtil.GetFullUserName(m_map_tile.m_tile_name, m_map_tile.m_kid, m_map_tile.m_alliance_nick_name, false);
            }
            else
            {
                m_ui_container[cityName].text = m_map_tile.m_tile_name;
            }
            // Stored in fields so the label and sprite can be reached after this call.
            m_level_lb = m_ui_container[cityName]["city_name_lb"].transform;
            m_level_sp = m_ui_container[cityName]["city_name_sp"].transform;
            SetNameColor(cityName);
            // Worked example: an own-city label 140 wide gives a background of 140 + 20 = 160,
            // while a label 100 wide gives the 128 minimum. The background height keeps its
            // current texture height.
            Vector2 sp_size = new Vector2(0, m_ui_container[m_level_sp].tex_size.y);
            if (m_ui_container[m_level_lb].lb_size.x < m_my_min_length)
            {
                sp_size.x = m_my_min_length;
            }
            else
            {
                sp_size.x = m_ui_container[m_level_lb].lb_size.x + addValue;
            }
            m_ui_container[m_level_sp].tex_size = sp_size;
            cityName.localPosition = Vector3.zero;
            // Sorting is applied two frames later through SetNameLayerId.
            StartCoroutine(SetNameLayerId(cityName));
        }
        else if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE3)
        {
            string mainAssetName = "monster_name" + this.scale_string;
            Transform tileName = GetChild(mainAssetName);
            if (tileName == null)
            {
                return;
            }
            m_ui_container[tileName].active = true;
            tileName.parent = m_ui_container["city_name_root"].transform;
            tileName.localScale = Vector3.one;
            // The text is a DocmData escape label filled with the tile level, then a space, then
            // the monster name.
            m_ui_container[tileName]["name_desc"].text = DocmData.GetEscLabel(14, m_map_tile.m_tile_level.ToString()) + " " + m_map_tile.m_tile_name;
            Vector2 nameSize = m_ui_container[tileName]["name_desc"].lb_size;
            Vector2 bgSize = Vector2.zero;
            // The background is at least 150 wide. The back sprite is 15 larger in each dimension.
            // For example, a name 100 wide gives a background of 150 and a back sprite of 165.
            bgSize.x = Mathf.Max(nameSize.x + 10, 150);
            bgSize.y = m_ui_container[tileName]["name_desc"].lb_size.y;
            Vector2 protectSize = Vector2.zero;
            protectSize.x = bgSize.x + 15;
            protectSize.y = bgSize.y + 15;
            m_ui_container[tileName]["fore_sp"].tex_size = bgSize;
            m_ui_container[tileName]["back_sp"].tex_size = protectSize;
            // This is float division. A total HP of 0 gives Infinity when current HP is positive,
            // and NaN when current HP is 0.
            float per = m_map_tile.m_monster_cur_hp * 1.0f / m_map_tile.m_monster_total_hp;
            m_ui_container[tileName].sliderValue = per;
            tileName.localPosition = Vector3.zero;
            // Remaining seconds measured on the game clock. The value is cast to int for
            // formatting.
            long time = m_map_tile.m_tile_end_time - TimerManager.GameTime();
            m_ui_container["city_name_root"]["end_time_desc"].text = Util.SecToDHMS((int)time);
            UiUtil.UpdatePanel(tileName);
            StartCoroutine(SetNameLayerId(tileName));
            // Cancelling first keeps repeated SetName calls from stacking several countdown
            // timers.
            CancelInvoke("InvokeUpdateEndTime");
            InvokeRepeating("InvokeUpdateEndTime", 1.0f, 1.0f);
        }
        else
        {
            m_level_lb = null;
            m_level_sp = null;
        }
    }

    /// <summary>
    /// Own cities are green, tiles in the relive zone are red, and everything else is blue.
    /// Non-city tiles can never be green.
    /// </summary>
    private void SetNameColor(Transform get_obj)
    {
        if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY)
        {
            if (m_map_tile.m_belong_type == (int)TILE_BELONG_TYPE.SELF)
            {
                m_ui_container[get_obj]["city_name_lb"].color = UiUtil.GetEnumColor(UiColor.GreenBorder);
            }
            else if (m_map_tile.m_belong_type == (int)TILE_BELONG_TYPE.KVK_RELIVE_ZONE)
            {
                m_ui_container[get_obj]["city_name_lb"].color = UiUtil.GetEnumColor(UiColor.RedBorder);
            }
            else
            {
                m_ui_container[get_obj]["city_name_lb"].color = UiUtil.GetEnumColor(UiColor.ButtonBlue);
            }
        }
        else
        {
            if (m_map_tile.m_belong_type == (int)TILE_BELONG_TYPE.KVK_RELIVE_ZONE)
            {
                m_ui_container[get_obj]["city_name_lb"].color = UiUtil.GetEnumColor(UiColor.RedBorder);
            }
            else
            {
                m_ui_container[get_obj]["city_name_lb"].color = UiUtil.GetEnumColor(UiColor.ButtonBlue);
            }
        }
    }

    /// <summary>
    /// Waits for the end of two frames before setting NGUI sorting id 5 on the object.
    /// </summary>
    IEnumerator SetNameLayerId(Transform get_obj)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        m_ui_container[get_obj].NGUISortingId = 5;
    }

    /// <summary>
    /// Reads x, y and z from the height table entry keyed by main_asset. It returns zero when there
    /// is no entry, so callers get the block origin.
    /// </summary>
    private Vector3 GetAssetHeight()
    {
        if (MapModel.m_block_height_data.HasField(main_asset))
        {
            JSONObject jsonObject = MapModel.m_block_height_data[main_asset];
            float x = (float)jsonObject["x"].n;
            float y = (float)jsonObject["y"].n;
            float z = (float)jsonObject["z"].n;
            return new Vector3(x, y, z);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Neutral tiles and tiles of type 112 or 111 get no conquest flag. The root is still emptied
    /// and the record cleared first.
    /// </summary>
    private void SetConquestFlag()
    {
        ReturnChild(m_ui_container["conquest_root"].transform);
        m_map_ins_obj.m_conquest_flag = null;
        if (m_map_tile.m_belong_type == (int)TILE_BELONG_TYPE.NEUTRAL || m_map_tile.m_tile_type == 112 || m_map_tile.m_tile_type == 111)
        {
            return;
        }
        Transform conquestRoot = m_ui_container["conquest_root"].transform;
        string mainAssetName = GetConquestFlag();
        Transform flag = GetChild(mainAssetName);
        if (flag == null)
        {
            return;
        }
        m_map_ins_obj.m_conquest_flag = flag.gameObject;
        flag.parent = conquestRoot;
        flag.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Tiles owned by others use flag-3 for alliance relation 3 and flag-4 for relation 1. Any
    /// other relation falls through to the generic name. Relive-zone tiles always use flag-4.
    /// Otherwise the name is "flag-&lt;belong type&gt;"; for example, belong type 2 at size 1 gives
    /// "flag-2".
    /// </summary>
    private string GetConquestFlag()
    {
        if (m_map_tile.m_belong_type == (int)TILE_BELONG_TYPE.OTHERS)
        {
            if (m_map_tile.m_alliance_relation == 3)
            {
                return "flag-3" + this.scale_string;
            }
            else if (m_map_tile.m_alliance_relation == 1)
            {
                return "flag-4" + this.scale_string;
            }
        }
        else if(m_map_tile.m_belong_type == (int)TILE_BELONG_TYPE.KVK_RELIVE_ZONE)
        {
            return "flag-4" + this.scale_string;
        }
        return "flag-" + m_map_tile.m_belong_type + this.scale_string;
    }

    /// <summary>
    /// Cancels any earlier polling timer before deciding. A shield already present under the root
    /// with the same name is reused instead of reloaded. A new shield is scaled to 0.85 and takes
    /// the root's layer. While either protection bit is set, the shield is rechecked every second.
    /// </summary>
    private void SetProtectFlag()
    {
        CancelInvoke("InvokeSetProtectFlag");
        Transform main = m_ui_container["protect_root"].transform;
        if (IsStatusFit((int)CITY_STATUS.PROTECTED) ||
            IsStatusFit((int)CITY_STATUS.NEWBIE_PROTECT))
        {
            main.localScale = Vector3.one;
            string assetName = "wild_protected" + this.scale_string;
            if (m_ui_container[main][assetName] == null)
            {
                ReturnChild(main);
                Transform mainChild = GetChild(assetName);
                if (mainChild == null)
                {
                    Debuger.LogError("[building not exist]: wild_protected");
                    return;
                }
                m_map_ins_obj.m_protect = mainChild.gameObject;
                m_ui_container[mainChild].parent = main;
                m_ui_container[mainChild].layer = main.gameObject.layer;
                m_ui_container[mainChild].transform.localScale = Vector3.one * 0.85f;
            }
            m_ui_container[main].active = true;
            InvokeRepeating("InvokeSetProtectFlag", 1.0f, 1.0f);
        }
        else
        {
            ReturnChild(main);
            m_map_ins_obj.m_protect = null;
        }
    }

    /// <summary>
    /// Stops polling if the block root is hidden. When the protect end time is below
    /// Time.realtimeSinceStartup, the shield is removed, the tile is marked for refresh, a map
    /// fetch is broadcast, and the timer stops. When the protection bits clear, it removes the
    /// shield and stops without a refetch.
    /// </summary>
    void InvokeSetProtectFlag()
    {
        if (!m_ui_container.root.selfActive)
        {
            CancelInvoke("InvokeSetProtectFlag");
            return;
        }
        bool protected_status = (IsStatusFit((int)CITY_STATUS.PROTECTED) || IsStatusFit((int)CITY_STATUS.NEWBIE_PROTECT));
        if (protected_status)
        {
            if (m_map_tile.m_protect_end_time < Time.realtimeSinceStartup)
            {
                m_map_ins_obj.m_protect = null;
                ReturnChild(m_ui_container["protect_root"].transform);
                MapModel.Fresh(m_map_tile.m_tile_id);
                MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
                CancelInvoke("InvokeSetProtectFlag");
            }
            else
            {
                if (!m_ui_container["protect_root"].selfActive)
                {
                    m_ui_container["protect_root"].selfActive = true;
                }
            }
        }
        else
        {
            m_map_ins_obj.m_protect = null;
            ReturnChild(m_ui_container["protect_root"].transform);
            CancelInvoke("InvokeSetProtectFlag");
        }
    }

    /// <summary>
    /// Smoke shows only while the IN_WAR bit is set and the smoke end time is still ahead of game
    /// time. It sits 100 units to the right, and a once-a-second check removes it once either
    /// condition fails.
    /// </summary>
    private void SetCitySmoking()
    {
        CancelInvoke("InvokeSetSmoking");
        Transform smoking = m_ui_container["smoking_root"].transform;
        m_map_ins_obj.m_smoking = null;
        long Smoke_time = m_map_tile.m_war_smoke_end_time - TimerManager.GameTime();
        if (IsStatusFit((int)CITY_STATUS.IN_WAR) && Smoke_time > 0)
        {
            string assetName = "city_smoking" + this.scale_string;
            if (m_ui_container[smoking][assetName] == null)
            {
                ReturnChild(smoking);
                Transform mainChild = GetChild(assetName);
                if (mainChild == null)
                {
                    Debuger.LogError("[building not exist]: city smoking or firing");
                    return;
                }
                m_map_ins_obj.m_smoking = mainChild.gameObject;
                m_ui_container[mainChild].parent = smoking;
                m_ui_container[mainChild].layer = smoking.gameObject.layer;
                m_ui_container[mainChild].transform.localPosition = Vector3.right * 100;
                m_ui_container[mainChild].transform.localScale = Vector3.one;
            }
            m_ui_container[smoking].active = true;
            InvokeRepeating("InvokeSetSmoking", 1.0f, 1.0f);
        }
        else
        {
            ReturnChild(smoking);
            m_map_ins_obj.m_smoking = null;
        }
    }

    /// <summary>
    /// Stops when the block root is hidden. Otherwise it keeps the smoke root active until the war
    /// status or the end time lapses, then returns the smoke and stops.
    /// </summary>
    void InvokeSetSmoking()
    {
        if (!m_ui_container.root.selfActive)
        {
            CancelInvoke("InvokeSetSmoking");
            return;
        }
        long war_smoke = m_map_tile.m_war_smoke_end_time - TimerManager.GameTime();
        if (IsStatusFit((int)CITY_STATUS.IN_WAR) && war_smoke > 0)
        {
            if (!m_ui_container["smoking_root"].selfActive)
            {
                m_ui_container["smoking_root"].selfActive = true;
            }
        }
        else
        {
            m_map_ins_obj.m_smoking = null;
            ReturnChild(m_ui_container["smoking_root"].transform);
            CancelInvoke("InvokeSetSmoking");
        }
    }

    /// <summary>
    /// Shows the event effect only when the tile's fire flag is nonzero, its server is in the KVK
    /// kingdom list, and the user setting is on. Value 1 picks the large effect; any other nonzero
    /// value picks the small one. When the named child is already present, the record points at the
    /// root object rather than the child.
    /// </summary>
    private void SetEventAnim()
    {
        Transform main = m_ui_container["event_anim_root"].transform;
        if (m_map_tile.m_need_show_fire != 0 && ThemeEventModel.GetKvkKindomIdList().Contains(m_map_tile.m_server_id) && UserData.ShowKvkEvent)
        {
            string assetName = string.Empty;
            if (m_map_tile.m_need_show_fire == 1)
            {
                assetName = "worldmap_fire";
            }
            else
            {
                assetName = "worldmap_fire_small";
            }
            if (m_ui_container[main][assetName] == null)
            {
                ReturnChild(main);
				Transform mainChild = GetChild(assetName);
                if (mainChild == null)
                {
                    Debuger.LogError("[building not exist]: event anim");
                    return;
                }
                m_map_ins_obj.m_event_anim = mainChild.gameObject;
                mainChild.parent = main;
                mainChild.localPosition = Vector3.zero;
                mainChild.localScale = Vector3.one;
                m_ui_container[mainChild].layer = main.gameObject.layer;
            }
            else
            {
                m_map_ins_obj.m_event_anim = m_ui_container[main].gameObject;
            }
            m_ui_container[main].active = true;
        }
        else
        {
            ReturnChild(main);
            m_map_ins_obj.m_event_anim = null;
        }
    }

    /// <summary>
    /// True when the name ends in 2, 3, 6 or 9. For example, "0-12" is true and "0-14" is false.
    /// </summary>
    private bool IsGrass(string asset_name)
    {
        return asset_name.EndsWith("2") || asset_name.EndsWith("3") || asset_name.EndsWith("6") || asset_name.EndsWith("9");
    }

    /// <summary>
    /// Same flow as SetCitySmoking, but driven by the IN_FIRE bit and the fire end time.
    /// </summary>
    private void SetCityFire()
    {
        CancelInvoke("InvokeSetFire");
        Transform fire = m_ui_container["fire_root"].transform;
        m_map_ins_obj.m_fire = null;
        long Atk_time = m_map_tile.m_war_fire_end_time - TimerManager.GameTime();
        if (IsStatusFit((int)CITY_STATUS.IN_FIRE) && Atk_time > 0)
        {
            string assetName = "city_firing" + this.scale_string;
            if (m_ui_container[fire][assetName] == null)
            {
                ReturnChild(fire);
                Transform mainChild = GetChild(assetName);
                if (mainChild == null)
                {
                    Debuger.LogError("[building not exist]: city smoking or firing");
                    return;
                }
                m_map_ins_obj.m_fire = mainChild.gameObject;
                m_ui_container[mainChild].parent = fire;
                m_ui_container[mainChild].layer = fire.gameObject.layer;
                m_ui_container[mainChild].transform.localPosition = Vector3.right * 100;
                m_ui_container[mainChild].transform.localScale = Vector3.one;
            }
            m_ui_container[fire].active = true;
            InvokeRepeating("InvokeSetFire", 1.0f, 1.0f);
        }
        else
        {
            ReturnChild(fire);
            m_map_ins_obj.m_fire = null;
        }
    }

    /// <summary>
    /// Stops when the block root is hidden. Otherwise it keeps the fire root active until the
    /// status or the end time lapses, then returns the fire and stops.
    /// </summary>
    void InvokeSetFire()
    {
        if (!m_ui_container.root.selfActive)
        {
            CancelInvoke("InvokeSetFire");
            return;
        }
        long war_fire = m_map_tile.m_war_fire_end_time - TimerManager.GameTime();
        // SetCityFire starts this timer on IN_FIRE, and this check reads IN_FIRE too.
        if (IsStatusFit((int)CITY_STATUS.IN_FIRE) && war_fire > 0)
        {
            if (!m_ui_container["fire_root"].selfActive)
            {
                m_ui_container["fire_root"].selfActive = true;
            }
        }
        else
        {
            m_map_ins_obj.m_fire = null;
            ReturnChild(m_ui_container["fire_root"].transform);
            CancelInvoke("InvokeSetFire");
        }
    }

    /// <summary>
    /// True only when every bit of status is set in the tile status. For example, status 6 (binary
    /// 110) matches a tile status of 7 but not 2. An argument of 0 always matches.
    /// </summary>
    bool IsStatusFit(int status)
    {
        return (m_map_tile.m_status & status) == status;
    }

    /// <summary>
    /// Refreshes the monster countdown once a second. When it reaches zero or below, it requests
    /// fresh tile data and stops. If the block now shows a non-monster tile, it just stops.
    /// </summary>
    void InvokeUpdateEndTime()
    {
        if (!m_ui_container.root.selfActive)
        {
            CancelInvoke("InvokeUpdateEndTime");
            return;
        }
        if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE3)
        {
            long time = m_map_tile.m_tile_end_time - TimerManager.GameTime();
            m_ui_container["city_name_root"]["end_time_desc"].text = Util.SecToDHMS((int)time);
            if (time <= 0)
            {
                RequestGetMapTile();
                CancelInvoke("InvokeUpdateEndTime");
            }
        }
        else
        {
            CancelInvoke("InvokeUpdateEndTime");
        }
    }

    /// <summary>
    /// Marks this tile for refresh in MapModel, then broadcasts a system map fetch with no
    /// parameters.
    /// </summary>
    private void RequestGetMapTile()
    {
        MapModel.Fresh(m_map_tile.m_tile_id);
        MsgManager.Broadcast(MsgHelper.Action("system", "action_logic_get_map"), null);
    }

    /// <summary>
    /// Empties this block's select root. If this tile is the selected one, it also empties the
    /// previous holder's root (which may be this same root), makes this root the holder, and adds a
    /// fresh marker sorted one below the block depth.
    /// </summary>
    void SetSelectFlag()
    {
        GameObject main = m_ui_container["select_root"].gameObject;
        ReturnChild(main.transform);
        if (m_last_select_coord == m_map_tile.m_tile_id)
        {
            if (m_last_select_obj != null)
            {
                ReturnChild(m_last_select_obj.transform);
            }
            m_last_select_obj = main;
            if (m_ui_container[m_last_select_obj]["wild-selected" + this.scale_string] == null)
            {
                Transform mainChild = GetChild("wild-selected" + this.scale_string);
                if (mainChild == null)
                {
                    Debuger.LogError("[building not exist]: wild_protected");
                    return;
                }
                m_ui_container[mainChild].parent = main.transform;
                m_ui_container[mainChild].transform.localPosition = Vector3.zero;
                m_ui_container[mainChild].layer = main.layer;
                m_ui_container[mainChild].transform.localScale = Vector3.one;
                m_map_ins_obj.m_selected = mainChild.gameObject;
                m_ui_container[m_map_ins_obj.m_selected].sortOrder = GetDepth() - 1;
            }
            m_ui_container[main].selfActive = true;
        }
        else
        {
            m_map_ins_obj.m_selected = null;
        }
    }

    /// <summary>
    /// Only city and SPECIAL_TYPE2, 4, 5 and 6 tiles get a level icon. Its offset (15, -37) is
    /// multiplied by the block size, with 0.6 taken off sizes above 1. Size 2 gives 1.4, so (21,
    /// -51.8); size 1 gives (15, -37).
    /// </summary>
    private void SetLevelSp()
    {
        ReturnChild(m_ui_container["level_root"].transform);
        m_map_ins_obj.m_level_obj = null;
        if (m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.CITY || m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE2 ||
            m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE4 || m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE5 ||
            m_map_tile.m_server_type == (int)MAP_ASSET_TYPE.SPECIAL_TYPE6)
        {
			Transform level = GetChild(DataUtil.GetIconName (ICON_TYPE.LEVEL, m_map_tile.m_tile_level) + this.scale_string);
            if (level != null)
            {
                m_map_ins_obj.m_level_obj = level.gameObject;
                level.parent = m_ui_container["level_root"].transform;
                float scaleValue = m_scale_value;
                if (scaleValue > 1.0f)
                {
                    scaleValue -= 0.6f;
                }
                level.localPosition = new Vector3(15, -37, 0) * scaleValue;
            }
        }
    }

    /// <summary>
    /// Sets z to -0.5 times the tile's y coordinate; for example, y = 400 gives z = -200. It then
    /// reapplies sort orders.
    /// </summary>
    void SetZAxis()
    {
        m_ui_container.root.transform.localPosition = new Vector3(m_ui_container.root.transform.localPosition.x, m_ui_container.root.transform.localPosition.y, m_map_tile.m_tile_coord.m_y * -0.5f);
        SetDepth();
    }

    /// <summary>
    /// Gives every recorded object a sort order relative to the block depth. Worked example at
    /// depth 100 with num 2 and two animations: the main art gets 100 and the water 98, with the
    /// selection marker at 99. The animations get 101 and 102. Counting from count = 2, the shield
    /// gets 107/108, the alliance flag 111, the level icon 112 and the conquest flag 113. Particle
    /// and bubble objects get sorting id or layer 2.
    /// </summary>
    private void SetDepth(int num = 2)
    {
        int depth = GetDepth();
        if (m_map_ins_obj.m_main_asset != null)
        {
            m_ui_container[m_map_ins_obj.m_main_asset].sortOrder = depth;
        }
        if (m_map_ins_obj.m_extra_main_asset != null)
        {
            m_ui_container[m_map_ins_obj.m_extra_main_asset].sortOrder = depth - num;
            if (m_map_ins_obj.m_selected != null)
            {
                m_ui_container[m_map_ins_obj.m_selected].sortOrder = depth - num + 1;
            }
        }
        else if (m_map_ins_obj.m_selected != null)
        {
            m_ui_container[m_map_ins_obj.m_selected].sortOrder = depth - 1;
        }
        int count = 0;
        for (; count < m_map_ins_obj.m_animation_list.Count; count++)
        {
            m_ui_container[m_map_ins_obj.m_animation_list[count]].sortOrder = depth + count + 1;
        }
        if (m_map_ins_obj.m_level_obj != null)
        {
            m_ui_container[m_map_ins_obj.m_level_obj].sortOrder = depth + count + 10;
        }

        if (m_map_ins_obj.m_alliance_flag != null)
        {
            m_ui_container[m_map_ins_obj.m_alliance_flag].sortOrder = depth + count + 9;
        }

        if (m_map_ins_obj.m_conquest_flag != null)
        {
            m_ui_container[m_map_ins_obj.m_conquest_flag].sortOrder = depth + count + 11;
        }

        if (m_map_ins_obj.m_protect != null)
        {
            m_ui_container[m_map_ins_obj.m_protect]["world_protect_down"].sortOrder = depth + count + 5;
            m_ui_container[m_map_ins_obj.m_protect]["world_protect_up"].sortOrder = depth + count + 6;
        }
        if (m_map_ins_obj.m_smoking != null)
        {
            m_ui_container[m_map_ins_obj.m_smoking].particleSortingId = 2;
        }
        if (m_map_ins_obj.m_fire != null)
        {
            m_ui_container[m_map_ins_obj.m_fire].particleSortingId = 2;
        }
        if (m_map_ins_obj.m_extra_bubble != null)
        {
            m_ui_container[m_map_ins_obj.m_extra_bubble].sortingLayerID = 2;
        }
        if (m_map_ins_obj.m_event_anim != null)
        {
            m_ui_container[m_map_ins_obj.m_event_anim].particleSortingId = 2;
        }
       
    }

    /// <summary>
    /// Marks the tile at this coordinate as selected. The marker appears when that block next
    /// refreshes its selection.
    /// </summary>
    public static void SelectLocalPos(Coord coord)
    {
        m_select_cur_pos = true;
        m_last_select_coord = CityModel.CoordToId(coord);
    }

    /// <summary>
    /// The depth is the root's y position divided by -4 and truncated toward zero. For example, y =
    /// -400 gives 100, and y = -402 also gives 100.
    /// </summary>
    int GetDepth()
    {
        return (int)(-m_ui_container.root.transform.localPosition.y / 4);
    }

    /// <summary>
    /// Always returns child 0. The loop ends only because each Return moves that child out of
    /// parent; if it did not, childCount would never drop.
    /// </summary>
    void ReturnChild(Transform parent)
    {
        while (parent.childCount > 0)
        {
            WorldMapCamera.m_gameobject_pool.Return(parent.GetChild(0));
        }
    }

    /// <summary>
    /// Like GetChild, but loads from the animation path. With force_need false, a missing asset
    /// returns null without logging.
    /// </summary>
    private Transform GetAniChild(string asset_name, bool force_need = true)
    {
        if (!WorldMapCamera.m_gameobject_pool.Check(asset_name))
        {
            GameObject oo = (GameObject)ResourceManager.Load(m_ani_path + asset_name, string.Empty);
            if (oo == null)
            {
                if (force_need)
                {
                    Debuger.LogError("[building not exist]: " + m_map_tile.m_tile_id + ", " + asset_name);
                }
                return null;
            }
            WorldMapCamera.m_gameobject_pool.Add(oo);
        }
        Transform transform = WorldMapCamera.m_gameobject_pool.Get(asset_name);
        return transform;
    }

    /// <summary>
    /// When the pool has nothing under this name, it loads the prefab from m_asset_path and adds it
    /// to the pool; then it takes a Transform from the pool. A failed load returns null, and logs
    /// an error only when force_need is true.
    /// </summary>
    public static Transform GetChild(string asset_name, bool force_need = true)
    {
        if (!WorldMapCamera.m_gameobject_pool.Check(asset_name))
        {
            GameObject oo = (GameObject)ResourceManager.Load(m_asset_path + asset_name, string.Empty);
            if (oo == null)
            {
                if (force_need)
                {
                    Debuger.LogError("[building not exist]: " + asset_name);
                }
                return null;
            }
            WorldMapCamera.m_gameobject_pool.Add(oo);
        }
        Transform transform = WorldMapCamera.m_gameobject_pool.Get(asset_name);
        return transform;
    }
}
