using System.Collections;
using UnityEngine;

/// <summary>
/// View of a building's window: draws the building header (name, level, icon).
/// </summary>
public class BuildingBaseView : WindowBaseView
{
    public virtual void view_set_building_info(Hashtable map)
    {
        BuildingDetail detail = (BuildingDetail)map["building_detail"];
        UITransform header = map.ContainsKey("page_trans") ? m_ui_container[(Transform)map["page_trans"]] : m_ui_container.root;
        header["building_name_desc"].text = detail.m_name;
        header["building_level_desc"].text = DocmData.GetEscLabel(8, detail.m_level + "&" + detail.m_top_level);
        header["building_icon"].icon = detail.m_icon_name;
    }
}
