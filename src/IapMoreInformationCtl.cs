/*
 * Controls the detail window for one promotion. On open it looks the promotion up by instant and
 * project id. If the promotion is available it renders it; otherwise it opens the Iap window and
 * closes itself. The buy and retry handlers run IapPurchase.Purchase as a coroutine, then pass
 * IapPurchase.GetLastErrorCode() to HandleErrCode, which opens an error window, a retry/mail error
 * window, or the success window. m_is_buying is shared between these handlers and action_close, so
 * a close request arriving mid-purchase leaves the window on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapMoreInformationCtl : WindowBaseCtl
{
    private IapPromoteBrief m_ipb;

    /// <summary>
    /// True only while a Purchase coroutine is running; set just before and cleared just after each
    /// call.
    /// </summary>
    private bool m_is_buying;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // Both ids must be present as boxed longs; a missing key or another numeric type makes the
        // unboxing throw.
        long instant_id = (long) hash_param["instant_id"];
        long project_id = (long) hash_param["project_id"];

        m_ipb = IapPromoteModel.GetIapPromoteById(instant_id, project_id);

        m_is_buying = false;

        if (m_ipb.m_is_available)
        {
            AddParam(hash_param, "ipb", m_ipb);
            RenderView(hash_param);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("Iap", "action_open"), null);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        }
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // Close requests that arrive while a purchase is in flight are dropped rather than queued.
        if (!m_is_buying)
        {
            RenderView(hash_param);
        }

        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    public IEnumerator action_buy_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);

        // Availability is checked again when the button is pressed; if it has lapsed, the window
        // closes instead of buying.
        if (m_ipb.m_is_available)
        {
            LogUtil.OperateLog("[IAP_TRACK]buy item:" + m_ipb.m_product_id + 
                ", instant_id:"     + m_ipb.m_instant_id + 
                ", project_id:"     + m_ipb.m_project_id);

            m_is_buying = true;
            // Passes false as the last argument, whereas action_retry passes true for the same
            // product and ids.
            yield return StartCoroutine(IapPurchase.Purchase(m_ipb.m_product_id, m_ipb.m_instant_id, m_ipb.m_project_id, false));
            m_is_buying = false;

            // The error code is read only after the coroutine finishes. HandleErrCode reacts to
            // 10102, 10104, 10105 and 0; any other code does nothing, leaving the window open.
            int err_code = IapPurchase.GetLastErrorCode();
            HandleErrCode(err_code);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        }
    }

    private IEnumerator action_retry(Hashtable hash_param)
    {
        ClearParam(hash_param);

        m_is_buying = true;
        yield return StartCoroutine(IapPurchase.Purchase(m_ipb.m_product_id, m_ipb.m_instant_id, m_ipb.m_project_id, true));
        m_is_buying = false;

        int err_code = IapPurchase.GetLastErrorCode();
        HandleErrCode(err_code);
    }

    private IEnumerator action_mail(Hashtable hash_param)
    {
        MdUtil.IapMail();
        yield break;
    }

    private void HandleErrCode(int err_code)
    {
        Hashtable map = new Hashtable();
        switch (err_code)
        {
            // Both codes share one branch: a plain error window whose text is description 10038,
            // logged as PURCHASE_APPLE_ERROR.
            case 10102:
            case 10104:
	            map.Add("content", DocmData.GetErrorDesc(10038));
	            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
                LogUtil.OperateLog("[IAP_TRACK]PURCHASE_APPLE_ERROR:" + m_ipb.m_product_id);
                break;

            case 10105:
	            map.Add("content", DocmData.GetErrorDesc(10014));
	            map.Add("status", 2);
	            // This error window also carries retry and mail actions, which are addressed to
	            // the "Iap" plugin rather than to m_cur_plugin.
	            map.Add("retry", MsgHelper.Action("Iap", "action_retry"));
                map.Add("mail", MsgHelper.Action("Iap", "action_mail"));

	            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
                LogUtil.OperateLog("[IAP_TRACK]PURCHASE_SERVER_ERROR:" + m_ipb.m_product_id);
                break;

            case 0:
                // On success this window is closed first, and then the success window is opened
                // with the same promotion brief.
                MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);

                map = new Hashtable();
                map.Add("ipb", m_ipb);
                MsgManager.Broadcast(MsgHelper.Action("IapPurchaseSuccess", "action_open"), map);
                LogUtil.OperateLog("[IAP_TRACK]PURCHASE_SUCCESS:" + m_ipb.m_product_id);
                break;
        }
    }
}
