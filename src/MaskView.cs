/*
 * A reference-counted overlay mask: each open raises m_count and shows it, and each close lowers
 * it and hides it only once the count reaches zero. With no status the mask starts almost
 * transparent, then after half a second shows the ui-load widget and fades in.
 */
using UnityEngine;
using System.Collections;

public class MaskView : WindowBaseView {
	/// <summary>
	/// Opens not yet matched by a close; two opens then one close leave 1, so the mask stays shown.
	/// </summary>
	public int m_count= 0;
	
	public override void view_init(Hashtable map){
		window_depth = 89;
	}
	
	public override IEnumerator view_open(Hashtable map)
	{
		Hashtable action_param = map["action_param"] as Hashtable;
		if (action_param.Contains ("status")) 
		{
			// Status 1 keeps the mask near-invisible with no delayed fade, and any other status
			// leaves alpha unchanged.
			int status = (int)action_param["status"];
			if(status==1)
			{
				UiUtil.SetAlpha(m_trans, 0.01f);
			}
		}
		else
		{
			UiUtil.SetAlpha(m_trans, 0.01f);
			StartCoroutine ("SetAlpha");
		}

		m_count ++;
		// Cancels a view_close coroutine running under that name so its hide does not follow this
		// open.
		StopCoroutine ("view_close");
		Util.SetActive (m_trans, true);
		m_ui_container["ui-load"].active = false;
		yield return false;
	}

	IEnumerator SetAlpha() 
	{
		yield return new WaitForSeconds(0.5f);
		m_ui_container["ui-load"].active = true;
		TweenAlpha.Begin (m_trans.gameObject, 0.1f, 1f);
	}

	public override IEnumerator view_close(Hashtable map)
	{
		m_count = m_count - 1;
		Debuger.LogWarning ("view_close m_count: " + m_count);
		if (m_count <= 0) 
		{
			// Clamped so that extra closes cannot push the count negative.
			m_count = 0;
			yield return new WaitForSeconds(0.02f);
			StopCoroutine ("SetAlpha");
			Util.SetActive (m_trans, false);
		}
		yield return false;
	}

	private void view_set_mask_window_depth(Hashtable map)
	{
		int window_depth = (int)map ["window_depth"];
		this.window_depth = window_depth;
	}

}
