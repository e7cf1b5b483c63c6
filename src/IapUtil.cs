/*
 * Initialize empties the product list and asks the store for the product ids configured under
 * "iap". The store's callback OnProductList then rebuilds the list from the answer. Until it
 * arrives, lookups find nothing and IsProductListValid is false. Gem counts are read from the
 * config on each call and are never cached.
 */
using System.Collections.Generic;

/// <summary>
/// The store's product list. The product ids and their gems come from the op_config table:
/// {"&lt;app id&gt;": {"iap": {"&lt;product id&gt;": 1}, "gem": {"&lt;product id&gt;": gems}}}; prices from the store.
/// </summary>
public class IapUtil
{
    private static List<ProductInfo> s_product_list = new List<ProductInfo>();

    public static void Initialize()
    {
        s_product_list.Clear();
        JSONObject iap = GetAppConfig("iap");
        // With no "iap" section, an empty id array is still sent to the store.
        string[] ids = iap != null ? iap.keys.ToArray() : new string[0];
        AppStore.RequestProductData(ids, OnProductList);
    }

    public static bool IsProductListValid()
    {
        return s_product_list.Count > 0;
    }

    public static bool HasProduct(string product_id)
    {
        return GetProductById(product_id) != null;
    }

    public static ProductInfo GetProductById(string product_id)
    {
        // Returns null when the product is absent.
        return s_product_list.Find(p => p.productIdentifier == product_id);
    }

    public static int GetGemByProductId(string product_id)
    {
        JSONObject gem = GetAppConfig("gem");
        JSONObject num = gem != null ? gem[product_id] : null;
        // A product missing from the "gem" section counts as 0 gems.
        return JSONObject.IsValid(num) ? (int)num.l : 0;
    }

    public static ProductInfo GetProductByGems(int gems)
    {
        // The first listed product whose configured gems match is returned; with gems 0, a product
        // lacking a gem entry matches.
        return s_product_list.Find(p => GetGemByProductId(p.productIdentifier) == gems);
    }

    private static void OnProductList(List<StoreProduct> products)
    {
        s_product_list.Clear();
        // A null answer leaves the list empty.
        for (int i = 0; products != null && i < products.Count; i++)
        {
            ProductInfo info = new ProductInfo();
            info.productIdentifier = products[i].productIdentifier;
            info.formattedPrice = products[i].formattedPrice;
            s_product_list.Add(info);
        }
    }

    private static JSONObject GetAppConfig(string field)
    {
        JSONObject app = OpData.GetConfigData()[Const.APP_ID];
        return JSONObject.IsValid(app) ? app[field] : null;
    }
}
