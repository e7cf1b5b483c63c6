/// <summary>
/// Integer ids of the shop and mercenary tabs used by MysteryShopCtl.
/// </summary>
public static class MysteryShopTab
{
    public const int TAB_SHOP = 0;
    public const int TAB_TRANING = 1;
}
