/*
 * Opens a suit detail window for the suit_id in the open table, and closes at once when the suit
 * brief has id -1. Otherwise it adds the brief, the user's owned equipment type map and the hero's
 * equipment type list to the table and renders them.
 */
using System.Collections;
using System.Collections.Generic;

public class SuitDetailCtl : WindowBaseCtl
{
    public SuitDetailCtl()
    {

    }

    public override IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        // The table must hold suit_id as an int; the cast does not check it.
        int suit_id = (int)hash_param["suit_id"];

        SuitSeriesBrief suit_brief = EquipmentModel.GetSuitSeriesBrief(suit_id);

        if (suit_brief.m_id == -1)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break;
        }

        Dictionary<int, int> user_euipment_list = EquipmentModel.GetUserOwnEquipTypeList();

        List<int> hero_equip_list = HeroModel.GetSelfHeroEquipTypeList();

        AddParam(hash_param, "suit_brief", suit_brief);
        AddParam(hash_param, "user_own_list", user_euipment_list);
        AddParam(hash_param, "hero_equip_list", hero_equip_list);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// The top-right button closes this window through the plugin's own close message.
    /// </summary>
    public IEnumerator action_topright_button(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }
}
