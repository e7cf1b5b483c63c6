using UnityEngine;
using System.Collections;

/// <summary>
/// The world map scene: its camera (WorldMapCamera) over the cells laid out by MapBlockCreate, each
/// drawn by a MapBlockControl from MapModel; a tapped cell opens the tile's window.
/// </summary>
public class WorldMapCtl : WindowBaseCtl
{
    private WorldMapCamera m_camera;

    public override IEnumerator action_init(Hashtable map)
    {
        yield return StartCoroutine(base.action_init(map));
        // Cells and a map refresh ask the visible area again while the map is open.
        MsgManager.AddListener("system:action_logic_get_map", MsgHelper.Action(m_cur_plugin, "action_logic_get_map"), false);
        MsgManager.AddListener("data:action_svr_map_load_done", MsgHelper.Action(m_cur_plugin, "action_svr_map_load_done"), false);

        Transform camera_trans = Util.GetTrans(m_trans, "map_camera");
        // The map is drawn in pixels: one unit of the camera is one pixel of the screen.
        Camera camera = camera_trans.GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = Screen.height / 2f;

        MapBlockCreate block_create = Util.GetTrans(m_trans, "map_root").GetComponent<MapBlockCreate>();
        if (block_create == null)
        {
            block_create = Util.GetTrans(m_trans, "map_root").gameObject.AddComponent<MapBlockCreate>();
        }
        block_create.m_camera = camera_trans;
        block_create.m_map_block = (GameObject)ResourceManager.Load(block_create.m_map_block_path, string.Empty);
        if (block_create.m_map_block.GetComponent<MapBlockControl>() == null)
        {
            block_create.m_map_block.AddComponent<MapBlockControl>();
        }

        m_camera = camera_trans.GetComponent<WorldMapCamera>();
        if (m_camera == null)
        {
            m_camera = camera_trans.gameObject.AddComponent<WorldMapCamera>();
        }
        m_camera.m_world_map_creat = block_create;
        m_camera.InitWorldMap(800, 800, block_create.CellWidth, block_create.CellHeight);
    }

    /// <summary>
    /// Opens at (x, y), or at the own city; "default" keeps the place it was left at.
    /// </summary>
    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));
        Util.SetActive(m_trans, true);
        bool is_default = map.ContainsKey("default") && (bool)map["default"];
        if (!is_default)
        {
            Coord coord = CityModel.GetCurrCoord();
            if (map.ContainsKey("x") && map.ContainsKey("y"))
            {
                coord = new Coord((int)map["x"], (int)map["y"]);
            }
            m_camera.InitCameraPos(coord);
            if (map.ContainsKey("select") && (bool)map["select"])
            {
                MapBlockControl.SetSelectedChild(CityModel.CoordToId(coord));
            }
        }
        m_camera.SetCameraLastPos();
        m_camera.LogicGetMapCell();
    }

    public override IEnumerator action_close(Hashtable map)
    {
        yield return StartCoroutine(base.action_close(map));
        Util.SetActive(m_trans, false);
    }

    private IEnumerator action_logic_get_map(Hashtable map)
    {
        m_camera.LogicGetMapCell();
        yield break;
    }

    /// <summary>
    /// New tiles from the server are drawn again.
    /// </summary>
    private IEnumerator action_svr_map_load_done(Hashtable map)
    {
        m_camera.m_world_map_creat.CalCellByCamera();
        yield break;
    }

    private IEnumerator action_select_center(Hashtable map)
    {
        Coord coord = new Coord((int)map["x"], (int)map["y"]);
        m_camera.InitCameraPos(coord);
        MapBlockControl.SetSelectedChild(CityModel.CoordToId(coord));
        m_camera.LogicGetMapCell();
        yield break;
    }

    /// <summary>
    /// A tapped cell is named after its tile id; the tile window sends the tile on to the monster or
    /// throne window by its type.
    /// </summary>
    private IEnumerator action_block_click(Hashtable map)
    {
        GameObject block = (GameObject)map["block"];
        int position_id;
        if (block == null || !int.TryParse(block.name, out position_id))
        {
            yield break;
        }
        MapBlockControl.SetSelectedChild(position_id);
        Hashtable param = new Hashtable();
        param.Add("position_id", position_id);
        MsgManager.Broadcast(MsgHelper.Action("WorldmapTile", "action_open"), param);
    }
}
