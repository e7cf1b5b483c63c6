/*
 * Shows the details of one map tile (throne name, location, owner, alliance, recovery status and
 * bookmark state) in a window drawn at depth 4. view_open shows the window, plays its tween and
 * fills it from the "map_tile_base" entry of the parameters. view_refresh refills everything from
 * a new tile. view_refresh_bookmark redraws only the bookmark for the tile already held, so it
 * needs an earlier open or refresh to have set m_map_tile.
 */
using UnityEngine;
using System.Collections;

public class ThroneMapView : WindowBaseView
{
    /// <summary>
    /// Tile last passed in; SetBookMark reads it rather than taking a parameter.
    /// </summary>
    private MapTileBase m_map_tile;
    private UIPlayTween m_play_tween;

    public override void view_init(Hashtable hash_param)
    {
        window_depth = 4;
        // Finds these nodes up front; others, such as wonder_btn, are found on first use.
        m_ui_container.Prepare(new string[] { "throne_name_desc", "location_desc", "owner_desc", "alliance_name_desc", "status_desc", "book_mark_btn" });
        // The tween is optional; view_open checks it for null before playing.
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        Util.SetActive(m_trans, true);
        if (m_play_tween != null)
        {
            m_play_tween.Play(true);
        }
        SetThrone(hash_param);
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        Util.SetActive(m_trans, false);
        yield break;
    }

    private void view_refresh(Hashtable hash_param)
    {
        SetThrone(hash_param);
    }

    private void view_refresh_bookmark(Hashtable hash_param)
    {
        SetBookMark();
    }

    private void SetThrone(Hashtable hash_param)
    {
        m_map_tile = (MapTileBase)hash_param["map_tile_base"];
        m_ui_container["throne_name_desc"].text = m_map_tile.m_tile_name;
        // Label 60020 is filled with server id, x and y joined by '&', e.g. server 3 at 120,45
        // gives "3&120&45".
        m_ui_container["location_desc"].text = DocmData.GetEscLabel(60020, m_map_tile.m_server_id + "&" + m_map_tile.m_tile_coord.m_x + "&" + m_map_tile.m_tile_coord.m_y);
        // An unowned throne shows no owner or alliance.
        m_ui_container["owner_desc"].text = m_map_tile.m_owner_id != 0 ? m_map_tile.m_owner_name : DocmData.GetLabel(33015);
        m_ui_container["alliance_name_desc"].active = m_map_tile.m_alliance_id != 0;
        m_ui_container["alliance_name_desc"].text = DocmData.GetEscLabel(33002, DocmData.GetEscLabel(76, m_map_tile.m_alliance_nick_name + "&" + m_map_tile.m_alliance_name));
        // Status is a bit mask; either flag alone is enough, e.g. a status with only the
        // RESURRECTION bit set shows the status line.
        bool recovering = (m_map_tile.m_status & (int)THRONE_STATUS.RESURRECTION) == (int)THRONE_STATUS.RESURRECTION
            || (m_map_tile.m_status & (int)THRONE_STATUS.INVALID) == (int)THRONE_STATUS.INVALID;
        m_ui_container["status_desc"].active = recovering;
        m_ui_container["wonder_btn"].active = m_map_tile.m_server_type == (int)TileType.Throne;
        SetBookMark();
    }

    private void SetBookMark()
    {
        BookmarkBrief bookmark = BookmarkModel.GetBookmark(m_map_tile.m_server_id, m_map_tile.m_tile_id);
        // Any type other than NONE counts as marked; exactly one of the two child nodes is shown,
        // and only the marked one gets the icon.
        bool marked = bookmark.m_type != (int)TileMarkType.TILE_MARK_TYPE_NONE;
        m_ui_container["book_mark_btn"]["marked"].active = marked;
        m_ui_container["book_mark_btn"]["not_mark"].active = !marked;
        if (marked)
        {
            m_ui_container["book_mark_btn"]["marked"].icon = bookmark.m_icon_name;
        }
    }
}
