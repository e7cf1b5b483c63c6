/*
 * Runs the bookmark window. It keeps the current group in m_status, whether edit mode is on, and
 * two parallel selection lists; index i of m_select_sid_list and m_select_pos_list together name
 * one selected bookmark. Tab buttons load a group's list through BookmarkModel.GetBookmarkList.
 * Entering edit mode clears the selection, and in edit mode row taps toggle entries. Outside edit
 * mode, a row tap closes the window and jumps to the world map. Every handler writes its state
 * into the hashtable before RenderView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BookmarkCtl : WindowBaseCtl
{
    private int m_status = 0;
    private bool m_is_editing = false;
    private List<int> m_select_pos_list = new List<int>();
    private List<int> m_select_sid_list = new List<int>();

    /// <summary>
    /// The view asks for the list of the group given under "status" (0 all).
    /// </summary>
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        m_status = hash_param.ContainsKey("status") ? (int)hash_param["status"] : 0;
        // Each open starts outside edit mode with nothing selected.
        m_is_editing = false;
        m_select_pos_list.Clear();
        m_select_sid_list.Clear();
        AddParam(hash_param, "status", m_status);
        AddParam(hash_param, "reset", true);
        AddParam(hash_param, "re_pos", true);
        AddParam(hash_param, "is_editing", m_is_editing);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // Unlike open, close lets the base finish before the view renders.
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    private IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    private IEnumerator action_all_tab_btn(Hashtable hash_param)
    {
        // The all tab passes BOOKMARK_TYPE.ALL, which BookmarkModel treats as no filter.
        SetList(hash_param, (int)BOOKMARK_TYPE.ALL);
        yield break;
    }

    private IEnumerator action_friend_tab_btn(Hashtable hash_param)
    {
        SetList(hash_param, BookmarkDefine.STATUS_TYPE_FRIEND);
        yield break;
    }

    private IEnumerator action_favourite_tab_btn(Hashtable hash_param)
    {
        SetList(hash_param, BookmarkDefine.STATUS_TYPE_FAVOURITE);
        yield break;
    }

    private IEnumerator action_enemy_tab_btn(Hashtable hash_param)
    {
        SetList(hash_param, BookmarkDefine.STATUS_TYPE_ENEMY);
        yield break;
    }

    private void SetList(Hashtable hash_param, int status)
    {
        m_status = status;
        AddParam(hash_param, "bookmark_list", BookmarkModel.GetBookmarkList(status));
        AddParam(hash_param, "select_pos_list", m_select_pos_list);
        AddParam(hash_param, "select_sid_list", m_select_sid_list);
        // re_pos defaults to true; it stays false only when the caller already put false in the
        // hashtable. For example, a tab button's hashtable without "re_pos" scrolls back.
        AddParam(hash_param, "re_pos", !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"]);
        RenderView(hash_param);
    }

    private IEnumerator action_footer_edit_btn(Hashtable hash_param)
    {
        m_is_editing = true;
        // Entering edit mode always starts from an empty selection.
        m_select_pos_list.Clear();
        m_select_sid_list.Clear();
        AddParam(hash_param, "is_editing", m_is_editing);
        AddParam(hash_param, "select_pos_list", m_select_pos_list);
        AddParam(hash_param, "select_sid_list", m_select_sid_list);
        AddParam(hash_param, "re_pos", false);
        RenderView(hash_param);
        yield break;
    }

    private IEnumerator action_footer_done_btn(Hashtable hash_param)
    {
        // Leaving edit mode keeps the selection lists; the next edit or open clears them.
        m_is_editing = false;
        AddParam(hash_param, "is_editing", m_is_editing);
        AddParam(hash_param, "re_pos", false);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// A row is named (sid)(pos): editing, a tap selects or unselects it; otherwise the map opens
    /// at the spot.
    /// </summary>
    private IEnumerator action__d__d_bookmark_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        List<string> param_list = Util.GetParamList(button.name);
        // int.Parse throws if the row's first two name parameters are not numbers.
        int sid = int.Parse(param_list[0]);
        int pos = int.Parse(param_list[1]);
        if (!m_is_editing)
        {
            // pos is a tile id, and CityModel.IdToCoord turns it into the x and y for the map.
            Coord coord = CityModel.IdToCoord(pos);
            // The window closes before the map switches.
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            MdUtil.SwitchToWorldMap(sid, coord.m_x, coord.m_y, true);
            yield break;
        }
        int index = -1;
        // Sid and pos are compared as a pair, because the same pos can appear under two sids.
        for (int i = 0; i < m_select_sid_list.Count; i++)
        {
            if (m_select_sid_list[i] == sid && m_select_pos_list[i] == pos)
            {
                index = i;
            }
        }
        // Tapping a row toggles it. For example, with sids [3,3] and pos [10,20], tapping (3,10)
        // removes index 0 from both lists, leaving [3] and [20]; tapping (4,10) appends a new
        // pair.
        if (index >= 0)
        {
            m_select_sid_list.RemoveAt(index);
            m_select_pos_list.RemoveAt(index);
        }
        else
        {
            m_select_sid_list.Add(sid);
            m_select_pos_list.Add(pos);
        }
        // The tapped row and its key go to the view along with the whole selection.
        AddParam(hash_param, "cur_transform", button);
        AddParam(hash_param, "cur_select_pos", pos);
        AddParam(hash_param, "cur_select_sid", sid);
        AddParam(hash_param, "select_pos_list", m_select_pos_list);
        AddParam(hash_param, "select_sid_list", m_select_sid_list);
        RenderView(hash_param);
    }
}
