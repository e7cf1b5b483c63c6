/*
 * Drives the three march pages through a TabGroup. Each page action (view_select_*_page) reloads
 * the march param and that page's data from the controller's hashtable and then redraws the page.
 * Button actions edit the troop and resource lists in place and then redraw the "chosen/limit"
 * counters. view_init must run before any page action, because it prepares the names, registers
 * the tabs and sets up the troop row pool. m_march_param is a struct, so field assignments stay in
 * this view, while edits to its lists reach whoever holds the same lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The march pages: hero and knight, troops, resources. The troops and resources chosen here go
/// straight into the march param's lists, which the controller shares and sends.
/// </summary>
public class MarchSelectView : WindowBaseView
{
    private TabGroup m_page_tab_group = new TabGroup();
    private ObjInstantian m_troop_list = new ObjInstantian();
    private List<Transform> m_troop_tran_list = new List<Transform>();
    /// <summary>
    /// Troop types on offer. Row i of the troop list shows entry i, and "troop_idx" indexes this
    /// list.
    /// </summary>
    private List<TroopBrief> m_brief_list = new List<TroopBrief>();
    private MarchSelectParam m_march_param;
    /// <summary>
    /// Cap on the total of all chosen troops, shown after the slash in troop_num_desc.
    /// </summary>
    private long m_max_troop_num = 0;
    /// <summary>
    /// Resources on offer, with m_own holding the amount owned. Row i of the resource page is found
    /// by index i.
    /// </summary>
    private List<Resource> m_resource_brief_list = new List<Resource>();
    /// <summary>
    /// Cap on the sum of all chosen resources.
    /// </summary>
    private long m_resource_limit = 0;

    public override void view_init(Hashtable hash_param)
    {
        m_ui_container.Prepare(new string[] { "select_hero_page", "select_troops_page", "select_resources_page", "troop_list_root", "troop_num_desc", "hero_select_box_btn", "next_btn", "back_btn" });
        m_page_tab_group.AddTab(m_ui_container["select_hero_page"].transform);
        m_page_tab_group.AddTab(m_ui_container["select_troops_page"].transform);
        m_page_tab_group.AddTab(m_ui_container["select_resources_page"].transform);
        m_troop_list.Init(m_ui_container["troop_list_root"].transform, 100f);
    }

    /// <summary>
    /// The controller names the first page; its action fills it.
    /// </summary>
    public override IEnumerator view_open(Hashtable hash_param)
    {
        Util.SetActive(m_trans, true);
        MsgManager.Broadcast(MsgHelper.Action("MarchSelect", (string)hash_param["first_page"]), null);
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        Util.SetActive(m_trans, false);
        yield break;
    }

    private void view_close_btn(Hashtable hash_param)
    {
        Util.SetActive(m_trans, false);
    }

    private void view_select_hero_page(Hashtable hash_param)
    {
        m_page_tab_group.SetTab(m_ui_container["select_hero_page"].transform);
        // This takes the controller's current param, so the troop and resource lists edited later
        // are the controller's own.
        m_march_param = (MarchSelectParam)hash_param["march_param"];
        PlayerDetail hero_info = (PlayerDetail)hash_param["hero_info"];
        m_ui_container["select_hero_page"]["hero_name_desc"].text = hero_info.m_user_name;
        m_ui_container["hero_select_box_btn"]["hero_icon"].icon = hero_info.m_hero_icon_name;
        SetHeroBox();
        SetPageButton(hash_param);
    }

    private void view_select_box_btn(Hashtable hash_param)
    {
        m_march_param.m_knight_id = (int)hash_param["knight_id"];
    }

    private void view_hero_select_box_btn(Hashtable hash_param)
    {
        m_march_param = (MarchSelectParam)hash_param["march_param"];
        m_max_troop_num = (long)hash_param["max_troop_num"];
        SetHeroBox();
        SetTroopNum();
    }

    private void view_select_troops_page(Hashtable hash_param)
    {
        m_page_tab_group.SetTab(m_ui_container["select_troops_page"].transform);
        m_brief_list = (List<TroopBrief>)hash_param["brief_list"];
        m_march_param = (MarchSelectParam)hash_param["march_param"];
        m_max_troop_num = (long)hash_param["max_troop_num"];
        m_ui_container["hero_select_box_btn"]["hero_icon"].icon = ((PlayerDetail)hash_param["hero_info"]).m_hero_icon_name;
        // Only a transport or a supply march is handed the most it may carry.
        m_ui_container["select_troops_page"]["load_max_desc"].active = hash_param.ContainsKey("load_max_num");
        if (hash_param.ContainsKey("load_max_num"))
        {
            // Convert.ToInt64 accepts a boxed int or long, where a (long) unboxing cast would
            // throw on an int.
            m_ui_container["select_troops_page"]["load_max_desc"].text = Util.LongValueToCommaString(System.Convert.ToInt64(hash_param["load_max_num"]));
        }
        SetHeroBox();
        SetTroopList();
        SetPageButton(hash_param);
    }

    private void view_refresh_hero_icon(Hashtable hash_param)
    {
        // The hero icon is rebuilt from an avatar id instead of a PlayerDetail.
        m_ui_container["hero_select_box_btn"]["hero_icon"].icon = DataUtil.GetIconName(ICON_TYPE.AVATAR, (int)hash_param["hero_icon_id"]);
    }

    /// <summary>
    /// Takes the quick choice of troops, or drops every troop when some are chosen already.
    /// </summary>
    private void view_quick_select_btn(Hashtable hash_param)
    {
        m_march_param = (MarchSelectParam)hash_param["march_param"];
        if (m_march_param.m_troop_list.Count > 0)
        {
            m_march_param.m_troop_list.Clear();
        }
        else
        {
            m_march_param.m_troop_list.AddRange(MarchSelectModel.QuickChooseMarchTroops());
        }
        SetHeroBox();
        SetTroopList();
    }

    /// <summary>
    /// Sends as many of this troop as owned, up to the room the other troops leave.
    /// </summary>
    private void view_troop_fit_btn(Hashtable hash_param)
    {
        int troop_idx = (int)hash_param["troop_idx"];
        TroopBrief brief = m_brief_list[troop_idx];
        List<TroopSize> troop_list = m_march_param.m_troop_list;
        // The troop's own entry is dropped first, so its old count does not use up the room it is
        // about to fill.
        troop_list.RemoveAll(x => x.m_id == brief.m_id);
        long others = 0;
        for (int i = 0; i < troop_list.Count; i++)
        {
            others += troop_list[i].m_num;
        }
        // Example: cap 1000, others 700, owned 500 gives room 300 and num = min(500, 300) = 300.
        // If the others total 1200, Max clamps the room to 0, so the troop is left out entirely.
        int num = (int)System.Math.Min(brief.m_own, System.Math.Max(0, m_max_troop_num - others));
        if (num > 0)
        {
            TroopSize troop = new TroopSize();
            troop.m_id = brief.m_id;
            troop.m_name = brief.m_name;
            troop.m_num = num;
            troop.m_icon_name = brief.m_icon_name;
            troop.m_display_order = brief.m_display_order;
            // Display looks entries up by id, so adding at the end does not change the row order.
            troop_list.Add(troop);
        }
        SetTroopList();
    }

    private void view_refresh_troop_capacity(Hashtable hash_param)
    {
        m_max_troop_num = (long)hash_param["max_troop_num"];
        SetTroopNum();
    }

    private void view_select_resources_page(Hashtable hash_param)
    {
        m_page_tab_group.SetTab(m_ui_container["select_resources_page"].transform);
        m_march_param = (MarchSelectParam)hash_param["march_param"];
        m_resource_brief_list = (List<Resource>)hash_param["resource_list"];
        m_resource_limit = (long)hash_param["resource_limit"];
        // Unboxing casts need the exact types: "march_time" must be a boxed int and "tax_rate" a
        // boxed float.
        m_ui_container["select_resources_page"]["march_time_desc"].text = Util.SecToHMS((int)hash_param["march_time"]);
        m_ui_container["select_resources_page"]["tax_desc"].text = (float)hash_param["tax_rate"] + "%";
        for (int i = 0; i < m_resource_brief_list.Count; i++)
        {
            // Rows are found by index-prefixed names, so the order of the resource list must match
            // the rows in the page.
            UITransform row = m_ui_container["select_resources_page"][Util.AddParam(i) + "resource_item"];
            row["own_desc"].text = Util.LongValueToCommaString(m_resource_brief_list[i].m_own);
            // Assigning with = replaces any earlier callback, so reopening the page does not stack
            // handlers.
            row["input"].inputCallBack = ResourceInputCallBack;
        }
        SetResourceNum();
        SetPageButton(hash_param);
    }

    /// <summary>
    /// Takes as much of this resource as the limit leaves beside the others, no more than owned.
    /// </summary>
    private void view_resource_max_btn(Hashtable hash_param)
    {
        Resource brief = m_resource_brief_list[(int)hash_param["resource_idx"]];
        // Example: limit 10000, others chosen 6000, owned 5000 gives min(5000, 4000) = 4000. If
        // the others already reach the limit, the amount becomes 0 and SetResource removes the
        // entry.
        SetResource(brief.m_id, System.Math.Min(brief.m_own, System.Math.Max(0, m_resource_limit - GetResourceNum(brief.m_id))));
    }

    /// <summary>
    /// A typed amount is taken as it is, so one over the limit is refused on sending.
    /// </summary>
    private void ResourceInputCallBack()
    {
        // The row index is the first parameter of the input's parent name, which is
        // "(i)resource_item".
        int resource_idx = int.Parse(Util.GetParamList(UIInput.current.transform.parent.name)[0]);
        // A negative typed amount clamps to 0, which removes the entry.
        SetResource(m_resource_brief_list[resource_idx].m_id, System.Math.Max(0, Util.CommaStringToLongValue(UIInput.current.value)));
    }

    /// <summary>
    /// The march param's resource list holds one entry per chosen resource, its amount in m_own.
    /// </summary>
    private void SetResource(int resource_id, long num)
    {
        // Removing before adding keeps at most one entry per id, and an amount of 0 leaves no
        // entry at all.
        m_march_param.m_resource_list.RemoveAll(x => x.m_id == resource_id);
        if (num > 0)
        {
            Resource resource = new Resource();
            resource.m_id = resource_id;
            resource.m_own = num;
            m_march_param.m_resource_list.Add(resource);
        }
        // The redraw rewrites every input, including the one just typed into, in comma format.
        SetResourceNum();
    }

    /// <summary>
    /// The amount chosen of every resource but the one given.
    /// </summary>
    private long GetResourceNum(int except_id)
    {
        // Passing an id that no entry has gives the plain total, which is how SetResourceNum uses
        // -1.
        long num = 0;
        foreach (Resource resource in m_march_param.m_resource_list)
        {
            if (resource.m_id != except_id)
            {
                num += resource.m_own;
            }
        }
        return num;
    }

    private void SetResourceNum()
    {
        for (int i = 0; i < m_resource_brief_list.Count; i++)
        {
            int resource_id = m_resource_brief_list[i].m_id;
            UITransform row = m_ui_container["select_resources_page"][Util.AddParam(i) + "resource_item"];
            row["input"].input.value = Util.LongValueToCommaString(m_march_param.m_resource_list.Find(x => x.m_id == resource_id).m_own);
        }
        // The footer shows "total chosen/limit".
        m_ui_container["select_resources_page"]["resource_num_desc"].text = Util.LongValueToCommaString(GetResourceNum(-1)) + "/" + Util.LongValueToCommaString(m_resource_limit);
    }

    private void SetTroopList()
    {
        // The row pool is resized to one row per troop type.
        m_troop_list.Instantiate(m_brief_list.Count, ref m_troop_tran_list);
        for (int i = 0; i < m_brief_list.Count; i++)
        {
            TroopBrief brief = m_brief_list[i];
            Transform row = m_troop_tran_list[i];
            row.name = Util.AddParam(i) + Util.AddParam(brief.m_id) + "troop_item";
            int num = 0;
            // The fit button keeps one entry per id. If several entries share an id, the last one
            // wins.
            foreach (TroopSize troop in m_march_param.m_troop_list)
            {
                if (troop.m_id == brief.m_id)
                {
                    num = troop.m_num;
                }
            }
            m_ui_container[row]["item_icon"].icon = brief.m_icon_name;
            m_ui_container[row]["troop_name_desc"].text = brief.m_name;
            // Each row shows "chosen/owned" for its troop.
            m_ui_container[row]["troop_num_desc"].text = Util.LongValueToCommaString(num) + "/" + Util.LongValueToCommaString(brief.m_own);
            m_ui_container[row]["troop_fit_btn"].active = true;
        }
        SetTroopNum();
    }

    private void SetTroopNum()
    {
        long num = 0;
        // The null test covers a default struct, whose list is null. That can happen when the
        // capacity refresh arrives before any page has loaded the param.
        for (int i = 0; m_march_param.m_troop_list != null && i < m_march_param.m_troop_list.Count; i++)
        {
            num += m_march_param.m_troop_list[i].m_num;
        }
        m_ui_container["troop_num_desc"].text = Util.LongValueToCommaString(num) + "/" + Util.LongValueToCommaString(m_max_troop_num);
    }

    private void SetHeroBox()
    {
        m_ui_container["hero_select_box_btn"]["selected"].active = m_march_param.m_has_hero;
    }

    private void SetPageButton(Hashtable hash_param)
    {
        // On the last page, "is_end_page" swaps the next label for the march label.
        m_ui_container["next_btn"]["next_desc"].active = !(bool)hash_param["is_end_page"];
        m_ui_container["next_btn"]["march_desc"].active = (bool)hash_param["is_end_page"];
    }
}
