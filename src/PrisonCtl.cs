/*
 * Opens the prison window for a map tile: it fetches prison info for the tile passed in, adds the
 * resulting jail list and the tile to the parameters and renders the view. Closing runs the base
 * close and renders again.
 */
using System.Collections;
using System.Collections.Generic;

public class PrisonCtl : WindowBaseCtl
{
    private MapTileBase m_map_tile_base = null;

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
        yield break;
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // Without a map_tile_base the window opens but nothing is fetched or rendered.
        if (hash_param.ContainsKey("map_tile_base"))
        {
            m_map_tile_base = (MapTileBase)hash_param["map_tile_base"];

            MdNetParam mdnp = JailModel.RequestPrisonInfo(m_map_tile_base);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            int err_code = NetProtocol.GetErrCode(mdnp, true);
            // On a request error the whole window object is deactivated and nothing renders.
            if (err_code != 0)
            {
                Util.SetActive(gameObject, false);
                yield break;
            }
            List<JailBrief> jail_brief_list = JailModel.GetWorldMapPrisonBriefList();

            // The view gets both the jail briefs read back from the model and the tile.
            AddParam(hash_param, "jail_brief_list", jail_brief_list);
            AddParam(hash_param, "map_tile_base", m_map_tile_base);

            RenderView(hash_param);
        }
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        RenderView(hash_param);
        yield break;
    }
}
