/*
 * Controls the broadcast window: opening renders it with the current AdvDetail, and the send
 * button posts the typed text through AdvModel.SendAllianceAD, waits for the reply and reopens the
 * window on success.
 */
using System.Collections;
using System.Collections.Generic;

public class BroadcastCtl : WindowBaseCtl {
	public BroadcastCtl() {
	}

	private IEnumerator action_init(Hashtable hash_param) {

		yield return StartCoroutine(base.action_init(hash_param));
	}

	public override IEnumerator action_open(Hashtable hash_param) {
		yield return StartCoroutine(base.action_open(hash_param));

		AdvDetail adv_detail = AdvModel.GetAdvDetail();
		AddParam(hash_param, "adv_detail", adv_detail);
		RenderView(hash_param);
	}

	public override IEnumerator action_close(Hashtable hash_param) {
		RenderView(hash_param);
		yield break;
	}

	//button_name
	public IEnumerator action_close_btn(Hashtable hash_param) {

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
	}

	//button_name
	public IEnumerator action_send_btn(Hashtable hash_param) {

		// The text comes from the bc_content_desc entry; the window is reopened only when the
		// error code is 0 and otherwise stays as it is.
		string content = (string)hash_param["bc_content_desc"];
		MdNetParam mdnp = AdvModel.SendAllianceAD(0, content);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int code = NetProtocol.GetErrCode(mdnp, true);
		if (code == 0) {
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), null);
		}
		
        yield break;
	}

	//button_name
	public IEnumerator action_ok_btn(Hashtable hash_param) {

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
	}
}
