/*
 * Controls a rating prompt: opening adds the user's rating reward count to the map before
 * rendering, and the rate button reports the collection to the server, opens an external link and
 * closes the prompt.
 */
using System.Collections;
using UnityEngine;

public class RateCtl : WindowBaseCtl
{
    public RateCtl()
    {
    }

    public override IEnumerator action_init(Hashtable map)
    {
        return base.action_init(map);
    }

    public override IEnumerator action_open(Hashtable map)
    {
        int reward_count = UserData.GetRatingReward();
        AddParam(map, "reward_count", reward_count);

        RenderView(map);
        yield return false;
    }
    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);
        yield return false;
    }

    public void action_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("Rate", "action_close"), new Hashtable());
    }
    public IEnumerator action_rate_btn(Hashtable map)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "rating_reward_collect", 0, false, false);
        int reward_count = UserData.GetRatingReward();
        net_param.AddParam("key0", reward_count);
        // The collect request runs as its own coroutine and is not awaited, so the link opens and
        // the prompt closes without waiting for the reply.
        StartCoroutine(NetProtocol.SyncRequest(net_param));
        Application.OpenURL(System.Uri.EscapeUriString("market://details?id=symera.warages"));
        MsgManager.Broadcast(MsgHelper.Action("Rate", "action_close"), new Hashtable());
        yield return false;
    }
}
