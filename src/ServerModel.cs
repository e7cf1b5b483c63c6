/*
 * Builds client-side ServerBrief records from the user's server list JSON and indexes them by map
 * tile, so a world map can look up which server occupies any tile. Init must run before Save,
 * because Init creates the tile dictionary. Save parses each server, expands it to every tile of
 * its block and grows the map extent kept in m_map_size. Lookups by tile, by server id or for the
 * current server then read that dictionary. Tiles without a server fall back to a brief built from
 * the bundled server_map configuration, which is loaded the first time it is needed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerModel
{
	/// <summary>
	/// Largest map extent seen by Save. Init does not reset it, so it only grows for the life of
	/// the process.
	/// </summary>
	private static Coord m_map_size = new Coord();//服务器大小
	/// <summary>
	/// Bundled server map configuration, parsed by GetServerTile the first time a tile without a
	/// server is looked up. Init sets it back to null so it is loaded again.
	/// </summary>
	private static JSONObject m_throne_map;
	/// <summary>
	/// Maps every tile id covered by a server to that server's brief. A server whose block covers
	/// several tiles appears under several keys, all carrying the same m_id.
	/// </summary>
	private static Dictionary<int, ServerBrief> m_server_hash;
	
	public ServerModel()
	{
	}
	/// <summary>
	/// Must run before Save or any lookup, since m_server_hash is only created here and the other
	/// methods dereference it.
	/// </summary>
	public static void Init()
	{
		m_throne_map = null;
		m_server_hash = new Dictionary<int, ServerBrief>();
	}
	/// <summary>
	/// function as public _list
	/// </summary>
	public static List<ServerBrief> GetServerList()
	{
		// Entries whose value is JSON null are skipped, so this list can be shorter than
		// GetServerCount, which counts every key.
		List<ServerBrief> server_list = new List<ServerBrief>();

		JSONObject json = UserData.GetSvrListJson();
		if (JSONObject.IsValid(json))
		{
			for(int i = 0; i < json.keys.Count; ++i)
			{
                if (json[i].type != JSONObject.Type.NULL)
                {
                    string tid = json.keys[i];
                    ServerBrief server = ParseSvrData(json[tid]);
                    server_list.Add(server);
                }
            }
		}
		return server_list;
	}
	/// <summary>
	/// function as public _build_hash
	/// </summary>
	public static void Save()
	{
		// Rebuilds the tile index from scratch on each call. Keys of the server list must be
		// numeric tile ids, because int.Parse throws on anything else.
		m_server_hash.Clear();
		JSONObject json = UserData.GetSvrListJson();
		if (JSONObject.IsValid(json))
		{
			for(int idx = 0, max = json.keys.Count; idx<max; ++idx)
			{
				string tid = json.keys[idx];
				JSONObject server_json =json[tid];
				ServerBrief server = ParseSvrData(server_json);
                int key = int.Parse(tid);

                // The first id returned is treated as the server's heart tile and the rest as its
                // other tiles.
                List<int> all_ids = MapModel.GetAllCoords(key, server.m_block_size);
                for (int i = 0; i < all_ids.Count; i++)
                {
                    key = all_ids[i];

                    // Each tile pushes the extent to at least three columns past its x and six
                    // rows past its y. A tile at (10, 20) makes the size at least (13, 26).
                    Coord coord = CityModel.IdToCoord(key);
                    UpdateServerBrief(key, (i == 0), ref server);
                
                    // update map size
                    if (m_map_size.m_x < (coord.m_x + 3))
                    {
                        m_map_size.m_x = coord.m_x + 3;
                    }
                    if (m_map_size.m_y < (coord.m_y + 6))
                    {
                        m_map_size.m_y = coord.m_y + 6;
                    }

                    // Dictionary.Add throws if two servers claim the same tile id, so the blocks
                    // in the list must not overlap.
                    m_server_hash.Add(key, server);
                }
                
			}
		}
	}
	/// <summary>
	/// Stamps one tile onto the brief: its id, its coordinate, and heart type 1 for the first tile
	/// of the block or 2 for the others.
	/// </summary>
	static void UpdateServerBrief(int tile_id, bool is_heart, ref ServerBrief sb)
	{
		// update building type
		sb.m_tile_id = tile_id;
		sb.m_tile_coord = CityModel.IdToCoord(tile_id);
		sb.m_city_heart_type = is_heart ? 1 : 2;
	}

	/// <summary>
	/// 根据 tile_id 请求 Server 数据
	/// </summary>
	public static ServerBrief GetServerTile(int tile_id)
    {
        // A tile in the index returns its server's brief. Any other tile gets a new brief of type
        // 0 whose asset key is "0-" followed by the special tile type read from the bundled map.
        ServerBrief sb = new ServerBrief();
		if (m_server_hash.ContainsKey(tile_id))
		{
			sb = m_server_hash[tile_id];
		}
		else
		{
			// 读取主图数据
			if (m_throne_map == null)
			{
				TextAsset map_config = (TextAsset)ResourceManager.Load("Config/server_map", string.Empty);
				// If the asset text is null, m_throne_map stays null and the load is tried again
				// on the next miss.
				if (map_config.text != null)
				{
					m_throne_map = new JSONObject(map_config.text);
				}
			}
			
			Coord coord = CityModel.IdToCoord(tile_id);
			int tile_type = MapModel.GetLocalNormalType(coord.m_x, coord.m_y, m_throne_map);

			sb.m_tile_id = tile_id;
			sb.m_tile_coord = CityModel.IdToCoord(tile_id);
			sb.m_type = 0;
			sb.m_main_asset = 0 + "-" + MapModel.GetLocalSpTypeByData(CityModel.IdToCoord(tile_id), tile_type, m_throne_map);
            sb.m_is_valid = true;
        }
        return sb;
    }

    /// <summary>
    /// 根据 server id 请求 ServerInfo 数据，此数据非服务器下发数据，为客户端自己构建
    /// </summary>
    public static ServerBrief GetTileBySvrId(int server_id)
    {
		// Linear scan over every tile entry. Since a server is stored under every tile of its
		// block, which of those tiles comes back depends on dictionary enumeration order. With no
		// match the result is a default-constructed brief.
		foreach(KeyValuePair<int, ServerBrief> pair in m_server_hash)
		{
			ServerBrief data = pair.Value;
			if (data.m_id == server_id)
            {
				return pair.Value;
            }
		}
        return new ServerBrief();
    }

    /// <summary>
    /// 获取当前 tile 数据
    /// </summary>
    public static ServerBrief GetCurrTile()
    {
        int server_id = UserData.GetServerId();
        return GetTileBySvrId(server_id);
    }

	/// <summary>
	/// Returns the highest server id in m_x and the lowest in m_y. With an empty index the result
	/// is (0, int.MaxValue).
	/// </summary>
	public static Coord GetServerIdnterval()
	{
		Coord cord= new Coord();
		int keenMax=0;
		int keenMin=int.MaxValue;
		foreach(KeyValuePair<int, ServerBrief> pair in m_server_hash)
		{
			int serverID=pair.Value.m_id;
			if(serverID>keenMax){
				keenMax=serverID;
			}
			if(serverID<keenMin){
				keenMin=serverID;
			}
		}
		cord.m_x=keenMax;
		cord.m_y=keenMin;
		return cord;
	}

	public static Coord GetSvrMapSize()
    {
        return m_map_size;
    }

    //获得用户已进入的服务器个数
    public static int GetServerCount()
    {
        // Counts every key in the list, including entries whose value is null.
        int count = 0;
        JSONObject json = UserData.GetSvrListJson();
        if (JSONObject.IsValid(json))
        {
            count = json.keys.Count;
        }
        return count;
    }
    //通过服务器id查找服务器信息
    public static ServerBrief GetServerById(int server)
    {
        ServerBrief serverinfo = new ServerBrief();

        return serverinfo;
    }

	//目前新增主城还是调用原来获取service列表的接口
	public static MdNetParam Request()
	{
		// Builds the parameters for the "svr_get" call without sending them; the caller issues the
		// request.
		MdNetParam param = new MdNetParam(Const.s_server_url, "svr_get",
										    20,
										    false,
										    false);
		return param;
	}
    /// <summary>
    /// Reads a server entry as a positional array: index 0 is the id, 1 the language, 2 the open
    /// time, 3 the status, 4 to 6 flags, 7 the tile id, 8 to 10 alliance name, short name and king,
    /// 11 the type, 12 the block size, 13 the flag id, and an optional 14 holds m_al_sid.
    /// </summary>
    static ServerBrief ParseSvrData(JSONObject server_data)
    {
        ServerBrief svr = new ServerBrief();

		JSONObject data = server_data;
		
		svr.m_id = (int)(data[0].l);
		svr.m_name = DocmData.GetServerName(svr.m_id);
		
		svr.m_language = data[1].str;
        svr.m_open_time = data[2].l;
        
		svr.m_server_status = (int)(data[3].l);
		// Only the exact value 1 counts as true for these three flags.
		svr.m_is_current = ((int)(data[4].l) == 1 ? true : false); // current serer
		svr.m_has_created = ((int)(data[5].l) == 1 ? true : false); // has created in server
		svr.m_is_protected = ((int)(data[6].l) == 1 ? true : false); // under protection
		svr.m_tile_id = (int)(data[7].l);
		svr.m_tile_coord = CityModel.IdToCoord(svr.m_tile_id);
		svr.m_alliance = data[8].str; // alliance
		svr.m_alliance_short = data[9].str; // abbr
		svr.m_king = data[10].str;
		svr.m_type = (int)(data[11].l);
		svr.m_block_size = (int)(data[12].l);
		svr.m_alliance_flag_id = (int)data[13].l;//国家旗帜
        // An entry with only 14 fields uses the server's own id for m_al_sid.
        if (data.list.Count > 14)
        {
            svr.m_al_sid = (int)data[14].l;//服务器id
        }
        else
        {
            svr.m_al_sid = svr.m_id;
        }
		//svr.m_main_asset = 重点这个属性决定了所有wall上服务器显示的模型
		//当前 4x4 的主城只有 1x1 和 2x2 的表现，根据 block_size 更换区分
		if(svr.m_type == 101){//奥斯曼帝国
            // For type 101 the asset key is "8-112-<n>-<block size>", where n is 8 for an enemies
            // city and the id plus one otherwise. Server 5 with block size 2 gives "8-112-6-2".
            if (ThemeEventModel.IsEnemiesCity(svr.m_id))
            {
                svr.m_main_asset = 8 + "-" + 112 + "-" + 8 + "-" + svr.m_block_size;
            }
            else
            {
                svr.m_main_asset = 8 + "-" + 112 + "-" + (svr.m_id + 1) + "-" + svr.m_block_size;
            }
        }     
		else{
			// Every other type uses "<type>-<block size>", so type 3 with block size 2 gives
			// "3-2".
			svr.m_main_asset = svr.m_type + "-" + svr.m_block_size;
		}
		svr.m_is_valid = true;
        return svr;
    }
}
