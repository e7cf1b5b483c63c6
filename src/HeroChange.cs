/*
 * Runs a hero-picker window: view_open reads the item, icon list, in-use hero id and selected hero
 * id from the map, picks one of three button tabs, plays the selected hero's animation in the
 * large sprite, builds one horizontal list entry per icon and scrolls to the selected one.
 * Clicking an entry and dragging the large sprite both go through SetSelectedIcon and
 * SetBtnStatus, which share m_last_select_index and m_cur_display_idx. HeroIconDrag sums drag
 * deltas between press and release and, for a mostly horizontal swipe of more than 10 units, calls
 * a callback that broadcasts action_drag_big_icon with the neighbouring entry's transform instead
 * of changing the selection itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroChangeView : WindowBaseView
{
    #region Member UI
    UIPlayTween play_tween;
    #endregion
    #region Member
    TabGroup m_btn_tab = new TabGroup();
    InstantianObjList m_hero_icon_list_obj = new InstantianObjList();
    Item m_item = null;
    List<SelectIconItem> m_icon_list = null;
    /// <summary>
    /// Suffix that SetIconItemValue appends to each list entry's object name.
    /// </summary>
    string m_icon_name_str = "Herochange_hero_list_item";
    List<Transform> m_item_trans_list = new List<Transform>();
    int m_last_select_index;
    int m_cur_display_idx;
    int m_cur_select_id = -1; //实时更新的当前选中的英雄id
    /// <summary>
    /// Holds a hero id despite the name; it is compared against SelectIconItem.m_id everywhere.
    /// </summary>
    int m_using_idx; //默认的英雄id
    /// <summary>
    /// Names handed to m_ui_container.Prepare so these widgets can later be looked up by string
    /// key.
    /// </summary>
    static private string[] needAddWidgetObj = {
        "select_hero_sp",
        "gem_lb",
        "own_num",
        "buy_use_status",
        "use_status",
        "no_use_status",
        "Herochange_hero_list_panel",
        "Herochange_hero_list_root",
    };
    #endregion

    #region Init / Open / Close
    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();

        m_ui_container.Prepare(needAddWidgetObj);

        m_btn_tab.AddTab(m_ui_container["buy_use_status"].transform);
        m_btn_tab.AddTab(m_ui_container["use_status"].transform);
        m_btn_tab.AddTab(m_ui_container["no_use_status"].transform);

        // Entries are laid out horizontally in cells 140 wide and 140 high.
        m_hero_icon_list_obj.Init(m_ui_container["Herochange_hero_list_panel"].transform, 
            m_ui_container["Herochange_hero_list_root"].transform,
            null,
            140f,
            140f,
            1000,
            InstantianObjList.ScrollDirection.Horizontal,
            false);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        play_tween.Play(true);

        m_item = (Item)map["item"];
        m_icon_list = (List<SelectIconItem>)map["icon_list"];
        m_using_idx = (int)map["using_idx"];
        m_cur_select_id = (int)map["select_idx"];
        // Tab choice: if the selected hero is already in use, show no_use_status; otherwise, if
        // any item is owned, show use_status with the count; otherwise show buy_use_status with
        // the current price. SetBtnStatus repeats this rule for later selections, so change both
        // together.
        if (m_using_idx == m_cur_select_id)
        {
            m_btn_tab.SetTab(m_ui_container["no_use_status"].transform);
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

        // The animation starts only for an icon whose id matches the selected id; if none matches,
        // select_hero_sp keeps whatever state it had.
        for (int i = 0; i < m_icon_list.Count; i++)
        {
            if (m_icon_list[i].m_id == m_cur_select_id)
            {
                HeroModel.SetHeroAnimation(m_icon_list[i].m_id,m_ui_container["select_hero_sp"].transform);
                m_ui_container["select_hero_sp"].active = true;
            }
        }

        // SetIconItemValue indexes m_item_trans_list by icon index, so it depends on this call
        // filling the list with one transform per icon.
        m_hero_icon_list_obj.GopInstantiate(m_icon_list.Count, ref m_item_trans_list, true, false);
        for (int i = 0; i < m_icon_list.Count; i++)
        {
            // This loop also sets m_cur_display_idx for the selected entry, so it must run before
            // PreviewIndex below.
            SetIconItemValue(i);
        }

        //set big icon drag
        SetBigIconDrag();

        m_hero_icon_list_obj.PreviewIndex(m_cur_display_idx);
        yield break;
    }

    /// <summary>
    /// Reverses the opening tween if there is one; otherwise it hides the root directly.
    /// </summary>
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

    #region list
    private void SetIconItemValue(int idx)
    {
        // Puts the entry's index and hero id ahead of the shared suffix in the object name.
        m_item_trans_list[idx].name = Util.AddParam(idx) + Util.AddParam(m_icon_list[idx].m_id) + m_icon_name_str;
        m_ui_container[m_item_trans_list[idx]]["hero_icon"].icon = m_icon_list[idx].m_icon_name;
        if (m_icon_list[idx].m_id == m_cur_select_id)
        {
            m_last_select_index = idx;
            m_cur_display_idx = idx;
            m_ui_container[m_item_trans_list[idx]]["select_hero_tab"].active = true;
            m_ui_container[m_item_trans_list[idx]]["unselect_hero_tab"].active = false;
        }
        else
        {
            m_ui_container[m_item_trans_list[idx]]["select_hero_tab"].active = false;
            m_ui_container[m_item_trans_list[idx]]["unselect_hero_tab"].active = true;
        }

        // hero_bg_sp marks the hero currently in use, independently of which entry is selected.
        if (m_icon_list[idx].m_id == m_using_idx)
        {
            m_ui_container[m_item_trans_list[idx]]["hero_bg_sp"].active = true;
        }
        else
        {
            m_ui_container[m_item_trans_list[idx]]["hero_bg_sp"].active = false;
        }
    }

    /// <summary>
    /// Click handler for a list entry. It moves the highlight and updates the buttons but, unlike
    /// view_drag_big_icon, does not call PreviewIndex, so the list is not scrolled.
    /// </summary>
    IEnumerator view__d__d_Herochange_hero_list_item(Hashtable hash_param)
    {
        int cur_id = (int)hash_param["cur_id"];
        int cur_idx = (int)hash_param["cur_idx"];
        SetSelectedIcon(cur_id, cur_idx);
        SetBtnStatus(cur_idx);

        yield return false;
    }

    /// <summary>
    /// Changes only the large animation; the list highlight and buttons are left as they are.
    /// </summary>
    IEnumerator view_refresh_hero_icon(Hashtable hash_param)
    {
        int hero_icon_id = (int)hash_param["hero_icon_id"];
        HeroModel.SetHeroAnimation(hero_icon_id, m_ui_container["select_hero_sp"].transform);
        m_ui_container["select_hero_sp"].active = true;

        yield break;
    }
    #endregion

    #region method
    /// <summary>
    /// Compares the in-use id with the id at cur_idx; e.g. in-use id 5 and icon id 5 at cur_idx
    /// gives no_use_status.
    /// </summary>
    void SetBtnStatus(int cur_idx)
    {
        if (m_using_idx == m_icon_list[cur_idx].m_id)
        {
            m_btn_tab.SetTab(m_ui_container["no_use_status"].transform);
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

    /// <summary>
    /// Same steps as a click, then scrolls the list so the newly selected entry is shown.
    /// </summary>
    void view_drag_big_icon(Hashtable hash_param)
    {
        int cur_id = (int)hash_param["cur_id"];
        int cur_idx = (int)hash_param["cur_idx"];
        SetSelectedIcon(cur_id, cur_idx);
        SetBtnStatus(cur_idx);
        m_hero_icon_list_obj.PreviewIndex(m_cur_display_idx);
    }

    /// <summary>
    /// Clears the highlight at m_last_select_index before setting it at cur_idx, so both must be
    /// valid indexes into m_item_trans_list.
    /// </summary>
    void SetSelectedIcon(int cur_id, int cur_idx)
    {
        m_ui_container[m_item_trans_list[m_last_select_index]]["select_hero_tab"].active = false;
        m_ui_container[m_item_trans_list[cur_idx]]["select_hero_tab"].active = true;

        HeroModel.SetHeroAnimation(cur_id,m_ui_container["select_hero_sp"].transform);
        m_ui_container["select_hero_sp"].active = true;

        m_last_select_index = cur_idx;
        m_cur_display_idx = cur_idx;
    }

    /// <summary>
    /// Reuses an existing HeroIconDrag so that reopening does not stack components; the callbacks
    /// are reassigned on each open.
    /// </summary>
    void SetBigIconDrag()
    {
        var hero_icon_drag
            = m_ui_container["select_hero_sp"].gameObject.GetComponent<HeroIconDrag>();
        if (hero_icon_drag == null)
        {
            hero_icon_drag = m_ui_container["select_hero_sp"].gameObject.AddComponent<HeroIconDrag>();
        }

        hero_icon_drag.DragLeftCallback = BigIconDragLeft;
        hero_icon_drag.DragRightCallback = BigIconDragRight;
    }

    /// <summary>
    /// A left swipe targets the next entry; e.g. with 5 entries and m_cur_display_idx 4 it returns
    /// without broadcasting. It does not change m_cur_display_idx itself.
    /// </summary>
    void BigIconDragLeft()
    {
        if (m_cur_display_idx == m_item_trans_list.Count - 1)
            return;

        var button = m_ui_container[m_item_trans_list[m_cur_display_idx + 1]].transform;
        var msg_hash = new Hashtable();
        msg_hash.Add("button", button);
        MsgManager.Broadcast(MsgHelper.Action("HeroChange", "action_drag_big_icon"), msg_hash);
    }

    /// <summary>
    /// A right swipe targets the previous entry and does nothing at index 0.
    /// </summary>
    void BigIconDragRight()
    {
        if (m_cur_display_idx == 0)
            return;

        var button = m_ui_container[m_item_trans_list[m_cur_display_idx - 1]].transform;
        var msg_hash = new Hashtable();
        msg_hash.Add("button", button);
        MsgManager.Broadcast(MsgHelper.Action("HeroChange", "action_drag_big_icon"), msg_hash);
    }
    #endregion
}

/// <summary>
/// Receives OnPress and OnDrag event messages on the large sprite and turns a finished swipe into a
/// left or right callback.
/// </summary>
public class HeroIconDrag : MonoBehaviour
{ 
    Vector2 m_detla_pos;
    public Callback DragLeftCallback;
    public Callback DragRightCallback;

    /// <summary>
    /// Press resets the total. On release, x below -10 with |x| greater than |y| fires left, and x
    /// above 10 with |x| greater than |y| fires right; e.g. (-30, 12) fires left, (-30, 40) fires
    /// nothing, (8, 0) fires nothing.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_detla_pos = Vector2.zero;
        }
        else
        {
            if (m_detla_pos.x < 0)
            {
                if (m_detla_pos.x < -10f)
                {
                    if(Mathf.Abs(m_detla_pos.x) > Mathf.Abs(m_detla_pos.y))
                    {
                        if (DragLeftCallback != null)
                            DragLeftCallback();
                    }
                }
            }
            else
            {
                if (m_detla_pos.x > 10f)
                {
                    if (Mathf.Abs(m_detla_pos.x) > Mathf.Abs(m_detla_pos.y))
                    {
                        if (DragRightCallback != null)
                            DragRightCallback();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds up every drag delta since the last press.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        m_detla_pos += delta;
    }
}
