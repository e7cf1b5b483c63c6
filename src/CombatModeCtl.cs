using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller for the hero's combat plans: each plan's equipment, its rename page and the total
/// boost.
/// </summary>
public class CombatModeCtl : WindowBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        AddParam(hash_param, "plan_detail", CombatModeModel.GetHeroPlanDetail());
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_topright_button(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Back returns to the hero window, which opening this window closed.
    /// </summary>
    IEnumerator action_back_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_open"), new Hashtable());
        yield break;
    }

    IEnumerator action_refresh(Hashtable hash_param)
    {
        AddParam(hash_param, "plan_detail", CombatModeModel.GetHeroPlanDetail());
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_rename_btn(Hashtable hash_param)
    {
        AddParam(hash_param, "plan_id", GetPlanId((Transform)hash_param["button"]));
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_total_boost_btn(Hashtable hash_param)
    {
        AddParam(hash_param, "buff_list", HeroModel.GetHeroBuffList(HeroModel.GetSelfHeroEquipList()));
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// A plan's slot opens the equipment picker for that plan and slot.
    /// </summary>
    IEnumerator action__d_equipment_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        Hashtable param = new Hashtable();
        param.Add("pos", int.Parse(Util.GetParamList(button.name)[0]));
        param.Add("plan_id", GetPlanId(button.parent));
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
        MsgManager.Broadcast(MsgHelper.Action("HeroSelectEquip", "action_open"), param);
        yield break;
    }

    /// <summary>
    /// The plan id is the leading token of the plan row ("[1]mode_list_item") above the widget.
    /// </summary>
    int GetPlanId(Transform trans)
    {
        while (trans != null && !trans.name.EndsWith("mode_list_item"))
        {
            trans = trans.parent;
        }
        return trans != null ? int.Parse(Util.GetParamList(trans.name)[0]) : 0;
    }
}
