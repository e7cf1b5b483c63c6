/*
 * Runs the rally field building panel. action_open makes sure a building position is in the map,
 * opens the base building controller, then adds the help text for this building's id and level
 * plus the rally field summary, and renders. The rally war button opens the RallyWar list when the
 * player has an alliance, and the Alliance window when not. The help button opens HelpInfo with
 * this building's id and level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RallyFieldCtl : BuildingBaseCtl
{
    RallyFieldBrief m_rally_field_brief = new RallyFieldBrief();
    public override IEnumerator action_init(Hashtable map)
    {
        yield return StartCoroutine(base.action_init(map));
    }

    public override IEnumerator action_open(Hashtable map)
    {
        // When the caller did not say which building, the position is looked up by building type.
        // It is added before base.action_open so the base open receives it.
        if (!map.ContainsKey("building_pos"))
        {
            int building_pos = BuildingModel.GetPosByType((int)CITY_BUILDING_TYPE.CT_RALLY_FIELD);
            map.Add("building_pos", building_pos);
        }

        yield return StartCoroutine(base.action_open(map));

        // m_building_detail is read only after base.action_open has run, so its id and level match
        // the opened building.
        LevelHelpInfo help_info = HelpModel.GetHelpInfo((int)HelpInfoSrcType.SRC_BUILDING,
                                                        m_building_detail.m_id,
                                                        m_building_detail.m_level,
                                                        (int)ScienceType.SCIENCE_TYPE_NULL);
        AddParam(map, "help_info", help_info);

        m_rally_field_brief = RallyFieldModel.GetRallyFieldBrief();
        AddParam(map, "rally_field_brief", m_rally_field_brief);
        
        RenderView(map);

    }
    public override IEnumerator action_close(Hashtable map)
    {
        yield return StartCoroutine(base.action_close(map));
        // Parameters are cleared before the view is told to close.
        ClearParam(map);
        RenderView(map);
        yield return null;
    }
    IEnumerator action_back_btn(Hashtable map)
    {
        ClearParam(map);
        yield return MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
    }



    IEnumerator action_rallywar_btn(Hashtable hash_param)
    {
        
        // An alliance id above 0 opens the rally war list page. An id of 0 or below sends the
        // player to the Alliance window instead.
        if (UserData.GetAllianceId() > 0)
        {
            Hashtable hash = new Hashtable();
            hash.Add("page_state", (int)RallyWarStatus.RALLY_WAR_PAGE_LIST_STATE);
            MsgManager.Broadcast(MsgHelper.Action("RallyWar", "action_open"), hash);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), new Hashtable());
        }

        yield break;
    }



    IEnumerator action_help_info_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", (int)HelpInfoSrcType.SRC_BUILDING);
        // The id is cast to long and the level to int, matching the types the HelpInfo window
        // reads back.
        hash_table.Add("id", (long)m_building_detail.m_id);
        hash_table.Add("lv", (int)m_building_detail.m_level);

        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }
}
