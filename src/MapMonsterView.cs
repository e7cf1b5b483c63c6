/*
 * Popup describing one monster tile. Opening plays the tween, closes the rewards panel and fills
 * the fields from the MapTileBase passed as "map_tile_base". view_refresh fills them again,
 * view_refresh_bookmark redraws only the bookmark button, and the rewards button toggles its
 * panel. m_map_tile is shared between these, so SetBookMark needs SetMonster to have run first.
 */
using UnityEngine;
using System.Collections;

public class MapMonsterView : WindowBaseView
{
    private MapTileBase m_map_tile;
    private UIPlayTween m_play_tween;

    public override void view_init(Hashtable hash_param)
    {
        window_depth = 4;
        m_ui_container.Prepare(new string[] { "monster_name_desc", "location_desc", "hp_progress_bar", "energy_cost_desc", "book_mark_btn", "rewards_detail_root" });
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        Util.SetActive(m_trans, true);
        if (m_play_tween != null)
        {
            m_play_tween.Play(true);
        }
        // Closed on each open, so the rewards panel never keeps the state it had when the window
        // last closed.
        m_ui_container["rewards_detail_root"].active = false;
        SetMonster(hash_param);
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        Util.SetActive(m_trans, false);
        yield break;
    }

    private void view_refresh(Hashtable hash_param)
    {
        SetMonster(hash_param);
    }

    private void view_refresh_bookmark(Hashtable hash_param)
    {
        SetBookMark();
    }

    private void view_rewards_detail_btn(Hashtable hash_param)
    {
        m_ui_container["rewards_detail_root"].active = !m_ui_container["rewards_detail_root"].active;
    }

    private void SetMonster(Hashtable hash_param)
    {
        // The parameters must carry a MapTileBase under "map_tile_base"; the cast throws on any
        // other type.
        m_map_tile = (MapTileBase)hash_param["map_tile_base"];
        m_ui_container["monster_icon"].icon = DataUtil.GetIconName(ICON_TYPE.MAP_MONSTER_ICON, m_map_tile.m_tile_type);
        m_ui_container["monster_name_desc"].text = DocmData.GetEscLabel(ESC_TYPE.LABEL, m_map_tile.m_tile_level + "&" + m_map_tile.m_tile_name);
        m_ui_container["location_desc"].text = DocmData.GetEscLabel(60020, m_map_tile.m_server_id + "&" + m_map_tile.m_tile_coord.m_x + "&" + m_map_tile.m_tile_coord.m_y);
        // The bar shows the monster's health left.
        m_ui_container["hp_progress_bar"].sliderValue = m_map_tile.m_monster_total_hp > 0 ? (float)m_map_tile.m_monster_cur_hp / m_map_tile.m_monster_total_hp : 1f;
        // Both values are shown with thousands separators, e.g. 1234 and 5000 give "1,234/5,000".
        m_ui_container["hp_progress_bar"]["hp_desc"].text = Util.LongValueToCommaString(m_map_tile.m_monster_cur_hp) + "/" + Util.LongValueToCommaString(m_map_tile.m_monster_total_hp);
        // The march time is truncated to whole seconds; it is 0 when the tile is the city's own
        // place.
        m_ui_container["arrive_time_desc"].text = Util.SecToHMS((int)MapModel.GetTileArriveTime(m_map_tile.m_tile_coord));
        SetBookMark();
    }

    private void SetBookMark()
    {
        BookmarkBrief bookmark = BookmarkModel.GetBookmark(m_map_tile.m_server_id, m_map_tile.m_tile_id);
        // A bookmark of type NONE means the tile is not marked; exactly one of the two button
        // states is shown.
        bool marked = bookmark.m_type != (int)TileMarkType.TILE_MARK_TYPE_NONE;
        m_ui_container["book_mark_btn"]["marked"].active = marked;
        m_ui_container["book_mark_btn"]["not_mark"].active = !marked;
        if (marked)
        {
            // The icon is only set when marked; the unmarked state keeps its own art.
            m_ui_container["book_mark_btn"]["marked"].icon = bookmark.m_icon_name;
        }
    }
}
