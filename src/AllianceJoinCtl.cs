/*
 * Controller for the alliance join window. Opening stores "is_first" from
 * AllianceModel.IsFirstJoin and renders before the base open. Closing re-renders with the given
 * map, and the OK button closes the window through a broadcast.
 */
using System.Collections;

public class AllianceJoinCtl : WindowBaseCtl
{
    public AllianceJoinCtl()
    {

    }

    public override IEnumerator action_open(Hashtable map)
    {
        // The flag is added before RenderView so the view receives it on this render.
        AddParam(map, "is_first", AllianceModel.IsFirstJoin());
        RenderView(map);

        yield return StartCoroutine(base.action_open(map));
    }

    //*************************************************
    // Function Name        :  action_close
    // Description          :  显示/隐藏窗口
    // Param                :  Hashtable map
    // Return Value         :  IEnumerator
    //*************************************************
    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    public IEnumerator action_ok_btn(Hashtable map)
    {
        // Closing goes through the message bus to this plugin's action_close, which then renders
        // with a null map.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }
}
