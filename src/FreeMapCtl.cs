using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The city scene: on open it builds a FreeObjHandle for each of the player's buildings at its cell,
/// sets up the scene camera, and lets a citizen walk beside the first building.
/// </summary>
public class FreeMapCtl : WindowBaseCtl
{
    public static string s_scene_path = "prefab/scene/FreeMap/";
    // The ground: a diamond of cells this many across around cell (0, 0).
    private static int s_ground_size = 40;

    private Dictionary<int, FreeObjHandle> m_building_hash = new Dictionary<int, FreeObjHandle>();

    public override IEnumerator action_init(Hashtable map)
    {
        yield return StartCoroutine(base.action_init(map));

        Transform camera = m_trans.Find("scene_camera");
        FreeMapCamera map_camera = camera.GetComponent<FreeMapCamera>();
        map_camera.SetLayer(m_trans.gameObject.layer);
        map_camera.InitSceneCamera(m_trans.Find("ground").gameObject);
    }

    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));
        Util.SetActive(m_trans, true);

        List<SpaceInfo> space_list = DrawBuildings();
        if (space_list.Count > 0 && m_trans.Find("citizen_root").childCount == 0)
        {
            GameObject citizen = ResourceManager.LoadInstantiate(s_scene_path + "citizen");
            citizen.transform.parent = m_trans.Find("citizen_root");
            citizen.transform.localPosition = m_building_hash[space_list[0].m_id].transform.localPosition;
            CitizenPath path = citizen.GetComponent<CitizenPath>();
            path.m_space_info = space_list[0];
            path.Init("citizen");
        }
    }

    public override IEnumerator action_close(Hashtable map)
    {
        yield return StartCoroutine(base.action_close(map));
        Util.SetActive(m_trans, false);
    }

    /// <summary>
    /// Puts every building of the city list at its place; a building the list no longer holds there
    /// goes. Each is keyed by that place, its pos_id in edit mode, even after it was moved.
    /// </summary>
    private List<SpaceInfo> DrawBuildings()
    {
        Transform building_root = m_trans.Find("building_root");
        List<SpaceInfo> space_list = CityModel.GetSpaceInfo();
        foreach (int pos_id in new List<int>(m_building_hash.Keys))
        {
            if (!space_list.Exists(info => info.m_id == pos_id))
            {
                if (m_building_hash[pos_id] != null)
                {
                    Destroy(m_building_hash[pos_id].gameObject);
                }
                m_building_hash.Remove(pos_id);
            }
        }
        for (int i = 0; i < space_list.Count; i++)
        {
            SpaceInfo info = space_list[i];
            FreeObjHandle handle;
            if (!m_building_hash.TryGetValue(info.m_id, out handle) || handle == null)
            {
                GameObject obj = ResourceManager.LoadInstantiate(s_scene_path + "free_obj");
                obj.name = info.m_id.ToString();
                obj.transform.parent = building_root;
                obj.transform.localScale = Vector3.one;
                handle = obj.GetComponent<FreeObjHandle>();
                m_building_hash[info.m_id] = handle;
            }
            handle.transform.localPosition = FreeMapCreate.IdToPos(info.m_id, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
            handle.Init(info);
        }
        CityModel.SetSpaceChanged(space_list);
        return space_list;
    }

    private IEnumerator action_svr_city_list_update(Hashtable map)
    {
        DrawBuildings();
        yield break;
    }

    /// <summary>
    /// The age-change warning's continue asks for the next age; the city is drawn again from the reply,
    /// and stays as it is on a refusal.
    /// </summary>
    private IEnumerator action_age_change(Hashtable map)
    {
        MdNetParam req = CityModel.RequestUpdateAge();
        yield return StartCoroutine(NetProtocol.SyncRequest(req));
        if (NetProtocol.GetErrCode(req) == 0)
        {
            DrawBuildings();
        }
    }

    /// <summary>
    /// Edit mode shows each building's cells.
    /// </summary>
    private IEnumerator action_edit_start(Hashtable map)
    {
        foreach (FreeObjHandle handle in m_building_hash.Values)
        {
            handle.SetUnderStatus(true);
        }
        SetEditNodes();
        yield break;
    }

    private IEnumerator action_edit_end(Hashtable map)
    {
        foreach (FreeObjHandle handle in m_building_hash.Values)
        {
            handle.SetUnderStatus(false);
        }
        yield break;
    }

    /// <summary>
    /// Moved buildings go back to their places.
    /// </summary>
    private IEnumerator action_edit_cancle(Hashtable map)
    {
        DrawBuildings();
        yield break;
    }

    /// <summary>
    /// Sends each moved building's old and new place, then leaves edit mode; a refusal keeps it.
    /// </summary>
    private IEnumerator action_edit_save(Hashtable map)
    {
        List<string> change_list = new List<string>();
        foreach (KeyValuePair<int, FreeObjHandle> pair in m_building_hash)
        {
            if (pair.Value.m_obj_info.m_id != pair.Key)
            {
                change_list.Add(pair.Key + ":" + pair.Value.m_obj_info.m_id);
            }
        }
        if (change_list.Count > 0)
        {
            MdNetParam req = CityModel.RequestEditorResult(change_list);
            yield return StartCoroutine(NetProtocol.SyncRequest(req));
            if (NetProtocol.GetErrCode(req) != 0)
            {
                yield break;
            }
        }
        MsgManager.Broadcast(MsgHelper.Action("Edit", "action_close"), new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action("Main", "action_open"), null);
    }

    /// <summary>
    /// In edit mode a tapped building is offered to the Edit window, which picks it up in erase mode.
    /// Outside edit mode taps belong to the building menu.
    /// </summary>
    private IEnumerator action_building_click(Hashtable map)
    {
        FreeObjHandle handle = (FreeObjHandle)map["building"];
        if (!EditModel.isEdit || handle == null)
        {
            yield break;
        }
        Hashtable param = new Hashtable();
        param.Add("pos_id", int.Parse(handle.name));
        MsgManager.Broadcast(MsgHelper.Action("scene", "action_scene_click_building"), param);
        SetEditNodes();
    }

    private IEnumerator action_pick_up_button(Hashtable map)
    {
        SetEditNodes();
        yield break;
    }

    private IEnumerator action_pick_up_all_building(Hashtable map)
    {
        foreach (int pos_id in m_building_hash.Keys)
        {
            EditModel.AddPickUpPos(pos_id);
        }
        MsgManager.Broadcast(MsgHelper.Action("Edit", "action_update_building_list"), new Hashtable());
        SetEditNodes();
        yield break;
    }

    /// <summary>
    /// A building taken from the Edit list goes on the free place EditCtl found for it.
    /// </summary>
    private IEnumerator action_settle_down_building(Hashtable map)
    {
        FreeObjHandle handle = m_building_hash[(int)map["pos_id"]];
        handle.m_obj_info.m_id = CityModel.GetValidPosByCameraPos(handle.m_obj_info.m_size, 0, 0);
        handle.transform.localPosition = FreeMapCreate.IdToPos(handle.m_obj_info.m_id, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
        handle.SetDepth();
        SetEditNodes();
        yield break;
    }

    /// <summary>
    /// Picked-up buildings leave the scene; the cells of the ground that the others cover are used.
    /// The Edit window then learns that nothing is moving, so it can tell whether saving is allowed.
    /// </summary>
    private void SetEditNodes()
    {
        List<int> picked_list = new List<int>();
        foreach (EditBuildingBasic ebb in EditModel.GetPickedUpList())
        {
            picked_list.AddRange(ebb.m_pos_list);
        }
        Dictionary<int, MapNode> node_hash = CityModel.GetNodeHash();
        node_hash.Clear();
        foreach (int id in FreeMapCreate.GetAllCoords(0, s_ground_size))
        {
            node_hash[id] = new MapNode { m_id = id };
        }
        foreach (KeyValuePair<int, FreeObjHandle> pair in m_building_hash)
        {
            bool on_ground = !picked_list.Contains(pair.Key);
            Util.SetActive(pair.Value.transform, on_ground);
            if (!on_ground)
            {
                continue;
            }
            foreach (int id in pair.Value.GetCoordList())
            {
                node_hash[id] = new MapNode { m_id = id, m_used = true };
            }
        }
        Hashtable param = new Hashtable();
        param.Add("moving", false);
        MsgManager.Broadcast(MsgHelper.Action("scene", "action_moving_building"), param);
    }
}
