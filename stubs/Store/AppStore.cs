// Stand-in for the app-store billing SDK: no store is reachable, so it knows no product and refuses every purchase.
using System;
using System.Collections.Generic;

public class StoreProduct
{
    public string productIdentifier;
    public string formattedPrice;
}

public static class AppStore
{
    // Only a test's own call sets this; a purchase is refused otherwise.
    public static bool s_test_pay_result = false;

    /// <summary>
    /// Answers at once with the products the store knows: none.
    /// </summary>
    public static void RequestProductData(string[] product_ids, Action<List<StoreProduct>> on_done)
    {
        if (on_done != null)
        {
            on_done(new List<StoreProduct>());
        }
    }

    /// <summary>
    /// True when paid.
    /// </summary>
    public static bool Purchase(string product_id)
    {
        return s_test_pay_result;
    }
}
