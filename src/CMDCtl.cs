using System.Collections;

/// <summary>
/// Command window of non-release builds: hands the typed line to TestUtil and shows its answer.
/// </summary>
public class CMDCtl : WindowBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_run_btn(Hashtable hash_param)
    {
        AddParam(hash_param, "answer", TestUtil.Run((string)hash_param["cmd_input"]));
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// An answer that comes later: a test-server request that ended. It is shown after the
    /// command's own answer.
    /// </summary>
    public IEnumerator action_answer(Hashtable hash_param)
    {
        yield return null;
        AddParam(hash_param, "answer", hash_param["answer"]);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }
}
