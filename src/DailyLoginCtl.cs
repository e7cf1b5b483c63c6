using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Consecutive-login gifts: the opener passes the login info under "info"; a tapped box shows its
/// details.
/// </summary>
public class DailyLoginCtl : WindowBaseCtl
{
	public DailyLoginCtl() : base(){}

	public override IEnumerator action_open(Hashtable map)
	{
		yield return StartCoroutine(base.action_open(map));
		AddParam(map, "info", (ConnLoginInfo)map["info"]);
		RenderView(map);
	}

	public override IEnumerator action_close(Hashtable map)
	{
		yield return StartCoroutine(base.action_close(map));
		RenderView(map);
	}

	public IEnumerator action_close_btn(Hashtable map)
	{
		RenderView(map);
		yield break;
	}

	public IEnumerator action__d_item_giftbox(Hashtable map)
	{
		Transform button = (Transform)map["button"];
		List<string> param = Util.GetParamList(button.name);
		AddParam(map, "item_index", int.Parse(param[0]));
		RenderView(map);
		yield break;
	}
}
