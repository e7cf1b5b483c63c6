/*
 * Drives the wall building's window: opening gathers the wall's room, the damaged counts, the
 * running training and repair jobs and help text, then renders them. The tab buttons switch
 * between the train list and the repair list and remember the choice in m_citywall_status.
 * Cancelling a job sends the cancel request and, on success, reopens the window so every count is
 * rebuilt. The base open must run first, since it loads m_building_detail from "building_pos".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the wall building: defenders to train, damaged ones to repair, and the running job.
/// </summary>
public class CitywallCtl : BuildingBaseCtl
{
    /// <summary>
    /// The tab shown; it survives reopening this controller unless the open map passes
    /// "citywall_status".
    /// </summary>
    int m_citywall_status = (int)CitywallStatus.TrainTab;

    public override IEnumerator action_open(Hashtable map)
    {
        // Base open loads m_building_detail, which the help info and the list items read.
        yield return StartCoroutine(base.action_open(map));

        if (map.ContainsKey("citywall_status"))
        {
            m_citywall_status = (int)map["citywall_status"];
        }
        CityWallSpace defense_space = CityWallModel.GetSpace();
        CityWallSpace heal_space = new CityWallSpace();
        // Repair room shares the wall's max and counts every damaged fort as used: max 100 with 30
        // damaged leaves 70; left is not clamped, so it goes negative when damaged exceed max.
        heal_space.m_max = defense_space.m_max;
        foreach (CityWallBrief brief in CityWallModel.GetWoundedBriefList())
        {
            heal_space.m_used += brief.m_own;
        }
        heal_space.m_left = heal_space.m_max - heal_space.m_used;
        AddParam(map, "help_info", HelpModel.GetHelpInfo(HelpEntryType.BUILDING, m_building_detail.m_id, m_building_detail.m_level, 0));
        AddParam(map, "can_heal_count", CityWallModel.GetWoundedBriefCount());
        AddParam(map, "defense_space", defense_space);
        AddParam(map, "heal_space", heal_space);
        AddParam(map, "is_training", CityWallModel.IsTraining());
        AddParam(map, "is_healing", CityWallModel.IsHealing());
        AddParam(map, "defense_train", CityWallModel.GetCityWallTrain(false));
        AddParam(map, "defense_heal", CityWallModel.GetCityWallTrain(true));
        AddParam(map, "citywall_status", m_citywall_status);
        RenderView(map);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        yield return StartCoroutine(base.action_close(map));
        RenderView(map);
    }

    public IEnumerator action_back_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_train_tab_btn(Hashtable map)
    {
        m_citywall_status = (int)CitywallStatus.TrainTab;
        AddParam(map, "citywall_status", m_citywall_status);
        AddParam(map, "train_brief", CityWallModel.GetCityWallBriefList());
        RenderView(map);
        yield break;
    }

    public IEnumerator action_heal_tab_btn(Hashtable map)
    {
        m_citywall_status = (int)CitywallStatus.HealTab;
        AddParam(map, "citywall_status", m_citywall_status);
        AddParam(map, "heal_brief", CityWallModel.GetWoundedBriefList());
        RenderView(map);
        yield break;
    }

    public IEnumerator action__d_train_list_item(Hashtable map)
    {
        AddListItemParam(map);
        RenderView(map);
        yield break;
    }

    public IEnumerator action__d_heal_list_item(Hashtable map)
    {
        AddListItemParam(map);
        RenderView(map);
        yield break;
    }

    public IEnumerator action_item_cancel_btn(Hashtable map)
    {
        // While training runs, the training job is the one cancelled; otherwise the repair job.
        CityWallTrain train = CityWallModel.GetCityWallTrain(!CityWallModel.IsTraining());
        MdNetParam mdnp = TrainModel.RequestTroopTrainCancel(train.m_action_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        // A non-zero error code stops here, leaving the window unrefreshed.
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }
        // Reopening rebuilds the spaces, jobs and lists after the cancel.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), new Hashtable());
    }

    void AddListItemParam(Hashtable map)
    {
        // The first entry from Util.GetParamList on the button's name is parsed as the fort id;
        // int.Parse throws when it is not a number.
        List<string> param = Util.GetParamList(((Transform)map["button"]).name);
        AddParam(map, "troop_id", int.Parse(param[0]));
        AddParam(map, "building_name", m_building_detail.m_name);
    }
}
