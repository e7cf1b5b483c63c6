using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Gem store: bundles and gem packs. A pack is bought here; a bundle opens its detail popup, whose
/// server failure sends retry and mail back here.
/// </summary>
public class IapCtl : WindowBaseCtl
{
    private string m_product_id = string.Empty;

    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("system", "action_iap_purchase_success"), MsgHelper.Action("Iap", "action_refresh_window"), false);
    }

    public override IEnumerator action_open(Hashtable map)
    {
        yield return StartCoroutine(base.action_open(map));
        AddListParam(map, true);
        RenderView(map);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    private IEnumerator action_refresh_window(Hashtable map)
    {
        if (WindowManager.GetAtive("Iap"))
        {
            AddListParam(map, false);
            RenderView(map);
        }
        yield break;
    }

    private IEnumerator action_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action("Iap", "action_close"), null);
        yield break;
    }

    /// <summary>
    /// Buy button of a gem pack row, named [product id]iap_item.
    /// </summary>
    private IEnumerator action_buy_btn(Hashtable map)
    {
        Transform item = GetItemRoot((Transform)map["button"]);
        m_product_id = Util.GetParamList(item.name)[0];
        yield return StartCoroutine(IapPurchase.Purchase(m_product_id, 0, 0, false));
        HandleErrCode(IapPurchase.GetLastErrorCode());
    }

    /// <summary>
    /// Buy or more button of a bundle row, named [instant id][project id][end time]...: its detail popup.
    /// </summary>
    private IEnumerator action_promote_buy_btn(Hashtable map)
    {
        Transform item = GetItemRoot((Transform)map["button"]);
        List<string> param = Util.GetParamList(item.name);
        m_product_id = string.Empty;
        Hashtable info_param = new Hashtable();
        info_param.Add("instant_id", long.Parse(param[0]));
        info_param.Add("project_id", long.Parse(param[1]));
        MsgManager.Broadcast(MsgHelper.Action("IapMoreInformation", "action_open"), info_param);
        yield break;
    }

    private IEnumerator action_more_btn(Hashtable map)
    {
        yield return StartCoroutine(action_promote_buy_btn(map));
    }

    /// <summary>
    /// The server did not credit a paid purchase: ask it again, for a pack of this window or the
    /// bundle of the detail popup.
    /// </summary>
    private IEnumerator action_retry(Hashtable map)
    {
        if (string.IsNullOrEmpty(m_product_id))
        {
            MsgManager.Broadcast(MsgHelper.Action("IapMoreInformation", "action_retry"), new Hashtable());
            yield break;
        }
        yield return StartCoroutine(IapPurchase.Purchase(m_product_id, 0, 0, true));
        HandleErrCode(IapPurchase.GetLastErrorCode());
    }

    private IEnumerator action_mail(Hashtable map)
    {
        MdUtil.IapMail();
        yield break;
    }

    /// <summary>
    /// The row holding the button: the nearest level whose name carries params.
    /// </summary>
    private Transform GetItemRoot(Transform button)
    {
        Transform item = button;
        while (item.parent != null && Util.GetParamList(item.name).Count == 0)
        {
            item = item.parent;
        }
        return item;
    }

    private void AddListParam(Hashtable map, bool re_pos)
    {
        AddParam(map, "ib_list", IapModel.GetIapBriefList());
        AddParam(map, "ipd_dict", IapPromoteModel.GetAllIapPromoteDetail());
        AddParam(map, "re_pos", re_pos);
    }

    private void HandleErrCode(int err_code)
    {
        Hashtable map = new Hashtable();
        if (err_code == IapPurchase.ERR_STORE_FAILED)
        {
            map.Add("content", DocmData.GetErrorDesc(10038));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
        }
        else if (err_code == IapPurchase.ERR_SERVER_FAILED)
        {
            map.Add("content", DocmData.GetErrorDesc(10014));
            map.Add("status", 2);
            map.Add("retry", MsgHelper.Action("Iap", "action_retry"));
            map.Add("mail", MsgHelper.Action("Iap", "action_mail"));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
        }
    }
}
