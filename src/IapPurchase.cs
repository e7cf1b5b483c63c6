using System.Collections;

/// <summary>
/// Purchases through the app store; a paid purchase is then credited by the game server.
/// </summary>
public class IapPurchase
{
    public const int ERR_STORE_FAILED = 10102;
    public const int ERR_SERVER_FAILED = 10105;

    private static int s_last_error_code = 0;

    // The product the store paid for and the server has not credited yet: the only one a retry may send.
    private static string s_paid_product_id = null;

    public static void AsyncInitIapUtil()
    {
        s_last_error_code = 0;
        IapUtil.Initialize();
    }

    public static int GetLastErrorCode()
    {
        return s_last_error_code;
    }

    public static IEnumerator Purchase(string product_id, long instant_id, long project_id, bool is_retry)
    {
        s_last_error_code = 0;
        if (is_retry ? s_paid_product_id == null || s_paid_product_id != product_id : !AppStore.Purchase(product_id))
        {
            s_last_error_code = ERR_STORE_FAILED;
            yield break;
        }
        s_paid_product_id = product_id;

        MdNetParam param = new MdNetParam(Const.s_server_url, "iap_purchase");
        param.AddParam("key0", product_id);
        param.AddParam("key1", instant_id);
        param.AddParam("key2", project_id);
        yield return PluginManager.GetRunner().StartCoroutine(NetProtocol.SyncRequest(param));
        if (NetProtocol.GetErrCode(param) != NetProtocol.ErrCode.EC_OK)
        {
            s_last_error_code = ERR_SERVER_FAILED;
            yield break;
        }
        s_paid_product_id = null;
        MsgManager.Broadcast(MsgHelper.Action("system", "action_iap_purchase_success"), new Hashtable());
    }
}
