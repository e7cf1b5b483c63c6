/*
 * Building controller for the hospital. Opening gathers the wounded list, the troop now healing,
 * the hospital space and the help entry into the map and renders the view. Row clicks pass a troop
 * id, and a cancelled heal reopens the window so the view is refilled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//医院
public class HospitalCtl : BuildingBaseCtl
{
    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));

        TroopHealBrief healing = HospitalModel.GetHealingBreif();
        AddParam(map, "help_info", HelpModel.GetHelpInfo(HelpEntryType.BUILDING, m_building_detail.m_id, m_building_detail.m_level, 0));
        AddParam(map, "wouneded_brief", HospitalModel.GetWoundedBriefList());
        // An m_id of -1 means no troop is healing.
        AddParam(map, "is_healing", healing.m_id != -1);
        AddParam(map, "troop_healing", healing);
        AddParam(map, "hospital_space", HospitalModel.GetHospitalSpace());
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

    public IEnumerator action__d_heal_list_item(Hashtable map)
    {
        // The row's button name carries its params, and the first param is the troop id.
        List<string> param = Util.GetParamList(((Transform)map["button"]).name);
        AddParam(map, "troop_id", int.Parse(param[0]));
        RenderView(map);
        yield break;
    }

    public IEnumerator action_item_cancel_btn(Hashtable map)
    {
        MdNetParam mdnp = HospitalModel.RequestTroopHealCancel(HospitalModel.GetHealingBreif().m_action_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        // On a nonzero error code the window is left as it is; only a successful cancel
        // re-broadcasts action_open to refresh it.
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), new Hashtable());
    }
}
