/*
 * Item screen tabs: NONE is -1, and the real tabs SHOP and MY_ITEM count up from 0.
 */
namespace ItemButton
{
    // 道具界面页签类型
    public enum TAB_TYPE
    {
        NONE = -1,
        SHOP = 0,
        MY_ITEM,
    }
}
