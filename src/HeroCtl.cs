/*
 * Runs the hero window. The static Init maps refresh events for name, icon, experience, skill
 * points, the equipment package and server player updates onto this window's actions. Each
 * action_* coroutine reads data from the model classes, writes it into the hash parameters and
 * calls RenderView, or broadcasts another window's action_open through MsgManager. Three fields
 * are shared across actions: m_hero_detail says whose hero is shown, m_cur_plan_id picks between
 * HeroSkillModel (0) and per-plan CombatModeModel data, and m_skill_tree_tab picks hero (0) or
 * monster skills. action_open sets this state, so it must run before the other actions. Network
 * actions wait on NetProtocol.SyncRequest and continue only when the error code is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every action_* method is a coroutine that takes the broadcast parameter table. Most finish with
/// yield break after a single render or broadcast.
/// </summary>
public class HeroCtl : WindowBaseCtl
{//Hero control:hero window control ,most logic can find in this file.
    private int item_id = 0;
    private int gem_num = 0;
    /// <summary>
    /// View mode taken from the "status" open parameter, with 0 as the default. The skill tree page
    /// also sets it to 3, but only action_open writes it back into the parameters.
    /// </summary>
    private int m_status = 0;
    /// <summary>
    /// 0 means skill data comes from HeroSkillModel. Any other value is a plan id passed to
    /// CombatModeModel. It changes in action_open and after a successful plan switch.
    /// </summary>
    private int m_cur_plan_id = 0;
    /// <summary>
    /// True only when the window was opened with status 3 and a plan_id. The skill tree back button
    /// then closes the whole window instead of returning to the hero page.
    /// </summary>
    private bool m_tree_win_close = false;
    /// <summary>
    /// 0 selects hero skills and any other value selects monster skills. It decides which model
    /// query the tech item, skill point refresh and reset actions use.
    /// </summary>
    private int m_skill_tree_tab = 0;
    /// <summary>
    /// Starts as an empty PlayerDetail, so the plan id read at the start of action_open comes from
    /// this object on the first open. Its m_user_id is compared with UserData.GetUserId() to tell
    /// the player's own hero from another player's.
    /// </summary>
    private PlayerDetail m_hero_detail = new PlayerDetail();
    private HeroPlanDetail m_hero_plan_detail = new HeroPlanDetail();
    private HeroSkillDetail m_hero_skill_detail = new HeroSkillDetail();
    /// <summary>
    /// Indexed by equipment position minus one, so position 1 is element 0.
    /// </summary>
    private List<HeroEquip> m_hero_equip_list = new List<HeroEquip>();
    
    /// <summary>
    /// -1 means no plan has been picked. The plan list item stores the chosen id here and
    /// action_confirm_switch_hero_plan reads it.
    /// </summary>
    int m_switch_plan_id = -1;

    /// <summary>
    /// Inits the message listener.
    /// </summary>
    public static void Init()
    {
        // Registers six listeners, each mapping a broadcast event onto a Hero action. It must run
        // before these events are raised, or they never reach this window.
        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_name_changed"),
            MsgHelper.Action("Hero","action_refresh_hero_name"), false);

        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_icon_changed"),
            MsgHelper.Action("Hero", "action_refresh_hero_icon"), false);

        MsgManager.AddListener(MsgHelper.Action("refresh", "action_hero_exp_update"),
            MsgHelper.Action("Hero", "action_refresh_exp_progress"), false);

        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_skill_point"),
            MsgHelper.Action("Hero", "action_refresh_skill_point"),false);

        MsgManager.AddListener(MsgHelper.Action("system", "equipment_pacakge_changed"),
            MsgHelper.Action("Hero", "action_refresh_hero_equips"), false);

        // Server player updates go to action_refresh_hero_status, which does nothing while another
        // player's hero is shown.
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_player_update"),
            MsgHelper.Action("Hero", "action_refresh_hero_status"), false);
    }

    /// <summary>
    /// Action open.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    public override IEnumerator action_open(Hashtable hash_param)
    {
        // The base open runs to completion before any state here is reset or the view is rendered.
        yield return StartCoroutine(base.action_open(hash_param));
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        // m_status and m_tree_win_close are reset on every open so values from the previous open
        // do not carry over. A missing "status" key means status 0.
        m_status = 0;
        // The plan id is taken from the hero detail held before this call. For status 0 it is
        // read again below once hero_detail is replaced. Status 3 can then override it with plan_id.
        m_cur_plan_id = m_hero_detail.m_hero_plan_id;
        m_tree_win_close = false;
        if (hash_param.ContainsKey("status"))
        {
            m_status = (int)hash_param["status"];
        }
        // Status 0 shows the hero page. A caller-supplied hero_detail, possibly another player's,
        // takes precedence over the player's own detail. The equipment list and plan detail are
        // reloaded to match.
        if (m_status == 0)
        {
            if (hash_param.ContainsKey("hero_detail"))
            {
                m_hero_detail = (PlayerDetail)hash_param["hero_detail"];
                m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
            }
            else
            {
                m_hero_detail = PlayerModel.GetSelfPlayerDetail();
                m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
            }
            m_hero_plan_detail = CombatModeModel.GetHeroPlanDetail();
            m_cur_plan_id = m_hero_detail.m_hero_plan_id;
        }
        else if (m_status == 1)
        {
            // Statuses 1 to 3 keep the previously loaded hero and only forward their own keys to
            // the renderer: pos for status 1, re_pos for 2 and 3.
            if (hash_param.ContainsKey("pos"))
            {
                int pos = (int)hash_param["pos"];
                AddParam(hash_param, "pos", pos);
            }
        }
        else if (m_status == 2)
        {
            if (hash_param.ContainsKey("re_pos"))
            {
                bool re_pos = (bool)hash_param["re_pos"];
                AddParam(hash_param, "re_pos", re_pos);
            }
        }
        else if (m_status == 3)
        {

            if (hash_param.ContainsKey("re_pos"))
            {
                bool re_pos = (bool)hash_param["re_pos"];
                AddParam(hash_param, "re_pos", re_pos);
            }

            // With a plan_id, the skill tree shows that plan's skills. Its back button then closes
            // the window rather than returning to the hero page.
            if (hash_param.ContainsKey("plan_id"))
            {
                m_cur_plan_id = (int)hash_param["plan_id"];
                m_tree_win_close = true;
            }
        }
        // The status is written after the branches, so RenderView always receives the final value,
        // including the default 0.
        AddParam(hash_param, "status", m_status);
        RenderView(hash_param);
    }

    /// <summary>
    /// Action close.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    public override IEnumerator action_close(Hashtable hash_param)
    {
        // Closing and the back button both clear the parameters and re-render.
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action back button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_back_btn(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action hero page.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_hero_page(Hashtable hash_param)
    {
        // Sends the cached fields without reloading them. Callers that need fresh data reload the
        // fields before broadcasting this action.
        AddParam(hash_param, "hero_detail", m_hero_detail);
        AddParam(hash_param, "hero_equip_list", m_hero_equip_list);
        AddParam(hash_param, "hero_plan_detail", m_hero_plan_detail);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action iap button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_iap_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("IapPromote", "action_open"),null);
        yield break;
    }

    /// <summary>
    /// Action hero select equipment page.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_hero_select_equipment_page(Hashtable hash_param)
    {
        // Only the owner of the shown hero can open the equipment selection page. For any other
        // hero, nothing is rendered.
        if (m_hero_detail.m_user_id != UserData.GetUserId())
        {
            yield break;
        }
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action _ d equipment item.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action__d_equipment_item(Hashtable hash_param)
    {
        // pos is 1-based. It comes from the "pos" key, or else from the first value
        // Util.GetParamList takes from the clicked button's name. For example, pos 3 reads
        // m_hero_equip_list[2]; pos 0 or a value above the list size throws.
        int pos = 0;
        if (hash_param.ContainsKey("pos"))
        {
            pos = (int)hash_param["pos"];
        }
        else
        {
            Transform button = (Transform)hash_param["button"];
            pos = int.Parse(Util.GetParamList(button.transform.name)[0]);
        }
        	
        // For another player's hero, only a slot with status 0 opens ForgeOthersEquipBrief. The
        // method returns in every case, so the checks below apply only to the player's own hero.
        if (m_hero_detail.m_user_id != UserData.GetUserId())
        {	
            HeroEquip hero_equip = m_hero_equip_list[pos - 1];
			
            if(hero_equip.m_equip_pos.m_status == 0)
            {
                Hashtable param = new Hashtable();
                param.Add("hero_svr_equip",hero_equip.m_svr_equip);
                MsgManager.Broadcast(MsgHelper.Action("ForgeOthersEquipBrief", "action_open"),param);
            }
            yield break;
        }

        // Hero statuses 2 to 5 block equipping. Status 2 shows error 10204 and statuses 3, 4 and 5
        // show error 10203.
        if (m_hero_detail.m_hero_status == 4 || m_hero_detail.m_hero_status == 5 ||
            2 == m_hero_detail.m_hero_status || 3 == m_hero_detail.m_hero_status)
        {
            if (2 == m_hero_detail.m_hero_status)
            {
                SetErrorWindow(DocmData.GetErrorDesc(10204));
            }
            else
            {
                SetErrorWindow(DocmData.GetErrorDesc(10203));
            }
            yield break;
        }

        // Equipping needs a building of function 8 at a level above 0; otherwise error 10145 is
        // shown.
        if (BuildingModel.GetMaxLevelByFunction(8) <= 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10145));
            yield break;
        }
        
        HeroEquip he = m_hero_equip_list[pos - 1];
        // Slot status 2 shows error 10125, statuses 0 and 1 continue to the package check, and any
        // other status does nothing.
        switch (he.m_equip_pos.m_status)
        {
            case 2:
                SetErrorWindow(DocmData.GetErrorDesc(10125));
                yield break;
            case 0:
            case 1:
                List<SvrEquipment> m_svr_equip_list = EquipmentModel.GetEquipPackageList(pos);
                // With an empty package for this position, a one-button dialog opens and its OK
                // leads to action_ok_forge. Otherwise HeroSelectEquip opens with the position, the
                // hero's plan id, and a callback to action_refresh_hero_equips.
                if (m_svr_equip_list.Count <= 0)
                {
                    Hashtable info_param = new Hashtable();
                    info_param.Add("button_num", 1);
                    info_param.Add("title", DocmData.GetLabel(49291));
                    info_param.Add("content", DocmData.GetLabel(49292));
                    info_param.Add("center_btn_lb", DocmData.GetLabel(49293));
                    info_param.Add("ok_callback", MsgHelper.Action(m_cur_plugin, "action_ok_forge"));
                    MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), info_param);
                }
                else
                {
                    Hashtable param = new Hashtable();
                    param.Add("pos", pos);
                    param.Add("plan_id", m_hero_detail.m_hero_plan_id);
                    param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_hero_equips"));
                    MsgManager.Broadcast(MsgHelper.Action("HeroSelectEquip", "action_open"), param);
                }
                break;
        }
        yield break;
    }

    /// <summary>
    /// Action yes and develop equipment.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_ok_forge(Hashtable hash_param)
    {
        // Opens the quest guide with type 147, then closes this window through its own
        // action_close.
        Hashtable hash_table = new Hashtable();
        hash_table.Add("quest_guide_type",147);
        MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_open"), hash_table);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    /// <summary>
    /// Action hero buy experience page.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_hero_buy_experience_page(Hashtable hash_param)
    {
        // Always reloads the player's own detail, so this page shows the own hero even if another
        // player's hero was shown before.
        List<Item> exp_item_list = HeroModel.GetHeroExpItemList();
        m_hero_detail = PlayerModel.GetSelfPlayerDetail();
        if (hash_param.ContainsKey("re_pos"))
        {
            bool re_pos = (bool)hash_param["re_pos"];
            AddParam(hash_param, "re_pos", re_pos);
        }
        AddParam(hash_param, "item_list", exp_item_list);
        AddParam(hash_param, "hero_detail", m_hero_detail);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action hero skill tree page.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_hero_skill_tree_page(Hashtable hash_param)
    {
        // Marks the skill tree as the current view. The skill lists come from the selected plan,
        // or from HeroSkillModel when m_cur_plan_id is 0.
        m_status = 3;
        List<HeroSkillBrief> skill_brief;
        List<HeroSkillBrief> monster_skill_brief;
        if (m_cur_plan_id == 0)
        {
             skill_brief = HeroSkillModel.GetHeroSkillBriefList();
             monster_skill_brief = HeroSkillModel.GetMonsterSkillBriefList();
        }
        else
        {
             skill_brief = CombatModeModel.GetHeroSkillBriefListByPlanId(m_cur_plan_id);
             monster_skill_brief = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_cur_plan_id);
        }

        ClearParam(hash_param);
        // A supplied tab_status wins. Otherwise tab 0 is chosen when hero skills have points left,
        // or when monster skills have none or the monster list is empty. Example: hero 0 points
        // and monster 2 points gives tab 1; hero 1 point gives tab 0 whatever the monster points
        // are.
        if (hash_param.ContainsKey("tab_status"))
        {
            m_skill_tree_tab = (int)hash_param["tab_status"];
        }
        else if ((skill_brief.Count > 0 && skill_brief[0].m_remain_point > 0) ||
            monster_skill_brief.Count <= 0 || monster_skill_brief[0].m_remain_point <= 0)
        {
            m_skill_tree_tab = 0;
        }
        else
        {
            m_skill_tree_tab = 1;
        }
        
        AddParam(hash_param, "tab_status", m_skill_tree_tab);

        // Remaining-point keys are added only for non-empty lists, so the renderer gets no key at
        // all for an empty list.
        if(skill_brief.Count > 0)
        {
            AddParam(hash_param, "skill_remain_point", skill_brief[0].m_remain_point);
        }

        if(hash_param.ContainsKey("re_pos"))
        {
            AddParam(hash_param, "re_pos", (bool)hash_param["re_pos"]);
        }
        if(monster_skill_brief.Count > 0)
        {
            AddParam(hash_param, "monster_remain_point", monster_skill_brief[0].m_remain_point);
        }

        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action skill tab button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_skill_tab_btn(Hashtable hash_param)
    {
        List<HeroSkillBrief> hero_skill_brief;
        if (m_cur_plan_id == 0)
        {
            hero_skill_brief = HeroSkillModel.GetHeroSkillBriefList();
        }
        else
        {
            hero_skill_brief = CombatModeModel.GetHeroSkillBriefListByPlanId(m_cur_plan_id);
        }
        // Setting tab 0 here makes later tech item clicks, resets and skill point refreshes query
        // hero skills.
        m_skill_tree_tab = 0;
        if (hash_param.ContainsKey("re_pos"))
        {
            bool re_pos = (bool)hash_param["re_pos"];
            AddParam(hash_param, "re_pos", re_pos);
        }
        AddParam(hash_param, "hero_skill_brief", hero_skill_brief);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action monster skill tab button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_monster_skill_tab_btn(Hashtable hash_param)
    {
        List<HeroSkillBrief> monster_skill_brief;
        if (m_cur_plan_id == 0)
        {
            monster_skill_brief = HeroSkillModel.GetMonsterSkillBriefList();
        }
        else
        {
            monster_skill_brief = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_cur_plan_id);
        }

        // Same flow as the hero tab, with tab 1. The monster list is passed under the same
        // "hero_skill_brief" key.
        m_skill_tree_tab = 1;
        if (hash_param.ContainsKey("re_pos"))
        {
            bool re_pos = (bool)hash_param["re_pos"];
            AddParam(hash_param, "re_pos", re_pos);
        }
        AddParam(hash_param, "hero_skill_brief", monster_skill_brief);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action skill point button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_skill_point_btn(Hashtable hash_param)
    {
        // Reaches the skill tree page through a broadcast with null parameters instead of calling
        // it directly.
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_skill_tree_page"),null);
        yield break;
    }

    /// <summary>
    /// Action _ d tech item.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action__d_tech_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        // This local hides the item_id field and is parsed from the first value taken from the
        // button name.
        int item_id = int.Parse(Util.GetParamList(button.transform.name)[0]);

        HeroSkillDetail skill_detail = new HeroSkillDetail();
        // The current tab and plan pick one of four sources: hero or monster skills, each from
        // HeroSkillModel or from the plan.
        if (m_skill_tree_tab == 0) {
            if (m_cur_plan_id == 0)
            {
                skill_detail = HeroSkillModel.GetHeroSkillDetail(item_id);
            }
            else
            {
                skill_detail = CombatModeModel.GetPlanHeroSkillDetail(m_cur_plan_id, item_id);
            }
        } else {
            if (m_cur_plan_id == 0)
            {
                skill_detail = HeroSkillModel.GetMonsterSkillDetail(item_id);
            }
            else
            {
                skill_detail = CombatModeModel.GetPlanMonsterSkillDetail(m_cur_plan_id, item_id);
            }
        }

        // HeroSkillAdd gets the same tab and plan id, so the skill it adds to matches the detail
        // shown here.
        Hashtable hash_map = new Hashtable();
        hash_map.Add("skill_type", m_skill_tree_tab);
        hash_map.Add("skill_detail", skill_detail);
        hash_map.Add("plan_id", m_cur_plan_id);
        MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_open"), hash_map);
        yield break;
    }

    /// <summary>
    /// Action reset skill button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_reset_skill_btn(Hashtable hash_param)
    {
        // The reset window is told which tab and which plan to reset.
        Hashtable hash_map = new Hashtable();
        hash_map.Add("skill_type", m_skill_tree_tab);
        hash_map.Add("plan_id", m_cur_plan_id);
        MsgManager.Broadcast(MsgHelper.Action("HeroResetSkill", "action_open"), hash_map);
        
        yield break;
    }

    /// <summary>
    /// Action skill tree back button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_skill_tree_back_btn(Hashtable hash_param)
    {
        // If the window was opened for a plan's skill tree, back closes it. Otherwise the own
        // hero's state is reloaded and the hero page is broadcast, and that page adds hero_detail
        // itself from the refreshed field.
        if (m_tree_win_close ) {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"),null);
        } else {
            Hashtable hash_map = new Hashtable();
            m_hero_detail = PlayerModel.GetSelfPlayerDetail();
            m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
            m_hero_plan_detail = CombatModeModel.GetHeroPlanDetail();
            AddParam(hash_param, "hero_detail", m_hero_detail);
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), hash_map);
        }
        yield break;
    }

    /// <summary>
    /// Action buy exp back button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_buy_exp_back_btn(Hashtable hash_param)
    {
        // Reloads the detail and equipment list but not the plan detail, so the hero page keeps
        // the cached plan data.
        Hashtable hash_map = new Hashtable();
        m_hero_detail = PlayerModel.GetSelfPlayerDetail();
        m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
        AddParam(hash_param, "hero_detail", m_hero_detail);
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), hash_map);
        yield break;
    }

    /// <summary>
    /// Action select equip back button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_select_equip_back_btn(Hashtable hash_param)
    {
        // No reload: the hero page shows the cached fields.
        Hashtable hash_map = new Hashtable();
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), hash_map);
        yield break;
    }

    /// <summary>
    /// Action hero buff info button to hero buff Window.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_hero_buff_info_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("HeroBuff", "action_open"), null);
        yield break;
    }

    /// <summary>
    /// Action hero buff Add button to experience Window.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_add_exp_btn(Hashtable hash_param)
    {
        // Reaches the experience page through a broadcast with null parameters, so no re_pos is
        // forwarded.
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_buy_experience_page"), null);
        yield break;
    }

    /// <summary>
    /// Action refresh hero equips.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_refresh_hero_equips(Hashtable hash_param)
    {
        // Used as the HeroSelectEquip callback and for equipment package events. It always reloads
        // the player's own hero.
        m_hero_detail = PlayerModel.GetSelfPlayerDetail();
        m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
        AddParam(hash_param, "hero_detail", m_hero_detail);
        AddParam(hash_param, "hero_equip_list", m_hero_equip_list);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action refresh exp progress.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_refresh_exp_progress(Hashtable hash_param)
    {
        // All three fields are refreshed, but only hero_detail is passed to the renderer.
        m_hero_detail = PlayerModel.GetSelfPlayerDetail();
        m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
        m_hero_plan_detail = CombatModeModel.GetHeroPlanDetail();
        AddParam(hash_param, "hero_detail", m_hero_detail);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action refresh skill point.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_refresh_skill_point(Hashtable hash_param)
    {
        // The sender must supply id, show_id and is_unlock; a missing key makes the unboxing cast
        // throw. The brief is fetched with the current tab and plan, and -1 is passed through as
        // given.
        int id = (int)hash_param["id"];
        int show_id = (int)hash_param["show_id"];
        bool is_unlock = (bool)hash_param["is_unlock"];
        HeroSkillBrief hero_skill_brief;
        if (m_cur_plan_id == 0)
        {
            hero_skill_brief = HeroSkillModel.GetSkillBrief(id, show_id, m_skill_tree_tab, -1);
        }
        else
        {
            hero_skill_brief = CombatModeModel.GetPlanSkillBrief(m_cur_plan_id, id, show_id, m_skill_tree_tab, -1);
        }
        AddParam(hash_param, "hero_skill_brief", hero_skill_brief);
        AddParam(hash_param, "is_unlock", is_unlock);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action refresh hero name.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_refresh_hero_name(Hashtable hash_param)
    {
        m_hero_detail = PlayerModel.GetSelfPlayerDetail();
        m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
        AddParam(hash_param, "hero_detail", m_hero_detail);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Action refresh hero icon.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_refresh_hero_icon(Hashtable hash_param)
    {
        // While another player's hero is shown, that hero's cached detail is rendered. Otherwise
        // the fresh own detail is rendered. The m_hero_detail field is not replaced in either
        // case.
        PlayerDetail hero_detail = PlayerModel.GetSelfPlayerDetail();
        if (m_hero_detail.m_user_id != hero_detail.m_user_id)
        {
            AddParam(hash_param, "hero_detail", m_hero_detail);
        }
        else
        {
            AddParam(hash_param, "hero_detail", hero_detail);
        }
        m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
        RenderView(hash_param);
        yield break;
    }


	/// <summary>
	/// Action refresh hero status.
	/// </summary>
	/// <returns>IEnumerator.</returns>
	/// <param name="hash_param">Hash parameter.</param>
	IEnumerator action_refresh_hero_status(Hashtable hash_param)
	{
		// Ignores status updates while another player's hero is shown, because refreshHeroStatus
		// would swap in the player's own hero.
		if (m_hero_detail.m_user_id != UserData.GetUserId()) {
			yield break;
		}

		refreshHeroStatus();
		RenderView(hash_param);
		yield break;
	}

    /// <summary>
    /// Action use button.使用道具 物品
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_use_btn(Hashtable hash_param)
    {
        // The item id is the first value taken from the name of the button's great-grandparent. If
        // nothing is found, the method stops without a request.
        Transform button = (Transform)hash_param["button"];
        List<string> name_list = Util.GetParamList(button.parent.parent.parent.name);
        if (name_list.Count <= 0)
        {
            yield break;
        }
        int item_id = int.Parse(name_list[0]);
		// Waits for the use request. On success, the experience page re-renders with re_pos false.
		MdNetParam mdnp = ItemModel.ItemUse(item_id, (long)-1, -1, 0,0);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int error_code = NetProtocol.GetErrCode(mdnp, true);
        if (error_code == 0)
        {
            Hashtable hash_map = new Hashtable();
            hash_map.Add("re_pos", false);
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_buy_experience_page"),hash_map);
        }
    }

    /// <summary>
    /// Action buy use button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        List<string> name_list = Util.GetParamList(button.parent.parent.parent.name);
        if (name_list.Count <= 0)
        {
            yield break;
        }
        int item_id = int.Parse(name_list[0]);

        // Items priced below the consume-remind threshold skip confirmation. Example: with a
        // threshold of 100, a price of 50 goes straight to the callback and a price of 100 asks
        // first.
        if (ItemModel.GetItemNowPrice(item_id) < GameData.GetConsumeRemind())
		{
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_buy_use_btn_callback"), map);
            yield break;
        }

        // MdUtil.ConsumeRemind receives the callback action and the item id, so confirming ends in
        // action_buy_use_btn_callback as well.
        string call_back = MsgHelper.Action("Hero", "action_buy_use_btn_callback");
        string content = DocmData.GetLabel(16023);
        {
            Hashtable map = new Hashtable();
            map.Add("item_id", item_id);
            MdUtil.ConsumeRemind(call_back, content, map);
            yield return false;
        }
    }

    /// <summary>
    /// Action buy use button callback.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_buy_use_btn_callback(Hashtable hash_param)
    {
        // A missing item_id leaves 0. The price is read again at this point and not carried over
        // from the button action.
        int item_id = 0;
        if (hash_param.Contains("item_id"))
		{
            item_id = (int)hash_param["item_id"];
        }

		MdNetParam mdnp = ItemModel.ItemBuyUse(item_id, ItemModel.GetItemNowPrice(item_id), (long)-1, -1, 0, 0);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int error_code = NetProtocol.GetErrCode(mdnp, true);
        if (error_code == 0)
        {
            Hashtable hash_map = new Hashtable();
            hash_map.Add("re_pos", false);
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_buy_experience_page"),hash_map);
        }
        
    }

    IEnumerator action_setting_btn(Hashtable hash_param)
    {
        // Opens the player info window.
        MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"), null);
        yield return true;
    }

    /// <summary>
    /// Action question button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_question_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        // The question and help buttons both open HelpInfo and differ only in the src_type value,
        // 44 here and 11 below.
        hash_table.Add("src_type", 44);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }

    /// <summary>
    /// Action help button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_help_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", 11);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }

    // Action gem button 
    IEnumerator action_gem_btn(Hashtable hash_param)
    {
        // Opens the Iap window with no parameters.
        MsgManager.Broadcast(MsgHelper.Action("Iap", "action_open"), null);
        yield break;
    }

    // Action hero big icon click 
    IEnumerator action_hero_big_icon_root(Hashtable hash_param)
    {
        // The hero change window opens only for the player's own hero when its status is not 2 to
        // 5.
        if (m_hero_detail.m_user_id != UserData.GetUserId() || 
            m_hero_detail.m_hero_status == 4 ||
            m_hero_detail.m_hero_status == 5 ||
            2 == m_hero_detail.m_hero_status ||
            3 == m_hero_detail.m_hero_status)
        {
            yield break;
        }
        MsgManager.Broadcast(MsgHelper.Action("HeroChange", "action_open"), null);
        yield break;
    }

    /// <summary>
    /// Shows error text in the shared Error window. status defaults to 0.
    /// </summary>
    void SetErrorWindow(string content, int status = 0)
    {
        Hashtable param = new Hashtable();
        param.Add("status", status);
        param.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
    }

    /// <summary>
    /// Action add energy button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    public IEnumerator action_add_energy_btn(Hashtable hash_param)
    {
        Hashtable map = new Hashtable();
        // Gives HeroAddEnergy the hero page action as its call_back.
        map.Add("call_back", MsgHelper.Action("Hero", "action_hero_page"));
        MsgManager.Broadcast(MsgHelper.Action("HeroAddEnergy", "action_open"), map);

        yield break;
    }

    /// <summary>
    /// Action position at map of captor, shown in the captured description.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    public IEnumerator action_captured_by_position_desc(Hashtable hash_param)
    {
        // Only for hero statuses 3, 4 and 5: the captor's position id is turned into map
        // coordinates, every window is closed, and the world map opens on the captor's sid at that
        // spot.
        if (m_hero_detail.m_hero_status == 3 ||
            m_hero_detail.m_hero_status == 4 ||
            m_hero_detail.m_hero_status == 5)
        {
            Coord coord = CityModel.IdToCoord(m_hero_detail.m_hero_captor_brief.m_pos_id);
            MdUtil.CloseAllWindow();
            MdUtil.SwitchToWorldMap(m_hero_detail.m_hero_captor_brief.m_sid, coord.m_x, coord.m_y);
        }
        yield break;
    }

    /// <summary>
    /// Action mail capturer button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    public IEnumerator action_mail_capturer_btn(Hashtable hash_param) {
        List<string> address_list = new List<string>();
        // The mail goes to the captor's name only, and can_addr_edit false keeps the address
        // fixed.
        address_list.Add(m_hero_detail.m_hero_captor_brief.m_playr_name);
        Hashtable hash_table = new Hashtable();
        hash_table.Add("can_addr_edit", false);
        hash_table.Add("address_list", address_list);
        hash_table.Add("type", MAIL_SEND_TYPE.PLAYER_TO_PLAYERS);
        MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), hash_table);
        yield break;
    }

    /// <summary>
    /// Action position at map of captor.
    /// </summary>
    /// <returns></returns>
    public IEnumerator action_rescue_btn(Hashtable hash_param) {
        // Same map jump as the capture description but without a status check. Afterwards this
        // window's own close action is broadcast as well.
        Coord coord = CityModel.IdToCoord(m_hero_detail.m_hero_captor_brief.m_pos_id);
        MdUtil.CloseAllWindow();
        MdUtil.SwitchToWorldMap(m_hero_detail.m_hero_captor_brief.m_sid, coord.m_x, coord.m_y);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

        yield break;
    }

    /// <summary>
    /// Action revive button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    public IEnumerator action_revive_btn(Hashtable hash_param) {
        // On a failed request nothing changes. On success, the state is reloaded and the hero page
        // is broadcast.
        MdNetParam mdnp = PlayerModel.RequestReviveSelfHero();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        if (err_code != 0) {
            yield break;
        }
		refreshHeroStatus();
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_hero_page"), new Hashtable());
    }

	/// <summary>
	/// Refreshs the hero status.
	/// </summary>
	void refreshHeroStatus() {
		// Always loads the player's own hero, replacing any other player's hero that was shown.
		m_hero_detail = PlayerModel.GetSelfPlayerDetail();
		m_hero_equip_list = HeroModel.GetHeroEquipList(m_hero_detail);
		m_hero_plan_detail = CombatModeModel.GetHeroPlanDetail();
	}

    /// <summary>
    /// Action list expand head button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    IEnumerator action_list_expand_head_btn(Hashtable hash_param) {
        // Expanding and collapsing the list only re-render with the incoming parameters.
        RenderView(hash_param);

        yield break;
    }

    /// <summary>
    /// Action list collapse head button.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    IEnumerator action_list_collapse_head_btn(Hashtable hash_param) {
        RenderView(hash_param);

        yield break;
    }

    /// <summary>
    /// Action list bottom button, opens the combat mode window.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    IEnumerator action_list_bottom_btn(Hashtable hash_param) {

        // This window is closed before the CombatMode window is opened.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"),null);
        MsgManager.Broadcast(MsgHelper.Action("CombatMode", "action_open"),null);

        yield break;
    }

    /// <summary>
    /// Action plan list item.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action__d_plan_list_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        // The plan id is the first value taken from the clicked item's name.
        int plan_id = int.Parse(Util.GetParamList(button.transform.name)[0]);
        
        // Choosing the plan already in use does nothing.
        if (plan_id == m_hero_plan_detail.m_cur_plan_id) {
            yield break;
        }

        // Ids up to the number of plan briefs can be switched to. Example: with 3 briefs, id 2
        // switches and id 4 shows the one-button info dialog.
        if (plan_id <= m_hero_plan_detail.m_plan_brief_list.Count)
        {
            m_switch_plan_id = plan_id;
            // If the target plan has soul equipment that matters, a two-button dialog asks first
            // and its left button confirms. Otherwise the switch is confirmed at once.
            if (CombatModeModel.IsPlanHasUsefulSoulEquip(plan_id)) {
                Hashtable err_param = new Hashtable();
                err_param.Add("status", 0);
                err_param.Add("content", DocmData.GetLabel(47257));
                err_param.Add("button_num", 2);
                err_param.Add("left_btn_lb", DocmData.GetLabel(47258));
                err_param.Add("right_btn_lb", DocmData.GetLabel(47259));
                err_param.Add("left_callback", MsgHelper.Action(m_cur_plugin, "action_confirm_switch_hero_plan"));
                MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
            } else {
                MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_confirm_switch_hero_plan"), null);
            }
        }
        else
        {
            Hashtable info_param = new Hashtable();
            info_param.Add("button_num", 1);
            info_param.Add("title", DocmData.GetLabel(47255));
            info_param.Add("content", DocmData.GetLabel(47256));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), info_param);
        }
    }

    /// <summary>
    /// Action go increase mode number.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="hash_param">Hash parameter.</param>
    IEnumerator action_go_increase_mode_num(Hashtable hash_param)
    {
        // Looks up the research locked behind buff 207 and opens the quest guide (type 103) with
        // that research id. All windows are closed afterwards.
        int research_id = CombatModeModel.GetLockingResearchIdByBuffId(207);
        Hashtable hash_table = new Hashtable();
        hash_table.Add("quest_guide_type",103);
        hash_table.Add("id",research_id);
        MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_open"), hash_table);
        MdUtil.CloseAllWindow();
        yield break;
    }
	
	/// <summary>
	/// Action confirm  switch hero plan .
	/// </summary>
	/// <returns>IEnumerator.</returns>
	/// <param name="hash_param">Hash parameter.</param>
	IEnumerator action_confirm_switch_hero_plan(Hashtable hash_param)
	{
        // Does nothing until a plan item has set m_switch_plan_id.
        if (m_switch_plan_id != -1) {
            MdNetParam mdnp = CombatModeModel.RequestChangeHeroPlane(m_switch_plan_id);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            int err_code = NetProtocol.GetErrCode(mdnp, true);
            if (err_code != 0) {
                yield break;
            }
            // m_cur_plan_id changes only after the server accepts the switch. The hero page is
            // then broadcast with an empty table.
            m_cur_plan_id = m_switch_plan_id;
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_hero_page"), new Hashtable());
        }
    }
}
