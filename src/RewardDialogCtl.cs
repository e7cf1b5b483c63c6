/*
 * Forwards the Reward and the anchor Transform from the incoming map to RewardDialogView when
 * opening, and only re-renders when closing.
 */
using UnityEngine;
using System.Collections;

public class RewardDialogCtl : WindowBaseCtl 
{
	public RewardDialogCtl () : base(){}
	
    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));

        Reward reward = (Reward)map[KEY.REWARD];
        Transform trans = (Transform)map[KEY.TRANS];

        AddParam(map, KEY.REWARD, reward);
        AddParam(map, KEY.TRANS, trans);
        RenderView(map);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);
        yield break;
    }
}
