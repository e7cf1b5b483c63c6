/*
 * Opens the monster help window for a map position. It resolves position_id to a tile, switching
 * to the camp tile when the position is a middle city heart on grass. It closes again when the
 * tile is not a monster. Otherwise it refreshes the alliance relation and belong type and hands
 * the tile and id to the view.
 */
using UnityEngine;
using System.Collections;

public class MonsterHelpCtl : WindowBaseCtl 
	
{
	Coord m_coord;
	MapTileBase m_mtb;
	private int m_position_id; //position id
	
	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_init (hash_param));
	}
	
	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_open (hash_param));
		
		// Requires a boxed int under position_id, and the cast throws if it is missing.
		m_position_id = (int)hash_param["position_id"];
		m_coord = CityModel.IdToCoord(m_position_id);
		m_mtb = MapModel.GetTile(m_coord);

		//兴奋点检测，取上层的大营地判断
		if( m_mtb.m_server_type == (int)TILE_TYPE.TILE_TYPE_CAOPING &&
		   	m_mtb.m_city_heart_type == CITY_HEART_TYPE.CHT_MIDDLE)
		{
			// The middle heart names its owning camp through m_city_tile_id, and the rest of the
			// method works on that tile.
			m_coord = CityModel.IdToCoord(m_mtb.m_city_tile_id);
			m_mtb = MapModel.GetTile(m_coord); 
		}

		if(m_mtb.m_server_type != (int)TILE_TYPE.TILE_TYPE_MONSTER)
		{
			Debug.LogError("the map_tile_base type is not the monster, type=" + m_mtb.m_tile_type);
			// Closes this window over the message bus and returns before any param is added or the
			// view is rendered.
			MsgManager.Broadcast(MsgHelper.Action("MonsterHelp", "action_close"), new Hashtable());
			yield break;
		}
		
		m_mtb.m_alliance_relation = AllianceModel.GetAllianceRelation(m_mtb.m_alliance_id);
		// Runs after the relation is set and takes the tile by ref, so it may reassign m_mtb.
		MapModel.UpdateTileBelongType(ref m_mtb);
		// The view reads these two keys in SetMonsterHelpPage.
		AddParam(hash_param, "map_tile_base", m_mtb);
		AddParam(hash_param, "position_id", m_position_id);
		RenderView (hash_param);
	}
	
	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_close(hash_param));	
		RenderView (hash_param);
	}
	
	public IEnumerator action_close_btn(Hashtable hash_param)
	{
		// Broadcasts close to whatever plugin is current, not a fixed name.
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"), new Hashtable());
		yield break;
	}
}
