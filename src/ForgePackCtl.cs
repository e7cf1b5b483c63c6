/*
 * Runs the equipment bag window. action_open stores the opener's status, callback and piece. The
 * bag page lists server pieces by slot tab, and a tapped piece goes by broadcast to its details
 * page. m_cur_equip_pos and m_svr_equip carry the tab and the shown piece between handlers, so
 * returning from details restores the same tab. The crystal and get windows receive the details
 * page action as their callback, which reloads the piece when they return. Closing broadcasts the
 * opener's callback once and then clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller for the equipment pack: "status" 0 opens the bag by slot tab, 1 the details of
/// "svr_equip"; the details page opens the crystal inlay, removal and suit windows.
/// </summary>
public class ForgePackCtl : WindowBaseCtl
{
    private int m_cur_equip_pos = (int)FORGE_PACK_EQUIP_POS.ALL;
    private SvrEquipment m_svr_equip = new SvrEquipment();
    /// <summary>
    /// Action broadcast on close; null or empty sends nothing.
    /// </summary>
    private string m_callback;

    public ForgePackCtl()
    {
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // A missing status means 0, the bag.
        int status = hash_param.ContainsKey("status") ? (int)hash_param["status"] : 0;
        m_callback = hash_param.ContainsKey("callback") ? (string)hash_param["callback"] : null;
        // Without svr_equip, the piece from an earlier opening stays in place.
        if (hash_param.ContainsKey("svr_equip"))
        {
            m_svr_equip = (SvrEquipment)hash_param["svr_equip"];
        }
        // Every opening starts on the all tab.
        m_cur_equip_pos = (int)FORGE_PACK_EQUIP_POS.ALL;
        AddParam(hash_param, "page_status", status);
        AddParam(hash_param, "svr_equip", m_svr_equip);
        AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        if (!string.IsNullOrEmpty(m_callback))
        {
            MsgManager.Broadcast(m_callback, new Hashtable());
        }
        // Cleared after use, so a later close without a new callback broadcasts nothing.
        m_callback = null;
        RenderView(hash_param);
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_forge_pack_page(Hashtable hash_param)
    {
        if (hash_param.ContainsKey("cur_equip_pos"))
        {
            // The details back button passes the tab along; other callers keep the current tab.
            m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        }
        AddParam(hash_param, "svr_equip_list", GetEquipList(m_cur_equip_pos));
        AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
        AddParam(hash_param, "equip_gride_limit", EquipmentModel.GetEquipGridLimit());
        AddParam(hash_param, "equip_gride_cost", EquipmentModel.GetUnlockGridCostGem());
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_all_tab_btn(Hashtable hash_param)
    {
        SetTab(hash_param, (int)FORGE_PACK_EQUIP_POS.ALL);
        yield break;
    }

    public IEnumerator action_head_tab_btn(Hashtable hash_param)
    {
        SetTab(hash_param, (int)FORGE_PACK_EQUIP_POS.HEAD);
        yield break;
    }

    public IEnumerator action_chest_tab_btn(Hashtable hash_param)
    {
        SetTab(hash_param, (int)FORGE_PACK_EQUIP_POS.CHEST);
        yield break;
    }

    public IEnumerator action_leg_tab_btn(Hashtable hash_param)
    {
        SetTab(hash_param, (int)FORGE_PACK_EQUIP_POS.LEG);
        yield break;
    }

    public IEnumerator action_weapon_tab_btn(Hashtable hash_param)
    {
        SetTab(hash_param, (int)FORGE_PACK_EQUIP_POS.WEAPON);
        yield break;
    }

    public IEnumerator action_widget_tab_btn(Hashtable hash_param)
    {
        SetTab(hash_param, (int)FORGE_PACK_EQUIP_POS.WIDGET);
        yield break;
    }

    private void SetTab(Hashtable hash_param, int pos)
    {
        m_cur_equip_pos = pos;
        AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
        AddParam(hash_param, "svr_equip_list", GetEquipList(m_cur_equip_pos));
        RenderView(hash_param);
    }

    /// <summary>
    /// The bag: every piece on the "all" tab, else the pieces of that hero slot.
    /// </summary>
    private List<SvrEquipment> GetEquipList(int pos)
    {
        // A single slot is passed to GetEquipPackageList as a FORGE_PACK_EQUIP_POS value. The all
        // tab instead concatenates each EQUIP_POS value from HEAD up to, but not including, END,
        // in that order.
        if (pos != (int)FORGE_PACK_EQUIP_POS.ALL)
        {
            return EquipmentModel.GetEquipPackageList(pos);
        }
        List<SvrEquipment> list = new List<SvrEquipment>();
        for (int i = (int)EQUIP_POS.HEAD; i < (int)EQUIP_POS.END; i++)
        {
            list.AddRange(EquipmentModel.GetEquipPackageList(i));
        }
        return list;
    }

    public IEnumerator action__d_equip_pack_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        long svr_equip_id;
        // An id that does not parse, or an id of -1, is ignored without opening details.
        if (!long.TryParse(Util.GetParamList(tran.name)[0], out svr_equip_id) || svr_equip_id == -1)
        {
            yield break;
        }
        Hashtable param = new Hashtable();
        param.Add("svr_equip", EquipmentModel.GetSvrEquipment(svr_equip_id));
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_page"), param);
    }

    public IEnumerator action_forge_equip_details_page(Hashtable hash_param)
    {
        if (hash_param.ContainsKey("svr_equip"))
        {
            m_svr_equip = (SvrEquipment)hash_param["svr_equip"];
        }
        // The piece may have changed (a crystal in or out) or run out since it was shown.
        if (!EquipmentModel.CheckSvrEquipValid(m_svr_equip.m_svr_equip_id))
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_back_btn"), new Hashtable());
            yield break;
        }
        // The model's current copy replaces the stored piece, so changes made in the crystal
        // windows are shown.
        m_svr_equip = EquipmentModel.GetSvrEquipment(m_svr_equip.m_svr_equip_id);
        AddParam(hash_param, "svr_equip", m_svr_equip);
        RenderView(hash_param);
    }

    public IEnumerator action_forge_equip_details_back_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("cur_equip_pos", m_cur_equip_pos);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_pack_page"), param);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_inlay_crystal_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("svr_equip", m_svr_equip);
        // The inlay window takes the slot under "slot_pos", while the removal window below takes
        // it under "slot_index".
        param.Add("slot_pos", GetSlotIndex(hash_param));
        // The crystal window broadcasts this action when it is done, which reloads and revalidates
        // the piece.
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_page"));
        MsgManager.Broadcast(MsgHelper.Action("ForgeHeroInlaySelectCrystal", "action_open"), param);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_move_crystal_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("svr_equip", m_svr_equip);
        param.Add("slot_index", GetSlotIndex(hash_param));
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_page"));
        MsgManager.Broadcast(MsgHelper.Action("ForgeRemoveCrystal", "action_open"), param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Crystals of a worn piece stay while the hero is away or dead.
    /// </summary>
    public IEnumerator action_cant_remove_btn(Hashtable hash_param)
    {
        int hero_status = (int)PlayerModel.GetSelfPlayerDetail().m_hero_status;
        Hashtable param = new Hashtable();
        param.Add("status", 0);
        // A hero status of 2 picks error 10204; any other status picks 10203.
        param.Add("content", DocmData.GetErrorDesc(hero_status == 2 ? 10204 : 10203));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
        yield break;
    }

    public IEnumerator action_get_crystal_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("chest_type", 3);
        // The same reload callback brings the details page up to date after the get window.
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_page"));
        MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_suit_detail_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("suit_id", m_svr_equip.m_ge.m_suit_id);
        MsgManager.Broadcast(MsgHelper.Action("SuitDetail", "action_open"), param);
        yield break;
    }

    /// <summary>
    /// The slot of a crystal button: "[i]slot_crystal_info" above its status node.
    /// </summary>
    private int GetSlotIndex(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        // Walks up from the button to the ancestor named with the slot. If there is no such
        // ancestor, or the id does not parse, the slot is 0, because TryParse writes 0 on failure.
        while (tran != null && !tran.name.EndsWith("slot_crystal_info"))
        {
            tran = tran.parent;
        }
        int slot = 0;
        if (tran != null)
        {
            int.TryParse(Util.GetParamList(tran.name)[0], out slot);
        }
        return slot;
    }
}
