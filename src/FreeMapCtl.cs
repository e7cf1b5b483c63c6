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

        Transform building_root = m_trans.Find("building_root");
        List<SpaceInfo> space_list = CityModel.GetSpaceInfo();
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
                obj.transform.localPosition = FreeMapCreate.IdToPos(info.m_id, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
                handle = obj.GetComponent<FreeObjHandle>();
                m_building_hash[info.m_id] = handle;
            }
            handle.Init(info);
        }
        CityModel.SetSpaceChanged(space_list);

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
}
