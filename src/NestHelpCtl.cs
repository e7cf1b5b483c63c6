/*
 * Controls a help window about a map tile: it remembers the tile and position passed on open,
 * forwards them to the view, and handles buttons that close the window or open the Get window for
 * recovery chests.
 */
using System.Collections;
using System.Collections.Generic;


public class NestHelpCtl : WindowBaseCtl
{
    int m_position_id;
    MapTileBase m_mtb;

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));

    }
    
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        if (hash_param.ContainsKey("map_tile_base"))
        {
            m_mtb = (MapTileBase)hash_param["map_tile_base"];
        }

        // Both fields keep their previous values when a key is absent, so the view then receives
        // the last tile and position that were supplied.
        if (hash_param.ContainsKey("position_id"))
        {
            m_position_id = (int)hash_param["position_id"];
        }

        AddParam(hash_param, "position_id", m_position_id);
        AddParam(hash_param, "map_tile_base", m_mtb);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        RenderView(hash_param);

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable() { });

        yield break;
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        RenderView(hash_param);

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable() { });

        yield break;
    }

    public IEnumerator action_get_crystal_material_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        // The Get window receives the recovery chest type as an int and is_get_own set to true.
        param.Add("chest_type", (int)Chest.CHEST_EVENT.RECOVERY);
        param.Add("is_get_own", true);
        MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);

        RenderView(hash_param);

        yield break;
    }
}
