/*
 * Lets the player pick a rally preparation time before going on to march selection. action_open
 * gets the target tile either from "tile" or by turning a "pos" id into a coordinate. Without a
 * "type" it stops there and nothing is rendered. Otherwise it loads the rally time list and builds
 * a fresh march parameter with empty troop and resource lists, the tile's coordinate, the march
 * type, and the first time as the default. Selecting a row sets the preparation time from that
 * row's index. The set button hands the parameter, type and tile to MarchSelect and closes this
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RallyTimeCtl : WindowBaseCtl
{
    MarchSelectParam        m_march_param = new MarchSelectParam();

    MapTileBase             m_map_tile_base = new MapTileBase();

    List<int>               m_rally_time = new List<int>();


    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));


        // "tile" wins over "pos". With neither key, the tile from the previous open, or the
        // initial empty one, is used.
        if (hash_param.ContainsKey("tile"))
        {
            m_map_tile_base = ((MapTileBase)hash_param["tile"]).GetClone();
        }
        else if (hash_param.ContainsKey("pos"))
        {
            m_map_tile_base = MapModel.GetTile(CityModel.IdToCoord((int)hash_param["pos"])).GetClone();
        }
        // Without a march type the method returns before RenderView, so the view is never filled.
        if (!hash_param.ContainsKey("type"))
        {
            yield break;
        }
        m_rally_time = MarchSelectModel.GetRallyTimelist();

        m_march_param = new MarchSelectParam(false);
        m_march_param.m_troop_list = new List<TroopSize>();
        m_march_param.m_resource_list = new List<Resource>();
        m_march_param.m_target_coord = m_map_tile_base.m_tile_coord;
        m_march_param.m_march_type = (int)hash_param["type"];

        // With an empty time list, the preparation time keeps the constructor's value.
        if (m_rally_time.Count > 0)
        {
            m_march_param.m_prepare_time = m_rally_time[0];
        }
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("RallyTime", "action_close"), null);
        yield break;
    }

    public IEnumerator action_select_box_btn(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];

        // The row's index is recovered from the name of the button's parent. The view prefixes
        // each row name with its index using Util.AddParam. If parsing fails, idx stays 0 and the
        // first time is chosen.
        List<string> param = Util.GetParamList(button.parent.name);
        int idx = 0;
        int.TryParse(param[0], out idx);

        // idx must be within m_rally_time. This holds while the view builds one row per entry of
        // the same time list. For example, idx 2 selects m_rally_time[2].
        m_march_param.m_prepare_time = m_rally_time[idx];

        // idx is passed on so the view can move the selection marker to the same row.
        AddParam(hash_param, "idx", idx);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_cancel_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("RallyTime", "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_set_btn(Hashtable hash_param)
    {
        
        Hashtable map = new Hashtable();
        map.Add("m_march_param", m_march_param);
        map.Add("type", m_march_param.m_march_type);
        map.Add("tile", m_map_tile_base);
        // MarchSelect is opened before this window is closed, and the chosen time travels inside
        // m_march_param.
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", "action_open"), map);

        MsgManager.Broadcast(MsgHelper.Action("RallyTime", "action_close"), null);

        yield break;
    }

}
