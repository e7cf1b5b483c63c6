using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Water and lake helpers of the world map: the water art of a coordinate, and the request of the
/// lake tiles of the map area around a coordinate (each area of LAKE_AREA x LAKE_AREA is asked
/// for once).
/// </summary>
public class MapCreater
{
    public const int LAKE_AREA = 100;
    public const int WATER_TYPE_NUM = 4;

    private static HashSet<int> s_lake_area_set = new HashSet<int>();

    /// <summary>
    /// One of WATER_TYPE_NUM water pieces, fixed by the coordinate so a tile keeps its art.
    /// </summary>
    public static int GetWaterType(int x, int y)
    {
        return (x * 7 + y * 13) % WATER_TYPE_NUM + 1;
    }

    public static void RequestLake(Coord coord)
    {
        int area_x = Mathf.Max(0, coord.m_x - 1) / LAKE_AREA;
        int area_y = Mathf.Max(0, coord.m_y - 1) / LAKE_AREA;
        if (!s_lake_area_set.Add(area_x * 1000 + area_y))
        {
            return;
        }
        MdNetParam param = new MdNetParam(Const.s_server_url, "map_lake_get", (int)REQUEST_TYPE.LAKE, true, false);
        param.AddParam("key0", area_x * LAKE_AREA + 1);
        param.AddParam("key1", area_x * LAKE_AREA + LAKE_AREA);
        param.AddParam("key2", area_y * LAKE_AREA + 1);
        param.AddParam("key3", area_y * LAKE_AREA + LAKE_AREA);
        NetProtocol.AsyncRequest(param);
    }
}
