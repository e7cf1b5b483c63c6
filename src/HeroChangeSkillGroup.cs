/*
 * Runs the skill reset confirmation window. The controller picks item 213 for skill type 0 and
 * item 297 for any other type, and the view shows that item's icon and description, then either
 * the owned count or the gem price. The buy button asks for confirmation only when the price
 * reaches the GameData reminder threshold, then runs action_buy_use_btn_callback. That callback
 * and the use button both choose a request by skill type and plan id; on error code 0 they close
 * the window and open the hero skill tree page on the matching tab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroResetSkillCtl : WindowBaseCtl
{
    int gem_num = 0;
    Item m_item;
    /// <summary>
    /// 0 means hero skills; any other value is handled as monster skills.
    /// </summary>
    int m_skill_type;
    /// <summary>
    /// 0 selects the HeroModel reset requests; any other value is sent as a plan id to
    /// CombatModeModel.
    /// </summary>
    int m_plan_id;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        ClearParam(hash_param);
        // Unboxing throws if skill_type or plan_id is missing or is not an int.
        m_skill_type = (int)hash_param["skill_type"];
        m_plan_id = (int)hash_param["plan_id"];

        if (m_skill_type == 0)
        {
            m_item = ItemModel.GetItemById(213);
        }
        else
        {
            m_item = ItemModel.GetItemById(297);
        }
        
        AddParam(hash_param, "item", m_item);
        RenderView(hash_param);

        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);

        yield break;
    }

    IEnumerator action_topright_button(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        // Only a price below the threshold skips the reminder; e.g. a price of 50 against a
        // threshold of 100 goes straight to the callback, while a price of 100 shows the reminder.
        if (ItemModel.GetItemNowPrice(m_item.m_id) < GameData.GetConsumeRemind())
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_buy_use_btn_callback"), new Hashtable());
            yield break;
        }

        string call_back = MsgHelper.Action(m_cur_plugin, "action_buy_use_btn_callback");
        string content = DocmData.GetLabel(16023);
        // The reminder broadcasts call_back to run the actual purchase.
        MdUtil.ConsumeRemind(call_back, content, new Hashtable(), string.Empty);
    }

    IEnumerator action_buy_use_btn_callback(Hashtable hash_param)
    {
        MdNetParam mdnp;
        // For plan requests, the second argument is 0 for hero skills and 1 for monster skills,
        // and the current price is passed as the cost.
        if (m_skill_type == 0) //hero skill
        {
            if (m_plan_id == 0)
                mdnp = HeroModel.RequestResetSkill(1, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            else
                mdnp = CombatModeModel.RequestResetHeroPlaneSkill(m_plan_id, 0, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
        }
        else //monster skill
        {
            if (m_plan_id == 0)
                mdnp = HeroModel.RequestResetMonsterSkill(1, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            else
                mdnp = CombatModeModel.RequestResetHeroPlaneSkill(m_plan_id, 1, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
        }

        //send request to server
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        var error_code = NetProtocol.GetErrCode(mdnp, true);

        // On success, closes the window and reopens the skill tree with tab_status set to the
        // skill type; other error codes end the coroutine here.
        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("HeroResetSkill", "action_close"), null);
            var hash_map = new Hashtable();
            hash_map.Add("tab_status", m_skill_type);
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_skill_tree_page"), hash_map);
        }
    }

    /// <summary>
    /// Plan requests pass 0 as the price here, while the HeroModel requests still pass the price,
    /// with first argument 0 in place of 1.
    /// </summary>
    IEnumerator action_use_btn(Hashtable hash_param)
    {
        MdNetParam mdnp;
        if (m_skill_type == 0) //hero skill
        {
            if (m_plan_id == 0)
                mdnp = HeroModel.RequestResetSkill(0, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            else
                mdnp = CombatModeModel.RequestResetHeroPlaneSkill(m_plan_id, 0, 0, m_item.m_id);
        }
        else //monster skill
        {
            if(m_plan_id == 0)
                mdnp = HeroModel.RequestResetMonsterSkill(0, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            else
                mdnp = CombatModeModel.RequestResetHeroPlaneSkill(m_plan_id, 1, 0, m_item.m_id);
        }

        //send request to server
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        var error_code = NetProtocol.GetErrCode(mdnp, true);

        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("HeroResetSkill", "action_close"), null);
            var hash_map = new Hashtable();
            hash_map.Add("tab_status", m_skill_type);
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_skill_tree_page"), hash_map);
        }
    }
}

public class HeroResetSkillView : WindowBaseView
{
    #region Member UI
    UIPlayTween play_tween;
    #endregion
    #region Member
    TabGroup m_btn_tab = new TabGroup();
    Item m_item = null;
    static private string[] needAddWidgetObj = {
        "HeroResetSkill_icon",
        "gem_lb",
        "own_num",
        "HeroResetSkill_desc",
        "HeroResetSkill_have_item",
        "HeroResetSkill_no_item"
    };
    #endregion

    #region Init / Open / Close
    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();

        m_ui_container.Prepare(needAddWidgetObj);

        m_btn_tab.AddTab(m_ui_container["HeroResetSkill_have_item"].transform);
        m_btn_tab.AddTab(m_ui_container["HeroResetSkill_no_item"].transform);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        play_tween.Play(true);

        m_item = (Item)map["item"];
        m_ui_container["HeroResetSkill_icon"].icon = m_item.m_icon_name;
        m_ui_container["HeroResetSkill_desc"].text = m_item.m_desc;

        // The "n0" format adds thousands separators for the current culture, e.g. 1234 shown as
        // "1,234".
        if (m_item.m_own > 0)
        {
            m_btn_tab.SetTab(m_ui_container["HeroResetSkill_have_item"].transform);
            m_ui_container["own_num"].text = DocmData.GetEscLabel(38, m_item.m_own.ToString("n0"));
        }
        else
        {
            m_btn_tab.SetTab(m_ui_container["HeroResetSkill_no_item"].transform);
            m_ui_container["gem_lb"].text = ItemModel.GetItemNowPrice(m_item.m_id).ToString("n0");
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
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

    /// <summary>
    /// Same as view_close: reverses the tween if there is one, otherwise hides the root.
    /// </summary>
    IEnumerator view_topright_button(Hashtable hash_param)
    {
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
