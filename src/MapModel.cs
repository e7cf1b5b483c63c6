using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world-map tiles received with svr_map {svr_id, list: [{basic: [...]}], num, bid_list,
/// map_action_list}. basic: [0] tile id (x * 1000 + y), [1] server type (SVR_WILD_TYPE), [2] tile
/// type, [3] level, [4] status, [5] block size, [6] owner uid, [7] owner level, [8] owner name,
/// [9] alliance id, [10] alliance name, [11] alliance nick, [12] alliance flag, [13] tile name,
/// [14] force, [15] age, [16] kid, [17] province, [18] city heart type, [19] end time,
/// [20] protect end time, [21] war fire end time, [22] supply left, [23] monster hp,
/// [24] monster total hp, [25] occupy time, [26] draw speed (per hour), [27] server id,
/// [28] player icon id, [29] has captured hero, [30] action status, [31] city tile id,
/// [32] war smoke end time, [33] show fire, [35] vip level, [36] vip end time, [37] alliance pos.
/// </summary>
public class MapModel
{
    public enum MANOR_TYPE
    {
        NONE = 0,
        PROVINCE = 1,
        THRONE = 2,
    }

    // The throne stands in the middle of the 800 x 800 map.
    private const int THRONE_X = 400;
    private const int THRONE_Y = 400;
    private const int MAP_SIZE = 800;
    // Hero marches (monsters) go at the scout speed.
    private const float HERO_MARCH_SPEED = 2000f;
    private const float MIN_MARCH_TIME = 30f;
    // A same area is not asked again within this many seconds.
    private const long REQUEST_INTERVAL = 10;

    public static JSONObject m_block_height_data = new JSONObject(JSONObject.Type.OBJECT);

    private static int s_map_svr_id = 0;
    private static Dictionary<int, MapTileBase> s_tiles = new Dictionary<int, MapTileBase>();
    private static JSONObject s_local_map = null;
    private static string s_last_request = string.Empty;
    private static long s_last_request_time = 0;

    public static void Init()
    {
        s_tiles.Clear();
        s_last_request = string.Empty;
        s_last_request_time = 0;
        m_block_height_data = LoadConfig("Config/block_height");
        s_local_map = LoadConfig("Config/world_map");
    }

    public static void ClearCache()
    {
        s_tiles.Clear();
        s_last_request = string.Empty;
    }

    public static int GetMapSvrId()
    {
        return s_map_svr_id;
    }

    /// <summary>
    /// Another server's map drops the tiles of the last one.
    /// </summary>
    public static void SetMapSvrId(int svr_id)
    {
        if (svr_id != s_map_svr_id)
        {
            ClearCache();
        }
        s_map_svr_id = svr_id;
    }

    /// <summary>
    /// Asks the server for the tiles of the rectangle (inclusive), unless the same one was asked
    /// a moment ago.
    /// </summary>
    public static void Request(int min_x, int max_x, int min_y, int max_y)
    {
        min_x = Mathf.Clamp(min_x, 1, MAP_SIZE);
        max_x = Mathf.Clamp(max_x, 1, MAP_SIZE);
        min_y = Mathf.Clamp(min_y, 1, MAP_SIZE);
        max_y = Mathf.Clamp(max_y, 1, MAP_SIZE);
        string key = s_map_svr_id + ":" + min_x + ":" + max_x + ":" + min_y + ":" + max_y;
        long now = TimerManager.GameTime();
        if (key == s_last_request && now - s_last_request_time < REQUEST_INTERVAL)
        {
            return;
        }
        s_last_request = key;
        s_last_request_time = now;
        NetProtocol.AsyncRequest(GetRequestParam(min_x, max_x, min_y, max_y));
    }

    /// <summary>
    /// Asks the one tile again (after an action on it).
    /// </summary>
    public static void Fresh(int tile_id)
    {
        Coord coord = CityModel.IdToCoord(tile_id);
        s_last_request = string.Empty;
        NetProtocol.AsyncRequest(GetRequestParam(coord.m_x, coord.m_x, coord.m_y, coord.m_y));
    }

    private static MdNetParam GetRequestParam(int min_x, int max_x, int min_y, int max_y)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "map_get");
        net_param.AddParam("key0", s_map_svr_id);
        net_param.AddParam("key1", min_x);
        net_param.AddParam("key2", max_x);
        net_param.AddParam("key3", min_y);
        net_param.AddParam("key4", max_y);
        return net_param;
    }

    /// <summary>
    /// Keeps the tiles of a svr_map answer; an answer for another server's map is dropped.
    /// </summary>
    public static void Save(NetParam net_param, JSONObject data)
    {
        if (!JSONObject.IsValid(data))
        {
            return;
        }
        if (data.HasField("svr_id") && (int)data["svr_id"].l != s_map_svr_id)
        {
            return;
        }
        JSONObject list = data["list"];
        for (int i = 0; list != null && i < list.Count; i++)
        {
            MapTileBase tile = ParseTile(list[i]["basic"]);
            if (tile != null)
            {
                s_tiles[tile.m_tile_id] = tile;
            }
        }
    }

    /// <summary>
    /// The tile kept for this place, or the bare ground of the local map.
    /// </summary>
    public static MapTileBase GetTile(Coord coord)
    {
        int tile_id = CityModel.CoordToId(coord);
        MapTileBase tile;
        if (s_tiles.TryGetValue(tile_id, out tile))
        {
            return tile;
        }
        tile = new MapTileBase();
        tile.m_tile_id = tile_id;
        tile.m_tile_coord = coord;
        tile.m_server_id = s_map_svr_id;
        tile.m_server_type = (int)MAP_ASSET_TYPE.GROUND;
        tile.m_tile_type = GetLocalNormalType(coord.m_x, coord.m_y, s_local_map);
        tile.m_tile_name = DocmData.TileName(tile.m_tile_type);
        tile.m_block_size = 1;
        tile.m_belong_type = (int)TILE_BELONG_TYPE.NORMAL;
        tile.m_is_valid = coord.m_x >= 1 && coord.m_x <= MAP_SIZE && coord.m_y >= 1 && coord.m_y <= MAP_SIZE;
        return tile;
    }

    public static int GetTileTypeByPos(int x, int y)
    {
        return GetTile(new Coord(x, y)).m_tile_type;
    }

    private static MapTileBase ParseTile(JSONObject basic)
    {
        if (basic == null || basic.type != JSONObject.Type.ARRAY || basic.Count == 0)
        {
            return null;
        }
        MapTileBase tile = new MapTileBase();
        tile.m_tile_id = (int)At(basic, 0);
        tile.m_tile_coord = CityModel.IdToCoord(tile.m_tile_id);
        tile.m_server_type = (int)At(basic, 1);
        tile.m_tile_type = (int)At(basic, 2);
        tile.m_tile_level = (int)At(basic, 3);
        tile.m_status = (int)At(basic, 4);
        tile.m_block_size = Mathf.Max(1, (int)At(basic, 5));
        tile.m_owner_id = (int)At(basic, 6);
        tile.m_owner_name = Str(basic, 8);
        tile.m_alliance_id = (int)At(basic, 9);
        tile.m_alliance_name = Str(basic, 10);
        tile.m_alliance_nick_name = Str(basic, 11);
        tile.m_alliance_flag_id = (int)At(basic, 12);
        tile.m_tile_name = Str(basic, 13);
        if (string.IsNullOrEmpty(tile.m_tile_name))
        {
            tile.m_tile_name = DocmData.TileName(tile.m_tile_type);
        }
        tile.m_tile_desc = DocmData.TileDesc(tile.m_tile_type, tile.m_tile_level);
        tile.m_force = At(basic, 14);
        tile.m_age = (int)At(basic, 15);
        tile.m_kid = (int)At(basic, 16);
        tile.m_province = (int)At(basic, 17);
        tile.m_city_heart_type = (int)At(basic, 18);
        tile.m_end_time = At(basic, 19);
        tile.m_protect_end_time = At(basic, 20);
        tile.m_war_fire_end_time = At(basic, 21);
        tile.m_supply_left_num = At(basic, 22);
        tile.m_monster_cur_hp = At(basic, 23);
        tile.m_monster_total_hp = At(basic, 24);
        tile.m_occupy_time = At(basic, 25);
        tile.m_draw_speed = At(basic, 26) / 3600f;
        tile.m_server_id = basic.Count > 27 ? (int)At(basic, 27) : s_map_svr_id;
        tile.m_player_icon_name = DataUtil.GetIconName(ICON_TYPE.AVATAR, (int)At(basic, 28));
        tile.m_has_capture_hero = At(basic, 29) == 1;
        tile.m_action_status = (int)At(basic, 30);
        tile.m_city_tile_id = At(basic, 31);
        tile.m_war_smoke_end_time = At(basic, 32);
        tile.m_need_show_fire = (int)At(basic, 33);
        tile.m_tile_end_time = tile.m_end_time;
        tile.m_owner_vip_level = (int)At(basic, 35);
        tile.m_owner_vip_end_time = At(basic, 36);
        tile.m_owner_alliance_pos = (int)At(basic, 37);
        tile.m_is_valid = true;
        tile.m_wild_base.m_server_tile_type = tile.m_tile_type;
        tile.m_wild_base.m_reward_list = new List<Reward>();
        // A resource station (types 101 food to 105) yields its resource.
        if (tile.m_server_type == (int)SVR_WILD_TYPE.RESOURCE_STATION)
        {
            Reward reward = new Reward();
            reward.m_type = (int)REWARD_TYPE.RESOURCE;
            reward.m_id = tile.m_tile_type - 101;
            reward.m_name = DocmData.GetResourceName((int)reward.m_id);
            reward.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, (int)reward.m_id);
            tile.m_wild_base.m_reward_list.Add(reward);
        }
        tile.m_troop_limit.m_upper_limit_num = int.MaxValue;
        UpdateTileBelongType(ref tile);
        return tile;
    }

    /// <summary>
    /// Own, alliance, another kingdom's, someone else's or nobody's.
    /// </summary>
    public static void UpdateTileBelongType(ref MapTileBase tile)
    {
        if (tile.m_owner_id == 0)
        {
            tile.m_belong_type = (int)TILE_BELONG_TYPE.NORMAL;
        }
        else if (tile.m_owner_id == UserData.GetUserId())
        {
            tile.m_belong_type = (int)TILE_BELONG_TYPE.SELF;
        }
        else if (tile.m_server_id != 0 && tile.m_server_id != UserData.GetServerId())
        {
            tile.m_belong_type = (int)TILE_BELONG_TYPE.HOSTILE_KINGDOM;
        }
        else if (tile.m_alliance_id != 0 && tile.m_alliance_id == UserData.GetAllianceId())
        {
            tile.m_belong_type = (int)TILE_BELONG_TYPE.ALLIANCE;
        }
        else
        {
            tile.m_belong_type = (int)TILE_BELONG_TYPE.OTHER;
        }
    }

    /// <summary>
    /// Monsters and hero gathering places take the hero's energy (a fixed amount); nothing else does.
    /// </summary>
    public static void UpdateTileHeroEnergyCost(ref MapTileBase tile)
    {
        if (tile.m_server_type == (int)SVR_WILD_TYPE.MONSTER || tile.m_server_type == (int)SVR_WILD_TYPE.HERO_COLLECT)
        {
            tile.m_wild_base.m_tile_cost_energy_way = (int)TILE_COST_ENERGY_WAY.COST_ABSOLUTE_VAULE;
        }
        else
        {
            tile.m_wild_base.m_tile_cost_energy_way = (int)TILE_COST_ENERGY_WAY.NO_COST;
        }
    }

    /// <summary>
    /// Seconds a hero march from the city takes to this place.
    /// </summary>
    public static float GetTileArriveTime(Coord coord)
    {
        float dis = MarchSelectModel.GetDistance(CityModel.GetCurrCoord(), coord);
        if (dis <= 0)
        {
            return 0;
        }
        return Mathf.Max(dis / HERO_MARCH_SPEED * 6000f, MIN_MARCH_TIME);
    }

    public static int PosToManorType(int pos)
    {
        if (pos <= 0)
        {
            return (int)MANOR_TYPE.NONE;
        }
        if (pos == CityModel.CoordToId(THRONE_X, THRONE_Y))
        {
            return (int)MANOR_TYPE.THRONE;
        }
        return (int)MANOR_TYPE.PROVINCE;
    }

    /// <summary>
    /// The ids of a hexagon of this size (cells across its middle row) around the centre, row by
    /// row from the middle; odd rows are shifted half a cell.
    /// </summary>
    public static List<int> GetAllCoords(int center, int size)
    {
        List<int> all_coord = new List<int>();
        Coord center_coord = CityModel.IdToCoord(center);
        if (size <= 1)
        {
            all_coord.Add(center);
            return all_coord;
        }
        int coord_x = size % 2 == 0 ? center_coord.m_x - (size / 2 - 1) : center_coord.m_x - size / 2;
        for (int index = size; index > 0; index--)
        {
            int tmp_x = center_coord.m_y % 2 == 0 ? coord_x + Mathf.CeilToInt((size - index) / 2.0f) : coord_x + (size - index) / 2;
            int tmp_y = center_coord.m_y + (size - index);
            for (int i = 0; i < index; i++)
            {
                all_coord.Add(CityModel.CoordToId(tmp_x + i, tmp_y));
            }
            if (size - index != 0)
            {
                tmp_y = center_coord.m_y - (size - index);
                for (int i = 0; i < index; i++)
                {
                    all_coord.Add(CityModel.CoordToId(tmp_x + i, tmp_y));
                }
            }
        }
        return all_coord;
    }

    /// <summary>
    /// The ground type of a place in a local map config {"x*1000+y": type}; plain ground when
    /// the config has no entry.
    /// </summary>
    public static int GetLocalNormalType(int x, int y, JSONObject map_data)
    {
        JSONObject type = JSONObject.IsValid(map_data) ? map_data[CityModel.CoordToId(x, y).ToString()] : null;
        return JSONObject.IsValid(type) ? (int)type.l : (int)WILD_NORMAL_TYPE.PLAIN;
    }

    public static string GetLocalSpType(Coord coord, int tile_type)
    {
        return GetLocalSpTypeByData(coord, tile_type, s_local_map);
    }

    /// <summary>
    /// The ground's picture, "type-variant": the variant (1..3) follows the place so that next
    /// tiles of one type do not look alike.
    /// </summary>
    public static string GetLocalSpTypeByData(Coord coord, int tile_type, JSONObject map_data)
    {
        if (tile_type == (int)WILD_NORMAL_TYPE.PLAIN)
        {
            tile_type = GetLocalNormalType(coord.m_x, coord.m_y, map_data);
        }
        int variant = Mathf.Abs(coord.m_x * 7 + coord.m_y * 13) % 3 + 1;
        return tile_type + "-" + variant;
    }

    /// <summary>
    /// The kept tile of this type nearest to the city, or (-1, -1).
    /// </summary>
    public static Coord GetCoordByTileType(int tile_type)
    {
        return FindNearest(x => x.m_tile_type == tile_type);
    }

    /// <summary>
    /// Resource places are tile types 101 (food) to 105.
    /// </summary>
    public static int GetTileTypeByResId(int res_id)
    {
        if (res_id < 0 || res_id > 4)
        {
            return -1;
        }
        return 101 + res_id;
    }

    /// <summary>
    /// The nearest kept city of another player of this kingdom outside the alliance, or (-1, -1).
    /// </summary>
    public static Coord GetAttackedPlayerCoord()
    {
        return FindNearest(x => x.m_server_type == (int)SVR_WILD_TYPE.CITY && x.m_owner_id != 0
            && x.m_belong_type == (int)TILE_BELONG_TYPE.OTHER);
    }

    private static Coord FindNearest(System.Predicate<MapTileBase> match)
    {
        Coord city = CityModel.GetCurrCoord();
        Coord best = new Coord(-1, -1);
        float best_dis = float.MaxValue;
        foreach (MapTileBase tile in s_tiles.Values)
        {
            if (!match(tile))
            {
                continue;
            }
            float dis = MarchSelectModel.GetDistance(city, tile.m_tile_coord);
            if (dis < best_dis)
            {
                best_dis = dis;
                best = tile.m_tile_coord;
            }
        }
        return best;
    }

    private static JSONObject LoadConfig(string path)
    {
        TextAsset text = Resources.Load<TextAsset>(path);
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            return new JSONObject(text.text);
        }
        return new JSONObject(JSONObject.Type.OBJECT);
    }

    private static long At(JSONObject json, int index)
    {
        return index < json.Count && json[index] != null ? json[index].l : 0;
    }

    private static string Str(JSONObject json, int index)
    {
        return index < json.Count && json[index] != null && json[index].str != null ? json[index].str : string.Empty;
    }
}
