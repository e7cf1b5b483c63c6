/*
 * Controls the panel of a resource-producing building. action_open runs the base open, reads the
 * production brief for the building's function type and current level, picks a resource display
 * name for the four function types, and hands these and the building's help info to the view.
 * action_close re-renders with a cleared map. The button handlers broadcast messages that close
 * this panel or open the upkeep or help windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//村庄生产相关属性

public class ResourceBuildCtl : BuildingBaseCtl
{
    private ResourceBuildingBrief resource_build_brief = new ResourceBuildingBrief();
    public ResourceBuildCtl()
        : base()
    {
        
    }

    public override IEnumerator action_init(Hashtable map)
    {
        yield return StartCoroutine(base.action_init(map));
    }

    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));

        BuildingAttribute ba = BuildingModel.GetBuildingAttribute(m_building_detail.m_id);
        // The brief is looked up by function type and current level, so after an upgrade the next
        // open shows the new level's figures.
        resource_build_brief = ResourceBuildingModel.GetResourceBuildingBrief(ba.m_function_type, m_building_detail.m_level);
        string resource_name = string.Empty;
        // Function types other than the four handled here leave resource_name as string.Empty.
        switch (m_building_detail.m_function_type)
        { 
            case FunctionType.FOOD:
                resource_name = DocmData.GetResourceName(ResourceType.FOOD);
                break;
            case FunctionType.WOOD:
                resource_name = DocmData.GetResourceName(ResourceType.WOOD);
                break;
            case FunctionType.STONE:
                resource_name = DocmData.GetResourceName(ResourceType.STONE);
                break;
            case FunctionType.ORE:
                resource_name = DocmData.GetResourceName(ResourceType.ORE);
                break;
        }
        // These four keys are exactly what ResourceBuildView.view_open reads back. It unboxes
        // KEY.FUNCTION_TYPE as int and casts the brief and help info to their classes, so the
        // stored types must stay matched.
        ClearParam(map);
        AddParam(map, KEY.RESOURCE_NAME, resource_name);
        AddParam(map, KEY.FUNCTION_TYPE, m_building_detail.m_function_type);
        AddParam(map, KEY.RESOURCE_BUILD_BRIEF, resource_build_brief);
        LevelHelpInfo help_info = HelpModel.GetHelpInfo(HelpEntryType.BUILDING, m_building_detail.m_id, m_building_detail.m_level, 0);
        AddParam(map, KEY.HELP_INFO, help_info);
        RenderView(map);
        yield break;
    }

    public override IEnumerator action_close(Hashtable map)
    {
        yield return StartCoroutine(base.action_close(map));

        ClearParam(map);
        RenderView(map);
        yield return false;
    }

    public IEnumerator action_back_btn(Hashtable map)
    {
        ClearParam(map);
        // Closing goes through a broadcast to this panel's own plugin, so the normal action_close
        // path runs instead of the view being hidden directly.
        yield return MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, ACTION.CLOSE), null);
    }

    public IEnumerator action_upkeep_btn(Hashtable map)
    {
        Hashtable param = new Hashtable();
        param.Add(KEY.TYPE, UPKEEP_ENTRY_TYPE.FARM);
        yield return MsgManager.Broadcast(MsgHelper.Action("UpkeepInfo", ACTION.OPEN), param);
    }

    IEnumerator action_help_info_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add(KEY.SRC_TYPE, HelpEntryType.BUILDING);
        // The id is stored as a long, so the HelpInfo receiver finds a long under KEY.ID.
        hash_table.Add(KEY.ID, (long)m_building_detail.m_id);
        hash_table.Add(KEY.LV, m_building_detail.m_level);
        // Unlike the other button handlers, this broadcast is not yielded, so the coroutine ends
        // at once without waiting for the help window.
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", ACTION.OPEN), hash_table);
        yield break;
    }
}
