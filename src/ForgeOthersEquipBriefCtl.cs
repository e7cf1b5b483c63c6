/*
 * Drives a one-item equipment summary window: opening runs the base open, stores the
 * "hero_svr_equip" entry back into the parameters and renders the view; the close button closes by
 * broadcast rather than by calling action_close directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ForgeOthersEquipBriefCtl : WindowBaseCtl
{
	public ForgeOthersEquipBriefCtl()
    {
    }

	IEnumerator action_init( Hashtable hash_param )
    {
        yield return StartCoroutine( base.action_init( hash_param ) );
    }

	public override IEnumerator action_open( Hashtable hash_param )
    {
        yield return StartCoroutine( base.action_open( hash_param ) );

        HeroSvrEquipment hero_svr_equip = (HeroSvrEquipment)hash_param["hero_svr_equip"];
        AddParam( hash_param, "hero_svr_equip", hero_svr_equip );

        RenderView( hash_param );
    }

    public override IEnumerator action_close( Hashtable hash_param )//关闭界面
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        // Closing goes out as an "action_close" message to the current plugin with an empty table,
        // so the base close runs through the message route.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
        yield break;
    }
}
