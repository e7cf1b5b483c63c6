using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller for forging normal equipment: the series list, then the equipment of the chosen
/// series by hero slot, with the quality whose buffs each item shows.
/// </summary>
public class ForgeNormalCtl : WindowBaseCtl
{
    private int m_equip_category = (int)EquipCategory.Equip;
    private int m_select_series_id = -1;
    private int m_cur_equip_pos = (int)EquipmentType.Default;
    private List<EquipmentBrief1> m_equip_brief_list = new List<EquipmentBrief1>();
    private Dictionary<int, int> m_normal_selected_quality_dic = new Dictionary<int, int>();

    public ForgeNormalCtl()
    {
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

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
        if (!int.TryParse(Util.GetParamList(tran.name)[0], out series_id))
        {
            Debug.LogError("param error");
            yield break;
        }
        Hashtable param = new Hashtable();
        param.Add("select_series_id", series_id);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_normal_free_page"), param);
        RenderView(hash_param);
    }

    public IEnumerator action_forge_normal_free_page(Hashtable hash_param)
    {
        m_select_series_id = (int)hash_param["select_series_id"];
        m_normal_selected_quality_dic = new Dictionary<int, int>();
        SetEquipList(hash_param, (int)EquipmentType.Default);
        AddParam(hash_param, "select_series_id", m_select_series_id);
        RenderView(hash_param);
        yield break;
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
        if (index < 0)
        {
            yield break;
        }
        m_normal_selected_quality_dic[equip_id] = quality;
        AddParam(hash_param, "normal_selected_quality_dic", m_normal_selected_quality_dic);
        AddParam(hash_param, "select_equip_brief", m_equip_brief_list[index]);
        AddParam(hash_param, "select_quality_root", tran.parent);
        RenderView(hash_param);
    }
}
