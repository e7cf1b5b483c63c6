/*
 * View for the contact window that prepares two named labels and caches an optional UIPlayTween on
 * its root. Opening shows the root, plays the tween forward and writes the current server's
 * support mail address into email_desc. Closing plays the tween backward, or hides the root when
 * there is no tween.
 */
using UnityEngine;
using System.Collections;

public class HeroSettingContactView : WindowBaseView {
    private UIPlayTween m_tween;

    public override void view_init(Hashtable map)
	{
        string[] ui_list = new string[] { "setting_contact_lb", "email_desc"};
		m_ui_container.Prepare (ui_list);

        // Null when the root has no UIPlayTween; open and close both check for this.
        m_tween = m_trans.GetComponent<UIPlayTween>();
    }
	
	public override IEnumerator view_open(Hashtable map){
        m_ui_container[m_trans].active = true;

        if (m_tween != null)
        {
            m_tween.Play(true);
        }

        string mail_addr = DocmData.GetSupportMailAddress(UserData.GetServerId());
        m_ui_container["email_desc"].text = mail_addr;
       yield break;
    }
   
    public override IEnumerator view_close(Hashtable map) 
	{
        // With a tween the root is not deactivated here; only the path without a tween hides it.
        if (m_tween != null)
        {
            m_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        yield break;
	}
}
