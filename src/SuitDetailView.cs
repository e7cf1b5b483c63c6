/*
 * Fills a scrollable detail panel for one suit series from the map given to view_open: a title,
 * one row per equipment type, one row per tiered buff and one row per special buff. It then stacks
 * the three sections vertically and refreshes the scroll view. view_init must run first, because
 * it prepares the container widgets and binds the three ObjInstantian pools to their parent
 * transforms. The hero's equipment list, kept as a field, drives the highlighting: worn equipment
 * is colored, and buff tiers light up once enough suit pieces are worn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuitDetailView : WindowBaseView
{
    UIPlayTween play_tween;
    SuitSeriesBrief m_suit_brief = new SuitSeriesBrief();
    List<int> m_hero_equip_list = new List<int>();
    CameraView m_camera = new CameraView();

    ObjInstantian equip_instan = new ObjInstantian();
    ObjInstantian buff_instan = new ObjInstantian();
    ObjInstantian special_buff = new ObjInstantian();

    /// <summary>
    /// Widget names prepared on m_ui_container before any lookup; buff_info_root is also reached
    /// under suit_special_buff_root in view_init.
    /// </summary>
    static string[] needAddWidgetObj = new string[] {
        "suit_title_root",
        "suit_equip_list_root",
        "suit_buff_list_root",
        "suit_special_buff_root",
        "buff_info_root"
    };

    public override void view_init(Hashtable map)
    {
        m_ui_container.Prepare(needAddWidgetObj);
        // May be null, in which case view_close hides the transform directly instead of playing
        // the tween.
        play_tween = m_trans.GetComponent<UIPlayTween>();

        m_camera.Init(m_ui_container["detail_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        equip_instan.Init(m_ui_container["suit_equip_list_root"].transform);
        buff_instan.Init(m_ui_container["suit_buff_list_root"]["buff_reward_list"].transform);
        special_buff.Init(m_ui_container["suit_special_buff_root"]["buff_info_root"].transform);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        // The map must hold "suit_brief" and "hero_equip_list", plus "user_own_list" for
        // SetEquipList; a wrong type makes these casts throw.
        m_suit_brief = (SuitSeriesBrief)map["suit_brief"];
        m_hero_equip_list = (List<int>)map["hero_equip_list"];

        Util.SetActive(m_trans, true);

        SetSuitTitle();
        SetEquipList(map);
        // SetBuffList sizes its background from the bounds of its own rows, so it has to finish
        // before the section stacking below.
        SetBuffList();
        SetSpecialBuffList();

        // Sections are stacked only after they are filled, because each section's height depends
        // on how many rows it received.
        UiUtil.SetWidgetUpDown(m_ui_container["suit_equip_list_root"].transform,
                               m_ui_container["suit_buff_list_root"].transform,
                               10 /*pad*/ , true);
        UiUtil.SetWidgetUpDown(m_ui_container["suit_buff_list_root"].transform,
                               m_ui_container["suit_special_buff_root"].transform,
                               10 /*pad*/ , true);

        // Refreshed last so the scroll view works with the final stacked layout.
        m_camera.UpdateView(true, false, true);

        yield break;
    }

    void SetSuitTitle()
    {
        m_ui_container["suit_title_root"]["suit_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ITEM, m_suit_brief.m_id);
        m_ui_container["suit_title_root"]["suit_name"].text = DocmData.GetSubSeriesName(m_suit_brief.m_id);
    }

    void SetEquipList(Hashtable map)
    {
        List<Transform> ret = new List<Transform>();
        // One row per equipment type, so ret[i] lines up with m_equip_type_list[i].
        equip_instan.Instantiate(m_suit_brief.m_equip_type_list.Count, ref ret, true);
        // Maps equipment type to owned count; a type with no key is shown as owning 0.
        Dictionary<int, int> user_own_list = (Dictionary<int, int>)map["user_own_list"];

        for (int i = 0; i < ret.Count; i++)
        {
            m_ui_container[ret[i]]["equip_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT, m_suit_brief.m_equip_type_list[i]);
            m_ui_container[ret[i]]["equip_name"].text = DocmData.GetEquipmentName(m_suit_brief.m_equip_type_list[i]);

            if (user_own_list.ContainsKey(m_suit_brief.m_equip_type_list[i]))
            {
                m_ui_container[ret[i]]["own_desc"].text = DocmData.GetEscLabel(38, user_own_list[m_suit_brief.m_equip_type_list[i]].ToString());
            }
            else
            {
                m_ui_container[ret[i]]["own_desc"].text = DocmData.GetEscLabel(38, 0.ToString());
            }

            // Looks for the type in the hero's list, so a type the hero wears gets the suit color.
            if (m_hero_equip_list.Contains(m_suit_brief.m_equip_type_list[i]))
            {//该装备在英雄身上
                m_ui_container[ret[i]]["equip_name"].Label_Color = EnumColor.Suit_Buff;
            }
            else
            {
                m_ui_container[ret[i]]["equip_name"].Label_Color = EnumColor.Color_GT_Black1;
            }

            // Each row after the first is placed directly under its predecessor with no padding,
            // chaining the whole list.
            if (i != 0)
            {
                UiUtil.SetWidgetUpDown(m_ui_container[ret[i - 1]].transform,
                                       m_ui_container[ret[i]].transform,
                                       0 /*pad*/, true);
            }
        }
    }

    /// <summary>
    /// Rows are laid out as all m_buff3 entries, then m_buff5, then m_buff7. With counts 2, 1 and 3
    /// there are 6 rows: i 0–1 read m_buff3, i 2 reads m_buff5[0], and i 3–5 read m_buff7[0..2],
    /// each labeled with its tier.
    /// </summary>
    void SetBuffList()
    {
        List<Transform> ret = new List<Transform>();
        int buff3_count = m_suit_brief.m_buff3.buff_list.Count;
        int buff5_count = m_suit_brief.m_buff5.buff_list.Count;
        int buff7_count = m_suit_brief.m_buff7.buff_list.Count;
        buff_instan.Instantiate(buff3_count + buff5_count + buff7_count, ref ret, true);

        // Counts hero list entries whose type belongs to this suit; this count is compared with
        // each row's tier of 3, 5 or 7.
        int equip_own_count = 0;
        for (int m = 0; m < m_hero_equip_list.Count; m++)
        {
            if (m_suit_brief.m_equip_type_list.Contains(m_hero_equip_list[m]))
            {
                equip_own_count++;
            }
        }
        for (int i = 0; i < ret.Count; i++)
        {
            SuitBuffReward temp = new SuitBuffReward();
            int index = 0;
            if (i < buff3_count)
            {
                m_ui_container[ret[i]]["buff_desc"].text = DocmData.GetEscLabel(49301, "3");
                temp = m_suit_brief.m_buff3.buff_list[i];
                index = 3;
            }
            else if (i >= buff3_count && i < buff5_count + buff3_count)
            {
                temp = m_suit_brief.m_buff5.buff_list[i - buff3_count];
                m_ui_container[ret[i]]["buff_desc"].text = DocmData.GetEscLabel(49301, "5");
                index = 5;
            }
            else
            {
                temp = m_suit_brief.m_buff7.buff_list[i - buff3_count - buff5_count];
                m_ui_container[ret[i]]["buff_desc"].text = DocmData.GetEscLabel(49301, "7");
                index = 7;
            }

            // Type 0 shows the raw value; any other type divides by 100 first, so 250 becomes
            // "2.5" before it is passed to label 5.
            string str = temp.m_reward.m_type == 0 ? temp.m_reward.m_val.ToString() : DocmData.GetEscLabel(5, (temp.m_reward.m_val / 100f).ToString());

            // The buff name and the value string are joined with "&" into a single argument for
            // label 119.
            m_ui_container[ret[i]]["reward_desc"].text =
                DocmData.GetEscLabel(119, temp.m_reward.m_name + "&" + str);

            if (i != 0)
            {
                UiUtil.SetWidgetUpDown(m_ui_container[ret[i - 1]].transform,
                                       m_ui_container[ret[i]].transform,
                                       10 /*pad*/ , true);
            }
            // A tier is active once the worn count reaches it; with 5 worn pieces, rows of tier 3
            // and tier 5 are colored and tier 7 rows are not.
            if (equip_own_count >= index)
            {
                m_ui_container[ret[i]]["buff_desc"].Label_Color = EnumColor.Suit_Buff;
                m_ui_container[ret[i]]["reward_desc"].Label_Color = EnumColor.Suit_Buff;
            }
            else
            {
                m_ui_container[ret[i]]["buff_desc"].Label_Color = EnumColor.Color_GT_Black1;
                m_ui_container[ret[i]]["reward_desc"].Label_Color = EnumColor.Color_GT_Black1;
            }
        }

        // The background keeps a fixed width of 542 and takes the measured height of the buff
        // section plus 25, so this runs after all rows are stacked.
        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["suit_buff_list_root"].transform);
        m_ui_container["suit_buff_list_root"]["background"].tex_size = new Vector2(542, bound.size.y + 25);

    }

    /// <summary>
    /// Each pooled row is itself the label, so its text and color are set on the row entry
    /// directly.
    /// </summary>
    void SetSpecialBuffList()
    {
        List<Transform> ret = new List<Transform>();
        special_buff.Instantiate(m_suit_brief.m_special_buff.buff_list.Count, ref ret, true);
        int equip_own_count = 0;
        for (int m = 0; m < m_hero_equip_list.Count; m++)
        {
            if (m_suit_brief.m_equip_type_list.Contains(m_hero_equip_list[m]))
            {
                equip_own_count++;
            }
        }
        for (int i = 0; i < ret.Count; i++)
        {
            SuitBuffReward temp = m_suit_brief.m_special_buff.buff_list[i];
            // The reward value is shown only when the linked research has a level above 0;
            // otherwise a placeholder replaces the value and the row stays uncolored.
            if (ResearchModel.GetLevel(temp.m_relay_research) > 0)
            {
                string str = temp.m_reward.m_type == 0 ? temp.m_reward.m_val.ToString() : DocmData.GetEscLabel(5, (temp.m_reward.m_val / 100f).ToString());
                m_ui_container[ret[i]].text = DocmData.GetEscLabel(49304, DocmData.GetEscLabel(119, temp.m_reward.m_name + "&" + str));

                // Special buffs light up only when 7 or more suit pieces are worn.
                if (equip_own_count >= 7)
                {
                    m_ui_container[ret[i]].Label_Color = EnumColor.Suit_Buff;
                }
                else
                {
                    m_ui_container[ret[i]].Label_Color = EnumColor.Color_GT_Black1;
                }
            }
            else
            {
                m_ui_container[ret[i]].text = DocmData.GetEscLabel(49304, DocmData.GetEscLabel(119, temp.m_reward.m_name + "&????"));
                m_ui_container[ret[i]].Label_Color = EnumColor.Color_GT_Black1;
            }

            if (i != 0)
            {
                UiUtil.SetWidgetUpDown(m_ui_container[ret[i - 1]].transform,
                                       m_ui_container[ret[i]].transform,
                                       0 /*pad*/ , true);
            }
        }
    }
    
    /// <summary>
    /// Reverses the tween when one exists; otherwise the root is hidden at once.
    /// </summary>
    public override IEnumerator view_close(Hashtable map)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            Util.SetActive(m_trans, false);
        }
        yield break;
    }
}
