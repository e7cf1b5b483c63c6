/*
 * Controller for the resource item window. It tracks which resource tab is selected and handles
 * buying and using resource items. action_open passes the unlocked resource ids, the selected tab,
 * the resource summary and a re_pos flag to the view. The view's view_open then broadcasts the
 * matching tab action back to the tab handlers here. Buy and use buttons parse the item id and
 * price from the name of the button's great-grandparent row. Static counters filled by
 * action_use_btn let action_buy_btn send a quick repeat purchase through a consume reminder. After
 * a successful buy or use, and after an in-app purchase, the window reopens with re_pos false to
 * refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceCtl : WindowBaseCtl
{
    /// <summary>
    /// Id of the selected resource tab. It survives reopening and is reset to 1 only by the back
    /// button.
    /// </summary>
    private int m_last_select_resoruce_id = 1;
    /// <summary>
    /// Written by each tab handler from the incoming "re_pos", defaulting to true.
    /// </summary>
    private bool m_repos = true;
    /// <summary>
    /// The three use-tracking fields are static, so one shared count applies to every instance of
    /// this window.
    /// </summary>
    static int m_last_use_item_id = 0;
    private static int m_use_item_times = 0;    //每个物品使用的次数，用来判断是否提示作用物品
    private static long m_start_use_item_time = 0;//第一次使用物品时，记录的时间，用来判断是否提示作用物品
    /// <summary>
    /// Only the first callback is kept. While one is pending, an open carrying another
    /// "resource_callback" leaves the stored one unchanged.
    /// </summary>
    private string m_resource_callback = string.Empty;

    public static void Init()
    {
        // Links the system purchase-success message to this window's action_refresh, so resource
        // counts redraw after an in-app purchase.
        MsgManager.AddListener(MsgHelper.Action("system", "action_iap_purchase_success"), MsgHelper.Action("Resource", "action_refresh"), false);
    }
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // Reactivates the window object before rendering if it was left inactive.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        ResourceListBrief recource_list_brief = ResourceModel.GetResourceListBrief();
        // Defaults to true. The refresh paths after buy, use and purchase pass false.
        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }
        // A caller-supplied "status" selects the tab. Without it, the previous selection is
        // reused.
        if (hash_param.ContainsKey("status"))
        {
            m_last_select_resoruce_id = (int)hash_param["status"];
        }

        if (string.IsNullOrEmpty(m_resource_callback) && hash_param.ContainsKey("resource_callback"))
        {
            m_resource_callback = (string)hash_param["resource_callback"];
        }
        ClearParam(hash_param);
        // The view unboxes or casts all four entries without checks, so each must be added here.
        AddParam(hash_param, "recource_id_list", ResourceModel.GetUnlockResouceIdList());
        AddParam(hash_param, "status", m_last_select_resoruce_id);
        AddParam(hash_param, "recource_list_brief", recource_list_brief);
        AddParam(hash_param, "re_pos", re_pos);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // The stored callback fires once on close and is then cleared, so the next open can
        // register a new one.
        if (!string.IsNullOrEmpty(m_resource_callback))
        {
            MsgManager.Broadcast(m_resource_callback, new Hashtable());
            m_resource_callback = string.Empty;
        }
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        // The next open starts on id 1 unless the caller passes "status".
        m_last_select_resoruce_id = 1;
        MsgManager.Broadcast(MsgHelper.Action("Resource", "action_close"), null);
        yield break;
    }

    public IEnumerator action_buy_btn(Hashtable hash_param)
    {
        Transform btn_tran = (Transform)hash_param["button"];
        // The row name carries item id and price as its first two params, prepended by
        // ResourceView.SetResourceItemValue. int.Parse throws if they are not numeric.
        int item_id = int.Parse(Util.GetParamList(btn_tran.parent.parent.parent.name)[0]);
        int price = int.Parse(Util.GetParamList(btn_tran.parent.parent.parent.name)[1]);

        // Example: the same item is used three times, so m_use_item_times is 3. Buying it within
        // 10 seconds of m_start_use_item_time then shows the reminder and stops. Every branch
        // resets the counters, so the next buy starts fresh.
        if (item_id == m_last_use_item_id)
        {
            if (m_use_item_times > 2)
            {
                if (TimerManager.GameTime() - m_start_use_item_time <= 10)
                {
                    ResetStatus();
                    string call_back = MsgHelper.Action("Resource", "action_buy_btn_callback");
                    string content = DocmData.GetLabel(16023);
                    Hashtable map = new Hashtable();
                    map.Add("item_id", item_id);
                    map.Add("price", price);
                    MdUtil.ConsumeRemind(call_back, content, map);
                    yield break;
                }
                else
                {
                    ResetStatus();
                }
            }
            else
            {
                ResetStatus();
            }
        }
        else
        {
            ResetStatus();
        }

        // Below the consume-remind threshold the purchase goes straight to the callback. At or
        // above it, ConsumeRemind asks first and names the same callback. For example, with a
        // threshold of 100, a price of 50 buys directly and a price of 100 asks.
        if (price < GameData.GetConsumeRemind())
        {
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);
            map.Add("price", price);          
            MsgManager.Broadcast(MsgHelper.Action("Resource", "action_buy_btn_callback"), map);
        }
        else
        {
            string call_back = MsgHelper.Action("Resource", "action_buy_btn_callback");
            string content = DocmData.GetLabel(16023);
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);
            map.Add("price", price);
            MdUtil.ConsumeRemind(call_back, content, map);
        }
    }

    public IEnumerator action_buy_btn_callback(Hashtable hash_param)
    {
        int item_id = 0;
        int price = 0;
        // A missing key leaves the value at 0 for the request.
        if(hash_param.Contains("item_id"))
        {
            item_id = (int)hash_param["item_id"];
        }
        if(hash_param.Contains("price"))
        {
            price = (int)hash_param["price"];
        }
        MdNetParam mdnp = ItemModel.ItemBuyUse(item_id, price, -1, -1, 0, 0);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        // On a non-zero error code the handler stops without refreshing the window.
        if(err_code != 0)
        {
            yield break;
        }

        // Reopening with re_pos false reloads resource data while the view is told not to
        // reposition the list.
        Hashtable new_hsp = new Hashtable();
        new_hsp.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), new_hsp);

        this.RenderView(hash_param);

    }

    public IEnumerator action_use_btn(Hashtable hash_param)
    {
        Transform btn_tran = (Transform)hash_param["button"];
        int item_id = int.Parse(Util.GetParamList(btn_tran.parent.parent.parent.name)[0]);
        // Bookkeeping for action_buy_btn. A different item restarts the count at 1 with the clock
        // at the current game time. For the same item the count rises, and the clock restarts at
        // counts 4, 7 and so on, because 4 % 3 == 1.
        if (item_id != m_last_use_item_id)
        {
            m_last_use_item_id = item_id;
            m_use_item_times = 1;
            m_start_use_item_time = TimerManager.GameTime();
        }
        else
        {
            if (++m_use_item_times % 3 == 1)//10秒内不能连续使用三次同一种物品，只提示两次
            {
                m_start_use_item_time = TimerManager.GameTime();
            }
        }

        // Counting happens before this request, so a use the server rejects still counts.
        MdNetParam mdnp = ItemModel.ItemUse(item_id, -1, -1, 0, 0);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        if (err_code != 0)
        {
            yield break;
        }

        Hashtable new_hsp = new Hashtable();
        new_hsp.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), new_hsp);

        this.RenderView(hash_param);
    }

    /// <summary>
    /// Reached through the purchase-success message registered in Init.
    /// </summary>
    private IEnumerator action_refresh(Hashtable hash_param)
    {
        Hashtable new_hsp = new Hashtable();
        new_hsp.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), new_hsp);
        yield break;
    }

    /// <summary>
    /// Each of the five tab handlers follows the same pattern. It stores its resource type as the
    /// selection, takes re_pos from the incoming param (true if absent) and renders. view_open
    /// broadcasts to these with the re_pos it received.
    /// </summary>
    public IEnumerator action_food_tab(Hashtable hash_param)
    {
        m_last_select_resoruce_id = (int)eRecourceType.FOOD;
        ClearParam(hash_param);

        m_repos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            m_repos = (bool)hash_param["re_pos"];
        }
        AddParam(hash_param, "re_pos", m_repos);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_stone_tab(Hashtable hash_param)
    {
        m_last_select_resoruce_id = (int)eRecourceType.STONE;
        ClearParam(hash_param);
        m_repos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            m_repos = (bool)hash_param["re_pos"];
        }
        AddParam(hash_param, "re_pos", m_repos);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_iron_tab(Hashtable hash_param)
    {
        m_last_select_resoruce_id = (int)eRecourceType.IRON;
        ClearParam(hash_param);
        m_repos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            m_repos = (bool)hash_param["re_pos"];
        }
        AddParam(hash_param, "re_pos", m_repos);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_wood_tab(Hashtable hash_param)
    {
        m_last_select_resoruce_id = (int)eRecourceType.WOOD;
        ClearParam(hash_param);
        m_repos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            m_repos = (bool)hash_param["re_pos"];
        }
        AddParam(hash_param, "re_pos", m_repos);
        RenderView(hash_param);
        yield break;
    }
    public IEnumerator action_gold_tab(Hashtable hash_param)
    {
        m_last_select_resoruce_id = (int)eRecourceType.GOLD;
        ClearParam(hash_param);
        m_repos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            m_repos = (bool)hash_param["re_pos"];
        }
        AddParam(hash_param, "re_pos", m_repos);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Clears the shared use counters so the reminder check in action_buy_btn starts over.
    /// </summary>
    public void ResetStatus()
    {
        m_last_use_item_id = 0;
        m_use_item_times = 0;
        m_start_use_item_time = 0;
    }
}
