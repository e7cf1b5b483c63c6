/*
 * Controller for the leave-alliance confirmation. Opening runs the base open, stores an optional
 * user_id and renders the view. Confirm sends a leave request and waits for it, then closes
 * windows and notifies the system. Cancel only closes this window.
 */
using System.Collections;

public class AllianceLeaveCtl : WindowBaseCtl
{
    /// <summary>
    /// Stays -1 unless the open map has user_id, which must be a boxed int; it is not read
    /// elsewhere here.
    /// </summary>
    int user_id = -1;

    public AllianceLeaveCtl()
    {

    }

    public override IEnumerator action_open( Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (hash_param.ContainsKey("user_id"))
        {
            user_id = (int)hash_param["user_id"];
        }
         
        RenderView(hash_param);
    }

    public override IEnumerator action_close( Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_confrm_btn( Hashtable param )
    {
        ClearParam( param );
        MdNetParam mdnp = AllianceModel.RequestLeave();
        // SyncRequest is awaited as a coroutine, so the error check below sees the finished
        // response.
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        
        // Only the map cache clear depends on error code 0. The closing and system broadcasts
        // below run whether the request succeeded or not.
        if (NetProtocol.GetErrCode(mdnp, true) == 0)
        {
            MapModel.ClearCache();
        }
        MsgManager.Broadcast(MsgHelper.Action("AllianceLeave", "action_close"), new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_close"), new Hashtable());
        MsgManager.Broadcast(MsgHelper.Action("system", "action_alliance_leave"), new Hashtable());
        MsgManager.Broadcast("system:action_logic_get_map", new Hashtable());
    }

    IEnumerator action_cancel_btn(Hashtable param)
    {
        ClearParam(param);
        MsgManager.Broadcast(MsgHelper.Action("AllianceLeave", "action_close"), new Hashtable());
        yield break;
    }
}
