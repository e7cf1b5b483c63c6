using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The march pages: hero and knight, troops, resources. The troops chosen here go straight into the
/// march param's troop list, which the controller shares and sends.
/// </summary>
public class MarchSelectView : WindowBaseView
{
    private TabGroup m_page_tab_group = new TabGroup();
    private ObjInstantian m_troop_list = new ObjInstantian();
    private List<Transform> m_troop_tran_list = new List<Transform>();
    private List<TroopBrief> m_brief_list = new List<TroopBrief>();
    private MarchSelectParam m_march_param;
    private long m_max_troop_num = 0;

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
        m_march_param = (MarchSelectParam)hash_param["march_param"];
        PlayerDetail hero_info = (PlayerDetail)hash_param["hero_info"];
        m_ui_container["select_hero_page"]["hero_name_desc"].text = hero_info.m_user_name;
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
        SetHeroBox();
        SetTroopList();
        SetPageButton(hash_param);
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
        troop_list.RemoveAll(x => x.m_id == brief.m_id);
        long others = 0;
        for (int i = 0; i < troop_list.Count; i++)
        {
            others += troop_list[i].m_num;
        }
        int num = (int)System.Math.Min(brief.m_own, System.Math.Max(0, m_max_troop_num - others));
        if (num > 0)
        {
            TroopSize troop = new TroopSize();
            troop.m_id = brief.m_id;
            troop.m_name = brief.m_name;
            troop.m_num = num;
            troop.m_icon_name = brief.m_icon_name;
            troop.m_display_order = brief.m_display_order;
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
        List<Resource> resource_list = (List<Resource>)hash_param["resource_list"];
        m_ui_container["select_resources_page"]["resource_limit_desc"].text = Util.LongValueToCommaString((long)hash_param["resource_limit"]);
        m_ui_container["select_resources_page"]["march_time_desc"].text = Util.SecToHMS((int)hash_param["march_time"]);
        for (int i = 0; i < resource_list.Count; i++)
        {
            m_ui_container["select_resources_page"][Util.AddParam(i) + "resource_item"]["own_desc"].text = Util.LongValueToCommaString(resource_list[i].m_own);
        }
        SetPageButton(hash_param);
    }

    private void SetTroopList()
    {
        m_troop_list.Instantiate(m_brief_list.Count, ref m_troop_tran_list);
        for (int i = 0; i < m_brief_list.Count; i++)
        {
            TroopBrief brief = m_brief_list[i];
            Transform row = m_troop_tran_list[i];
            row.name = Util.AddParam(i) + Util.AddParam(brief.m_id) + "troop_item";
            int num = 0;
            foreach (TroopSize troop in m_march_param.m_troop_list)
            {
                if (troop.m_id == brief.m_id)
                {
                    num = troop.m_num;
                }
            }
            m_ui_container[row]["item_icon"].icon = brief.m_icon_name;
            m_ui_container[row]["troop_name_desc"].text = brief.m_name;
            m_ui_container[row]["troop_num_desc"].text = Util.LongValueToCommaString(num) + "/" + Util.LongValueToCommaString(brief.m_own);
            m_ui_container[row]["troop_fit_btn"].active = true;
        }
        SetTroopNum();
    }

    private void SetTroopNum()
    {
        long num = 0;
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
        m_ui_container["next_btn"]["next_desc"].active = !(bool)hash_param["is_end_page"];
        m_ui_container["next_btn"]["march_desc"].active = (bool)hash_param["is_end_page"];
    }
}
