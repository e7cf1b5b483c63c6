/*
 * Runs a two-mode item window: a shop mode that lists Item entries and a my-items mode that lists
 * PlayerItem entries, each shown per category button, plus a chest detail page with a reward list.
 * view_open and the view_* handlers read a Hashtable with keys such as "Tab", "Button",
 * "chest_num", "shop_item", "my_item" and "Chest". They set the button highlights and the
 * chest-collect badges, then pass the chosen list to CreateShopList or CreateMyItemList. Those
 * methods store the list, show one of four list panels and register a row callback that reads the
 * stored list by index. view_init must run before view_open, which uses play_tween and the collect
 * tab groups that only view_init assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ShopView : WindowBaseView
{
    /// <summary>
    /// The four item lists form shop/my-items and normal/chest pairs. CreateShopList and
    /// CreateMyItemList pick one list per call by whether the category is CHEST, and the fifth list
    /// holds the rewards on the chest detail page.
    /// </summary>
    public InstantianObjList m_normal_item_list = new InstantianObjList();
    public InstantianObjList m_chest_item_list = new InstantianObjList();
    public InstantianObjList m_my_normal_item_list = new InstantianObjList();
    public InstantianObjList m_my_chest_item_list = new InstantianObjList();
    public InstantianObjList m_reward_item_list = new InstantianObjList();
    /// <summary>
    /// Holds the data behind the shop rows. CreateShopList replaces it with the caller's list
    /// reference rather than a copy, and SetNormalShopItemValue and SetChestShopItemValue index it
    /// with the row idx, so it must hold at least as many entries as the count last given to
    /// SetLayerMaxIdx.
    /// </summary>
    private List<Item> m_shop_list = new List<Item>();
    /// <summary>
    /// Plays the same role for the my-items rows: CreateMyItemList sets it, and
    /// SetNormalPlayerItemValue and SetChestPlayerItemValue index it.
    /// </summary>
    private List<PlayerItem> m_my_item_list = new List<PlayerItem>();
    /// <summary>
    /// Assigned from the root's UIPlayTween in view_init. view_open plays it forward, and both
    /// close paths play it in reverse.
    /// </summary>
    private UIPlayTween play_tween; /// 本界面tween
    /// <summary>
    /// Passed as the row height argument to Init for all four item lists, so shop rows and my-items
    /// rows share this value.
    /// </summary>
    private int shop_list_item_height = 160;    /// 列表item高度
    /// <summary>
    /// The same Init argument, used for the reward list on the chest detail page.
    /// </summary>
    private int reward_list_item_height = 122;    /// 列表item高度

    /// <summary>
    /// Holds the five category buttons in the order misc, speed-up, combat, resource, chest. The
    /// handlers highlight one of them through ClickOnObject.
    /// </summary>
    private ButtonGroup m_type_btn_group = new ButtonGroup(); /// 本界面种类按钮组
    private ButtonGroup m_shop_my_btn_group = new ButtonGroup();   /// 本界面商店和我的道具按钮组
    /// <summary>
    /// These are prefab file names; view_init prefixes each one with the inherited m_item_path
    /// before loading it.
    /// </summary>
    private string m_normal_list_item_prefab = "items_normal_list_item"; 
    private string m_my_normal_list_item_prefab = "items_my_normal_list_item"; 
    private string m_chest_list_item_prefab = "items_chest_list_item";
    private string m_my_chest_list_item_prefab = "items_my_chest_list_item";
    /// <summary>
    /// view_init looks this up as a component on my_item_collect_status_root, so it is null until
    /// then. It shows the collect count whenever chest_num is above zero, in either mode.
    /// </summary>
    private TabGroupGameobject m_my_item_collect_tab_group; /// 我的道具里的宝箱取货tab组
    /// <summary>
    /// Found the same way on chest_collect_status_root. Unlike the group above, it shows the count
    /// only in my-items mode.
    /// </summary>
    private TabGroupGameobject m_chest_collect_tab_group; /// 宝箱详细里的宝箱取货tab组
    /// <summary>
    /// The tabs are added in the order normal shop, chest shop, my normal, my chest. Each Create
    /// method selects one of them by mode and by whether the category is CHEST.
    /// </summary>
    private TabGroup m_item_list_tab_group = new TabGroup(); /// 4个列表tab组
    /// <summary>
    /// Switches between the list page and the chest detail page. view__d_chest_item moves to the
    /// detail page, and view_open and the detail back handler move to the list page.
    /// </summary>
    private TabGroup m_page_list_tab_group = new TabGroup(); /// 两个页面tab组
    private string m_reward_list_item_prefeb = "items_reward_list_item"; /// 宝箱的奖励列表item
    /// <summary>
    /// Gives the detail page's action area three states: can open, cannot open and can buy.
    /// view__d_chest_item picks one from the mode and, in my-items mode, from the player's matching
    /// item.
    /// </summary>
    private TabGroup m_chest_btn_status_tab_group = new TabGroup();    /// 宝箱可否购买tab


    /// <summary>
    /// Runs once to wire the window. It prepares the named child objects, binds each list to its
    /// panel, root, prefab and height, and fills the button and tab groups in the order the
    /// handlers rely on.
    /// </summary>
    public override void view_init(Hashtable map)
    {
        // The names handed to Prepare include every object that the rest of view_init looks up by
        // name.
        string[] obj_name = 
            {
                "items_list_page", "items_chest_detail_page", 
                "normal_item_list_tab", "chest_item_list_tab", "my_normal_item_list_tab", "my_chest_item_list_tab",
                "normal_item_list_panel", "chest_item_list_panel", "my_normal_item_list_panel", "my_chest_item_list_panel", 
                "items_normal_list_root", "items_chest_list_root", "items_my_normal_list_root", "items_my_chest_list_root", 
                "items_reward_list_item", "items_reward_list_root", "reward_item_list_panel",
                "misc_group_btn", "speedup_group_btn", "combat_group_btn", "resource_group_btn", "chest_group_btn", "shop_group_btn", "my_item_group_btn",
                "normal_item_status_tab_group", "chest_item_status_tab_group", "my_normal_item_status_tab_group", "my_chest_item_status_tab_group",
                "chest_can_open_status", "chest_can_not_open_status", "chest_can_buy_status",
                "item_list_back_btn", "items_chest_detail_back_btn",
                "my_item_collect_status_root" ,"my_item_have_collect_status", "my_item_no_collect_status",
                "chest_collect_status_root", "chest_have_collect_status", "chest_no_collect_status",
                "my_item_collect_num_label", "chest_collect_num_label"
            };
        m_ui_container.Prepare(obj_name);
        // The tween targets the window root, so Play in view_open and in the close handlers
        // animates the whole window.
        play_tween = m_trans.GetComponent<UIPlayTween>();
        play_tween.tweenTarget = m_trans.gameObject;
        // The two normal prefabs load through ResourceManager.Load, and the chest and reward
        // prefabs load through Unity's Resources.Load. All paths are m_item_path plus the prefab
        // name fields.
        GameObject normal_item_button_prefab = (GameObject)ResourceManager.Load(m_item_path + m_normal_list_item_prefab, string.Empty);    /// 普通item prefab
        GameObject my_normal_button_prefab = (GameObject)ResourceManager.Load(m_item_path + m_my_normal_list_item_prefab, string.Empty);    /// 普通item prefab
        GameObject chest_item_button_prefab = (GameObject)Resources.Load(m_item_path + m_chest_list_item_prefab);     /// 宝箱 prefab
        GameObject my_chest_button_prefab = (GameObject)Resources.Load(m_item_path + m_my_chest_list_item_prefab);     /// 宝箱 prefab
        GameObject reward_button_prefab = (GameObject)Resources.Load(m_item_path + m_reward_list_item_prefeb);     /// 宝箱奖励 prefab
        // Each list receives its panel, its root, its prefab and its row height. The remaining
        // arguments are identical for all five lists.
        m_normal_item_list.Init(m_ui_container["normal_item_list_panel"].transform, m_ui_container["items_normal_list_root"].transform,
            normal_item_button_prefab, shop_list_item_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_my_normal_item_list.Init(m_ui_container["my_normal_item_list_panel"].transform, m_ui_container["items_my_normal_list_root"].transform,
            my_normal_button_prefab, shop_list_item_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_chest_item_list.Init(m_ui_container["chest_item_list_panel"].transform, m_ui_container["items_chest_list_root"].transform,
            chest_item_button_prefab, shop_list_item_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_my_chest_item_list.Init(m_ui_container["my_chest_item_list_panel"].transform, m_ui_container["items_my_chest_list_root"].transform,
            my_chest_button_prefab, shop_list_item_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_reward_item_list.Init(m_ui_container["reward_item_list_panel"].transform, m_ui_container["items_reward_list_root"].transform,
            reward_button_prefab, reward_list_item_height, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        // Only the reward list gets its row callback here, because SetRewardItemValue is its only
        // filler. The four item lists get theirs in CreateShopList and CreateMyItemList on every
        // rebuild.
        m_reward_item_list.SetDynamic(new InstantianObjList.OnInitializeItem(SetRewardItemValue));
        
        // The category buttons pass White for both colour arguments, while the shop/my-items pair
        // below passes White and Color_Grey.
        m_type_btn_group.InitGroup(UiUtil.StaticColor.White, UiUtil.StaticColor.White);
        m_type_btn_group.AddButtonInGroup(m_ui_container["misc_group_btn"].transform);
        m_type_btn_group.AddButtonInGroup(m_ui_container["speedup_group_btn"].transform);
        m_type_btn_group.AddButtonInGroup(m_ui_container["combat_group_btn"].transform);
        m_type_btn_group.AddButtonInGroup(m_ui_container["resource_group_btn"].transform);
        m_type_btn_group.AddButtonInGroup(m_ui_container["chest_group_btn"].transform);

        m_shop_my_btn_group.InitGroup(UiUtil.StaticColor.White, UiUtil.StaticColor.Color_Grey);
        m_shop_my_btn_group.AddButtonInGroup(m_ui_container["shop_group_btn"].transform);
        m_shop_my_btn_group.AddButtonInGroup(m_ui_container["my_item_group_btn"].transform);


        m_item_list_tab_group.AddTab(m_ui_container["normal_item_list_tab"].transform);
        m_item_list_tab_group.AddTab(m_ui_container["chest_item_list_tab"].transform);
        m_item_list_tab_group.AddTab(m_ui_container["my_normal_item_list_tab"].transform);
        m_item_list_tab_group.AddTab(m_ui_container["my_chest_item_list_tab"].transform);

        // The list page is added first and the chest detail page second.
        m_page_list_tab_group.AddTab(m_ui_container["items_list_page"].transform);
        m_page_list_tab_group.AddTab(m_ui_container["items_chest_detail_page"].transform);

        m_chest_btn_status_tab_group.AddTab(m_ui_container["chest_can_open_status"].transform);
        m_chest_btn_status_tab_group.AddTab(m_ui_container["chest_can_not_open_status"].transform);
        m_chest_btn_status_tab_group.AddTab(m_ui_container["chest_can_buy_status"].transform);

        m_my_item_collect_tab_group = m_ui_container["my_item_collect_status_root"].transform.GetComponent<TabGroupGameobject>();
        m_chest_collect_tab_group = m_ui_container["chest_collect_status_root"].transform.GetComponent<TabGroupGameobject>();

    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="map">参数表</param>
    /// <returns></returns>
    public override IEnumerator view_open(Hashtable map)
    {
        // Opening activates the root, plays the tween forward and then forces the list page, so a
        // window last closed on the chest detail page reopens on the lists.
        m_ui_container[m_trans].active = true;
        play_tween.Play(true);

        m_page_list_tab_group.SetTab(m_ui_container["items_list_page"].transform);

        /// 解析入参
        ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
        // Tab, Button and chest_num are all required here. If any of them is missing, the cast
        // unboxes null into a value type and throws NullReferenceException.
        ITEM_CATEGORY cur_button = (ITEM_CATEGORY)map["Button"];   /// 获取当前的种类按钮，分为 杂项 速战 回复 资源 宝箱 5种类型
        int chest_num = (int)map["chest_num"];  /// 我的道具列表制作时 我的宝箱数量

        ///如果我的宝箱里有可取数量的宝箱，显示弹出框，否则不显示弹出框。
        if (chest_num > 0)
        {
            // This badge depends only on chest_num: a value of 3 shows the have state with the
            // label "3", and 0 shows the no state.
            m_my_item_collect_tab_group.SetTab(m_ui_container["my_item_have_collect_status"].transform);
            m_ui_container["my_item_collect_num_label"].text = chest_num.ToString();
        }
        else
        {
            m_my_item_collect_tab_group.SetTab(m_ui_container["my_item_no_collect_status"].transform);
        }

        ///如果是我的道具，且有可开宝箱，显示该菜单
        if (chest_num > 0 && cur_tab == ItemButton.TAB_TYPE.MY_ITEM)
        {
            // This badge also requires my-items mode. With chest_num 3 and Tab SHOP, the badge
            // above shows 3 but this one shows the no state.
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_have_collect_status"].transform);
            m_ui_container["chest_collect_num_label"].text = chest_num.ToString();
        }
        else
        {
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_no_collect_status"].transform);
        }

        /// 获取当前的button，并置灰
        switch (cur_button)
        {
            // These cases only move the highlight; cur_button passes unchanged to the Create
            // method below.
            case ITEM_CATEGORY.MISC: m_type_btn_group.ClickOnObject(m_ui_container["misc_group_btn"].transform); break;
            case ITEM_CATEGORY.SPEED_UP: m_type_btn_group.ClickOnObject(m_ui_container["speedup_group_btn"].transform); break;
            case ITEM_CATEGORY.COMBAT: m_type_btn_group.ClickOnObject(m_ui_container["combat_group_btn"].transform); break;
            case ITEM_CATEGORY.RESOURCE: m_type_btn_group.ClickOnObject(m_ui_container["resource_group_btn"].transform); break;
            case ITEM_CATEGORY.CHEST: m_type_btn_group.ClickOnObject(m_ui_container["chest_group_btn"].transform); break;
            // An unknown category highlights misc, but CreateShopList or CreateMyItemList still
            // receive that unknown value. Since it is not CHEST, they show the normal panel.
            default: m_type_btn_group.ClickOnObject(m_ui_container["misc_group_btn"].transform); break;
        }

        /// 如果是商店模式，调用CreateShopList,并置灰商店模式按钮
        /// 如果是我的道具模式，调用CreateMyItemList，并置灰我的道具按钮
        if (cur_tab == ItemButton.TAB_TYPE.SHOP)
        {
            // Shop mode highlights the shop button and lists map["shop_item"]. Any Tab other than
            // SHOP falls to the my-items branch, which reads map["my_item"] instead.
            m_shop_my_btn_group.ClickOnObject(m_ui_container["shop_group_btn"].transform);
            List<Item> m_shop_item = new List<Item>();
            m_shop_item = (List<Item>)map["shop_item"];
            // The default re_pos of true applies here.
            CreateShopList(cur_button, m_shop_item); /// 制作商店列表，根据  button 类型 传入 掉落列表

        }
        else
        {
            m_shop_my_btn_group.ClickOnObject(m_ui_container["my_item_group_btn"].transform);
            List<PlayerItem> m_user_item = new List<PlayerItem>();
            m_user_item = (List<PlayerItem>)map["my_item"];
            CreateMyItemList(cur_button, m_user_item);                     /// 制作我的道具列表
        }

        // All the work above runs synchronously; the coroutine yields false once and then ends.
        yield return false;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="map">参数表</param>
    /// <returns></returns>
    public override IEnumerator view_close(Hashtable map)
    {

        // If a tween is present, the reverse play handles the close; otherwise the root is
        // deactivated at once. view_item_list_back_btn repeats this same logic.
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield return false;
    }

    /// <summary>
    /// 商店 按钮的监听
    /// </summary>
    /// <param name="map">入参，由"Button"表示当前的type类型，"shop_item"表示当前渲染的列表</param>
    /// <returns></returns>
    private IEnumerator view_shop_group_btn(Hashtable map)
    {
        ///点击商店按钮，关闭宝箱取货弹出框
        m_shop_my_btn_group.ClickOnObject(m_ui_container["shop_group_btn"].transform);
        // Switching to shop mode hides the chest badge, but the my-items collect badge is left as
        // it was.
        m_chest_collect_tab_group.SetTab(m_ui_container["chest_no_collect_status"].transform);

        // A Hashtable returns null for a missing key, so a call without Button only moves the
        // highlight and keeps the current list.
        if (map["Button"] != null)
        {
            ITEM_CATEGORY cur_button = (ITEM_CATEGORY)map["Button"];   /// 获取当前的种类按钮，分为 杂项 速战 回复 资源 宝箱 5种类型
            List<Item> m_shop_item = new List<Item>();
            // shop_item is read only when Button is given.
            m_shop_item = (List<Item>)map["shop_item"];
            CreateShopList(cur_button, m_shop_item); /// 制作商店列表，根据  button 类型 传入 掉落列表
        }

        yield return false;
    }
    /// <summary>
    /// 我的道具 按钮的监听
    /// </summary>
    /// <param name="map">入参，由"Button"表示当前的type类型，"my_item"表示当前渲染的列表</param>
    /// <returns></returns>
    private IEnumerator view_my_item_group_btn(Hashtable map)
    {
        ///点击我的道具按钮，根据宝箱数量显示或关闭宝箱取货弹出框
        m_shop_my_btn_group.ClickOnObject(m_ui_container["my_item_group_btn"].transform);
        // chest_num is read before the Button check, so it is required even for a highlight-only
        // call. The badge rule here ignores Tab because this handler is itself the switch into
        // my-items mode.
        int chest_num = (int)map["chest_num"];
        if (chest_num > 0)
        {
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_have_collect_status"].transform);
            m_ui_container["chest_collect_num_label"].text = chest_num.ToString();
        }
        else
        {
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_no_collect_status"].transform);
        }

        // Without Button, the highlight and badge change but the my-items list is not rebuilt.
        if (map["Button"] != null)
        {
            ITEM_CATEGORY cur_button = (ITEM_CATEGORY)map["Button"];   /// 获取当前的种类按钮，分为 杂项 速战 回复 资源 宝箱 5种类型
            List<PlayerItem> m_user_item = new List<PlayerItem>();
            m_user_item = (List<PlayerItem>)map["my_item"];
            CreateMyItemList(cur_button, m_user_item);                     /// 制作我的道具列表
        }

        yield return false;
    }

    /// <summary>
    /// 杂项 按钮的监听
    /// </summary>
    /// <param name="map">入参，由"Tab"表示当前的shop和前两个按钮名字的tga类型，"shop_item"表示杂项商店列表，"my_item"表示杂项道具列表</param>
    /// <returns></returns>
    private IEnumerator view_misc_group_btn(Hashtable map)
    {
        // The five category handlers share this shape and differ only in button and category. Each
        // highlights its button first, then rebuilds the list of the mode named by Tab.
        m_type_btn_group.ClickOnObject(m_ui_container["misc_group_btn"].transform);

        // Without Tab, only the highlight changes. With Tab, only the key for that mode (shop_item
        // or my_item) is read.
        if (map["Tab"] != null)
        {
            ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
            // Any Tab other than SHOP takes the my-items branch, not only MY_ITEM.
            if (cur_tab == ItemButton.TAB_TYPE.SHOP)
            {
                List<Item> m_shop_item = new List<Item>();
                m_shop_item = (List<Item>)map["shop_item"];
                CreateShopList(ITEM_CATEGORY.MISC, m_shop_item); /// 制作商店列表，根据  button 类型 传入 掉落列表

            }
            else
            {
                List<PlayerItem> m_user_item = new List<PlayerItem>();
                m_user_item = (List<PlayerItem>)map["my_item"];
                CreateMyItemList(ITEM_CATEGORY.MISC, m_user_item);                     /// 制作我的道具列表
            }
        }
        yield return false;
    }

    /// <summary>
    /// 速战按钮的监听
    /// </summary>
    /// <param name="map">入参，由"Tab"表示当前的shop和前两个按钮名字的tga类型，"shop_item"表示速战商店列表，"my_item"表示速战道具列表</param>
    /// <returns></returns>
    private IEnumerator view_speedup_group_btn(Hashtable map)
    {
        // Follows the misc handler's pattern with SPEED_UP. The list shown is the normal panel
        // because the category is not CHEST.
        m_type_btn_group.ClickOnObject(m_ui_container["speedup_group_btn"].transform);

        if (map["Tab"] != null)
        {
            ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
            if (cur_tab == ItemButton.TAB_TYPE.SHOP)
            {
                List<Item> m_shop_item = new List<Item>();
                m_shop_item = (List<Item>)map["shop_item"];
                CreateShopList(ITEM_CATEGORY.SPEED_UP, m_shop_item); /// 制作商店列表，根据  button 类型 传入 掉落列表

            }
            else
            {
                List<PlayerItem> m_user_item = new List<PlayerItem>();
                m_user_item = (List<PlayerItem>)map["my_item"];
                CreateMyItemList(ITEM_CATEGORY.SPEED_UP, m_user_item);                     /// 制作我的道具列表
            }
        }
        yield return false;
    }

    /// <summary>
    /// 战斗按钮的监听
    /// </summary>
    /// <param name="map">入参，由"Tab"表示当前的shop和前两个按钮名字的tga类型，"shop_item"表示战斗商店列表，"my_item"表示战斗道具列表</param>
    /// <returns></returns>
    private IEnumerator view_combat_group_btn(Hashtable map)
    {
        // Follows the same pattern with COMBAT, again on the normal panel.
        m_type_btn_group.ClickOnObject(m_ui_container["combat_group_btn"].transform);

        if (map["Tab"] != null)
        {
            ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
            if (cur_tab == ItemButton.TAB_TYPE.SHOP)
            {
                List<Item> m_shop_item = new List<Item>();
                m_shop_item = (List<Item>)map["shop_item"];
                CreateShopList(ITEM_CATEGORY.COMBAT, m_shop_item); /// 制作商店列表，根据  button 类型 传入 掉落列表

            }
            else
            {
                List<PlayerItem> m_user_item = new List<PlayerItem>();
                m_user_item = (List<PlayerItem>)map["my_item"];
                CreateMyItemList(ITEM_CATEGORY.COMBAT, m_user_item);                     /// 制作我的道具列表
            }
        }
        yield return false;
    }

    /// <summary>
    /// 回复按钮的监听
    /// </summary>
    /// <param name="map">入参，由"Tab"表示当前的shop和前两个按钮名字的tga类型，"shop_item"表示回复商店列表，"my_item"表示回复道具列表</param>
    /// <returns></returns>
    private IEnumerator view_resource_group_btn(Hashtable map)
    {
        // Follows the same pattern with RESOURCE, on the normal panel.
        m_type_btn_group.ClickOnObject(m_ui_container["resource_group_btn"].transform);

        if (map["Tab"] != null)
        {
            ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
            if (cur_tab == ItemButton.TAB_TYPE.SHOP)
            {
                List<Item> m_shop_item = new List<Item>();
                m_shop_item = (List<Item>)map["shop_item"];
                CreateShopList(ITEM_CATEGORY.RESOURCE, m_shop_item); /// 制作商店列表，根据  button 类型 传入 掉落列表

            }
            else
            {
                List<PlayerItem> m_user_item = new List<PlayerItem>();
                m_user_item = (List<PlayerItem>)map["my_item"];
                CreateMyItemList(ITEM_CATEGORY.RESOURCE, m_user_item);                     /// 制作我的道具列表
            }
        }
        yield return false;
    }

    /// <summary>
    /// 宝箱按钮的监听
    /// </summary>
    /// <param name="map">入参，由"Tab"表示当前的shop和前两个按钮名字的tga类型，"shop_item"表示宝箱商店列表，"my_item"表示宝箱道具列表</param>
    /// <returns></returns>
    private IEnumerator view_chest_group_btn(Hashtable map)
    {
        // Follows the same pattern with CHEST, the one category that switches to the chest panel
        // and the chest row filler.
        m_type_btn_group.ClickOnObject(m_ui_container["chest_group_btn"].transform);

        if (map["Tab"] != null)
        {
            ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
            if (cur_tab == ItemButton.TAB_TYPE.SHOP)
            {
                List<Item> m_shop_item = new List<Item>();
                m_shop_item = (List<Item>)map["shop_item"];
                CreateShopList(ITEM_CATEGORY.CHEST, m_shop_item); /// 制作商店列表，根据  button 类型 传入 掉落列表

            }
            else
            {
                List<PlayerItem> m_user_item = new List<PlayerItem>();
                m_user_item = (List<PlayerItem>)map["my_item"];
                CreateMyItemList(ITEM_CATEGORY.CHEST, m_user_item);                     /// 制作我的道具列表
            }
        }
        yield return false;
    }

    /// <summary>
    /// 关闭界面，确定按钮
    /// </summary>
    /// <param name="map">参数表</param>
    /// <returns></returns>
    private IEnumerator view_item_list_back_btn(Hashtable map)
    {
        // Closes exactly as view_close does: a reverse tween when the component exists, otherwise
        // immediate deactivation.
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        yield return false;
    }

    /// <summary>
    /// 重张界面数据
    /// </summary>
    /// <param name="map">参数表</param>
    /// <returns></returns>
    private IEnumerator view_refresh(Hashtable map)
    {
        /// 解析入参
        ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
        // Tab, Button and chest_num are required as in view_open. need_re_pos is optional and
        // defaults to false.
        ITEM_CATEGORY cur_button = (ITEM_CATEGORY)map["Button"];   /// 获取当前的种类按钮，分为 杂项 速战 回复 资源 宝箱 5种类型

        bool need_re_pos = false;
        if (map.ContainsKey("need_re_pos"))     /// 解析，如果传入了是否需要重置位置
        {
            // The value must be a boxed bool when the key is present, or the cast throws.
            need_re_pos = (bool)map["need_re_pos"];
        }
        int chest_num = (int)map["chest_num"];  /// 我的道具列表制作时 我的宝箱数量

        ///如果我的宝箱里有可取数量的宝箱，显示弹出框，否则不显示弹出框。
        if (chest_num > 0)
        {
            // The badge rules repeat view_open's exactly, but a refresh does not touch the button
            // highlights or the page tab.
            m_my_item_collect_tab_group.SetTab(m_ui_container["my_item_have_collect_status"].transform);
            m_ui_container["my_item_collect_num_label"].text = chest_num.ToString();
        }
        else
        {
            m_my_item_collect_tab_group.SetTab(m_ui_container["my_item_no_collect_status"].transform);
        }

        ///如果是我的道具，且有可开宝箱，显示该菜单
        if (chest_num > 0 && cur_tab == ItemButton.TAB_TYPE.MY_ITEM)
        {
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_have_collect_status"].transform);
            m_ui_container["chest_collect_num_label"].text = chest_num.ToString();
        }
        else
        {
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_no_collect_status"].transform);
        }

        /// 如果是商店模式，调用CreateShopList） 
        if (cur_tab == ItemButton.TAB_TYPE.SHOP)
        {
            // The shop branch always passes re_pos false, so need_re_pos only affects the my-items
            // branch.
            List<Item> m_shop_item = new List<Item>();
            m_shop_item = (List<Item>)map["shop_item"];
            CreateShopList(cur_button, m_shop_item, false);
        }
        else if (cur_tab == ItemButton.TAB_TYPE.MY_ITEM)
        {
            List<PlayerItem> m_user_item = new List<PlayerItem>();
            m_user_item = (List<PlayerItem>)map["my_item"];
            CreateMyItemList(cur_button, m_user_item, need_re_pos);
        }
        else
        {
            // Any other Tab value logs the error and leaves the lists as they were, although both
            // badges above have already been updated.
            Debug.LogError("[shop]cur_tab error!");
        }
        yield return false;
    }
    
    /// <summary>
    /// 制作商店列表
    /// </summary>
    /// <param name="cur_button">入参，根据种类按钮来制作</param>
    /// <param name="need_shop_item_list">入参，当前按钮种类的掉落表</param>
    private void CreateShopList(ITEM_CATEGORY cur_button, List<Item> need_shop_item_list, bool re_pos = true)
    {
        /// 切换显示不同种类的商店的列表panel
        if (cur_button == ITEM_CATEGORY.CHEST)
        {
            // For example, CHEST selects chest_item_list_tab, while MISC, SPEED_UP, COMBAT,
            // RESOURCE or an unknown value select normal_item_list_tab.
            m_item_list_tab_group.SetTab(m_ui_container["chest_item_list_tab"].transform);
        }
        else
        {
            m_item_list_tab_group.SetTab(m_ui_container["normal_item_list_tab"].transform);
        }

        // The list is stored before SetDynamic and SetLayerMaxIdx, so any row filled through the
        // callback reads the new data. The reference is kept, not copied, so later changes by the
        // caller show up in rows filled afterwards.
        m_shop_list = need_shop_item_list;
        /// 根据种类，制作不同种类的列表
        if (cur_button == ITEM_CATEGORY.CHEST)
        {
            m_chest_item_list.SetDynamic(new InstantianObjList.OnInitializeItem(SetChestShopItemValue));
            // The list receives Count as its only size, and the callback indexes m_shop_list with
            // idx, so the two must agree. An empty list passes 0, and a null list throws here on
            // Count.
            m_chest_item_list.SetLayerMaxIdx(m_shop_list.Count, re_pos, false);
        }
        else
        {
            // The callback is registered again on every rebuild, always to the same method for
            // this list.
            m_normal_item_list.SetDynamic(new InstantianObjList.OnInitializeItem(SetNormalShopItemValue));
            m_normal_item_list.SetLayerMaxIdx(m_shop_list.Count, re_pos, false);
        }

    }

    /// <summary>
    /// 制作我的道具列表
    /// </summary>
    /// <param name="cur_button">入参，根据种类按钮来制作</param>
    /// <param name="need_user_item_list">入参，当前按钮种类的我的道具</param>
    private void CreateMyItemList(ITEM_CATEGORY cur_button, List<PlayerItem> need_user_item_list, bool re_pos = true)
    {
        /// 切换显示不同种类的商店的列表panel
        if (cur_button == ITEM_CATEGORY.CHEST)
        {
            // Picks the my-items panel by the same CHEST rule that CreateShopList uses.
            m_item_list_tab_group.SetTab(m_ui_container["my_chest_item_list_tab"].transform);
        }
        else
        {
            m_item_list_tab_group.SetTab(m_ui_container["my_normal_item_list_tab"].transform);
        }

        // The list is stored before SetLayerMaxIdx for the same reason as in CreateShopList.
        m_my_item_list = need_user_item_list;
        /// 根据种类，制作不同种类的列表
        if (cur_button == ITEM_CATEGORY.CHEST)
        {
            m_my_chest_item_list.SetDynamic(new InstantianObjList.OnInitializeItem(SetChestPlayerItemValue));
            m_my_chest_item_list.SetLayerMaxIdx(m_my_item_list.Count, re_pos, false);
        }
        else
        {
            m_my_normal_item_list.SetDynamic(new InstantianObjList.OnInitializeItem(SetNormalPlayerItemValue));
            // Button handlers reach this with re_pos true by default; view_refresh and the detail
            // back handler pass their own value.
            m_my_normal_item_list.SetLayerMaxIdx(m_my_item_list.Count, re_pos, false);
        }
    }

    /// <summary>
    /// 设置 所有商店List中的 每个item的值
    /// </summary>
    /// <param name="cur_transform">入参，当前item的transform</param>
    /// <param name="idx">入参，当前item的index</param>
    private void SetNormalShopItemValue(Transform cur_transform, int idx)
    {
        // idx comes from the list callback and must be below m_shop_list.Count.
        Item shop_item = m_shop_list[idx];
        // The row name carries the item id through Util.AddParam, plus a suffix that differs
        // between normal rows and chest rows.
        cur_transform.name = Util.AddParam(shop_item.m_id) + "normal_item";    /// 名字添加数字

        // Both status objects are set in each branch, so exactly one is active afterwards,
        // whatever the row showed before.
        if (shop_item.m_is_sale == true)                /// 设定是否促销
        {
            m_ui_container[cur_transform]["on_sale_status"].selfActive = true;
            m_ui_container[cur_transform]["not_on_sale_status"].selfActive = false;
        }
        else
        {
            m_ui_container[cur_transform]["on_sale_status"].selfActive = false;
            m_ui_container[cur_transform]["not_on_sale_status"].selfActive = true;
        }

        m_ui_container[cur_transform]["item_item_img"].icon = shop_item.m_icon_name;                                      /// 设定商品图片
        m_ui_container[cur_transform]["item_name"].text = shop_item.m_name;                                                /// 设定商品名字 
        m_ui_container[cur_transform]["item_desc"].text = shop_item.m_desc;                                                 /// 设定商品描述
        // The owned count and the price are both formatted with Util.LongValueToCommaString. The
        // owned count is then wrapped through DocmData.GetEscLabel with label id 26013, the same
        // id used for every owned count in this class.
        m_ui_container[cur_transform]["item_num"].text = DocmData.GetEscLabel(26013, Util.LongValueToCommaString(shop_item.m_own));                                   /// 设定商品拥有的个数
        m_ui_container[cur_transform]["item_price"]["gem_price"].text = Util.LongValueToCommaString(shop_item.m_price);              /// 设定商品价格

    }

    /// <summary>
    /// 设置 所有宝箱商店List中的 每个item的值
    /// </summary>
    /// <param name="cur_transform">入参，当前item的transform</param>
    /// <param name="idx">入参，当前item的index</param>
    private void SetChestShopItemValue(Transform cur_transform, int idx)
    {
        // Fills a chest shop row the same way as a normal shop row, then applies the forward-arrow
        // and clickability rules below.
        Item shop_item = m_shop_list[idx];
        cur_transform.name = Util.AddParam(shop_item.m_id) + "chest_item";

        if (shop_item.m_is_sale == true)
        {
            m_ui_container[cur_transform]["on_sale_status"].selfActive = true;
            m_ui_container[cur_transform]["not_on_sale_status"].selfActive = false;
        }
        else
        {
            m_ui_container[cur_transform]["on_sale_status"].selfActive = false;
            m_ui_container[cur_transform]["not_on_sale_status"].selfActive = true;
        }

        m_ui_container[cur_transform]["item_item_img"].icon = shop_item.m_icon_name;                                      /// 设定商品图片
        m_ui_container[cur_transform]["item_name"].text = shop_item.m_name;                                                /// 设定商品名字 
        m_ui_container[cur_transform]["item_desc"].text = shop_item.m_desc;                                                 /// 设定商品描述
        m_ui_container[cur_transform]["item_num"].text = DocmData.GetEscLabel(26013, Util.LongValueToCommaString(shop_item.m_own));                                   /// 设定商品拥有的个数
        m_ui_container[cur_transform]["item_price"]["gem_price"].text = Util.LongValueToCommaString(shop_item.m_price);        /// 设定商品价格

        /// 设定箭头状态
        if (ItemModel.GetChestById(shop_item.m_id).m_function_type != 1)
        {
            // Only chests whose ItemModel entry has m_function_type 1 show the forward button and
            // get a clickable row. Any other value, such as 0 or 2, hides the button and makes the
            // row unclickable.
            m_ui_container[cur_transform]["item_forword_button"].active = false;
            UiUtil.SetClickable(m_ui_container[cur_transform].transform, false);
        }
        else
        {
            m_ui_container[cur_transform]["item_forword_button"].active = true;
            UiUtil.SetClickable(m_ui_container[cur_transform].transform, true);
        }

        // The buy button is set clickable in both cases, after the row's own setting, whether or
        // not the row itself is clickable.
        UiUtil.SetClickable(m_ui_container[cur_transform]["buy_btn"].transform, true);


    }

    /// <summary>
    /// 设置 所有我的杂项道具List中的 每个item的值
    /// </summary>
    /// <param name="cur_transform">入参，当前item的transform</param>
    /// <param name="idx">入参，当前item的index</param>
    private void SetNormalPlayerItemValue(Transform cur_transform, int idx)
    {
        // This filler reads m_my_item_list, not m_shop_list, and my-items rows have no sale flag
        // or price to set.
        PlayerItem shop_item = m_my_item_list[idx];
        cur_transform.name = Util.AddParam(shop_item.m_id) + "normal_item";    /// 名字添加数字
        m_ui_container[cur_transform]["item_item_img"].icon = shop_item.m_icon_name;                                      /// 设定商品图片
        m_ui_container[cur_transform]["item_name"].text = shop_item.m_name;                                                /// 设定商品名字 
        m_ui_container[cur_transform]["item_desc"].text = shop_item.m_desc;                                                 /// 设定商品描述
        m_ui_container[cur_transform]["item_num"].text = DocmData.GetEscLabel(26013, Util.LongValueToCommaString(shop_item.m_own));                                   /// 设定商品拥有的个数

        /// 设置箭头状态
        if (shop_item.m_can_use_direct)
        {
            // can_use_status follows m_can_use_direct and is set in both branches, so it always
            // matches the item the row is now showing.
            m_ui_container[cur_transform]["can_use_status"].selfActive = true;
        }
        else
        {
            m_ui_container[cur_transform]["can_use_status"].selfActive = false;
        }
    }

    /// <summary>
    /// 设置 所有我的宝箱List中的 每个item的值
    /// </summary>
    /// <param name="cur_transform">入参，当前item的transform</param>
    /// <param name="idx">入参，当前item的index</param>
    private void SetChestPlayerItemValue(Transform cur_transform, int idx)
    {
        // Combines the can-use flag of normal my-items rows with the function-type rule of chest
        // shop rows.
        PlayerItem shop_item = m_my_item_list[idx];
        cur_transform.name = Util.AddParam(shop_item.m_id) + "chest_item";    /// 名字添加数字
        /// 设置箭头状态
        if (shop_item.m_can_use_direct)
        {
            m_ui_container[cur_transform]["can_use_status"].selfActive = true;
        }
        else
        {
            m_ui_container[cur_transform]["can_use_status"].selfActive = false;
        }

        m_ui_container[cur_transform]["item_item_img"].icon = shop_item.m_icon_name;                                      /// 设定商品图片
        m_ui_container[cur_transform]["item_name"].text = shop_item.m_name;                                                /// 设定商品名字 
        m_ui_container[cur_transform]["item_desc"].text = shop_item.m_desc;                                                 /// 设定商品描述
        m_ui_container[cur_transform]["item_num"].text = DocmData.GetEscLabel(26013, Util.LongValueToCommaString(shop_item.m_own));                                   /// 设定商品拥有的个数
        
        /// 设定箭头状态
        if (ItemModel.GetChestById(shop_item.m_id).m_function_type != 1)
        {
            // A function type other than 1 hides the forward button and click_background and makes
            // the row unclickable.
            m_ui_container[cur_transform]["item_forword_button"].active = false;
            // click_background is checked in both branches before use, so rows whose lookup yields
            // no transform skip that step.
            if (m_ui_container[cur_transform]["click_background"].transform != null)
            {
                m_ui_container[cur_transform]["click_background"].active = false;
            }
            UiUtil.SetClickable(m_ui_container[cur_transform].transform, false);
        }
        else
        {
            m_ui_container[cur_transform]["item_forword_button"].active = true;
            UiUtil.SetClickable(m_ui_container[cur_transform].transform, true);
            if (m_ui_container[cur_transform]["click_background"].transform != null)
            {
                // For function type 1, the background stays active and is set to alpha 0 instead
                // of being hidden.
                UiUtil.SetAlpha(m_ui_container[cur_transform]["click_background"].transform, 0f);
            }
        }
        // use_btn is set clickable on every chest row, whatever its function type.
        UiUtil.SetClickable(m_ui_container[cur_transform]["use_btn"].transform, true);
    }

    /// <summary>
    /// 宝箱详细界面返回按钮，监听，跳转到依次页面：列表页面
    /// </summary>
    /// <param name="map">入参，"Tab"表示当前的tab，分为 商店和我的道具两个</param>
    /// <returns></returns>
    private IEnumerator view_items_chest_detail_back_btn(Hashtable map)
    {
        /// 界面跳转到 列表页面
        m_page_list_tab_group.SetTab(m_ui_container["items_list_page"].transform);

        /// 设定宝箱tab状态置灰
        m_type_btn_group.ClickOnObject(m_ui_container["chest_group_btn"].transform);

        // Returning from the detail page always lands on the list page with the chest category
        // highlighted. Tab and chest_num are required, and the badge rules match view_open's.
        ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个
        int chest_num = (int)map["chest_num"];  /// 我的道具列表制作时 我的宝箱数量

        ///如果我的宝箱里有可取数量的宝箱，显示弹出框，否则不显示弹出框。
        if (chest_num > 0)
        {
            m_my_item_collect_tab_group.SetTab(m_ui_container["my_item_have_collect_status"].transform);
            m_ui_container["my_item_collect_num_label"].text = chest_num.ToString();
        }
        else
        {
            m_my_item_collect_tab_group.SetTab(m_ui_container["my_item_no_collect_status"].transform);
        }

        ///如果是我的道具，且有可开宝箱，显示该菜单
        if (chest_num > 0 && cur_tab == ItemButton.TAB_TYPE.MY_ITEM)
        {
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_have_collect_status"].transform);
            m_ui_container["chest_collect_num_label"].text = chest_num.ToString();
        }
        else
        {
            m_chest_collect_tab_group.SetTab(m_ui_container["chest_no_collect_status"].transform);
        }

        /// 设定对应的tab置灰， 制作对应的列表
        if (cur_tab == ItemButton.TAB_TYPE.SHOP)
        {
            // Rebuilds the chest list of the current mode with re_pos false, unlike the button
            // handlers, which use the default true.
            m_shop_my_btn_group.ClickOnObject(m_ui_container["shop_group_btn"].transform);
            List<Item> m_shop_item = new List<Item>();
            m_shop_item = (List<Item>)map["shop_item"];
            CreateShopList(ITEM_CATEGORY.CHEST, m_shop_item, false);

        }
        else
        {
            m_shop_my_btn_group.ClickOnObject(m_ui_container["my_item_group_btn"].transform);
            List<PlayerItem> m_user_item = new List<PlayerItem>();
            m_user_item = (List<PlayerItem>)map["my_item"];
            CreateMyItemList(ITEM_CATEGORY.CHEST, m_user_item, false);
        }
        yield return false;
    }

    /// <summary>
    /// 打开宝箱详细界面
    /// </summary>
    /// <param name="map">参数表</param>
    /// <returns></returns>
    private IEnumerator view__d_chest_item(Hashtable map)
    {

        // The detail page is shown before the map is read. Chest and Tab are required, and a
        // missing Chest makes the field reads below throw NullReferenceException.
        m_page_list_tab_group.SetTab(m_ui_container["items_chest_detail_page"].transform);
        /// 解析入参
        Chest cur_chest = (Chest)map["Chest"];
        ItemButton.TAB_TYPE cur_tab = (ItemButton.TAB_TYPE)map["Tab"]; /// 获取当前的tab，分为 商店和我的道具两个

        /// 将缓存的chest数据，显示的宝箱详细界面上
        m_ui_container["chest_item_img"].icon = cur_chest.m_icon_name;
        m_ui_container["chest_desc"].text = cur_chest.m_desc;
        m_ui_container["chest_name"].text = cur_chest.m_name;
        // This owned count uses label id 26013, like the rows, but formats with plain ToString
        // rather than Util.LongValueToCommaString.
        m_ui_container["chest_num"].text = DocmData.GetEscLabel(26013, cur_chest.m_own.ToString());

        // Shop mode shows the buy state with m_sale_price; any other Tab takes the my-items
        // branch.
        if (cur_tab == ItemButton.TAB_TYPE.SHOP)
        {
            /// 商店模式：显示购买状态和价格
            m_chest_btn_status_tab_group.SetTab(m_ui_container["chest_can_buy_status"].transform);
            m_ui_container["chest_can_buy_status"]["chest_item_price"]["gem_price"].text = Util.LongValueToCommaString(cur_chest.m_sale_price);
        }
        else
        {
            /// 我的道具模式：判断宝箱是否可开，设定对应的tab置灰
            m_chest_btn_status_tab_group.SetTab(m_ui_container["chest_can_open_status"].transform);
            // In my-items mode, the state depends on the player's item with the chest's id:
            // m_can_use_direct true ends on can-open, and false ends on can-not-open.
            PlayerItem cur_item = ItemModel.GetPlayerItemById(cur_chest.m_id);
            if (cur_item.m_can_use_direct == true)
            {
                m_chest_btn_status_tab_group.SetTab(m_ui_container["chest_can_open_status"].transform);
            }
            else
            {
                m_chest_btn_status_tab_group.SetTab(m_ui_container["chest_can_not_open_status"].transform);
            }
        }

        /// 制作宝箱详细界面item的列表
        SetRewardDetail(cur_chest);

        yield return false;
    }

    /// <summary>
    /// 刷新宝箱详细界面上 拥有量的显示
    /// </summary>
    /// <param name="hash_param">入参，参数表"</param>
    /// <returns></returns>
    private IEnumerator view_refresh_chest_item(Hashtable hash_param)
    {

        /// 获得当前宝箱 并显示
        Chest cur_chest = (Chest)hash_param["Chest"];
        // Updates only the owned-count label from the Chest in the map; the rest of the detail
        // page and the rewards stay as they were.
        m_ui_container["chest_num"].text = DocmData.GetEscLabel(26013, cur_chest.m_own.ToString());

        // Ends the coroutine without yielding a value, unlike the other handlers, which yield
        // false once.
        yield break;
    }

    /// <summary>
    /// 设置宝箱详细界面上的 奖品东西
    /// </summary>
    /// <param name="detail">入参，当前宝箱</param>
    private void SetRewardDetail(Chest detail)
    {
        // m_reward_list is set before SetLayerMaxIdx, so SetRewardItemValue, registered in
        // view_init, reads this chest's rewards. re_pos true is passed each time a chest is
        // opened.
        m_reward_list = detail.m_reward_list;
        m_reward_item_list.SetLayerMaxIdx(m_reward_list.Count, true, false);
    }

    /// <summary>
    /// Holds the rewards of the chest last shown on the detail page; it is null until
    /// SetRewardDetail first runs.
    /// </summary>
    private List<Reward> m_reward_list;

    /// <summary>
    /// 设置 一个Item的中的具体数据
    /// </summary>
    /// <param name="trans_root">入参，trans</param>
    /// <param name="idx">入参，index</param>
    private void SetRewardItemValue(Transform trans_root, int idx)
    {
        // idx must be below the count passed in SetRewardDetail.
        Reward cur_reward = m_reward_list[idx];

        m_ui_container[trans_root]["item_name"].text = cur_reward.m_name;
        // The reward quantity is wrapped through DocmData.GetEscLabel with label id 62, a
        // different id from the one used for owned counts.
        m_ui_container[trans_root]["item_total_num"].text = DocmData.GetEscLabel(62, cur_reward.m_num.ToString());
        m_ui_container[trans_root]["item_desc"].text = cur_reward.m_desc;

        // The image element receives the whole Reward rather than an icon name, unlike the item
        // rows.
        m_ui_container[trans_root]["chest_item_img"].reward = cur_reward;
    }

}
