/*
 * Controls the "Mask" window. Init routes both the success and the error events of sync requests
 * to action_close, so the mask closes whenever a sync request ends; each action passes its map to
 * RenderView.
 */
using System.Collections;

public class MaskCtl : WindowBaseCtl
{
	public static void Init()
	{
		MsgManager.AddListener(MsgHelper.Action("system", "action_sync_request_err"), MsgHelper.Action("Mask", "action_close"), false);
		MsgManager.AddListener(MsgHelper.Action("system", "action_sync_request_suc"), MsgHelper.Action("Mask", "action_close"), false);
	}

	public override IEnumerator action_open(Hashtable map)
	{
		RenderView(map);
		yield break;
	}

	public override IEnumerator action_close(Hashtable map)
	{
		RenderView(map);
		yield break;
	}

	public IEnumerator action_set_mask_window_depth(Hashtable map)
	{
		// Sets window_depth in the map, using 0 when the caller gave none.
		if (map.ContainsKey("window_depth"))
		{
			AddParam(map, "window_depth", map["window_depth"]);
		}
		else
		{
			AddParam(map, "window_depth", 0);
		}
		RenderView(map);
		yield break;
	}
}
