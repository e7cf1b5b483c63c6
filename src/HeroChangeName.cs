/*
 * Runs the hero rename window. The controller keeps an optional callback action and its
 * parameters, loads item 208 and the player's hero brief, and passes first_open, item and the
 * current name to the view. The view fills the input with that name and picks a tab:
 * cant_use_status while the input equals the current name, otherwise use_status if an item is
 * owned, else buy_use_status with the price. Both buttons validate the name, send a rename request
 * and, on error code 0, broadcast a refresh and then the close action, whose handler fires the
 * stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroChangeNameCtl : WindowBaseCtl
{
    /// <summary>
    /// These are static, so they persist across instances and openings. Each is overwritten only
    /// when its key is present, so an opening without "callback" keeps the earlier callback.
    /// </summary>
    static string action_name = string.Empty;
    static Hashtable action_hash = null ;

    Item item = new Item();

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (hash_param.Contains("callback"))
        {
            action_name = (string)hash_param["callback"];
        }

        if (hash_param.Contains("callback_param"))
        {
            action_hash = (Hashtable)hash_param["callback_param"];
        }

        item = ItemModel.GetItemById(208);
        var brief = HeroModel.GetSelfHeroBrief();
        // view_open reads these keys, and it casts "first_open", "item" and "name" without checks.
        AddParam(hash_param, "first_open", true);
        AddParam(hash_param, "item", item);
        AddParam(hash_param, "name", brief.m_name);
        RenderView(hash_param);

        yield break;
    }

    /// <summary>
    /// Broadcasts the stored callback, with an empty Hashtable when no parameters were given,
    /// before rendering the close; nothing is sent while action_name is empty.
    /// </summary>
    public override IEnumerator action_close(Hashtable hash_param)
    {
        if (action_name != string.Empty)
        {
            if (action_hash != null)
            {
                MsgManager.Broadcast(action_name, action_hash);
            }
            else
            {
                MsgManager.Broadcast(action_name, new Hashtable());
            }
        }

        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Closes through a broadcast instead of calling action_close directly, so the callback
    /// broadcast still runs.
    /// </summary>
    IEnumerator action_topright_button(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("HeroChangeName", "action_close"), null);
        yield break;
    }

    /// <summary>
    /// Validation order: CheckInputName with 3, then the empty check, then the same-name check. Any
    /// failure shows error window 10123 or 10032 and returns before a request is sent.
    /// </summary>
    IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        var new_name = (string)hash_param["label"];
        if (Util.CheckInputName(new_name, 3) != EnumErrType.none)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123),0);
            yield break;
        }

        if (string.IsNullOrEmpty(new_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123),0);
            yield break;
        }

        if (new_name.Equals(HeroModel.GetSelfHeroBrief().m_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10032),0); //do not have same name
            yield break;
        }

        // Differs from action_use_btn only in the request arguments: here 1, the current price and
        // -1; there 0, 0 and the item id.
        var mdnp = HeroModel.RequestChangeHeroName(new_name, 1, ItemModel.GetItemNowPrice(item.m_id), -1);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        // Only error code 0 goes on; any other code ends the coroutine here.
        var error_code = NetProtocol.GetErrCode(mdnp, true);

        if (error_code ==0)
        {
            // The refresh broadcast goes out before the close, so listeners see the new name
            // before the window's callback fires.
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_name_changed"), null);
            yield return MsgManager.Broadcast(MsgHelper.Action("HeroChangeName", "action_close"), null);
        }
    }

    IEnumerator action_use_btn(Hashtable hash_param)
    {
        var new_name = (string)hash_param["label"];
        if (Util.CheckInputName(new_name, 3) != EnumErrType.none)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123), 0);
            yield break;
        }

        if (string.IsNullOrEmpty(new_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123), 0);
            yield break;
        }

        if (new_name.Equals(HeroModel.GetSelfHeroBrief().m_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10032), 0); //do not have same name
            yield break;
        }

        var mdnp = HeroModel.RequestChangeHeroName(new_name, 0, 0, item.m_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        var error_code = NetProtocol.GetErrCode(mdnp, true);

        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_name_changed"), null);
            yield return MsgManager.Broadcast(MsgHelper.Action("HeroChangeName", "action_close"), null);
        }
    }

    /// <summary>
    /// Opens the Error window with the given text and status.
    /// </summary>
    void SetErrorWindow(string content, int status = 0)
    {
        var map = new Hashtable();
        map.Add("status", status);
        map.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error","action_open"),map);
    }
}

public class HeroChangeNameView : WindowBaseView
{
    #region Member UI
    UIPlayTween play_tween;
    #endregion
    #region Member
    TabGroup m_btn_tab = new TabGroup();
    Item m_item = null;
    /// <summary>
    /// Set from the open map and cleared on close; OnTouchCallback uses it to empty the input only
    /// once.
    /// </summary>
    bool first_open;
    /// <summary>
    /// The name when the window opened, used to tell whether the input has been changed.
    /// </summary>
    string m_name = string.Empty;
    static private string[] needAddWidgetObj = {
        "gem_lb",
        "own_num",
        "buy_use_status",
        "use_status",
        "change_name_input"
    };
    #endregion

    #region Init / Open / Close
    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();
        m_ui_container.Prepare(needAddWidgetObj);

        m_btn_tab.AddTab(m_ui_container["buy_use_status"].transform);
        m_btn_tab.AddTab(m_ui_container["use_status"].transform);
        m_btn_tab.AddTab(m_ui_container["cant_use_status"].transform);

        // Runs on every input change, so the button tab follows the typed text.
        m_ui_container["change_name_input"].inputChange = OnChangeCallback;
    }

    /// <summary>
    /// On the first touch after opening, clears the visible text, the input value, the placeholder
    /// and the native editor text, then resets the flag so later touches keep the typed text.
    /// </summary>
    void OnTouchCallback()
    {
        if (first_open)
        {
            first_open = false;
            m_ui_container["change_name_input"].text = string.Empty;
            m_ui_container["change_name_input"].input.value = string.Empty;
            m_ui_container["change_name_input"].input.defaultText = string.Empty;
            m_ui_container["change_name_input"].nativeEdit.SetTextNative(string.Empty);
         }
    }

    /// <summary>
    /// The same three-way tab rule as in view_open, applied to the current input value.
    /// </summary>
    void OnChangeCallback()
    {
        if (m_name == m_ui_container["change_name_input"].input.value)
        {
            m_btn_tab.SetTab(m_ui_container["cant_use_status"].transform);
        }
        else if (m_item.m_own > 0)
        {
            m_btn_tab.SetTab(m_ui_container["use_status"].transform);
            m_ui_container["own_num"].text = DocmData.GetEscLabel(38, m_item.m_own.ToString());
        }
        else
        {
            m_btn_tab.SetTab(m_ui_container["buy_use_status"].transform);
            m_ui_container["gem_lb"].text = ItemModel.GetItemNowPrice(m_item.m_id).ToString();
        }
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        play_tween.Play(true);

        m_item = (Item)map["item"];
        string name = (string)map["name"];
        m_name = name;
        first_open = (bool)map["first_open"];
        // The text, the value and the placeholder all start as the current name, so the check
        // below normally selects cant_use_status on open.
        m_ui_container["change_name_input"].text = name;
        m_ui_container["change_name_input"].input.value = name;
        m_ui_container["change_name_input"].input.defaultText = name;
 
        if (m_name == m_ui_container["change_name_input"].input.value)
        {
            m_btn_tab.SetTab(m_ui_container["cant_use_status"].transform);
        }
        else if (m_item.m_own > 0)
        {
            m_btn_tab.SetTab(m_ui_container["use_status"].transform);
            m_ui_container["own_num"].text = DocmData.GetEscLabel(38, m_item.m_own.ToString());
        }
        else
        {
            m_btn_tab.SetTab(m_ui_container["buy_use_status"].transform);
            m_ui_container["gem_lb"].text = ItemModel.GetItemNowPrice(m_item.m_id).ToString();
        }

        m_ui_container["change_name_input"].input.OnClick();

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Cleared so that a touch after closing cannot wipe the input.
        first_open = false;
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        yield break;
    }
    #endregion
}
