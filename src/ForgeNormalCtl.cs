/*
 * Drives the forging window for normal or monster equipment through actions broadcast to its own
 * plugin. The series list leads to a free page that lists the chosen series' pieces by slot tab,
 * and a tap on a piece opens its details page with four material slots and per-quality buffs. The
 * handlers pass state between them through fields: the chosen series, the slot filter, the listed
 * pieces and the quality shown for each piece id. The details page reads those fields, so a free
 * page must fill m_equip_brief_list before it runs. Each handler adds its values to the hash table
 * and calls RenderView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller for forging normal equipment: the series list, then the equipment of the chosen
/// series by hero slot, with the quality whose buffs each item shows.
/// </summary>
public class ForgeNormalCtl : WindowBaseCtl
{
    /// <summary>
    /// Set by action_open. Monster sends series taps to the sub-series page; any other category
    /// goes to the flat list.
    /// </summary>
    private int m_equip_category = (int)EquipCategory.Equip;
    /// <summary>
    /// -1 means no series is chosen and the series list is showing. action_back_btn tests this
    /// value to decide where back goes.
    /// </summary>
    private int m_select_series_id = -1;
    private int m_cur_equip_pos = (int)EquipmentType.Default;
    /// <summary>
    /// Pieces of the current series, category and slot filter. Quality taps and the details page
    /// look pieces up here by id, so a piece outside the current tab is not found.
    /// </summary>
    private List<EquipmentBrief1> m_equip_brief_list = new List<EquipmentBrief1>();
    /// <summary>
    /// Quality index shown for each equipment id. It is replaced with an empty dictionary whenever
    /// a series page opens, and SetEquipList fills only ids not yet present, so a pick survives tab
    /// switches.
    /// </summary>
    private Dictionary<int, int> m_normal_selected_quality_dic = new Dictionary<int, int>();
    /// <summary>
    /// Fold state of each sub series on the monster page, keyed by sub series id; false means
    /// folded.
    /// </summary>
    private Dictionary<int, bool> m_display_subseries_dic = new Dictionary<int, bool>();

    // The piece on the forging details page: a material in each of its four slots, one slot chosen.
    private const int FORGE_MATERIAL_SLOT_NUM = 4;
    private EquipmentBrief1 m_forge_equip_brief;
    private List<Matter> m_forge_select_mats_list = new List<Matter>();
    /// <summary>
    /// Slot, 0 to 3, that the next material tap overwrites.
    /// </summary>
    private int m_forge_select_mats_index = 0;
    /// <summary>
    /// Quality whose buffs the details page shows; it can differ from the list's pick after a
    /// details quality tap.
    /// </summary>
    private int m_forge_equip_quality_idx = 0;

    public ForgeNormalCtl()
    {
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // When the opener gives no category, Equip is used.
        m_equip_category = hash_param.ContainsKey("equip_category") ? (int)hash_param["equip_category"] : (int)EquipCategory.Equip;
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        // From the equipment list back to the series; from the series back out of the window.
        if (m_select_series_id != -1)
        {
            // With the series cleared, the next back press falls to the else branch and closes the
            // window.
            m_select_series_id = -1;
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_select_series_page"), new Hashtable());
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        }
        yield break;
    }

    public IEnumerator action_forge_select_series_page(Hashtable hash_param)
    {
        m_select_series_id = -1;
        AddParam(hash_param, "series_brief_list", EquipmentModel.GetSeriesBriefList(m_equip_category));
        AddParam(hash_param, "equip_category", m_equip_category);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action__d_series_list_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int series_id;
        // The series id is the first parameter parsed from the tapped item's name; a name that
        // does not parse logs an error and stops.
        if (!int.TryParse(Util.GetParamList(tran.name)[0], out series_id))
        {
            Debug.LogError("param error");
            yield break;
        }
        Hashtable param = new Hashtable();
        param.Add("select_series_id", series_id);
        // The id travels by broadcast, so the page action sets m_select_series_id itself.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, GetFreePageAction()), param);
        RenderView(hash_param);
    }

    private string GetFreePageAction()
    {
        return m_equip_category == (int)EquipCategory.Monster ? "action_forge_monster_free_page" : "action_forge_normal_free_page";
    }

    public IEnumerator action_forge_normal_free_page(Hashtable hash_param)
    {
        m_select_series_id = (int)hash_param["select_series_id"];
        // A fresh dictionary drops the previous series' quality picks, so SetEquipList starts each
        // piece at its most likely quality.
        m_normal_selected_quality_dic = new Dictionary<int, int>();
        // Series pages always open on the all-slots tab.
        SetEquipList(hash_param, (int)EquipmentType.Default);
        AddParam(hash_param, "select_series_id", m_select_series_id);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// The pieces of the series under their sub series (its suits), each folded until shown.
    /// </summary>
    public IEnumerator action_forge_monster_free_page(Hashtable hash_param)
    {
        m_select_series_id = (int)hash_param["select_series_id"];
        m_normal_selected_quality_dic = new Dictionary<int, int>();
        SetEquipList(hash_param, (int)EquipmentType.Default);
        List<SubSeriesBrief> subseries_list = new List<SubSeriesBrief>();
        m_display_subseries_dic = new Dictionary<int, bool>();
        Dictionary<int, List<EquipmentBrief1>> subseries_equip_dic = new Dictionary<int, List<EquipmentBrief1>>();
        // For each sub series in the series brief, this adds its brief, a folded state and the
        // listed pieces whose suit id equals it. For example, sub series 3 and 4 give two groups,
        // and a piece of suit 5 falls in neither.
        foreach (int sub_series_id in EquipmentModel.GetSeriesBrief(m_select_series_id).m_sub_series_list)
        {
            subseries_list.Add(EquipmentModel.GetSubSeriesBrief(m_select_series_id, sub_series_id));
            m_display_subseries_dic[sub_series_id] = false;
            subseries_equip_dic[sub_series_id] = m_equip_brief_list.FindAll(x => x.m_ge.m_suit_id == sub_series_id);
        }
        AddParam(hash_param, "select_series_id", m_select_series_id);
        AddParam(hash_param, "subseries_list", subseries_list);
        AddParam(hash_param, "subseries_equip_dic", subseries_equip_dic);
        AddParam(hash_param, "display_subseries_dic", m_display_subseries_dic);
        // re_pos is true on this first build and false on the fold toggles set in
        // SetSubSeriesDisplay.
        AddParam(hash_param, "re_pos", true);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// "display_btn" / "hide_btn" of "[sub series id]monster_equip_title_item".
    /// </summary>
    public IEnumerator action_display_btn(Hashtable hash_param)
    {
        SetSubSeriesDisplay(hash_param, true);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_hide_btn(Hashtable hash_param)
    {
        SetSubSeriesDisplay(hash_param, false);
        RenderView(hash_param);
        yield break;
    }

    private void SetSubSeriesDisplay(Hashtable hash_param, bool display)
    {
        Transform item = (Transform)hash_param["button"];
        // Walks up from the tapped button to the title item whose name carries the sub series id.
        // If none is found or the id does not parse, the fold state is left alone, but the view
        // still renders.
        while (item != null && !item.name.EndsWith("monster_equip_title_item"))
        {
            item = item.parent;
        }
        int sub_series_id;
        if (item != null && int.TryParse(Util.GetParamList(item.name)[0], out sub_series_id))
        {
            // Setting through the indexer adds an id that is missing instead of throwing.
            m_display_subseries_dic[sub_series_id] = display;
        }
        AddParam(hash_param, "display_subseries_dic", m_display_subseries_dic);
        AddParam(hash_param, "re_pos", false);
    }

    public IEnumerator action_all_tab_btn(Hashtable hash_param)
    {
        SetEquipList(hash_param, (int)EquipmentType.Default);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_head_tab_btn(Hashtable hash_param)
    {
        SetEquipList(hash_param, (int)EquipmentType.Helmet);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_chest_tab_btn(Hashtable hash_param)
    {
        SetEquipList(hash_param, (int)EquipmentType.Uniform);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_leg_tab_btn(Hashtable hash_param)
    {
        SetEquipList(hash_param, (int)EquipmentType.Pants);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_weapon_tab_btn(Hashtable hash_param)
    {
        SetEquipList(hash_param, (int)EquipmentType.Weapon);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_widget_tab_btn(Hashtable hash_param)
    {
        SetEquipList(hash_param, (int)EquipmentType.Widget);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Each piece first shows the quality it is most likely to come out in.
    /// </summary>
    private void SetEquipList(Hashtable hash_param, int pos)
    {
        m_cur_equip_pos = pos;
        // The pieces are queried by series, category and slot. m_max_chance_index is used only for
        // ids without a pick, so a piece set to quality 2 on the all tab still shows 2 on the head
        // tab.
        m_equip_brief_list = EquipmentModel.GetEquipBriefList(m_select_series_id, m_equip_category, pos);
        foreach (EquipmentBrief1 eb in m_equip_brief_list)
        {
            if (!m_normal_selected_quality_dic.ContainsKey(eb.m_ge.m_id))
            {
                m_normal_selected_quality_dic[eb.m_ge.m_id] = eb.m_max_chance_index;
            }
        }
        AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
        AddParam(hash_param, "equip_brief_list", m_equip_brief_list);
        AddParam(hash_param, "normal_selected_quality_dic", m_normal_selected_quality_dic);
    }

    /// <summary>
    /// "[quality]normal_equip_item_quality_btn" under the quality root of "[id]normal_equip_item".
    /// </summary>
    public IEnumerator action__d_normal_equip_item_quality_btn(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        Transform item = tran;
        // The button's own name ends in "_quality_btn", so the loop passes it and stops at the
        // nearest "[id]normal_equip_item" ancestor. The quality comes from the button's name and
        // the equipment id from that ancestor's name.
        while (item != null && !item.name.EndsWith("normal_equip_item"))
        {
            item = item.parent;
        }
        int quality;
        int equip_id;
        if (item == null || !int.TryParse(Util.GetParamList(tran.name)[0], out quality) || !int.TryParse(Util.GetParamList(item.name)[0], out equip_id))
        {
            Debug.LogError("param error");
            yield break;
        }
        int index = m_equip_brief_list.FindIndex(x => x.m_ge.m_id == equip_id);
        // A piece that is not in the current list is ignored, and nothing renders.
        if (index < 0)
        {
            yield break;
        }
        m_normal_selected_quality_dic[equip_id] = quality;
        AddParam(hash_param, "normal_selected_quality_dic", m_normal_selected_quality_dic);
        AddParam(hash_param, "select_equip_brief", m_equip_brief_list[index]);
        // The tapped button's parent, the quality root, is sent along with the piece so the view
        // knows which item the choice belongs to.
        AddParam(hash_param, "select_quality_root", tran.parent);
        RenderView(hash_param);
    }

    /// <summary>
    /// A tap on "[id]normal_equip_item" opens the piece's forging details.
    /// </summary>
    public IEnumerator action__d_normal_equip_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int equip_id;
        if (!int.TryParse(Util.GetParamList(tran.name)[0], out equip_id))
        {
            Debug.LogError("param error");
            yield break;
        }
        Hashtable param = new Hashtable();
        param.Add("equip_id", equip_id);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_forging_details_page"), param);
    }

    /// <summary>
    /// The piece with the quality the list showed and the materials it asks for in its slots; while
    /// the forge is busy, the running forge.
    /// </summary>
    public IEnumerator action_forge_forging_details_page(Hashtable hash_param)
    {
        // The id is looked up in the list the free page filled; if it is not found, the details
        // page does not open.
        int index = m_equip_brief_list.FindIndex(x => x.m_ge.m_id == (int)hash_param["equip_id"]);
        if (index < 0)
        {
            yield break;
        }
        m_forge_equip_brief = m_equip_brief_list[index];
        // This lookup succeeds for any listed piece, because SetEquipList adds every listed id to
        // the dictionary.
        m_forge_equip_quality_idx = m_normal_selected_quality_dic[m_forge_equip_brief.m_ge.m_id];
        m_forge_select_mats_index = 0;
        // The piece's own materials are copied, so slot edits leave the brief unchanged. The list
        // is padded up to four with the matter returned for id -1: two materials give real slots 0
        // and 1, and slots 2 and 3 hold that matter.
        m_forge_select_mats_list = new List<Matter>(m_forge_equip_brief.m_mat_list);
        while (m_forge_select_mats_list.Count < FORGE_MATERIAL_SLOT_NUM)
        {
            m_forge_select_mats_list.Add(MatterModel.GetMatterById((int)MATTER_TYPE.MATERIAL, -1));
        }
        // Any running EQUIPMENT_FORGE action marks the page as busy, and only the first such
        // action is passed on.
        List<ActionDetail> forging_action_list = ActionModel.GetActionDetailList((int)ACTION_TYPE.EQUIPMENT_FORGE, 0);
        AddParam(hash_param, "is_forging", forging_action_list.Count > 0);
        if (forging_action_list.Count > 0)
        {
            AddParam(hash_param, "forging_action", forging_action_list[0]);
        }
        AddParam(hash_param, "forge_equip_type", m_equip_category);
        AddParam(hash_param, "forge_game_equip", m_forge_equip_brief.m_ge);
        AddParam(hash_param, "forge_select_mats_index", m_forge_select_mats_index);
        AddParam(hash_param, "forge_select_mats_list", m_forge_select_mats_list);
        AddParam(hash_param, "forge_equip_quality_idx", m_forge_equip_quality_idx);
        // The buffs are indexed by the chosen quality, so m_buff_dic must have an entry for that
        // index.
        AddParam(hash_param, "forge_equip_buff_dic", m_forge_equip_brief.m_buff_dic[m_forge_equip_quality_idx]);
        AddParam(hash_param, "forge_chance_list", m_forge_equip_brief.m_forge_chance_list);
        AddParam(hash_param, "own_selected_mat_list", MatterModel.GetMatterList((int)MATTER_TYPE.MATERIAL));
        AddParam(hash_param, "forge_equip_cost", m_forge_equip_brief.m_equip_cost);
        RenderView(hash_param);
    }

    /// <summary>
    /// Back from the details to the list of the series; the view also sends it when a forge ends.
    /// </summary>
    public IEnumerator action_forging_details_page_back_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        // Reopens the same series' free page, which resets the quality picks and the all-slots
        // tab.
        param.Add("select_series_id", m_select_series_id);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, GetFreePageAction()), param);
        yield break;
    }

    /// <summary>
    /// "[slot]forge_material_info": the slot the owned materials below fill.
    /// </summary>
    public IEnumerator action__d_forge_material_info(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int slot;
        if (!int.TryParse(Util.GetParamList(tran.name)[0], out slot))
        {
            Debug.LogError("param error");
            yield break;
        }
        // The slot is kept as parsed. Names are expected to carry 0 to 3, because a material tap
        // writes this index into the four-entry list.
        m_forge_select_mats_index = slot;
        AddParam(hash_param, "own_selected_mat_list", MatterModel.GetMatterList((int)MATTER_TYPE.MATERIAL));
        AddParam(hash_param, "forge_select_mats_index", m_forge_select_mats_index);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// "[matter id]material_item" goes into the chosen slot while some of it is left over.
    /// </summary>
    public IEnumerator action__d_material_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int matter_id;
        if (!int.TryParse(Util.GetParamList(tran.name)[0], out matter_id))
        {
            Debug.LogError("param error");
            yield break;
        }
        Matter matter = MatterModel.GetMatterById((int)MATTER_TYPE.MATERIAL, matter_id);
        // A matter is placed only while the owned count exceeds the number of slots already
        // holding it. Owning 2 with 2 slots filled stops, while owning 3 allows a third. The slot
        // being replaced counts as well, so re-picking the same matter needs one spare.
        if (matter.m_num <= m_forge_select_mats_list.FindAll(x => x.m_id == matter_id).Count)
        {
            yield break;
        }
        m_forge_select_mats_list[m_forge_select_mats_index] = matter;
        AddParam(hash_param, "forge_select_mats_list", m_forge_select_mats_list);
        // Cost and chances are sent again as the brief holds them; the new materials do not change
        // them here.
        AddParam(hash_param, "forge_equip_cost", m_forge_equip_brief.m_equip_cost);
        AddParam(hash_param, "forge_chance_list", m_forge_equip_brief.m_forge_chance_list);
        RenderView(hash_param);
    }

    /// <summary>
    /// "[quality]details_equip_quality_btn" shows that quality's buffs.
    /// </summary>
    public IEnumerator action__d_details_equip_quality_btn(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int quality;
        if (!int.TryParse(Util.GetParamList(tran.name)[0], out quality))
        {
            Debug.LogError("param error");
            yield break;
        }
        // Only the shown buffs change; the quality picked on the list page stays as it was.
        m_forge_equip_quality_idx = quality;
        AddParam(hash_param, "forge_equip_quality_idx", m_forge_equip_quality_idx);
        AddParam(hash_param, "forge_equip_buff_dic", m_forge_equip_brief.m_buff_dic[m_forge_equip_quality_idx]);
        RenderView(hash_param);
    }

    public IEnumerator action_normal_equip_help_btn(Hashtable hash_param)
    {
        Hashtable help_param = new Hashtable();
        help_param.Add("src_type", (int)HELP_INFO_SRC_TYPE.FORGE_NORMAL);
        // Help is opened by broadcasting to the HelpInfo plugin with this page's source type.
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), help_param);
        yield break;
    }

    public IEnumerator action_preview_buff_btn(Hashtable hash_param)
    {
        // Only re-renders, using the parameters as they arrived.
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_buff_info_close_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Back from buying resources (Resource's resource_callback): the cost against the new gold.
    /// </summary>
    public IEnumerator action_add_resource_callback(Hashtable hash_param)
    {
        // Sends the unchanged cost again so the view redraws it after the purchase.
        AddParam(hash_param, "forge_equip_cost", m_forge_equip_brief.m_equip_cost);
        RenderView(hash_param);
        yield break;
    }
}
