/*
 * Reads bookmarks straight from the svr_bookmark table on every call and keeps no copy, so results
 * change only when the table does. HasMarked scans in order for the first entry matching both sid
 * and pos. GetBookmark wraps HasMarked with an empty default, and GetBookmarkList filters by group
 * and sorts. The add and change requests share MakeRequest, which packs pos, type, name and sid
 * into key0 to key3; neither touches the table.
 */
using System.Collections.Generic;

/// <summary>
/// The player's bookmarked tiles, from svr_bookmark: an array of {id, sid, pos, type, name, time}
/// where pos is the tile id and type the group (BookmarkDefine).
/// </summary>
public class BookmarkModel
{
    /// <summary>
    /// The bookmark of a tile, or one of type TILE_MARK_TYPE_NONE when the tile has none.
    /// </summary>
    public static BookmarkBrief GetBookmark(int sid, int tile_id)
    {
        BookmarkBrief bookmark;
        // HasMarked always assigns the out value. On a miss, fields other than type, name and icon
        // keep what new BookmarkBrief() gave them.
        if (!HasMarked(sid, tile_id, out bookmark))
        {
            bookmark.m_type = (int)TileMarkType.TILE_MARK_TYPE_NONE;
            bookmark.m_name = string.Empty;
            bookmark.m_icon_name = string.Empty;
        }
        return bookmark;
    }

    public static bool HasMarked(int sid, int tile_id, out BookmarkBrief bookmark)
    {
        bookmark = new BookmarkBrief();
        DataTable table = DataManager.GetTable("svr_bookmark");
        // A missing table gives a null list; IsValid then ends the loop at once, so the result is
        // false.
        JSONObject list = table != null ? table.m_data : null;
        for (int i = 0; JSONObject.IsValid(list) && i < list.list.Count; i++)
        {
            JSONObject json = list[i];
            // The first match wins, and any later entry for the same tile is ignored.
            if (DataUtil.GetLong(json, "sid") == sid && DataUtil.GetLong(json, "pos") == tile_id)
            {
                bookmark = ParseBookmark(json);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The bookmarks of a group (BOOKMARK_TYPE), all of them for ALL, newest first.
    /// </summary>
    public static List<BookmarkBrief> GetBookmarkList(int type)
    {
        List<BookmarkBrief> bookmark_list = new List<BookmarkBrief>();
        DataTable table = DataManager.GetTable("svr_bookmark");
        JSONObject list = table != null ? table.m_data : null;
        for (int i = 0; JSONObject.IsValid(list) && i < list.list.Count; i++)
        {
            BookmarkBrief bookmark = ParseBookmark(list[i]);
            if (type == (int)BOOKMARK_TYPE.ALL || bookmark.m_type == type)
            {
                bookmark_list.Add(bookmark);
            }
        }
        // The list is sorted by descending time. List.Sort is not stable, so bookmarks with equal
        // times may come out in any order.
        bookmark_list.Sort((a, b) => b.m_time.CompareTo(a.m_time));
        return bookmark_list;
    }

    public static MdNetParam RequestAdd(int pos, int type, string name, int sid)
    {
        // The add and change requests differ only in their command name.
        return MakeRequest("bookmark_add", pos, type, name, sid);
    }

    public static MdNetParam RequestChange(int pos, int type, string name, int sid)
    {
        return MakeRequest("bookmark_change", pos, type, name, sid);
    }

    private static MdNetParam MakeRequest(string command, int pos, int type, string name, int sid)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, command);
        param.AddParam("key0", pos);
        param.AddParam("key1", type);
        param.AddParam("key2", name);
        param.AddParam("key3", sid);
        return param;
    }

    private static BookmarkBrief ParseBookmark(JSONObject json)
    {
        BookmarkBrief bookmark = new BookmarkBrief();
        bookmark.m_id = DataUtil.GetLong(json, "id");
        bookmark.m_sid = (int)DataUtil.GetLong(json, "sid");
        bookmark.m_pos = (int)DataUtil.GetLong(json, "pos");
        bookmark.m_coord = CityModel.IdToCoord(bookmark.m_pos);
        bookmark.m_type = (int)DataUtil.GetLong(json, "type");
        // A missing name becomes an empty string.
        bookmark.m_name = JSONObject.IsValid(json["name"]) ? json["name"].str : string.Empty;
        bookmark.m_time = DataUtil.GetLong(json, "time");
        // Every parsed bookmark is marked editable.
        bookmark.m_editable = true;
        // The flag icon is picked by the bookmark's group.
        bookmark.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BOOKMARK_FLAG, bookmark.m_type);
        return bookmark;
    }
}
