/*
 * Shows a single-label window that reports how many gems a delayed purchase granted. view_init
 * registers the label, view_open activates the root and writes the text, and view_close
 * deactivates the root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IapDelayPurchaseView : WindowBaseView
{
	private static readonly string DESCRIPTION_LB = "description_lb";
	private static string[] needAddWidgetObj = new string[] { DESCRIPTION_LB};
	
	public override void view_init(Hashtable map)
	{
		m_ui_container.Prepare(needAddWidgetObj);
	}
	
	public override IEnumerator view_open(Hashtable map)
	{
	    // Defaults to 0, so a map without "gem" still renders the sentence with "0 gems".
	    int gem = 0;
		if (map.ContainsKey("gem"))
		{
		    gem = (int)map["gem"];
		}

	    m_ui_container[m_trans].active = true;

	    m_ui_container[DESCRIPTION_LB].text = "iap delay purchase successfully! you get " + gem.ToString() + " gems";

       LogManager.DebugLog("IapDelayPurchase: view_open");
		yield break;
	}
	
	public override IEnumerator view_close(Hashtable map)
	{
		m_ui_container[m_trans].active = false;
		yield break; 
	}
}
