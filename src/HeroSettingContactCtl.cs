/*
 * Controller for a contact window, run as coroutines that take a Hashtable of parameters. Opening
 * waits for the base open, makes the object active and renders the view. Closing clears the
 * parameters and renders again. Each button handler either broadcasts an action through MsgManager
 * to open another window (mail compose, help info, or this window's own close) or builds a mailto
 * link and hands it to the operating system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSettingContactCtl : WindowBaseCtl {

	public override IEnumerator action_open (Hashtable map)
	{
       
		// Wait for the base open to finish before activating and rendering, so the view is drawn
		// only after base setup.
		yield return StartCoroutine(base.action_open(map));

        // activeInHierarchy is also false when a parent is inactive, and SetActive(true) only sets
        // this object's own flag.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

		RenderView (map);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        ClearParam(map);

        RenderView(map);

        yield break;
    }

    public IEnumerator action_close_btn(Hashtable map)
    {
        ClearParam(map);
        // Parameters are cleared first, then the close action for HeroSettingContact is broadcast
        // with no parameters.
        MsgManager.Broadcast(MsgHelper.Action("HeroSettingContact", "action_close"), null);
        yield break;
    }

    public IEnumerator action_email_btn(Hashtable map)
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        startTime = startTime.AddSeconds(TimerManager.GameTime());
        string mail_addr = DocmData.GetSupportMailAddress(UserData.GetServerId());
        string val = string.Empty;
        BaseBasic city_base = UserData.GetBaseBasic();
        Debug.Log("val = " + val);
        //发送邮件
        Hashtable hash_table=new Hashtable();
        List<string> addr_list=new List<string>();
        hash_table.Add("type", 4);
        hash_table.Add("uid", 1);
        hash_table.Add("content", val);
        // The compose window gets a callback action that opens Mail with status 0 in its callback
        // parameters.
        hash_table.Add("call_back", MsgHelper.Action("Mail", "action_open"));
        Hashtable call_back_param = new Hashtable();
        call_back_param.Add("status", 0);
        hash_table.Add("call_back_param", call_back_param);
        MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), hash_table);
        yield return false;
    }

    public IEnumerator action_other_email_btn(Hashtable map)
    {
        // Game time is read as seconds since 1970-01-01, so 86400 gives 1970-01-02 00:00:00, with
        // no time zone conversion.
        DateTime startTime = new DateTime(1970, 1, 1);
        startTime = startTime.AddSeconds(TimerManager.GameTime());
        string mail_addr = DocmData.GetSupportMailAddress(UserData.GetServerId());
        string val = string.Empty;
        HelpItem hi = DocmData.GetSupportMailInfo();
        // The link has the form mailto:address?&subject=title&body=, and the footer and help
        // content follow as the body.
        val = "mailto:" + mail_addr + "?&subject=";
        val += hi.m_title + "&body=";
        BaseBasic city_base = UserData.GetBaseBasic();
        val += "\n\n\nfrom:" + UserData.GetUserName() + "    (" + city_base.m_name + ")    CID:" + CityModel.CoordToId(city_base.m_coord)
        + ", SID:" + UserData.GetServerId() + ", UID:" + UserData.GetUserId() + ", GID:" + CGameCenter.GetLocalUser() + ", DID:" + Util.GetDeviceId() + ", ACCOUNT:"
               + AccountUtil.AccountMail + ", time:" + startTime.ToString("yyyy-MM-dd HH:mm:ss") + ", platform:" + Util.GetPlatform() + "\n";
        val +=  hi.m_content;
        // EscapeUriString encodes spaces and newlines (space to %20, newline to %0A) but leaves
        // characters such as & and ? as they are, so they keep their query meaning.
        Application.OpenURL(System.Uri.EscapeUriString(val));
        yield return false;
    }

    public IEnumerator action_iap_btn(Hashtable map)
    {
        Hashtable param = new Hashtable();
        param.Add("src_type", 51);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), param);
        yield return false;
    }
}
