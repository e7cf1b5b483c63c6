/*
 * Fills the jail window from the param its Ctl passes: a title with the tile owner's name, one row
 * per JailBrief, and a notice shown only when the list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrisonView : WindowBaseView
{
    private ObjInstantian m_prison_list = new ObjInstantian();
    private List<Transform> m_prison_tran_list = new List<Transform>();

    public override void view_init(Hashtable hash_param)
    {
        m_ui_container.Prepare(new string[] { "title_desc", "prison_list_root", "no_prisoner_desc" });
        m_prison_list.Init(m_ui_container["prison_list_root"].transform, 110f);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        Util.SetActive(m_trans, true);
        MapTileBase tile = (MapTileBase)hash_param["map_tile_base"];
        List<JailBrief> jail_brief_list = (List<JailBrief>)hash_param["jail_brief_list"];
        m_ui_container["title_desc"].text = DocmData.GetEscLabel(33135, tile.m_owner_name);
        m_ui_container["no_prisoner_desc"].active = jail_brief_list.Count == 0;
        // Instantiate is given the count and the row list by ref, and the loop then indexes that
        // list with the same i as the briefs.
        m_prison_list.Instantiate(jail_brief_list.Count, ref m_prison_tran_list);
        for (int i = 0; i < jail_brief_list.Count; i++)
        {
            JailBrief brief = jail_brief_list[i];
            Transform item = m_prison_tran_list[i];
            // The uid is put into the row name by Util.AddParam, so a click handler can read it
            // back with Util.GetParamList, as RallyWarCtl does with its rows.
            item.name = Util.AddParam(brief.m_uid) + "prison_item";
            m_ui_container[item]["hero_icon"].icon = brief.m_hero_small_icon_name;
            // Label parameters are joined with '&', the level before the name.
            m_ui_container[item]["hero_name_desc"].text = DocmData.GetEscLabel(ESC_TYPE.LABEL, brief.m_hero_level + "&" + brief.m_hero_name);
            m_ui_container[item]["player_name_desc"].text = DocmData.GetEscLabel(76, brief.m_alliance_nickname + "&" + brief.m_playr_name);
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        Util.SetActive(m_trans, false);
        yield break;
    }
}
