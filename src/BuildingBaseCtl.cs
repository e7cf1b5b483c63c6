using System.Collections;
using UnityEngine;

/// <summary>
/// Controller of a building's window: open loads the building at "building_pos", and
/// action_set_building_info draws the shared building header.
/// </summary>
public class BuildingBaseCtl : WindowBaseCtl
{
    public BuildingDetail m_building_detail;

    public override IEnumerator action_open(Hashtable map)
    {
        if (map.ContainsKey("building_pos"))
        {
            m_building_detail = BuildingModel.GetBuildingDetailByPos((int)map["building_pos"]);
        }
        yield return StartCoroutine(base.action_open(map));
    }

    /// <summary>
    /// "page_trans" names the page whose header is drawn; without it, the window's own.
    /// </summary>
    public IEnumerator action_set_building_info(Hashtable map)
    {
        AddParam(map, "building_detail", m_building_detail);
        if (map.ContainsKey("page_trans"))
        {
            AddParam(map, "page_trans", map["page_trans"]);
        }
        RenderView(map);
        yield break;
    }
}
