/*
 * Controls a text-posting window: open and close run the base window steps and then re-render the
 * view, and the send button posts the typed text to the alliance message wall.
 */
using System.Collections;

public class PostNoticeCtl : WindowBaseCtl
{
    // Use this for initialization
    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
        yield break;
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        RenderView(hash_param);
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
        // Closes through the message bus under the window's current plugin name.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    public IEnumerator action_send_btn(Hashtable hash_param)
    {
        // Whitespace-only text is rejected locally with error description 10201 instead of sending
        // a request.
        string content = (string)hash_param["alliance_desc"];

        if (!string.IsNullOrEmpty(content.Trim()))
        {
            MdNetParam mdnp = AllianceModel.RequestMessageWallAdd(content);
            // Waits for the request to finish before its error code is read.
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

            int err_code = NetProtocol.GetErrCode(mdnp, true);
            // On success the alliance comment list refreshes and the window closes; on a nonzero
            // code the window stays open.
            if (err_code == 0)
            {
                MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_refresh_comment_list"), null);
                MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
            }
        }
        else
        {
            Hashtable hash = new Hashtable();
            hash.Add("content", DocmData.GetErrorDesc(10201)); ;
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
        }
        yield break;
    }
}
