/*
 * Runs the window that creates or edits a bookmark on a map tile. action_open picks the mode: a
 * passed "bookmark" means edit. A passed "map_tile_base" means edit if BookmarkModel already has
 * that tile, and otherwise a new favourite bookmark is built from the tile. The bookmark, its
 * province name and the create flag are then handed to the view. On confirm, the view sends back
 * its edited copy; the name is trimmed and an add or change request is sent according to the flag.
 * On success the window's own close is broadcast, which fires any caller-supplied callback with
 * its parameter table.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

public class BookmarkRenameCtl : WindowBaseCtl {
    /// <summary>
    /// Set only by action_open. action_confirm reads it to choose RequestAdd over RequestChange, so
    /// open must run before confirm.
    /// </summary>
    private bool                m_is_create = false;
	/// <summary>
	/// Message name broadcast on close with m_confirm_callback_map as its argument; null or empty
	/// means nothing is broadcast.
	/// </summary>
	private string m_confirm_callback = string.Empty;

	private Hashtable			m_confirm_callback_map = new Hashtable();

	/// <summary>
	/// The bookmark being shown. It is filled in action_open and replaced in action_confirm by the
	/// copy the view sends back.
	/// </summary>
	private BookmarkBrief		m_bookmark = default(BookmarkBrief);

	public BookmarkRenameCtl() {
		
	}

	public override IEnumerator action_init(Hashtable map) {
		yield return StartCoroutine (base.action_init(map));
	}

	/**
     * @method open
     * @param Hashtable map 申请方传入的参数集合
     **/
	public override IEnumerator action_open(Hashtable map) {
		yield return StartCoroutine (base.action_open(map));
        if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		string province = string.Empty;
        // If the map has neither key, m_bookmark and m_is_create keep whatever the previous open
        // left in them.
        if (map.ContainsKey("bookmark"))
        {
            m_is_create = false;
            m_bookmark = (BookmarkBrief) map["bookmark"];
        }
        else if(map.ContainsKey("map_tile_base"))
        {
            MapTileBase tile_base = (MapTileBase) map["map_tile_base"];
            // When the tile is already marked, the out argument receives the stored entry and it
            // is edited in place. Otherwise SetBookmark fills the fields from the tile.
            bool has_marked = BookmarkModel.HasMarked(tile_base.m_server_id, tile_base.m_tile_id, out m_bookmark);
            if (has_marked)
            {
                m_is_create = false;
            }
            else
            {
                m_is_create = true;
                SetBookmark(tile_base);
            }
			// In both branches the position is set to the tile id, so confirm addresses the tile
			// that was opened.
			m_bookmark.m_pos = tile_base.m_tile_id;
        }
		if (map.ContainsKey ("callback")) {
            m_confirm_callback = (string) map["callback"];
		}
		
		if (map.ContainsKey ("callback_param")) {
            m_confirm_callback_map = (Hashtable) map["callback_param"];
		}
		
		// The province comes from the chosen bookmark's coordinate, after either branch above has
		// run.
		province = GetProvinceNameByCord(m_bookmark.m_coord);
		// The view reads exactly these three keys, so the map is cleared first and only they are
		// added.
		ClearParam(map);
		AddParam (map, "bookmark", m_bookmark);
		AddParam (map, "province", province);
		AddParam (map, "is_create", m_is_create);
		RenderView(map);
		yield return false;
	}

	/**
     * @method close
     * @param Hashtable map 申请方传入的参数集合
     **/
	public override IEnumerator action_close(Hashtable map) {
		ClearParam (map);
		// The callback fires on every close that follows an open which supplied one, whether the
		// request succeeded or the user cancelled.
		if (!string.IsNullOrEmpty (m_confirm_callback)) {
			MsgManager.Broadcast (m_confirm_callback, m_confirm_callback_map);
		}

		// Reset so a later close without a fresh callback broadcasts nothing.
		m_confirm_callback = null;

		RenderView(map);
		yield return null;
	}

	/**
	 * 控制逻辑:关闭按钮
	 * 
	 */
	public IEnumerator action_close_btn(Hashtable map){
		ClearParam (map);
		// 消息广播 - BookmarkRename窗口 点击关闭按钮
		yield return MsgManager.Broadcast (MsgHelper.Action ("BookmarkRename", "action_close"), null);
	}

	/**
	 * 控制逻辑:好友组按钮
	 * 
	 */
	public IEnumerator action_sel_friend_group_btn(Hashtable map){
		// The controller only re-renders; the view's matching callback changes the bookmark's
		// group type.
		ClearParam (map);
		RenderView(map);
		yield return null;
	}

	/**
	 * 控制逻辑:收藏组按钮
	 * 
	 */
	public IEnumerator action_sel_favourite_group_btn(Hashtable map){
		ClearParam (map);
		RenderView(map);
		yield return null;
	}

	/**
	 * 控制逻辑:仇人组按钮
	 * 
	 */
	public IEnumerator action_sel_enemy_group_btn(Hashtable map){
		ClearParam (map);
		RenderView(map);
		yield return null;
	}

	public IEnumerator action_confirm_btn(Hashtable map) {
		// The input label sits under the confirm button's parent. Its text becomes the name and is
		// passed back to the view with the position.
		UITransform tran = new UITransform (((Transform)map ["button"]).parent);
		m_bookmark.m_name = tran ["input_lb"].text;
		ClearParam (map);
		AddParam (map, "input_value", m_bookmark.m_name);
        AddParam(map,"pos",m_bookmark.m_pos);
		RenderView(map);
		yield break;
	}

    /**
     * 控制逻辑:确认按钮
     * @method action_confirm
     * @param Hashtable map 描述收到的请求参数
     **/
    public IEnumerator action_confirm(Hashtable map)
	{
        // Takes the view's copy, which carries the group type and name the user chose.
        m_bookmark = (BookmarkBrief) map ["bookmark"];
		// Trimming turns a name of only spaces into an empty one, which shows error 10171 and
		// stops before any request.
		m_bookmark.m_name = m_bookmark.m_name.Trim ();
        if (string.IsNullOrEmpty(m_bookmark.m_name))
        {
			SetErrorWindow(DocmData.GetErrorDesc(10171),0);
			yield break;
		}
		
		MdNetParam net_param = null;
		// Add or change is decided by the mode fixed at open, not by anything in the incoming map.
		if (m_is_create) {
			net_param = BookmarkModel.RequestAdd (m_bookmark.m_pos, m_bookmark.m_type, m_bookmark.m_name, m_bookmark.m_sid);
		} else {
			net_param = BookmarkModel.RequestChange (m_bookmark.m_pos, m_bookmark.m_type, m_bookmark.m_name, m_bookmark.m_sid);
		}
		// The coroutine waits for the server reply before the error code is read.
		yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
		int err_code = NetProtocol.GetErrCode (net_param, true);
		// Only success closes the window; on any other code it stays open so the user can retry.
		if (err_code == (int)NET_RESULT.SUCCESS) {
			MsgManager.Broadcast (MsgHelper.Action ("BookmarkRename", "action_close"), new Hashtable ());
		}
	}

	/**
	 * 通过坐标 城市
	 * @method GetProvinceNameByCord
	 **/
	private string GetProvinceNameByCord(Coord coord){
		// The coordinate is turned into a province index, and the index into its display name.
		int province = CityModel.CoordToProvince (coord);
		return DocmData.Province (province);
	}

    /// <summary>
    /// Fills a new bookmark from the tile. It always defaults to the favourite group, which the
    /// view's buttons can change.
    /// </summary>
    private void SetBookmark(MapTileBase tile_base)
    {
        m_bookmark.m_coord = tile_base.m_tile_coord;
        m_bookmark.m_pos = tile_base.m_tile_id;
        m_bookmark.m_type = BookmarkDefine.STATUS_TYPE_FAVOURITE;
        m_bookmark.m_sid = tile_base.m_server_id;
        // The default name depends on the tile kind. A city uses its owner's name; siege and
        // mating monsters use their tile-type name. Anything else uses label 3 with name and
        // level, e.g. a tile named "Mine" at level 5 gives "Mine&5".
        if (tile_base.m_server_type == (int)EnumTileType.CITY)
        {
            m_bookmark.m_name = tile_base.m_owner_name;
		}else if(tile_base.m_server_type == (int)EnumTileType.MONSTER_SIEGE || tile_base.m_server_type == (int)EnumTileType.MONSTER_MATING){
			m_bookmark.m_name = DocmData.TileName (tile_base.m_tile_type);
		} else {
			string param = string.Empty;
			param = tile_base.m_tile_name + '&' + tile_base.m_tile_level;
			m_bookmark.m_name = DocmData.GetEscLabel(3, param);
        }
    }

	#region helper function
	/// <summary>
	/// Errors are shown by broadcasting the Error window's open with status and content, rather
	/// than drawing anything here.
	/// </summary>
	private void SetErrorWindow(string content, int status = 0) {
		Hashtable map = new Hashtable();
		map.Add("status", status);
		map.Add("content", content);

		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), map);
	}
	#endregion

}
